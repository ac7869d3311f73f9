using System;
using System.Security.Cryptography;

namespace AlneNex.Utils
{
  // Counter (CTR) mode emulated on top of a Rijndael block cipher used in ECB mode.
  // The first 8 bytes of the counter block hold a 64-bit little-endian counter, the rest stays zero.
  // Each encrypted counter block gives the key stream that is XOR-ed with the data bytes,
  // so the same operation both encrypts and decrypts.
  internal class RijndaelCtrMode : IDisposable
  {
    private int m_blockSize = 16;

    public RijndaelCtrMode(byte[] key, int blockSize)
    {
      if (key == null)
      {
        throw (new ArgumentNullException("key"));
      }

      RijndaelManaged rijndael = new RijndaelManaged();
      // The size is given in bytes and Rijndael takes bits: 16 bytes gives 128.
      rijndael.BlockSize = blockSize * 8;
      rijndael.Mode = CipherMode.ECB;
      // CTR uses only the forward cipher in both directions. ECB takes no IV.
      m_rijndaelTransform = rijndael.CreateEncryptor(key, null);
      m_blockSize = blockSize;

      m_encryptionBlock = new byte[m_blockSize];
      m_nonce = new byte[m_blockSize];

      // Starting at the block end forces a fresh key-stream block for the first byte.
      m_position = blockSize;
    }

    /// <summary>
    /// The position carries over between calls, so decryption must repeat the same byte sequence
    /// from a new instance.
    /// </summary>
    public void Encrypt(byte[] data, int offset, int count)
    {
      for (int i = 0; i < count; ++i)
      {
        if (m_position == m_blockSize)
        {
          UpdateNonce();
          m_position = 0;
        }

        data[offset + i] ^= m_encryptionBlock[m_position++];
      }
    }

    /// <summary>
    /// The counter is incremented before use, so the first block encrypts counter 1. Carry is
    /// little-endian: FF 01 becomes 00 02. It wraps to zero after 2^64 blocks.
    /// </summary>
    private void UpdateNonce()
    {
      int i = 0;

      while (i < 8)
      {
        if (m_nonce[i] == 0xFF)
        {
          m_nonce[i] = 0x00;
          ++i;
        }
        else
        {
          ++m_nonce[i];
          break;
        }
      }

      m_rijndaelTransform.TransformBlock(m_nonce, 0, m_nonce.Length, m_encryptionBlock, 0);
    }

    #region IDisposable Members
    public void Dispose()
    {
      if (m_rijndaelTransform != null)
      {
        m_rijndaelTransform.Dispose();
      }
    }

    #endregion

    private byte[] m_nonce;
    private byte[] m_encryptionBlock;
    private int m_position;
    private ICryptoTransform m_rijndaelTransform;
  }
}
