/*
 * SafeHandle for an LSA policy handle that closes it with LsaClose.
 */
using System;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    sealed class SafePolicyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafePolicyHandle(IntPtr policyHandle)
            : base(true)
        {
            this.SetHandle(policyHandle);
        }

        public SafePolicyHandle()
            : base(true)
        {
        }

        /// <summary>
        /// LsaClose returns an NTSTATUS, so release succeeds only on STATUS_SUCCESS.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NativeMethods.LsaClose(handle) == (uint)NativeMethods.SystemErrorCode.STATUS_SUCCESS;
        }
    }
}
