/*
 * Creates a local Windows user account for each tenant on first request and gives each one a
 * private folder under a base directory. Initialize must run first: it requires administrator
 * rights, creates the base directory, removes any accounts still in the tenant group, and then
 * sets up the group's privileges and the base directory. GetTenantInfo then creates tenants lazily
 * and caches them in _usersData. Dispose deletes every tenant account and the base directory, and
 * runs only once.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    internal class DynamicTenantManagement : ITenantManagement
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<DynamicTenantManagement>();
        /// <summary>
        /// Two prefix characters plus the 18 GUID characters make a 20-character name, which fits
        /// the 20-character limit for SAM account names.
        /// </summary>
        private const string TenantUserNamePrefix = "TU";

        private readonly string _tenantBaseDirectory;
        private readonly string _tenantUserGroupName;
        /// <summary>
        /// Holds every account this instance created, keyed by the tenant's equality, so that
        /// ClearTenantUsers can delete them later.
        /// </summary>
        private readonly IDictionary<TenantInformation, TenantUserInfo> _usersData = new Dictionary<TenantInformation, TenantUserInfo>();

        private bool _disposed;

        public DynamicTenantManagement(string tenantBaseDirectory, string tenantUserGroupName)
        {
            _tenantBaseDirectory = tenantBaseDirectory;
            _tenantUserGroupName = tenantUserGroupName;
        }

        public void Initialize()
        {
            CheckForRequiredAdministrativePrivileges();

            if (!Directory.Exists(_tenantBaseDirectory))
            {
                Directory.CreateDirectory(_tenantBaseDirectory);
            }

            // At this point the dictionary is still empty, so this call only removes members of
            // the tenant group left over from an earlier run.
            ClearTenantUsers();

            try
            {
                WindowsUserActions.SetUpPrivilegesForGroup(_tenantUserGroupName);
                DirectoryAccessActions.PrepareTenantDirectory(_tenantBaseDirectory);
            }
            catch (Exception exception)
            {
                throw new ScriptSecurityException("Sandbox creation error.", exception);
            }
        }

        /// <summary>
        /// A failed creation stores no entry, so the next call for the same tenant tries again. Any
        /// error is wrapped in ScriptSecurityException.
        /// </summary>
        public TenantUserInfo GetTenantInfo(TenantInformation tenant)
        {
            try
            {
                if (!_usersData.ContainsKey(tenant))
                {
                    _usersData[tenant] = InitializeTenant(tenant);
                }
            }
            catch (Exception exception)
            {
                throw new ScriptSecurityException("Tenant creation error.", exception);
            }

            return _usersData[tenant];
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            // Cleanup happens only on the disposing path, and the _disposed flag makes a second
            // Dispose do nothing.
            if (disposing)
            {
                ClearTenantUsers();
                DeleteBaseDirectory();
            }
            _disposed = true;
        }

        private static void CheckForRequiredAdministrativePrivileges()
        {
            if (WindowsUserActions.IsAdministrator(WindowsUserActions.GetCurrentWindowsPrincipal()))
            {
                return;
            }

            Logger.LogError("When using Dynamic Tenant Management the service must run with administrative privileges!");
            throw new CPUServerException("Service account missing admin privileges.");
        }

        private void ClearTenantUsers()
        {
            // Takes a copy of the values before clearing the dictionary. The group sweep
            // afterwards also removes accounts this instance never recorded.
            var tenantUsers = _usersData.Values.ToList();
            _usersData.Clear();
            foreach (var tenantUserInfo in tenantUsers)
            {
                WindowsUserActions.DeleteUserPrincipal(tenantUserInfo.UserName);
            }
            WindowsUserActions.RemoveUsersBelongingToGroup(_tenantUserGroupName);
        }

        private void DeleteBaseDirectory()
        {
            try
            {
                // Deletes the directory recursively. Only access-denied errors are logged and
                // swallowed; any other IO error propagates to the caller.
                Directory.Delete(_tenantBaseDirectory, true);
            }
            catch (UnauthorizedAccessException exception)
            {
                Logger.LogWarning("Sandbox is unable to delete the sandbox folder {0}: {1}", _tenantBaseDirectory, exception.Message);
            }
        }

        /// <summary>
        /// The account must exist before its principal can be looked up, and the principal is
        /// needed to set the folder's access rules. The principal is disposed once the folder is
        /// secured.
        /// </summary>
        private TenantUserInfo InitializeTenant(TenantInformation tenant)
        {
            TenantUserInfo tenantInfo = CreateTenant(tenant);

            using (var user = WindowsUserActions.GetPrincipal(tenantInfo))
            {
                CreateTenantFolder(tenant, tenantInfo, user);
            }
            return tenantInfo;
        }

        private void CreateTenantFolder(TenantInformation tenant, TenantUserInfo tenantInfo, UserPrincipal user)
        {
            // The folder is named after tenant.ToString(). An existing folder is reused, but its
            // access rules are still reset so that only this user can reach it.
            string tenantDirectory = Path.Combine(_tenantBaseDirectory, tenant.ToString());
            var directoryInfo = new DirectoryInfo(tenantDirectory);
            if(!directoryInfo.Exists)
            {
            directoryInfo.Create();
            }
            DirectoryAccessActions.AllowDirectoryAccessOnlyToUser(user, directoryInfo);
            tenantInfo.Folder = directoryInfo.FullName;
        }

        private TenantUserInfo CreateTenant(TenantInformation tenant)
        {
            // A candidate name is rejected if this instance already uses it or if the machine
            // already has an account with that name.
            string name = GenerateUniqueName(_usersData.Select(x => x.Value.UserName).ToList());
            return WindowsUserActions.CreateTenantUser(tenant, name, _tenantUserGroupName);
        }

        private static string GenerateUniqueName(List<string> alreadyUsedNames)
        {
            string name;
            do
            {
                // Format "N" gives 32 hex digits with no hyphens, so "TU" plus the first 18 of
                // them gives a 20-character name.
                name = TenantUserNamePrefix + Guid.NewGuid().ToString("N").Substring(0, 18);
            } while (alreadyUsedNames.Contains(name) || UserExists(name));
            return name;
        }

        private static bool UserExists(string userName)
        {
            // Searches only the local machine's account store, by SAM account name.
            using (var context = new PrincipalContext(ContextType.Machine, Environment.MachineName))
            using (var userAccount = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, userName))
            {
                return userAccount != null;
            }
        }
    }
}
