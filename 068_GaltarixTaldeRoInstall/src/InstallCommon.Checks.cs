using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Agility.Install.PrerequisiteManager;
using DalsaTix.Common.Logging;
using Galtarix.TaldeRo.Install.Common;
using Microsoft.Web.Administration;
using Microsoft.Win32;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Checks of the machine and the databases before an install, the web application pool, and
    /// edits of the installed configuration files.
    /// </summary>
    public static partial class InstallCommon
    {
        /// <summary>
        /// Starts a program from its folder and waits for it.
        /// </summary>
        public static bool RunProcess(string exeName, string arguments, string exeFolder)
        {
            return RunProcess(exeName, arguments, exeFolder, true);
        }

        /// <summary>
        /// Whether this machine hosts the TaldeRo web application: database-only, RTTS and
        /// licence or reporting only installs do not.
        /// </summary>
        public static bool InstallWebApplication(ConfigurationEntity installData)
        {
            switch (installData.InstallType)
            {
                case AgilityConstants.InstallType.DbOnly:
                case AgilityConstants.InstallType.DatabaseOnly:
                case AgilityConstants.InstallType.UpgradeDbOnly:
                case AgilityConstants.InstallType.UpgradeDatabasesOnly:
                case AgilityConstants.InstallType.RTTS:
                case AgilityConstants.InstallType.RttsOnly:
                case AgilityConstants.InstallType.LicenseServer:
                case AgilityConstants.InstallType.LicensingService:
                case AgilityConstants.InstallType.ReportingServer:
                case AgilityConstants.InstallType.TransformationServer:
                case AgilityConstants.InstallType.ClientToolsOnly:
                case AgilityConstants.InstallType.ApplicationServer:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Starts the application pools of the TaldeRo and Tenant Management applications (only
        /// TaldeRo's with productOnly, as a multi-tenant install leaves Tenant Management alone).
        /// </summary>
        public static bool StartPool(bool productOnly = false)
        {
            return SetPoolsState(true, productOnly);
        }

        /// <summary>
        /// Stops the application pools of the TaldeRo and Tenant Management applications (only
        /// TaldeRo's with productOnly).
        /// </summary>
        public static bool StopPool(bool productOnly = false)
        {
            return SetPoolsState(false, productOnly);
        }

        private static bool SetPoolsState(bool start, bool productOnly)
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    foreach (Site site in serverManager.Sites)
                    {
                        foreach (Application application in site.Applications)
                        {
                            if (application.Path == "/" + Constants.WebShareAliasName || (!productOnly && application.Path == "/" + Constants.TenantManagementWebShareAliasName))
                            {
                                ApplicationPool pool = serverManager.ApplicationPools[application.ApplicationPoolName];
                                if (pool == null)
                                {
                                    continue;
                                }

                                if (start && pool.State == ObjectState.Stopped)
                                {
                                    pool.Start();
                                }
                                else if (!start && pool.State == ObjectState.Started)
                                {
                                    pool.Stop();
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error changing the application pool state: " + ex.Message, LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Version of the installed product (its uninstall entry).
        /// </summary>
        public static string GetCurrentProductVersion()
        {
            return WindowsManager.GetDisplayVersionFromRegistry();
        }

        /// <summary>
        /// Version of the release being upgraded: the first installed product of the previous
        /// product ids.
        /// </summary>
        public static string GetPreviousProductVersion()
        {
            VersionEntity previous = new PatchManager().GetPreviousInstalledProductVersionInfo().FirstOrDefault();
            return previous == null ? WindowsManager.GetDisplayVersionFromRegistry() : previous.VersionText;
        }

        /// <summary>
        /// Group and standalone managed service accounts have no password: Windows manages it.
        /// </summary>
        public static IdentityEntity SetBlankPasswordForGMSA_SMSAAccounts(IdentityEntity identity)
        {
            if (identity != null && !string.IsNullOrEmpty(identity.UserName) && AgilityCommon.IsAccountGMSA_SMSA(identity.UserName))
            {
                identity.Password = string.Empty;
            }

            return identity;
        }

        /// <summary>
        /// Whether the transformation server is installed; gives its install folder.
        /// </summary>
        public static bool IsCPUServerInstalled(ref string installDirectory)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Constants.CpuServerRegistryUninstallKey))
            {
                if (key == null)
                {
                    return false;
                }
            }

            using (RegistryKey service = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + Constants.TransformationServerServiceName))
            {
                object imagePath = service == null ? null : service.GetValue("ImagePath");
                if (imagePath != null)
                {
                    installDirectory = System.IO.Path.GetDirectoryName(imagePath.ToString().Trim('"'));
                }
            }

            return true;
        }

        public static bool IsHttpsBindingConfigured(ConfigurationEntity installData)
        {
            return new WebManager(installData).HttpsConfigured();
        }

        public static bool IsHttpBindingConfigured(ConfigurationEntity installData)
        {
            return new WebManager(installData).HttpConfigured();
        }

        /// <summary>
        /// An HTTPS licence server needs the hash of its certificate.
        /// </summary>
        public static bool IsCertHashNullOrEmpty(bool enableSsl, string certificateHash)
        {
            return enableSsl && string.IsNullOrWhiteSpace(certificateHash);
        }

        /// <summary>
        /// True when one of the install's databases has no name.
        /// </summary>
        public static bool CheckForNullDatabaseNames(DatabaseEntityCollection databases)
        {
            return new[] { databases.Main, databases.Audit, databases.FinishedJobs, databases.Forms, databases.ProcessIntelligence, databases.ReportingAnalytics, databases.ReportingStaging, databases.MasterTenantDatabase, databases.DataCentreDatabase }
                .Any(database => database != null && string.IsNullOrWhiteSpace(database.DatabaseName));
        }

        /// <summary>
        /// The existing main database may be overwritten only when it holds the same or an older
        /// release of this product.
        /// </summary>
        public static bool CheckDBCompatibleToOverwrite(ConfigurationEntity installData)
        {
            string installedVersion = DBHelper.GetTaldeRoProductVersion(AgilityCommon.GetConnectionString(installData.DatabaseInformation.Main, false), AgilityConstants.DefaultSchemaName);
            if (string.IsNullOrEmpty(installedVersion))
            {
                return true;
            }

            return DBHelper.GetProductVersionInfo(installedVersion).Compare(DBHelper.GetProductVersionInfo(WindowsManager.GetproductinfoVersion())) != DalsaTix.Core.Model.Enumerations.ProductVersionComparisonResult.Greater;
        }

        /// <summary>
        /// The databases can be upgraded when they hold an older release than the one being
        /// installed.
        /// </summary>
        public static bool ValidDBVersionForUpgrade(ConfigurationEntity installData)
        {
            if (string.IsNullOrEmpty(installData.InstalledProductVersion))
            {
                return false;
            }

            return DBHelper.GetProductVersionInfo(installData.InstalledProductVersion).Compare(DBHelper.GetProductVersionInfo(WindowsManager.GetproductinfoVersion())) == DalsaTix.Core.Model.Enumerations.ProductVersionComparisonResult.Lesser;
        }

        /// <summary>
        /// Whether the Tenant Management site is among the installed products.
        /// </summary>
        public static bool IsTmsInstalled(List<VersionEntity> installedProducts)
        {
            return installedProducts != null && installedProducts.Any(product =>
                string.Equals(product.ProductID, Constants.TenantProductId, StringComparison.OrdinalIgnoreCase)
                || string.Equals(product.ProductID, Constants.TungstenTenantProductId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether the import connector (message connector) is installed, for the install data.
        /// </summary>
        public static void GetInstalledMCVersionInfo(ConfigurationEntity installData)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Constants.ImportConnectorRegistryUninstallKey))
            {
                installData.ImportConnectorInstalled = key != null;
            }
        }

        public static void GetMCInstalledVersionsInfoOnUpgrade(ConfigurationEntity installData)
        {
            GetInstalledMCVersionInfo(installData);
        }

        /// <summary>
        /// On upgrade the import connector is set up again only where it was installed.
        /// </summary>
        public static void SetInstalledMCVersionInfoOnUpgrade(ConfigurationEntity installData)
        {
            GetInstalledMCVersionInfo(installData);
            if (installData.ServicesInstallOptions != null)
            {
                installData.ServicesInstallOptions.ImportService = installData.ImportConnectorInstalled;
            }
        }

        public static bool IsImportConnector22Installed()
        {
            return RegistryKeyExists(Constants.ImportConnector702RegistryUninstallKey);
        }

        public static bool IsWSASender701Installed()
        {
            return RegistryKeyExists(Constants.WsaSender701RegistryUninstallKey);
        }

        public static bool IsWSASender702Installed()
        {
            return RegistryKeyExists(Constants.WsaSender702RegistryUninstallKey);
        }

        private static bool RegistryKeyExists(string keyName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                return key != null;
            }
        }

        /// <summary>
        /// A deployment name is letters, digits and spaces only.
        /// </summary>
        public static bool HasSpecialChars(string value)
        {
            return Regex.IsMatch(value, "[^A-Za-z0-9 ]");
        }

        /// <summary>
        /// SQL authentication needs the server in mixed mode (IsIntegratedSecurityOnly = 0).
        /// </summary>
        public static bool CheckSQLMixedMode(ConfigurationEntity installData, LoggingEntity installLog, ConfigPrerequisiteEntity configuration)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(AgilityCommon.GetConnectionString(installData.DatabaseInformation.Main, true)))
                using (SqlCommand command = new SqlCommand("SELECT SERVERPROPERTY('IsIntegratedSecurityOnly')", connection))
                {
                    connection.Open();
                    return Convert.ToInt32(command.ExecuteScalar()) == 0;
                }
            }
            catch (SqlException ex)
            {
                Logger.LogMessage("Checking the SQL Server authentication mode failed: " + ex.Message, LogCategory.Error);
                installLog.Messages.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The additional deployment's host name is written to the tenants when it differs from
        /// the live host name.
        /// </summary>
        public static void CheckIfDevHostNameUpdateNeeded(ConfigurationEntity installData)
        {
            installData.IsLiveAndAdditionalHostNamesSame = string.Equals(installData.LiveHostName, installData.DevHostName, StringComparison.OrdinalIgnoreCase);
            installData.AdditionalHostNameUpdateRequired = !string.IsNullOrEmpty(installData.DevHostName) && !installData.IsLiveAndAdditionalHostNamesSame;
        }

        /// <summary>
        /// The system session id of a silent file has to be the one of the product's database.
        /// </summary>
        public static bool ValidateSessionID(string systemSessionId, ConfigurationEntity installData)
        {
            if (string.IsNullOrWhiteSpace(systemSessionId))
            {
                return false;
            }

            try
            {
                return string.Equals(DBInstaller.GetSystemSessionId(installData), systemSessionId, StringComparison.OrdinalIgnoreCase);
            }
            catch (SqlException ex)
            {
                Logger.LogMessage("Validating the system session id failed: " + ex.Message, LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// The licence server address in the configs keeps the port of the licence server (HTTP or
        /// HTTPS default when none is set).
        /// </summary>
        public static void UpdatePortForLicenseServer(ConfigurationEntity installData)
        {
            if (installData.LicenseServer == null)
            {
                return;
            }

            if (installData.LicenseServer.PortNumber == 0)
            {
                installData.LicenseServer.PortNumber = installData.LicenseServer.EnableSSL ? Constants.LicenseHttpsDefaultPort : Constants.LicenseHttpDefaultPort;
            }

            string configPath = installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile;
            UpdateAppSettings(configPath, "LicenseServerPort", installData.LicenseServer.PortNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The CCM proxy setup's config names the CCM server of web.config.
        /// </summary>
        public static bool UpdateCCMProxyConfigFile(string installDirectory)
        {
            string proxyConfig = installDirectory + Constants.CCMProxyInstallation + Constants.CCMProxyConfig;
            if (!System.IO.File.Exists(proxyConfig))
            {
                return true;
            }

            string ccmServerUrl = AgilityCommon.GetAppSettingValue(new ConfigurationEntity { InstallDirectory = installDirectory }, Constants.CCMServerUrl);
            return string.IsNullOrEmpty(ccmServerUrl) || UpdateAppSettings(proxyConfig, Constants.CCMServerUrl, ccmServerUrl);
        }

        /// <summary>
        /// Adds the task that reactivates suspended jobs to each job thread pool of the core
        /// worker that lacks it.
        /// </summary>
        public static bool UpdateActivateSuspendedJobsTaskForJobThreadpool(string configPath)
        {
            return EditConfig(configPath, configDocument =>
            {
                foreach (XmlElement workerTasks in configDocument.SelectNodes(Constants.JobThreadPools + "//" + Constants.WorkerTasks))
                {
                    if (workerTasks.SelectSingleNode("*[@" + Constants.Id + "='" + Constants.ActivateSuspendedJobsTask + "']") == null)
                    {
                        XmlElement task = configDocument.CreateElement("add");
                        task.SetAttribute(Constants.Id, Constants.ActivateSuspendedJobsTask);
                        workerTasks.AppendChild(task);
                    }
                }
            });
        }

        /// <summary>
        /// Sets the security mode of the named bindings of web.config; with a credential type, also
        /// the transport's client credential type.
        /// </summary>
        public static void UpdateBindingServiceSecurity(ConfigurationEntity installData, string securityMode, string[] bindingNames, string credentialType)
        {
            string configPath = installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile;
            EditConfig(configPath, configDocument =>
            {
                foreach (string bindingName in bindingNames)
                {
                    foreach (XmlElement binding in configDocument.SelectNodes("/configuration/system.serviceModel/bindings/*/binding[@name='" + bindingName + "']"))
                    {
                        XmlElement security = GetOrCreateElement(binding, "security");
                        security.SetAttribute("mode", installData.SslEnabled ? "Transport" : securityMode);
                        if (credentialType != null)
                        {
                            GetOrCreateElement(security, "transport").SetAttribute("clientCredentialType", credentialType);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The transformation server's external service binding carries no Windows credential.
        /// </summary>
        public static bool UpdateTSExternalServiceBinding(string configPath)
        {
            return EditConfig(configPath, configDocument =>
            {
                foreach (XmlElement transport in configDocument.SelectNodes("/configuration/system.serviceModel/bindings/*/binding[contains(@name,'TransformationServer')]/security/transport"))
                {
                    transport.SetAttribute("clientCredentialType", "None");
                }
            });
        }

        /// <summary>
        /// The Tenant Management site of a complete install reaches the core services of this
        /// install.
        /// </summary>
        public static bool UpdateTenantAdminCoreServicesLocation(ConfigurationEntity installData)
        {
            string relativePath = Constants.TenantManagementWebFolder + Constants.WebConfigFile;
            return UpdateAppSettings(installData.InstallDirectory + relativePath, Constants.CoreServicesLocation, GetCoreServicesLocation(installData, relativePath, false));
        }

        /// <summary>
        /// Installs the product's capture and mobility performance counters, for the multi-tenant
        /// and integration server editions where they apply.
        /// </summary>
        public static void InstallPerformanceCounter(bool isMultitenant, bool isIntegrationServer)
        {
            Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.InstallPerformanceCounters(Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounters.PerformanceCounterInstallTypes.CaptureAndMobilityService, isMultitenant, isIntegrationServer);
        }
    }
}
