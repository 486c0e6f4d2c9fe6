namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.DirectoryServices.AccountManagement;
    using System.Globalization;
    using System.Security;
    using System.Security.Principal;
    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
    using Galtarix.CEBPM.CPUServer.Core.Model;
    using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native;

    /// <summary>
    /// All Local Windows user actions
    /// </summary>
    internal static class WindowsUserActions
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly Logger Logger = Logger.GetAssemblyLogger<DynamicUserSandbox>();

        /// <summary>
        /// The local users SID. Used to add this user principal to the local users group
        /// </summary>
        private static readonly IdentityReference LocalUsersSid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount));

        /// <summary>
        /// The Builtin Administrators. See http://support.microsoft.com/kb/243330/en-us
        /// </summary>
        public static readonly SecurityIdentifier AdministratorsSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);

        /// <summary>
        /// Removes all users in the group.
        /// </summary>
        /// <param name="groupName">The group name.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore all errors")]
        public static void RemoveUsersBelongingToGroup(string groupName)
        {
            try
            {
                // Each member is deleted as an account, not just removed from the group; one
                // failure is logged and the loop carries on.
                using (var context = new PrincipalContext(ContextType.Machine, Environment.MachineName))
                using (var groupPrincipal = GroupPrincipal.FindByIdentity(context, groupName))
                if (groupPrincipal != null)
                {
                    foreach (var principal in groupPrincipal.Members)
                    {
                        try
                        {
                            principal.Delete();
                        }
                        catch (Exception ex)
                        {
                            Logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Failed to remove user {0} from a group {1}: {2}", principal.Name, groupName, ex.Message));
                        }
                        finally
                        {
                            principal.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // All errors, including a missing group context, are only logged so callers never
                // see an exception.
                Logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Failed to remove users from group {0}: {1}", groupName, ex.Message));
            }
        }

        /// <summary>
        /// Deletes a user principal.
        /// </summary>
        /// <param name="username">The username.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We really do not want to die here b/c we actually don't care too much if the user is deleted or not.")]
        public static void DeleteUserPrincipal(string username)
        {
            // FindByIdentity runs outside the try, so lookup failures still propagate to the
            // caller.
            var machineContext = new PrincipalContext(ContextType.Machine, Environment.MachineName);
            var users = UserPrincipal.FindByIdentity(machineContext, IdentityType.SamAccountName, username);
            if (users != null)
            {
                try
                {
                    users.Delete();
                }
                catch (Exception ex)
                {
                    Logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Failed to remove user {0}: {1}", users.Name, ex.Message));
                }
                finally
                {
                    users.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets up the privileges for group.
        /// </summary>
        /// <param name="userGroupName">Name of the user group.</param>
        public static void SetUpPrivilegesForGroup(string userGroupName)
        {
            var sandboxGroup = FindOrCreateGroup(userGroupName);
            using (sandboxGroup.Context)
            using (sandboxGroup)
            {
                // The rights are granted to the group, so every member receives interactive, batch
                // logon and create-global rights.
                LsaPolicyManager.SetPolicyRight(sandboxGroup.Name, new List<string> { "SeInteractiveLogonRight", "SeBatchLogonRight", "SeCreateGlobalPrivilege" });
            }
        }

        /// <summary>
        /// Finds the or create group.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static GroupPrincipal FindOrCreateGroup(string name)
        {
            var machineContext = new PrincipalContext(ContextType.Machine, Environment.MachineName);
            var group = GroupPrincipal.FindByIdentity(machineContext, name);
            if (group == null)
            {
                // Creates the group on the local machine when no principal with that identity
                // exists yet.
                group = new GroupPrincipal(machineContext, name);
                group.Save();
            }
            return group;
        }

        /// <summary>
        /// Creates the local group principal.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <returns></returns>
        public static GroupPrincipal CreateLocalGroupPrincipal(string groupName)
        {
            var machineContext = new PrincipalContext(ContextType.Machine, Environment.MachineName);
            // Save throws if a group with this name already exists; use FindOrCreateGroup when
            // that can happen.
            var group = new GroupPrincipal(machineContext, groupName);
            group.Save();
            return group;
        }

        /// <summary>
        /// Groups exists.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <returns></returns>
        public static bool GroupExists(string groupName)
        {
            using (var context = new PrincipalContext(ContextType.Machine, Environment.MachineName))
            using (var group = GroupPrincipal.FindByIdentity(context, groupName))
            {
                return group != null;
            }
        }

        /// <summary>
        /// Gets the group principal.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <returns></returns>
        public static GroupPrincipal GetGroupPrincipal(string groupName)
        {
            var context = new PrincipalContext(ContextType.Machine, Environment.MachineName);
            return GroupPrincipal.FindByIdentity(context, groupName);
        }

        /// <summary>
        /// Gets the principal for the given tenant information.
        /// Will look up the principal in the domain or the local machine depending on the given tenantUserInformation.
        /// </summary>
        /// <param name="tenantUserInfo">The tenant user information.</param>
        /// <returns>Active Directory user principal</returns>
        public static UserPrincipal GetPrincipal(TenantUserInfo tenantUserInfo)
        {
            if (tenantUserInfo.IsInDomain)
            {
                return GetPrincipalFromDomain(tenantUserInfo);
            }

            return GetPrincipal(tenantUserInfo.UserName);
        }

        /// <summary>
        /// Gets the user principal from the domain
        /// </summary>
        /// <param name="tenantUserInfo">The UPN or down-level user name</param>
        /// <returns>Active Directory user principal</returns>
        private static UserPrincipal GetPrincipalFromDomain(TenantUserInfo tenantUserInfo)
        {
            var context = new PrincipalContext(ContextType.Domain, tenantUserInfo.DomainName);
            // A UPN must be searched as UserPrincipalName; a down-level name as SamAccountName
            // with the domain as context.
            var identityType = tenantUserInfo.UsesUpnName() ? IdentityType.UserPrincipalName : IdentityType.SamAccountName;

            UserPrincipal user;
            var userName = string.Empty;
            try
            {
                userName = tenantUserInfo.UsesUpnName() ? tenantUserInfo.UpnName : tenantUserInfo.UserName;
                user = UserPrincipal.FindByIdentity(context, identityType, userName);
            }
            catch (Exception ex)
            {
                // The error is logged with the name used and then rethrown unchanged.
                Logger.LogError("Could not find the domain user principal for {0}. Exception: {1}", userName, ex.Message);
                throw;
            }

            return user;
        }

        /// <summary>
        /// Gets the principal.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns></returns>
        public static UserPrincipal GetPrincipal(string userName)
        {
            var context = new PrincipalContext(ContextType.Machine, Environment.MachineName);
            var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, userName);
            return user;
        }

        /// <summary>
        /// Adds the user principal.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantUserName">Name of the user.</param>
        /// <param name="tenantUserGroup">The user group.</param>
        /// <returns></returns>
        public static TenantUserInfo CreateTenantUser(TenantInformation tenant, string tenantUserName, string tenantUserGroup)
        {
            // The plain password is passed to CreateUser; only the returned info holds it as a
            // SecureString.
            var pwd = GeneratePassword();

            var tenantCredentials = TenantUserInfo.CreateTenantUserInfo(tenantUserName, SecureStringConverter.ToSecureString(pwd));

            // The account is always created on the local machine using only the user part of the
            // name, even for a domain-style logon.
            var user = CreateUser(tenant, tenantCredentials.UserName, pwd);
            using (user.Context)
            using (user)
            {
                AddPrincipalToGroup(user, tenantUserGroup);

                // For domain users we need to assign the machine local users group too, otherwise performance
                // counters can not read data when the local user group did not have the permission at startup.
                using (var machineContext = new PrincipalContext(ContextType.Machine, Environment.MachineName))
                // The builtin Users group is looked up by its translated account name so it works on
                // any OS language.
                using (var localUsers = GroupPrincipal.FindByIdentity(machineContext, LocalUsersSid.Value.ToString()))
                {
                    if (localUsers != null)
                    {
                        AddPrincipalToGroup(user, localUsers.Name);
                    }
                }
            }

            return tenantCredentials;
        }

        /// <summary>
        /// Creates the user.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="pwd">The password.</param>
        /// <returns>Created user principal</returns>
        public static UserPrincipal CreateUser(TenantInformation tenant, string userName, string pwd)
        {
            var machineContext = new PrincipalContext(ContextType.Machine, Environment.MachineName);
            var user = UserPrincipal.FindByIdentity(machineContext, IdentityType.SamAccountName, userName);

            if (user == null)
            {
                // The constructor's last argument enables the account; it is set never to expire
                // and the password cannot be changed by the user.
                user = new UserPrincipal(machineContext, userName, pwd, true)
                {
                    UserCannotChangePassword = true,
                    PasswordNeverExpires = true,
                    AccountExpirationDate = null,
                    Description = string.Format(CultureInfo.InvariantCulture, "User for {0} tenant", tenant.ToString())
                };

                user.Save();
                Logger.LogVerbose("User '{0}' created for '{1}' tenant", userName, tenant.ToString());
            }
            else
            {
                // If the user already exists the password does not get set
                user.SetPassword(pwd);
            }

            return user;
        }

        /// <summary>
        /// Gets the current windows principal.
        /// </summary>
        /// <remarks>
        /// Returns null when the current user principal can not be identified <see cref="SecurityException"/>
        /// </remarks>
        /// <returns>The windows principal</returns>
        public static WindowsPrincipal GetCurrentWindowsPrincipal()
        {
            try
            {
                var identity = WindowsIdentity.GetCurrent();
                // Returns null instead of throwing when the identity cannot be read, so callers
                // must check for null.
                return new WindowsPrincipal(identity);
            }
            catch (SecurityException)
            {
                /* ignore -> happens typically when the transformation server runs as a windows service */
            }

            return null;
        }

        /// <summary>
        /// Determines whether the given principal is administrator.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <returns>A boolean indicating if the given principal is an administrator (i.e.,is in a role with well-known SID WellKnownSidType.BuiltinAdministratorsSid)</returns>
        public static bool IsAdministrator(WindowsPrincipal principal)
        {
            // Throws if principal is null, such as when GetCurrentWindowsPrincipal returned null.
            return principal.IsInRole(AdministratorsSid);
        }

        /// <summary>
        /// Generates a password.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Safe with GUIDs, required as described below.")]
        public static string GeneratePassword()
        {
            //// here we need a Policy compliant password.
            //// we should search for a minimum of 8 chars, one upper case, lower, one numeric and one symbolic
            //// This function serves this quite well.

            var password = Guid.NewGuid().ToString();
            // The first five characters of a GUID string are hex digits, lowercased below.
            var uniquePart = password.Substring(0, 5);

            // this lowercases the guid to ensure that one character is lower case. Using the fixed unique part is allowed
            password = password.Replace(uniquePart, uniquePart.ToLower(CultureInfo.InvariantCulture));
            return password;
        }

        /// <summary>
        /// Adds the principal to the local group.
        /// </summary>
        /// <param name="principal">The principal to add.</param>
        /// <param name="groupName">Name of the group.</param>
        private static void AddPrincipalToGroup(Principal principal, string groupName)
        {
            // Ensures the group exists before the native call; the principal object is only
            // disposed afterwards.
            var groupPrincipal = FindOrCreateGroup(groupName);

            try
            {
                var lmInfo = default(NativeMethods.LocalgroupMembersInfo3);
                // The native call needs a "DOMAIN\name" form, obtained by translating the SID.
                lmInfo.lgrmi3_domainandname = principal.Sid.Translate(typeof(NTAccount)).Value;

                // A null server means the local machine; level 3 takes domain-and-name entries,
                // here exactly one.
                var result = NativeMethods.NetLocalGroupAddMembers(null, groupName, 3, ref lmInfo, 1);
                switch (result)
                {
                    case NativeMethods.NerrError.SUCCESS:
                    // A member already in the group counts as success, so repeated calls are
                    // harmless.
                    case NativeMethods.NerrError.ERROR_MEMBER_IN_ALIAS:
                        break;
                    default:
                        // Any other status becomes a Win32Exception carrying that code.
                        throw new Win32Exception(result);
                }
            }
            finally
            {
                if (groupPrincipal != null)
                {
                    groupPrincipal.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes the group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        public static void DeleteGroup(string groupName)
        {
            using (var machineContext = new PrincipalContext(ContextType.Machine, Environment.MachineName))
            using (var group = GroupPrincipal.FindByIdentity(machineContext, groupName))
            {
                if (group != null)
                {
                    // Silently does nothing when the group is not found.
                    group.Delete();
                }
            }
        }
    }
}
