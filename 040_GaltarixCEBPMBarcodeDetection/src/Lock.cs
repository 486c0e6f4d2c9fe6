/*
 * Holds a monitor lock on the given object from construction until disposal, so wrapping a Lock in
 * a using block serializes threads on that object.
 */
using System;
using System.Threading;

namespace Galtarix.CEBPM.BarcodeDetection
{
    internal class Lock : IDisposable
    {
        #region Private Variables

        private object Obj_;

        #endregion Private Variables

        #region Private Functions

        public Lock(object pObject)
        {
            Obj_ = pObject;

            // Enter blocks until the lock is free, and Monitor.Exit must later run on this same
            // thread.
            Monitor.Enter(Obj_);
        }

        private void Release()
        {
            Monitor.Exit(Obj_);
        }

        #endregion Private Functions

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Monitor.Exit(Obj_);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members
    }
}
