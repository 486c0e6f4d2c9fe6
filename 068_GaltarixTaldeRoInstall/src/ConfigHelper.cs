/*
 * Collects the paths of configuration files that currently exist for a chosen install type, caches
 * each one as a CacheConfig, and later hands each cached document and its file path to
 * ConfigMerger. One Construct method fills configFilesList, LoadConfigsToInMemoryAsDOM turns those
 * paths into cacheConfigObjectsList, and SaveConfigstoDiskfromMemory,
 * UpdateConfigFilesOnDiskFromMemory and UpdateIsTenantDatabaseWindowsAuthSetting then work over
 * that cache. Calls must follow that order, because the load step only sees paths already listed
 * and the write steps only see configs already loaded. Neither list is ever cleared, so a repeated
 * call appends entries again.
 */
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Galtarix.TaldeRo.Install
{
    public class ConfigHelper
    {
        /// <summary>
        /// Created once in the constructor and shared by both merge paths, which pass it a file
        /// path and its cached document.
        /// </summary>
        ConfigMerger configMerger;
        /// <summary>
        /// Holds only paths that passed File.Exists when they were added, in the order added and
        /// with no duplicate check.
        /// </summary>
        List<string> configFilesList = new List<string>();
        /// <summary>
        /// Filled by LoadConfigsToInMemoryAsDOM, and read by the save, update and Windows-auth
        /// methods and by GetConfigCollection.
        /// </summary>
        List<CacheConfig> cacheConfigObjectsList = new List<CacheConfig>();

        public ConfigHelper()
        {
            configMerger = new ConfigMerger();
        }

        /// <summary>
        /// Builds the on-premise set: the common configs first, then the licensing and reporting
        /// service configs found through their installed services, and last the reporting ETL
        /// config.
        /// </summary>
        public void ConstructOnPremiseConfigsList(string installDirectory)
        {
            Logger.LogMessage("Started  ConstructOnPremiseConfigsList :: ", LogCategory.Information);

            ConstructCommonConfigsList(installDirectory);
            AddLicensingServiceConfigToList();
            AddReportingServiceConfigToList();

            #region Reporting ETL
            // Paths are joined by plain string concatenation, so installDirectory and the folder
            // constants must carry their own separators.
            AddToList(installDirectory + Constants.Reporting + Constants.ReportingAzureETLConfigFile);
            #endregion

            Logger.LogMessage("Ended  ConstructOnPremiseConfigsList :: ", LogCategory.Information);
        }

        /// <summary>
        /// The integration server uses the common set alone, with no service or tenant management
        /// configs.
        /// </summary>
        public void ConstructIntegrationServerConfigsList(string installDirectory)
        {
            ConstructCommonConfigsList(installDirectory);
        }

        /// <summary>
        /// Same as the on-premise set, except that the tenant management web.config is added right
        /// after the common configs.
        /// </summary>
        public void ConstructMultiTenancyConfigsList(string installDirectory)
        {
            Logger.LogMessage("Started  ConstructMultiTenancyConfigsList :: ", LogCategory.Information);
            ConstructCommonConfigsList(installDirectory);
            AddToList(installDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile);
            AddLicensingServiceConfigToList();
            AddReportingServiceConfigToList();

            #region Reporting ETL
            AddToList(installDirectory + Constants.Reporting + Constants.ReportingAzureETLConfigFile);
            #endregion

            Logger.LogMessage("Ended  ConstructMultiTenancyConfigsList :: ", LogCategory.Information);
        }

        /// <summary>
        /// Adds only the tenant management web.config and does not remove whatever earlier calls
        /// already listed.
        /// </summary>
        public void ConstructTenantMgmtConfigsList(string installDirectory)
        {
            Logger.LogMessage("Started  ConstructTenantMgmtConfigsList :: ", LogCategory.Information);
            AddToList(installDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile);
            Logger.LogMessage("Ended  ConstructTenantMgmtConfigsList :: ", LogCategory.Information);
        }

        /// <summary>
        /// Lists the same files as ConstructCommonConfigsList, built from startupPath, plus the
        /// tenant management web.config, but leaves out the x86 export connector config.
        /// </summary>
        public void ConstructPatchConfigsList(string startupPath)
        {
            Logger.LogMessage("Started  ConstructPatchConfigsList :: ", LogCategory.Information);
            AddToList(startupPath + Constants.AgilityWebFolder + Constants.WebConfigFile);
            AddToList(startupPath + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName);
            AddToList(startupPath + Constants.CoreWorkerServicesFolder + Constants.ExecutorConfigFile);
            AddToList(startupPath + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName);
            AddToList(startupPath + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName);
            AddToList(startupPath + Constants.CoreWorkerServicesFolder + Constants.ExportConnectorConfigFile);
            AddToList(startupPath + Constants.CoreWorkerServicesFolder + Constants.ExportServiceConfigFile);
            // This file name is written out as a literal, so a change to it must also be made in
            // ConstructCommonConfigsList.
            AddToList(startupPath + Constants.CoreWorkerServicesFolder + "DalsaTix.Core.ExportWorker.Host.exe.config");
            AddToList(startupPath + Constants.TenantManagementWebFolder + Constants.WebConfigFile);
            Logger.LogMessage("Ended  ConstructPatchConfigsList :: ", LogCategory.Information);
        }

        /// <summary>
        /// Adds only the web folder config under installDirectory.
        /// </summary>
        public void ConstructRTTSConfigsList(string installDirectory)
        {
            Logger.LogMessage("Started  ConstructRTTSConfigsList :: ", LogCategory.Information);

            AddToList(installDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile);

            Logger.LogMessage("Ended  ConstructRTTSConfigsList :: ", LogCategory.Information);
        }

        /// <summary>
        /// Shared by the on-premise, integration server and multi-tenancy lists, and ends with the
        /// export connector config under the 32-bit Program Files folder instead of
        /// installDirectory.
        /// </summary>
        private void ConstructCommonConfigsList(string installDirectory)
        {
            AddToList(installDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile);
            AddToList(installDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName);
            AddToList(installDirectory + Constants.CoreWorkerServicesFolder + Constants.ExecutorConfigFile);
            AddToList(installDirectory + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName);
            AddToList(installDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName);
            AddToList(installDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportConnectorConfigFile);
            AddToList(installDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportServiceConfigFile);
            AddToList(installDirectory + Constants.CoreWorkerServicesFolder + "DalsaTix.Core.ExportWorker.Host.exe.config");
            AddExportConnectorx86ConfigToList();
        }

        /// <summary>
        /// A missing file is dropped without any message, so components that are not installed are
        /// left out of every later step. File.Exists also returns false for null or empty paths.
        /// </summary>
        private void AddToList(string configFile)
        {
            if (File.Exists(configFile))
            {
                this.configFilesList.Add(configFile);
            }
        }

        private void AddExportConnectorx86ConfigToList()
        {
            // The folder comes from Program Files (x86), not from the install directory, so it is
            // found even when the product is installed elsewhere.
            DirectoryInfo dirInfo =
                        new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\" + Constants.AgilityFolder + Constants.ExportConnectors);
            this.AddToList(dirInfo.FullName + @"\" + Constants.RegAscScConfigFile);
        }

        private void AddLicensingServiceConfigToList()
        {
            string configPath = InstallCommon.GetServiceExeConfigPath(Constants.LicenseServiceProcessName);
            // Double quotes are removed because a service path may be quoted, and File.Exists
            // would not match a quoted path.
            AddToList(configPath.Replace("\"", string.Empty));
        }

        private void AddReportingServiceConfigToList()
        {
            string configPath = InstallCommon.GetServiceExeConfigPath(Constants.ReportingServiceName);
            AddToList(configPath.Replace("\"", string.Empty));
        }

        /// <summary>
        /// Creates one CacheConfig per listed path. The first failure ends the loop, so configs
        /// loaded before it stay cached and the rest are skipped. currentConfigFile records which
        /// path failed, and the success message is added only when every file loaded.
        /// </summary>
        public void LoadConfigsToInMemoryAsDOM(Galtarix.TaldeRo.Install.Common.LoggingEntity preUninstallLogs)
        {
            string currentConfigFile = string.Empty;
            try
            {
                foreach (string configFile in this.configFilesList)
                {
                    currentConfigFile = configFile;
                    cacheConfigObjectsList.Add(new CacheConfig(configFile));
                }
                preUninstallLogs.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "SUCCESS_COPYING_CONFIGS_INTO_MEMORY_AS_DOM"));
            }
            catch (Exception ex)
            {
                preUninstallLogs.ErrorsOccurred = true;
                preUninstallLogs.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_COPYING_CONFIGS_INTO_MEMORY_AS_DOM"));
                Logger.LogMessage("Error loading config file: " + currentConfigFile + "." + ex.ToString(), LogCategory.Error);
            }
        }

        /// <summary>
        /// For each cached config whose file is still on disk, merges the cached document into the
        /// current file, then rewrites its CoreService custom binding when the version being
        /// upgraded from is older than 7.4. Any exception stops the remaining files and adds only
        /// the generic failure message; the exception itself is not logged.
        /// </summary>
        public void SaveConfigstoDiskfromMemory(Common.LoggingEntity installLog, string upgradeFrom
            , Galtarix.TaldeRo.Install.Common.AgilityConstants.InstallAction installAction
            , bool? isSSL, Galtarix.TaldeRo.Install.Common.AgilityConstants.AuthType authType)
        {
            try
            {
                foreach (CacheConfig config in cacheConfigObjectsList)
                {
                    if (File.Exists(config.ConfigFileName))
                    {
                        // Looked up inside the loop, so the installed version for upgradeFrom is
                        // read once per file, not once per call.
                        DalsaTix.Core.Model.ProductVersionInfo upgradeProductVersionInfo = InstallCommon.GetInstalledProductVersionInfo(upgradeFrom);

                        Logger.LogMessage("Started for  SaveConfigstoDiskfromMemory :: " + config.ConfigFileName, LogCategory.Information);
                        // The merge runs before the binding update, because
                        // UpdateCustomBindingForConfig reloads the file from disk and so edits the
                        // merged result.
                        configMerger.MergeConfigurationFiles(config.ConfigFileName, config.ConfigDocument,upgradeProductVersionInfo);
                        Logger.LogMessage("Ended for  SaveConfigstoDiskfromMemory :: " + config.ConfigFileName, LogCategory.Information);

                        // The check compares Major first and Minor only when Major is 7, so both
                        // 7.3 and 6.5 match, while 7.4 and later keep their binding section as
                        // saved.
                        if ((upgradeProductVersionInfo.Major < 7) || ((upgradeProductVersionInfo.Major == 7) && (upgradeProductVersionInfo.Minor < 4)))
                        {
                            //Update Custom Binding Section only for cfg earlier than 7.4. From 7.4 on CustomBinding will be preserved
                            UpdateCustomBindingForConfig(installAction, isSSL, authType, config);
                        }
                    }
                }
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_UPGRADE_CFG_SUCCESS"));
            }
            catch
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_UPGRADE_CFG_FAIL"));
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// Acts only on a change from false to true. A null on either side, or any other pair of
        /// values, leaves the files untouched.
        /// </summary>
        public void UpdateIsTenantDatabaseWindowsAuthSetting(bool? presentIsDBWinAuth, bool? previousIsDBWinAuth)
        {
            if (presentIsDBWinAuth == true && previousIsDBWinAuth == false)
            {
                // we need to update/add the IsDatabaseWindowsAuthentication settings to all config files.
                foreach (CacheConfig config in cacheConfigObjectsList)
                {
                    if (File.Exists(config.ConfigFileName))
                    {
                        try
                        {
                            // The value is always "true" here, because the branch runs only when
                            // presentIsDBWinAuth is true, and ToLower turns "True" into "true".
                            InstallCommon.UpdateAppSettings(config.ConfigFileName, 
                                "IsDatabaseWindowsAuthentication", 
                                presentIsDBWinAuth.ToString().ToLower());
                        }
                        catch (Exception ex)
                        {
                            Logger.LogMessage("Error updating IsDatabaseWindowsAuthentication setting in " 
                                + config.ConfigFileName + " : "
                                + ex.ToString(), LogCategory.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works on the file on disk, not on the cached document: it loads the file, rewrites the
        /// binding named CustomBinding_CoreService, and saves it back.
        /// </summary>
        private static void UpdateCustomBindingForConfig(Common.AgilityConstants.InstallAction installAction, 
            bool? isSSL, Common.AgilityConstants.AuthType authType, CacheConfig config)
        {
            string credentialType = string.Empty;

            #region upgrade to NONE AuthType
            switch (installAction)
            {
                // For these three upgrade actions the caller's isSSL and authType are replaced, so
                // SSL is on and the credential type becomes "None" whatever was passed in.
                case Common.AgilityConstants.InstallAction.UpgradeFromTenantPack_2_0_0_6:
                case Common.AgilityConstants.InstallAction.UpgradeFromTenantPack_2_0_0_7:
                case Common.AgilityConstants.InstallAction.UpgradeFromIP680:
                    isSSL = true;
                    authType = Common.AgilityConstants.AuthType.None;
                    break;
            }
            #endregion

            // Any auth type other than None maps to "Windows". For example, AuthType.None gives
            // "None" and any other value gives "Windows".
            if (authType == Common.AgilityConstants.AuthType.None)
            {
                credentialType = "None";
            }
            else
            {
                credentialType = "Windows";
            }

            System.Xml.XmlDocument configDocument = new System.Xml.XmlDocument();
            // Attributes are reset to Normal first, so a read-only file can still be saved by
            // configDocument.Save.
            File.SetAttributes(config.ConfigFileName, FileAttributes.Normal);
            configDocument.Load(config.ConfigFileName);
            System.Net.AuthenticationSchemes hostAuthenticationSchemes = InstallCommon.ConvertHttpClientCredentialTypeToAuthenticationSchemes(credentialType);
            InstallCommon.UpdateCustomBinding(configDocument.SelectSingleNode("//bindings/customBinding/binding[@name='CustomBinding_CoreService']"), isSSL, hostAuthenticationSchemes);
            configDocument.Save(config.ConfigFileName);
        }

        /// <summary>
        /// Merges back only the licensing, reporting and reporting ETL configs, and passes null
        /// instead of version info. Each path is upper-cased and checked for each known file name
        /// in that order, and the first match wins.
        /// </summary>
        public void UpdateConfigFilesOnDiskFromMemory(Common.LoggingEntity installLog)
        {
            string serviceName = string.Empty;
            try
            {
                foreach (CacheConfig config in this.cacheConfigObjectsList)
                {
                    if (config.ConfigFileName.ToUpperInvariant().Contains(Constants.LicenseServiceConfigFile.ToUpperInvariant()))
                    {
                        serviceName = Constants.LicenseServiceConfigFile;
                    }
                    else if (config.ConfigFileName.ToUpperInvariant().Contains(Constants.ReportingServiceConfigFile.ToUpperInvariant()))
                    {
                        serviceName = Constants.ReportingServiceConfigFile;
                    } else if (config.ConfigFileName.ToUpperInvariant().Contains(Constants.ReportingAzureETLConfigFile.ToUpperInvariant()))
                    {
                        serviceName = Constants.ReportingAzureETLConfigFile;
                    }
                    // Cached configs that match none of the three names are skipped.
                    if (!string.IsNullOrEmpty(serviceName))
                    {
                        if (File.Exists(config.ConfigFileName))
                        {
                            configMerger.MergeConfigurationFiles(config.ConfigFileName, config.ConfigDocument, null);
                            installLog.Messages.Add(string.Format(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_UPGRADE_SVC_CFG_SUCCESS"), serviceName));
                        }
                        // Reset after each matched entry so the next config does not reuse this
                        // name. When an exception is thrown, serviceName still holds the name of
                        // the config being processed, so the error message can name it.
                        serviceName = string.Empty;
                    }
                }
            }
            catch
            {
                installLog.Messages.Add(string.Format(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_UPGRADE_SVC_CFG_ERROR"), serviceName));
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// Returns the field itself, so changes a caller makes to the list also change what later
        /// save and update calls process.
        /// </summary>
        public List<CacheConfig> GetConfigCollection()
        {
            return this.cacheConfigObjectsList;
        }
    }
}
