using System.Security.Cryptography;
namespace AlneNex.Utils {
  // Base class
  public abstract class SHA512 : HashAlgorithm {
    protected SHA512 () {
      // Set the HashSize to 512 bits
      HashSizeValue = kHashSize;
    }

    // Factory method
    public static new System.Security.Cryptography.SHA512 Create () {
      // Gets the platform SHA512 through CryptoConfig, which never maps a name to this class.
      return Create ("System.Security.Cryptography.SHA512");
    }

    // Factory method
    public static new System.Security.Cryptography.SHA512 Create (string hashName) {
      return (System.Security.Cryptography.SHA512) CryptoConfig.CreateFromName (hashName);
    }

    private const int kHashSize = 512;
  }
}
