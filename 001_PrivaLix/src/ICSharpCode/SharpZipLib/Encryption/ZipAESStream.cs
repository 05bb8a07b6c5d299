using System.IO;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Encryption;

namespace ICSharpCode.SharpZipLib.Encryption
{
    /// <summary>
    ///     A stream that encrypts or decrypts AES data within a Zip archive.
    /// </summary>
    internal class ZipAESStream : CryptoStream
    {
        /// <summary>
        ///     Creates the stream over the given stream, transform and mode.
        /// </summary>
        /// <param name="stream">The underlying stream.</param>
        /// <param name="transform">The AES transform to apply.</param>
        /// <param name="mode">Read or write mode.</param>
        public ZipAESStream(Stream stream, ICryptoTransform transform, CryptoStreamMode mode)
            : base(stream, transform, mode)
        {
        }

        #region Read Override

        /// <summary>
        ///     Read a block of bytes from the stream.
        /// </summary>
        /// <param name="buffer">The buffer to write data into.</param>
        /// <param name="offset">The offset within the buffer to write data.</param>
        /// <param name="count">The number of bytes requested to be written.</param>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // The result can be less than count, and 0 means the end of the stream. Callers must
            // loop until they have the bytes they need.
            return base.Read(buffer, offset, count);
        }

        #endregion

        #region Write Override

        /// <summary>
        ///     Write a block of bytes to the stream.
        /// </summary>
        /// <param name="buffer">The buffer containing data to write.</param>
        /// <param name="offset">The offset of the first byte to write.</param>
        /// <param name="count">The number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // CryptoStream holds back partial blocks, so the last block is written only by
            // FlushFinalBlock or Dispose. Closing the archive entry without either loses trailing
            // data.
            base.Write(buffer, offset, count);
        }

        #endregion
    }
}
