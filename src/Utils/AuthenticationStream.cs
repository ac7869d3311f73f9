/*
 * Wraps a stream in one direction and computes an HMAC-SHA512 tag over every byte passing through.
 * In write mode, each block is hashed and then passed on, and disposing appends the 64-byte tag.
 * In read mode, the last 64 bytes seen stay in m_buffer, since they may be the tag, and only bytes
 * before them are returned and hashed. Disposing then compares the held bytes with the computed
 * tag and throws IOException on any difference.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
namespace AlneNex.Utils {
  internal class AuthenticationStream : Stream {
    /// <summary>
    /// Used in read mode only: bytes from the inner stream not yet returned, including the
    /// held-back tail.
    /// </summary>
    private byte[] m_buffer = new byte[32768];
    /// <summary>
    /// Count of valid bytes at the front of m_buffer; they always start at index 0.
    /// </summary>
    private int m_bufferAvailable;
    private Stream m_innerStream;
    private bool m_writing;
    private HMAC m_hmac;

    public AuthenticationStream (Stream innerStream, byte[] authenticationKey, AuthenticationType authenticationType, bool writing) {
      if (innerStream == null)
        throw new ArgumentNullException ("innerStream");
      if (writing && !innerStream.CanWrite)
        throw new ArgumentException ("Cannot write to inner stream.", "innerStream");
      if (!writing && !innerStream.CanRead)
        throw new ArgumentException ("Cannot read from inner stream.", "innerStream");
      if (authenticationKey == null)
        throw new ArgumentNullException ("authenticationKey");
      if (authenticationKey.Length < 16)
        throw new ArgumentException ("The authentication key cannot be less than 16 bytes.");
      switch (authenticationType) {
      case AuthenticationType.SHA512:
        m_hmac = new HMACSHA512 (authenticationKey);
        break;
      default:
        throw new ArgumentException ("Unknown authentication type.", "authenticationType");
      }
      m_innerStream = innerStream;
      m_writing = writing;
    }

    // Stuff we must implement
    public override bool CanRead {
      get { return !m_writing; }
    }

    public override bool CanSeek {
      get { return false; }
    }

    public override bool CanWrite {
      get { return m_writing; }
    }

    public override void Flush () {
      m_innerStream.Flush ();
    }

    /// <summary>
    /// Length and Position report the inner stream, so in read mode they run ahead of what Read has
    /// returned by the bytes held in m_buffer.
    /// </summary>
    public override long Length {
      get { return m_innerStream.Length; }
    }

    public override long Position {
      get { return m_innerStream.Position; }
      set { throw new NotSupportedException ("This stream does not support seeking."); }
    }

    public override int Read (byte[] buffer, int offset, int count) {
      if (m_writing)
        throw new IOException ("Cannot read from this stream. It is open for writing.");
      if (buffer == null)
        throw new ArgumentNullException ("buffer");
      if (offset < 0 || offset >= buffer.Length)
        throw new ArgumentOutOfRangeException ("offset");
      if (count < 0)
        throw new ArgumentOutOfRangeException ("count");
      if (offset + count > buffer.Length)
        throw new ArgumentOutOfRangeException ("count");
      if (count == 0)
        return 0;

      int result = 0;
      // Tag size in bytes: 512 / 8 = 64. Up to this many bytes must stay buffered, as the data may
      // end right after them.
      int minBufferLen = m_hmac.HashSize / 8;

      // If we have a backlog in m_buffer, use that first
      if (m_bufferAvailable > minBufferLen) {
        result = count < (m_bufferAvailable - minBufferLen) ?
          count : (m_bufferAvailable - minBufferLen);
        Array.Copy (m_buffer, 0, buffer, offset, result);
        // Hashes the bytes just copied to the caller, so returned bytes and hashed bytes are the
        // same.
        m_hmac.TransformBlock (buffer, offset, result, buffer, offset);
        offset += result;
        count -= result;
        m_bufferAvailable -= result;
        Array.Copy (m_buffer, result, m_buffer, 0, m_bufferAvailable);
      }

      // Try and read from the underlying stream
      if (count > 0) {
        // Appends after the held bytes into the free space; reached only while the caller still
        // wants more.
        int bytesRead = m_innerStream.Read (m_buffer, m_bufferAvailable, m_buffer.Length - m_bufferAvailable);
        if (bytesRead > 0) {
          m_bufferAvailable += bytesRead;
          // Recursive call to try and read some more data
          result += Read (buffer, offset, count);
        }
      }
      return result;
    }

    public override long Seek (long offset, SeekOrigin origin) {
      throw new NotSupportedException ("This stream does not support seeking.");
    }

    public override void SetLength (long value) {
      throw new NotSupportedException ("This stream does not support seeking.");
    }

    public override void Write (byte[] buffer, int offset, int count) {
      if (!m_writing)
        throw new IOException ("Cannot write to this stream. It is open for reading.");
      if (buffer == null)
        throw new ArgumentNullException ("buffer");
      if (offset < 0 || offset >= buffer.Length)
        throw new ArgumentOutOfRangeException ("offset");
      if (count < 0)
        throw new ArgumentOutOfRangeException ("count");
      if (offset + count > buffer.Length)
        throw new ArgumentOutOfRangeException ("count");

      if (count > 0) {
        // Hashed before the write, so the tag covers every byte handed to the inner stream, in
        // order.
        m_hmac.TransformBlock (buffer, offset, count, buffer, offset);
        m_innerStream.Write (buffer, offset, count);
      }
    }

    // Clean up our resources
    protected override void Dispose (bool disposing) {
      try {
        // The tag is finished and the inner stream closed only on an explicit dispose; a stream
        // left to the finalizer writes no tag. A second dispose finds no HMAC and does nothing.
        if (disposing && m_hmac != null) { // If disposing == false, we are being finalized by GC
          try {
            // Process final block
            m_hmac.TransformFinalBlock (new byte[0], 0, 0);

            // Write out hash so far
            byte[] expected = m_hmac.Hash;
            Trace.Assert (expected.Length == m_hmac.HashSize / 8);
            if (m_writing) {
              m_innerStream.Write (expected, 0, expected.Length);
            }
            else {
              // In read mode, the bytes left in m_buffer must be exactly one tag long. A read
              // stopped before the end of the data leaves other bytes here, which then fail the
              // length or byte check.
              if (expected.Length != m_bufferAvailable)
                throw new IOException ("Invalid authentication hash length.");
              // Verify this hash signature
              for (int loop = 0; loop < expected.Length; loop++) {
                if (expected[loop] != m_buffer[loop])
                  throw new IOException ("Invalid authentication hash signature.");
              }
            }
          }
          finally {
            // Closes the inner stream too, so it is owned by this stream after construction; this
            // also happens when the tag check fails.
            m_innerStream.Close ();
            m_hmac.Dispose ();
          }
        }
      }
      finally {
        m_innerStream = null;
        m_hmac = null;
        base.Dispose (disposing);
      }
    }
  }
}
