/*
 * Drives the multi-tenancy install, upgrade and uninstall steps: editing the web and service
 * config files, creating and upgrading the data-centre and master-tenant databases, and removing
 * web apps and stopping or restarting Windows services. Each public step is called separately by
 * the install flow and reads the same ConfigurationEntity given to the constructor. Most steps
 * report the outcome by adding a resource text to the LoggingEntity they are given and setting
 * ErrorsOccurred on failure. Some database steps send exceptions only to the Logger, so the
 * install goes on. Progress text goes through an InstallHelper built over the same data and
 * installer.
 */
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Upgrade;
using Galtarix.TaldeRo.Common.Diagnostics;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.HelperClasses;
using System;
using System.Configuration;
using System.IO;
using static Galtarix.TaldeRo.Install.Common.AgilityConstants;
using InstallType = Galtarix.TaldeRo.Install.Common.AgilityConstants.InstallType;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Runs the multi-tenancy install steps against one ConfigurationEntity. Each public method is
    /// one step, and the class keeps no state of its own between calls apart from the three fields
    /// below.
    /// </summary>
    public class MultiTenancyInstallHelper
    {
        /// <summary>
        /// Install settings read by every step: the install directory, install type and action,
        /// database information and feature flags.
        /// </summary>
        private ConfigurationEntity installData = null;
        /// <summary>
        /// Built in the constructor from the same data and installer. It shows progress text and
        /// updates the streaming config file.
        /// </summary>
        private InstallHelper installHelper = null;
        private IInstaller installer = null;

        /// <summary>
        /// The installer is only handed on to the InstallHelper, so this class and the helper work
        /// on the same install.
        /// </summary>
        public MultiTenancyInstallHelper(ConfigurationEntity installData, IInstaller installer)
        {
            this.installData = installData;
            this.installer = installer;
            this.installHelper = new InstallHelper(installData, installer);
        }

        /// <summary>
        /// Applies the config changes for a fresh install. Every sub-step runs even when an earlier
        /// one fails, and their results are gathered in errorFlag, so the log gets exactly one
        /// summary message at the end.
        /// </summary>
        public void UpdateConfigFiles(LoggingEntity installLog, short progressValue)
        {
            bool errorFlag = false;
            installHelper.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            // A failure to write the maximum capture project size into the main web.config marks
            // the step as failed, but the later updates still run.
            if (!InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, Constants.MaxCaptureProjectSizeKey, Constants.MaxCaptureProjectSizeValue))
            {
                errorFlag = true;
            }

            // The cookie update is not checked, so it never changes errorFlag.
            InstallCommon.UpdateHttpCookies(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, installData.SslEnabled);

            ////Update config files
            if (!InstallCommon.UpdateServicesAppConfig(installData, Constants.AgilityWebFolder + Constants.WebConfigFile, false))
            {
                errorFlag = true;
            }
            else
            {
                // The tenant management web.config and the two core worker configs are updated
                // only when the main web.config succeeded. Their results are not checked, so a
                // failure here leaves errorFlag as it was.
                InstallCommon.UpdateServicesAppConfig(installData, Constants.TenantManagementWebFolder + Constants.WebConfigFile, true);
                InstallCommon.UpdateServicesAppConfig(installData, Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName, false);
                InstallCommon.UpdateServicesAppConfig(installData, Constants.CoreWorkerServicesFolder + Constants.ExecutorConfigFile, false);
            }

            // Also shows the same progress text again before the anonymous-access edits.
            if (!UpdateConfigtoAnonymous(installLog, progressValue))
            {
                errorFlag = true;
            }

            // Writes the host name, taken from the fully qualified domain name with its port
            // removed, into the main web.config.
            if (!UpdateHostInfo(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, installLog))
            {
                errorFlag = true;
            }

            ////Update the Streaming Config file using web.config file
            if (!installHelper.UpdateStreamingConfigFile())
            {
                errorFlag = true;
            }

            if (!InstallCommon.UpdateCCMProxyConfigFile(installData.InstallDirectory))
            {
                errorFlag = true;
            }

            // A single failed sub-step is enough to log UPDATE_WEBCFG_FAIL. Otherwise
            // UPDATE_WEBCFG_SUCCESS is logged.
            if (errorFlag)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_WEBCFG_FAIL"));
                installLog.ErrorsOccurred = true;
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_WEBCFG_SUCCESS"));
            }
        }

        /// <summary>
        /// Hands the whole install data to MultiTenancyDBInstaller and adds no log message of its
        /// own.
        /// </summary>
        public void BuildOpmtRttsDatabases()
        {
            MultiTenancyDBInstaller.OpmtRttsDatabases(installData);
        }

        /// <summary>
        /// Switches the config files to HTTPS. Only the main web.config decides the outcome. If it
        /// fails, the step logs UPDATE_SSL_FAIL and returns before the other three files are
        /// touched.
        /// </summary>
        public void UpdateSSLSettings(LoggingEntity installLog, short progressValue)
        {
            installHelper.UpdateProgressBar("PROGRESS_UPDATE_SSL_SETTINGS", progressValue, true);
            string configPath = installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile;

            if (!InstallCommon.UpdateWebConfigUsingHttps(installData, configPath))
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_SSL_FAIL"));
                installLog.ErrorsOccurred = true;
                return;
            }

            // The core worker, streaming service and tenant management configs are updated one
            // after another, and their results are not checked, so the step still logs success if
            // any of them fail.
            configPath = installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName;
            InstallCommon.UpdateWebConfigUsingHttps(installData, configPath);

            configPath = installData.InstallDirectory + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName;
            InstallCommon.UpdateWebConfigUsingHttps(installData, configPath);

            configPath = installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile;
            InstallCommon.UpdateWebConfigUsingHttps(installData, configPath);

            installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_SSL_SUCCESS"));
        }

        /// <summary>
        /// Does something only for InstallType.Complete. For any other type, no progress is shown
        /// and no message is logged.
        /// </summary>
        public void UpdateTenantAdminCoreServicesLocation(LoggingEntity installLog, short progressValue)
        {
            if (installData.InstallType == InstallType.Complete)
            {
                installHelper.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);

                if (!InstallCommon.UpdateTenantAdminCoreServicesLocation(installData))
                {
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_TENANT_ADMIN_CORE_SERVICE_LOCATION_FAIL"));
                    installLog.ErrorsOccurred = true;
                    return;
                }

                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_TENANT_ADMIN_CORE_SERVICE_LOCATION_SUCCESS"));
            }
        }

        /// <summary>
        /// Updates the external service binding in the main web.config and the core worker config.
        /// A file that does not exist is skipped without counting as an error.
        /// </summary>
        public void UpdateTSExternalServiceBinding(LoggingEntity installLog, short progressValue)
        {
            bool errorFlag = false;
            string configPath = installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile;
            if (File.Exists(configPath))
            {
                if (!InstallCommon.UpdateTSExternalServiceBinding(configPath))
                {
                    errorFlag = true;
                }
            }
            configPath = installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName;

            if (File.Exists(configPath))
            {
                if (!InstallCommon.UpdateTSExternalServiceBinding(configPath))
                {
                    errorFlag = true;
                }
            }

            // Only failure is logged. When both files succeed or are missing, no message is added.
            if (errorFlag)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_TS_EXTERNALSERVICE_CREDENTIAL_FAIL"));
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// The check and the database install use the installData parameter, not the field, while
        /// the progress text goes through the helper built from the constructor's data. A null
        /// parameter, or UpdateDatabases false, skips the step without a message.
        /// </summary>
        public void SetupTenantDatabase(ConfigurationEntity installData, LoggingEntity installLog, short progressValue)
        {
            if (installData != null && installData.UpdateDatabases)
            {
                try
                {
                    installHelper.UpdateProgressBar("PROGRESS_DATABASES_TEXT", progressValue, true);

                    DBInstaller.InstallDatabases(installData);
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "DB_INSTALL_SUCCESS"));
                }
                catch
                {
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "DB_INSTALL_FAILURE"));
                    installLog.ErrorsOccurred = true;
                }
            }
        }

        /// <summary>
        /// Sets the security mode "None" on the two Windows-user bindings named below. An exception
        /// is written in full to the Logger, and UPDATE_CONFIG_FAIL is added to the log.
        /// </summary>
        public void UpdateSecurityBindingForUpgrades(LoggingEntity installLog)
        {
            try
            {
                string[] serviceList = { "BasicHttpWindowsUserBinding_Service", "WebHttpWindowsUserBinding_Service" };
                InstallCommon.UpdateBindingServiceSecurity(installData, "None", serviceList, null);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error while updating authentication for web.config: " + ex.ToString(), LogCategory.Error);
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_CONFIG_FAIL"));
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// Writes the master-tenant and data-centre connection strings into the process's
        /// AppSettings under the two keys below. Like SetupTenantDatabase, it uses the parameter,
        /// not the field.
        /// </summary>
        public void SetDatabaseConnections(ConfigurationEntity installData)
        {
            bool isUpdate = false;
            // isUpdate is true only for the UpdateCoreDB and UpdateCoreAndTMDB actions, and the
            // same value is passed to both GetConnectionString calls.
            if (installData.InstallAction == InstallAction.UpdateCoreDB || installData.InstallAction == InstallAction.UpdateCoreAndTMDB)
            {
                isUpdate = true;
            }

            ConfigurationManager.AppSettings["MasterTenantDBConnectionString"] = AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, isUpdate);
            ConfigurationManager.AppSettings["TenantDBConnectionString"] = AgilityCommon.GetConnectionString(installData.DatabaseInformation.DataCentreDatabase, isUpdate);
        }

        /// <summary>
        /// Skipped when UpdateDatabases is false.
        /// </summary>
        public void UpdateDatacentreDatabaseWithDefaultValues()
        {
            if (installData.UpdateDatabases)
            {
                // Failures here are written only to the logger, so a missing data-centre or
                // deployment row will not be shown as an install error.
                try
                {
                    MultiTenancyDBInstaller.AddorUpdateDatacenterTable(installData);
                    // The deployment row is added only after the data-centre table step returns.
                    // If that step throws, this line is skipped and the exception goes to the
                    // Logger.
                    MultiTenancyDBInstaller.AddProductionToDeploymentTable(installData);
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("Error in UpdateDatacentreDatabaseWithDefaultValues: " + ex.ToString(), LogCategory.Error);
                }
            }
        }

        /// <summary>
        /// Saves the capture configuration whenever databases are being updated.
        /// </summary>
        public void UpdateServerDataWithCaptureConfiguration()
        {
            if (installData.UpdateDatabases)
            {
                MultiTenancyDBInstaller.SaveCaptureConfiguration(installData);
            }
        }

        /// <summary>
        /// Runs only when InactivateAllTenants is set. An exception is written only to the Logger,
        /// so nothing reaches the install log.
        /// </summary>
        public void InactivateAllTenants(string previousInstalledVersion)
        {
            if (installData.InactivateAllTenants)
            {
                try
                {
                    MultiTenancyDBInstaller.InactivateAllTenants(installData, previousInstalledVersion);
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("Error in InactivateAllTenants: " + ex.ToString(), LogCategory.Error);
                }
            }
        }

        /// <summary>
        /// Upgrades the tenant databases in a fixed order. First it writes the database server into
        /// the tenant data if that was not done before. Next it runs one MultiTenancyDBInstaller
        /// pass with its third argument false and marks PreUpgrade status. Then it applies the
        /// fixes for a legacy OPMT version, runs a second pass with that argument true, and marks
        /// PostUpgrade status. Any exception becomes DB_UPGRADATION_ERROR in the log.
        /// </summary>
        public void UpgradeTenantDatabases(LoggingEntity upgradeLog, short progressValue)
        {
            // Validates upgradeLog before anything else, because both the failure path and the
            // catch block write to it.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("upgradeLog", upgradeLog);
            if (installData.UpdateDatabases)
            {
                try
                {
                    // The server write runs only while the tenants are not yet marked as updated
                    // with the database server, and only when both the master-tenant and the
                    // data-centre connection strings are non-empty.
                    if (!installData.DoesTenantsUpdatedWithDBServer && !string.IsNullOrEmpty(installData.MasterTenantDatabaseConnectionString))
                    {
                        string dataCentreConnectionString = AgilityCommon.GetConnectionString(installData.DatabaseInformation.DataCentreDatabase, false);
                        if (!string.IsNullOrEmpty(dataCentreConnectionString))
                        {
                            DBHelper.UpdateTenantDataWithDBServer(installData.MasterTenantDatabaseConnectionString, dataCentreConnectionString);
                        }
                    }

                    string ucmaConnectionString = string.Empty;
                    string dataCentreConnection = string.Empty;
                    string masterTenantConnection = string.Empty;
                    installHelper.UpdateProgressBar("PROGRESS_DATABASES_TEXT", progressValue, true);
                    WindowsManager winMgr = new WindowsManager(installData);

                    bool isLegacyOPMT = InstallManager.ISLegacyOPMT(installData.InstalledProductVersion);

                    // When the install is both multi-tenancy and tenant management, the later
                    // assignment wins. ucmaConnectionString then holds the master-tenant string,
                    // and that string alone is checked for a user connection.
                    if (installData.IsMultiTenancy)
                    {
                        dataCentreConnection = AgilityCommon.GetConnectionString(installData.DatabaseInformation.DataCentreDatabase, false);
                        ucmaConnectionString = dataCentreConnection;
                    }
                    if (installData.IsTenantManagementInstall)
                    {
                        masterTenantConnection = AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, false);
                        ucmaConnectionString = masterTenantConnection;
                    }
                    // If no connection exists for that string, neither upgrade pass runs and the
                    // step logs DB_UPGRADATION_ERROR.
                    if (DBHelper.IsConnectionExistsForUser(ucmaConnectionString))
                    {
                        MultiTenancyDBInstaller.UpgradeTenantDatabases(installData, winMgr.GetDisplayVersion(), false, false);
                        // The last argument of UpdateUpgradeStatus and
                        // UpdateTenantAdditionalEnvironments is true for the data-centre database
                        // and false for the master-tenant database.
                        if (installData.IsMultiTenancy)
                        {
                            MultiTenancyDBInstaller.UpdateUpgradeStatus(dataCentreConnection, UpgradeScriptOption.PreUpgrade, true);
                            // The legacy check was computed once from InstalledProductVersion
                            // before the branch, so both databases use the same answer.
                            if (isLegacyOPMT)
                            {
                                DBUtility.UpdateTenantAdditionalEnvironments(dataCentreConnection, true);
                            }
                        }

                        if (installData.IsTenantManagementInstall)
                        {
                            MultiTenancyDBInstaller.UpdateUpgradeStatus(masterTenantConnection, UpgradeScriptOption.PreUpgrade, false);
                            if (isLegacyOPMT)
                            {
                                DBUtility.UpdateTenantAdditionalEnvironments(masterTenantConnection, false);
                                // Only the master-tenant database also gets its data-centre
                                // entries updated on a legacy upgrade.
                                DBUtility.UpdateDataCenterInMasterTenants(masterTenantConnection);
                            }
                        }

                        // The second pass runs after both PreUpgrade marks and the legacy fixes.
                        // Moving it earlier would run it before those changes are in place.
                        MultiTenancyDBInstaller.UpgradeTenantDatabases(installData, winMgr.GetDisplayVersion(), true, false);

                        if (installData.IsMultiTenancy)
                        {
                            MultiTenancyDBInstaller.UpdateUpgradeStatus(dataCentreConnection, UpgradeScriptOption.PostUpgrade, true);
                        }

                        if (installData.IsTenantManagementInstall)
                        {
                            MultiTenancyDBInstaller.UpdateUpgradeStatus(masterTenantConnection, UpgradeScriptOption.PostUpgrade, false);
                        }

                        upgradeLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "DB_UPGRADATION_SUCCESS"));
                    }
                    else
                    {
                        upgradeLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "DB_UPGRADATION_ERROR"));
                        upgradeLog.ErrorsOccurred = true;
                    }
                }
                catch
                {
                    upgradeLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "DB_UPGRADATION_ERROR"));
                    upgradeLog.ErrorsOccurred = true;
                }
            }
        }

        /// <summary>
        /// Rewrites the tenant connection strings only when this install uses Windows
        /// authentication for the database and the previous one did not. Any other combination
        /// leaves them as they are.
        /// </summary>
        public void UpgradeTenantWinAuthConnectionStrings()
        {
            if (installData.UpdateDatabases)
            {
                if (installData.IsDatabaseWindowsAuthentication == true && installData.PreviousIsDatabaseWindowsAuthentication == false)
                {
                    MultiTenancyDBInstaller.UpgradeTenantConnectionStringsForWindowsDatabases(installData);
                }
            }
        }

        /// <summary>
        /// Runs only when IsLiveAndAdditionalHostNamesSame is set. Exceptions are written only to
        /// the Logger.
        /// </summary>
        public void UpdateAdditionalHostNameInMasterTenants()
        {
            try
            {
                if (installData.IsLiveAndAdditionalHostNamesSame)
                {
                    MultiTenancyDBInstaller.UpdateAdditionalHostNameInMasterTenants(installData);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error in UpdateAdditionalHostNameInMasterTenants: " + ex.ToString(), LogCategory.Error);
            }
        }

        /// <summary>
        /// Resets tenant user passwords to the default only for tenant management installs that
        /// update databases. That happens when the installed OPMT has no database version table, or
        /// when the installed version compares equal to one with Major 7 and Minor 2.
        /// </summary>
        public void UpgradeTenantUserPasswords()
        {
            if (installData.UpdateDatabases && installData.IsTenantManagementInstall)
            {
                bool updateUserPasswords = false;
                if (!installData.DoesDBVersionTableExistForInstalledOPMT)
                {
                    updateUserPasswords = true;
                }
                else
                {
                    ProductVersionInfo installedVersion = InstallCommon.GetInstalledProductVersionInfo(installData.InstalledProductVersion);
                    // Only Major and Minor are set, so the other parts of this version keep their
                    // defaults for the Equal comparison.
                    ProductVersionInfo productVersion = new ProductVersionInfo() { Major = 7, Minor = 2 };
                    updateUserPasswords = installedVersion.Compare(productVersion) == ProductVersionComparisonResult.Equal;
                }

                if (updateUserPasswords)
                {
                    //Update user passwords
                    MultiTenancyDBInstaller.UpdateTenantUserPasswordsWithDefaultPassword(installData);
                }
            }
        }

        /// <summary>
        /// Runs the AES upgrade only when the installed version string is non-empty and compares
        /// equal to 7.6.0.0. Any other version, or a null parse result, skips it. Master tenants
        /// are upgraded for tenant management installs and data centres for multi-tenancy installs,
        /// and both run when both flags are set.
        /// </summary>
        public void UpgradeToAesEncryption()
        {
            if (installData.UpdateDatabases && !string.IsNullOrEmpty(installData.InstalledProductVersion))
            {
                ProductVersionInfo versionInfo = DBHelper.GetProductVersionInfo(installData.InstalledProductVersion);
                ProductVersionInfo newVersionInfo = new ProductVersionInfo(7, 6, 0, 0);
                if (versionInfo != null && versionInfo.Compare(newVersionInfo) == ProductVersionComparisonResult.Equal)
                {
                    if (installData.IsTenantManagementInstall)
                    {
                        new UpgradeDatabase().UpgradeMasterTenants();
                    }
                    if (installData.IsMultiTenancy)
                    {
                        MultiTenancyDBInstaller.UpgradeDatacenters();
                    }
                }
            }
        }

        /// <summary>
        /// Shows progress only when updateProgress is true, then removes the web applications. For
        /// Uninstall, the application pool is kept (deleteAppPool false). Every other action also
        /// deletes it. Any exception becomes UNINSTALL_APP_FAIL.
        /// </summary>
        public void RemoveWebApplications(LoggingEntity installLog, short progressValue, AgilityConstants.InstallAction mode, bool updateProgress)
        {
            installHelper.UpdateProgressBar("PROGRESS_UNINSTALL_WEBAPP_TEXT", progressValue, updateProgress);
            try
            {
                if (mode == AgilityConstants.InstallAction.Uninstall)
                {
                    RemoveWebApps(false);
                }
                else
                {
                    RemoveWebApps(true);
                }

                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UNINSTALL_APP_SUCCESS"));
            }
            catch
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UNINSTALL_APP_FAIL"));
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// Writes the host name, deployment type and deployment name into each config file that
        /// exists. The main web.config is written without an existence check, and the results of
        /// all these writes are not checked.
        /// </summary>
        public void UpdateConfigsInfo(LoggingEntity installLog)
        {
            // Both values are worked out once from the install data, so every file gets the same
            // pair.
            string deploymentType = InstallCommon.SetDeploymentType(installData);
            string deploymentName = InstallCommon.SetDeploymentTypeName(installData);

            UpdateHostInfo(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, installLog);

            InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, "DeploymentType", deploymentType);
            InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, "DeploymentName", deploymentName);
            if (File.Exists(installData.InstallDirectory + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName))
            {
                UpdateHostInfo(installData.InstallDirectory + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName, installLog);
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName, "DeploymentType", deploymentType);
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName, "DeploymentName", deploymentName);
            }
            // This checks the core worker folder for a file with the streaming service config
            // name, which is a different path from the streaming folder checked above.
            if (File.Exists(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName))
            {
                UpdateHostInfo(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName, installLog);
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName, "DeploymentType", deploymentType);
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName, "DeploymentName", deploymentName);
            }
            if (File.Exists(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName))
            {
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName, "DeploymentType", deploymentType);
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName, "DeploymentName", deploymentName);
            }
        }

        /// <summary>
        /// Restores a service dependency, reinstalls the performance counters and, if asked, starts
        /// the services. When installLog is null, counter failures go only to the Logger.
        /// </summary>
        public void RestartServices(short progressValue, LoggingEntity installLog = null)
        {
            ServiceManager serviceManager = new ServiceManager(installData);

            // The dependency is re-added only on Uninstall and only when the install type is
            // neither Complete nor MultiTenancyComplete.
            if (installData.InstallAction == InstallAction.Uninstall && installData.InstallType != InstallType.Complete && installData.InstallType != InstallType.MultiTenancyComplete)
            {
                //Re-add the dependendency removed during IS uninstall.
                serviceManager.AddCoreWorkerServiceDependency(Constants.CoreWorkerServiceName);
            }

            //uninstall and install Performance Counters
            try
            {
                // Uninstalling and installing the counters are wrapped separately, so a failed
                // uninstall still lets the install run.
                PerformanceCounters.UninstallPerformanceCounters(PerformanceCounters.PerformanceCounterInstallTypes.CaptureAndMobilityService);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error while uninstalling performance counters : " + ex.ToString(), LogCategory.Error);
                if (installLog != null)
                {
                    installLog.Messages.Add(installHelper.GetMessage("UNINSTALL_PERFORMANCE COUNTER_FAILURE"));
                    installLog.ErrorsOccurred = true;
                }
            }
            try
            {
                InstallCommon.InstallPerformanceCounter(true, installData.IsIntegrationServer);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error while installing performance counters : " + ex.ToString(), LogCategory.Error);
                if (installLog != null)
                {
                    installLog.Messages.Add(installHelper.GetMessage("INSTALL_PERFORMANCE COUNTER_FAILURE"));
                    installLog.ErrorsOccurred = true;
                }
            }

            // restart the Services
            if (installData.StartServices)
            {
                installHelper.UpdateProgressBar("PROGRESS_RESTART_SERVICES", progressValue, true);
                serviceManager.StartService(Constants.StreamingServiceName);
                // The streaming service always starts when StartServices is set. The core worker,
                // license and reporting services start only when the install type is not Complete.
                if (installData.InstallType != InstallType.Complete)
                {
                    serviceManager.StartService(Constants.CoreWorkerServiceName);
                    serviceManager.StartService(Constants.LicenseServiceProcessName);
                    serviceManager.StartService(Constants.ReportingServiceName);
                }
            }
        }

        /// <summary>
        /// Stops the seven services and then blocks until each of the five named processes is no
        /// longer reported as running, checking one process at a time.
        /// </summary>
        public void StopServices()
        {
            ServiceManager serviceManager = new ServiceManager(installData);
            serviceManager.StopService(Constants.CoreWorkerServiceName);
            serviceManager.StopService(Constants.StreamingServiceName);
            serviceManager.StopService(Constants.LicenseServiceProcessName);
            serviceManager.StopService(Constants.GaltarixTransformationServerServiceName);
            serviceManager.StopService(Constants.TransformationServerServiceName);
            serviceManager.StopService(Constants.ReportingServiceName);
            serviceManager.StopService(Constants.ReportingGaltarixServiceName);

            CheckForRunningProcesses(Constants.StreamingServiceProcessName, 1000);
            CheckForRunningProcesses(Constants.WorkerServiceProcessName, 1000);
            CheckForRunningProcesses(Constants.LicenseServiceProcessName, 1000);
            CheckForRunningProcesses(Constants.CPUServerProcessName, 1000);
            CheckForRunningProcesses(Constants.ReportingServiceProcessName, 1000);
        }

        /// <summary>
        /// Returns false only when the main web.config cannot be switched to anonymous access. The
        /// other files are edited only after that succeeds, and their results do not affect the
        /// return value.
        /// </summary>
        private bool UpdateConfigtoAnonymous(LoggingEntity installLog, short progressValue)
        {
            bool anonymousFlag = true;

            installHelper.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);

            if (!InstallCommon.UpdateWebConfigForAnonymous(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile))
            {
                anonymousFlag = false;
            }
            else
            {
                InstallCommon.UpdateWebConfigForAnonymous(installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile);
                // The core worker and streaming service configs are left alone for a Complete
                // install.
                if (installData.InstallType != InstallType.Complete)
                {
                    InstallCommon.UpdateWebConfigForAnonymous(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName);
                    InstallCommon.UpdateWebConfigForAnonymous(installData.InstallDirectory + Constants.StreamingServiceFolder + Constants.StreamingServiceConfigFileName);
                }
            }

            return anonymousFlag;
        }

        /// <summary>
        /// Writes only the host part of the domain name into the TaldeRoHostName app setting. For
        /// example, "server01:8443" is split at ':' into "server01", and a name with no port is
        /// used as it is.
        /// </summary>
        public bool UpdateHostInfo(string configPath, LoggingEntity installLog)
        {
            bool updateFlag = true;
            string fqdn = AgilityCommon.GetFullyQualifiedDomainNameWithPort(installData);
            string hostname = fqdn.Split(':')[0];
            if (!InstallCommon.UpdateAppSettings(configPath, Constants.TaldeRoHostName, hostname))
            {
                updateFlag = false;
            }

            return updateFlag;
        }

        /// <summary>
        /// The main web application is always removed. The tenant management application is removed
        /// only when it does not sit alongside the TaldeRo application.
        /// </summary>
        private void RemoveWebApps(bool deleteAppPool)
        {
            WebManager webMgr = new WebManager(installData);
            webMgr.UninstallServerApplication(Constants.WebShareAliasName, Constants.ApplicationPoolName, deleteAppPool);

            ////if Tenant Management is co-located with TaldeRo application, donot delete web site
            if (!installData.DoesTMSAndOPMTExist)
            {
                // The tenant management alias is removed once under the shared application pool
                // name and once under its own pool name.
                webMgr.UninstallServerApplication(Constants.TenantManagementWebShareAliasName, Constants.ApplicationPoolName, deleteAppPool);
                webMgr.UninstallServerApplication(Constants.TenantManagementWebShareAliasName, AgilityConstants.TenantManagementApplicationPoolName, deleteAppPool);
            }
        }

        /// <summary>
        /// Polls every sleepValue milliseconds and returns only once WindowsManager no longer
        /// reports the process as running. If the process is already gone, it returns at once
        /// without sleeping.
        /// </summary>
        private void CheckForRunningProcesses(string serviceName, int sleepValue)
        {
            while (WindowsManager.CheckForRunningProcess(serviceName))
            {
                DalsaTix.Common.Threading.Thread.Sleep(sleepValue);
            }
        }
    }

    /// <summary>
    /// The steps of an install that write to the server data through the multi-tenancy database
    /// installer.
    /// </summary>
    public partial class InstallHelper
    {
        /// <summary>
        /// Saves the capture data storage chosen in the wizard (file system, Azure Blob or
        /// Amazon S3) in the server data of the new databases.
        /// </summary>
        public void UpdateServerDataWithCaptureConfiguration()
        {
            // Skips the save when no capture configuration was chosen, as well as when databases
            // are not being updated.
            if (this.installData.UpdateDatabases && this.installData.CaptureConfiguration != null)
            {
                MultiTenancyDBInstaller.SaveCaptureConfiguration(this.installData);
            }
        }
    }
}
