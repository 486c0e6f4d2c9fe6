/*
 * Obtains Windows logon tokens for tenant users and starts processes under them. GetUserToken logs
 * a user on with a batch logon, can create and load that user's profile, and caches the token with
 * its profile data per user name under a lock. RunAsTenant chains that lookup with
 * LaunchWithToken, so repeated launches for one user share one cached token. ReleaseLogonSessions
 * disposes the cache and empties it. LaunchManagedProcess is a separate path that starts a process
 * from a user name and password and checks for an early failing exit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Threading;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    internal class LogonManager
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<LogonManager>();
        /// <summary>
        /// Cache of logon sessions keyed by user name with the default case-sensitive comparer, so
        /// "Alice" and "alice" get two separate logons; it is read and written only while holding
        /// _sync.
        /// </summary>
        private readonly IDictionary<string, LoggedOnUser> _loggedUsers = new Dictionary<string, LoggedOnUser>();
        private readonly object _sync = new object();

        /// <summary>
        /// Gets or sets value indicating whether user profile would be load or not. Default is 'false'.
        /// Note: When is set value to 'true' logon process has zero access to Windows registry files. So this might limit dotNet code functionality.
        /// </summary>
        public bool SkipLoadingUserProfile { get; set; }

        /// <summary>
        /// Run executable in impersonated user environment with Windows token associated to that user. User is dependent of provided tenant information.
        /// </summary>
        /// <returns>Process created with Windows token.</returns>
        public Process RunAsTenant(string executable, string arguments, TenantUserInfo tenantUserInfo)
        {
            // A cached token is reused when the user already logged on; the token stays in the
            // cache and is not disposed here.
            var token = GetUserToken(tenantUserInfo);
            return LaunchWithToken(token, executable, arguments);
        }

        /// <summary>
        /// Launch the process with user credentials.
        /// </summary>
        /// <returns>Process created with password.</returns>
        internal static Process LaunchManagedProcess(string executable, string arguments, string user, SecureString password)
        {
            using (Logger.StartNewActivity("Launch managed process: {0} {1}", executable, arguments))
            {
                // UseShellExecute must be false for UserName and Password to take effect; the
                // working directory is the folder of the executable.
                var p = new Process
                {
                    StartInfo =
                    {
                        FileName = executable,
                        Arguments = arguments,
                        UserName = user,
                        Password = password,
                        UseShellExecute = false,
                        LoadUserProfile = true,
                        WorkingDirectory = Path.GetDirectoryName(executable)
                    },
                    EnableRaisingEvents = true
                };

                p.Start();
                try
                {
                    // The half-second wait lets a process that fails at once be caught: an exit
                    // with a nonzero code becomes a Win32Exception built from that code, while a
                    // process still running, or one that already exited with 0, is returned.
                    Thread.Sleep(500);
                    if (p.HasExited && p.ExitCode != 0)
                    {
                        var e = new Win32Exception(p.ExitCode);
                        throw e;
                    }

                    Logger.LogInfo("Created new process for {0} : {1}", user, Path.GetFileNameWithoutExtension(executable));
                }
                catch (Exception ex)
                {
                    // Logs the early-exit exception as well as any failure reading the process
                    // state, then rethrows it unchanged; a failure inside p.Start is not logged
                    // here.
                    Logger.LogError("Managed process failed to launch {0} : {1}", executable, ex.Message);
                    throw;
                }

                return p;
            }
        }

        /// <summary>
        /// Launch the process with Windows token.
        /// </summary>
        /// <returns>Process created with token.</returns>
        internal static Process LaunchWithToken(SafeTokenHandle tokenHandle, string executable, string arguments)
        {
            using (Logger.StartNewActivity("LogonAndLaunchWithToken {0} {1}", executable, arguments))
            {
                return NativeWrapper.CreateProcessAsUser(tokenHandle, executable, arguments);
            }
        }

        /// <summary>
        /// After this every cached entry is disposed, so the next GetUserToken for any user
        /// performs a fresh logon.
        /// </summary>
        internal void ReleaseLogonSessions()
        {
            lock (_sync)
            {
                foreach (var user in _loggedUsers.Values)
                    user.Dispose();
                _loggedUsers.Clear();
            }
        }

        internal SafeTokenHandle GetUserToken(TenantUserInfo tenantUserInfo)
        {
            lock (_sync)
            {
                var userName = tenantUserInfo.UserName;
                if (_loggedUsers.ContainsKey(userName))
                {
                    return _loggedUsers[userName].UserToken;
                }

                Native.NativeMethods.LogonType logonType = Native.NativeMethods.LogonType.Logon32LogonBatch;
                // A new logon happens only on a cache miss.
                var tokenHandle = NativeWrapper.LogonUser(tenantUserInfo, logonType);

                // If creating or loading the profile throws, the new token is disposed and nothing
                // is cached, so a later call retries the whole logon.
                try
                {
                    var profInfo = GetProfileInfo(userName, tokenHandle);

                    _loggedUsers[userName] = new LoggedOnUser(tokenHandle, profInfo);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error while getting user token: {0}", ex.ToString());
                    tokenHandle.Dispose();
                    throw;
                }

                // The token is read back from the cache entry rather than returned from the local
                // handle.
                return _loggedUsers[userName].UserToken;
            }
        }

        private NativeMethods.ProfileInfo GetProfileInfo(string name, SafeTokenHandle token)
        {
            // With profile loading skipped, a default-valued ProfileInfo is stored and the profile
            // is neither created nor loaded.
            if (SkipLoadingUserProfile)
                return new NativeMethods.ProfileInfo();

            // The profile is created before it is loaded. CreateUserProfile throws on any nonzero
            // return from CreateProfile other than an already-existing profile.
            CreateUserProfile(name, token);

            return LoadUserProfile(name, token);
        }

        private static NativeMethods.ProfileInfo LoadUserProfile(string userName, SafeTokenHandle userToken)
        {
            var profInfo = new NativeMethods.ProfileInfo();
            // dwSize must hold the marshalled size of the struct before the native call.
            profInfo.dwSize = Marshal.SizeOf(profInfo);
            profInfo.lpUserName = userName;
            profInfo.dwFlags = 1;

            var result = NativeMethods.LoadUserProfile(userToken.DangerousGetHandle(), ref profInfo);
            // The last error is read right after the call, before logging or other calls can
            // overwrite it.
            int errorCode = Marshal.GetLastWin32Error();

            if (!result)
            {
                Logger.LogError("CreateAndLoadUserProfile failed. Error code: {0}, Message: {1}", errorCode,
                    new Win32Exception(errorCode).Message);

                throw new Win32Exception(errorCode);
            }

            // A true result alone is not accepted: a zero hProfile is also a failure and is thrown
            // with the same captured error code.
            if (profInfo.hProfile == System.IntPtr.Zero)
            {
                Logger.LogError("CreateAndLoadUserProfile failed. HKCU handle was not loaded. Error code: {0}, Message: {1}", errorCode,
                    new Win32Exception(errorCode).Message);

                throw new Win32Exception(errorCode);
            }
            return profInfo;
        }

        private static void CreateUserProfile(string userName, SafeTokenHandle userToken)
        {
            using (var userIdentity = new WindowsIdentity(userToken.DangerousGetHandle()))
            {
                // Receives the created profile path; its 260-character capacity is passed as the
                // buffer length.
                var path = new System.Text.StringBuilder(260);
                uint pathLen = System.Convert.ToUInt32(path.Capacity);

                // CreateProfile is given the string SID of the token's user, so the account and
                // profile are tied by that SID.
                int ret = NativeMethods.CreateProfile(userIdentity.User.Value, userName, path, pathLen);
                // This return value is logged as an already existing profile and is not an error,
                // so the method returns without throwing.
                if (ret == unchecked((int)0x800700B7))
                {
                    Logger.LogVerbose("CreateProfile: profile already exists for {0}", userName);
                    return;
                }
                // Any other nonzero value is logged and thrown as a Win32Exception built from it.
                if (ret != 0)
                {
                    Logger.LogError("CreateProfile failed. Returned value: {0}", ret);
                    Logger.LogError("CreateProfile failed. Exception message2: {0}", new Win32Exception(ret).Message);
                    throw new Win32Exception(ret);
                }
                Logger.LogVerbose("CreateProfile succeeded. Profile path: {0}", path);
            }
        }
    }
}
