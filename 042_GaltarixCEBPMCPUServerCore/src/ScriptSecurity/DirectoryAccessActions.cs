namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using System;
    using System.DirectoryServices.AccountManagement;
    using System.IO;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Security.Principal;

    /// <summary>
    /// Helper class for adding and removing users from the access control list of an directory.
    /// </summary>
    internal static class DirectoryAccessActions
    {
        /// <summary>
        /// The administrators group SID.
        /// </summary>
        public static readonly SecurityIdentifier AdministratorsSid =
            new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);

        /// <summary>
        /// The SYSTEM user SID.
        /// </summary>
        public static readonly SecurityIdentifier NtSystemSid =
            new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);

        /// <summary>Creates an explicit ACL for the tenant's preparation directory.</summary>
        /// <param name="directory">The directory to create the ACL for.</param>
        public static void PrepareTenantDirectory(string directory)
        {
            var dirInfo = new DirectoryInfo(directory);
            var accessRule = new DirectorySecurity();
            accessRule.AddAccessRule(
                new FileSystemAccessRule(
                    AdministratorsSid,
                    FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
            accessRule.AddAccessRule(
                new FileSystemAccessRule(
                    NtSystemSid,
                    FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
            accessRule.SetAccessRuleProtection(true, false);
            dirInfo.SetAccessControl(accessRule);
        }

        /// <summary>
        /// Explicitly add a "deny access rule" to a directory for a given user group.
        /// </summary>
        /// <param name="userGroupName">The user group to disallow.</param>
        /// <param name="path">Path to existing directory.</param>
        public static void DisallowFolderAccessForGroup(string userGroupName, string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            var dirInfo = new DirectoryInfo(path);
            ModifyDirectoryAccessForGroup(
                userGroupName,
                dirInfo,
                AccessControlType.Deny,
                FileSystemRights.FullControl);
        }

        /// <summary>
        /// Creates and directory if it not exists and explicitly add a "allow access rule" to the directory.
        /// </summary>
        /// <param name="userGroupName">The user group to allow access to the directory.</param>
        /// <param name="path">Path to directory for which access must be allowed.</param>
        public static void AllowFolderAccessForGroup(string userGroupName, string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            var dirInfo = new DirectoryInfo(path);
            ModifyDirectoryAccessForGroup(
                userGroupName,
                dirInfo,
                AccessControlType.Allow,
                FileSystemRights.Read | FileSystemRights.Write | FileSystemRights.AppendData
                | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes
                | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes
                | FileSystemRights.ReadPermissions);
        }

        /// <summary>
        /// Change permissions directly on a directory for a given user group.
        /// </summary>
        /// <param name="userGroupName">The name of the user group on which to change permissions.</param>
        /// <param name="directory">Information of the directory on which the permissions must be changed.</param>
        /// <param name="access">Whether to allow or deny desired permission.</param>
        /// <param name="rights">The desired rights to allow or deny.</param>
        private static void ModifyDirectoryAccessForGroup(
            string userGroupName,
            DirectoryInfo directory,
            AccessControlType access,
            FileSystemRights rights)
        {
            // get current access rules
            var security = directory.GetAccessControl(AccessControlSections.Access);

            // find user group
            var group = WindowsUserActions.FindOrCreateGroup(userGroupName);

            // compare against sid, since groupName might have changed,
            // if it was found using the domain
            var sid = group.Sid.Translate(typeof(NTAccount));

            // collect all existing entries for the group
            var rules = security.GetAccessRules(true, false, typeof(NTAccount));
            var filteredRules = rules.Cast<FileSystemAccessRule>()   // This is safe because 'rules' only returns FileSystemAccessRules anyway.
                .Where(rule => sid.Equals(rule.IdentityReference))
                .ToList();

            bool ruleFound = false;

            foreach (var ruleToDelete in filteredRules)
            {
                if (ruleToDelete.AccessControlType != access)
                {
                    security.RemoveAccessRule(ruleToDelete);
                }
                else if ((ruleToDelete.FileSystemRights ^ rights) == 0)
                {
                    ruleFound = true;
                }
            }

            // Add the rule if no matching rule was found.
            if (!ruleFound)
            {
                security.AddAccessRule(
                    new FileSystemAccessRule(
                        group.Sid,
                        rights,
                        InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                        PropagationFlags.None,
                        access));
            }

            directory.SetAccessControl(security);
        }

        /// <summary>
        /// Adds explicit allow access rule for a given user to a directory.
        /// </summary>
        /// <param name="user">The user to allow access to the directory.</param>
        /// <param name="dirInfo">The directory on which the access permissions must be changed.</param>
        public static void AllowDirectoryAccessOnlyToUser(UserPrincipal user, DirectoryInfo dirInfo)
        {
            // Retrieve the current directory access control information from the filesystem
            var dirAccessControl =
                dirInfo.GetAccessControl(AccessControlSections.Access | AccessControlSections.Group);

            // Remove all access control information if it exists
            foreach (var rule in
                dirAccessControl.GetAccessRules(true, true, typeof(NTAccount)))
            {
                dirAccessControl.RemoveAccessRule((FileSystemAccessRule)rule);
            }

            // Add a new allow rule for the specified user
            dirAccessControl.AddAccessRule(
                new FileSystemAccessRule(
                    user.Name,
                    FileSystemRights.Read | FileSystemRights.Write | FileSystemRights.AppendData
                    | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes
                    | FileSystemRights.ExecuteFile | FileSystemRights.DeleteSubdirectoriesAndFiles
                    | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete
                    | FileSystemRights.ReadPermissions | FileSystemRights.TakeOwnership | FileSystemRights.Synchronize,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));

            // Change the filesystem permissions
            dirInfo.SetAccessControl(dirAccessControl);
        }

        /// <summary>
        /// Adds explicit allow access rule for a given user to a directory.
        /// </summary>
        /// <param name="userName">The user to allow access to the directory.</param>
        /// <param name="dirInfo">The directory on which the access permissions must be changed.</param>
        public static void AddUserToAccessControlList(string userName, DirectoryInfo dirInfo)
        {
            // Retrieve the current directory access control information from the filesystem
            var dirAccessControl =
                dirInfo.GetAccessControl(AccessControlSections.Access | AccessControlSections.Group);

            // Remove all access control information if it exists
            foreach (var rule in
                dirAccessControl.GetAccessRules(true, true, typeof(NTAccount)))
            {
                dirAccessControl.RemoveAccessRule((FileSystemAccessRule)rule);
            }

            // Add a new allow rule for the specified user
            dirAccessControl.AddAccessRule(
                new FileSystemAccessRule(
                    userName,
                    FileSystemRights.Read | FileSystemRights.Write | FileSystemRights.AppendData
                    | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes
                    | FileSystemRights.ExecuteFile | FileSystemRights.DeleteSubdirectoriesAndFiles
                    | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete
                    | FileSystemRights.ReadPermissions | FileSystemRights.TakeOwnership | FileSystemRights.Synchronize,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));

            // Change the filesystem permissions
            dirInfo.SetAccessControl(dirAccessControl);
        }

        /// <summary>
        /// Adds explicit allow access rule for a given user to a directory.
        /// </summary>
        /// <param name="tenantUserInfo">THe tenant user info used for describing the tenant user.</param>
        /// <param name="dirInfo">The directory on which the access permissions must be changed.</param>
        public static void AddUserToAccessControlList(TenantUserInfo tenantUserInfo, DirectoryInfo dirInfo)
        {
            if (!tenantUserInfo.IsInDomain)
            {
                AddUserToAccessControlList(tenantUserInfo.UserName, dirInfo);
                return;
            }

            // Retrieve the current directory access control information from the filesystem
            var dirAccessControl =
                dirInfo.GetAccessControl(AccessControlSections.Access | AccessControlSections.Group);

            // Remove all access control information if it exists
            foreach (var rule in
                dirAccessControl.GetAccessRules(true, true, typeof(NTAccount)))
            {
                dirAccessControl.RemoveAccessRule((FileSystemAccessRule)rule);
            }

            // Add a new allow rule for the specified user
            var tenantIdentity = new NTAccount(
                tenantUserInfo.DomainName,
                tenantUserInfo.UsesUpnName() ? tenantUserInfo.UpnName : tenantUserInfo.UserName);

            dirAccessControl.AddAccessRule(
                new FileSystemAccessRule(
                tenantIdentity,
                FileSystemRights.Read | FileSystemRights.Write | FileSystemRights.AppendData
                | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes
                | FileSystemRights.ExecuteFile | FileSystemRights.DeleteSubdirectoriesAndFiles
                | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete
                | FileSystemRights.ReadPermissions | FileSystemRights.TakeOwnership | FileSystemRights.Synchronize,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow));

            // Change the filesystem permissions
            dirInfo.SetAccessControl(dirAccessControl);
        }

        /// <summary>
        /// Checks if a certain group has access to a certain directory.
        /// </summary>
        /// <param name="tenantUsersGroup">Name of the user group that might have access to the directory.</param>
        /// <param name="directoryPath">Path to the directory whose permissions are to be analyzed.</param>
        /// <returns>
        /// True if the user group has access to the directory, false if it is not so (or the directory doesn't exist).
        /// </returns>
        /// <remarks>
        /// This might not always work, but tries to for some simple cases.
        /// </remarks>
        public static bool GroupHasAccess(string tenantUsersGroup, string directoryPath)
        {
            var dirInfo = new DirectoryInfo(directoryPath);
            if (!dirInfo.Exists)
            {
                return false;
            }

            var principal = WindowsUserActions.GetGroupPrincipal(tenantUsersGroup);
            var identity = principal.Sid;

            return GroupHasAccess(identity, directoryPath);
        }

        /// <summary>
        /// Checks if a certain identity has access to a certain directory.
        /// </summary>
        /// <param name="identityReference">Identity of the user that might have access to the directory.</param>
        /// <param name="directoryPath">Path to the directory whose permissions are to be analyzed.</param>
        /// <returns>
        /// True if the user has access to the directory, false if it is not so (or the directory doesn't exist).
        /// </returns>
        /// <remarks>
        /// This might not always work, but tries to for some simple cases.
        /// </remarks>
        public static bool GroupHasAccess(IdentityReference identityReference, string directoryPath)
        {
            var dirInfo = new DirectoryInfo(directoryPath);
            if (!dirInfo.Exists)
            {
                return false;
            }

            var dirAccessControl =
                dirInfo.GetAccessControl(AccessControlSections.Access | AccessControlSections.Group);

            var type = identityReference.GetType();

            foreach (FileSystemAccessRule rule in
                dirAccessControl.GetAccessRules(true, true, type))
            {
                // if the rule corresponds to the user, check for access
                if (rule.IdentityReference != identityReference)
                {
                    continue;
                }

                // Access allowed via a direct Allow rule.
                if (rule.AccessControlType == AccessControlType.Allow && (
                        rule.FileSystemRights.HasFlag(FileSystemRights.Read) ||
                        rule.FileSystemRights.HasFlag(FileSystemRights.Write) ||
                        rule.FileSystemRights.HasFlag(FileSystemRights.ExecuteFile)))
                {
                    return true;
                }

                // Access denied via a Deny rule covering read, write and execute.
                if (rule.AccessControlType == AccessControlType.Deny && rule.FileSystemRights.HasFlag(
                        FileSystemRights.Read | FileSystemRights.Write | FileSystemRights.AppendData
                        | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes
                        | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes
                        | FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions))
                {
                    return false;
                }
            }

            return false;
        }
    }
}
