using System;
using System.IO;

namespace Galtarix.TA.Logging
{
    /// <summary>
    /// Wrapper around FileStream class to handle exceptions
    /// </summary>
    public class LogFileStream : Stream
    {
        /// <summary>
        /// Stays null when the file cannot be opened; every member must tolerate that, because the
        /// constructor never throws.
        /// </summary>
        private FileStream _stream;
        private string _fileName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">Log file name</param>
        public LogFileStream(string fileName)
        {
            CreateFileStream(fileName);
        }

        /// <summary>
        /// Returns true when the stream supports reading
        /// </summary>
        public override bool CanRead
        {
            get
            {
                try
                {
                    if (_stream != null)
                    {
                        // A closed or failed stream reports false instead of throwing.
                        return _stream.CanRead;
                    }                    
                }
                catch (Exception)
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true when the stream supports seeking
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                try
                {
                    if (_stream != null)
                    {
                        return _stream.CanSeek;
                    }
                }
                catch (Exception)
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Length of the stream in bytes
        /// </summary>
        public override long Length
        {
            get
            {
                try
                {
                    // No null check here: a null stream throws inside the try and yields -1.
                    return _stream.Length;
                }
                catch (Exception)
                {
                    // -1 signals failure to callers in place of an exception; it is not a valid
                    // length.
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the position within the stream
        /// </summary>
        public override long Position
        {
            get
            {
                try
                {
                    return _stream.Position;
                }
                catch (Exception)
                {
                    // -1 means the position could not be read.
                    return -1;
                }
            }
            set
            {
                try
                {
                    // A failed set is ignored, so the position may be left unchanged without
                    // notice.
                    _stream.Position = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns true when the stream supports writing
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                try
                {
                    if (_stream != null)
                    {
                        return _stream.CanWrite;
                    }
                }
                catch (Exception)
                {
                }

                // Reports writable even when the stream is null or throws, so a writer over it
                // never refuses to write.
                return true;
            }
        }

        /// <summary>
        /// Flushes data from the stream
        /// </summary>
        public override void Flush()
        {
            try
            {
                _stream?.Flush();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Seek the stream to the required position - if supported
        /// </summary>
        /// <param name="offset">Position to seek to</param>
        /// <param name="origin">Base of the seek</param>
        /// <returns>True if the seek was successful else false</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            try
            {
                // -1 signals a failed seek rather than a real position.
                return _stream.Seek(offset, origin);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Sets the length of the stream
        /// </summary>
        /// <param name="value">Length to set</param>
        public override void SetLength(long value)
        {
            try
            {
                _stream?.SetLength(value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Write a set of bytes to the stream
        /// </summary>
        /// <param name="buffer">Buffer from which to write the requested data</param>
        /// <param name="offset">Position within the buffer to start the write operation</param>
        /// <param name="count">The maximum number of bytes to write</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                // Writes are dropped while no file is open, and an I/O error loses only that
                // write.
                if (_stream != null)
                {
                    _stream.Write(buffer, offset, count);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads data from the stream
        /// </summary>
        /// <param name="buffer">Buffer into which data is read</param>
        /// <param name="offset">Offset in the buffer to read data into</param>
        /// <param name="count">The amount of data to read from the stream</param>
        /// <returns>The actual number of bytes that were read from the stream</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                // Returns -1 on failure; callers expecting 0 for end of stream must handle this
                // separately.
                return _stream.Read(buffer, offset, count); 
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Disposes this instance of the stream. Closes any internal FileStream object
        /// </summary>
        public override void Close()
        {
            try
            {
                // Close is overridden without Dispose(bool), so only the inner FileStream is
                // released.
                _stream?.Close();
            }
            catch (Exception)
            {
            }
        }

        #region Private Methods

        private void CreateFileStream(string fileName)
        {
            try
            {
                string path = Path.GetDirectoryName(fileName);
                string file = Path.GetFileName(fileName);

                // A bare file name such as "trace.log" resolves under the application base
                // directory, not the working directory.
                if (string.IsNullOrEmpty(path))
                {
                    path = AppDomain.CurrentDomain.BaseDirectory;
                }

                _fileName = Path.Combine(path, file);
                // Append keeps earlier content across restarts; FileShare.ReadWrite lets other
                // processes read or write the file while it is open.
                _stream = new FileStream(_fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
