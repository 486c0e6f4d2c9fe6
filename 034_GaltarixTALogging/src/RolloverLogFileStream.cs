using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Galtarix.TA.Logging
{
    /// <summary>
    /// Provides wrapper around FileStream class to handle exceptions and manages rollover of files
    /// </summary>
    internal sealed class RolloverLogFileStream : Stream
    {
        #region Private Members

        /// <summary>
        /// Guards _writer and _dataWritten, which the queue task and Flush and SetLength can reach
        /// at the same time.
        /// </summary>
        private readonly object _lockingObject = new object();
        /// <summary>
        /// Counts bytes written since the last rollover; the file length is not read, so this
        /// starts at 0 even for a reused file.
        /// </summary>
        private long _dataWritten;
        private FileStream _writer;
        private string _fileName;
        private long _maxFileSize;
        private long _maxNoOfFiles;

        /// <summary>
        /// Write only queues text, and a background task writes it to disk, so callers never wait
        /// for file I/O except when the queue is full.
        /// </summary>
        private readonly BlockingCollection<string> _logQueue;
        private readonly Task _processingTask;
        private readonly CancellationTokenSource _cancellationTokenSource;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">Log file name</param>
        /// <param name="maxFileSize">Max file size in KB</param>
        /// <param name="maxNoOfFiles">Max no. of files</param>
        public RolloverLogFileStream(string fileName, long maxFileSize, long maxNoOfFiles)
        {
            try
            {
                // The argument is in KB, e.g. 5120 gives 5,242,880 bytes.
                _maxFileSize = maxFileSize * 1024;

                _maxNoOfFiles = maxNoOfFiles;

                // Bounded to 50,000 entries; once full, Add blocks the tracing thread until the
                // task drains the queue.
                _logQueue = new BlockingCollection<string>(50000);

                _cancellationTokenSource = new CancellationTokenSource();

                //Get log directory and file name
                string path = Path.GetDirectoryName(fileName);
                string file = Path.GetFileName(fileName);

                if (string.IsNullOrEmpty(path))
                {
                    path = AppDomain.CurrentDomain.BaseDirectory;
                }
                 
                // A bare file name is placed under the application base directory.
                _fileName = Path.Combine(path, file);
                
                // FileMode.Create truncates any existing file of the same name on every start.
                try
                {
                    InitializeWriter();
                }
                catch (Exception)
                {
                }

                // Started last, so the queue and writer exist before the first entry is taken.
                _processingTask = Task.Run(() => ProcessQueue(_cancellationTokenSource.Token));
            }
            catch (Exception)
            {
            }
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
                    // Read, Seek and Length are not guarded by the lock; they read the writer as
                    // it stands.
                    return _writer?.CanRead ?? false;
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
                    return _writer?.CanSeek ?? false;
                }
                catch (Exception)
                {
                }

                return false;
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
                    return _writer?.CanWrite ?? false;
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
                    return _writer?.Length ?? -1;
                }
                catch (Exception)
                {
                }

                return -1;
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
                    return _writer?.Position ?? -1;
                }
                catch (Exception)
                {
                }

                return -1;
            }
            set
            {
                try
                {
                    _writer.Position = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Flushes data from the stream
        /// </summary>
        public override void Flush()
        {
            try
            {
                lock (_lockingObject)
                {
                    _writer?.Flush();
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
            // Writing only: reads always return 0, and data goes through the queue rather than
            // this stream.
            return 0;
        }

        /// <summary>
        /// Seek the stream to the required position - if supported
        /// </summary>
        /// <param name="offset">Position to seek to</param>
        /// <param name="origin">Base of the seek</param>
        /// <returns>True if the seek was successful else false</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            // Seeking is not supported and always returns 0.
            return 0;
        }

        /// <summary>
        /// Sets the length of the stream
        /// </summary>
        /// <param name="value">Length to set</param>
        public override void SetLength(long value)
        {
            try
            {
                lock (_lockingObject)
                {
                    _writer?.SetLength(value);
                }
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
                // Each call is decoded to text at once; a multi-byte UTF-8 character split across
                // two Write calls would be garbled.
                _logQueue.Add(Encoding.UTF8.GetString(buffer, offset, count));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disposes this instance of the stream. Closes any internal FileStream object
        /// </summary>
        /// <param name="disposing">Specify if need to dispose</param>
        protected override void Dispose(bool disposing)
        {
            // Dispose may run before the constructor finished setting fields; the catch absorbs
            // any resulting null reference.
            try
            {
                if (disposing)
                {
                    //Cancel processing queue entries
                    _cancellationTokenSource.Cancel();
                    // Waits for the processing task; when a Take is already waiting, cancelling
                    // ends it at once, and entries still queued are written below.
                    _processingTask.Wait();

                    while (_logQueue.TryTake(out string pendingEntry))
                    {
                        try
                        {
                            ResetAndWrite(pendingEntry);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    lock (_lockingObject)
                    {
                        //Close writer
                        if (_writer != null)
                        {
                            _writer.Dispose();
                            // Cleared so later calls see no writer; the queue is disposed only
                            // when a writer existed.
                            _writer = null;

                            //Dispose log queue
                            _logQueue.Dispose();
                        }
                    }

                    //Dispose cancellation token source
                    _cancellationTokenSource.Dispose();
                }
            }
            catch (Exception)
            {
            }

            base.Dispose(disposing);
        }

        #region Private Methods

        /// <summary>
        /// Checked before each write, so a file can exceed the limit by up to one entry.
        /// </summary>
        private bool IsFileSizeExceeded => _dataWritten >= _maxFileSize;

        private void InitializeWriter()
        {
            //Create log file
            _writer = new FileStream(_fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        }

        private void RolloverFiles()
        {
            try
            {
                //Close File.
                _writer?.Close();
                _writer = null;

                //Reset data written in file
                _dataWritten = 0;

                //Get log directory and file name
                string path = Path.GetDirectoryName(_fileName);
                string fileName = Path.GetFileNameWithoutExtension(_fileName);
                string fileExtension = Path.GetExtension(_fileName);

                // Number of digits in the largest suffix, e.g. 10 files give a largest suffix 9
                // and so 1 digit, 100 files give 99 and so 2 digits. With 1 file, Log10(0) is
                // negative infinity and the cast result is undefined.
                long minDigits = (long)Math.Log10(_maxNoOfFiles - 1) + 1;

                //Format string for file names
                string fileNameFormat = "D" + minDigits.ToString(CultureInfo.InvariantCulture);
                // Moves files from the highest index down, so each rename goes to a slot just
                // freed; e.g. with 3 files: delete log2, log1 to log2, log to log1.
                for (var i = _maxNoOfFiles - 1; i > 0; i--)
                {
                    string currentName = i.ToString(fileNameFormat, CultureInfo.InvariantCulture);
                    // Index 1 takes the base file without a suffix, which the writer has just
                    // closed.
                    string previousName = i == 1 ? "" : (i - 1).ToString(fileNameFormat, CultureInfo.InvariantCulture);

                    //Delete old file
                    string currentFile = Path.Combine(path, fileName + currentName + fileExtension);
                    string previousFile = Path.Combine(path, fileName + previousName + fileExtension);

                    if ((i == (_maxNoOfFiles - 1)) && File.Exists(currentFile))
                    {
                        // Only the oldest slot is deleted; File.Move below would fail if its
                        // target still existed.
                        File.Delete(currentFile);
                    }

                    //Rename indexed files
                    if (File.Exists(previousFile))
                    {
                        File.Move(previousFile, currentFile);
                    }
                }

                //Re-initialize file
                InitializeWriter();
            }
            catch (Exception)
            {
            }
        }

        private void ResetAndWrite(string logEntry)
        {
            lock (_lockingObject)
            {
                //Rollover files if maximum data written.
                if ((_writer == null) || (IsFileSizeExceeded))
                {
                    // Also runs when _writer is null, which reopens the file after a failed
                    // rollover. If reopening fails, _writer stays null, the Write below throws and
                    // this entry is dropped.
                    RolloverFiles();
                }

                byte[] arrayLogEntry = Encoding.UTF8.GetBytes(logEntry);

                //Write log
                _writer.Write(arrayLogEntry, 0, arrayLogEntry.Length);

                //Update length
                _dataWritten += arrayLogEntry.Length;
            }
        }

        /// <summary>
        /// Process queues async and write it in file
        /// </summary>
        /// <param name="token">Cancellation token</param>
        private void ProcessQueue(CancellationToken token)
        {
            try
            {
                //Process queue until Task gets canceled
                do
                {
                    //Take queue entry and process
                    string logEntry = _logQueue.Take(token);
                    // A write failure drops only this entry; the loop goes on taking entries.
                    try
                    {
                        ResetAndWrite(logEntry);
                    }
                    catch (Exception)
                    {
                    }
                } while (!token.IsCancellationRequested);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
