/*
 * Wraps another stream, forwards every call to it unchanged, and keeps running totals of the bytes
 * read and written, which callers read through ReadCount and WriteCount. Seeking or setting
 * Position moves the inner stream but leaves both totals alone.
 */
using System;
using System.IO;

namespace Lib
{
    /// <summary>
    /// Counting stream wrapper class
    /// </summary>
    public class CountableStream : Stream
    {
        private Stream internalStream;
        /// <summary>
        /// Both totals are int, so in the default unchecked context they wrap to negative after
        /// int.MaxValue bytes.
        /// </summary>
        private int writeCount;
        /// <summary>
        /// Set on the first dispose so the inner stream is disposed only once.
        /// </summary>
        private bool disposed;
        private int readCount;

        public CountableStream(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");

            this.internalStream = stream;
        }

        public override void Flush()
        {
            internalStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return internalStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            internalStream.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = internalStream.Read(buffer, offset, count);
            // Adds only the bytes actually returned, which may be fewer than count; a read of 0 at
            // end of stream adds nothing.
            readCount += read;
            return read;
        }

        public override int ReadByte()
        {
            var value = internalStream.ReadByte();
            // ReadByte returns -1 at end of stream, and that is not counted.
            if (value >= 0)
                readCount++;
            return value;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // The requested count is added before writing, so it is already in the total if the
            // inner Write throws.
            writeCount += count;
            internalStream.Write(buffer, offset, count);
        }

        public override bool CanRead
        {
            get { return internalStream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return internalStream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return internalStream.CanWrite; }
        }

        public override long Length
        {
            get { return internalStream.Length; }
        }

        public override long Position
        {
            get { return internalStream.Position; }
            set { internalStream.Position = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                internalStream.Dispose();
            }

            base.Dispose(disposing);
        }

        public int ReadCount
        {
            get { return readCount; }
        }

        public int WriteCount
        {
            get { return writeCount; }
        }

        /// <summary>
        /// Declared with new, so it hides Stream.Dispose and runs only when called through a
        /// CountableStream reference.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
