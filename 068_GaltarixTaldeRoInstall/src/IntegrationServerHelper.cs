/*
 * Rewrites the app settings of the installed web, worker and streaming configuration files so that
 * they point at the tenant's core services and run in integration server mode. UpdateConfigFiles
 * drives the run. Each file goes through UpdateServicesAppConfig, which opens it with
 * OpenConfigFile and asks one of two value lookups for every key. The Windows authentication and
 * streaming updates follow. Every step reads the ConfigurationEntity held since construction, and
 * the install type decides both which files are touched and which lookup supplies the values.
 * Failures are logged per file and folded into one success or failure message.
 */
namespace Galtarix.TaldeRo.Install
{
    using System;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using Agility.Common.Validation;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using Galtarix.TaldeRo.Install.Common;
    using Galtarix.TaldeRo.Install.HelperClasses;
    using Configuration = System.Configuration.Configuration;

    public class IntegrationServerHelper
    {
        /// <summary>
        /// Install choices read by every method here: the install type, the install directory that
        /// prefixes each relative config path, the tenant id, the session id and the SSL flag.
        /// </summary>
        private ConfigurationEntity installData;
        /// <summary>
        /// Built from the same install data and installer in the constructor; in this class it is
        /// only used to move the progress bar.
        /// </summary>
        private InstallHelper installHelper;

        public IntegrationServerHelper(ConfigurationEntity installData, IInstaller installer)
        {
            this.installData = installData;
            this.installHelper = new InstallHelper(installData, installer);
        }

        /// <summary>
        /// Update the config file with the default values selected by user *
        /// </summary>
        /// <param name="installLog">logging entity for messages</param>
        public void UpdateConfigFiles(LoggingEntity installLog, short progressValue)
        {
            // Progress is reported before any file is opened, so the bar moves even if every
            // update then fails.
            this.installHelper.UpdateProgressBar("PROGRESS_UPDATECONIFG_TEXT", progressValue, true);
            // Each step runs whatever earlier ones returned. This flag only records that at least
            // one returned false, and it is read once at the end to pick the log message.
            bool error = false;
            // The web config is updated first for every install type; the worker service files
            // below are touched only when the install is not a DalsaTixInstall.
            if (!UpdateServicesAppConfig(this.installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile))
            {
                error = true;
            }

            InstallCommon.UpdateHttpCookies(this.installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, this.installData.SslEnabled);
            if (!UpdateServicesAppConfig(this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportConnectorConfigFile))
            {
                error = true;
            }

            // For a DalsaTixInstall only the web config, the export connector config and the
            // streaming configs are changed.
            if (this.installData.InstallType != AgilityConstants.InstallType.DalsaTixInstall)
            {
                if (!UpdateServicesAppConfig(this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName))
                {
                    error = true;
                }

                // The true argument keeps AutoActivitiesPoolId as it is in the export service,
                // export worker and executor configs, while the core service config above gets -1
                // for that key.
                if (!UpdateServicesAppConfig(this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportServiceConfigFile, true))
                {
                    error = true;
                }

                if (!UpdateServicesAppConfig(this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + "DalsaTix.Core.ExportWorker.Host.exe.config", true))
                {
                    error = true;
                }

                if (!UpdateServicesAppConfig(this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExecutorConfigFile, true))
                {
                    error = true;
                }

                // The Windows authentication pass comes after the app settings pass for the same
                // files, so it opens files that UpdateServicesAppConfig has already saved.
                if (!InstallCommon.UpdateConfigForWindowsAuthentication(this.installData, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName))
                {
                    error = true;
                }

                if (!InstallCommon.UpdateConfigForWindowsAuthentication(this.installData, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + "DalsaTix.Core.ExportWorker.Host.exe.config"))
                {
                    error = true;
                }

                if (!InstallCommon.UpdateConfigForWindowsAuthentication(this.installData, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportServiceConfigFile))
                {
                    error = true;
                }

                if (!InstallCommon.UpdateConfigForWindowsAuthentication(this.installData, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExecutorConfigFile))
                {
                    error = true;
                }

                if (!InstallCommon.UpdateConfigForWindowsAuthentication(this.installData, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportConnectorConfigFile))
                {
                    error = true;
                }
            }

            if (!InstallCommon.UpdateConfigForWindowsAuthentication(this.installData, this.installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile))
            {
                error = true;
            }

            // Streaming configs are updated even when earlier steps failed. A failure there sets
            // the error flag like the other steps.
            if (!this.UpdateStreamingConfigFiles())
            {
                error = true;
            }

            // The message depends only on the flag; which file failed is found only in the Logger
            // entries written by the failing step.
            if (!error)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_CONFIG_SUCCESS"));
            }
            else
            {
                installLog.ErrorsOccurred = true;
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_CONFIG_FAIL"));
            }
        }

        /// <summary>
        /// Updates the RegAscSc Configuration file with the value
        /// </summary>
        /// <param name="installData">installation data</param>
        public void UpdateRegAscScConfig(ConfigurationEntity installData)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            try
            {
                // The connector folder is built from the 32-bit Program Files folder, not from
                // InstallDirectory, so the chosen install directory has no effect on where this
                // file is looked for.
                DirectoryInfo connectorPath = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\" + Constants.AgilityFolder + Constants.ExportConnectors);

                // The boolean results of the updates are not checked, and the catch below discards
                // any exception, so a caller gets no sign of success or failure.
                this.UpdateServicesAppConfig(connectorPath.FullName + "\\RegAscSc.exe.config");

                InstallCommon.UpdateConfigForWindowsAuthentication(installData, connectorPath.FullName + "\\RegAscSc.exe.config");
                // CoreServicesLocation is written from GetCoreServicesLocation for the web config
                // path, replacing whatever the app settings pass on the same file wrote just
                // before.
                InstallCommon.UpdateAppSettings(connectorPath.FullName + "\\RegAscSc.exe.config", Constants.CoreServicesLocation, InstallCommon.GetCoreServicesLocation(installData, Constants.AgilityWebFolder + Constants.WebConfigFile, false));
            }
            catch
            {
             // ignore
            }
        }

        /// <summary>
        /// Updates the RegAscScConfig file for legacy upgrades.
        /// </summary>
        /// <param name="fromVersion">from version.</param>
        public void UpdateRegAscScConfigForLegacyUpgrades(string fromVersion)
        {
            // The source version of the upgrade is compared with 2025.1.0.0, and the RegAscSc
            // update runs only on an Equal result; any older or newer source version leaves that
            // file as it is.
            ProductVersionComparisonResult result = InstallCommon.GetInstalledProductVersionInfo(fromVersion).Compare(new ProductVersionInfo(2025, 1, 0, 0));
            if (ProductVersionComparisonResult.Equal == result)
            {
                this.UpdateRegAscScConfig(this.installData);
            }
        }

        #region Private Methods

        /// <summary>
        /// Update the config file contained in the Services section of our local server installation
        /// </summary>
        /// <param name="configPath">Path to config file that needs updating</param>
        /// <param name="restrictPoolId">Appsetting for restrict poolId</param>
        private bool UpdateServicesAppConfig(string configPath, bool restrictPoolId = false)
        {
            // Any exception from opening, reading or saving the file is logged with its path and
            // turned into false, so one broken file does not stop UpdateConfigFiles from
            // processing the rest.
            try
            {
                Configuration configFile = this.OpenConfigFile(configPath);
                AppSettingsSection myConfigFileAppSettings = (AppSettingsSection)configFile.GetSection("appSettings");
                // A file with no appSettings section or an empty one is still saved below, without
                // changes.
                if (myConfigFileAppSettings != null && myConfigFileAppSettings.Settings != null && myConfigFileAppSettings.Settings.Count > 0 && this.installData != null)
                {
                    foreach (KeyValueConfigurationElement app in myConfigFileAppSettings.Settings)
                    {
                        string updateValue = string.Empty;
                        // The lookup is chosen by install type, not by file: on a DalsaTixInstall
                        // even a worker file would get the web server values.
                        if (this.installData.InstallType != AgilityConstants.InstallType.DalsaTixInstall)
                        {
                            updateValue = this.GetUpdatedAppsettingValue(app.Key, restrictPoolId);
                        }
                        else
                        {
                            updateValue = this.GetUpdatedAppsettingValueForWebServer(app.Key);
                        }

                        // An empty result means the key is not one the lookup handles, or its
                        // update is suppressed, so the existing value stays. Example:
                        // AutoActivitiesPoolId with restrictPoolId true returns empty and keeps
                        // its configured value.
                        if (!string.IsNullOrEmpty(updateValue))
                        {
                            // Only the Value of an existing element changes; no key is added or
                            // removed while the collection is being enumerated.
                            myConfigFileAppSettings.Settings[app.Key].Value = updateValue;
                        }
                    }
                }

                configFile.Save();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error updating " + configPath + " file: " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Install types not listed in the switch update no streaming config at all. Returns false
        /// when any streaming config could not be updated.
        /// </summary>
        private bool UpdateStreamingConfigFiles()
        {
            ArgumentValidator.ValidateForNotNull("install Data", this.installData);
            // Starts true, so install types with no case below, which update nothing, report
            // success.
            bool updated = true;
            switch (this.installData.InstallType)
            {
                case AgilityConstants.InstallType.DalsaTixInstall:
                    updated = this.UpdateStreamingServiceConfig(Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName);
                    break;
                case AgilityConstants.InstallType.AgilityWorkerInstall:
                    updated = this.UpdateStreamingServiceConfig(Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName);
                    break;
                case AgilityConstants.InstallType.AgilityWorkerAndServerInstall:
                    updated = this.UpdateStreamingServiceConfig(Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName);
                    // The second call stands to the left of && so it still runs when the worker
                    // copy failed; the result is true only if both files were updated.
                    updated = this.UpdateStreamingServiceConfig(Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName) && updated;
                    break;
            }

            return updated;
        }

        private bool UpdateStreamingServiceConfig(string configFileName)
        {
            try
            {
                // Without install data nothing is written, and the caller's updated flag becomes
                // false.
                if (this.installData != null)
                {
                    string installType = InstallCommon.GetInstallType(this.installData);
                    // The file name argument is relative, so every call rebuilds the full path by
                    // prefixing InstallDirectory, for example InstallDirectory plus
                    // StreamingServiceFolder plus StreamingServiceConfigFileName.
                    InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + configFileName, Constants.ServerMode, installType);
                    // Trim('/') strips slashes from both ends of the tenant id before
                    // CoreServicesExtension is appended, so a tenant id entered with or without a
                    // trailing slash gives the same value.
                    InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + configFileName, Constants.CoreServicesLocation, this.installData.TenantId.Trim('/') + Constants.CoreServicesExtension);
                    InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + configFileName, Constants.CoreStreamingServiceLocation, InstallCommon.GetPartServiceUrl(this.installData.TenantId.Trim('/')));
                    InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + configFileName, Constants.IntegrationServerMode, "true");
                    InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + configFileName, Constants.SystemSessionId, this.installData.SystemSessionId);
                    InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + configFileName, "IgnoreCertificateError", "false");

                    if (this.installData.SslEnabled)
                    {
                        // HTTPS changes are applied only when SSL is on; nothing here reverts
                        // HTTPS settings when SSL is off.
                        InstallCommon.UpdateWebConfigUsingHttps(this.installData, this.installData.InstallDirectory + configFileName);
                    }

                    InstallCommon.UpdateConfigBaseAddresses(this.installData, this.installData.InstallDirectory + configFileName);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error updating " + configFileName + " file: " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }
        private Configuration OpenConfigFile(string configPath)
        {
            // The file's directory becomes the root "/" of a virtual web application and the file
            // name becomes its config file name, so any XML config, such as an .exe.config, can be
            // opened and saved through WebConfigurationManager.
            var fileInfo = new FileInfo(configPath);
            var dirMap = new System.Web.Configuration.VirtualDirectoryMapping(fileInfo.DirectoryName, true, fileInfo.Name);
            return System.Web.Configuration.WebConfigurationManager.OpenMappedWebConfiguration(
                new System.Web.Configuration.WebConfigurationFileMap
                    { VirtualDirectories = { { "/", dirMap } } },
                "/");
        }

        /// <summary>
        /// Get the updated value to set for the key present in the app settings.
        /// </summary>
        /// <param name="key">Key present in the app settings</param>
        /// <param name="restrictPoolId">Appsetting for restrict poolId</param>
        /// <returns>The value corresponding to the key</returns>
        private string GetUpdatedAppsettingValue(string key, bool restrictPoolId = false)
        {
            // Keys not listed below return the empty string, which UpdateServicesAppConfig treats
            // as "leave unchanged".
            string updatedValue = string.Empty;
            switch (key)
            {
                case "CoreServicesLocation":
                    updatedValue = this.installData.TenantId.Trim('/') + Constants.CoreServicesExtension;
                    break;
                case "IntegrationServerMode":
                    updatedValue = "true";
                    break;
                case "AutoActivitiesPoolId":
                    if (!restrictPoolId)
                    {
                        updatedValue = "-1";
                    }

                    break;
                case "SystemSessionId":
                // Both session keys receive the same SystemSessionId.
                case "DefaultSessionId":
                    updatedValue = this.installData.SystemSessionId;
                    break;
                case "IgnoreCertificateError":
                    updatedValue = "false";
                    break;
                case "WebsiteBaseName":
                    updatedValue = Constants.WebsiteBaseNameValue;
                    break;
                case "ProcessDocumentsRootFolder":
                    updatedValue = Constants.ProcessDocumentsRootFolderValue;
                    break;
                case "IsIntegrationServerTargetMultitenanted":
                    // bool.ToString gives "True" or "False"; lower-casing with the invariant
                    // culture writes "true" or "false", like the other flags set here.
                    updatedValue = this.installData.IsIntegrationServerTargetMultitenanted.ToString().ToLower(CultureInfo.InvariantCulture);
                    break;
            }

            return updatedValue;
        }

        /// <summary>
        /// Get the updated values to set for the key present in the app settings
        /// </summary>
        /// <param name="key">App setting key</param>
        /// <returns>The value corresponding to the key</returns>
        private string GetUpdatedAppsettingValueForWebServer(string key)
        {
            // Only four keys get values for the web server; every other key, AutoActivitiesPoolId
            // and SystemSessionId included, is left as it is.
            string updatedValue = string.Empty;
            switch (key)
            {
                case "CoreIntegrationServicesLocation":
                    updatedValue = this.GetUpdateCoreIntegrationServerLocation();
                    break;
                case "CoreServicesLocation":
                    // Unlike the worker lookup, CoreServicesLocation here is the trimmed tenant id
                    // alone, with no CoreServicesExtension appended.
                    updatedValue = this.installData.TenantId.Trim('/');
                    break;
                case "IntegrationServerMode":
                    updatedValue = "true";
                    break;
                case "IgnoreCertificateError":
                    updatedValue = "false";
                    break;
            }

            return updatedValue;
        }

        private string GetUpdateCoreIntegrationServerLocation()
        {
            const string HttpFormatString = "http://{0}/TaldeRo/Services/core/Integration";
            const string HttpsFormatString = "https://{0}/TaldeRo/Services/core/Integration";
            // The name is trimmed before it goes into the format string; for example, " App01 "
            // without SSL is written as App01 into the http form.
            string myServer = this.installData.ApplicationServerName.Trim();
            if (this.installData.SslEnabled)
            {
                // Lower-casing first makes the ordinal compare case-insensitive, so "Local" and
                // "LOCAL" also match. Without SSL the word local goes into the URL unchanged.
                if (string.Compare(myServer.ToLowerInvariant(), "local", StringComparison.Ordinal) == 0)
                {
                    myServer = AgilityCommon.GetFullyQualifiedDomainNameWithPort(this.installData);
                }

                return string.Format(CultureInfo.InvariantCulture, HttpsFormatString, myServer);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, HttpFormatString, myServer);
            }
        }

        #endregion
    }
}
