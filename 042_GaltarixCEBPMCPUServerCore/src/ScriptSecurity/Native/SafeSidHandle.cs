/*
 * SafeHandle wrapper for a SID pointer passed to LSA calls. Releasing it frees nothing and reports
 * success.
 */
using System;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    sealed class SafeSidHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeSidHandle(IntPtr handle)
            : base(true)
        {
            this.SetHandle(handle);
        }

        public SafeSidHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return true;
        }
    }
}
