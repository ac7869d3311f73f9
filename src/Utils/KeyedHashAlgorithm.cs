/*
 * Abstract base for hashes that hold a key: Key hands out and stores copies, refuses a change once
 * the HashAlgorithm State is nonzero (hashing has begun), and Dispose zeroes the key before
 * dropping it.
 */
using System;
using System.Security.Cryptography;
namespace AlneNex.Utils {
  public abstract class KeyedHashAlgorithm : HashAlgorithm {
    protected byte[] m_key;
    protected KeyedHashAlgorithm () {
    }
    public virtual byte[] Key {
      get {
        if (m_key == null)
          return null;
        return (byte[]) m_key.Clone ();
      }
      set {
        if (State != 0)
          throw new CryptographicException ("Cannot set key after hashing has started.");
        if (value == null)
          m_key = null;
        else
          m_key = (byte[]) value.Clone ();
      }
    }
    protected override void Dispose (bool disposing) {
      if (disposing && m_key != null) {
        Array.Clear (m_key, 0, m_key.Length);
        m_key = null;
      }
      base.Dispose (disposing);
    }
  }
}
