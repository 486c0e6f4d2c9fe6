/*
 * Wraps an 8-byte native settings block held by pointer. Save and OptimizeThresholds forward to
 * Module1 functions, passing the int stored at the block's start, and Dispose frees the block.
 */
using std;
using System;
using System.Runtime.ExceptionServices;
using System.Data.SqlTypes;
using Galtarix.Cascade.XDoc.Interfaces;

namespace Galtarix.Cascade.TableExtraction
{
    public class ClassTrainingSettings : IClassTrainingSettings, IDisposable
    {
        private unsafe std.ba* m_pFendedorClassTrainingSettings;

        /// <summary>
        /// Reads the uint at byte offset 4 of the block and passes it to Module1.aou only when it
        /// is nonzero. It then deletes the 8-byte block and nulls the field, so a second call finds
        /// null and does nothing.
        /// </summary>
        private unsafe void ReleaseNativeSettings()
        {
            std.ba* settings = m_pFendedorClassTrainingSettings;
            if (settings != null)
            {
                uint handle = *(uint*)((byte*)settings + 4);
                if (handle != 0)
                {
                    Module1.aou(handle);
                }
                Module1.@delete(settings, 8u);
                m_pFendedorClassTrainingSettings = null;
            }
            // Keeps this object reachable until the native work above has finished.
            GC.KeepAlive(this);
        }

        public virtual unsafe void Save()
        {
            Module1.bii(*(int*)m_pFendedorClassTrainingSettings);
            GC.KeepAlive(this);
        }

        public virtual unsafe bool OptimizeThresholds
        {
            get
            {
                bool flag = Module1.bij(*(int*)m_pFendedorClassTrainingSettings);
                GC.KeepAlive(this);
                return flag;
            }
            set
            {
                Module1.bik(*(int*)m_pFendedorClassTrainingSettings, value);
                GC.KeepAlive(this);
            }
        }

        public unsafe std.ba* GetFendedorPtr()
        {
            return m_pFendedorClassTrainingSettings;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal frees the block; with disposing false, nothing is released
            // here.
            if (disposing)
            {
                ReleaseNativeSettings();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
