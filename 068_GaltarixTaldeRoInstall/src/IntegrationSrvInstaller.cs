/*
 * Runs the setup modes of an integration server install: full install, client install, version
 * upgrade, hotfix apply and rollback, repair and uninstall, plus silent command-line versions of
 * several of them. Each mode is a fixed sequence of calls into three helpers that are built from
 * the same configuration. Within each sequence the order matters: the application pool and
 * services are stopped before files change and are started again afterwards. The config helper
 * keeps state between calls, so a config list is built, loaded into memory, and saved back only
 * after the new files are copied. Each silent entry point builds its own configuration, creates a
 * new installer from it, runs the matching mode, writes the collected messages under a fixed log
 * file name, and exits with code 2 when an exception reaches its handler.
 */
using System;
using System.Web;
using Galtarix.TaldeRo.Install;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.DataModel;
using Galtarix.TaldeRo.Install.HelperClasses;
using System.Windows.Forms;
using System.IO;
using DalsaTix.Common.Logging;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Net.NetworkInformation;
using System.ServiceModel.Security;
using Agility.Install.PrerequisiteManager;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using DalsaTix.Common.Security;
using DalsaTix.Common.Threading;
using DalsaTix.Common;
using Agility.Common.Validation;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The silent methods below create a fresh instance for each configuration they build and call
    /// one mode method on it. SetAction and SetProgress use InvokingPanel without a null check, so
    /// the panel must be assigned before either is called.
    /// </summary>
    public class IntegrationSrvInstaller : IInstaller
    {
        #region Private Members
        /// <summary>
        /// Receives this installer as well as the configuration, and performs most of the steps in
        /// every mode.
        /// </summary>
        private InstallHelper installHelper;
        private MultiTenancyInstallHelper multiTenancyInstallHelper;
        private IntegrationServerHelper integrationServerHelper;
        /// <summary>
        /// Unlike the other helpers it takes no configuration. Its construct, load and save calls
        /// pass no shared argument, so within one operation they must run in that order for the
        /// saved configs to match the loaded ones.
        /// </summary>
        private ConfigHelper configHelper;
        #endregion Private Members         

        #region Constructors

        /// <summary>
        /// All three helpers get the same installData reference. In the silent paths, the mode
        /// methods later receive that same object as their parameter.
        /// </summary>
        public IntegrationSrvInstaller(ConfigurationEntity installData)
        {
            this.installHelper = new InstallHelper(installData, this);
            this.multiTenancyInstallHelper = new MultiTenancyInstallHelper(installData, this);
            this.integrationServerHelper = new IntegrationServerHelper(installData, this);
            configHelper = new ConfigHelper();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Instance of panel that invokes the installer
        /// </summary>
        private ProgressPanel invokingPanel;
        /// <summary>
        /// Stays null until assigned. SetAction and SetProgress then throw a NullReferenceException
        /// if called.
        /// </summary>
        public ProgressPanel InvokingPanel
        {
            get { return invokingPanel; }
            set { invokingPanel = value; }
        }

        /// <summary>
        /// Has the same effect as the InvokingPanel setter.
        /// </summary>
        public void SetInvokingPanel(ProgressPanel invokePanel)
        {
            invokingPanel = invokePanel;
        }

        /// <summary>
        /// Forwards the text unchanged to the panel that started the installer.
        /// </summary>
        public void SetAction(string actionText)
        {
            invokingPanel.SetActionText(actionText);
        }

        /// <summary>
        /// Only the text is forwarded. The panel's second argument is null on every call from here.
        /// </summary>
        public void SetProgress(string progressText)
        {
            invokingPanel.SetProgressText(progressText, null);
        }

        /// <summary>
        /// Application.Exit only asks the message loops to close and then returns. The caller's
        /// remaining code still runs after the user dismisses the modal box.
        /// </summary>
        public void AbortInstallation(string fatalErrorMessage)
        {
            // The box title is looked up by resource key, so it follows the localized resource
            // file.
            MessageBox.Show(fatalErrorMessage, ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_ERROR"));
            Application.Exit();
        }

        /// <summary>
        /// Client-only sequence: files, web application, service location, folders, SSL, config
        /// files and default app settings, then the streaming Windows service. The product is
        /// registered last, so registration happens only after every earlier step has returned. The
        /// integer arguments rise with call order from 20 to 95, followed by the final progress
        /// value of 100.
        /// </summary>
        public void ClientInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            //Copy Binaries
            installHelper.CopyAgilityFiles(installLog, 20);
            //Create Agility Web Application in IIS
            installHelper.CreateWebApplication(installLog, 35);
            //Update Core Service Location
            installHelper.UpdateCoreServiceLocation(installLog, 40);
            //Update Root Folders Config
            installHelper.UpdateRootFoldersLocation(installLog, 50);
            //Update SSL Settings if ssl Enabled
            installHelper.UpdateSSLSettings(installLog, 55);
            //Update Config Files
            integrationServerHelper.UpdateConfigFiles(installLog, 60);
            //Update Default AppSettings values
            installHelper.UpdateAppSettingValuesForCleanInstall();
            //Install Core Windows Streaming Service
            installHelper.InstallService(installLog, Constants.StreamingService, Constants.StreamingServiceName);
            //register product in windows
            installHelper.RegisterProduct(installLog, 95);
            //Update Progress Bar
            installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }
        /// <summary>
        /// Installs Integration Server and configures its web application, connectors and services
        /// </summary>
        /// <param name="installData"></param>
        /// <param name="installLog"></param>
        public void Install(ConfigurationEntity installData, LoggingEntity installLog)
        {
            //Copy Files for Legacy Install
            installHelper.CopyAgilityFiles(installLog, 15);
            //Database already updated in client install
            installData.UpdateDatabases = false;
            //Update Configuration Files
            integrationServerHelper.UpdateConfigFiles(installLog, 20);
            //Setup SSL Settings
            installHelper.UpdateSSLSettings(installLog, 50);
            //Update Export Host Config File
            installHelper.UpdateExportHostConfigFile(installLog);
            //Update application paths
            installHelper.UpdateRootFoldersLocation(installLog, 50);
            //Create Agility website & configure it
            installHelper.CreateWebApplication(installLog, 55);
            //Invoke dummy service which will initialize appdomain and create web appdomain factory at startup
            installHelper.InvokeDummyServiceCall();
            //Register Scripting Engine dll to gac
            installHelper.RegisterScritptingEngineDllToGac(installLog, 65);
            //Install transformation designer
            installHelper.SetupTransformationDesigner(installLog, 75);
            //Setup Import Connectors
            installHelper.SetupImportConnectors(installLog, 85);
            //Update reg asc sc configuration
            integrationServerHelper.UpdateRegAscScConfig(installData);
            //Update Default AppSettings values
            installHelper.UpdateAppSettingValuesForCleanInstall();
            //Update CoreLocationUrl for ISStreaming
            installHelper.UpdateCoreLocationForISStreaming();
            //Setup Export Connectors
            installHelper.SetupExportConnectors(installLog, 90);
            //Invoke dummy service which will initialize appdomain and create web appdomain factory for logininfo
            installHelper.InvokeDummyServiceCall();
            //Install services
            installHelper.InstallServices(installLog, 90);
            //update services name
            installHelper.UpdateServicesName();
            //Automatically stop services started like reporting service, agility service, supervisorCore service
            installHelper.AutomaticStopServices(92);
            //Set subfolder applications
            installHelper.SetAppFolders();
            //Register with app/remove programsw
            installHelper.RegisterProduct(installLog, 95);
            //Update Progress Bar
            installHelper.UpdateProgressBar(ResourceHelper.GetText(Constants.ResourceFileName, "COMPLETE_INSTALL_TEXT"), 100, true);
        }
        /// <summary>
        /// Upgrades the existing integration server installation.
        /// </summary>
        public void UpgradeTaldeRo(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // This separate log collects the messages from loading the old configs. It survives
            // the uninstall below because installLog is cleared and then refilled from it.
            LoggingEntity loggingEntity = new LoggingEntity();
            //Integration Server Upgrade
            installHelper.UpdateProgressBar(ResourceHelper.GetText(Constants.ResourceFileName, "UPGRADE_TALDERO"), 10, true);
            // Read before anything is removed, while the previous version is still recorded. It is
            // passed to the exporter copy, the config save and the legacy settings update below.
            string previousInstallVersion = InstallCommon.GetPreviousProductVersion();
            // Runs before the uninstall, while the previous version's files are still in place.
            installHelper.CopyExportConnectorExeAndConfigFileToCoreWorker(previousInstallVersion);
            // Builds the list of config files to keep, relative to the install directory. It must
            // come before the load call that reads them.
            configHelper.ConstructIntegrationServerConfigsList(installData.InstallDirectory);
            // The existing configs are captured in memory now, before Uninstall deletes the
            // installed files. Loading after the uninstall would leave nothing to preserve.
            configHelper.LoadConfigsToInMemoryAsDOM(loggingEntity);
            // Runs with the configuration's current InstallAction. When that is VERSIONUPGRADE,
            // Uninstall only stops services instead of removing them, keeps the legacy wrappers,
            // and passes false as the progress retry flag.
            Uninstall(installData, installLog, installData.InstallAction);
            // Discards the messages written during Uninstall.
            installLog.Messages.Clear();
            // Only the messages gathered while loading configs are kept, so the upgrade log starts
            // from the config capture.
            installLog.Messages.AddRange(loggingEntity.Messages);
            //Copy Agility Files
            installHelper.CopyAgilityFiles(installLog, 15);

            // Writes the captured settings back over the files copied just above. Doing the copy
            // after the save would overwrite the restored values.
            configHelper.SaveConfigstoDiskfromMemory(installLog, previousInstallVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
            multiTenancyInstallHelper.UpdateSecurityBindingForUpgrades(installLog);

            //Create Agility Webapplication or Update
            installHelper.CreateWebApplication(installLog, 30);
            //Update BaseAddress from streaming service config
            InstallCommon.UpdateConfigBaseAddresses(installData, installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName);
            // create and update useHostPrefixForCookies config value
            installHelper.UpdateUseHostPrefixForCookiesConfigValue(true);
            // Client installs skip the designer, connectors, legacy settings, app folders and
            // service stop steps. Both kinds still get the help URL update, service restart,
            // streaming service, service renaming and registration below.
            if (installData.InstallType != Constants.InstallType.CLIENT)
            {
                // Cleared before the connector steps, matching the full install path, which also
                // clears it before touching configs.
                installData.UpdateDatabases = false;
                installHelper.SetupTransformationDesigner(installLog, 45);
                //Setup Import Connectors
                installHelper.SetupImportConnectors(installLog, 55);
                //Setup Export Connectors
                installHelper.SetupExportConnectors(installLog, 65);
                //Update reg asc sc configuration
                integrationServerHelper.UpdateRegAscScConfigForLegacyUpgrades(previousInstallVersion);
                ////Set subfolder applications
                installHelper.SetAppFolders();
                //update services
                installHelper.UpdateServicesName();
                //Stop services started for exporting and importing
                installHelper.StopServicesForReportingAndImport();
                //Update export host config
                installHelper.UpdateExportHostConfigFile(installLog);

            }
            //Update online help URL
            UpdateOnlineHelpUrl(installData.InstallDirectory);
            //Restart services
            installHelper.RestartServices(70, null);
            //Install Streaming Service
            installHelper.InstallStreamingService(installLog);
            //update services
            installHelper.UpdateServicesName();
            //append install entry to registry
            installHelper.RegisterProduct(installLog, 95);
            //Update Progress Bar
            installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        public void UpgradeDbOnlyInstall(ConfigurationEntity installData, LoggingEntity installLog)
        { }

        /// <summary>
        /// Applies a hotfix. All work is gated on a successful backup, and both outcomes end with
        /// the pool and services running again and the progress bar at 100.
        /// </summary>
        public void HotFixInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // A null configuration throws here, before the pool or any service is stopped.
            ArgumentValidator.ValidateForNotNull("installData", installData);
            //Update Progress Bar
            installHelper.UpdateProgressBar("APPLY_PATCH", 5, true);

            // Taken before the patch copies any file, so it records the version being patched.
            // That version is then passed to the config save.
            string previousInstallVersion = InstallCommon.GetCurrentProductVersion();

            // Stop Application Pool
            InstallCommon.StopPool(true);
            // Stop services
            installHelper.StopServices();
            // give time for services to stop
            Thread.Sleep(5000);

            //update progress bar
            installHelper.UpdateProgressBar("CREATING_BACKUP", 10, true);

            // Created with the full patch install type. Its backup result decides which branch
            // runs.
            var patchInstaller = installHelper.CreateInstallerBasedOnInstallType(ProductInfo.FullPatchInstall);

            // If the backup fails, no files or configs are touched. An error message is logged,
            // the pool and services are started again, and the progress bar still reaches 100.
            bool IsBackUpComplete = patchInstaller.CreateBackup();
            // after backup has been completed, move patch files and update config files
            if (IsBackUpComplete)
            {
                // Built only after the backup succeeded, so a failed backup never touches the
                // configs.
                configHelper.ConstructPatchConfigsList(installData.InstallDirectory);
                // Settings are loaded before the copy and saved after it, so the current values
                // are written over the patched files.
                configHelper.LoadConfigsToInMemoryAsDOM(installLog);
                //Copy Agility Files
                installHelper.CopyAgilityFiles(installLog, 15);

                // Runs after the file copy for the same reason as in the upgrade path: a copy done
                // later would undo the restored settings.
                configHelper.SaveConfigstoDiskfromMemory(installLog, previousInstallVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                //Update exporthost.exe config file
                installHelper.UpdateExportHostConfigFile(installLog);
                // A client install gets only the files, the configs and the exporter host config.
                // Both kinds then start the pool and register the patch.
                if (installData.InstallType != Constants.InstallType.CLIENT)
                {
                    // Cleared before the import connector step, as in the other modes that set up
                    // connectors.
                    installData.UpdateDatabases = false;
                    //Setup Import Connectors
                    installHelper.SetupHotfixImportConnectors(installLog, 63);
                    ////Set subfolder applications
                    installHelper.SetAppFolders();
                    //update services
                    installHelper.UpdateServicesName();
                    //Restart services
                    installHelper.RestartServices(70, null);
                    //Stop services started for exporting and importing
                    installHelper.StopServicesForReportingAndImport();
                }
                // Start Application Pool
                InstallCommon.StartPool(true);
                //Update patch configuration to registry
                installHelper.RegisterPatchWithWindows(installLog);
            }
            else
            {
                // Only a message is added here; ErrorsOccurred is left unchanged.
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_INSTALL"));
                // Returns the machine to its state before the attempt: the pool is started and the
                // services are restarted, and nothing else is changed.
                InstallCommon.StartPool(true);
                //Restart services
                installHelper.RestartServices(70, null);
            }
            //Update Progress Bar
            installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        /// <summary>
        /// This function uninstalls Integration Server on a machine
        /// </summary>
        /// <param name="installData">Install configuration</param>
        /// <param name="installLog">To store error/info/warning messages </param>
        public void Uninstall(ConfigurationEntity installData, LoggingEntity installLog, AgilityConstants.InstallAction mode)
        {
            // True for every mode except a version upgrade. Example: SilentUnInstall passes
            // UNINSTALL, which gives true; UpgradeTaldeRo passes VERSIONUPGRADE when that is its
            // action, which gives false. The flag is passed to every progress update and to most
            // removal helpers below.
            bool retryMessage = (mode != Constants.InstallAction.VERSIONUPGRADE);

            //Update Progress Bar
            installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT",
                0, retryMessage);
            // The pool stays stopped only while services are stopped or removed. It is started
            // again before the remaining components are uninstalled.
            InstallCommon.StopPool(true);
            //Update Progress Bar
            installHelper.UpdateProgressBar("PROGRESS_UNINSTALL_CORE_TEXT",
                10, retryMessage);
            // An upgrade only stops the services and leaves them installed; every other mode
            // uninstalls them.
            if (mode == Constants.InstallAction.VERSIONUPGRADE)
                installHelper.StopServices();
            else
                installHelper.UnInstallServices(installLog);

            string path = string.Empty;
            // The transformation server is stopped and waited on only when the check reports the
            // CPU server as installed.
            if (InstallCommon.IsCPUServerInstalled(ref path))
            {
                ServiceManager serviceManager = new ServiceManager(installData);
                serviceManager.StopService(Constants.TransformationServerServiceName);
                // Polls once a second and continues only when no process with that name is
                // reported. The later removal steps therefore never run while that process is
                // alive.
                while (WindowsManager.CheckForRunningProcess(Constants.TransformationServerServiceName))
                {
                    Thread.Sleep(1000);
                }
            }

            //Update Progress Bar
            installHelper.UpdateProgressBar("PROGRESS_IISSTART_TEXT",
                20, retryMessage);
            // Started again after the services are down, before the component removals that
            // follow.
            InstallCommon.StartPool(true);


            // Legacy wrappers are left in place during a version upgrade.
            if (mode != Constants.InstallAction.VERSIONUPGRADE)
            {
                installHelper.RemoveLegacyWrappers(retryMessage);
            }
            //Uninstall CPU Server
            installHelper.UninstallCPUServer(installLog, mode, retryMessage);
            //Uninstall License Server
            installHelper.UninstallLicenseServer(installLog, retryMessage);
            //Uninstall import connector and wrapper service
            installHelper.UninstallImportConnectors(installLog, mode, retryMessage);
            //Uninstall registry entries
            installHelper.UnRegisterProductFromWindows(installLog, mode);
            //Remove Website
            installHelper.RemoveWebApplication(installLog, mode, retryMessage);
            //Delete Agility Files
            installHelper.DeleteAgilityFiles(installLog, retryMessage);
            //Update Progress Bar
            installHelper.UpdateProgressBar("FINISH_TEXT", 100, retryMessage);
        }
        /// <summary>
        /// This function does Service Pack Uninstall of Integration Server
        /// </summary>
        /// <param name="installData">Install configuration</param>
        /// <param name="installLog">To store error/info/warning messages </param>
        public void PatchUnInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            //Update Progress Bar
            installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT",
                10, true);
            //Stop IIS
            InstallCommon.StopPool(true);
            //Update Progress Bar
            installHelper.UpdateProgressBar("PROGRESS_SERVICESSTOP_TEXT",
                25, true);
            //Stop services
            installHelper.StopServices();
            //give time for services to stop
            Thread.Sleep(2000);

            //update progress bar
            installHelper.UpdateProgressBar("RESTORING_PREVIOUSVERSION",
                55, true);


            // Created with no install type argument, unlike the hotfix apply path, which passes
            // the full patch type.
            var patchInstaller = installHelper.CreateInstallerBasedOnInstallType();

            // The restore result alone decides which message is logged and whether the patch
            // registry entry is removed.
            bool IsPatchUnInstallComplete = patchInstaller.RestoreBackup();
            // The patch registry entry is removed only after a successful restore, so a failed
            // rollback leaves the patch recorded.
            if (IsPatchUnInstallComplete)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "PATCH_ROLLBACK_SUCCESS"));
                installHelper.UpdateProgressBar("REMOVING_PATCH_REG",
        75, true);
                patchInstaller.RemovePatchInstallTypeRegistryEntry(installLog);
            }
            else
            {
                // Only a message is added on failure; the pool and services are still started
                // below.
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_UNINSTALL"));
            }

            // Runs whether or not the restore succeeded.
            InstallCommon.StartPool(true);
            //Restart services
            installHelper.RestartServices(90, null);

            //Update Progress Bar
            installHelper.UpdateProgressBar("FINISH_TEXT", 100, true);
        }

        /// <summary>
        /// Repair installation of Integration Server
        /// </summary>
        /// <param name="installData">Install configuration</param>
        /// <param name="installLog">To store error/info/warning messages </param>
        public void RepairInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Ensure parameters are valid
            ArgumentValidator.ValidateForNotNull("installData", installData);

            //Update Progress Bar
            installHelper.UpdateProgressBar("REPAIR_KTA",
                10, true);

            // Get the current version
            string previousInstallVersion = InstallCommon.GetCurrentProductVersion();

            // The pool is stopped before files are repaired and started again before the
            // non-client steps. This differs from the hotfix path, which starts it after its
            // service steps.
            InstallCommon.StopPool(true);

            // A non-client install stops its services through the helper. A client install stops
            // just the streaming service by name, then polls every 1000 ms until that process is
            // gone.
            if (installData.InstallType != Constants.InstallType.CLIENT)
                installHelper.StopServices();
            else
            {
                ServiceManager serviceManager = new ServiceManager(installData);
                serviceManager.StopService(Constants.StreamingServiceName);
                CheckForRunningProcesses(Constants.StreamingServiceProcessName, 1000);
            }
            // Configs are captured before files are repaired and saved after the config and SSL
            // updates, so the repair keeps the existing settings over the restored files.
            configHelper.ConstructPatchConfigsList(installData.InstallDirectory);
            configHelper.LoadConfigsToInMemoryAsDOM(installLog);
            // Must run between the load and the save above, so the save lands on the repaired
            // files.
            installHelper.RepairAgilityFiles(installLog);
            //Update configuration files
            integrationServerHelper.UpdateConfigFiles(installLog, 20);
            //Update SSL Settings
            installHelper.UpdateSSLSettings(installLog, 20);

            //Update appSettings
            configHelper.SaveConfigstoDiskfromMemory(installLog, previousInstallVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
            //Update Root folders location
            installHelper.UpdateRootFoldersLocation(installLog, 25);
            InstallCommon.StartPool(true);

            // Legacy settings, export connectors and app folders are reapplied only for non-client
            // installs.
            if (installData.InstallType != Constants.InstallType.CLIENT)
            {
                //Update reg asc sc configuration
                integrationServerHelper.UpdateRegAscScConfig(installData);
                //Setup Export Connectors
                installHelper.SetupExportConnectors(installLog, 65);
                ////Set subfolder applications
                installHelper.SetAppFolders();
            }

            //Restart services
            installHelper.RestartServices(80, null);

            //Update Progress Bar
            installHelper.UpdateProgressBar("REPAIR_COMPLETED", 100, true);
        }
        /// <summary>
        /// This function performs silent install of Integration Server
        /// </summary>
        /// <param name="parameters">Command line parameters</param>
        public void SilentInstall(string[] parameters)
        {
            // This fixed file name is passed to every silent log call in this method, including
            // the one in the catch block.
            string silentInstallLog = "VendorTaldeRoIntegrationServerSilentInstallLog.txt";
            ConfigurationManager SetupConfigManager = new ConfigurationManager();

            // The XML read from the command-line parameters becomes the configuration. This
            // happens outside the try, so an exception here is not handled by the catch below.
            ConfigurationEntity configurationEntity = SetupConfigManager.CreateSilentInstallData(SetupConfigManager.ReadSilentInstallXML(parameters));
            // The identity information is replaced with the helper's result before any check below
            // reads it.
            configurationEntity.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(configurationEntity.IdentityInformation);
            try
            {
                // Checks Pending reboot from previous installs
                if (InstallManager.PendingReeboot())
                {
                    // Reports a pending restart through the silent log. The code after it has no
                    // return, so whether setup stops here depends on that helper.
                    installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("PENDING_RESTART", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), configurationEntity, silentInstallLog);
                }

                //Assign default value for site root if not provided in commandline
                if (string.IsNullOrEmpty(configurationEntity.SiteRoot))
                {
                    // An empty or missing site root falls back to the default constant.
                    configurationEntity.SiteRoot = AgilityConstants.DefaultSiteRoot;
                }
                LoggingEntity loggingEntity = new LoggingEntity();

                // Mode and action are forced to automatic install, whatever the XML contained.
                configurationEntity.InstallMode = Constants.InstallMode.AUTOMATIC;
                configurationEntity.InstallAction = Constants.InstallAction.Install;
                ConfigPrerequisiteEntity configPrerequisiteEntity = new ConfigPrerequisiteEntity();
                // Within this method the prerequisite check always uses a full install type and
                // the new enterprise database model, whatever InstallType the configuration holds.
                // A client install is therefore checked against the full prerequisites.
                configPrerequisiteEntity.InstallType = Constants.InstallType.FULL;
                configPrerequisiteEntity.InstallDatabaseType = Constants.InstallDatabaseType.NEW_ENTERPRISE_MODEL;
                configPrerequisiteEntity.IdentityInformation = configurationEntity.IdentityInformation;

                if (configurationEntity.IsIntegrationServerTargetMultitenanted)
                {
                    // A multi-tenanted target needs both an HTTPS binding and SSL enabled. If
                    // either is missing, HTTP_BINDINGS_REQUIRED is logged.
                    if (!InstallCommon.IsHttpsBindingConfigured(configurationEntity) || !configurationEntity.SslEnabled)
                        installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("HTTP_BINDINGS_REQUIRED", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), configurationEntity, silentInstallLog);
                }

                // Setting both account flags is reported as a warning. If processing continues,
                // the system account assignment below runs last and wins. Example: with both flags
                // true, UserName ends as LocalSystemAccount.
                if (configurationEntity.IdentityInformation.RunAsNetworkServiceAccount && configurationEntity.IdentityInformation.RunAsSystemAccount)
                {
                    installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DATA_WARNING", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), configurationEntity, silentInstallLog);
                }
                // Either account flag overwrites any user name and password given in the XML.
                if (configurationEntity.IdentityInformation.RunAsNetworkServiceAccount)
                {
                    configurationEntity.IdentityInformation.UserName = Constants.NetworkServiceAccount;
                    configurationEntity.IdentityInformation.Password = Constants.DummyPassword;
                }
                if (configurationEntity.IdentityInformation.RunAsSystemAccount)
                {
                    configurationEntity.IdentityInformation.UserName = Constants.LocalSystemAccount;
                    configurationEntity.IdentityInformation.Password = Constants.DummyPassword;
                }

                // Validate the SystemSessionId when tenant validation is enabled
                if (configurationEntity.ValidateTenant)
                {
                    // Checked only when ValidateTenant is set. Multi-tenanted targets get one
                    // resource key, and all others get the _OP key.
                    if (!InstallCommon.ValidateSessionID(configurationEntity.SystemSessionId, configurationEntity))
                    {
                        if (configurationEntity.IsIntegrationServerTargetMultitenanted)
                        {
                            installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("SYSTEM_SESSION_ID_ERROR_MESSAGE", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), configurationEntity, silentInstallLog);
                        }
                        else
                        {
                            installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("SYSTEM_SESSION_ID_ERROR_MESSAGE_OP", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), configurationEntity, silentInstallLog);
                        }
                    }
                }

                // Called before the import connector flags below are read.
                InstallCommon.GetInstalledMCVersionInfo(configurationEntity);

                // An import connector instance flagged as installed is switched off in the install
                // options, so the install step is not asked to add it.
                if (configurationEntity.ImportConnectorInstalled)
                {
                    configurationEntity.ServicesInstallOptions.ImportService = false;
                }
                if (configurationEntity.ImportConnectorInstance2Installed)
                {
                    configurationEntity.ServicesInstallOptions.ImportServiceInstance2 = false;
                }
                if (configurationEntity.ImportConnectorInstance2Installed)
                {
                    configurationEntity.ServicesInstallOptions.ImportServiceInstance3 = false;
                }

                // Installation runs only when the prerequisite manager reports every compulsory
                // item present.
                if (PrerequisiteManager.IsAllCompulsorySoftwarePresent(configPrerequisiteEntity, true))
                {
                    // A new installer is built from this configuration, so its helpers work from
                    // it and not from the configuration this instance was constructed with.
                    IInstaller installer = new IntegrationSrvInstaller(configurationEntity);

                    // InstallType comes from the XML-based configuration, not from the
                    // prerequisite entity, which was set to full.
                    if (configurationEntity.InstallType == Constants.InstallType.CLIENT)
                    {
                        installer.ClientInstall(configurationEntity, loggingEntity);
                    }
                    else
                    {
                        installer.Install(configurationEntity, loggingEntity);
                    }
                }
                else
                {
                    // Exit code 2 ends the process at once. The summary log call after this branch
                    // therefore runs only when installation was attempted.
                    loggingEntity.ErrorsOccurred = true;
                    Environment.Exit(2);
                }
                // Writes the messages collected by the chosen mode under the silent install log
                // title.
                installHelper.LoggingSilentModeErrors(loggingEntity, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), configurationEntity, silentInstallLog);
            }
            catch (Exception exception)
            {
                // Any exception inside the try writes a generic event entry and a debug log with
                // the exception text, then exits with code 2.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, configurationEntity, silentInstallLog);
                Logger.LogMessage("Error configuring silent install, setup will now exit." + exception.ToString(), LogCategory.Debug);
                Environment.Exit(2);
            }
        }
        /// <summary>
        /// This function performs silent upgrade of Integration Server
        /// </summary>
        /// <param name="parameters">Command line parameters</param>
        public void SilentUpgrade(string[] parameters)
        {
            // This fixed file name is used for every silent log call in this method.
            string silentUpgradelog = "VendorTaldeRoIntegrationServerSilentUpgradeLog.txt";
            // Starts empty and is filled by CreateUpgradeDefaultValues below.
            ConfigurationEntity configurationEntity = new ConfigurationEntity();

            try
            {
                // Checks Pending reboot from previous installs
                if (InstallManager.PendingReeboot())
                {
                    // This pending-restart report receives the entity before any defaults are set
                    // on it.
                    installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("PENDING_RESTART", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), configurationEntity, silentUpgradelog);
                }

                LoggingEntity loggingEntity = new LoggingEntity();
                ConfigurationManager SetupConfigManager = new ConfigurationManager();

                // Set before the defaults are built, so CreateUpgradeDefaultValues receives the
                // upgrade action. UpgradeTaldeRo later passes InstallAction to Uninstall, which
                // only stops services when the action is VERSIONUPGRADE.
                configurationEntity.InstallAction = Constants.InstallAction.VERSIONUPGRADE;

                // The returned entity replaces the local reference, and every later setting goes
                // onto the returned object.
                configurationEntity = SetupConfigManager.CreateUpgradeDefaultValues(configurationEntity);
                configurationEntity.IsIntegrationServer = true;
                configurationEntity.InstallMode = Constants.InstallMode.AUTOMATIC;
                configurationEntity.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(configurationEntity.IdentityInformation);

                // The installer is given this entity before the two multi-tenancy calls below
                // update it.
                IInstaller installer = new IntegrationSrvInstaller(configurationEntity);
                //Get Multi-Tenancy Information
                InstallCommon.GetMCInstalledVersionsInfoOnUpgrade(configurationEntity);
                //Backup INstalled Version of MC.
                InstallCommon.SetInstalledMCVersionInfoOnUpgrade(configurationEntity);

                // Messages from the upgrade are collected in loggingEntity and written to the
                // upgrade log next.
                installer.UpgradeTaldeRo(configurationEntity, loggingEntity);
                installHelper.LoggingSilentModeErrors(loggingEntity, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UPGRADE_LOG"), configurationEntity, silentUpgradelog);
            }
            catch (Exception Ex)
            {
                // Exceptions from the pending-restart check, the defaults or the upgrade itself
                // all end here with exit code 2.
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit" + Ex.ToString(), LogCategory.Debug);
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALLING_BUILD"), string.Empty, configurationEntity, silentUpgradelog);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// This function performs silent unisntall of Integration Server
        /// </summary>
        public void SilentUnInstall()
        {
            // This fixed file name is used for both the success log and the failure event.
            string silentUninstallLog = "VendorTaldeRoSilentUnInstallLog.txt";
            ConfigurationManager SetupConfigManager = new ConfigurationManager();

            // Defaults are built from null instead of an existing entity. This happens outside the
            // try, so an exception here is not handled by the catch below.
            ConfigurationEntity configurationEntity = SetupConfigManager.CreateUninstallAndRepairDefaultValues(null);
            try
            {
                LoggingEntity loggingEntity = new LoggingEntity();

                configurationEntity.InstallMode = Constants.InstallMode.AUTOMATIC;

                IInstaller uninstaller = new IntegrationSrvInstaller(configurationEntity);
                // UNINSTALL makes Uninstall remove the services and legacy wrappers and pass true
                // as the retry flag.
                uninstaller.Uninstall(configurationEntity, loggingEntity, Constants.InstallAction.UNINSTALL);

                installHelper.LoggingSilentModeErrors(loggingEntity, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UNINSTALL_LOG"), configurationEntity, silentUninstallLog);
            }
            catch (Exception Ex)
            {
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit" + Ex.ToString(), LogCategory.Debug);
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALLING_BUILD"), string.Empty, configurationEntity, silentUninstallLog);
                Environment.Exit(2);
            }
        }

        public void SilentHotFixInstall()
        {
            // This fixed file name is shared by the summary log and the failure event.
            string silentHotfixInstallLog = "VendorTaldeRoIntegrationServerSilentHotFixInstallLog.txt";
            ConfigurationEntity configurationEntity = new ConfigurationEntity();
            try
            {
                LoggingEntity loggingEntity = new LoggingEntity();
                // The install type is read from the machine first, so
                // CreateHotFixInstallDefaultValues and the client checks in HotFixInstall both see
                // it.
                configurationEntity.InstallType = WindowsManager.GetInstallType();
                configurationEntity.InstallMode = Constants.InstallMode.AUTOMATIC;
                configurationEntity.InstallAction = Constants.InstallAction.APPLYPATCH;
                configurationEntity.IsIntegrationServer = true;
                ConfigurationManager SetupConfigManager = new ConfigurationManager();
                // The returned entity replaces the local one and is the object passed to the
                // installer.
                configurationEntity = SetupConfigManager.CreateHotFixInstallDefaultValues(configurationEntity);
                PatchManager patchManager = new PatchManager();
                // Both the patch validity check and the integration-server check must pass.
                // Otherwise only an incompatibility message is logged and nothing on the machine
                // is changed.
                if (patchManager.IsValidInstallForHotFix() && WindowsManager.GetIsIntegrationServer())
                {
                    IInstaller installer = new IntegrationSrvInstaller(configurationEntity);
                    installer.HotFixInstall(configurationEntity, loggingEntity);
                }
                else
                {
                    // Marks the run as failed without throwing, so the summary log below still
                    // records it.
                    loggingEntity.Messages.Add(Strings.NOT_COMPATIBLE_HOTFIX);
                    loggingEntity.ErrorsOccurred = true;
                }
                // Runs for both outcomes, with a fixed literal title instead of a resource text.
                installHelper.LoggingSilentModeErrors(loggingEntity, "Silent Hotfix Log", configurationEntity, silentHotfixInstallLog);
            }
            catch (Exception exception)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, configurationEntity, silentHotfixInstallLog);
                Logger.LogMessage("Error configuring silent install, setup will now exit." + exception.ToString(), LogCategory.Debug);
                Environment.Exit(2);
            }
        }

        public void SilentHotfixUninstall()
        {
            // This fixed file name is used for both the rollback log and the failure event.
            string silentUPatchninstallLog = "VendorTaldeRoIntegrationServerSilentServicePackUninstallLog.txt";
            ConfigurationEntity configurationEntity = new ConfigurationEntity();
            try
            {
                ConfigurationManager SetupConfigManager = new ConfigurationManager();
                LoggingEntity loggingEntity = new LoggingEntity();
               
                // Defaults are built on top of the empty entity, and the returned object is the
                // one the installer and the log call use.
                ConfigurationEntity configurationEntity1 = SetupConfigManager.CreateUninstallAndRepairDefaultValues(configurationEntity);
                configurationEntity1.InstallMode = Constants.InstallMode.AUTOMATIC;
                configurationEntity1.InstallAction = Constants.InstallAction.PATCHUNINSTALL;
                // The action was set to PATCHUNINSTALL just above, before the installer and its
                // helpers receive the entity.
                IInstaller installer = new IntegrationSrvInstaller(configurationEntity1);
                installer.PatchUnInstall(configurationEntity1, loggingEntity);
                installHelper.LoggingSilentModeErrors(loggingEntity, Strings.SERVICEPACK_UNINSTALL, configurationEntity1, silentUPatchninstallLog);
            }
            catch (Exception Ex)
            {
                // The catch logs against the original empty entity, not configurationEntity1.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL_SERVICE_PACK"), string.Empty, configurationEntity, silentUPatchninstallLog);
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit." + Ex.ToString(), LogCategory.Debug);
                Environment.Exit(2);
            }
        }
        #endregion
        #region Private Methods
        public void ExpressInstall(ConfigurationEntity installData, LoggingEntity installLog, IInstaller installer)
        { }

        /// <summary>
        /// Writes the same help key to two files: the web application's config and the export
        /// connector config under the core worker services folder.
        /// </summary>
        private void UpdateOnlineHelpUrl(string InstallDirectory)
        {
            UpdateOnlineHelpConfiguration(InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile);
            // The path is built by plain string concatenation, so the folder constant must supply
            // its own separators.
            UpdateOnlineHelpConfiguration(InstallDirectory + Constants.CoreWorkerServicesFolder
                + Constants.ExportConnectorConfigFile);
        }

        /// <summary>
        /// this function updates to new url for OnlineHelp
        /// </summary>
        /// <param name="configFilePath"></param>
        private void UpdateOnlineHelpConfiguration(string configFilePath)
        {
            // Update the new url to configuration file
            InstallCommon.UpdateAppSettings(configFilePath, "OnlineHelpURL", "https://help.example/TaldeRo");
        }

        /// <summary>
        /// This function check if CaptureXXXService process is still running
        /// </summary>
        /// <param name="serviceName">Service Name</param>
        /// <param name="sleepValue">Sleep duration between polls</param>
        private void CheckForRunningProcesses(string serviceName, int sleepValue)
        {
            // Loops until no process with this name is reported. sleepValue is in milliseconds,
            // since it is passed straight to Thread.Sleep.
            while (WindowsManager.CheckForRunningProcess(serviceName))
            {
                Thread.Sleep(sleepValue);
            }
        }
        #endregion
    }
}
