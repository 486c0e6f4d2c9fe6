/*
 * Grants LSA account rights to a named account and reports whether the current process token is
 * elevated. SetPolicyRight resolves the account to an unmanaged SID buffer through GetSidHandle,
 * opens the local LSA policy through GetSafePolicyHandle, and passes the rights as LSA unicode
 * strings to LsaAddAccountRights. Every unmanaged buffer it allocates is freed in finally blocks,
 * whether the native calls succeed or throw. IsElevated queries the elevation type of the current
 * Windows identity's token and reads it from an unmanaged buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Reviewed.")]
    internal static class LsaPolicyManager
    {
        /// <summary>
        /// Right and privilege names that callers can place in the list given to SetPolicyRight.
        /// </summary>
        public const string InteractiveLogonPolicyName = "SeInteractiveLogonRight";
        public const string BatchLogonPolicyName = "SeBatchLogonRight";
        public const string CreateGlobalObjectsPolicyName = "SeCreateGlobalPrivilege";

        private const uint StandardRightsRequired = 0x000F0000;

        private const uint StandardRightsRead = 0x00020000;

        // Require to create token
        private const uint TokenAssignPrimary = 0x00000001;
        private const uint TokenDuplicate = 0x0002;
        private const uint TokenImpersonate = 0x0004;
        private const uint TokenQuery = 0x0008;
        private const uint TokenQuerySource = 0x0010;
        private const uint TokenAdjustPrivileges = 0x0020;
        private const uint TokenAdjustGroups = 0x0040;
        private const uint TokenAdjustDefault = 0x0080;
        private const uint TokenAdjustSessionid = 0x0100;

        private const uint PolicyAccess = 0x00001FFF;

        private const uint StatusSuccess = 0x00000000;
        private const uint StatusAccessDenied = 0xC0000022;
        private const uint StatusInsufficientResources = 0xC000009A;
        private const uint StatusNoMemory = 0xC0000017;

        /// <param name="accountName">user name.</param>
        /// <param name="privileges">Privileges to add.</param>
        /// <exception cref="OutOfMemoryException">If error during policy manipulation.</exception>
        /// <exception cref="UnauthorizedAccessException">If error during policy manipulation.</exception>
        /// <exception cref="Win32Exception">If error during policy manipulation.</exception>
        public static void SetPolicyRight(string accountName, IList<string> privileges)
        {
            // The SID buffer comes from AllocHGlobal. It is freed in the finally block of this
            // method.
            var sidPtr = GetSidHandle(accountName);

            try
            {
                using (SafePolicyHandle safePolicyHandle = GetSafePolicyHandle())
                {
                    // One unmanaged string per right, built in the order of the list.
                    NativeMethods.LsaUnicodeString[] userRights = new NativeMethods.LsaUnicodeString[privileges.Count];
                    try
                    {
                        for (int i = 0; i < privileges.Count; i++)
                        {
                            // Length counts bytes without the terminator and MaximumLength
                            // includes it; for "SeBatchLogonRight" with 17 characters and 2-byte
                            // chars, Length is 34 and MaximumLength is 36.
                            userRights[i] = new NativeMethods.LsaUnicodeString
                            {
                                Buffer = Marshal.StringToHGlobalUni(privileges[i]),
                                Length = (ushort)(privileges[i].Length * UnicodeEncoding.CharSize),
                                MaximumLength = (ushort)((privileges[i].Length + 1) * UnicodeEncoding.CharSize),
                            };
                        }

                        // The returned NTSTATUS is converted to a Win32 code, and any nonzero code
                        // is thrown as a Win32Exception.
                        uint ret = NativeMethods.LsaAddAccountRights(safePolicyHandle.DangerousGetHandle(), sidPtr, userRights, (uint)privileges.Count);
                        int win32ErrorCode = NativeMethods.LsaNtStatusToWinError((int)ret);
                        if (win32ErrorCode != 0)
                        {
                            throw new Win32Exception(win32ErrorCode);
                        }
                    }
                    finally
                    {
                        // If building the array stopped partway, entries not yet filled hold a
                        // zero buffer, which FreeHGlobal ignores, so freeing every element is
                        // still correct.
                        foreach (var userRight in userRights)
                        {
                            Marshal.FreeHGlobal(userRight.Buffer);
                        }
                    }
                }
            }
            finally
            {
                // The SID buffer is freed here even when opening the policy or adding rights
                // throws.
                Marshal.FreeHGlobal(sidPtr);
            }
        }

        private static SafePolicyHandle GetSafePolicyHandle()
        {
            SafePolicyHandle safePolicyHandle;
            // All object attributes are zero, which is how this call opens the policy.
            NativeMethods.LsaObjectAttributes objectAttributes = new NativeMethods.LsaObjectAttributes
            {
                length = 0,
                rootDirectory = IntPtr.Zero,
                attributes = 0,
                securityDescriptor = IntPtr.Zero,
                securityQualityOfService = IntPtr.Zero
            };

            // A null system name opens the policy of the local machine.
            uint ret = NativeMethods.LsaOpenPolicy(null, ref objectAttributes, PolicyAccess, out safePolicyHandle);

            // If STATUS_SUCCESS returned, the policy was opened successfully.
            if (ret == StatusSuccess)
            {
                return safePolicyHandle;
            }
            else if (ret == StatusAccessDenied)
            {
                // An access-denied status becomes UnauthorizedAccessException, and the two
                // resource statuses below become OutOfMemoryException, matching the exceptions
                // documented on SetPolicyRight.
                throw new UnauthorizedAccessException();
            }
            else if (ret == StatusInsufficientResources || ret == StatusNoMemory)
            {
                throw new OutOfMemoryException();
            }
            else
            {
                // Any other status is converted to a Win32 code and thrown as a Win32Exception.
                int win32ErrorCode = NativeMethods.LsaNtStatusToWinError((int)ret);
                throw new Win32Exception(win32ErrorCode);
            }
        }

        private static IntPtr GetSidHandle(string accountName)
        {
            IntPtr sidPtr = IntPtr.Zero;
            // Zero sizes and a zero SID pointer make the first call report the sizes it needs; its
            // return value is ignored.
            int sidByteCount = 0;
            StringBuilder refDomain = new StringBuilder();
            int refDomainByteCount = 0;
            NativeMethods.SidNameUse peUse = NativeMethods.SidNameUse.SidTypeUser;

            // First call to LookupAccountName is just to determine the byte count of SID and referenced domain
            NativeMethods.LookupAccountName(
                string.Empty,
                accountName,
                sidPtr,
                ref sidByteCount,
                refDomain,
                ref refDomainByteCount,
                ref peUse);

            // Both buffers are sized from the counts the first call wrote back.
            refDomain = new StringBuilder(refDomainByteCount);
            sidPtr = Marshal.AllocHGlobal(sidByteCount);

            if (!NativeMethods.LookupAccountName(
                                                    string.Empty,
                                                    accountName,
                                                    sidPtr,
                                                    ref sidByteCount,
                                                    refDomain,
                                                    ref refDomainByteCount,
                                                    ref peUse))
            {
                int lastWin32Error = Marshal.GetLastWin32Error();
                if (lastWin32Error != 0)
                {
                    // The SID buffer is freed before throwing, so on this path the caller gets no
                    // pointer to free.
                    Marshal.FreeHGlobal(sidPtr);
                    throw new Win32Exception(lastWin32Error);
                }
            }

            // The caller owns the returned buffer and must release it with Marshal.FreeHGlobal, as
            // SetPolicyRight does.
            return sidPtr;
        }

        /// <returns>True, if elevated.</returns>
        public static bool IsElevated()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                if (identity == null)
                {
                    return false;
                }

                // identity.Token is wrapped in SafeTokenHandle; the identity keeps ownership of the handle.
                using (SafeTokenHandle handle = new SafeTokenHandle(identity.Token))
                {
                    NativeMethods.TokenElevationType elevationType = NativeMethods.TokenElevationType.TokenElevationTypeDefault;
                    // The buffer is the size of an int, because the elevation type is read back as
                    // a 32-bit value.
                    var elevationTypeSize = Marshal.SizeOf((int)elevationType);
                    var elevationTypePtr = Marshal.AllocHGlobal(elevationTypeSize);

                    try
                    {
                        bool result = NativeMethods.GetTokenInformation(
                            handle,
                            NativeMethods.TokenInformationClass.TokenElevationType,
                            elevationTypePtr,
                            elevationTypeSize,
                            out _);

                        // The last error is captured immediately after the call so that nothing
                        // else can overwrite it before the failure branch uses it.
                        int lastWin32Error = Marshal.GetLastWin32Error();

                        if (result)
                        {
                            elevationType = (NativeMethods.TokenElevationType)Marshal.ReadInt32(elevationTypePtr);
                            // Only a full token counts as elevated; the default and limited types
                            // both give false.
                            var eleavated = elevationType == NativeMethods.TokenElevationType.TokenElevationTypeFull;
                            return eleavated;
                        }
                        else
                        {
                            throw new Win32Exception(lastWin32Error);
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(elevationTypePtr);
                        // Marking the handle invalid before disposal keeps SafeTokenHandle from
                        // closing the token that the identity still holds.
                        handle.SetHandleAsInvalid();
                    }
                }
            }
        }
    }
}
