/*
 * Releases native processing state through bks. The _isDisposed flag makes explicit disposal run
 * it at most once.
 */
using std;
using System;
using System.Runtime.ExceptionServices;
using System.Data.SqlTypes;
using Galtarix.Cascade.XDoc.Interfaces;

namespace Galtarix.Cascade.TableExtraction
{
    public partial class Processing : IDisposable
    {
        private unsafe FendeDor.TableExtraction.Processing* _processing;
        private bool _isDisposed;

        private void DisposeOnce()
        {
            if (!_isDisposed)
            {
                bks();
                _isDisposed = true;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeOnce();
                return;
            }
            // The non-disposing path calls bks directly, skipping the _isDisposed check and
            // leaving the flag unset.
            bks();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
