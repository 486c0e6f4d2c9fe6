using System;
using System.Threading;

namespace Galtarix.CEBPM.CPUServer.Common.Diagnostics
{
    /// <summary>
    /// Takes a read or write lock of a <see cref="ReaderWriterLockSlim"/> for the span of a using
    /// block: disposing it releases the lock it took, and only that one.
    /// </summary>
    public sealed class ReaderWriterLocker : IDisposable
    {
        private readonly ReaderWriterLockSlim _lock;
        private bool _readHeld;
        private bool _writeHeld;

        public ReaderWriterLocker(ReaderWriterLockSlim rwLock)
        {
            if (rwLock == null)
                throw new ArgumentNullException("rwLock");

            _lock = rwLock;
        }

        public void EnterReadLock()
        {
            _lock.EnterReadLock();
            _readHeld = true;
        }

        public void EnterWriteLock()
        {
            _lock.EnterWriteLock();
            _writeHeld = true;
        }

        public void Dispose()
        {
            if (_writeHeld)
            {
                _writeHeld = false;
                _lock.ExitWriteLock();
            }

            if (_readHeld)
            {
                _readHeld = false;
                _lock.ExitReadLock();
            }
        }
    }
}
