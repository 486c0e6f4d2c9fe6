using System;
using System.Diagnostics;
using System.IO;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    /// <summary>
    /// A <see cref="ISandbox"/> implementation that runs processes with different Windows user accounts
    /// </summary>
    public class DynamicUserSandbox : ISandbox
    {
        /// <summary>
        /// The user group name for tenant users
        /// </summary>
        public const string TenantUsersGroup = "TenantUsers";

        private readonly string _applicationPath;
        private readonly ITenantManagement _tenantManagement;

        private readonly LogonManager _logonManager = new LogonManager();

        private static readonly Logger Logger = Logger.GetAssemblyLogger<DynamicUserSandbox>();

        private string _extractionProcessLogPath = string.Empty;

        /// <summary>
        /// Creates an instance of the <see cref="DynamicUserSandbox"/> class.
        /// </summary>
        /// <param name="applicationPath">Full path to the Document Processor installation folder</param>
        /// <param name="tenantManagement">The tenant management instance that is responsible for the
        /// tenant user accounts</param>
        public DynamicUserSandbox(string applicationPath, ITenantManagement tenantManagement)
        {
            if (string.IsNullOrEmpty(applicationPath))
            {
                throw new ArgumentNullException("applicationPath");
            }

            if (tenantManagement == null)
            {
                throw new ArgumentNullException("tenantManagement");
            }

            _applicationPath = applicationPath;
            _tenantManagement = tenantManagement;
        }

        /// <summary>
        /// Sets the path to the extraction process log folder.
        /// </summary>
        /// <param name="extractionProcessLogPath"> Path to the extraction process log file</param>
        public void SetExtractionProcessLogPath(string extractionProcessLogPath)
        {
            _extractionProcessLogPath = extractionProcessLogPath;
        }

        /// <summary>
        /// Explicitly assign directory access restrictions 
        /// from programs being run under the impersonated user.
        /// </summary>
        /// <exception cref="ScriptSecurityException">
        /// the sandbox was not created successfully.
        /// </exception>
        public void SecureApplicationDirectories()
        {
            try
            {
                DirectoryAccessActions.DisallowFolderAccessForGroup(TenantUsersGroup, _applicationPath);

                if (!string.IsNullOrEmpty(_extractionProcessLogPath))
                {
                    DirectoryAccessActions.AllowFolderAccessForGroup(TenantUsersGroup, _extractionProcessLogPath);
                }
            }
            catch (Exception ex)
            {
                throw new ScriptSecurityException("Sandbox creation error.", ex);
            }
        }

        /// <summary>
        /// Retrieves the tenant's folder, which any process of this tenant will have access to.
        /// </summary>
        /// <param name="tenant">The tenant folder information</param>
        /// <returns>
        /// The path of the tenant folder.
        /// </returns>
        public string GetTenantFolder(Model.TenantInformation tenant)
        {
            var userInfo = _tenantManagement.GetTenantInfo(tenant);
            return userInfo.Folder;
        }

        /// <summary>
        /// Launches a process for a given tenant.
        /// </summary>
        /// <param name="tenant">The tenant for whom a process has to be launched.</param>
        /// <param name="executable">The program executable name, as such it will be indicated in the Windows
        /// command like, example: cmd, powershell</param>
        /// <param name="args">Starting arguments of the process.</param>
        /// <returns>The process handler of the executed process.</returns>
        /// <exception cref="ScriptSecurityException">Tenant does not exist or
        /// tenant user management failed.</exception>
        public Process RunTenantProcess(Model.TenantInformation tenant, string executable, string args)
        {
            var userInfo = _tenantManagement.GetTenantInfo(tenant);

            try
            {
                return _logonManager.RunAsTenant(executable, args, userInfo);
            }
            catch (Exception ex)
            {
                Logger.LogError("Tenant process for tenant {0} could not be created: {1}", tenant, ex.Message);
                throw new ScriptSecurityException("Tenant process creation error.", ex);
            }
        }

        /// <summary>
        /// Standard <see cref="IDisposable"/> implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Indicates if this object was previously disposed.
        /// </summary>
        public bool Disposed { get; private set; }

        /// <summary>
        /// Releases all resources used by this class.
        /// It will delete all users that were created through this class and
        /// release all logon sessions that were opened.
        /// </summary>
        /// <param name="disposing">Specifies if the method should dispose managed resources as well</param>
        private void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Clean up all logon sessions and user profiles
                try
                {
                    _logonManager.ReleaseLogonSessions();

                    // Delete all tenant users.
                    _tenantManagement.Dispose();
                }
                catch (UnauthorizedAccessException ex)
                {
                    Logger.LogWarning(
                        "Sandbox encountered problems while deleting the tenant users: {0}", ex.Message);
                }
            }

            Disposed = true;
        }

        public void SkipLoadingUserProfile()
        {
            Logger.LogInfo("Tenant user profiles will not be loaded. The default user registry hive and the default user home directory need to be writable by all tenants.");
            _logonManager.SkipLoadingUserProfile = true;
        }
    }
}
