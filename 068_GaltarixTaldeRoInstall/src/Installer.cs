/*
 * Runs each setup action of the product as a fixed sequence of calls on an InstallHelper, a
 * ConfigHelper and static InstallCommon utilities: full, client, database-only, RTTS and express
 * installs, upgrades, hotfixes and their removal, repairs and uninstalls. The public methods that
 * take a ConfigurationEntity work on data that is already filled in. The silent methods build that
 * data from parameters through ConfigurationManager, check it, then create a new Installer for it
 * and call the matching method. Config files pass through ConfigHelper, which must construct a
 * list and load it into memory before the files on disk are replaced, and write it back
 * afterwards. Progress and action text go to the ProgressPanel held by the instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Agility.Common.Validation;
using Agility.Install.PrerequisiteManager;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.DataModel;
using Galtarix.TaldeRo.Install.HelperClasses;
using Thread = DalsaTix.Common.Threading.Thread;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Each instance owns one InstallHelper bound to the data given to its constructor, so methods
    /// that work out new data, such as the silent ones, construct a new Installer for that data
    /// rather than reusing this one.
    /// </summary>
    public class Installer : IInstaller
    {
        /// <summary>
        /// Created once in the constructor from the install data and this installer; the sequences
        /// below call its steps with progress percentages that rise toward 100 within each
        /// sequence.
        /// </summary>
        private InstallHelper installHelper;
        /// <summary>
        /// Keeps config files in memory between calls: a Construct…ConfigsList call picks the
        /// files, LoadConfigsToInMemoryAsDOM reads them, and SaveConfigstoDiskfromMemory or
        /// UpdateConfigFilesOnDiskFromMemory write them, so loading and saving must use this same
        /// instance within one run.
        /// </summary>
        private ConfigHelper configHelper;
        /// <summary>
        /// Stays null until InvokingPanel or SetInvokingPanel assigns it; SetAction and SetProgress
        /// dereference it with no null check, so a panel must be set before either is called.
        /// </summary>
        private ProgressPanel invokingPanel;

        /// <summary>
        /// The silent install parameters for the installer
        /// </summary>
        public static string[] Arguments = null;

        /// <summary>
        /// Initialises a new instance of the Installer class.
        /// Initialises the default parameters for the installer
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        public Installer(ConfigurationEntity installData)
        {
            // The helper receives this installer as well as the data, so the helper and the
            // installer refer to each other for the whole run.
            this.installHelper = new InstallHelper(installData, this);
            this.configHelper = new ConfigHelper();
        }

        /// <summary>
        /// Gets or sets the UI progress panel invoking this installer
        /// </summary>
        public ProgressPanel InvokingPanel
        {
            get { return this.invokingPanel; }
            // Does the same as SetInvokingPanel; ExpressInstall uses this setter to hand the
            // caller's panel to the installer it creates.
            set { this.invokingPanel = value; }
        }

        /// <summary>
        /// Sets the UI progress panel invoking this installer
        /// </summary>
        /// <param name="invokePanel">Invoking panel reference</param>
        public void SetInvokingPanel(ProgressPanel invokePanel)
        {
            this.invokingPanel = invokePanel;
        }

        /// <summary>
        /// Sets the action text
        /// </summary>
        /// <param name="actionText">Action text</param>
        public void SetAction(string actionText)
        {
            // Passes the text straight to the panel; a missing panel raises NullReferenceException
            // here.
            this.invokingPanel.SetActionText(actionText);
        }

        /// <summary>
        /// Sets the progress text
        /// </summary>
        /// <param name="progressText">Progress text</param>
        public void SetProgress(string progressText)
        {
            // The panel is always given null as the second argument to SetProgressText from this
            // method.
            this.invokingPanel.SetProgressText(progressText, null);
        }

        /// <summary>
        /// Aborts the installation on facing fatal errors.
        /// Usually, this is done after a rollback of the installation changes.
        /// It captures the fatal error message and immediately exits the installation
        /// </summary>
        /// <param name="fatalErrorMessage">Error message text to be displayed on screen</param>
        public void AbortInstallation(string fatalErrorMessage)
        {
            // The caption text is read from the resource file under the INSTALL_ERROR key;
            // MessageBox.Show blocks until the user closes the box, so the exit request comes only
            // after that.
            MessageBox.Show(fatalErrorMessage, ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_ERROR"));
            // Application.Exit asks the message loops to close and then returns, so code after a
            // call to this method still runs until control goes back to the message loop.
            Application.Exit();
        }

        /// <summary>
        /// Invokes specific functions based on the provided client installation
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        /// <param name="installLog">Installation log</param>
        public void ClientInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Only installData is checked here; this sequence has no database step and installs a
            // single service, the streaming service, rather than the full service set.
            ArgumentValidator.ValidateForNotNull("installData", installData);
            // Progress goes 20, 35, 40, 50, 60, 70, then 95 and 100; steps that take no percentage
            // leave the bar where the previous step put it.
            this.installHelper.CopyAgilityFiles(installLog, 20);
            // The web application is created before the core service, root folder, SSL and
            // authentication settings are written, unlike the full Install, which writes config
            // settings first.
            this.installHelper.CreateWebApplication(installLog, 35);
            this.installHelper.UpdateCoreServiceLocation(installLog, 40);
            this.installHelper.UpdateRootFoldersLocation(installLog, 50);
            this.installHelper.UpdateSSLSettings(installLog, 60);
            this.installHelper.UpdateAuthenticationSettings(installLog, 70);
            this.installHelper.UpdateBindingServiceSecurity(installLog);
            this.installHelper.UpdateStreamingConfigFile();

            // Binding security is written twice in a row, first through
            // UpdateBindingServiceSecurity and then for the core services' custom binding, after
            // the streaming config file has been updated.
            this.installHelper.UpdateCustomBindingSecurityForCoreServices(installLog);
            this.installHelper.UpdateAppSettingValuesForCleanInstall();
            // Takes the directory from the installData argument, whereas the helper steps work
            // from the data given to the constructor.
            InstallCommon.UpdateCCMProxyConfigFile(installData.InstallDirectory);
            // Installs the streaming service under the name from Constants, after its config file
            // has been written by UpdateStreamingConfigFile.
            this.installHelper.InstallService(installLog, Constants.StreamingService, Constants.StreamingServiceName);
            this.installHelper.RegisterProduct(installLog, 95);
            // Marks the end of the client install at 100 percent; RegisterProduct runs just before
            // it at 95.
            this.installHelper.UpdateProgressBar(ResourceHelper.GetText(Constants.ResourceFileName, "COMPLETE_INSTALL_TEXT"), 100, true);
        }

        /// <summary>
        /// Invokes specific functions based on the provided installation types
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        /// <param name="installLog">Installation log</param>
        public void Install(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Any install type other than DbOnly and RTTS takes the full sequence below; for
            // example, Fullinstall runs every step here, RTTS goes to RttsInstall and DbOnly goes
            // to DbOnlyInstall.
            if (installData.InstallType != AgilityConstants.InstallType.DbOnly && installData.InstallType != AgilityConstants.InstallType.RTTS)
            {
                // Progress here runs 15, 30, 40, 50, 55, 65, 75, 80, 85, 90, then 95 and 100, with
                // several steps sharing the same value.
                this.installHelper.CopyAgilityFiles(installLog, 15);
                // The database is set up before SetDatabaseConnections and before the config files
                // are updated, and all of these come before the system session id is read further
                // down.
                this.installHelper.SetupTaldeRoDatabase(installLog, 30);
                this.installHelper.SetDatabaseConnections(installData);
                this.installHelper.UpdateConfigFiles(installLog, 40);
                // Unlike ClientInstall, this path updates the CCM proxy config through the helper
                // and a log rather than through InstallCommon with a directory.
                this.installHelper.UpdateCCMProxyConfigFile(installLog);
                this.installHelper.UpdateSSLSettings(installLog, 50);
                this.installHelper.UpdateAuthenticationSettings(installLog, 50);
                this.installHelper.UpdateBindingServiceSecurity(installLog);
                this.installHelper.UpdateExportHostConfigFile(installLog);
                // The web application is created only after the config, SSL, authentication,
                // binding and export host settings are in place, and the dummy service call
                // follows it directly.
                this.installHelper.CreateWebApplication(installLog, 55);
                this.installHelper.InvokeDummyServiceCall();
                this.installHelper.UpdateServerDataWithCaptureConfiguration();
                this.installHelper.RegisterScritptingEngineDllToGac(installLog, 65);
                this.installHelper.SetupTransformationDesigner(installLog, 75);
                this.installHelper.SetupReportingServer(installLog, 75);
                this.installHelper.SetupLicensingServer(installLog, 80);
                this.installHelper.SetupImportConnectors(installLog, 85);
                this.installHelper.SetupExportConnectors(installLog, 90);
                // Read once after the database exists; the same value feeds the security key, the
                // thin client keys, the recovery mode session id and ImportSystemPackages, so
                // those steps must stay after this line.
                string systemSessionId = DBInstaller.GetSystemSessionId(installData);
                this.installHelper.SetSecurityKey(systemSessionId, installLog);
                this.installHelper.GenerateAndUpdateThinClientSecurityKeys(systemSessionId, installLog);
                this.installHelper.GenerateRecoveryModeSessionId(systemSessionId, installLog);
                this.installHelper.UpdateRegAscScConfig(installData);
                this.installHelper.UpdateAppSettingValuesForCleanInstall();
                // Services are installed first, then renamed by UpdateServicesName, and only then
                // are the system packages imported and the app folders set.
                this.installHelper.InstallServices(installLog, 90);
                this.installHelper.UpdateServicesName();
                this.installHelper.ImportSystemPackages(systemSessionId, installLog, 90);
                this.installHelper.SetAppFolders();
                // License activation and the non-interactive TS server setup come after package
                // import and before the product version is written.
                this.installHelper.ActivateLicenseInSilientMode(installLog);
                this.installHelper.SetupNonInteractiveTSServer(installLog);
                this.installHelper.UpdateProductVersion(installLog, 90);
                // Services are stopped and the core services folder is deleted before the product
                // is registered, so the install ends with services not running.
                this.installHelper.AutomaticStopServices(90);
                this.installHelper.DeleteCoreServicesFolder();
                this.installHelper.RegisterProduct(installLog, 95);
                // Passes the resource key, not resolved text, and sets the bar to 100 as the final
                // step.
                this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            }
            else
            {
                if (installData.InstallType == AgilityConstants.InstallType.RTTS)
                {
                    // RTTS installs skip the database, service and connector steps entirely.
                    this.RttsInstall(installData, installLog);
                }
                else
                {
                    // DbOnly installs copy only the database scripts and set up the databases,
                    // with no web application or services.
                    this.DbOnlyInstall(installData, installLog);
                }
            }
        }

        /// <summary>
        /// Upgrades the TaldeRo product
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        /// <param name="installLog">Installation log</param>
        public void UpgradeTaldeRo(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // An RTTS upgrade is chosen by InstallSynchronous being true, not by InstallType;
            // every other upgrade runs the block below.
            if (!installData.TransformationServerInfo.InstallSynchronous)
            {
                // Collects only the messages from loading configs; after Uninstall runs, these
                // replace everything in installLog.
                LoggingEntity uninstallLog = new LoggingEntity();

                ArgumentValidator.ValidateForNotNull("installData", installData);

                // Read once, before Uninstall unregisters the product, and reused by the export
                // connector copy, the config save and the export connector config update.
                string previousProductVersion = InstallCommon.GetPreviousProductVersion();

                InstallCommon.InstallWebApplication(installData);

                // Runs before Uninstall so that the export connector files are copied into the
                // core worker folder while the previous version is still on disk.
                this.installHelper.CopyExportConnectorExeAndConfigFileToCoreWorker(previousProductVersion);
                // Config loading must happen before the Uninstall call, which ends with
                // DeleteAgilityFiles; the copy held by configHelper is later written out by
                // SaveConfigstoDiskfromMemory after the new files are copied.
                this.configHelper.ConstructOnPremiseConfigsList(installData.InstallDirectory);
                this.configHelper.LoadConfigsToInMemoryAsDOM(uninstallLog);
                // The license server port is updated from the install data before anything is
                // removed.
                InstallCommon.UpdatePortForLicenseServer(installData);
                this.installHelper.UpdateProgressBar("UPGRADE_TALDERO", 10, true);

                // Called with Upgrade mode, so Uninstall stops services instead of removing them,
                // keeps the legacy wrappers and updates progress with isSilentMode false.
                this.Uninstall(installData, installLog, AgilityConstants.InstallAction.Upgrade);
                // Any messages Uninstall added to installLog are dropped here; only the messages
                // from loading the configs remain.
                installLog.Messages.Clear();
                installLog.Messages.AddRange(uninstallLog.Messages);
                this.installHelper.CopyAgilityFiles(installLog, 20);
                // Writes the configs loaded before Uninstall over the freshly copied files,
                // passing the previous version so the save can take it into account.
                this.configHelper.SaveConfigstoDiskfromMemory(installLog, previousProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);

                this.installHelper.UpdateSecurityBindingForUpgrades(installLog);
                this.installHelper.CreateWebApplication(installLog, 45);
                // The streaming service is installed on every upgrade path, before the install
                // type decides between the server and web server branches.
                this.installHelper.InstallStreamingService(installLog);

                // Only WebServer and Fullinstall upgrades set the host prefix cookie value; other
                // types leave it as it is.
                if (installData.InstallType == AgilityConstants.InstallType.WebServer || installData.InstallType == AgilityConstants.InstallType.Fullinstall)
                {
                    this.installHelper.UpdateUseHostPrefixForCookiesConfigValue(true);
                }

                // Both settings go into the same web config path, built by plain string
                // concatenation of the install directory and two constants.
                InstallCommon.UpdateAppSettings(
                   installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile,
                   "OnlineHelpURL",
                   "https://docs.corvane.example/TaldeRo");

                // ServerMode gets the text that GetInstallType derives from the install data.
                InstallCommon.UpdateAppSettings(
                   installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile,
                   Constants.ServerMode,
                   InstallCommon.GetInstallType(installData));

                // Any type other than WebServer gets the database upgrade, server setups and
                // service restarts; WebServer only gets its streaming service restarted.
                if (installData.InstallType != AgilityConstants.InstallType.WebServer)
                {
                    // The upgrade exe config must be written before UpgradeDatabases runs, and the
                    // database artifacts are updated only after the licensing and reporting
                    // servers are set up.
                    this.installHelper.UpdateUpgradeExeConfigSettings(installLog, 60);
                    this.installHelper.UpgradeDatabases(installLog, 62);
                    this.installHelper.SetupLicensingServerForUpgrade(installLog, 66);
                    this.installHelper.SetupReportingServer(installLog, 68);
                    // The in-memory configs are written to disk a second time here, after the
                    // licensing and reporting server setups, and before the license server upgrade
                    // values are set.
                    this.configHelper.UpdateConfigFilesOnDiskFromMemory(installLog);
                    this.installHelper.SetLicenseServerUpgradeValues(installLog);
                    this.installHelper.UpdateDatabaseArtifects(installLog, 72);
                    // The streaming service's base addresses are written into its config file in
                    // the core worker services folder.
                    InstallCommon.UpdateConfigBaseAddresses(
                        installData,
                        installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName);

                    // The core service config in the same folder gets the suspended jobs task for
                    // the job threadpool.
                    InstallCommon.UpdateActivateSuspendedJobsTaskForJobThreadpool(
                        installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName);

                    this.installHelper.UpdateServicesName();
                    this.installHelper.RemoveCoreServiceLocForRegAscConfig(installLog);
                    // Services are restarted before the application pool starts, and both come
                    // before the designer and connector setups.
                    this.installHelper.RestartServices(74, installLog);
                    if (InstallCommon.InstallWebApplication(installData))
                    {
                        InstallCommon.StartPool();
                    }

                    // Import and export connectors are set up after services restart; the export
                    // connector configs are then updated from the previous version.
                    this.installHelper.SetupTransformationDesigner(installLog, 76);
                    this.installHelper.SetupImportConnectors(installLog, 85);
                    this.installHelper.SetupExportConnectors(installLog, 90);
                    this.installHelper.UpdateExportHostConfigFile(installLog);
                    this.installHelper.UpdateExportConnectorConfigFiles(previousProductVersion);
                    // Services for reporting and import are stopped as the last step of this
                    // branch.
                    this.installHelper.StopServicesForReportingAndImport();
                }
                else
                {
                    // For WebServer, the streaming config lives under the web bin folder instead
                    // of the core worker services folder.
                    InstallCommon.UpdateConfigBaseAddresses(installData, installData.InstallDirectory + Constants.DalsaTixWebBinFolder + Constants.StreamingServiceConfigFileName);
                    this.installHelper.UpdateServicesName();
                    // Only the streaming service is restarted here; the services for reporting and
                    // import are never touched.
                    this.installHelper.RestartStreamingService(installLog);
                    if (InstallCommon.InstallWebApplication(installData))
                    {
                        InstallCommon.StartPool();
                    }
                }

                // These last steps run for both branches: the CCM proxy config, app folders,
                // product registration and the non-interactive TS server.
                this.installHelper.UpdateCCMProxyConfigFile(installLog);
                this.installHelper.SetAppFolders();
                this.installHelper.RegisterProduct(installLog, 95);
                this.installHelper.SetupNonInteractiveTSServer(installLog);
                this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            }
            else
            {
                // The RTTS upgrade uses its own config list and a shorter sequence.
                this.PerformRttsUpgrade(installData, installLog);
            }
        }

        /// <summary>
        /// Invokes specific functions based on the provided hotfix installation
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        /// <param name="installLog">Installation log</param>
        public void HotFixInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Both arguments are checked before any pool or service is touched.
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            ArgumentValidator.ValidateForNotNull("installData", installData);

            InstallCommon.InstallWebApplication(installData);
            this.installHelper.UpdateProgressBar("APPLY_PATCH", 5, true);
            // The pool is stopped only when the install data calls for a web application, and the
            // same check guards each later pool start.
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StopPool();
            }

            // Services are stopped and the code then waits five seconds before taking the backup.
            this.installHelper.StopServices();
            Thread.Sleep(5000);
            this.installHelper.UpdateProgressBar("CREATING_BACKUP", 15, true);
            // Read before the patch files are copied, so it holds the version being patched; it is
            // later passed to SaveConfigstoDiskfromMemory.
            string currentProductVersion = InstallCommon.GetCurrentProductVersion();
            // The patch installer is made for a full patch install; PatchUnInstall builds its own
            // with no argument.
            var patchInstaller = this.installHelper.CreateInstallerBasedOnInstallType(ProductInfo.FullPatchInstall);
            // Nothing is copied or patched unless the backup succeeds. A failed backup logs
            // ERROR_PATCH_INSTALL, starts the pool and services again and then falls through to
            // the 100% progress update.
            if (patchInstaller.CreateBackup())
            {
                // RTTS installs load the RTTS config set; every other type loads the patch config
                // set.
                if (installData.InstallType == AgilityConstants.InstallType.RTTS)
                {
                    this.configHelper.ConstructRTTSConfigsList(installData.InstallDirectory);
                }
                else
                {
                    this.configHelper.ConstructPatchConfigsList(installData.InstallDirectory);
                }

                // Loading comes before CopyAgilityFiles so the configs read are the ones in place
                // before the patch overwrites them.
                this.configHelper.LoadConfigsToInMemoryAsDOM(installLog);
                this.installHelper.CopyAgilityFiles(installLog, 20);

                // Types with no case here, such as DbOnly, get the backup, config load and file
                // copy, then go straight to the final progress update.
                switch (installData.InstallType)
                {
                    case AgilityConstants.InstallType.ImportConnector:
                    case AgilityConstants.InstallType.Fullinstall:
                        // The saved configs go back over the newly copied files before any
                        // database or service step runs.
                        this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                        // Docker installs skip the database patch, the upgrade exe settings and
                        // the artifact update; the product version update is skipped for them
                        // further down as well.
                        if (!installData.IsDocker)
                        {
                            this.installHelper.UpgradePatchDatabase(installLog, 35);
                            this.installHelper.UpdateUpgradeExeConfigSettings(installLog, 35);
                            this.installHelper.UpdateDatabaseArtifects(installLog, 35);
                        }

                        this.installHelper.UpdateExportHostConfigFile(installLog);
                        // The pool restarts before the licensing, designer, TS and reporting
                        // updates.
                        if (InstallCommon.InstallWebApplication(installData))
                        {
                            InstallCommon.StartPool();
                        }

                        this.installHelper.UpdateLicensingServer(installLog, 50);
                        this.installHelper.SetupTransformationDesignerPatch(installLog, 55);
                        this.installHelper.SetupNonInteractiveTSPatch(installLog);
                        this.installHelper.UpdateReportingServer(installLog, 60);
                        // Configs are written to disk again after the server updates, before the
                        // import connectors are set up.
                        this.configHelper.UpdateConfigFilesOnDiskFromMemory(installLog);
                        this.installHelper.SetupHotfixImportConnectors(installLog, 63);
                        this.installHelper.UpdateServicesName();
                        // All services restart and then the ones for reporting and import are
                        // stopped again.
                        this.installHelper.RestartServices(65);
                        this.installHelper.StopServicesForReportingAndImport();
                        if (!installData.IsDocker)
                        {
                            this.installHelper.UpdateProductVersion(installLog, 70);
                        }

                        this.installHelper.UpdateCCMProxyConfigFile(installLog);
                        this.installHelper.SetAppFolders();
                        // The patch is registered with Windows only on the Fullinstall,
                        // ImportConnector and WebServer paths.
                        this.installHelper.RegisterPatchWithWindows(installLog);
                        break;

                    case AgilityConstants.InstallType.WebServer:
                        // WebServer patches only save configs, restart the streaming service and
                        // start the pool; they run no database or server updates.
                        this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                        this.installHelper.UpdateServicesName();
                        this.installHelper.RestartStreamingService(installLog);
                        if (InstallCommon.InstallWebApplication(installData))
                        {
                            InstallCommon.StartPool();
                        }

                        this.installHelper.UpdateCCMProxyConfigFile(installLog);
                        this.installHelper.SetAppFolders();
                        this.installHelper.RegisterPatchWithWindows(installLog);
                        break;

                    case AgilityConstants.InstallType.RTTS:
                        // Uses the RTTS config set loaded above for its save step.
                        this.RttsHotFixInstall(installData, installLog);
                        break;
                }
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_INSTALL"));
                if (InstallCommon.InstallWebApplication(installData))
                {
                    InstallCommon.StartPool();
                }

                this.installHelper.RestartServices(65);
            }

            // Reached whether the backup succeeded or failed, so the bar always ends at 100
            // percent.
            this.installHelper.UpdateProgressBar("FINISH_TEXT", 100, true);
        }

        /// <summary>
        /// Invokes specific functions based on the provided hotfix uninstallation
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        /// <param name="installLog">Installation log</param>
        public void PatchUnInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // The pool and services are stopped before the backup is restored, with a two second
            // wait after stopping services.
            this.installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT", 10, true);
            InstallCommon.InstallWebApplication(installData);
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StopPool();
            }

            this.installHelper.UpdateProgressBar("PROGRESS_SERVICESSTOP_TEXT", 25, true);
            this.installHelper.StopServices();
            Thread.Sleep(2000);

            // Reverting to previous version
            this.installHelper.UpdateProgressBar("RESTORING_PREVIOUSVERSION", 55, true);
            // Built with no argument, unlike the patch installer in HotFixInstall.
            var patchInstaller = this.installHelper.CreateInstallerBasedOnInstallType();
            // A failed restore adds ERROR_PATCH_UNINSTALL to the log and leaves the patch registry
            // entry in place.
            if (patchInstaller.RestoreBackup())
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "PATCH_ROLLBACK_SUCCESS"));

                // Remove the value from registry
                this.installHelper.UpdateProgressBar("REMOVING_PATCH_REG", 75, true);
                // The registry entry is removed only after a successful rollback.
                patchInstaller.RemovePatchInstallTypeRegistryEntry(installLog);
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_UNINSTALL"));
            }

            // The pool and services are started again whatever the restore result, and the bar
            // ends at 100.
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StartPool();
            }

            this.installHelper.RestartServices(90);
            this.installHelper.UpdateProgressBar("FINISH_TEXT", 100, true);
        }

        /// <summary>
        /// Invokes specific functions based on the provided uninstallation
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        /// <param name="installLog">Installation log</param>
        /// <param name="mode">Uninstall mode</param>
        public void Uninstall(ConfigurationEntity installData, LoggingEntity installLog, AgilityConstants.InstallAction mode)
        {
            // Serves both a full removal and the first half of an upgrade; mode decides whether
            // services and legacy wrappers are removed.
            Logger.LogMessage("Started  Uninstall :: ", LogCategory.Information);
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("uninstallLog", installLog);
            // Progress is shown only outside upgrades and synchronous transformation server
            // installs; for example, Upgrade mode gives false, while a plain Uninstall with
            // InstallSynchronous false gives true.
            var isSilentMode = !(mode == AgilityConstants.InstallAction.Upgrade || installData.TransformationServerInfo.InstallSynchronous);
            this.installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT", 0, isSilentMode);
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StopPool();
            }

            // RTTS installs skip the core uninstall progress text.
            if (installData.InstallType != AgilityConstants.InstallType.RTTS)
            {
                this.installHelper.UpdateProgressBar("PROGRESS_UNINSTALL_CORE_TEXT", 10, isSilentMode);
            }

            // Stop all services
            if (mode == AgilityConstants.InstallAction.Upgrade)
            {
                this.installHelper.StopServices();
            }
            else
            {
                this.installHelper.UnInstallServices(installLog);
            }

            // Stop the transformation server and wait until its process has exited
            string cpuServer = string.Empty;
            // When the CPU server is installed, its service is stopped and the code polls once a
            // second until no process of that name is running, with no limit on how long it waits.
            if (InstallCommon.IsCPUServerInstalled(ref cpuServer))
            {
                var serviceManager = new ServiceManager(installData);
                serviceManager.StopService(Constants.TransformationServerServiceName);
                while (WindowsManager.CheckForRunningProcess(Constants.TransformationServerServiceName))
                {
                    Thread.Sleep(1000);
                }
            }

            this.installHelper.UpdateProgressBar("PROGRESS_IISSTART_TEXT", 20, isSilentMode);
            // Legacy wrappers are removed only on a real uninstall of a non-RTTS install.
            if (mode != AgilityConstants.InstallAction.Upgrade 
                && installData.InstallType != AgilityConstants.InstallType.RTTS)
            {
                this.installHelper.RemoveLegacyWrappers(isSilentMode);
            }

            // WebServer installs have no ADR designer to remove.
            if (installData.InstallType != AgilityConstants.InstallType.WebServer)
            {
                this.installHelper.UninstallADRDesigner(installLog, isSilentMode);
            }

            // The CPU server, license server, import connectors, reporting server and legacy
            // connectors are removed on every call, upgrade included; only the CPU server and
            // import connectors receive the mode.
            this.installHelper.UninstallCPUServer(installLog, mode, isSilentMode);
            this.installHelper.UninstallLicenseServer(installLog, isSilentMode);
            this.installHelper.UninstallImportConnectors(installLog, mode, isSilentMode);
            this.installHelper.UninstallReportingServer(installLog, isSilentMode);
            this.UninstallLegacyConnectors();

            // A synchronous transformation server install is treated as an upgrade from here on,
            // so unregistration and web application removal see Upgrade; the caller's mode is not
            // changed because the parameter is a copy.
            if (installData.TransformationServerInfo.InstallSynchronous)
            {
                mode = AgilityConstants.InstallAction.Upgrade;
            }

            // Remove registry entries
            this.installHelper.UpdateProgressBar("PROGRESS_UNREG_TEXT", 70, isSilentMode);
            this.installHelper.UnRegisterProductFromWindows(installLog, mode);

            // Remove application from IIS manager
            if (InstallCommon.InstallWebApplication(installData))
            {
                // The web application is removed only when the install data calls for one.
                this.installHelper.RemoveWebApplication(installLog, mode, isSilentMode);
            }

            // Product files are deleted in every mode, so callers that upgrade must load the
            // configs into memory before calling this method.
            this.installHelper.DeleteAgilityFiles(installLog, isSilentMode);
            // Here the text is resolved from resources before being passed to the progress update.
            this.installHelper.UpdateProgressBar(ResourceHelper.GetText(Constants.ResourceFileName, "FINISH_TEXT"), 100, isSilentMode);
            Logger.LogMessage("Ended  Uninstall :: ", LogCategory.Information);
        }

        /// <summary>
        /// Invokes specific functions for a repair installation
        /// </summary>
        /// <param name="installData">Installer configuration</param>
        /// <param name="installLog">Installation log</param>
        public void RepairInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            InstallCommon.InstallWebApplication(installData);
            Logger.LogMessage("Started  RepairInstall :: ", LogCategory.Information);
            // Read before any repair step and passed to SaveConfigstoDiskfromMemory.
            string productVersion = InstallCommon.GetCurrentProductVersion();
            this.installHelper.UpdateProgressBar(ResourceHelper.GetText(Constants.ResourceFileName, "REPAIR_TXT"), 5, true);
            // The pool and services are stopped before the configs are loaded and the files
            // repaired.
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StopPool();
            }

            this.installHelper.StopServices();

            // Uses the on-premise config list, the same one UpgradeTaldeRo loads.
            this.configHelper.ConstructOnPremiseConfigsList(installData.InstallDirectory);
            this.configHelper.LoadConfigsToInMemoryAsDOM(installLog);

            this.installHelper.UpdateProgressBar(ResourceHelper.GetText(Constants.ResourceFileName, "REPAIR_KTA"), 10, true);
            // RepairKTA and RepairADR are checked independently; with both false, only the app
            // folders, pool start and service restart run.
            if (installData.RepairInformation.RepairKTA)
            {
                // Repair the application
                this.installHelper.RepairAgilityFiles(installLog);

                // Update the configuration files
                this.installHelper.UpdateConfigFiles(installLog, 30);
                // Runs after RepairAgilityFiles and UpdateConfigFiles, before the authentication
                // and SSL settings are written.
                this.configHelper.SaveConfigstoDiskfromMemory(installLog, productVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);

                this.installHelper.UpdateAuthenticationSettings(installLog, 30);
                this.installHelper.UpdateSSLSettings(installLog, 30);

                // The two install type checks below are complementary: non-WebServer installs get
                // the scripting engine, the RegAscSc config and all services, while WebServer gets
                // only the streaming service.
                if (installData.InstallType != AgilityConstants.InstallType.WebServer)
                {
                    this.installHelper.RegisterScritptingEngineDllToGac(installLog, 32);
                    this.installHelper.UpdateRegAscScConfig(installData);
                    this.installHelper.InstallServices(installLog, 55);
                }

                if (installData.InstallType == AgilityConstants.InstallType.WebServer)
                {
                    this.installHelper.UpdateCoreServiceLocation(installLog, 35);
                    this.installHelper.UpdateStreamingConfigFileForWebserver(installLog, 36);
                    this.installHelper.InstallService(installLog, Constants.StreamingService, Constants.StreamingServiceName);
                }

                // Runs for both install types once the services are installed, before the web
                // application is created.
                this.installHelper.UpdateServicesName();
                this.installHelper.UpdateCCMProxyConfigFile(installLog);
                this.installHelper.CreateWebApplication(installLog, 60);
            }

            if (installData.RepairInformation.RepairADR)
            {
                this.installHelper.RepairTransformationDesigner(installLog);
            }

            this.installHelper.SetAppFolders();
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StartPool();
            }

            // Services restart at 90 percent whichever repair options were chosen.
            this.installHelper.RestartServices(90);
            Logger.LogMessage("Ended  RepairInstall :: ", LogCategory.Information);
            this.installHelper.UpdateProgressBar(ResourceHelper.GetText(Constants.ResourceFileName, "REPAIR_COMPLETED"), 100, true);
        }

        /// <summary>
        /// Invokes specific functions for a Database Upgrage installation
        /// </summary>
        /// <param name="installData">Install Configuration</param>
        /// <param name="installLog">Installation log</param>
        public void UpgradeDbOnlyInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Services are stopped only when the type is not UpgradeDbOnly, and the restart below
            // uses the same check.
            if (installData.InstallType != AgilityConstants.InstallType.UpgradeDbOnly)
            {
                this.installHelper.StopServices();
            }

            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            Logger.LogMessage("Started  Upgrade Databaseb Only Install :: ", LogCategory.Information);
            // Changes the caller's install data, so the transformation service stays off for
            // anything that uses this data afterwards.
            installData.ServicesInstallOptions.TransformationService = false;
            // Upgrade scripts are copied in, used by the database upgrade, then deleted from the
            // install directory.
            this.installHelper.CopyUpgradeDatabaseScripts(installLog, 20);
            this.installHelper.UpdateUpgradeExeConfigSettings(installLog, 30);
            this.installHelper.UpgradeDatabases(installLog, 50);
            this.installHelper.UpdateDatabaseArtifects(installLog, 80);
            this.installHelper.DeleteDataBaseScriptFiles(installLog, installData.InstallDirectory);

            // The services for reporting and import are stopped whatever the install type.
            this.installHelper.StopServicesForReportingAndImport();
            if (installData.InstallType != AgilityConstants.InstallType.UpgradeDbOnly)
            {
                this.installHelper.RestartServices(90);
            }

            Logger.LogMessage("Ended  Upgrade Databaseb Only Install :: ", LogCategory.Information);
            // Passes the completion key at 100 percent.
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        /// <summary>
        /// Invokes specific functions for performing a silent install
        /// </summary>
        /// <param name="parameters">Parameters passed to the setup for silent install</param>
        public void SilentInstall(string[] parameters)
        {
            // Name of the log file used for every report in this method.
            string fileName = "CorvaneTaldeRoSilentInstallLog.txt";

            ConfigurationManager silentinstallconfigManager = new ConfigurationManager();
            Logger.LogMessage("Started  Silent Install :: ", LogCategory.Information);
            Logger.LogMessage("Before  CreateSilentInstallData :: ", LogCategory.Information);
            // The parameters are read as silent install XML and turned into install data in one
            // step.
            ConfigurationEntity installData = silentinstallconfigManager.CreateSilentInstallData(silentinstallconfigManager.ReadSilentInstallXML(parameters));
            Logger.LogMessage("After  CreateSilentInstallData :: ", LogCategory.Information);

            // Accounts of the GMSA and SMSA kinds are given blank passwords before any check runs.
            installData.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(installData.IdentityInformation);

            try
            {
                // A pending reboot is reported as PENDING_RESTART through the silent error log.
                if (InstallManager.PendingReeboot())
                {
                    this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("PENDING_RESTART", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                }

                // With no resource user name in the input, the logged-on user is used.
                if (string.IsNullOrWhiteSpace(installData.KTAResourceUserName))
                {
                    installData.KTAResourceUserName = AgilityCommon.GetLoggedOnUser();
                }

                // An empty site root falls back to the default in AgilityConstants.
                if (string.IsNullOrEmpty(installData.SiteRoot))
                {
                    installData.SiteRoot = AgilityConstants.DefaultSiteRoot;
                }

                // Checks the IIS binding that matches the SSL choice before the database checks
                // run.
                this.BindingConfigured(installData, fileName);
                LoggingEntity installLog = new LoggingEntity();

                // A default data set whose SQL scripts are copied into the input data further
                // down.
                ConfigurationEntity silentinstallDefaultData = silentinstallconfigManager.CreateInstallDataDefaultValues(null);
                // Reports CERT_HASH_EMPTY only when the license service is chosen, the certificate
                // hash fails the check for the SSL setting and the type is not WebServer.
                if (installData.ServicesInstallOptions.LicenseService && InstallCommon.IsCertHashNullOrEmpty(installData.LicenseServer.EnableSSL, installData.LicenseServer.Certificate) && installData.InstallType != AgilityConstants.InstallType.WebServer)
                {
                    this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("CERT_HASH_EMPTY", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                }

                // Either flag sets both; for example, InstallDatabases false with UpdateDatabases
                // true ends with both true.
                if (installData.DatabaseInformation.InstallDatabases || installData.UpdateDatabases)
                {
                    installData.UpdateDatabases = true;
                    installData.DatabaseInformation.InstallDatabases = true;
                }

                if (installData != null && installData.DatabaseInformation != null && installData.InstallType != AgilityConstants.InstallType.WebServer)
                {
                    // Whitespace is removed from all six server names; for example, "db 01\inst 2"
                    // becomes "db01\inst2".
                    installData.DatabaseInformation.Main.Server = Regex.Replace(installData.DatabaseInformation.Main.Server, @"\s+", string.Empty);
                    installData.DatabaseInformation.Audit.Server = Regex.Replace(installData.DatabaseInformation.Audit.Server, @"\s+", string.Empty);
                    installData.DatabaseInformation.FinishedJobs.Server = Regex.Replace(installData.DatabaseInformation.FinishedJobs.Server, @"\s+", string.Empty);
                    installData.DatabaseInformation.DataLayer.Server = Regex.Replace(installData.DatabaseInformation.DataLayer.Server, @"\s+", string.Empty);
                    installData.DatabaseInformation.ReportingAnalytics.Server = Regex.Replace(installData.DatabaseInformation.ReportingAnalytics.Server, @"\s+", string.Empty);
                    installData.DatabaseInformation.ReportingStaging.Server = Regex.Replace(installData.DatabaseInformation.ReportingStaging.Server, @"\s+", string.Empty);

                    // Copies the default SQL scripts and server types in, then checks the
                    // authentication settings of each database.
                    InitialiseDatabaseSQLScripts(installData, silentinstallDefaultData);
                    this.ValidateAuthenticationModes(installData, fileName);                   
                }
                //Set the install mode to silent mode
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                // Starts as a new or upgrade database install; the else branch below changes it to
                // skip database creation.
                ConfigPrerequisiteEntity silentinstallPrereq = new ConfigPrerequisiteEntity();
                silentinstallPrereq.InstallType = installData.InstallType;
                silentinstallPrereq.InstallDatabaseType = AgilityConstants.InstallDatabaseType.NewUpgradeDatabase;
                silentinstallPrereq.IdentityInformation = installData.IdentityInformation;

                // Both account flags set at once are reported as DATA_WARNING; if the run goes on,
                // the system account wins because it is applied second below.
                if (installData.IdentityInformation.RunAsNetworkServiceAccount && installData.IdentityInformation.RunAsSystemAccount)
                {
                    this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DATA_WARNING", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                }

                // Database checks run only when databases are to be updated on a type other than
                // WebServer.
                if (installData.UpdateDatabases && installData.InstallType != AgilityConstants.InstallType.WebServer)
                {
                    silentinstallPrereq.InstallDatabaseType = AgilityConstants.InstallDatabaseType.NewUpgradeDatabase;
                    bool isAzureADAuth = AgilityCommon.UseAzureADAuthentication(installData.DatabaseInformation.Main, installData.InstallAction);
                    // A non-empty result names existing databases and is passed as the detail of
                    // the DB_OVERWRITE error when overwriting is off.
                    string databaseExists = DBHelper.DatabasesExists(installData.DatabaseInformation, isAzureADAuth);
                    if (!string.IsNullOrEmpty(databaseExists) && installData.UpdateDatabases && !installData.DatabaseInformation.OverwriteIfExisting)
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_OVERWRITE", databaseExists), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                    }

                    // With overwriting on, the existing databases must pass
                    // CheckDBCompatibleToOverwrite or DB_OVERWRITE_NOT_COMPATIBLE is reported.
                    if (installData.UpdateDatabases && installData.DatabaseInformation.OverwriteIfExisting && !InstallCommon.CheckDBCompatibleToOverwrite(installData))
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_OVERWRITE_NOT_COMPATIBLE", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                    }

                    if (installData.CaptureConfiguration == null)   //If *.xml file is null means we are skipping the capture authentication details.
                    {
                        installData.CaptureConfiguration = new CaptureConfigurationEntity();
                    }

                    // Runs after the empty capture configuration is filled in, so it always
                    // receives an object.
                    this.installHelper.ValidateCaptureDataStorageSettings(installData, fileName);                   
                }
                else
                {
                    // Without a database update, creation is skipped and overwriting is turned
                    // off.
                    silentinstallPrereq.InstallDatabaseType = AgilityConstants.InstallDatabaseType.SkipDatabaseCreation;
                    installData.DatabaseInformation.OverwriteIfExisting = false;
                }

                // The prerequisite check counts services as installed when either the license or
                // the transformation service is chosen.
                if (installData.ServicesInstallOptions.LicenseService || installData.ServicesInstallOptions.TransformationService)
                {
                    silentinstallPrereq.InstalledServices = true;
                }
                else
                {
                    silentinstallPrereq.InstalledServices = false;
                }

                // Sets the installed connector flags that the next three checks read.
                InstallCommon.GetInstalledMCVersionInfo(installData); // Read the connectors versions installed

                // Each import connector instance already installed is taken out of the services to
                // install, so it is not installed again.
                if (installData.ImportConnectorInstalled)
                {
                    installData.ServicesInstallOptions.ImportService = false;
                }

                if (installData.ImportConnectorInstance2Installed)
                {
                    installData.ServicesInstallOptions.ImportServiceInstance2 = false;
                }
                
                if (installData.ImportConnectorInstance3Installed)
                {
                    installData.ServicesInstallOptions.ImportServiceInstance3 = false;
                }

                // Service accounts get a fixed user name and the dummy password; for example, with
                // both flags set the user ends as the local system account.
                if (installData.IdentityInformation.RunAsNetworkServiceAccount)
                {
                    installData.IdentityInformation.UserName = Constants.NetworkServiceAccount;
                    installData.IdentityInformation.Password = Constants.DummyPassword;
                }

                if (installData.IdentityInformation.RunAsSystemAccount)
                {
                    installData.IdentityInformation.UserName = Constants.LocalSystemAccount;
                    installData.IdentityInformation.Password = Constants.DummyPassword;
                }

                // A database-only upgrade runs its own checks and skips the prerequisite check
                // entirely.
                if (installData.InstallType == AgilityConstants.InstallType.UpgradeDbOnly)
                {
                    ValidateDatabasesForUpgradeDatabasesOnly(installData, this.installHelper, fileName);
                    IInstaller installer = new Installer(installData);
                    installer.UpgradeDbOnlyInstall(installData, installLog);
                }
                else
                    if (PrerequisiteManager.IsAllCompulsorySoftwarePresent(silentinstallPrereq, installData.ServicesInstallOptions.CoreServices))
                {
                    // A new installer is built so its helper works from the final install data
                    // rather than from this instance's data.
                    IInstaller installer = new Installer(installData);
                    
                    // Import connector installs are forced to run without SSL and with Windows
                    // authentication.
                    if (installData.InstallType == AgilityConstants.InstallType.ImportConnector)
                    {
                        installData.SslEnabled = false;
                        installData.AuthenticationMode = AgilityConstants.AuthType.Windows;
                    }

                    if (installData.InstallType == AgilityConstants.InstallType.WebServer)
                    {
                        //Change Webserver install to client install during silent/unattended install.
                        installer.ClientInstall(installData, installLog);
                    }
                    else
                    {
                        // After the install, the existing license server is saved for a
                        // database-only install.
                        installer.Install(installData, installLog);
                        this.installHelper.SaveExistingLicenseServerForDBOnlyInstall(fileName, installData);
                    }
                }
                else
                {
                    // Missing prerequisites end the process with exit code 2, so the final log
                    // below is not written for that case.
                    installLog.ErrorsOccurred = true;
                    Environment.Exit(2);
                }

                Logger.LogMessage("Ended  Silent Install :: ", LogCategory.Information);
                // Writes the collected install log to the silent install log file.
                this.installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }
            catch (Exception ex)
            {
                // Any exception while configuring or installing goes to the event log and the log,
                // then ends the process with exit code 2.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, installData, fileName);
                Logger.LogMessage("Error configuring silent install, setup will now exit. :: " + ex.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Validates authentication mode
        /// </summary>
        /// <param name="installData">Configuration data required for the installer</param>
        /// <param name="fileName">File name</param>
        private void ValidateAuthenticationModes(ConfigurationEntity installData, string fileName)
        {
            // Stops at the first failing database; for example, a database using an Azure AD
            // password with Windows authentication also on reports
            // WINDOWS_AND_AZURE_AD_AUTHENTICATION_TRUE and leaves later databases unchecked.
            foreach (DatabaseEntity item in installData.DatabaseInformation)
            {
                // All three Azure AD modes conflict with Windows authentication on the same
                // database.
                if (item != null && (item.Security.AzureActiveDirectoryAuthentication == AgilityConstants.AzureActiveDirectoryAuthentication.AzureActiveDirectoryPassword ||
                   item.Security.AzureActiveDirectoryAuthentication == AgilityConstants.AzureActiveDirectoryAuthentication.SystemAssignedManagedIdentity ||
                   item.Security.AzureActiveDirectoryAuthentication == AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity))
                {
                    if (item.Security.WindowsAuthentication)
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("WINDOWS_AND_AZURE_AD_AUTHENTICATION_TRUE", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                        return;
                    }
                }

                // A system-assigned managed identity needs a user name, a password and an identity
                // name.
                if (item != null && item.Security.AzureActiveDirectoryAuthentication == AgilityConstants.AzureActiveDirectoryAuthentication.SystemAssignedManagedIdentity)
                {
                    if (string.IsNullOrEmpty(item.Security.UserName) || string.IsNullOrEmpty(item.Security.Password) || string.IsNullOrEmpty(item.Security.ManagedIdentityName))
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("AZURE_AD_MANAGED_SYSTEM_IDENTITY_CHECK", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                        return;
                    }
                }

                // A user-assigned managed identity also needs the identity's client id.
                if (item != null && item.Security.AzureActiveDirectoryAuthentication == AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity)
                {
                    if (string.IsNullOrEmpty(item.Security.UserName) || string.IsNullOrEmpty(item.Security.Password) || string.IsNullOrEmpty(item.Security.ManagedIdentityName) || string.IsNullOrEmpty(item.Security.ManagedIdentityClientId))
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("AZURE_AD_MANAGED_USER_IDENTITY_CHECK", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Invokes specific functions for performing an express install
        /// </summary>
        /// <param name="installData">Configuration data required for the installer</param>
        /// <param name="installLog">Logs that are generated during installation</param>
        /// <param name="installer">Installer used to perform the express install</param>
        public void ExpressInstall(ConfigurationEntity installData, LoggingEntity installLog, IInstaller installer)
        {
            // Name of the error log used by the event log entry in the catch block.
            const string LogFile = "CorvaneTaldeRoInstallErrorLog.txt";
            try
            {
                // Express install fills in its own defaults, so only the identity information and
                // license choices come from the caller's data.
                this.installHelper.UpdateProgressBar("EXPRESS_INSTALL", 5, true);
                LoggingEntity installLoginstaller = new LoggingEntity();

                //Getting Express Install Default Values
                Logger.LogMessage("Before  SetupExpressInstallDefaultValues :: ", LogCategory.Information);
                // The returned object replaces installData, so everything below works on the
                // defaults.
                installData = this.installHelper.SetupExpressInstallDefaultValues(installData);
                Logger.LogMessage("After  SetupExpressInstallDefaultValues :: ", LogCategory.Information);

                // install db instance if it doesnt exist
                if (string.IsNullOrEmpty(DBInstaller.ExecuteDatabaseQuery(Constants.CheckSqlExpressQuery)))
                {
                    // SQL Express is installed and configured only when the check query returns an
                    // empty result.
                    this.installHelper.UpdateProgressBar("PROGRESS_SQLEXPRESS_INSTALL_TEXT", 10, true);
                    SQLExpressInstaller.Install(installData.IdentityInformation.UserName, installLog);
                    Logger.LogMessage("Before  ConfigureSQlExpress :: ", LogCategory.Information);
                    SQLExpressInstaller.Configure(installLog); // Express install default sqlexpress instance is set up
                    Logger.LogMessage("After  ConfigureSQlExpress :: ", LogCategory.Information);
                }

                DatabaseEntity main = installData.DatabaseInformation.Main;
                DatabaseEntity audit = installData.DatabaseInformation.Audit;
                DatabaseEntity finishedJobs = installData.DatabaseInformation.FinishedJobs;
                DatabaseEntity dataLayer = installData.DatabaseInformation.DataLayer;
                // The chained assignment gives all six databases the same server, the one returned
                // by GetSqlInstance.
                installData.DatabaseInformation.ReportingAnalytics.Server = installData.DatabaseInformation.ReportingStaging.Server = dataLayer.Server = finishedJobs.Server = audit.Server = main.Server = SQLExpressInstaller.GetSqlInstance();

                // Passing installData as both arguments makes the script copies assign each value
                // to itself, so only the server types and the three entries built from Main
                // change.
                InitialiseDatabaseSQLScripts(installData, installData);

                // confirm if all the pre-requisites are met before calling install
                if (PrerequisiteManager.IsAllCompulsorySoftwarePresent(new ConfigPrerequisiteEntity() { InstallType = AgilityConstants.InstallType.Fullinstall, InstallDatabaseType = AgilityConstants.InstallDatabaseType.NewUpgradeDatabase, IdentityInformation = installData.IdentityInformation, InstalledServices = true }, installData.ServicesInstallOptions.CoreServices))
                {
                    // Skipping activation points the license server at localhost on port 3581 and
                    // marks the license as skipped.
                    if (installData.SkipLicenseActivation)
                    {
                        installData.LicenseServer.LicenseServerName = "localhost";
                        installData.LicenseServer.PortNumber = 3581;
                        installData.LicenseServer.SkipLicense = true;
                    }
                    else
                    {
                        installData.LicenseServer.SkipLicense = false;
                    }

                    // A new installer is built for the defaults, and the caller's panel is passed
                    // to it so progress shows in the same place.
                    Installer installerFactory = new Installer(installData);
                    installerFactory.InvokingPanel = installer.InvokingPanel;
                    installerFactory.Install(installData, installLog);
                }
                else
                {
                    installLoginstaller.ErrorsOccurred = true;
                    // The prerequisite failure is added to the caller's log as
                    // PREREQUISITE_NOT_MET.
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "PREREQUISITE_NOT_MET"));
                }
            }
            catch (Exception ex)
            {
                // Unlike the silent methods, exceptions here set ErrorsOccurred on the log and
                // return without ending the process.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_EXPRESS_INSTALL"), string.Empty, installData, LogFile);
                Logger.LogMessage("Error on Express install, setup will now exit. :: " + ex.ToString(), LogCategory.Error);
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// Initialises database SQL scripts
        /// </summary>
        /// <param name="installData">Actual install data</param>
        /// <param name="silentinstallDefaultData">Input install data</param>
        private static void InitialiseDatabaseSQLScripts(ConfigurationEntity installData, ConfigurationEntity silentinstallDefaultData)
        {
            // The six main databases take their SQL scripts from the second argument.
            installData.DatabaseInformation.Main.SqlScript = silentinstallDefaultData.DatabaseInformation.Main.SqlScript;
            installData.DatabaseInformation.Audit.SqlScript = silentinstallDefaultData.DatabaseInformation.Audit.SqlScript;
            installData.DatabaseInformation.FinishedJobs.SqlScript = silentinstallDefaultData.DatabaseInformation.FinishedJobs.SqlScript;
            installData.DatabaseInformation.DataLayer.SqlScript = silentinstallDefaultData.DatabaseInformation.DataLayer.SqlScript;
            installData.DatabaseInformation.ReportingAnalytics.SqlScript = silentinstallDefaultData.DatabaseInformation.ReportingAnalytics.SqlScript;
            installData.DatabaseInformation.ReportingStaging.SqlScript = silentinstallDefaultData.DatabaseInformation.ReportingStaging.SqlScript;

            // Each server type is worked out from a connection string built for that database, so
            // the server names must already be final.
            installData.DatabaseInformation.Main.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.Main));
            installData.DatabaseInformation.Audit.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.Audit));
            installData.DatabaseInformation.FinishedJobs.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.FinishedJobs));
            installData.DatabaseInformation.DataLayer.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.DataLayer));
            installData.DatabaseInformation.ReportingAnalytics.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.ReportingAnalytics));
            installData.DatabaseInformation.ReportingStaging.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.ReportingStaging));

            // Assigning non initialized entities/values to main entity
            installData.DatabaseInformation.Forms = silentinstallDefaultData.DatabaseInformation.Forms;
            // Forms gets the default entity from the second argument, then takes Main's name,
            // server, security and server type.
            installData.DatabaseInformation.Forms.DatabaseName = installData.DatabaseInformation.Main.DatabaseName;
            installData.DatabaseInformation.Forms.Server = installData.DatabaseInformation.Main.Server;
            installData.DatabaseInformation.Forms.Security = installData.DatabaseInformation.Main.Security;
            installData.DatabaseInformation.Forms.DatabaseServerType = installData.DatabaseInformation.Main.DatabaseServerType;

            // Licensing is built the same way, on Main's settings.
            installData.DatabaseInformation.Licensing = silentinstallDefaultData.DatabaseInformation.Licensing;
            installData.DatabaseInformation.Licensing.DatabaseName = installData.DatabaseInformation.Main.DatabaseName;
            installData.DatabaseInformation.Licensing.Server = installData.DatabaseInformation.Main.Server;
            installData.DatabaseInformation.Licensing.Security = installData.DatabaseInformation.Main.Security;
            installData.DatabaseInformation.Licensing.DatabaseServerType = installData.DatabaseInformation.Main.DatabaseServerType;

            // The front office server entry is built the same way, so all three of these point at
            // the main database.
            installData.DatabaseInformation.GaltarixFrontOfficeServer = silentinstallDefaultData.DatabaseInformation.GaltarixFrontOfficeServer;
            installData.DatabaseInformation.GaltarixFrontOfficeServer.DatabaseName = installData.DatabaseInformation.Main.DatabaseName;
            installData.DatabaseInformation.GaltarixFrontOfficeServer.Server = installData.DatabaseInformation.Main.Server;
            installData.DatabaseInformation.GaltarixFrontOfficeServer.Security = installData.DatabaseInformation.Main.Security;
            installData.DatabaseInformation.GaltarixFrontOfficeServer.DatabaseServerType = installData.DatabaseInformation.Main.DatabaseServerType;
        }

        /// <summary>
        /// Validate for upgrade db only input and check for databases existence and version info
        /// </summary>
        /// <param name="installData">Input install data</param>
        /// <param name="installHelper">Install helper</param>
        /// <param name="fileName">File name</param>
        private static void ValidateDatabasesForUpgradeDatabasesOnly(ConfigurationEntity installData, InstallHelper installHelper, string fileName)
        {
            // Get the installed product version
            string dbConnectionString = AgilityCommon.GetConnectionString(installData.DatabaseInformation.Main, false);
            // The installed version is read from the main database using the default schema name.
            installData.InstalledProductVersion = DBHelper.GetTaldeRoProductVersion(dbConnectionString, AgilityConstants.DefaultSchemaName);
            // The action is set to a database upgrade before the checks run.
            installData.InstallAction = AgilityConstants.InstallAction.DatabaseUpgrade;

            // Check if db names're null
            if (InstallCommon.CheckForNullDatabaseNames(installData.DatabaseInformation))
            {
                // Null database names are reported as DB_NAMES_NULL.
                installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_NAMES_NULL", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }

            // Check if databases for upgrade exist
            string databaseExists = DBHelper.DatabasesExists(installData.DatabaseInformation, false);
            // An empty result means none of the databases to upgrade were found, reported as
            // DB_NOTEXIST.
            if (string.IsNullOrEmpty(databaseExists))
            {
                installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_NOTEXIST", databaseExists), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }

            // Check is db version is valid
            if (!InstallCommon.ValidDBVersionForUpgrade(installData))
            {
                // A database version that is not valid for upgrade is reported as
                // DB_ALREADY_UPGRADED.
                installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }
        }

        /// <summary>
        /// Validates whether https bindings are configured for core services
        /// </summary>
        /// <param name="installData">Confriguration data required for the installer</param>
        /// <param name="fileName">File name</param>
        private void BindingConfigured(ConfigurationEntity installData, string fileName)
        {
            // Bindings are checked only when core services are chosen.
            if (installData.ServicesInstallOptions.CoreServices)
            {
                // With SSL on, an HTTPS binding must exist; otherwise an HTTP binding must exist.
                if (installData.SslEnabled)
                {
                    if (!InstallCommon.IsHttpsBindingConfigured(installData))
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("HTTPS_BINDING_REQUIRED_OP", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                        return;
                    }
                }
                else
                {
                    if (!InstallCommon.IsHttpBindingConfigured(installData))
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("HTTP_BINDING_REQUIRED", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Performs silent upgrade based on the input parameters
        /// </summary>
        /// <param name="parameters">Parameters used for upgrade</param>
        public void SilentUpgrade(string[] parameters)
        {
            try
            {
                // Log file name used for the checks before the upgrade; the final log uses a
                // different name below.
                string fileName = "CorvaneTaldeRoSilentInstallLog.txt";
                ConfigurationManager silentInstallConfigMngr = new ConfigurationManager();                
                LoggingEntity installLog = new LoggingEntity();
                // An empty data object is made first so the pending restart report has install
                // data to log against.
                ConfigurationEntity installData = new ConfigurationEntity();

                // Check for pending restart
                if (InstallManager.PendingReeboot())
                {
                    this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("PENDING_RESTART", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                }

                // Replaces the empty data with the data read from the parameters and the upgrade
                // defaults.
                installData = this.AssignValuesToSilentUpgrade(parameters, fileName, silentInstallConfigMngr, installData);
                // Log file name for the final upgrade log.
                const string FileName = "CorvaneTaldeRoSilentUpgradeLog.txt";                

                // Reads the installed connector versions and then sets the installed flags for new
                // channel connectors.
                InstallCommon.GetMCInstalledVersionsInfoOnUpgrade(installData); // Read the connectors versions installed

                // Set the Installed flag on Installation Data for new channel connectors based on the installed version
                InstallCommon.SetInstalledMCVersionInfoOnUpgrade(installData);
                // The installer is built before the CPU server check; the license settings set
                // below change the same data object it was given.
                IInstaller installer = new Installer(installData);

                // For upgrade, ensure that valid license server is getting activated
                string cpuServer = string.Empty;
                // An installed CPU server forces the transformation server on and license
                // activation not skipped; otherwise the transformation server is turned off.
                if (InstallCommon.IsCPUServerInstalled(ref cpuServer))
                {
                    installData.InstallTransformationServer = true;
                    installData.LicenseServer.SkipLicense = false;
                }
                else
                {
                    installData.InstallTransformationServer = false;
                }

                // The Upgrade action runs a full upgrade; any other action runs only the database
                // upgrade.
                if (installData.InstallAction == AgilityConstants.InstallAction.Upgrade)
                {
                    installer.UpgradeTaldeRo(installData, installLog);
                }
                else
                {
                    installer.UpgradeDbOnlyInstall(installData, installLog);
                }

                // Writes the collected log to the upgrade log file.
                this.installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UPGRADE_LOG"), installData, FileName);
            }
            catch (Exception ex)
            {
                // Any exception ends the process with exit code 2.
                Logger.LogMessage("Fatal error Occurred when upgrading, application will exit. :: " + ex.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Performs silent hotfix install
        /// </summary>
        public void SilentHotFixInstall()
        {
            try
            {
                ConfigurationManager hotfixconfigManager = new ConfigurationManager();

                LoggingEntity installLog = new LoggingEntity();
                ConfigurationEntity installData = new ConfigurationEntity();

                // The hotfix reads its XML from fixed parameters in Constants rather than from
                // Arguments.
                string[] silentHotfixParametes = Constants.SilentHotfixParametes;

                // Get installation config
                ConfigurationEntity silentInstallData = hotfixconfigManager.CreateSilentInstallData(
                   hotfixconfigManager.ReadSilentInstallXML(silentHotfixParametes));

                // Only the Docker flag and the two database flags are taken from the silent XML;
                // everything else comes from the hotfix defaults.
                installData.IsDocker = silentInstallData.IsDocker;
                installData.UpdateDatabases = silentInstallData.UpdateDatabases;
                // A missing compatibility value becomes false, so the HasValue check below always
                // passes.
                installData.CheckDatabaseCompatibility = silentInstallData.CheckDatabaseCompatibility ?? false;

                // A compatibility check or a database update request both lead to a database
                // update.
                if ((installData.CheckDatabaseCompatibility.HasValue
                    && installData.CheckDatabaseCompatibility.Value)
                    || installData.UpdateDatabases)
                {
                    installData.UpdateDatabases = true;
                }

                // The hotfix action is set before the defaults are created.
                installData.InstallAction = AgilityConstants.InstallAction.HotFix;
                installData = hotfixconfigManager.CreateHotFixInstallDefaultValues(installData);
                installData.InstallMode = AgilityConstants.InstallMode.Silent;

                // Without core services, a database check or update needs the web config file in
                // the install directory; otherwise DB_COMPATIBILITY_CHECK_ERROR_SILENT is
                // reported.
                if (!installData.ServicesInstallOptions.CoreServices && (Convert.ToBoolean(installData.CheckDatabaseCompatibility,
                    CultureInfo.InvariantCulture) || installData.UpdateDatabases) && !File.Exists(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile))
                {
                    this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("DB_COMPATIBILITY_CHECK_ERROR_SILENT", string.Empty),
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                        installData,
                        "CorvaneTaldeRoSilentHotFixLog.txt");
                }

                // Check arguments passed
                if (Arguments != null && Arguments.Length > 0)
                {
                    // Arguments is the static field, so its contents must be set before this
                    // method runs.
                    foreach (var item in Arguments)
                    {
                        // Matches any argument containing STARTSERVICES in any case.
                        if (item.ToUpperInvariant().Contains("STARTSERVICES"))
                        {
                            // The value is the text after the first equals sign; for example,
                            // "StartServices=true" has the sign at index 13, so "true" is parsed.
                            var index = item.IndexOf("=");
                            // An argument with no equals sign gives index -1, so the whole
                            // argument is parsed and Convert.ToBoolean throws FormatException,
                            // which the catch below turns into exit code 2.
                            installData.StartServices = Convert.ToBoolean(item.Substring(index + 1, item.Length - (index + 1)).Trim());
                        }
                    }
                }

                string cpuServer = string.Empty;
                // An installed CPU server turns the transformation server on and license
                // activation not skipped.
                if (InstallCommon.IsCPUServerInstalled(ref cpuServer))
                {
                    installData.InstallTransformationServer = true;
                    installData.LicenseServer.SkipLicense = false;
                }

                var patchManager = new PatchManager();
                // The hotfix runs only when PatchManager accepts the existing install; otherwise
                // HOTFIX_ERROR_TEXT is logged and errors are marked.
                if (patchManager.IsValidInstallForHotFix())
                {
                    IInstaller installer = new Installer(installData);
                    installer.HotFixInstall(installData, installLog);
                }
                else
                {
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "HOTFIX_ERROR_TEXT"));
                    installLog.ErrorsOccurred = true;
                }

                // Writes the hotfix log to its own log file.
                this.installHelper.LoggingSilentModeErrors(installLog, "Silent HotFix Log", installData, "CorvaneTaldeRoSilentHotFixLog.txt");
            }
            catch (Exception ex)
            {
                // Any exception ends the process with exit code 2.
                Logger.LogMessage("Fatal error Occurred when HotFixing, application will exit. :: " + ex.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Performs silent uninstall
        /// </summary>
        public void SilentUnInstall()
        {
            // The file name and success message start as uninstall values and switch to upgrade
            // values for a silent database upgrade.
            string fileName = "CorvaneTaldeRoSilentUnInstallLog.txt";
            Logger.LogMessage("Started  SilentUnInstall :: ", LogCategory.Information);
            string sucessMessage = ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UNINSTALL_LOG");
            var installData = new ConfigurationEntity();
            try
            {
                ConfigurationManager silentinstallconfigManager = new ConfigurationManager();
                LoggingEntity silentinstallLog = new LoggingEntity();
                string reportingAnalyticsDatabaseName = string.Empty;
                string reportingStagingDatabaseName = string.Empty;
                string password = string.Empty;
                Logger.LogMessage("Before  CreateSilentInstallData :: ", LogCategory.Information);
                // Reads the XML from the static Arguments field.
                installData = silentinstallconfigManager.CreateSilentInstallData(silentinstallconfigManager.ReadSilentInstallXML(Arguments));
                Logger.LogMessage("After  CreateSilentInstallData :: ", LogCategory.Information);
                // The password and the two reporting database names are kept before the defaults
                // are applied, because the defaults replace them.
                password = installData.IdentityInformation.Password;

                reportingAnalyticsDatabaseName = installData.DatabaseInformation.ReportingAnalytics.DatabaseName;
                reportingStagingDatabaseName = installData.DatabaseInformation.ReportingStaging.DatabaseName;

                //Set the install mode to silent mode
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                // Applies the uninstall and repair defaults to the same data object.
                silentinstallconfigManager.CreateUninstallAndRepairDefaultValues(installData);

                // Puts back the password kept before the defaults were applied.
                installData.IdentityInformation.Password = password;
                Installer installer = new Installer(installData);

                // A silent database upgrade goes through this uninstall entry point and runs only
                // the database upgrade.
                if (installData.InstallAction == AgilityConstants.InstallAction.SilentDatabaseUpgrade)
                {
                    fileName = "CorvaneTaldeRoSilentUpgradeLog.txt";
                    sucessMessage = ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UPGRADE_LOG");

                    // Without an installed version, the version checks are skipped and the upgrade
                    // runs directly.
                    if (!string.IsNullOrEmpty(installData.InstalledProductVersion))
                    {
                        var installedVersion = InstallCommon.GetInstalledProductVersionInfo(installData.InstalledProductVersion);
                        // An installed version equal to the product version in all four parts is
                        // reported as DB_ALREADY_UPGRADED.
                        if (installedVersion.Major == ProductInfo.MajorVersion
                            && installedVersion.Minor == ProductInfo.MinorVersion
                            && installedVersion.Build == ProductInfo.ServicePackVersion
                            && installedVersion.Revision == ProductInfo.HotFixVersion)
                        {
                            this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                        }

                        //Any version above 7.1 will have new set of databases, so exclude it.
                        if (installedVersion.Major == 7 && installedVersion.Minor < 1)
                        {
                            // For 7.0 installs, the reporting database names from the input
                            // replace the defaults before checking for existing upgrade databases.
                            installData.DatabaseInformation.ReportingAnalytics.DatabaseName = reportingAnalyticsDatabaseName;
                            installData.DatabaseInformation.ReportingStaging.DatabaseName = reportingStagingDatabaseName;

                            // A non-empty result names existing upgrade databases, reported as
                            // DB_OVERWRITE when overwriting is off.
                            string databaseUpgradeExists = DBHelper.UpgradeDatabasesExists(installData.DatabaseInformation);
                            if (!string.IsNullOrEmpty(databaseUpgradeExists) && !installData.DatabaseInformation.OverwriteIfExisting)
                            {
                                this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_OVERWRITE", databaseUpgradeExists), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                            }
                        }
                    }

                    installer.UpgradeDbOnlyInstall(installData, silentinstallLog);
                }
                else
                {
                    // Runs a full removal in Uninstall mode with the silent log.
                    installer.Uninstall(installData, silentinstallLog, AgilityConstants.InstallAction.Uninstall);
                }

                Logger.LogMessage("Ended  SilentUnInstall :: ", LogCategory.Information);
                // Writes the log under the file name and message chosen above.
                this.installHelper.LoggingSilentModeErrors(silentinstallLog, sucessMessage, installData, fileName);
            }
            catch (Exception ex)
            {
                // Any exception is added to the event log under the current file name, then ends
                // the process with exit code 2.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL"), string.Empty, installData, fileName);
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit. :: " + ex.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Performs silent hotfix uninstall
        /// </summary>
        public void SilentHotfixUninstall()
        {
            // Log file name for the patch removal.
            const string FileName = "CorvaneTaldeRoSilentServicePackUnInstallLog.txt";
            var installData = new ConfigurationEntity();
            Logger.LogMessage("Started SilentHotfixUninstall. :: ", LogCategory.Information);
            try
            {
                ConfigurationManager silentinstallconfigManager = new ConfigurationManager();
                LoggingEntity silentinstallLog = new LoggingEntity();

                // No XML is read; the data comes only from the uninstall and repair defaults.
                installData = silentinstallconfigManager.CreateUninstallAndRepairDefaultValues(installData);

                // Set the install mode to silent mode
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                // The action is set to patch removal before the installer is built.
                installData.InstallAction = AgilityConstants.InstallAction.UnInstallPatch;

                IInstaller patchInstaller = new Installer(installData);
                // A new installer is built for the default data and removes the patch.
                patchInstaller.PatchUnInstall(installData, silentinstallLog);
                Logger.LogMessage("Ended SilentHotfixUninstall. :: ", LogCategory.Information);
                // The success text comes from the Strings resource class rather than
                // ResourceHelper.
                this.installHelper.LoggingSilentModeErrors(silentinstallLog, DataModel.Strings.SERVICEPACK_UNINSTALL, installData, FileName);
            }
            catch (Exception ex)
            {
                // Any exception goes to the event log, then ends the process with exit code 2.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL_SERVICE_PACK"), string.Empty, installData, FileName);
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit. :: " + ex.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Uninstalls the existing versions of connectors
        /// </summary>
        private void UninstallLegacyConnectors()
        {
            // Each legacy product is checked and removed independently, so any mix of them can be
            // removed in one call.
            if (InstallCommon.IsImportConnector22Installed())
            {
                // msiexec runs from a folder relative to the setup's startup path, with arguments
                // taken from Constants.
                InstallCommon.RunProcess("msiexec.exe", Constants.ImportConnector702UninstallArgs, Application.StartupPath + @"\..\KIC\Export\MC\");
            }

            if (InstallCommon.IsWSASender701Installed())
            {
                InstallCommon.RunProcess("msiexec.exe", Constants.WsaSender701UninstallArgs, Application.StartupPath + @"\..\Reporting\TAReportingService\");
            }

            if (InstallCommon.IsWSASender702Installed())
            {
                InstallCommon.RunProcess("msiexec.exe", Constants.WsaSender702UninstallArgs, Application.StartupPath + @"\..\Reporting\TAReportingService\");
            }
        }

        /// <summary>
        /// Invokes specific functions for performing DB Only Install
        /// </summary>
        /// <param name="installData">Installation configuration data</param>
        /// <param name="installLog">Logs generated during the installation</param>
        private void DbOnlyInstall(
            ConfigurationEntity installData,
            LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            Logger.LogMessage("Started DbOnlyInstall. :: ", LogCategory.Information);
            // Scripts are copied, used to set up the database, then deleted before the connections
            // are set.
            this.installHelper.CopyDbScriptFiles(installLog, 20);
            this.installHelper.SetupTaldeRoDatabase(installLog, 30);
            this.installHelper.DeleteDataBaseScriptFiles(installLog, installData.InstallDirectory);

            // Connections are set before the session id is read, and that id feeds the keys and
            // the package import.
            this.installHelper.SetDatabaseConnections(installData);
            string systemSessionId = DBInstaller.GetSystemSessionId(installData);
            this.installHelper.SetSecurityKey(systemSessionId, installLog);
            this.installHelper.GenerateAndUpdateThinClientSecurityKeys(systemSessionId, installLog);
            this.installHelper.GenerateRecoveryModeSessionId(systemSessionId, installLog);
            // The server data gets the capture configuration before the install directory changes
            // below.
            this.installHelper.UpdateServerDataWithCaptureConfiguration();
            // The install directory becomes the folder of the running assembly, with a trailing
            // backslash, before packages are imported.
            installData.InstallDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";
            // Packages are imported with the session id read above.
            this.installHelper.ImportSystemPackages(systemSessionId, installLog, 70);
            this.installHelper.UpdateProductVersion(installLog, 90);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended DbOnlyInstall. :: ", LogCategory.Information);
        }

        /// <summary>
        /// Invokes specific functions for performing RTTS Install
        /// </summary>
        /// <param name="installData">Installation configuration data</param>
        /// <param name="installLog">Logs generated during the installation</param>
        private void RttsInstall(
            ConfigurationEntity installData,
            LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            Logger.LogMessage("Started RttsInstall. :: ", LogCategory.Information);

            // RTTS installs copy files and update configs but create no database and install no
            // services.
            this.installHelper.CopyAgilityFiles(installLog, 20);
            // Connections are set from the existing database information, with no database setup.
            this.installHelper.SetDatabaseConnections(installData);
            this.installHelper.UpdateConfigFiles(installLog, 40);
            this.installHelper.UpdateSSLSettings(installLog, 50);
            this.installHelper.UpdateAuthenticationSettings(installLog, 50);
            this.installHelper.UpdateAppSettingValuesForCleanInstall();
            // The web application is created after the config, SSL and authentication updates.
            this.installHelper.CreateWebApplication(installLog, 55);
            this.installHelper.SetupNonInteractiveTSServer(installLog);
            this.installHelper.RegisterScritptingEngineDllToGac(installLog, 70);
            // RTTS installs register through their own registration step.
            this.installHelper.RegisterProductForRtts(installLog, 95);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended RttsInstall. :: ", LogCategory.Information);
        }

        /// <summary>
        /// Invokes specific fucntions for performing a RTTS Hotfix Install
        /// </summary>
        /// <param name="installData">Installation configuration data</param>
        /// <param name="installLog">Logs generated during the installation</param>
        private void RttsHotFixInstall(
            ConfigurationEntity installData,
            LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            Logger.LogMessage("Started RttsHotFixInstall. :: ", LogCategory.Information);

            // Relies on HotFixInstall having loaded the RTTS config set before this point; the
            // configs are saved over the copied files.
            this.installHelper.CopyAgilityFiles(installLog, 20);
            // The current product version is read here at save time, after the files are copied.
            this.configHelper.SaveConfigstoDiskfromMemory(installLog, InstallCommon.GetCurrentProductVersion(), installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
            this.installHelper.SetupNonInteractiveTSPatch(installLog);
            // The pool starts before the scripting engine is registered.
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StartPool();
            }

            this.installHelper.RegisterScritptingEngineDllToGac(installLog, 70);
            this.installHelper.RegisterProductForRtts(installLog, 95);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended RttsHotFixInstall. :: ", LogCategory.Information);
        }

        /// <summary>
        /// Invokes specific functions for performing a RTTS Upgrade
        /// </summary>
        /// <param name="installData">Installation configuration data</param>
        /// <param name="installLog">Logs generated during the installation</param>
        private void PerformRttsUpgrade(
            ConfigurationEntity installData,
            LoggingEntity installLog)
        {
            // Holds only the messages from loading the RTTS configs, which replace installLog's
            // messages after Uninstall.
            LoggingEntity uninstallLog = new LoggingEntity();
            this.installHelper.UpdateProgressBar("UPGRADE_TALDERO", 10, true);

            // Get the installed Product version.
            Logger.LogMessage("Started PerformRttsUpgrade. :: ", LogCategory.Information);
            // Read before Uninstall and passed to the config save.
            var previousProductVersion = InstallCommon.GetPreviousProductVersion();
            this.configHelper.ConstructRTTSConfigsList(installData.InstallDirectory);
            // The RTTS config set is loaded into memory before Uninstall removes the files, for
            // the same reason as in UpgradeTaldeRo.
            this.configHelper.LoadConfigsToInMemoryAsDOM(uninstallLog);

            // Uninstall the previous RTTS product
            this.Uninstall(installData, installLog, AgilityConstants.InstallAction.Upgrade);
            // Drops any messages Uninstall added and keeps those from loading the configs.
            installLog.Messages.Clear();
            installLog.Messages.AddRange(uninstallLog.Messages);

            // upgrade the product to latest version
            installData.InstallType = AgilityConstants.InstallType.RTTS;
            // The install type is forced to RTTS before the new files are copied, whatever it was
            // before.
            this.installHelper.CopyAgilityFiles(installLog, 20);
            this.configHelper.SaveConfigstoDiskfromMemory(installLog, previousProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
            this.installHelper.CreateWebApplication(installLog, 70);
            this.installHelper.SetupNonInteractiveTSServer(installLog);
            this.installHelper.RegisterScritptingEngineDllToGac(installLog, 75);
            this.installHelper.RegisterProductForRtts(installLog, 95);
            // Database script files left from the RTTS upgrade are deleted before the final
            // progress update.
            this.installHelper.DeleteDataBaseScriptFilesForRTTSUpgrade(installLog);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended PerformRttsUpgrade. :: ", LogCategory.Information);
        }

        /// <summary>
        /// Assign values to silent upgrade based on input parameters
        /// </summary>
        /// <param name="parameters">Input parameters for silent upgrade</param>
        /// <param name="fileName">File name to this method</param>
        /// <param name="configManager">Configuration manager</param>
        /// <param name="installData">Install data</param>
        /// <returns>Returns the install data prepared for the upgrade</returns>
        private ConfigurationEntity AssignValuesToSilentUpgrade(string[] parameters, string fileName, ConfigurationManager configManager, ConfigurationEntity installData)
        {
            // These locals keep values from the silent XML that CreateUpgradeDefaultValues
            // replaces.
            string password = string.Empty;
            bool importWorkspacePackage = false;
            string reportingAnalyticsDatabaseName = string.Empty;
            string reportingStagingDatabaseName = string.Empty;
            bool updateDatabases = false;
            bool overwriteDatabase = false;
            bool enableSSL = false;
            string certificate = string.Empty;

            //converting the startup sequence parameters to installation entity object.
            installData = configManager.CreateSilentInstallData(configManager.ReadSilentInstallXML(parameters));
            // Every value to keep is read before the defaults are applied.
            updateDatabases = installData.UpdateDatabases;
            overwriteDatabase = installData.DatabaseInformation.OverwriteIfExisting;
            importWorkspacePackage = installData.ImportWorkspacePackage;
            enableSSL = installData.LicenseServer.EnableSSL;
            certificate = installData.LicenseServer.Certificate;
            password = installData.IdentityInformation.Password;
            reportingAnalyticsDatabaseName = installData.DatabaseInformation.ReportingAnalytics.DatabaseName;
            reportingStagingDatabaseName = installData.DatabaseInformation.ReportingStaging.DatabaseName;

            // Set the install data with default values required for an upgrade.
            installData = configManager.CreateUpgradeDefaultValues(installData);

            // The SSL setting, certificate, password and import workspace choice are always put
            // back; the database flags and reporting names are put back only for 7.0 installs
            // below.
            installData.LicenseServer.EnableSSL = enableSSL;
            installData.LicenseServer.Certificate = certificate;
            installData.IdentityInformation.Password = password;
            installData.ImportWorkspacePackage = importWorkspacePackage;
            // Reports CERT_HASH_EMPTY only when the license service is chosen, the certificate
            // hash fails the check and the type is not WebServer.
            if (installData.ServicesInstallOptions.LicenseService && InstallCommon.IsCertHashNullOrEmpty(installData.LicenseServer.EnableSSL, installData.LicenseServer.Certificate) && installData.InstallType != AgilityConstants.InstallType.WebServer)
            {
                this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("CERT_HASH_EMPTY", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }

            // Silent mode is set after the defaults so they cannot replace it.
            installData.InstallMode = AgilityConstants.InstallMode.Silent;

            // Refill the blank passwords for GMSA/SMSA accounts
            installData.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(installData.IdentityInformation);
            // The version checks run only with an installed version, a database update and a type
            // other than WebServer.
            if (!string.IsNullOrEmpty(installData.InstalledProductVersion) && installData.UpdateDatabases 
                && installData.InstallType != AgilityConstants.InstallType.WebServer)
            {
                var installedVersion = InstallCommon.GetInstalledProductVersionInfo(installData.InstalledProductVersion);
                // An installed version equal to the product version in all four parts is reported
                // as DB_ALREADY_UPGRADED.
                if (installedVersion.Major == ProductInfo.MajorVersion
                    && installedVersion.Minor == ProductInfo.MinorVersion
                    && installedVersion.Build == ProductInfo.ServicePackVersion
                    && installedVersion.Revision == ProductInfo.HotFixVersion)
                {
                    this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty), 
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                }

                if (installedVersion.Major == 7 && installedVersion.Minor < 1)
                {
                    // For 7.0 installs, the input's reporting names, update flag and overwrite
                    // flag replace the defaults; for example, an installed 7.1 keeps the default
                    // values.
                    installData.DatabaseInformation.ReportingAnalytics.DatabaseName = reportingAnalyticsDatabaseName;
                    installData.DatabaseInformation.ReportingStaging.DatabaseName = reportingStagingDatabaseName;
                    installData.UpdateDatabases = updateDatabases;
                    installData.DatabaseInformation.OverwriteIfExisting = overwriteDatabase;
                    // A non-empty result names existing upgrade databases, reported as
                    // DB_OVERWRITE when overwriting is off.
                    string databaseExists = DBHelper.UpgradeDatabasesExists(installData.DatabaseInformation);
                    if (!string.IsNullOrEmpty(databaseExists) && !installData.DatabaseInformation.OverwriteIfExisting)
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_OVERWRITE", databaseExists), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
                    }
                }
            }

            // Returns the data object built from the XML, so the caller's original object is not
            // the one returned.
            return installData;
        }
    }
}
