namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Text;
    using NativeMethods = Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native.NativeMethods;

    /// <summary>
    /// Manages the Windows Local Security Policy rights on a local system.
    /// </summary>
    [SuppressMessage(
        "StyleCop.CSharp.ReadabilityRules",
        "SA1121:UseBuiltInTypeAlias",
        Justification = "Reviewed.")]
    internal static class LsaPolicyManager
    {
        /// <summary>
        /// Local Security Policy name for the privilege to 'Allow log on locally'.
        /// </summary>
        public const string InteractiveLogonPolicyName = "SeInteractiveLogonRight";

        /// <summary>
        /// Local Security Policy name for the privilege to 'Login as a batch job'.
        /// </summary>
        public const string BatchLogonPolicyName = "SeBatchLogonRight";

        /// <summary>
        /// Local Security Policy name for the privilege to 'Create global objects'
        /// (needed for ASP.NET application pools).
        /// </summary>
        public const string CreateGlobalObjectsPolicyName = "SeCreateGlobalPrivilege";

        /// <summary>
        /// Standard access to LSA policy object required to change system rights.
        /// </summary>
        private const uint StandardRightsRequired = 0xF0000;

        /// <summary>
        /// Standard access to LSA policy object required to query policy settings.
        /// </summary>
        private const uint StandardRightsRead = 0x20000;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenAssignPrimary = 0x0001;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenDuplicate = 0x0002;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenImpersonate = 0x0004;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenQuery = 0x0008;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenQuerySource = 0x0010;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenAdjustPrivileges = 0x0020;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenAdjustGroups = 0x0040;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenAdjustDefault = 0x0080;

        /// <summary>
        /// Security flag for access to a process token.
        /// </summary>
        private const uint TokenAdjustSessionid = 0x0100;

        /// <summary>
        /// Security flags for access to an LSA (Local Security Authority) policy object.
        /// POLICY_ALL_ACCESS = STANDARD_RIGHTS_REQUIRED |
        /// POLICY_VIEW_LOCAL_INFORMATION |
        /// POLICY_VIEW_AUDIT_INFORMATION |
        /// POLICY_GET_PRIVATE_INFORMATION |
        /// POLICY_TRUST_ADMIN |
        /// POLICY_CREATE_ACCOUNT |
        /// POLICY_CREATE_SECRET |
        /// POLICY_CREATE_PRIVILEGE |
        /// POLICY_SET_DEFAULT_QUOTA_LIMITS |
        /// POLICY_SET_AUDIT_REQUIREMENTS |
        /// POLICY_AUDIT_LOG_ADMIN |
        /// POLICY_SERVER_ADMIN |
        /// POLICY_LOOKUP_NAMES
        /// </summary>
        private const uint PolicyAccess = 0x01FFF;

        /// <summary>
        /// Adds a Local Security Policy right.
        /// </summary>
        /// <param name="accountName">Account name.</param>
        /// <param name="privileges">List of Local Security Policy names.</param>
        public static void SetPolicyRight(string accountName, IList<string> privileges)
        {
            uint winErrorCode;
            // Zero pointer and zero sizes make the first LookupAccountName call fail on purpose
            // and only report the buffer sizes needed in cbSid and cbReferencedDomainName.
            IntPtr sid = IntPtr.Zero;
            var cbSid = 0;
            var referencedDomainName = new StringBuilder();
            var cbReferencedDomainName = 0;
            var sidUse = NativeMethods.SidNameUse.SidTypeUser;

            // An empty system name looks the account up on the local machine. The return value is
            // ignored because this call is expected to fail; only the second call's result counts.
            NativeMethods.LookupAccountName(string.Empty, accountName, sid, ref cbSid, referencedDomainName, ref cbReferencedDomainName, ref sidUse);

            // Resized to the character count from the sizing call so the second lookup has room
            // for the domain name.
            referencedDomainName = new StringBuilder(cbReferencedDomainName);

            // Get the sid value on the machine for the account.
            sid = Marshal.AllocHGlobal(cbSid);
            // If the sizing call set cbSid to zero, this allocation is empty and the call fails,
            // which leads to the GetLastWin32Error branch below.
            var result = NativeMethods.LookupAccountName(string.Empty, accountName, sid, ref cbSid, referencedDomainName, ref cbReferencedDomainName, ref sidUse);

            if (result)
            {
                // The SID buffer is freed in every path once the lookup succeeded, including when
                // opening or changing the policy throws.
                try
                {
                    // A null system name targets the local policy.
                    string systemName = null;
                    IntPtr policyHandle;

                    // Open the policy so we can make changes to it.
                    NativeMethods.LsaObjectAttributes objectAttributes = new NativeMethods.LsaObjectAttributes();
                    // The LSA object attributes are not used by LsaOpenPolicy, so every field is
                    // zeroed.
                    objectAttributes.length = 0;
                    objectAttributes.rootDirectory = IntPtr.Zero;
                    objectAttributes.attributes = 0;
                    objectAttributes.securityDescriptor = IntPtr.Zero;
                    objectAttributes.securityQualityOfService = IntPtr.Zero;

                    // PolicyAccess requests every POLICY_* right. The calling process therefore
                    // needs administrator rights, or the call returns an access-denied status.
                    var ret = NativeMethods.LsaOpenPolicy(systemName, ref objectAttributes, PolicyAccess, out policyHandle);

                    // LSA calls return NTSTATUS values; converting them gives Windows error codes
                    // for the single Win32Exception thrown at the end.
                    winErrorCode = NativeMethods.LsaNtStatusToWinError(ret);

                    // ReSharper disable once InvertIf
                    if (winErrorCode == 0)
                    {
                        // If policy could be opened, try changing the rights.
                        try
                        {
                            // Create the array for structure of type LSA Unicode String.
                            NativeMethods.LsaUnicodeString[] userRights = new NativeMethods.LsaUnicodeString[privileges.Count];

                            // Length counts bytes without the terminator and MaximumLength counts
                            // it, so "SeBatchLogonRight" (17 chars) gives 34 and 36. Both are
                            // ushort, so names of 32767 chars or more would wrap.
                            for (var i = 0; i < privileges.Count; i++)
                            {
                                // Each Buffer holds unmanaged memory from StringToHGlobalUni that
                                // is freed after the rights have been added.
                                userRights[i] = new NativeMethods.LsaUnicodeString
                                {
                                    Buffer = Marshal.StringToHGlobalUni(privileges[i]),
                                    Length = (ushort)(privileges[i].Length * sizeof(char)),
                                    MaximumLength = (ushort)((privileges[i].Length + 1) * sizeof(char))
                                };
                            }

                            // An empty list passes a count of zero. The rights are added to the
                            // account's existing rights and do not replace them.
                            var res = NativeMethods.LsaAddAccountRights(policyHandle, sid, userRights, (uint)privileges.Count);
                            winErrorCode = NativeMethods.LsaNtStatusToWinError(res);
                            foreach (var userRight in userRights)
                            {
                                Marshal.FreeHGlobal(userRight.Buffer);
                            }
                        }
                        finally
                        {
                            // The handle is closed even when adding rights fails or throws. A
                            // close error is reported only if nothing failed earlier, so the first
                            // error is kept.
                            var res = NativeMethods.LsaClose(policyHandle);
                            if (winErrorCode == 0)
                            {
                                winErrorCode = NativeMethods.LsaNtStatusToWinError(res);
                            }
                        }
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(sid);
                }
            }
            else
            {
                // The else branch can only come from the second LookupAccountName call, because
                // the first call's result is never checked.
                winErrorCode = (uint)Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(sid);
            }

            // All failures end up here as one Win32Exception carrying the first nonzero error
            // code.
            if (winErrorCode != 0)
            {
                throw new Win32Exception((int)winErrorCode);
            }
        }

        /// <summary>
        /// Gets an indication whether the current process is elevated.
        /// </summary>
        /// <returns>True if elevated, false otherwise.</returns>
        public static bool IsElevated()
        {
            using (var windowsIdentity = WindowsIdentity.GetCurrent())
            {
                // A missing identity is treated as not elevated instead of throwing.
                if (windowsIdentity == null)
                {
                    return false;
                }

                // The token is owned by windowsIdentity and is only valid inside this using block.
                var token = windowsIdentity.Token;
                var tokenElevationType = NativeMethods.TokenElevationType.TokenElevationTypeDefault;
                // TOKEN_ELEVATION_TYPE is a 32-bit enum, so the buffer is sized as an int (4
                // bytes).
                int infoSize = Marshal.SizeOf((int)tokenElevationType);
                var ptrTokenElevationType = Marshal.AllocHGlobal(infoSize);
                try
                {
                    var result = NativeMethods.GetTokenInformation(token, NativeMethods.TokenInformationClass.TokenElevationType, ptrTokenElevationType, infoSize, out infoSize);
                    // The error is read right after the call, before any other interop can
                    // overwrite the thread's last error.
                    var error = Marshal.GetLastWin32Error();
                    if (result)
                    {
                        tokenElevationType = (NativeMethods.TokenElevationType)Marshal.ReadInt32(ptrTokenElevationType);
                        // Only a full token counts as elevated. Default (UAC off or a standard
                        // user) and Limited (a split admin token that is not elevated) both return
                        // false.
                        var elevated = tokenElevationType == NativeMethods.TokenElevationType.TokenElevationTypeFull;
                        return elevated;
                    }

                    throw new Win32Exception(error);
                }
                finally
                {
                    Marshal.FreeHGlobal(ptrTokenElevationType);
                }
            }
        }
    }
}
