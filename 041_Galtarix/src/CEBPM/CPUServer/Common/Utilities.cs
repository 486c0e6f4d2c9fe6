using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// Helpers of the transformation server and its worker processes.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Reads a string value of a key under HKEY_LOCAL_MACHINE; null when the key or the value is missing.
        /// </summary>
        public static string ReadRegistry(string keyPath, string valueName)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                return key == null ? null : key.GetValue(valueName) as string;
            }
        }

        /// <summary>
        /// Creates (or opens) the named manual-reset event by which processes signal each other.
        /// </summary>
        /// <param name="name">Name of the event.</param>
        /// <param name="allowEveryone">True where processes of other users (tenants, sandboxes) must be able to signal it.</param>
        public static EventWaitHandle CreateSynchronizationMutex(string name, bool allowEveryone)
        {
            if (!allowEveryone)
                return new EventWaitHandle(false, EventResetMode.ManualReset, name);

            var security = new EventWaitHandleSecurity();
            security.AddAccessRule(new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                EventWaitHandleRights.Synchronize | EventWaitHandleRights.Modify, AccessControlType.Allow));

            bool createdNew;
            return new EventWaitHandle(false, EventResetMode.ManualReset, name, out createdNew, security);
        }
    }
}
