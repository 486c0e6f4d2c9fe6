/*
 * Wraps an 8-byte native label-settings block behind HasRowHeaders, Threshold and the read-only
 * ColumnLabelsCount. Each forwards to a Module1 call that receives the int at the block's start,
 * and Dispose frees the block.
 */
using std;
using System;
using System.Runtime.ExceptionServices;
using System.Data.SqlTypes;
using Galtarix.Cascade.XDoc.Interfaces;

namespace Galtarix.Cascade.TableExtraction
{
    public class TableLabelSettings : ITableLabelSettings, IDisposable
    {
        private unsafe std.bl* m_pFendedorTableLabelSettings;

        /// <summary>
        /// Passes the uint at byte offset 4 to Module1.aou when it is nonzero, then deletes the
        /// 8-byte block and clears the field, so repeated calls do nothing.
        /// </summary>
        private unsafe void ReleaseNativeSettings()
        {
            std.bl* settings = m_pFendedorTableLabelSettings;
            if (settings != null)
            {
                uint handle = *(uint*)((byte*)settings + 4);
                if (handle != 0)
                {
                    Module1.aou(handle);
                }
                Module1.@delete(settings, 8u);
                m_pFendedorTableLabelSettings = null;
            }
            GC.KeepAlive(this);
        }

        public virtual unsafe bool HasRowHeaders
        {
            get
            {
                bool flag = Module1.bjf(*(int*)m_pFendedorTableLabelSettings);
                // GC.KeepAlive after each native call keeps this object reachable until that call
                // has returned.
                GC.KeepAlive(this);
                return flag;
            }
            set
            {
                Module1.bjg(*(int*)m_pFendedorTableLabelSettings, value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe float Threshold
        {
            get
            {
                float result = Module1.bjh(*(int*)m_pFendedorTableLabelSettings);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Module1.bji(*(int*)m_pFendedorTableLabelSettings, value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe int ColumnLabelsCount
        {
            get
            {
                // The native count arrives as a uint and is cast to int without a check, so a
                // count above int.MaxValue comes out negative; for example, 4294967295 becomes -1.
                uint count = Module1.bjn(*(int*)m_pFendedorTableLabelSettings);
                GC.KeepAlive(this);
                return (int)count;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path frees the native block.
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
