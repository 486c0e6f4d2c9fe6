/*
 * SafeHandle for a Win32 environment block that calls DestroyEnvironmentBlock on release. Zero and
 * -1 count as invalid. The parameterless constructor lets P/Invoke fill the handle through an out
 * parameter.
 */
using System;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    [HostProtectionAttribute(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal sealed class SafeEnvironmentBlockHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeEnvironmentBlockHandle(IntPtr handle)
            : base(true)
        {
            this.SetHandle(handle);
        }

        public SafeEnvironmentBlockHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.DestroyEnvironmentBlock(handle);
        }
    }
}
