/*
 * Names five hash algorithms as authentication choices, numbered from zero starting at SHA1.
 */
using System.Security.Cryptography;

namespace AlneNex.Utils
{
	enum AuthenticationType
	{
		 SHA1
		,SHA256
		,SHA384
		,SHA512
		,MD5
	}
}
