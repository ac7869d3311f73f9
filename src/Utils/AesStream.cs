using System;
using System.IO;
using System.Security.Cryptography;

namespace AlneNex.Utils {
    /// <summary>
    /// Stream for reading and writing the AES encrypted stream format.
    /// </summary>
    internal class AesStream : Stream {
        /// <summary>
        /// Initializes a new instance of the <see cref="AesStream" /> type.
        /// </summary>
        /// <param name="innerStream">The stream to read from or write to.</param>
        /// <param name="password">Password for encryption-decryption.</param>
        /// <param name="strength">Key strength in bits.</param>
        /// <param name="writing">Specifies whether the stream is being written to.</param>
        public AesStream(Stream innerStream, string password, int strength, bool writing) {
            //STEP 0. Check the arguments
            if(innerStream == null) {
                throw new ArgumentException("innerStream");
            }
            if(writing && !innerStream.CanWrite) {
                throw new ArgumentException("The inner stream cannot be written to.", "innerStream");
            }
            if(!writing && !innerStream.CanRead) {
                throw new ArgumentException("The inner stream cannot be read from.", "innerStream");
            }
            if(password == null) {
                throw new ArgumentNullException("password");
            }
            if(password.Length == 0) {
                throw new ArgumentException("The password cannot be empty.", "password");
            }
            if(strength < 128) {
                throw new ArgumentException("The strength cannot be less than 128.");
            }
            if(strength % 64 != 0) {
                throw new ArgumentException("The strength must be a factor of 64, not less than 128.", "strength");
            }
            //STEP 1. Read the initialization vector
            int vectorLength = strength / 16; //Initialization vector length, in bytes
            // Strength in bits divided by 16 gives a vector of half the key size in bytes, e.g.
            // 256 bits gives a 16-byte vector and, below, 32-byte keys; 128 is the smallest
            // accepted strength, giving an 8-byte vector.
            byte[] vector = new byte[vectorLength];
            if(writing) {
                //Generate the vector
                RandomNumberGenerator rng = RandomNumberGenerator.Create();
                // A fresh random vector per write doubles as the derivation salt, so the same
                // password yields different keys each time the data is saved.
                rng.GetBytes(vector);
                //Write the vector to the inner stream
                innerStream.Write(vector, 0, vector.Length);
            } else {
                //Read the vector from the inner stream
                for(int i = 0; i < vector.Length;) {
                    // Read may return fewer bytes than asked, so this loops until the whole vector
                    // is filled or the stream ends.
                    int bytesRead = innerStream.Read(vector, i, vector.Length - i);
                    if(bytesRead == 0) {
                        throw new IOException("Unexpected end of stream while reading the initialization vector.");
                    }
                    i += bytesRead;
                }
            }
            //STEP 2. Derive the cipher keys, authentication keys and password verification bytes
            Rfc2898DeriveBytes deriver = new Rfc2898DeriveBytes(password, vector);
            //Derive the keys
            byte[] cipherKey = deriver.GetBytes(vectorLength * 2);
            // The derivation output is consumed in order: cipher key, then authentication key,
            // then two check bytes. Writer and reader must take the same lengths in the same order
            // or every key differs.
            byte[] authKey = deriver.GetBytes(vectorLength * 2);
            //Derive the password verification bytes
            byte[] pwbytes = deriver.GetBytes(2);
            // The two check bytes follow the vector in the stream, so the layout is vector, check
            // bytes, then the authenticated ciphertext.
            if(writing) {
                //Write the password verification bytes
                innerStream.Write(pwbytes, 0, pwbytes.Length);
            } else {
                //Read the password verification bytes
                byte[] pwbytes2 = new byte[2];
                // A short first read is retried once for the second byte; a return of zero from
                // either attempt is treated as the end of the stream.
                int read = innerStream.Read(pwbytes2, 0, 2);
                if(read == 1) {
                    read = innerStream.Read(pwbytes2, 1, 1);
                }
                if(read == 0) {
                    throw new IOException("Unexpected end of stream while reading the initialization vector.");
                }
                //Compare bytes
                if(pwbytes[0] != pwbytes2[0] || pwbytes[1] != pwbytes2[1]) {
                    throw new CryptographicException("Invalid password.");
                }
            }
            //STEP 3. Initialize the ciphers
            //Wrap the inner stream with the authentication stream
            m_rijndael = new RijndaelCtrMode(cipherKey, 16);
            // Encryption sits on top of authentication: on writing, ciphertext is what gets
            // authenticated, and on reading, bytes come back from the authentication stream before
            // they are deciphered.
            m_innerStream = new AuthenticationStream(innerStream, authKey, AuthenticationType.SHA512, writing);
            m_writing = writing;
        }

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        /// <remarks>
        /// This property will return false if the stream was created for writing.
        /// </remarks>
        public override bool CanRead {
            get {
                return !m_writing;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports seeking.
        /// </summary>
        /// <remarks>
        /// This property will always return false because this stream cannot support seeking.
        /// </remarks>
        public override bool CanSeek {
            get {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports writing.
        /// </summary>
        /// <remarks>
        /// This property will return false if the stream was created for reading.
        /// </remarks>
        public override bool CanWrite {
            get {
                return m_writing;
            }
        }

        /// <summary>
        /// Gets the length in bytes of the stream.
        /// </summary>
        public override long Length {
            get {
                // Length and position are those of the authentication stream, not of the plain
                // data.
                return m_innerStream.Length;
            }
        }

        /// <summary>
        /// Gets or sets the position within the current stream.
        /// </summary>
        public override long Position {
            get {
                return m_innerStream.Position;
            }
            set {
                throw new NotSupportedException("This stream does not support seeking.");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush() {
            m_innerStream.Flush();
        }

        /// <summary>
        /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count
        /// - 1) replaced by the bytes read from the current source.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        /// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0)
        /// if the end of the stream has been reached.</returns>
        public override int Read(byte[] buffer, int offset, int count) {
            //STEP 0. Check the arguments
            if(m_writing) {
                throw new IOException("Cannot read from this stream. It is open for writing.");
            }
            if(buffer == null) {
                throw new ArgumentNullException("buffer");
            }
            // An offset equal to the buffer length is rejected even when count is zero, so an
            // empty buffer can never be passed.
            if(offset < 0 || offset >= buffer.Length) {
                throw new ArgumentOutOfRangeException("offset");
            }
            if(count < 0) {
                throw new ArgumentOutOfRangeException("count");
            }
            if(offset + count > buffer.Length) {
                throw new ArgumentOutOfRangeException("count");
            }
            if(count == 0) {
                return 0;
            }
            //STEP 1. Read the bytes from the inner stream
            int bytes = m_innerStream.Read(buffer, offset, count);
            //STEP 2. If any bytes have been read, decode them in place
            if(bytes > 0) {
                // The counter-mode cipher advances with each byte, so bytes must be deciphered
                // exactly once and in stream order; this is why seeking is not supported.
                m_rijndael.Encrypt(buffer, offset, bytes); //The Rijndael object uses the same method for encryption and decryption
            }
            //STEP 3. Return the number of bytes read
            return bytes;
        }

        /// <summary>
        /// Seeks to a position within the current stream.
        /// </summary>
        /// <param name="offset">A signed byte offset relative to the origin parameter.</param>
        /// <param name="origin">Specifies the offset origin.</param>
        /// <returns>The desired position within the underlying inner stream object.</returns>
        /// <remarks>
        /// This method will always fail because this stream cannot support seeking.
        /// </remarks>
        public override long Seek(long offset, SeekOrigin origin) {
            throw new NotSupportedException("This stream does not support seeking.");
        }

        /// <summary>
        /// Sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        /// <remarks>
        /// This method will always fail because this stream cannot support seeking.
        /// </remarks>
        public override void SetLength(long value) {
            throw new NotSupportedException("This stream does not support seeking.");
        }

        /// <summary>
        /// Writes a sequence of bytes to the current stream and advances the position within the stream by the number of bytes written.
        /// </summary>
        /// <param name="buffer">An array of bytes, containing the bytes to write to the current stream.</param>
        /// <param name="offset">The zero-based byte offset in buffer where the bytes written to the current stream begin.</param>
        /// <param name="count">The number of bytes to write to the current stream.</param>
        public override void Write(byte[] buffer, int offset, int count) {
            //STEP 0. Check the arguments
            if(!m_writing) {
                throw new IOException("Cannot write to this stream. It is open for reading.");
            }
            if(buffer == null) {
                throw new ArgumentNullException("buffer");
            }
            if(offset < 0 || offset >= buffer.Length) {
                throw new ArgumentOutOfRangeException("offset");
            }
            if(count < 0) {
                throw new ArgumentOutOfRangeException("count");
            }
            if(offset + count > buffer.Length) {
                throw new ArgumentOutOfRangeException("count");
            }
            //STEP 1. Encrypt the bytes
            if(count > 0) {
                // The bytes are enciphered in a copy, so the caller's buffer keeps the data passed
                // in.
                byte[] cipher = new byte[count];
                Array.Copy(buffer, offset, cipher, 0, count);
                buffer = cipher;
                offset = 0;
                m_rijndael.Encrypt(buffer, offset, count);
            }
            //STEP 2. Write the bytes to the inner stream
            m_innerStream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="AesStream"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            try {
                if(disposing) {
                    if(m_innerStream != null) {
                        // Closing the authentication stream also closes the stream given to the
                        // constructor.
                        m_innerStream.Close();
                    }
                    if(m_rijndael != null) {
                        m_rijndael.Dispose();
                    }
                }
                // Fields are cleared so a second dispose skips the close and dispose calls.
                m_innerStream = null;
                m_rijndael = null;
            } finally {
                base.Dispose(disposing);
            }
        }

        #endregion

        private Stream m_innerStream;
        private RijndaelCtrMode m_rijndael;
        private bool m_writing;
    }
}
