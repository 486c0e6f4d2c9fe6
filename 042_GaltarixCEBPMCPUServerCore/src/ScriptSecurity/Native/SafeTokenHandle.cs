/*
 * SafeHandle for a Win32 token handle that closes it with CloseHandle. The parameterless
 * constructor lets P/Invoke fill it through an out parameter.
 */
using System;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    [HostProtectionAttribute(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeTokenHandle(IntPtr handle)
            : base(true)
        {
            this.SetHandle(handle);
        }

        public SafeTokenHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(handle);
        }
    }
}
