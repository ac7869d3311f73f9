/*
 * Holds the short and full version strings as compile-time constants.
 */
namespace AlneNex.SlimPasswords
{
	static class VersionInfo
	{
		public const string StaticVersion = "1.2";
		public const string DynamicVersion = "1.2.10356";
	}
}
