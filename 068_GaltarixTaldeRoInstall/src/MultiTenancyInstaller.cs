/*
 * Runs the multi-tenancy setup flows: client-tools install, server install, repair, hotfix,
 * upgrade, database-only upgrade, uninstall and patch rollback, plus silent variants driven by
 * settings read from an XML file. Each flow is a fixed sequence of calls on InstallHelper,
 * MultiTenancyInstallHelper, TenantManagementInstallHelper and ConfigHelper, with integer progress
 * values that rise towards 100. ConfigHelper keeps state between calls: a config list is built,
 * loaded into memory, and written back after new files are in place, so that order must hold. The
 * silent methods parse and check settings, report problems through LoggingSilentModeErrors, hand
 * the data to a new MultiTenancyInstaller, and end the process with exit code 2 on fatal failure.
 */
namespace Galtarix.TaldeRo.Install
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Agility.Common.Validation;
    using Agility.Install.PrerequisiteManager;
    using DalsaTix.Common;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using global::Galtarix.TaldeRo.Install;
    using global::Galtarix.TaldeRo.Install.Common;
    using global::Galtarix.TaldeRo.Install.DataModel;
    using global::Galtarix.TaldeRo.Install.HelperClasses;
    using PatchInstallerBase = Agility.Install.PatchInstallerBase;

    /// <summary>
    /// this class provide the implementation of the functionality to install Multi-Tenancy.
    /// </summary>
    public class MultiTenancyInstaller : IInstaller
    {
        /// <summary>
        /// Helper for files, web applications, services, registration and the progress bar. It is
        /// built from the constructor's installData together with this installer. Most calls made
        /// through it in this class pass no installData, so the object given at construction is the
        /// one these flows act on. That is why the silent methods build a fresh
        /// MultiTenancyInstaller from the data they parse before they run a flow.
        /// </summary>
        private InstallHelper installHelper;
        /// <summary>
        /// Holds the in-memory configuration between calls. A flow first builds a list with
        /// ConstructMultiTenancyConfigsList, ConstructPatchConfigsList or ConstructRTTSConfigsList.
        /// LoadConfigsToInMemoryAsDOM then reads those files into memory, and
        /// SaveConfigstoDiskfromMemory or UpdateConfigFilesOnDiskFromMemory writes them back later.
        /// Every flow here keeps that build, load, write order within the same instance.
        /// </summary>
        private ConfigHelper configHelper;
        /// <summary>
        /// Handles tenant and data centre databases, multi-tenancy config and SSL updates, service
        /// stop and restart, tenant inactivation and web application removal. Like installHelper,
        /// it receives the constructor's installData and this installer.
        /// </summary>
        private MultiTenancyInstallHelper multiTenancyInstallHelper;
        /// <summary>
        /// Creates the tenant management web application and its email settings. It is used only
        /// when InstallTenantManagementWebsite is true, and Install, HotFixInstall, the upgrade
        /// flow and SilentInstall each set that flag to false before their main steps run.
        /// </summary>
        private TenantManagementInstallHelper tenantManagementInstallHelper;
        /// <summary>
        /// Panel that shows action and progress text. SetAction and SetProgress call it without a
        /// null check, so it must be assigned through InvokingPanel or SetInvokingPanel before
        /// either of them is called.
        /// </summary>
        private ProgressPanel invokingPanel;

        /// <summary>
        /// The three install helpers share the same installData reference and each receives this
        /// installer. ConfigHelper takes no arguments; each flow gives it the install directory
        /// when it builds a config list.
        /// </summary>
        public MultiTenancyInstaller(ConfigurationEntity installData)
        {
            this.installHelper = new InstallHelper(installData, this);
            this.multiTenancyInstallHelper = new MultiTenancyInstallHelper(installData, this);
            this.tenantManagementInstallHelper = new TenantManagementInstallHelper(installData, this);
            this.configHelper = new ConfigHelper();
        }

        /// <summary>
        /// Reads and writes the same field that SetInvokingPanel assigns, so either way of
        /// assigning replaces the panel used by SetAction and SetProgress.
        /// </summary>
        public ProgressPanel InvokingPanel
        {
            get
            {
                return this.invokingPanel;
            }

            set
            {
                this.invokingPanel = value;
            }
        }

        public void SetInvokingPanel(ProgressPanel invokePanel)
        {
            this.invokingPanel = invokePanel;
        }

        /// <summary>
        /// Set the action text to be shown
        /// </summary>
        /// <param name="actionText">action text</param>
        public void SetAction(string actionText)
        {
            // Forwards the text unchanged. If invokingPanel was never assigned, this line throws
            // NullReferenceException.
            this.invokingPanel.SetActionText(actionText);
        }

        /// <summary>
        /// Set the progress text to be shown
        /// </summary>
        /// <param name="progressText">progress text</param>
        public void SetProgress(string progressText)
        {
            // Passes null as the panel's second argument, so only the text is supplied. Like
            // SetAction, this requires invokingPanel to be assigned first.
            this.invokingPanel.SetProgressText(progressText, null);
        }

        public void AbortInstallation(string fatalErrorMessage)
        {
            // Shows the message in a modal box titled with the INSTALL_ERROR resource text, then
            // calls Application.Exit. Application.Exit asks the Windows Forms message loops to
            // close and then returns to the caller. The silent paths instead use
            // Environment.Exit(2), which ends the process at once.
            MessageBox.Show(fatalErrorMessage, ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_ERROR"));
            Application.Exit();
        }

        /// <summary>
        /// To install client tools, does not include database
        /// Steps: Copy files, register and specify start servies setting
        /// </summary>
        /// <param name="installData">ConfigurationEntity object</param>
        /// <param name="installLog">LoggingEntity object</param>
        public void ClientInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // When installData is null, the method does nothing and logs nothing.
            if (installData != null)
            {
                // The progress value rises through this method: 15 for the file copy, 20 for the
                // optional tenant management site, 30, 35 and 40 for the config, SSL and tenant
                // admin core-services updates, 45 for the web application, 65 for the core service
                // location, 95 for registration, and 100 at completion.
                this.installHelper.CopyAgilityFiles(installLog, 15);

                if (installData.InstallTenantManagementWebsite)
                {
                    this.tenantManagementInstallHelper.CreateTenantManagementWebApplication(installLog, 20, Constants.ApplicationPoolName);
                }

                this.multiTenancyInstallHelper.UpdateConfigFiles(installLog, 30);
                this.multiTenancyInstallHelper.UpdateSSLSettings(installLog, 35);
                this.multiTenancyInstallHelper.UpdateTenantAdminCoreServicesLocation(installLog, 40);
                this.installHelper.CreateWebApplication(installLog, 45);
                this.installHelper.UpdateCoreServiceLocation(installLog, 65);
                this.installHelper.UpdateStreamingConfigFile();
                this.installHelper.UpdateAppSettingValuesForCleanInstall();
                // A client-tools install registers only the streaming service. The server flows
                // use InstallServices to install the full set.
                this.installHelper.InstallService(installLog, Constants.StreamingService, Constants.StreamingServiceName);
                // The streaming service is started here only when StartServices is true. A
                // ServiceManager is built from this call's installData to start it.
                if (installData.StartServices)
                {
                    ServiceManager svr = new ServiceManager(installData);
                    svr.StartService(Constants.StreamingServiceName);
                }

                this.installHelper.RegisterProduct(installLog, 95);
                this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            }
        }

        /// <summary>
        /// To Install the product, Import connectors and licensing.
        /// </summary>
        /// <param name="installData">ConfigurationEntity object</param>
        /// <param name="installLog">LoggingEntity object</param>
        public void Install(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // The callback is added with +=. Each call to Install or UpgradeTaldeRo appends
            // another handler to the process-wide ServicePointManager callback.
            ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(InstallCommon.RemoteCertificateValidate);

            // When installData is null, nothing runs except adding the certificate callback above.
            if (installData != null)
            {
                // This flow never creates the tenant management site, whatever the caller set, and
                // the flag stays false on the shared installData afterwards.
                installData.InstallTenantManagementWebsite = false;
                // There are three routes. Any install type other than LicensingService or RttsOnly
                // runs the full server install below. RttsOnly goes to RttsInstall.
                // LicensingService falls to DbOnlyInstall, which sets up databases from copied
                // script files but does not copy the product files.
                if (installData.InstallType != AgilityConstants.InstallType.LicensingService && installData.InstallType != AgilityConstants.InstallType.RttsOnly)
                {
                    this.installHelper.CopyAgilityFiles(installLog, 15);
                    this.multiTenancyInstallHelper.SetupTenantDatabase(installData, installLog, 25);
                    this.multiTenancyInstallHelper.SetDatabaseConnections(installData);
                    this.multiTenancyInstallHelper.UpdateConfigFiles(installLog, 40);
                    this.multiTenancyInstallHelper.UpdateSSLSettings(installLog, 50);
                    this.multiTenancyInstallHelper.UpdateTSExternalServiceBinding(installLog, 54);
                    this.installHelper.UpdateAppSettingValuesForCleanInstall();
                    // InvokeDummyServiceCall comes right after CreateWebApplication, so the web
                    // application exists by the time the call is made.
                    this.installHelper.CreateWebApplication(installLog, 55);
                    this.installHelper.InvokeDummyServiceCall();
                    this.installHelper.RegisterScritptingEngineDllToGac(installLog, 65);
                    // The reporting and licensing setups both report 75, so the bar does not move
                    // between them. ActivateLicenseInSilientMode and SetupNonInteractiveTSServer
                    // take no progress value, so the bar stays at 85 until InstallServices reports
                    // 90.
                    this.installHelper.SetupReportingServer(installLog, 75);
                    this.installHelper.SetupLicensingServer(installLog, 75);
                    this.installHelper.SetupImportConnectors(installLog, 85);
                    this.installHelper.ActivateLicenseInSilientMode(installLog);
                    this.installHelper.SetupNonInteractiveTSServer(installLog);
                    this.installHelper.UpdateStreamingConfigFile();
                    this.installHelper.InstallServices(installLog, 90);
                    // Service names are updated and app folders set after the services are
                    // installed. The data centre database then gets its default values and capture
                    // configuration before the product is registered at 95.
                    this.installHelper.UpdateServicesName();
                    this.installHelper.SetAppFolders();
                    this.multiTenancyInstallHelper.UpdateDatacentreDatabaseWithDefaultValues();
                    this.multiTenancyInstallHelper.UpdateServerDataWithCaptureConfiguration();
                    this.installHelper.RegisterProduct(installLog, 95);
                    // When databases were updated, an ImportManager built from this call's
                    // installData adds the tenant database server. This happens after
                    // registration.
                    if (installData.UpdateDatabases)
                    {
                        ImportManager importManager = new ImportManager(installData);
                        importManager.AddTenantDatabaseServer();
                    }

                    // Services are stopped at 96 and the core services folder is deleted before
                    // the bar is set to 100.
                    this.installHelper.AutomaticStopServices(96);
                    this.installHelper.DeleteCoreServicesFolder();
                    this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
                }
                else if (installData.InstallType == AgilityConstants.InstallType.RttsOnly)
                {
                    this.RttsInstall(installData, installLog);
                }
                else
                {
                    this.DbOnlyInstall(installData, installLog);
                }
            }
        }

        /// <summary>
        /// To Repair the product
        /// </summary>
        /// <param name="installData">ConfigurationEntity object</param>
        /// <param name="installLog">LoggingEntity object</param>
        public void RepairInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Only installLog is checked here, and a null value throws before anything else runs.
            // A null installData skips the body guarded below.
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            // The current product version is read before any file changes. It is later passed to
            // SaveConfigstoDiskfromMemory.
            string currentProductVersion = InstallCommon.GetCurrentProductVersion();
            InstallCommon.InstallWebApplication(installData);
            if (installData != null)
            {
                installHelper.UpdateProgressBar("PROGRESS_REPAIR", 5, true);
                // InstallWebApplication decides whether there is an application pool to manage.
                // The pool is stopped here and started again near the end only when it returns
                // true.
                if (InstallCommon.InstallWebApplication(installData))
                {
                    InstallCommon.StopPool(true);
                }

                // The pool and services are stopped before RepairAgilityFiles, so they are not
                // running while files are replaced.
                this.multiTenancyInstallHelper.StopServices();
                // The multi-tenancy config list is built and loaded into memory before
                // RepairAgilityFiles. It is written back after UpdateConfigFiles, so values read
                // from the existing config files are restored over the repaired ones.
                this.configHelper.ConstructMultiTenancyConfigsList(installData.InstallDirectory);
                this.configHelper.LoadConfigsToInMemoryAsDOM(installLog);
                this.installHelper.RepairAgilityFiles(installLog);
                this.installHelper.CreateWebApplication(installLog, 20);

                this.multiTenancyInstallHelper.UpdateConfigFiles(installLog, 30);
                this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);

                this.installHelper.UpdateStreamingConfigFile();
                // The tenant management site and its email settings are rebuilt only when the
                // caller left InstallTenantManagementWebsite true. This flow, unlike install and
                // hotfix, does not clear that flag.
                if (installData.InstallTenantManagementWebsite)
                {
                    this.tenantManagementInstallHelper.CreateTenantManagementWebApplication(installLog, 15, Constants.ApplicationPoolName);
                    this.tenantManagementInstallHelper.UpdateEmailConfigurationInfomation(installLog, 18);
                }

                // Server installs rebind the transformation service, register the scripting engine
                // DLL and reinstall the full set of services. Client-tools-only installs instead
                // rewrite the two core-services locations and reinstall only the streaming
                // service.
                if (installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                {
                    this.multiTenancyInstallHelper.UpdateTSExternalServiceBinding(installLog, 60);
                    this.installHelper.RegisterScritptingEngineDllToGac(installLog, 65);
                    this.installHelper.InstallServices(installLog, 90);
                }
                else
                {
                    this.multiTenancyInstallHelper.UpdateTenantAdminCoreServicesLocation(installLog, 40);
                    this.installHelper.UpdateCoreServiceLocation(installLog, 50);
                    this.installHelper.InstallService(installLog, Constants.StreamingService, Constants.StreamingServiceName);
                }

                this.installHelper.UpdateServicesName();
                this.installHelper.SetAppFolders();
                // The pool is started again only if it was stopped above. RestartServices at 95
                // then brings the services back before the REPAIR_COMPLETED text is shown.
                if (InstallCommon.InstallWebApplication(installData))
                {
                    InstallCommon.StartPool(true);
                }

                this.multiTenancyInstallHelper.RestartServices(95);
                this.installHelper.UpdateProgressBar("REPAIR_COMPLETED", 100, true);
            }
        }

        /// <summary>
        /// To install HotFix
        /// </summary>
        /// <param name="installData">ConfigurationEntity object</param>
        /// <param name="installLog">LoggingEntity object</param>
        public void HotFixInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Only installLog is checked, and a null value throws. A null installData skips the
            // hotfix body.
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            string currentProductVersion = InstallCommon.GetCurrentProductVersion();
            if (installData != null)
            {
                InstallCommon.InstallWebApplication(installData);
                Logger.LogMessage("Started HotFixInstall. :: ", LogCategory.Error);
                installData.InstallTenantManagementWebsite = false;
                // Once the pool and services are stopped, the thread waits 5000 ms, five seconds,
                // before the backup is created at progress 10.
                this.installHelper.UpdateProgressBar("APPLY_PATCH", 5, true);
                if (InstallCommon.InstallWebApplication(installData))
                {
                    InstallCommon.StopPool(true);
                }

                this.multiTenancyInstallHelper.StopServices();
                DalsaTix.Common.Threading.Thread.Sleep(5000);
                this.installHelper.UpdateProgressBar("CREATING_BACKUP", 10, true);
                // The backup must succeed before any file is replaced. If it fails, nothing is
                // copied, an error message is logged and the pool and services are started
                // again, so the install is left as it was.
                if (this.installHelper.CreateInstallerBasedOnInstallType(ProductInfo.FullPatchInstall).CreateBackup())
                {
                    // RttsOnly installs load the RTTS config list, and every other type loads the
                    // patch config list. Either list is read into memory before CopyAgilityFiles
                    // replaces the files, and the chosen case below writes it back.
                    if (installData.InstallType == AgilityConstants.InstallType.RttsOnly)
                    {
                        this.configHelper.ConstructRTTSConfigsList(installData.InstallDirectory);
                    }
                    else
                    {
                        this.configHelper.ConstructPatchConfigsList(installData.InstallDirectory);
                    }

                    this.configHelper.LoadConfigsToInMemoryAsDOM(installLog);
                    this.installHelper.CopyAgilityFiles(installLog, 25);
                    // FullInstall and ClientToolsAndLicensingService share one path, while
                    // ClientToolsOnly and RttsOnly each have their own. Any other install type
                    // matches no case, so only the backup, config load and file copy happen before
                    // the completion text.
                    switch (installData.InstallType)
                    {
                        case AgilityConstants.InstallType.FullInstall:
                        case AgilityConstants.InstallType.ClientToolsAndLicensingService:
                            this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                            // When IsDocker is set, the tenant database upgrade and tenant
                            // inactivation are skipped. Every other step of this case still runs.
                            if (!installData.IsDocker)
                            {
                                this.multiTenancyInstallHelper.UpgradeTenantDatabases(installLog, 50);
                                // Tenants are inactivated with the current product version. The
                                // upgrade and database-only flows pass string.Empty instead.
                                this.multiTenancyInstallHelper.InactivateAllTenants(currentProductVersion);
                            }

                            this.multiTenancyInstallHelper.UpdateTSExternalServiceBinding(installLog, 60);
                            this.installHelper.UpdateLicensingServer(installLog, 65);
                            // The pool is started before the reporting server update and import
                            // connector setup, which come after it.
                            if (InstallCommon.InstallWebApplication(installData))
                            {
                                InstallCommon.StartPool(true);
                            }

                            this.installHelper.UpdateReportingServer(installLog, 70);
                            this.installHelper.SetupHotfixImportConnectors(installLog, 75);
                            this.installHelper.UpdateServicesName();
                            // RestartServices at 80 brings all services back.
                            // StopServicesForReportingAndImport then stops the reporting and
                            // import services again, before the non-interactive patch, rewrite
                            // settings and Windows patch registration.
                            this.multiTenancyInstallHelper.RestartServices(80);
                            this.installHelper.StopServicesForReportingAndImport();
                            this.installHelper.SetupNonInteractiveTSPatch(installLog);
                            this.installHelper.UpdateRewriteSettings(installData);
                            this.installHelper.SetAppFolders();
                            this.installHelper.RegisterPatchWithWindows(installLog);
                            break;
                        case AgilityConstants.InstallType.ClientToolsOnly:
                            this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                            this.installHelper.UpdateServicesName();
                            // This is the RestartServices overload that also takes installLog,
                            // used only on the client-tools path. The pool is started after the
                            // services here, the reverse of the server path.
                            this.multiTenancyInstallHelper.RestartServices(90, installLog);
                            if (InstallCommon.InstallWebApplication(installData))
                            {
                                InstallCommon.StartPool(true);
                            }

                            this.installHelper.SetAppFolders();
                            this.installHelper.RegisterPatchWithWindows(installLog);
                            break;
                        case AgilityConstants.InstallType.RttsOnly:
                            // RttsHotFixInstall relies on the RTTS config list already loaded into
                            // memory and the files already copied above. It writes those configs
                            // back itself.
                            Logger.LogMessage("Started RttsHotFixInstall. :: ", LogCategory.Error);
                            this.RttsHotFixInstall(installData, installLog);
                            Logger.LogMessage("Ended RttsHotFixInstall. :: ", LogCategory.Error);
                            break;
                    }
                }
                else
                {
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_INSTALL"));
                    if (InstallCommon.InstallWebApplication(installData))
                    {
                        InstallCommon.StartPool(true);
                    }

                    this.multiTenancyInstallHelper.RestartServices(90);
                }

                // Both branches end at COMPLETE_INSTALL_TEXT and 100. A failed backup is reported
                // only by the ERROR_PATCH_INSTALL message in installLog.
                Logger.LogMessage("Ended HotFixInstall. :: ", LogCategory.Error);
                this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            }
        }

        /// <summary>
        /// To upgrade the product
        /// Steps: Copy files on disk, Update Configuration, Register licensing, import connectors, Register compnents
        /// Create/Update web application and register product.
        /// </summary>
        /// <param name="installData">ConfigurationEntity object</param>
        /// <param name="installLog">LoggingEntity object</param>
        public void UpgradeTaldeRo(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // installData is read here without a null check, so it must not be null. When
            // InstallSynchronous is set on the transformation server info, PerformRttsUpgrade runs
            // instead of the full upgrade below.
            if (!installData.TransformationServerInfo.InstallSynchronous)
            {
                InstallCommon.InstallWebApplication(installData);
                installData.InstallTenantManagementWebsite = false;
                // Messages from loading the old configs are kept in their own log. After
                // Uninstall, installLog is cleared and refilled with only these messages, so
                // anything Uninstall added to installLog is dropped.
                var installLogForUpgradeConfigValues = new LoggingEntity();
                // This adds one more handler to the process-wide certificate validation callback,
                // just as Install does.
                ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(InstallCommon.RemoteCertificateValidate);
                this.installHelper.UpdateProgressBar("UPGRADE_TALDERO", 10, true);
                // The previous product version is read before the old deployment is removed. It is
                // passed later when the in-memory configs are written back over the new files.
                string currentVersion = InstallCommon.GetPreviousProductVersion();
                this.configHelper.ConstructMultiTenancyConfigsList(installData.InstallDirectory);
                this.configHelper.LoadConfigsToInMemoryAsDOM(installLogForUpgradeConfigValues);
                // The license server port is updated while the old configuration is still in
                // memory and before Uninstall runs.
                InstallCommon.UpdatePortForLicenseServer(installData);
                // Uninstall receives the current InstallAction. When that is UpgradeTaldeRo, its
                // progress calls pass false and it does not uninstall the registered services.
                this.Uninstall(installData, installLog, installData.InstallAction);
                installLog.Messages.Clear();
                installLog.Messages.AddRange(installLogForUpgradeConfigValues.Messages);
                this.installHelper.CopyAgilityFiles(installLog, 15);
                // The configs loaded before uninstalling are written over the freshly copied
                // files. This is what carries the existing settings into the new version.
                this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                // Compares the new and previous database Windows authentication choices so the
                // stored tenant database setting can follow the change.
                this.configHelper.UpdateIsTenantDatabaseWindowsAuthSetting(installData.IsDatabaseWindowsAuthentication, installData.PreviousIsDatabaseWindowsAuthentication);
                this.multiTenancyInstallHelper.UpdateConfigsInfo(installLog);
                this.installHelper.UpdateCCMProxyConfigFile(installLog);
                this.multiTenancyInstallHelper.UpdateSecurityBindingForUpgrades(installLog);
                this.installHelper.CreateWebApplication(installLog, 50);
                this.installHelper.InstallStreamingService(installLog);
                // Server installs run the database, service and component upgrades.
                // Client-tools-only installs only rewrite the streaming config's base addresses
                // under the web bin folder.
                if (installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                {
                    this.installHelper.InvokeDummyServiceCall();
                    this.multiTenancyInstallHelper.SetDatabaseConnections(installData);
                    this.multiTenancyInstallHelper.UpgradeTenantDatabases(installLog, 51);
                    // Tenant databases are upgraded at 51 before encryption and
                    // Windows-authentication connection strings are converted. All tenants are
                    // inactivated last, with string.Empty as the version.
                    this.multiTenancyInstallHelper.UpgradeToAesEncryption();
                    this.multiTenancyInstallHelper.UpgradeTenantWinAuthConnectionStrings();
                    this.multiTenancyInstallHelper.InactivateAllTenants(string.Empty);

                    // Paths are built by plain string concatenation: InstallDirectory, then a
                    // folder constant, then a file name. No Path.Combine is used, so each constant
                    // must carry its own separators.
                    InstallCommon.UpdateConfigBaseAddresses(installData, installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName);
                    InstallCommon.UpdateActivateSuspendedJobsTaskForJobThreadpool(installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName);
                    this.installHelper.RegisterScritptingEngineDllToGac(installLog, 65);
                    this.installHelper.SetupReportingServer(installLog, 75);
                    this.installHelper.SetupImportConnectors(installLog, 80);

                    // UpdateConfigFilesOnDiskFromMemory runs after the licensing server is set up
                    // for the upgrade and before the license upgrade values are applied.
                    this.installHelper.SetupLicensingServerForUpgrade(installLog, 85);
                    this.configHelper.UpdateConfigFilesOnDiskFromMemory(installLog);
                    this.installHelper.SetLicenseServerUpgradeValues(installLog);

                    this.installHelper.SetReportingDeploymentInfo();
                    this.installHelper.StopServicesForReportingAndImport();
                    this.installHelper.SetupNonInteractiveTSServer(installLog);

                    this.installHelper.SetAppFolders();
                }
                else
                {
                    InstallCommon.UpdateConfigBaseAddresses(installData, installData.InstallDirectory + Constants.DalsaTixWebBinFolder + Constants.StreamingServiceConfigFileName);
                }

                // Both settings go into the web.config under the web folder. The online help
                // address is replaced with a fixed value, and ServerMode is set to what
                // GetInstallType returns for this installData.
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, "OnlineHelpURL", "https://help.contoso.example/TaldeRo");
                InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile, Constants.ServerMode, InstallCommon.GetInstallType(installData));
                // After the pool restart, the product is registered, service names are updated and
                // services restart. Both of the last two steps report 95 before the final 100.
                if (InstallCommon.InstallWebApplication(installData))
                {
                    InstallCommon.StartPool(true);
                }

                this.installHelper.RegisterProduct(installLog, 95);
                this.installHelper.UpdateServicesName();
                this.multiTenancyInstallHelper.RestartServices(95);

                this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            }
            else
            {
                this.PerformRttsUpgrade(installData, installLog);
            }
        }

        public void UpgradeDbOnlyInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Services are stopped here and restarted at the end only when InstallType is not
            // UpgradeDatabasesOnly. A databases-only upgrade leaves running services alone.
            if (installData.InstallType != AgilityConstants.InstallType.UpgradeDatabasesOnly)
            {
                this.multiTenancyInstallHelper.StopServices();
            }

            Logger.LogMessage("Started UpgradeDbOnlyInstall. :: ", LogCategory.Error);

            // ValidateDatabasesForUpgradeDatabasesOnly sets this InstallAction on the silent
            // databases-only path. In that case installData is marked as multi-tenancy with tenant
            // management. The flow then reads whether the data centre's tenant data already
            // records a database server, and builds the master tenant connection string before the
            // upgrade steps below run.
            if (installData.InstallAction == AgilityConstants.InstallAction.UpgradeingExistingMultiTenancyDatabases)
            {
                installData.IsMultiTenancy = true;
                installData.IsTenantManagementInstall = true;

                var datacenterConnectionString = AgilityCommon.GetConnectionString(installData.DatabaseInformation.DataCentreDatabase, false);
                installData.DoesTenantsUpdatedWithDBServer = DBHelper.IsDBCreatorElementExistsInTenantData(datacenterConnectionString);
                installData.MasterTenantDatabaseConnectionString = AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, false);
            }

            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            // The transformation service option is switched off on installData for the rest of
            // this run.
            installData.ServicesInstallOptions.TransformationService = false;
            // Database script files are copied at 20 and connections are set before the tenant
            // databases are upgraded at 51. The script files are deleted from the install
            // directory after the conversions and tenant inactivation.
            this.installHelper.CopyDbScriptFiles(installLog, 20);
            this.multiTenancyInstallHelper.SetDatabaseConnections(installData);
            this.multiTenancyInstallHelper.UpgradeTenantDatabases(installLog, 51);
            this.multiTenancyInstallHelper.UpgradeTenantWinAuthConnectionStrings();
            // Tenant user passwords are upgraded only in this flow; the full upgrade does not call
            // this step.
            this.multiTenancyInstallHelper.UpgradeTenantUserPasswords();
            this.multiTenancyInstallHelper.UpgradeToAesEncryption();
            this.multiTenancyInstallHelper.InactivateAllTenants(string.Empty);
            this.installHelper.DeleteDataBaseScriptFiles(installLog, installData.InstallDirectory);

            if (installData.InstallType != AgilityConstants.InstallType.UpgradeDatabasesOnly)
            {
                this.multiTenancyInstallHelper.RestartServices(90);
            }

            Logger.LogMessage("Ended UpgradeDbOnlyInstall. :: ", LogCategory.Error);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        /// <summary>
        /// To Uninstall the product.
        /// </summary>
        /// <param name="installLog">LoggingEntity object</param>
        /// <param name="mode">install action the uninstall runs for</param>
        public void Uninstall(ConfigurationEntity installData, LoggingEntity installLog, AgilityConstants.InstallAction mode)
        {
            // The mode decides whether progress is shown. For example, mode UnInstallTaldeRo gives
            // isGuiMode true, while mode UpgradeTaldeRo gives false and also keeps the installed
            // services in place.
            bool isGuiMode = mode != AgilityConstants.InstallAction.UpgradeTaldeRo;
            this.installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT", 0, isGuiMode);
            InstallCommon.InstallWebApplication(installData);
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StopPool(true);
            }

            // Services are stopped in every mode, even an upgrade that later reuses them.
            this.multiTenancyInstallHelper.StopServices();
            this.installHelper.UpdateProgressBar("PROGRESS_UNINSTALL_CORE_TEXT", 10, isGuiMode);

            // Registered services are removed only for a real uninstall. An upgrade keeps them and
            // restarts them at the end of the upgrade flow.
            if (mode != AgilityConstants.InstallAction.UpgradeTaldeRo)
            {
                this.installHelper.UnInstallServices(installLog);
            }

            ////Kill the core.executer.exe
            foreach (Process process in Process.GetProcessesByName(Constants.CoreExecutor))
            {
                // Process.Kill throws if a process has already exited or access is denied. Such an
                // exception leaves this method, and the remaining uninstall steps do not run.
                process.Kill();
            }

            this.installHelper.UpdateProgressBar("PROGRESS_IISSTART_TEXT", 20, isGuiMode);
            // The transformation CPU server, reporting server, import connectors and license
            // server are removed in that order, each told whether to show progress. The mode is
            // passed to the steps whose behaviour depends on the install action.
            this.installHelper.UninstallCPUServer(installLog, mode, isGuiMode);
            this.installHelper.UninstallReportingServer(installLog, isGuiMode);
            this.installHelper.UninstallImportConnectors(installLog, mode, isGuiMode);
            this.installHelper.UninstallLicenseServer(installLog, isGuiMode);
            this.installHelper.UnRegisterProductFromWindows(installLog, mode);
            // Web applications are removed at 85 before the installed files are deleted, and
            // FINISH_TEXT then sets the bar to 100.
            this.multiTenancyInstallHelper.RemoveWebApplications(installLog, 85, mode, isGuiMode);
            this.installHelper.DeleteAgilityFiles(installLog, isGuiMode);
            this.installHelper.UpdateProgressBar("FINISH_TEXT", 100, isGuiMode);
        }

        /// <summary>
        /// To uninstall patch.
        /// </summary>
        /// <param name="installLog">LoggingEntity object</param>
        public void PatchUnInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            this.installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT", 10, true);
            InstallCommon.InstallWebApplication(installData);
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StopPool(true);
            }

            this.installHelper.UpdateProgressBar("PROGRESS_SERVICESSTOP_TEXT", 25, true);
            // This uses InstallHelper.StopServices rather than the multi-tenancy helper's
            // StopServices, and then waits 2000 ms before the backup is restored.
            this.installHelper.StopServices();
            DalsaTix.Common.Threading.Thread.Sleep(2000);
            this.installHelper.UpdateProgressBar("RESTORING_PREVIOUSVERSION", 55, true);
            // Created without the FullPatchInstall argument that HotFixInstall passes when it
            // creates the backup.
            PatchInstallerBase patchInstaller = this.installHelper.CreateInstallerBasedOnInstallType();
            // Only a successful restore logs PATCH_ROLLBACK_SUCCESS and removes the patch
            // install-type registry entry at 75. A failed restore logs ERROR_PATCH_UNINSTALL and
            // leaves the registry unchanged. In both cases the pool and services are restarted
            // afterwards.
            if (patchInstaller.RestoreBackup())
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "PATCH_ROLLBACK_SUCCESS"));
                this.installHelper.UpdateProgressBar("REMOVING_PATCH_REG", 75, true);
                patchInstaller.RemovePatchInstallTypeRegistryEntry(installLog);
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_UNINSTALL"));
            }

            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StartPool(true);
            }

            this.multiTenancyInstallHelper.RestartServices(90);
            this.installHelper.UpdateProgressBar("FINISH_TEXT", 100, true);
        }

        /// <summary>
        /// To perform silent install.
        /// </summary>
        /// <param name="parameters">command line parameters for silent installtion</param>
        public void SilentInstall(string[] parameters)
        {
            // Log file name passed to each LoggingSilentModeErrors and AddEventLog call in this
            // method.
            const string FileName = "ContosoTaldeRoMultiTenancySilentInstall.txt";
            var configurationManager = new ConfigurationManager();
            // The silent install XML is located from the command-line parameters and turned into a
            // ConfigurationEntity. Any exception from here on falls outside the try block, since
            // parsing happens before it.
            var installData = configurationManager.CreateSilentInstallData(configurationManager.ReadSilentInstallXML(parameters));
            installData.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(installData.IdentityInformation);
            // Either flag turns both on. For example, UpdateDatabases false with InstallDatabases
            // true ends with both true, so later checks can test UpdateDatabases alone.
            if (installData.UpdateDatabases || installData.DatabaseInformation.InstallDatabases)
            {
                installData.UpdateDatabases = true;
                installData.DatabaseInformation.InstallDatabases = true;
            }

            LoggingEntity installLog = new LoggingEntity();
            try
            {
                if (InstallManager.PendingReeboot())
                {
                    this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("PENDING_RESTART", string.Empty),
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                        installData,
                        FileName);
                }

                // If the tenant management website is requested but not yet installed, its
                // separate setup executable runs from the folder StartupPath\..\ plus
                // TenantManagementInstallSetupFolder. If it is already installed,
                // TMS_ALREADY_INSTALLED_ERROR is reported.
                if (installData.InstallTenantManagementWebsite)
                {
                    if (!InstallCommon.IsTmsInstalled(new PatchManager().GetCurrentInstalledVersionEntity()))
                    {
                        // StartNew followed by WaitAll blocks this thread until the external setup
                        // ends. If RunProcess throws, WaitAll rethrows it wrapped in
                        // AggregateException, which the catch below turns into exit code 2.
                        var runUpgrageExecutable = Task.Factory.StartNew(() => InstallCommon.RunProcess(Constants.InstallerSetupExeName, Constants.SilentInstallArguments, Application.StartupPath + "\\..\\" + Constants.TenantManagementInstallSetupFolder, true));

                        Task.WaitAll(runUpgrageExecutable);
                    }
                    else
                    {
                        this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("TMS_ALREADY_INSTALLED_ERROR", string.Empty),
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                        installData,
                        FileName);
                    }
                }

                // Both sides are upper-cased with the invariant culture, so the cache type matches
                // without regard to case, and values such as inmemory and INMEMORY both pass. Any
                // other cache type goes to the else branch, which ends the process with code 2.
                if (installData.InstallInfo.CacheType.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == CacheType.InMemory.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                {
                    // An empty or null SiteRoot falls back to the default site root before the
                    // install runs.
                    if (string.IsNullOrEmpty(installData.SiteRoot))
                    {
                        installData.SiteRoot = AgilityConstants.DefaultSiteRoot;
                    }

                    // These values are forced whatever the XML held: a multi-tenancy install,
                    // action InstallTaldeRo, and no tenant management site in this flow.
                    installData.IsMultiTenancy = true;
                    installData.InstallAction = AgilityConstants.InstallAction.InstallTaldeRo;
                    installData.InstallTenantManagementWebsite = false;
                    // A license service on a server install needs a certificate hash when SSL is
                    // enabled, as checked by IsCertHashNullOrEmpty. Client-tools-only installs are
                    // exempt.
                    if (installData.ServicesInstallOptions.LicenseService && InstallCommon.IsCertHashNullOrEmpty(installData.LicenseServer.EnableSSL, installData.LicenseServer.Certificate) && installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                    {
                        this.installHelper.LoggingSilentModeErrors(
                       InstallCommon.RaiseError("CERT_HASH_EMPTY", string.Empty),
                       ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                       installData,
                       FileName);
                    }

                    // RTTS-only installs never update databases. All whitespace is removed from
                    // the tenant server name, so a value such as DB SERVER becomes DBSERVER.
                    if (installData.InstallType == AgilityConstants.InstallType.RttsOnly)
                    {
                        installData.UpdateDatabases = false;
                        installData.DatabaseInformation.TenantDatabase.Server = Regex.Replace(installData.DatabaseInformation.TenantDatabase.Server, @"\s+", string.Empty);
                    }

                    // An HTTPS binding must already be configured for this install data. Otherwise
                    // HTTPS_BINDING_REQUIRED_OPMT is reported.
                    if (!InstallCommon.IsHttpsBindingConfigured(installData))
                    {
                        this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("HTTPS_BINDING_REQUIRED_OPMT", string.Empty),
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                        installData,
                        FileName);
                    }

                    // Additional servers need a deployment name that is not blank and has no
                    // special characters. On server installs they also skip database updates and
                    // need the data centre database to exist already.
                    if (installData.MultiTenancyInstallMode == AgilityConstants.MultiTenancyInstallMode.AdditionalServers)
                    {
                        if (string.IsNullOrWhiteSpace(installData.AdditionalDeploymentName) || InstallCommon.HasSpecialChars(installData.AdditionalDeploymentName))
                        {
                            this.installHelper.LoggingSilentModeErrors(
                            InstallCommon.RaiseError("ADDITIONAL_DEPLOYMENT_NAME_ERROR", string.Empty),
                            ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                            installData,
                            FileName);
                        }

                        if (installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                        {
                            installData.UpdateDatabases = false;
                            if (!DBHelper.DatabaseExists(installData.DatabaseInformation.DataCentreDatabase, false))
                            {
                                this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("DB_MASTERTENANT_DOESNOT_EXIST", installData.DatabaseInformation.DataCentreDatabase.DatabaseName),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                FileName);
                            }
                        }
                    }

                    ////For server installs check that there are no spaces in server names.
                    if (installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                    {
                        // InitialiseDatabaseSQLScripts runs after the whitespace is stripped,
                        // because it detects server types from connection strings built with these
                        // server names.
                        installData.DatabaseInformation.DataCentreDatabase.Server = Regex.Replace(installData.DatabaseInformation.DataCentreDatabase.Server, @"\s+", string.Empty);
                        installData.DatabaseInformation.MasterTenantDatabase.Server = Regex.Replace(installData.DatabaseInformation.MasterTenantDatabase.Server, @"\s+", string.Empty);
                        InitialiseDatabaseSQLScripts(installData);
                    }

                    // The prerequisite check configuration starts with database type Install. The
                    // branches below may change it to None.
                    installData.InstallMode = AgilityConstants.InstallMode.Silent;
                    var configuration = new ConfigPrerequisiteEntity();
                    configuration.InstallType = installData.InstallType;
                    configuration.InstallDatabaseType = AgilityConstants.InstallDatabaseType.Install;
                    configuration.IdentityInformation = installData.IdentityInformation;

                    // Selecting both the network service and the local system account is reported
                    // as DATA_WARNING. If the run continues, the local system account wins,
                    // because it is assigned last.
                    if (installData.IdentityInformation.RunAsNetworkServiceAccount && installData.IdentityInformation.RunAsSystemAccount)
                    {
                        this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("DATA_WARNING", string.Empty),
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                        installData,
                        FileName);
                    }

                    // Database checks run only for installs that update databases and are not
                    // RttsOnly, UpgradeDatabasesOnly or ClientToolsOnly. Every other case takes
                    // the else branch, which turns overwriting off.
                    if (installData.InstallType != AgilityConstants.InstallType.RttsOnly && installData.UpdateDatabases && installData.InstallType != AgilityConstants.InstallType.UpgradeDatabasesOnly && installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                    {
                        configuration.InstallDatabaseType = AgilityConstants.InstallDatabaseType.Install;
                        if (installData.UpdateDatabases)
                        {
                            // The test is == false on a nullable value, so it is true only for an
                            // explicit false. A null authentication setting skips the mixed-mode
                            // check.
                            if (installData.IsDatabaseWindowsAuthentication == false && !InstallCommon.CheckSQLMixedMode(installData, installLog, configuration))
                            {
                                this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("SQL_AUTHENTICATION_NOT_IN_MIXEDMODE", string.Empty),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                FileName);
                            }
                        }

                        var dbInfo = string.Empty;
                        // Only the first server of a deployment needs an existing master tenant
                        // database. It also checks whether the data centre database already
                        // exists; for additional servers dbInfo stays empty.
                        if (installData.MultiTenancyInstallMode == AgilityConstants.MultiTenancyInstallMode.First)
                        {
                            if (!DBHelper.DatabaseExists(installData.DatabaseInformation.MasterTenantDatabase, false))
                            {
                                this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("DB_MASTERTENANT_DOESNOT_EXIST", installData.DatabaseInformation.MasterTenantDatabase.DatabaseName),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                FileName);
                            }

                            // MasterTenantDatabase is set to null so that DatabasesExists looks
                            // only at the data centre database.
                            var databaseInformation = new DatabaseEntityCollection
                            {
                                DataCentreDatabase = installData.DatabaseInformation.DataCentreDatabase,
                                InstallDatabases = true,
                                MasterTenantDatabase = null
                            };
                            dbInfo = DBHelper.DatabasesExists(databaseInformation, false);
                        }

                        // A non-empty dbInfo names existing databases. With OverwriteIfExisting
                        // false this is reported as DB_OVERWRITE, with the names included.
                        if (!string.IsNullOrEmpty(dbInfo) && installData.UpdateDatabases && !installData.DatabaseInformation.OverwriteIfExisting)
                        {
                            this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("DB_OVERWRITE", dbInfo),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                FileName);
                        }

                        // When overwriting is allowed, CheckDBCompatibleToOverwrite must approve
                        // the existing databases. Otherwise DB_OVERWRITE_NOT_COMPATIBLE is
                        // reported.
                        if (installData.UpdateDatabases && installData.DatabaseInformation.OverwriteIfExisting && !InstallCommon.CheckDBCompatibleToOverwrite(installData))
                        {
                            this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("DB_OVERWRITE_NOT_COMPATIBLE", string.Empty),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                FileName);
                        }

                        // A missing capture configuration is replaced with a new empty one before
                        // the storage settings are checked.
                        if (installData.CaptureConfiguration == null)
                        {
                            installData.CaptureConfiguration = new CaptureConfigurationEntity();
                        }

                        this.installHelper.ValidateCaptureDataStorageSettings(installData, FileName);
                    }
                    else
                    {
                        configuration.InstallDatabaseType = AgilityConstants.InstallDatabaseType.None;
                        installData.DatabaseInformation.OverwriteIfExisting = false;
                    }

                    // When the license or transformation service is selected, the database type is
                    // set from UpdateDatabases again. For example, UpdateDatabases false gives
                    // None even if the branch above had set Install.
                    if (installData.ServicesInstallOptions.LicenseService || installData.ServicesInstallOptions.TransformationService)
                    {
                        configuration.InstalledServices = true;
                        configuration.InstallDatabaseType = installData.UpdateDatabases ? AgilityConstants.InstallDatabaseType.Install : AgilityConstants.InstallDatabaseType.None;
                    }
                    else
                    {
                        configuration.InstalledServices = false;
                    }

                    InstallCommon.GetInstalledMCVersionInfo(installData);

                    // Import connectors that are already installed are not reinstalled. Their
                    // service options are switched off after GetInstalledMCVersionInfo fills the
                    // installed flags.
                    if (installData.ImportConnectorInstalled)
                    {
                        installData.ServicesInstallOptions.ImportService = false;
                    }

                    if (installData.ImportConnectorInstance2Installed)
                    {
                        installData.ServicesInstallOptions.ImportServiceInstance2 = false;
                    }

                    if (installData.ImportConnectorInstance2Installed)
                    {
                        installData.ServicesInstallOptions.ImportServiceInstance3 = false;
                    }

                    // Built-in accounts get a fixed account name and a placeholder password in
                    // place of any values from the XML. If both flags are set, the local system
                    // values assigned next overwrite the network service ones.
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

                    // A databases-only upgrade skips the prerequisite check and goes straight to
                    // the database upgrade. Every other type must pass
                    // IsAllCompulsorySoftwarePresent before the client or server install runs.
                    if (installData.InstallType == AgilityConstants.InstallType.UpgradeDatabasesOnly)
                    {
                        ValidateDatabasesForUpgradeDatabasesOnly(installData, this.installHelper, FileName);
                        IInstaller installer = new MultiTenancyInstaller(installData);
                        installer.UpgradeDbOnlyInstall(installData, installLog);
                    }
                    else if (PrerequisiteManager.IsAllCompulsorySoftwarePresent(configuration, installData.ServicesInstallOptions.CoreServices))
                    {
                        // A new installer is built so that its helpers wrap the installData parsed
                        // here, rather than the data this instance was constructed with.
                        IInstaller installer = new MultiTenancyInstaller(installData);
                        if (installData.InstallType == AgilityConstants.InstallType.ClientToolsOnly)
                        {
                            installer.ClientInstall(installData, installLog);
                        }
                        else
                        {
                            installer.Install(installData, installLog);
                            this.installHelper.SaveExistingLicenseServerForDBOnlyInstall(FileName, installData);
                        }
                    }
                    else
                    {
                        // When prerequisites are missing, the process ends with code 2 before the
                        // final silent log below is written.
                        installLog.ErrorsOccurred = true;
                        Environment.Exit(2);
                    }

                    // The final silent log covers the messages collected in installLog during the
                    // chosen flow.
                    this.installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, FileName);
                }
                else
                {
                    // An unsupported cache type is written to the silent log and the event log,
                    // then the process exits with code 2.
                    installLog.ErrorsOccurred = true;
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "INVALID_CACHE_TYPE_IN_MEMORY"));
                    this.installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, FileName);
                    InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "INVALID_CACHE_TYPE"), string.Empty, installData, FileName);
                    Environment.Exit(2);
                }
            }
            catch (Exception error)
            {
                // Any exception thrown inside the try block is recorded in the event log and the
                // fatal log, and the process exits with code 2.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, installData, FileName);
                Logger.LogMessage("Error configuring silent install, setup will now exit." + error.ToString(), LogCategory.Fatal);
                System.Environment.Exit(2);
            }
        }

        /// <summary>
        /// To perform silent upgrade
        /// </summary>
        /// <param name="parameters">parameters for silent installation</param>
        public void SilentUpgrade(string[] parameters)
        {
            const string FileName = "ContosoTaldeRoMultiTenancySilentUpgrade.txt";
            ConfigurationEntity installData = new ConfigurationEntity();
            try
            {
                var configurationManager = new ConfigurationManager();
                var installLog = new LoggingEntity();
                var webManager = new WebManager(null);
                // These locals hold XML values that CreateUpgradeDefaultValues could replace. They
                // are written back onto installData after that call.
                bool databaseWindowsAuthValue = false;
                bool isSSLEnabledValue = false;
                string certificateValue = string.Empty;
                string identityPasswordValue = string.Empty;
                // This check runs before the XML is parsed, so any reported error is attached to
                // the empty ConfigurationEntity created above.
                if (InstallManager.PendingReeboot())
                {
                    this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("PENDING_RESTART", string.Empty),
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                        installData,
                        FileName);
                }

                installData = configurationManager.CreateSilentInstallData(configurationManager.ReadSilentInstallXML(parameters));
                // The master tenant database from the silent XML is kept here, before upgrade
                // defaults replace installData. GetMasterTenantDatabaseDetails later receives it.
                DatabaseEntity masterTenantDatabase = new DatabaseEntity();
                masterTenantDatabase = installData.DatabaseInformation.MasterTenantDatabase;
                installData.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(installData.IdentityInformation);
                isSSLEnabledValue = installData.LicenseServer.EnableSSL;
                certificateValue = installData.LicenseServer.Certificate;
                if (installData.InstallTenantManagementWebsite)
                {
                    // The tenant management upgrade executable runs, and this thread waits for it,
                    // only when the previously installed version includes tenant management.
                    // Otherwise TMS_ALREADY_INSTALLED_ERROR is reported.
                    if (InstallCommon.IsTmsInstalled(new PatchManager().GetPreviousInstalledProductVersionInfo()))
                    {
                        var runTMSUpgrageExecutable = Task.Factory.StartNew(() => InstallCommon.RunProcess(Constants.InstallerSetupExeName, Constants.SilentUpgradeArguments, Application.StartupPath + "\\..\\" + Constants.TenantManagementInstallSetupFolder, true));

                        Task.WaitAll(runTMSUpgrageExecutable);
                    }
                    else
                    {
                        this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("TMS_ALREADY_INSTALLED_ERROR", string.Empty),
                        ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                        installData,
                        FileName);
                    }
                }

                if (installData.InstallInfo.CacheType.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == CacheType.InMemory.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                {
                    installData.IsMultiTenancy = true;
                    installData.InstallMode = AgilityConstants.InstallMode.Silent;
                    isSSLEnabledValue = installData.LicenseServer.EnableSSL;
                    certificateValue = installData.LicenseServer.Certificate;
                    // A null database Windows authentication setting is taken as false.
                    databaseWindowsAuthValue = installData.IsDatabaseWindowsAuthentication.GetValueOrDefault();
                    identityPasswordValue = installData.IdentityInformation.Password;
                    installData.LicenseServer.EnableSSL = isSSLEnabledValue;
                    installData.LicenseServer.Certificate = certificateValue;
                    if (installData.ServicesInstallOptions.LicenseService && InstallCommon.IsCertHashNullOrEmpty(installData.LicenseServer.EnableSSL, installData.LicenseServer.Certificate) && installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                    {
                        this.installHelper.LoggingSilentModeErrors(
                       InstallCommon.RaiseError("CERT_HASH_EMPTY", string.Empty),
                       ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                       installData,
                       FileName);
                    }

                    // The upgrade defaults may rebuild installData from the existing install. The
                    // XML's database Windows authentication choice is restored right after, and
                    // the identity password further down.
                    installData = configurationManager.CreateUpgradeDefaultValues(installData);
                    installData.IsDatabaseWindowsAuthentication = databaseWindowsAuthValue;
                    InstallCommon.GetMCInstalledVersionsInfoOnUpgrade(installData);
                    InstallCommon.SetInstalledMCVersionInfoOnUpgrade(installData);
                    installData.InstallTenantManagementWebsite = false;
                    // Additional servers never upgrade databases during a silent upgrade and
                    // always inactivate all tenants.
                    if (installData.MultiTenancyInstallMode == AgilityConstants.MultiTenancyInstallMode.AdditionalServers)
                    {
                        installData.UpdateDatabases = false;
                        installData.InactivateAllTenants = true;
                    }

                    // When the installed version equals this product's major, minor, service pack
                    // and hotfix values in all four parts, the databases are already current. A
                    // database-only upgrade then reports DB_ALREADY_UPGRADED, and a full upgrade
                    // simply skips the database update.
                    if (!string.IsNullOrEmpty(installData.InstalledProductVersion) && installData.UpdateDatabases && installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly)
                    {
                        ProductVersionInfo installProdVersion = InstallCommon.GetInstalledProductVersionInfo(installData.InstalledProductVersion);
                        if (installProdVersion.Major == ProductInfo.MajorVersion && installProdVersion.Minor == ProductInfo.MinorVersion && installProdVersion.Build == ProductInfo.ServicePackVersion && installProdVersion.Revision == ProductInfo.HotFixVersion)
                        {
                            if (installData.InstallAction == AgilityConstants.InstallAction.UpgradeDBOnly)
                            {
                                this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                FileName);
                            }
                            else
                            {
                                installData.UpdateDatabases = false;
                            }
                        }

                        // A data centre upgrade status of Completed also turns the database update
                        // off, so a finished upgrade is not repeated.
                        if (installData.UpdateDatabases && MultiTenancyDBInstaller.GetUpgradeStatus(AgilityCommon.GetConnectionString(installData.DatabaseInformation.DataCentreDatabase, false), true) == (int)AgilityConstants.DatabaseUpgradeStatus.Completed)
                        {
                            installData.UpdateDatabases = false;
                        }

                        // When the tenant management and on-premises multi-tenancy setups do not
                        // both exist, the master tenant database from the XML is validated and its
                        // connection string is stored on installData.
                        if (!installData.DoesTMSAndOPMTExist)
                        {
                            this.GetMasterTenantDatabaseDetails(FileName, installData, masterTenantDatabase);
                        }
                    }

                    installData.IdentityInformation.Password = identityPasswordValue;
                    var installDirectory = string.Empty;
                    // Finding an installed CPU server enables the transformation server and
                    // license handling. The directory written through ref is not used here.
                    if (InstallCommon.IsCPUServerInstalled(ref installDirectory))
                    {
                        installData.InstallTransformationServer = true;
                        installData.LicenseServer.SkipLicense = false;
                    }
                    else
                    {
                        installData.InstallTransformationServer = false;
                    }

                    IInstaller installer = new MultiTenancyInstaller(installData);
                    // UpgradeTaldeRo runs the full upgrade. Any other action, such as
                    // UpgradeDBOnly, runs the database-only upgrade.
                    if (installData.InstallAction == AgilityConstants.InstallAction.UpgradeTaldeRo)
                    {
                        installer.UpgradeTaldeRo(installData, installLog);
                    }
                    else
                    {
                        installer.UpgradeDbOnlyInstall(installData, installLog);
                    }

                    this.installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UPGRADE_LOG"), installData, FileName);
                }
                else
                {
                    installLog.ErrorsOccurred = true;
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "INVALID_CACHE_MEMORY_ERROR"));
                    this.installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, FileName);
                    InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "INVALID_CACHE_TYPE"), string.Empty, installData, FileName);
                    Environment.Exit(2);
                }
            }
            catch (Exception error)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, installData, FileName);
                Logger.LogMessage("Error configuring silent install, setup will now exit. " + error.ToString(), LogCategory.Fatal);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// To perform silent hot fix
        /// </summary>
        public void SilentHotFixInstall()
        {
            // Writes to the same log file name that SilentInstall uses.
            const string FileName = "ContosoTaldeRoMultiTenancySilentInstall.txt";
            ConfigurationEntity installData = new ConfigurationEntity();
            try
            {
                var configurationManager = new ConfigurationManager();
                var installLog = new LoggingEntity();
                // These flags are set before the hotfix defaults are loaded. The defaults call
                // receives them, and its result replaces installData.
                installData.IsMultiTenancy = true;
                installData.InstallAction = AgilityConstants.InstallAction.InstallHotFix;
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                installData.InstallTenantManagementWebsite = false;

                ////Update the installData with previous version values
                installData = configurationManager.CreateHotFixInstallDefaultValues(installData);

                ////Now overwrite the current install values from silent hotfix xml so we have the new values that we need
                string[] parameters = Constants.SilentHotfixParametes;
                // The hotfix XML is located from the fixed Constants.SilentHotfixParametes
                // arguments, not from the command line.
                var silentHotfixData = configurationManager.CreateSilentInstallData(configurationManager.ReadSilentInstallXML(parameters));

                ////Now fill the required values in installData from silent hot fix data
                installData.IsDocker = silentHotfixData.IsDocker;
                installData.UpdateDatabases = silentHotfixData.UpdateDatabases;
                installData.InstallTenantManagementWebsite = silentHotfixData.InstallTenantManagementWebsite;
                // The tenant management hotfix setup runs only when it is requested and tenant
                // management is already installed. This thread waits for it to finish.
                if (installData.InstallTenantManagementWebsite && InstallCommon.IsTmsInstalled(new PatchManager().GetCurrentInstalledVersionEntity()))
                {
                    var runUpgrageExecutable = Task.Factory.StartNew(() => InstallCommon.RunProcess(Constants.InstallerSetupExeName, Constants.SilentHotfixArguments, Application.StartupPath + "\\..\\" + Constants.TenantManagementInstallSetupFolder, true));

                    Task.WaitAll(runUpgrageExecutable);
                }

                // A null compatibility setting becomes false. True forces a database update; for
                // example, compatibility true with UpdateDatabases false ends with UpdateDatabases
                // true.
                installData.CheckDatabaseCompatibility = silentHotfixData.CheckDatabaseCompatibility.GetValueOrDefault();
                if (installData.CheckDatabaseCompatibility.HasValue && installData.CheckDatabaseCompatibility.GetValueOrDefault() || installData.UpdateDatabases)
                {
                    installData.UpdateDatabases = true;
                }

                // Without core services on this machine, a database check or update needs the
                // web.config under the web folder. If it is missing,
                // DB_COMPATIBILITY_CHECK_ERROR_SILENT is reported.
                if (!installData.ServicesInstallOptions.CoreServices)
                {
                    if (Convert.ToBoolean(installData.CheckDatabaseCompatibility, System.Globalization.CultureInfo.InvariantCulture) || installData.UpdateDatabases)
                    {
                        if (!File.Exists(installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile))
                        {
                            this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("DB_COMPATIBILITY_CHECK_ERROR_SILENT", string.Empty),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                FileName);
                        }
                    }
                }

                string transformationServerInstallDirectory = string.Empty;
                if (InstallCommon.IsCPUServerInstalled(ref transformationServerInstallDirectory))
                {
                    installData.InstallTransformationServer = true;
                    installData.LicenseServer.SkipLicense = false;
                }

                IInstaller installer = new MultiTenancyInstaller(installData);
                PatchManager patchManager = new PatchManager();
                // An install that fails IsValidInstallForHotFix gets a fixed incompatibility
                // message and ErrorsOccurred. The hotfix itself is not run.
                if (patchManager.IsValidInstallForHotFix())
                {
                    // For server installs, a data centre upgrade status of Completed turns the
                    // database update off before the hotfix runs.
                    if (installData.UpdateDatabases && installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly && installData.InstallType != AgilityConstants.InstallType.RttsOnly)
                    {
                        if (MultiTenancyDBInstaller.GetUpgradeStatus(AgilityCommon.GetConnectionString(installData.DatabaseInformation.DataCentreDatabase, false), true) == (int)AgilityConstants.DatabaseUpgradeStatus.Completed)
                        {
                            installData.UpdateDatabases = false;
                        }
                    }

                    installer.HotFixInstall(installData, installLog);
                }
                else
                {
                    installLog.Messages.Add("This hotfix is not compatible with the version of TaldeRo installed");
                    installLog.ErrorsOccurred = true;
                }

                this.installHelper.LoggingSilentModeErrors(installLog, "Silent Hotfix Log", installData, FileName);
            }
            catch (Exception error)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, installData, FileName);
                Logger.LogMessage("Error configuring silent install, setup will now exit." + error.ToString(), LogCategory.Fatal);
                System.Environment.Exit(2);
            }
        }

        /// <summary>
        /// To perform silent un-installation
        /// </summary>
        public void SilentUnInstall()
        {
            // Both the log file name and the log title switch to the upgrade ones when the action
            // is UpgradeDbOnlyFailure.
            string fileName = "ContosoTaldeRoMultiTenancySilentUnInstallLog.txt";
            string unInstallLogFileName = ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UNINSTALL_LOG");

            var configurationManager = new ConfigurationManager();
            ConfigurationEntity installData = new ConfigurationEntity();
            try
            {
                Logger.LogMessage("Started SilentUnInstall. :: ", LogCategory.Error);
                LoggingEntity installLog = new LoggingEntity();
                installData = configurationManager.CreateSilentInstallData(configurationManager.ReadSilentInstallXML(Installer.Arguments));
                // The password and InstallAction from the XML are saved here. The action is set to
                // UnInstallTaldeRo while uninstall defaults are loaded, then both values are
                // restored, so the branch below tests the action from the XML.
                var password = installData.IdentityInformation.Password;
                var installActionValue = installData.InstallAction;
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                installData.InstallAction = AgilityConstants.InstallAction.UnInstallTaldeRo;
                installData.IsMultiTenancy = true;
                configurationManager.CreateUninstallAndRepairDefaultValues(installData);
                installData.IdentityInformation.Password = password;
                installData.InstallAction = installActionValue;

                IInstaller installer = new MultiTenancyInstaller(installData);
                // After a failed database-only upgrade, running the silent uninstall retries the
                // database upgrade instead of removing the product. It first reports
                // DB_ALREADY_UPGRADED when the installed version matches this product in all four
                // parts.
                if (installData.InstallAction == AgilityConstants.InstallAction.UpgradeDbOnlyFailure)
                {
                    fileName = "ContosoTaldeRoMultiTenancySilentUpgrade.txt";
                    unInstallLogFileName = ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UPGRADE_LOG");
                    if (!string.IsNullOrEmpty(installData.InstalledProductVersion))
                    {
                        ProductVersionInfo installProdVersion = InstallCommon.GetInstalledProductVersionInfo(installData.InstalledProductVersion);
                        if (installProdVersion.Major == ProductInfo.MajorVersion && installProdVersion.Minor == ProductInfo.MinorVersion && installProdVersion.Build == ProductInfo.ServicePackVersion && installProdVersion.Revision == ProductInfo.HotFixVersion)
                        {
                            this.installHelper.LoggingSilentModeErrors(
                                InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty),
                                ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                                installData,
                                fileName);
                        }
                    }

                    installer.UpgradeDbOnlyInstall(installData, installLog);
                }
                else
                {
                    // Any other action performs a full uninstall with mode UnInstallTaldeRo, so
                    // progress is shown and services are uninstalled.
                    installer.Uninstall(installData, installLog, AgilityConstants.InstallAction.UnInstallTaldeRo);
                }

                Logger.LogMessage("Ended SilentUnInstall. :: ", LogCategory.Error);
                this.installHelper.LoggingSilentModeErrors(installLog, unInstallLogFileName, installData, fileName);
            }
            catch (Exception error)
            {
                // Any exception is logged as fatal and written to the event log, and the process
                // exits with code 2.
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit" + error.ToString(), LogCategory.Fatal);
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL"), string.Empty, installData, fileName);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// To perform silent hot fix un-installation
        /// </summary>
        public void SilentHotfixUninstall()
        {
            const string FileName = "ContosoTaldeRoMultiTenancySilentServicePackUnInstallLog.txt";
            ConfigurationEntity installData = new ConfigurationEntity();
            try
            {
                var configurationManager = new ConfigurationManager();
                var installLog = new LoggingEntity();
                Logger.LogMessage("Started SilentHotfixUninstall. :: ", LogCategory.Error);
                // The uninstall entity comes entirely from the defaults of the existing install.
                // It is marked silent with action UnInstallPatch before a fresh installer rolls
                // back the patch.
                var entityUninstall = configurationManager.CreateUninstallAndRepairDefaultValues(installData);
                entityUninstall.InstallMode = AgilityConstants.InstallMode.Silent;
                entityUninstall.InstallAction = AgilityConstants.InstallAction.UnInstallPatch;
                IInstaller installerUninstall = new MultiTenancyInstaller(entityUninstall);
                installerUninstall.PatchUnInstall(entityUninstall, installLog);
                Logger.LogMessage("Ended SilentHotfixUninstall. :: ", LogCategory.Error);
                this.installHelper.LoggingSilentModeErrors(installLog, DataModel.Strings.SERVICEPACK_UNINSTALL, entityUninstall, FileName);
            }
            catch (Exception error)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL_SERVICE_PACK"), string.Empty, installData, FileName);
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit. " + error.ToString(), LogCategory.Fatal);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Fills in the SQL script names and server types for the data centre, master tenant and
        /// licensing databases. SilentInstall calls it only for installs other than
        /// client-tools-only, after server names are stripped of whitespace.
        /// </summary>
        private static void InitialiseDatabaseSQLScripts(ConfigurationEntity installData)
        {
            installData.DatabaseInformation.DataCentreDatabase.SqlScript.CreateScript = AgilityConstants.DatacentreDatabaseCreateScript;
            installData.DatabaseInformation.DataCentreDatabase.SqlScript.DropScript = AgilityConstants.DatacentreDatabaseDropScript;
            installData.DatabaseInformation.DataCentreDatabase.SqlScript.InitializeScript = AgilityConstants.DatacentreDatabaseInitializeScript;
            installData.DatabaseInformation.DataCentreDatabase.SqlScript.ConversionScript = AgilityConstants.DataCenterTenantsConversionScript;
            installData.DatabaseInformation.DataCentreDatabase.SqlScript.PostUpgradeScript = AgilityConstants.PostDataCenterTenantsConversionScript;
            // The data centre server type is detected from its own connection before the licensing
            // entry copies it below. Reordering these steps would copy an old value.
            installData.DatabaseInformation.DataCentreDatabase.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.DataCentreDatabase));

            // The master tenant scripts are cleared except in a databases-only upgrade, which gets
            // the full create, drop, initialize, conversion and post-upgrade set.
            if (installData.InstallType != AgilityConstants.InstallType.UpgradeDatabasesOnly)
            {
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.CreateScript = string.Empty;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.DropScript = string.Empty;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.InitializeScript = string.Empty;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.ConversionScript = string.Empty;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.PostUpgradeScript = string.Empty;
            }
            else
            {
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.CreateScript = AgilityConstants.MasterDatabaseCreateScript;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.DropScript = AgilityConstants.MasterDatabaseDropScript;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.InitializeScript = AgilityConstants.MasterDatabaseInitializeScript;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.ConversionScript = AgilityConstants.MasterTenantsConversionScript;
                installData.DatabaseInformation.MasterTenantDatabase.SqlScript.PostUpgradeScript = AgilityConstants.PostMasterTenantsConversionScript;
            }

            installData.DatabaseInformation.MasterTenantDatabase.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.MasterTenantDatabase));

            installData.DatabaseInformation.Licensing = installData.DatabaseInformation.Licensing;
            installData.DatabaseInformation.Licensing.SqlScript.CreateScript = AgilityConstants.LicenseOnpremiseTenantCreateScript;
            installData.DatabaseInformation.Licensing.SqlScript.DropScript = AgilityConstants.LicenseOnpremiseTenantDropScript;
            installData.DatabaseInformation.Licensing.SqlScript.ConversionScript = AgilityConstants.LicenseConversionScript;
            installData.DatabaseInformation.Licensing.SqlScript.PostUpgradeScript = AgilityConstants.PostLicenseConversionScript;
            // The licensing entry takes the data centre's security, name, server and server type,
            // so licensing scripts run against the data centre database.
            installData.DatabaseInformation.Licensing.Security = installData.DatabaseInformation.DataCentreDatabase.Security;
            installData.DatabaseInformation.Licensing.DatabaseName = installData.DatabaseInformation.DataCentreDatabase.DatabaseName;
            installData.DatabaseInformation.Licensing.Server = installData.DatabaseInformation.DataCentreDatabase.Server;
            installData.DatabaseInformation.Licensing.DatabaseServerType = installData.DatabaseInformation.DataCentreDatabase.DatabaseServerType;
        }

        /// <summary>
        /// Validates the databases for a silent databases-only upgrade. Problems are reported
        /// through LoggingSilentModeErrors, and a few values are set on installData for
        /// UpgradeDbOnlyInstall.
        /// </summary>
        private static void ValidateDatabasesForUpgradeDatabasesOnly(ConfigurationEntity installData, InstallHelper installHelper, string fileName)
        {
            var connection = AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, false);
            // The installed product version is read from the master tenant database under the
            // default schema, before any check runs.
            installData.InstalledProductVersion = DBHelper.GetTaldeRoProductVersion(connection, AgilityConstants.DefaultSchemaName);

            // This action tells UpgradeDbOnlyInstall to mark the run as multi-tenancy and build
            // the master tenant connection string.
            installData.InstallAction = AgilityConstants.InstallAction.UpgradeingExistingMultiTenancyDatabases;
            if (InstallCommon.CheckForNullDatabaseNames(installData.DatabaseInformation))
            {
                installHelper.LoggingSilentModeErrors(
                    InstallCommon.RaiseError("DB_NAMES_NULL", string.Empty),
                    ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                    installData,
                    fileName);
            }

            // The tenant database is cleared so the existence check covers only the data centre,
            // master tenant and licensing databases. DatabasesExists names the databases that
            // exist, so an empty string means none of them does.
            installData.DatabaseInformation.TenantDatabase = null;
            var dbInfo = DBHelper.DatabasesExists(installData.DatabaseInformation, false);
            if (string.IsNullOrEmpty(dbInfo))
            {
                installHelper.LoggingSilentModeErrors(
                    InstallCommon.RaiseError("DB_NOTEXIST", dbInfo),
                    ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                    installData,
                    fileName);
            }

            // If ValidDBVersionForUpgrade rejects the installed version, DB_ALREADY_UPGRADED is
            // reported.
            if (!InstallCommon.ValidDBVersionForUpgrade(installData))
            {
                installHelper.LoggingSilentModeErrors(
                    InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty),
                    ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"),
                    installData,
                    fileName);
            }

            // Records whether the master tenant database already has a DB_VERSION table.
            installData.DoesDBVersionTableExistForInstalledOPMT = DBHelper.DoesDatabaseTableExist(installData.DatabaseInformation.MasterTenantDatabase, "DB_VERSION", false);
        }

        /// <summary>
        /// Installs an RTTS-only server: files copied at 20, RTTS databases built, configs and SSL
        /// at 40 and 50, service binding at 60, web application at 65, scripting engine DLL at 70,
        /// and RTTS registration at 95.
        /// </summary>
        private void RttsInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            Logger.LogMessage("Started RttsInstall. :: ", LogCategory.Error);

            this.installHelper.CopyAgilityFiles(installLog, 20);
            this.multiTenancyInstallHelper.BuildOpmtRttsDatabases();
            this.multiTenancyInstallHelper.UpdateConfigFiles(installLog, 40);
            this.multiTenancyInstallHelper.UpdateSSLSettings(installLog, 50);
            this.multiTenancyInstallHelper.UpdateTSExternalServiceBinding(installLog, 60);
            this.installHelper.CreateWebApplication(installLog, 65);
            this.installHelper.SetupNonInteractiveTSServer(installLog);
            this.installHelper.UpdateRttsUseHostedAzureBlobStorageConfigValue();
            this.installHelper.RegisterScritptingEngineDllToGac(installLog, 70);
            this.installHelper.RegisterProductForRtts(installLog, 95);

            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended RttsInstall. :: ", LogCategory.Error);
        }

        /// <summary>
        /// Builds a new master tenant database entity from the server, name, credentials and
        /// Windows authentication in installData, with the master database scripts attached.
        /// </summary>
        private DatabaseEntity GetMasterTenantSilentValues(ConfigurationEntity installData)
        {
            var installDataCollection = new DatabaseEntityCollection(installData);
            installDataCollection.MasterTenantDatabase = new DatabaseEntity();
            installDataCollection.MasterTenantDatabase.Security = new DatabaseSecurityEntity();
            installDataCollection.MasterTenantDatabase.Security.WindowsAuthentication = installData.DatabaseInformation.MasterTenantDatabase.Security.WindowsAuthentication;
            installDataCollection.MasterTenantDatabase.Server = installData.DatabaseInformation.MasterTenantDatabase.Server;
            // A provisional server type of 1 is set before the connection string is built. It is
            // then replaced by the type GetServerType reports for that connection.
            installDataCollection.MasterTenantDatabase.DatabaseServerType = 1;
            installDataCollection.MasterTenantDatabase.SqlScript = new DatabaseScriptEntity();
            installDataCollection.MasterTenantDatabase.SqlScript.CreateScript = AgilityConstants.MasterDatabaseCreateScript;
            installDataCollection.MasterTenantDatabase.SqlScript.DropScript = AgilityConstants.MasterDatabaseDropScript;
            installDataCollection.MasterTenantDatabase.SqlScript.InitializeScript = AgilityConstants.MasterDatabaseInitializeScript;
            installDataCollection.MasterTenantDatabase.SqlScript.ConversionScript = AgilityConstants.MasterTenantsConversionScript;
            installDataCollection.MasterTenantDatabase.DatabaseName = installData.DatabaseInformation.MasterTenantDatabase.DatabaseName;
            installDataCollection.MasterTenantDatabase.Security.UserName = installData.DatabaseInformation.MasterTenantDatabase.Security.UserName;
            installDataCollection.MasterTenantDatabase.Security.Password = installData.DatabaseInformation.MasterTenantDatabase.Security.Password;
            var connection = AgilityCommon.GetConnectionString(installDataCollection.MasterTenantDatabase, false);
            installDataCollection.MasterTenantDatabase.DatabaseServerType = DBInstaller.GetServerType(connection);

            return installDataCollection.MasterTenantDatabase;
        }

        /// <summary>
        /// RTTS version of the upgrade: old configs loaded into memory, the old deployment removed,
        /// new files copied, configs written back, then the RTTS databases, bindings, web
        /// application and registration updated.
        /// </summary>
        private void PerformRttsUpgrade(ConfigurationEntity installData, LoggingEntity installLog)
        {
            var installLogForUpgradeConfigValues = new LoggingEntity();
            this.installHelper.UpdateProgressBar("UPGRADE_TALDERO", 10, true);
            Logger.LogMessage("Started PerformRttsUpgrade. :: ", LogCategory.Error);
            string currentVersion = InstallCommon.GetPreviousProductVersion();
            this.configHelper.ConstructRTTSConfigsList(installData.InstallDirectory);
            this.configHelper.LoadConfigsToInMemoryAsDOM(installLogForUpgradeConfigValues);
            // Same pattern as UpgradeTaldeRo: the configs are loaded into memory first, then
            // the old deployment is removed, and the in-memory configs are written back after the
            // new files are copied.
            this.Uninstall(installData, installLog, installData.InstallAction);
            installLog.Messages.Clear();
            installLog.Messages.AddRange(installLogForUpgradeConfigValues.Messages);
            // InstallType is set to RttsOnly after the uninstall and before the file copy, so the
            // copy and later steps run as an RTTS-only install.
            installData.InstallType = AgilityConstants.InstallType.RttsOnly;
            this.installHelper.CopyAgilityFiles(installLog, 20);
            this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
            this.multiTenancyInstallHelper.BuildOpmtRttsDatabases();
            this.multiTenancyInstallHelper.UpdateTSExternalServiceBinding(installLog, 60);
            this.installHelper.UpdateRttsUseHostedAzureBlobStorageConfigValue();
            this.installHelper.CreateWebApplication(installLog, 70);
            this.installHelper.SetupNonInteractiveTSServer(installLog);
            this.installHelper.UpdateRttsUseHostedAzureBlobStorageConfigValue();

            this.installHelper.RegisterScritptingEngineDllToGac(installLog, 75);
            this.installHelper.RegisterProductForRtts(installLog, 95);
            this.installHelper.DeleteDataBaseScriptFilesForRTTSUpgrade(installLog);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended PerformRttsUpgrade. :: ", LogCategory.Error);
        }

        /// <summary>
        /// Completes an RTTS hotfix after HotFixInstall has made the backup, loaded the RTTS
        /// configs into memory and copied the files. It writes those configs back first, then
        /// rebuilds databases and bindings.
        /// </summary>
        private void RttsHotFixInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            Logger.LogMessage("Started RttsHotFixInstall. :: ", LogCategory.Error);
            string currentProductVersion = InstallCommon.GetCurrentProductVersion();
            this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
            this.multiTenancyInstallHelper.BuildOpmtRttsDatabases();
            this.installHelper.SetupNonInteractiveTSPatch(installLog);
            this.installHelper.UpdateRttsUseHostedAzureBlobStorageConfigValue();
            this.multiTenancyInstallHelper.UpdateTSExternalServiceBinding(installLog, 60);
            // The pool is started only if HotFixInstall stopped it, and this happens before the
            // scripting engine DLL is registered at 70.
            if (InstallCommon.InstallWebApplication(installData))
            {
                InstallCommon.StartPool(true);
            }

            this.installHelper.RegisterScritptingEngineDllToGac(installLog, 70);
            this.installHelper.RegisterPatchWithWindows(installLog);

            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended RttsHotFixInstall. :: ", LogCategory.Error);
        }

        /// <summary>
        /// Sets the master tenant database for an upgrade from the entity read out of the silent
        /// XML. Problems are reported through LoggingSilentModeErrors, and the connection string is
        /// stored on installData.
        /// </summary>
        private void GetMasterTenantDatabaseDetails(string fileName, ConfigurationEntity installData, DatabaseEntity silentMasterDatabaseEntity)
        {
            DatabaseEntity masterTenantDatabase = new DatabaseEntity();
            masterTenantDatabase = this.GetMasterTenantSilentValues(installData);
            masterTenantDatabase = silentMasterDatabaseEntity;
            // This runs only when the tenants do not yet record their database server, no master
            // tenant connection string is set, and the install is neither client-tools-only nor
            // RTTS-only.
            if (!installData.DoesTenantsUpdatedWithDBServer && string.IsNullOrEmpty(installData.MasterTenantDatabaseConnectionString) && installData.InstallType != AgilityConstants.InstallType.ClientToolsOnly && installData.InstallType != AgilityConstants.InstallType.RttsOnly)
            {
                installData.DatabaseInformation.MasterTenantDatabase = masterTenantDatabase;
                // All whitespace is removed from the server name, so a value such as DB SERVER
                // becomes DBSERVER, before the name and existence checks.
                installData.DatabaseInformation.MasterTenantDatabase.Server = Regex.Replace(installData.DatabaseInformation.MasterTenantDatabase.Server, @"\s+", string.Empty);
                installData.InstallTenantManagementWebsite = false;

                if (string.IsNullOrEmpty(installData.DatabaseInformation.MasterTenantDatabase.DatabaseName))
                {
                    this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("DB_NAMES_NULL", string.Empty),
                        "Silent Install Log",
                        installData,
                        fileName);
                }

                if (!DBHelper.DatabaseExists(installData.DatabaseInformation.MasterTenantDatabase, false))
                {
                    this.installHelper.LoggingSilentModeErrors(
                        InstallCommon.RaiseError("DB_MASTERTENANT_DOESNOT_EXIST", installData.DatabaseInformation.MasterTenantDatabase.DatabaseName),
                        "Silent Install Log",
                        installData,
                        fileName);
                }

                // The stored connection string is built from the validated entity, and
                // UpgradeDbOnlyInstall can later fill the same field.
                installData.MasterTenantDatabaseConnectionString = AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, false);
            }
        }

        /// <summary>
        /// Database-only setup, reached from Install for the LicensingService install type:
        /// connections set, script files copied at 20, tenant databases set up at 60, and script
        /// files deleted.
        /// </summary>
        private void DbOnlyInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            Logger.LogMessage("Started DbOnlyInstall. :: ", LogCategory.Error);

            this.multiTenancyInstallHelper.SetDatabaseConnections(installData);
            this.installHelper.CopyDbScriptFiles(installLog, 20);
            this.multiTenancyInstallHelper.SetupTenantDatabase(installData, installLog, 60);
            this.installHelper.DeleteDataBaseScriptFiles(installLog, installData.InstallDirectory);
            // The install mode is set to First before the data centre defaults and capture
            // configuration are written, whatever mode the caller chose.
            installData.MultiTenancyInstallMode = AgilityConstants.MultiTenancyInstallMode.First;
            this.multiTenancyInstallHelper.UpdateDatacentreDatabaseWithDefaultValues();
            this.multiTenancyInstallHelper.UpdateServerDataWithCaptureConfiguration();
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            Logger.LogMessage("Ended DbOnlyInstall. :: ", LogCategory.Error);
        }

        public void ExpressInstall(ConfigurationEntity installData, LoggingEntity installLog, IInstaller installer)
        {
        }
    }
}
