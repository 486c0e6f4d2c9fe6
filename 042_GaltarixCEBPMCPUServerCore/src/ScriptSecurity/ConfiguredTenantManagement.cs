using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    /// <summary>
    /// <see cref="ITenantManagement" /> implementation that uses the find the configured tenants from the user defined configuration.
    /// </summary>
    public class ConfiguredTenantManagement : ITenantManagement
    {
        private readonly IConfiguredTenants _configuredTenants;
        private readonly string _applicationPath;
        private readonly string _workingDirectory;
        private static readonly Logger Logger = Logger.GetAssemblyLogger<LogonManager>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfiguredTenantManagement" /> class.
        /// </summary>
        /// <param name="configuredTenants">Defines the tenants provided by configuration.</param>
        /// <param name="applicationPath">The path to installation folder where user reader permissions will be checked.</param>
        /// <param name="workingDirectory">Paths to working directory where tenant users must not have access.</param>
        public ConfiguredTenantManagement(IConfiguredTenants configuredTenants, string applicationPath, string workingDirectory)
        {
            _configuredTenants = configuredTenants;
            _applicationPath = applicationPath;
            _workingDirectory = workingDirectory;
        }

        public void Dispose()
        {
        }

        public TenantUserInfo GetTenantInfo(TenantInformation tenant)
        {
            TenantUserInfo tenantUserInfo = _configuredTenants.GetTenantInfo(tenant.TenantCode);
            if (tenantUserInfo == null)
            {
                throw new ScriptSecurityException("Given tenant does not exist.");
            }

            // if the folder does not exist yet, the tenant users is not yet prepared. Otherwise skip setup.
            if (Directory.Exists(tenantUserInfo.Folder))
            {
                return tenantUserInfo;
            }

            SetUpTenant(tenant, tenantUserInfo);
            return tenantUserInfo;
        }

        private void SetUpTenant(TenantInformation tenant, TenantUserInfo tenantUserInfo)
        {
            using (SafeTokenHandle userToken = NativeWrapper.LogonUser(tenantUserInfo, NativeMethods.LogonType.Logon32LogonBatch))
            {
                if (CanUserReadTransformationServerConfigFiles(_applicationPath, tenant, userToken))
                {
                    throw new ScriptSecurityException(
                        $"Cannot use tenant {tenant} for processing, the configured user ('{tenantUserInfo.UserName}')  can read the application directory's configuration files in '{_applicationPath}'.");
                }

                if (CanUserAccessWorkingDirectory(_workingDirectory, tenant, userToken))
                {
                    throw new ScriptSecurityException(
                        $"Cannot use tenant {tenant} for processing, the configured user ('{tenantUserInfo.UserName}') has access to the root working directory '{_workingDirectory}'.");
                }
            }

            // make sure there is a directory for each tenant
            string tenantFolder = Path.Combine(_workingDirectory, tenant.ToString());
            GiveTenantAccessToWorkingDirectory(tenantUserInfo, tenantFolder);
            tenantUserInfo.Folder = tenantFolder;
        }

        /// <summary>
        /// Checks if a given Tenant User can read the configuration files in the <see cref="_applicationPath"/> directory.
        /// Logs all relevant properties to error log.
        /// </summary>
        /// <param name="applicationPath">The path to installation folder where user reader permissions will be checked.</param>
        /// <param name="tenant">THe tenants whose read permissions are checked.</param>
        /// <param name="userToken">The user's token, which will be used to check permissions.</param>
        /// <returns>True if any file is readable, false if not.</returns>
        internal static bool CanUserReadTransformationServerConfigFiles(
            string applicationPath,
            TenantInformation tenant,
            SafeTokenHandle userToken)
        {
            bool canRead = false;
            // get config files from application path
            List<string> configFiles = Directory.EnumerateFiles(applicationPath, "*.config").ToList();
            NativeWrapper.RunImpersonatedCode(userToken,
                () => { canRead = CanReadFiles(tenant, configFiles); });

            return canRead;
        }


        /// <summary>
        /// Checks if a given Tenant User can access the <see cref="workingDirectory"/>.
        /// Note: We cannot check for access permissions without actually accessing the directory due to
        /// a race condition were in between the availability check of the user (that is based on attributes)
        /// and the actual file access, the user could lose access right lose access due to Windows Administrator settings
        /// during the file read period.
        ///
        /// The mechanism referred to as "Time-of-check to time-of-use" (TOCTOU) and is described into detail at
        /// https://dl.acm.org/doi/abs/10.1145/605397.605432
        /// </summary>
        /// <param name="workingDirectory">The path to working directory to check.</param>
        /// <param name="tenant">THe tenant whose read permissions are checked against the working directory.</param>
        /// <param name="userToken">The user's token, which will be used to check permissions.</param>
        /// <returns>True if the given tenant user token has access to the directory, false if not.</returns>
        internal static bool CanUserAccessWorkingDirectory(
            string workingDirectory,
            TenantInformation tenant,
            SafeTokenHandle userToken)
        {
            // create a test file in the working directory
            string filePath = Path.Combine(workingDirectory, "TS_WorkingDirAccessMustBePrevented.txt");
            File.WriteAllText(filePath, "test");

            bool canRead = false;
            NativeWrapper.RunImpersonatedCode(userToken,
                () => { canRead = CanReadFiles(tenant, new List<string>() { filePath }); });

            return canRead;
        }

        private static void GiveTenantAccessToWorkingDirectory(TenantUserInfo tenantUserInfo, string tenantFolder)
        {
            var tenantDirInfo = new DirectoryInfo(tenantFolder);
            try
            {
                if (!tenantDirInfo.Exists)
                {
                    tenantDirInfo.Create();
                }

                DirectoryAccessActions.AddUserToAccessControlList(tenantUserInfo, tenantDirInfo);
            }
            catch (Exception)
            {
                if (tenantDirInfo.Exists)
                {
                    tenantDirInfo.Delete(true /* recursive */);
                }

                throw;
            }
        }

        /// <summary>
        /// Checks if any file from all files can be opened.
        /// </summary>
        /// <param name="tenant">THe tenant that will be used for checking file read-ability.</param>
        /// <param name="files">The files to check.</param>
        /// <returns>
        /// True if at least one file can be opened with the provided permissions, false otherwise.
        /// </returns>
        private static bool CanReadFiles(TenantInformation tenant, IEnumerable<string> files)
        {
            // try reading the files
            foreach (string file in files)
            {
                try
                {
                    Logger.LogVerbose("Checking tenant {0} access to file {1}", tenant.ToString(), file);
                    using (FileStream unused = File.OpenRead(Path.Combine(file)))
                    {
                    }

                    Logger.LogError("The tenant {0} can read the file {1} which must not be allowed. This tenant cannot be used.", tenant.ToString(),
                              file);
                    return true;
                }
                catch (Exception)
                {
                    // skip exceptions, as they indicate that the tenant cannot access (or open) the file
                }
            }

            return false;
        }

    }
}
