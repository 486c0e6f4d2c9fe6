/*
 * Wraps the Win32 calls the sandbox uses: logging a tenant user on, starting a process under that
 * user's token, impersonating the user, reading LSA account rights and token privileges, and
 * loading a user profile. Every native failure becomes a Win32Exception, usually logged first, and
 * LSA NTSTATUS codes are converted to Win32 errors first. The token from LogonUser is the input to
 * CreateProcessAsUser, RunImpersonatedCode and GetTokenInformation. The caller owns every returned
 * SafeHandle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    public static class NativeWrapper
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<LogonManager>();

        internal static SafeTokenHandle LogonUser(TenantUserInfo tenantUserInfo, NativeMethods.LogonType logonType)
        {
            SafeTokenHandle safeTokenHandle;
            // Logs on with the UPN when the tenant uses one, and otherwise with the plain user
            // name plus DomainName.
            string usernameToLogon = tenantUserInfo.UsesUpnName() ? tenantUserInfo.UpnName : tenantUserInfo.UserName;
            bool result = NativeMethods.LogonUser(
                usernameToLogon,
                tenantUserInfo.DomainName,
                SecureStringConverter.ToNormalString(tenantUserInfo.UserPassword),
                (int)logonType,
                (int)NativeMethods.LogonProvider.Logon32ProviderDefault,
                out safeTokenHandle);

            if (result == true)
            {
                return safeTokenHandle;
            }

            int errorCode = Marshal.GetLastWin32Error();
            var exception = new Win32Exception(errorCode);
            // Only a missing logon right gets an extra log entry naming the user right to grant.
            // Every failure still ends with the throw below.
            if (errorCode == (int)NativeMethods.ErrorCode.ERROR_LOGON_TYPE_NOT_GRANTED)
            {
                string noLogonPrivilegesMessage = "Please ensure that the user has the \"{0}\" user right correctly assigned.";
                if (logonType == NativeMethods.LogonType.Logon32LogonBatch)
                {
                    noLogonPrivilegesMessage = string.Format(noLogonPrivilegesMessage, "Log on as a batch job");
                }
                else if (logonType == NativeMethods.LogonType.Logon32LogonInteractive)
                {
                    noLogonPrivilegesMessage = string.Format(noLogonPrivilegesMessage, "Allow log on locally");
                }

                Logger.LogError(
                    "The user {0} (domain {1}) does not have sufficient privileges to log on. {2}",
                    tenantUserInfo.UserName,
                    tenantUserInfo.DomainName,
                    noLogonPrivilegesMessage);
            }

            throw exception;
        }

        internal static Process CreateProcessAsUser(SafeTokenHandle tokenHandle, string executable, string arguments)
        {
            Process pr = null;
            using (var safeEnvironmentBlockHandle = GetSafeEnvironmentBlockHandle(tokenHandle))
            {
                var startInfo = new NativeMethods.Startupinfo();
                startInfo.cb = Marshal.SizeOf(startInfo);
                // Quotes the executable so that paths with spaces survive. For example, C:\App
                // Dir\x.exe with "-a" becomes "C:\App Dir\x.exe" -a.
                string command = string.Format(CultureInfo.InvariantCulture, "\"{0}\" {1}", executable, arguments);
                NativeMethods.ProcessInformation processInformation;
                // The environment block comes from CreateEnvironmentBlock, which builds it in
                // Unicode, so the UnicodeEnvironment flag is required. The working directory is
                // the executable's folder.
                if (!NativeMethods.CreateProcessAsUser(
                    tokenHandle,
                    null,
                    command,
                    null,
                    null,
                    false,
                    (uint)NativeMethods.CreationFlags.UnicodeEnvironment,
                    safeEnvironmentBlockHandle,
                    Path.GetDirectoryName(executable),
                    ref startInfo,
                    out processInformation))
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    var ex = new Win32Exception(errorCode);
                    Logger.LogError("Couldn't create tenant process natively. Message: {0}", ex.Message);
                    throw ex;
                }

                // Finds the managed Process by ID. If the child has already exited it may not be
                // found, and then the method returns null.
                var tenantProcess = Process.GetProcesses().FirstOrDefault(p => p.Id == processInformation.dwProcessId);
                if (tenantProcess != null)
                {
                    // EnableRaisingEvents opens a process handle for exit notification, so it is
                    // set while impersonating the token's user.
                    RunImpersonatedCode(tokenHandle, () =>
                    {
                        tenantProcess.EnableRaisingEvents = true;
                    });
                }

                // The managed Process object does not take over the native thread and process
                // handles that CreateProcessAsUser returned, so they are closed here.
                NativeMethods.CloseHandle(processInformation.hThread);
                NativeMethods.CloseHandle(processInformation.hProcess);
                pr = tenantProcess;
            }

            return pr;
        }

        private static SafeEnvironmentBlockHandle GetSafeEnvironmentBlockHandle(SafeTokenHandle safeTokenHandle)
        {
            SafeEnvironmentBlockHandle processEnvironment;
            // Passing false builds the block from the token user's own environment only, without
            // inheriting this process's variables.
            bool success = NativeMethods.CreateEnvironmentBlock(out processEnvironment, safeTokenHandle.DangerousGetHandle(), false);
            if (!success)
            {
                int errorCode = Marshal.GetLastWin32Error();
                Logger.LogError("CreateEnvironmentBlock failed. Error code: {0}", errorCode);
                processEnvironment.Dispose();
                throw new Win32Exception(errorCode);
            }

            return processEnvironment;
        }

        /// <summary>
        /// Disposing the impersonation context reverts to the original identity, even if the action
        /// throws.
        /// </summary>
        internal static void RunImpersonatedCode(SafeTokenHandle token, Action action)
        {
            using (WindowsIdentity wi = new WindowsIdentity(token.DangerousGetHandle()))
            {
                using (wi.Impersonate())
                {
                    action.Invoke();
                }
            }
        }

        internal static SafePolicyHandle LsaOpenPolicy(string systemName, NativeMethods.LsaAccessPolicy desiredAccess)
        {
            SafePolicyHandle safePolicyHandle;
            // LSA_OBJECT_ATTRIBUTES is not used by LsaOpenPolicy, so every member is zeroed.
            var objectAttributes = new NativeMethods.LsaObjectAttributes
            {
                length = 0,
                rootDirectory = IntPtr.Zero,
                attributes = 0,
                securityDescriptor = IntPtr.Zero,
                securityQualityOfService = IntPtr.Zero
            };

            uint result = NativeMethods.LsaOpenPolicy(systemName, ref objectAttributes, (int)desiredAccess, out safePolicyHandle);
            if (result != (uint)NativeMethods.SystemErrorCode.STATUS_SUCCESS)
            {
                var ex = new Win32Exception(NativeMethods.LsaNtStatusToWinError((int)result));
                Logger.LogError("LsaOpenPolicy: {0}", ex.Message);
                throw ex;
            }

            return safePolicyHandle;
        }

        /// <summary>
        /// The iterator runs lazily, so nothing is called until enumeration starts, and the buffer
        /// is freed when enumeration ends or is stopped early.
        /// </summary>
        internal static IEnumerable<string> LsaEnumerateAccountRights(SafePolicyHandle policyHandle, SafeSidHandle sid)
        {
            IntPtr pRightsbuf = IntPtr.Zero;
            ulong cnt = 0;
            long hr = NativeMethods.LsaEnumerateAccountRights(policyHandle, sid, out pRightsbuf, out cnt);
            if (hr != (uint)NativeMethods.SystemErrorCode.STATUS_SUCCESS)
            {
                int errorCode = NativeMethods.LsaNtStatusToWinError((int)hr);

                // A file-not-found status is not treated as an error, and enumeration goes on with
                // whatever count the call returned.
                if (errorCode != (int)NativeMethods.ErrorCode.ERROR_FILE_NOT_FOUND)
                {
                    var ex = new Win32Exception(errorCode);
                    Logger.LogError("LsaOpenPolicy: {0}", ex.Message);

                    throw ex;
                }
            }

            var lsaUnicodeText = new NativeMethods.LSA_UNICODE_STRING();

            try
            {
                for (ulong i = 0; i < cnt; ++i)
                {
                    // Each entry is one LSA_UNICODE_STRING in a contiguous array, so entry i
                    // starts at the base address plus i times the struct size.
                    IntPtr itemAddr = new IntPtr(pRightsbuf.ToInt64() + ((long)i * Marshal.SizeOf(lsaUnicodeText)));

                    lsaUnicodeText = (NativeMethods.LSA_UNICODE_STRING)(Marshal.PtrToStructure(itemAddr, lsaUnicodeText.GetType()));

                    string lsa_string = NativeMethods.LSAUS2string(lsaUnicodeText);
                    yield return lsa_string;
                }
            }
            finally
            {
                NativeMethods.LsaFreeMemory(pRightsbuf);
            }
        }

        internal static NativeMethods.TokenPrivileges GetTokenInformation(SafeTokenHandle tokenHandle)
        {
            int bufLength = 0;

            // The first call has no buffer and only reports the required size, so its return value
            // is ignored.
            NativeMethods.GetTokenInformation(
                tokenHandle,
                NativeMethods.TokenInformationClass.TokenPrivileges,
                IntPtr.Zero,
                bufLength,
                out bufLength);

            IntPtr bufPtr = Marshal.AllocHGlobal(bufLength);
            NativeMethods.TokenPrivileges tokenPrivileges;
            try
            {
                if (!NativeMethods.GetTokenInformation(
                    tokenHandle,
                    NativeMethods.TokenInformationClass.TokenPrivileges,
                    bufPtr,
                    bufLength,
                    out bufLength))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // The structure is copied out of unmanaged memory before the finally block frees
                // the buffer.
                tokenPrivileges = (NativeMethods.TokenPrivileges)Marshal.PtrToStructure(bufPtr, typeof(NativeMethods.TokenPrivileges));
            }
            finally
            {
                Marshal.FreeHGlobal(bufPtr);
            }

            return tokenPrivileges;
        }

        internal static string LookupPrivilegeName(NativeMethods.Luid luid)
        {
            IntPtr luidPointer = Marshal.AllocHGlobal(Marshal.SizeOf(luid));
            Marshal.StructureToPtr(luid, luidPointer, true);

            int size = 0;
            var result = new StringBuilder();

            // Same two-step pattern: first get the name length, then reserve one more character
            // for the terminator and fetch the name.
            NativeMethods.LookupPrivilegeName(null, luidPointer, null, ref size);
            result.EnsureCapacity(size + 1);
            NativeMethods.LookupPrivilegeName(string.Empty, luidPointer, result, ref size);
            Marshal.FreeHGlobal(luidPointer);

            return result.ToString();
        }

        private static NativeMethods.ProfileInfo CreateAndLoadUserProfile(string userName, SafeTokenHandle userToken)
        {
            using (var wi = new WindowsIdentity(userToken.DangerousGetHandle()))
            {
                var sb = new StringBuilder(260);
                uint sbCapacity = Convert.ToUInt32(sb.Capacity);

                // Creates the profile from the user's SID string. The 260-character buffer
                // receives the profile path.
                int result = NativeMethods.CreateProfile(wi.User.Value, userName, sb, sbCapacity);
                if (result != 0)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    Logger.LogError("CreateProfile failed. Returned value: {0}", result);

                    // A nonzero result is always logged but throws only when a last Win32 error is
                    // set. Otherwise execution goes on to load the profile.
                    if (errorCode != 0)
                    {                        
                        throw new Win32Exception(errorCode == 0 ? result : errorCode);
                    }
                }

                Logger.LogVerbose("CreateProfile succeeded. Profile path: {0}", sb);
            }

            var profileInfo = new NativeMethods.ProfileInfo();
            profileInfo.dwSize = Marshal.SizeOf(profileInfo);
            profileInfo.lpUserName = userName;
            profileInfo.dwFlags = 1; // PI_NOUI - prevents displaying of messages

            bool loaded = NativeMethods.LoadUserProfile(userToken.DangerousGetHandle(), ref profileInfo);
            // The error code is read right after LoadUserProfile, before logging can overwrite it.
            int loadErrorCode = Marshal.GetLastWin32Error();
            if (!loaded)
            {
                Logger.LogError("CreateAndLoadUserProfile failed. Error code: {0}", loadErrorCode);
                throw new Win32Exception(loadErrorCode);
            }

            // A successful load must still return the handle to the user's registry hive, so a
            // zero handle also counts as a failure.
            if (profileInfo.hProfile == IntPtr.Zero)
            {
                Logger.LogError("CreateAndLoadUserProfile failed. HKCU handle was not loaded. Error code: {0}", loadErrorCode);
                throw new Win32Exception(loadErrorCode);
            }

            return profileInfo;
        }
    }
}
