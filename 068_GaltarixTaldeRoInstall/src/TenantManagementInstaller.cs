/*
 * Runs the tenant management part of setup: fresh install, client install, hotfix install and
 * removal, upgrade, database-only upgrade and uninstall, from both the wizard and silent
 * command-line runs. Each workflow is a fixed sequence of calls into three helpers that the
 * constructor builds from one configuration entity, plus a config helper that keeps configuration
 * files in memory between a load and a later save. The silent entry points build a
 * ConfigurationEntity from a silent parameter file, adjust and validate it, then create a fresh
 * installer on it and run the matching workflow, writing the resulting log at the end. Status text
 * reaches the user through a ProgressPanel that must be assigned before SetAction or SetProgress
 * is called.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Agility.Common.Validation;
using Agility.Install;
using Agility.Install.PrerequisiteManager;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Threading;
using DalsaTix.Core.Model;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.HelperClasses;
using Galtarix.TaldeRo.Install.DataModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Tenant Management install class
    /// </summary>
    public class TenantManagementInstaller : IInstaller
    {
        /// <summary>
        /// Tenant management install helper object
        /// </summary>
        private TenantManagementInstallHelper tenantManagementInstallHelper;

        /// <summary>
        /// Install helper object casted with the base install helper
        /// </summary>
        private InstallHelper installHelper;

        /// <summary>
        /// Multi tenancy install helper object with base multi tenancy helper
        /// </summary>
        private MultiTenancyInstallHelper multiTenancyInstallHelper;

        /// <summary>
        /// Config Helper instance to create, read write config files in memory
        /// </summary>
        private ConfigHelper configHelper;

        /// <summary>
        /// The invoking panel
        /// </summary>
        private ProgressPanel invokingPanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TenantManagementInstaller"/> class.
        /// </summary>
        /// <param name="installData">Input configuration data which contains the description of the features to install.</param>
        public TenantManagementInstaller(ConfigurationEntity installData)
        {
            // All three helpers receive the same installData instance and a back reference to this
            // installer, so any change a workflow later makes to installData is seen by every
            // helper. This is why the silent methods finish preparing the data before they
            // construct an installer.
            this.tenantManagementInstallHelper = new TenantManagementInstallHelper(installData, this);
            this.installHelper = new InstallHelper(installData, this);
            this.multiTenancyInstallHelper = new MultiTenancyInstallHelper(installData, this);
            // The config helper starts empty. A workflow must call one of its
            // Construct...ConfigsList methods and then LoadConfigsToInMemoryAsDOM before
            // SaveConfigstoDiskfromMemory has anything to write.
            this.configHelper = new ConfigHelper();
        }

        /// <summary>
        /// This property stores the active behaviour object reference which will be used for displaying the specific informations in the user interface.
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

        /// <summary>
        /// Sets the invoking panel object
        /// </summary>
        /// <param name="invokePanel">The invoke panel</param>
        public void SetInvokingPanel(ProgressPanel invokePanel)
        {
            this.invokingPanel = invokePanel;
        }

        /// <summary>
        /// Sets the action text for the invoking panel
        /// </summary>
        /// <param name="actionText">The action text</param>
        public void SetAction(string actionText)
        {
            // invokingPanel must already be set through SetInvokingPanel or InvokingPanel.
            // Otherwise this call dereferences null and throws NullReferenceException.
            invokingPanel.SetActionText(actionText);
        }

        /// <summary>
        /// Sets the progress text for the invoking panel
        /// </summary>
        /// <param name="progressText">The progress text</param>
        public void SetProgress(string progressText)
        {
            // Needs the same precondition as SetAction: a panel must be assigned first.
            invokingPanel.SetProgressText(progressText);
        }

        /// <summary>
        /// Aborts the installation.
        /// </summary>
        /// <param name="fatalErrorMessage">The fatal error message.</param>
        public void AbortInstallation(string fatalErrorMessage)
        {
            // MessageBox.Show is modal, so the exit below only runs after the user dismisses the
            // error.
            MessageBox.Show(fatalErrorMessage, ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_ERROR"));
            // Application.Exit asks all message loops to close and returns to its caller. Code
            // that runs after AbortInstallation returns can still execute before the process ends.
            Application.Exit();
        }

        #region IInstaller Members
        /// <summary>
        /// install method which process actions specific to multi tenancy install
        /// </summary>
        /// <param name="installData">Input configuration data</param>
        /// <param name="installLog">Log object</param>
        public void Install(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // A null installData and the TenantManagementDbOnlyWithoutMaster install type both
            // take the database-only path, which checks its arguments before doing any work. Every
            // other type gets the full web and database install.
            if (installData != null && installData.InstallType != AgilityConstants.InstallType.TenantManagementDbOnlyWithoutMaster)
            {
                // Web files and database scripts are copied before SetupTenantDatabase and before
                // the web application is created, because those later steps work with the copied
                // content. The numeric argument rises through the sequence (15, 20, 25, ... 90)
                // and the final progress call reports 100.
                this.tenantManagementInstallHelper.CopyTenantManagementWebFiles(installLog, 15);
                this.tenantManagementInstallHelper.CopyTenantManagementDatabaseScripts(installLog, 20);

                // The tenant database is set up before the web configuration is updated, and the
                // master tenant product version is written only at step 80, after every database
                // and config step has run.
                this.multiTenancyInstallHelper.SetupTenantDatabase(installData, installLog, 25);
                this.tenantManagementInstallHelper.CreateTenantManagementWebApplication(installLog, 35, AgilityConstants.TenantManagementApplicationPoolName);
                this.tenantManagementInstallHelper.UpdateTenantManagementWebConfig(installLog, 45);
                this.tenantManagementInstallHelper.UpdateSSLSettings(installLog, 50);
                this.tenantManagementInstallHelper.UpdateConfigtoAnonymous(installLog, 52);

                // Clean-install app settings are applied after the web.config updates above, so
                // the file those updates produced is the one these settings act on.
                this.installHelper.UpdateAppSettingValuesForCleanInstall();
                this.tenantManagementInstallHelper.UpdateEmailConfigurationInfomation(installLog, 60);
                this.installHelper.UpdateMasterTenantProductVersion(installLog, 80);
                installHelper.RegisterProduct(installLog, 90);
                this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            }
            else
            {
                this.DbOnlyInstall(installData, installLog);
            }
        }

        /// <summary>
        /// client install TMS
        /// </summary>
        /// <param name="installData">install data</param>
        /// <param name="installLog">log</param>
        public void ClientInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // A null installData makes this method do nothing and report no progress. Unlike
            // Install it copies no database scripts, sets up no database, writes no email settings
            // and records no master tenant version. It points the site at the tenant admin core
            // services location instead.
            if (installData != null)
            {
                this.tenantManagementInstallHelper.CopyTenantManagementWebFiles(installLog, 15);

                this.tenantManagementInstallHelper.CreateTenantManagementWebApplication(installLog, 35, AgilityConstants.TenantManagementApplicationPoolName);
                this.tenantManagementInstallHelper.UpdateTenantManagementWebConfig(installLog, 45);
                this.tenantManagementInstallHelper.UpdateSSLSettings(installLog, 50);
                this.tenantManagementInstallHelper.UpdateConfigtoAnonymous(installLog, 52);
                this.multiTenancyInstallHelper.UpdateTenantAdminCoreServicesLocation(installLog, 60);
                this.installHelper.UpdateAppSettingValuesForCleanInstall();
                installHelper.RegisterProduct(installLog, 95);
                this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
            }
        }

        /// <summary>
        /// Performs the repair action.
        /// </summary>
        /// <param name="installData">Input configuration data which contains the description of the features to install.</param>
        /// <param name="installLog">Input Logging entity which will log any install/config error messages.</param>
        public void RepairInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Repair is not offered for tenant management, so every call throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Perfroms the hotfix installlation.
        /// </summary>
        /// <param name="installData">Input configuration data which contains the description of the features to install.</param>
        /// <param name="installLog">Input Logging entity which will log any install/config error messages.</param>
        public void HotFixInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            ArgumentValidator.ValidateForNotNull("installData", installData);

            // The version is read before any patch files are copied, so the saved configs are
            // stamped with the version that was installed before this patch.
            string currentProductVersion = InstallCommon.GetCurrentProductVersion();
            // The transformation service is turned off for this workflow whatever the incoming
            // options say.
            installData.ServicesInstallOptions.TransformationService = false;

            // The pool is stopped before the backup so files are not in use while they are copied.
            // It is restarted at the end whether or not the backup succeeded.
            InstallCommon.StopPool();
            this.installHelper.UpdateProgressBar("CREATING_BACKUP", 10, true);

            // Patch files are copied only when the backup succeeds, which leaves a restore point
            // for PatchUnInstall. A failed backup adds an error message to the log and applies no
            // changes.
            if (this.installHelper.CreateInstallerBasedOnInstallType(ProductInfo.FullPatchInstall).CreateBackup())
            {
                // Current configs are loaded into memory before the new web files overwrite them.
                // They are then written back in the switch below, so existing settings survive the
                // file copy.
                this.configHelper.ConstructPatchConfigsList(installData.InstallDirectory);
                this.configHelper.LoadConfigsToInMemoryAsDOM(installLog);
                this.tenantManagementInstallHelper.CopyTenantManagementWebFiles(installLog, 15);
                // Server and Express save configs, upgrade the databases unless running in Docker,
                // and register the patch. Client saves configs and registers the patch with no
                // database work. Any other install type keeps the copied files, but its configs
                // are not written back and no patch is registered.
                switch (installData.InstallType)
                {
                    case AgilityConstants.InstallType.Server:
                    case AgilityConstants.InstallType.Express:
                        this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                        // In Docker the database scripts are not copied and the tenant databases
                        // are not upgraded. Only the configs are saved and the patch is
                        // registered.
                        if (!installData.IsDocker)
                        {
                            this.tenantManagementInstallHelper.CopyTenantManagementDatabaseScripts(installLog, 20);
                            this.multiTenancyInstallHelper.UpgradeTenantDatabases(installLog, 50);
                        }

                        this.installHelper.RegisterPatchWithWindows(installLog);
                        break;
                    case AgilityConstants.InstallType.Client:
                        this.configHelper.SaveConfigstoDiskfromMemory(installLog, currentProductVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
                        this.installHelper.RegisterPatchWithWindows(installLog);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_INSTALL"));
            }

            // Reached on both the success and failure branches, so the pool is running again after
            // a normal return.
            InstallCommon.StartPool();
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        /// <summary>
        /// Performs the installation or upgrade of TaldeRo product
        /// </summary>
        /// <param name="installData">Input configuration data which contains the description of the features to install.</param>
        /// <param name="installLog">Input Logging entity which will log any install/config error messages.</param>
        public void UpgradeTaldeRo(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Messages from loading the configs go to a separate log, because installLog is
            // cleared after Uninstall runs.
            LoggingEntity uninstallLog = new LoggingEntity();
            // As in HotFixInstall, the transformation service is forced off for the upgrade.
            installData.ServicesInstallOptions.TransformationService = false;
            this.installHelper.UpdateProgressBar("UPGRADE_TALDERO", 10, true);
            // The previous version is recorded before the old product is removed, and it is passed
            // to SaveConfigstoDiskfromMemory later.
            string previousVersion = InstallCommon.GetPreviousProductVersion();
            // Existing tenant management configs are read into memory before Uninstall deletes the
            // files. They are restored after the new files are copied, so customised settings
            // carry over to the upgraded site.
            this.configHelper.ConstructTenantMgmtConfigsList(installData.InstallDirectory);
            this.configHelper.LoadConfigsToInMemoryAsDOM(uninstallLog);
            // The upgrade calls Uninstall with installData.InstallAction as the mode. On the
            // silent path that action is Modify, so Uninstall turns its progress bar updates off.
            this.Uninstall(installData, installLog, installData.InstallAction);
            // Messages Uninstall added to installLog are dropped, and only the config-loading
            // messages from uninstallLog are kept as the start of the upgrade log.
            installLog.Messages.Clear();
            installLog.Messages.AddRange(uninstallLog.Messages);
            this.tenantManagementInstallHelper.CopyTenantManagementWebFiles(installLog, 15);
            this.configHelper.SaveConfigstoDiskfromMemory(installLog, previousVersion, installData.InstallAction, installData.SslEnabled, installData.AuthenticationMode);
            // Receives both the current and previous database Windows authentication choices, so
            // the saved tenant database setting can reflect a change between versions.
            this.configHelper.UpdateIsTenantDatabaseWindowsAuthSetting(installData.IsDatabaseWindowsAuthentication, installData.PreviousIsDatabaseWindowsAuthentication);
            // Client installs have no local master tenant database, so they skip every database
            // step: script copy, schema upgrade, password and encryption upgrades, host name
            // update and version stamp.
            if (installData.InstallType != AgilityConstants.InstallType.Client)
            {
                this.tenantManagementInstallHelper.CopyTenantManagementDatabaseScripts(installLog, 20);
                // The order matters. Schemas are upgraded first, then stored passwords and
                // encryption are upgraded on that schema, then host names are updated, and the
                // master tenant version is written last.
                this.multiTenancyInstallHelper.UpgradeTenantDatabases(installLog, 51);
                this.multiTenancyInstallHelper.UpgradeTenantUserPasswords();
                this.multiTenancyInstallHelper.UpgradeToAesEncryption();
                multiTenancyInstallHelper.UpdateAdditionalHostNameInMasterTenants();
                this.installHelper.UpdateMasterTenantProductVersion(installLog, 80);
            }

            // Both app settings are written straight to the web.config under the install
            // directory, after the in-memory configs were saved at the start. They overwrite
            // whatever values those restored configs held for these keys.
            InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, "OnlineHelpURL", "https://docs.vendor.example/Portal/Products");
            InstallCommon.UpdateAppSettings(installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.ServerMode, InstallCommon.GetInstallType(installData));
            // The web application is re-created after all file and config work, and only then is
            // the pool started.
            this.tenantManagementInstallHelper.CreateTenantManagementWebApplication(installLog, 85, AgilityConstants.TenantManagementApplicationPoolName);
            InstallCommon.StartPool();
            installHelper.RegisterProduct(installLog, 95);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        /// <summary>
        /// Performs the database only upgrade action.
        /// </summary>
        /// <param name="installData">Input configuration data which contains the description of the features to install.</param>
        /// <param name="installLog">Input Logging entity which will log any install/config error messages.</param>
        public void UpgradeDbOnlyInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Runs the database upgrade sequence with no web file or config work. It is reached
            // from SilentUpgrade for any action other than Modify, and from SilentInstall for the
            // Database install type.
            installData.ServicesInstallOptions.TransformationService = false;
            this.tenantManagementInstallHelper.CopyTenantManagementDatabaseScripts(installLog, 20);
            // ValidateDatabasesForUpgradeDatabasesOnly sets this action. When it is present, both
            // flags are set so the multi-tenancy helper, which shares this installData, treats the
            // run as a tenant management database upgrade.
            if (installData.InstallAction == AgilityConstants.InstallAction.UpgradeTenantManagementDatabasesOnly)
            {
                installData.IsMultiTenancy = true;
                installData.IsTenantManagementInstall = true;
            }

            // Uses the same order as the database block in UpgradeTaldeRo: schema upgrade, then
            // password and encryption upgrades, then host names, then the version stamp.
            this.multiTenancyInstallHelper.UpgradeTenantDatabases(installLog, 51);
            this.multiTenancyInstallHelper.UpgradeTenantUserPasswords();
            this.multiTenancyInstallHelper.UpgradeToAesEncryption();
            multiTenancyInstallHelper.UpdateAdditionalHostNameInMasterTenants();
            this.installHelper.UpdateMasterTenantProductVersion(installLog, 80);
            // The copied database scripts are deleted only after every database step has run,
            // because those steps read the scripts copied at the start.
            this.installHelper.DeleteDataBaseScriptFiles(installLog, installData.InstallDirectory);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        /// <summary>
        /// Performs the uninstallation of TaldeRo product
        /// </summary>
        /// <param name="installData">Input configuration data which contains the description of the features to Uninstall.</param>
        /// <param name="installLog">Input Logging entity which will log any install/config error messages.</param>
        /// <param name="mode">Uninstallation mode</param>
        public void Uninstall(ConfigurationEntity installData, LoggingEntity installLog, AgilityConstants.InstallAction mode)
        {
            // Only the log is checked. installData is not used by this method.
            ArgumentValidator.ValidateForNotNull("uninstallLog", installLog);
            // Progress updates are turned off when the mode is Modify, which is the mode
            // UpgradeTaldeRo passes on the silent path, so the upgrade's own progress bar is not
            // reset to 0 by the inner uninstall. For every other mode they are shown.
            var uiUpdates = !(mode == AgilityConstants.InstallAction.Modify);
            this.installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT", 0, uiUpdates);
            // The pool is stopped before the product is unregistered and the web application and
            // files are removed, so no files are locked during deletion. It is started again at 90
            // percent.
            InstallCommon.StopPool();
            // mode is passed on so the helper can act differently for an upgrade-driven removal
            // and for a full uninstall.
            this.installHelper.UnRegisterProductFromWindows(installLog, mode);
            this.tenantManagementInstallHelper.RemoveTenantManagementWebApplication(installLog, 50, mode, uiUpdates);
            this.tenantManagementInstallHelper.DeleteTenantManagementFiles(installLog, uiUpdates);
            
            this.installHelper.UpdateProgressBar("PROGRESS_IISSTART_TEXT", 90, uiUpdates);
            InstallCommon.StartPool();
            this.installHelper.UpdateProgressBar("FINISH_TEXT", 100, uiUpdates);
        }

        /// <summary>
        /// Performs the hot fix uninstallation
        /// </summary>
        /// <param name="installData">Install data.</param>
        /// <param name="installLog">The log messages</param>
        public void PatchUnInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Unlike Uninstall, this workflow always shows progress.
            this.installHelper.UpdateProgressBar("PROGRESS_IISSTOP_TEXT", 10, true);
            InstallCommon.StopPool();
            this.installHelper.UpdateProgressBar("PROGRESS_SERVICESSTOP_TEXT", 25, true);
            ////This delay the process to allow the web sites fully stopped, otherwise able to back files as files are still in use.
            Thread.Sleep(2000);

            this.installHelper.UpdateProgressBar("PROGRESS_SERVICESSTOP_TEXT", 55, true);
            // Created with no install type argument, unlike the full patch installer used to make
            // the backup in HotFixInstall.
            PatchInstallerBase patch = this.installHelper.CreateInstallerBasedOnInstallType();
            // The patch registry entry is removed only after the backup is restored. A failed
            // restore keeps the entry and logs an error. Either way the pool is restarted.
            if (patch.RestoreBackup())
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "PATCH_ROLLBACK_SUCCESS"));
                this.installHelper.UpdateProgressBar("REMOVING_PATCH_REG", 75, true);
                patch.RemovePatchInstallTypeRegistryEntry(installLog);
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_PATCH_UNINSTALL"));
            }

            InstallCommon.StartPool();
            this.installHelper.UpdateProgressBar("FINISH_TEXT", 100, true);
        }
        #endregion

        #region Silent Methods

        /// <summary>
        /// executes silent install for the product
        /// </summary>
        /// <param name="parameters">installation parameters</param>
        public void SilentInstall(string[] parameters)
        {
            // Log file name used for every result and error report of this run.
            string silentFilename = "ContosoTaldeRoTenantManagementSilentInstall.txt";
            ConfigurationManager configManager = new ConfigurationManager();
            // The silent parameters are read into a full ConfigurationEntity before the try block.
            // An exception while reading them is not handled by the catch below.
            ConfigurationEntity installData = configManager.CreateSilentInstallData(configManager.ReadSilentInstallXML(parameters));
            // Service account passwords are adjusted right after parsing, before the data is
            // validated or used by any installer.
            installData.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(installData.IdentityInformation);
            try
            {
                // A pending restart is logged through LoggingSilentModeErrors before any checks on
                // the data.
                if (InstallManager.PendingReeboot())
                {
                    this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("PENDING_RESTART", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
                }

                LoggingEntity installLog = new LoggingEntity();
                // Marked as a tenant management install before any helper sees the data. An empty
                // or null site root falls back to the default.
                installData.IsTenantManagementInstall = true;
                if (string.IsNullOrEmpty(installData.SiteRoot))
                {
                    installData.SiteRoot = AgilityConstants.DefaultSiteRoot;
                }

                // An HTTPS binding is required. When none is configured, the run is reported
                // through LoggingSilentModeErrors with the same log title and file as the other
                // checks.
                if (!InstallCommon.IsHttpsBindingConfigured(installData))
                {
                    this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("HTTPS_BINDING_REQUIRED", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
                }

                installData.InstallAction = AgilityConstants.InstallAction.InstallTaldeRo;
                // Removes all whitespace from the master tenant server name, so " SQL01 " becomes
                // "SQL01" and "SQL 01" becomes "SQL01", before it is used in any connection
                // string.
                installData.DatabaseInformation.MasterTenantDatabase.Server = Regex.Replace(installData.DatabaseInformation.MasterTenantDatabase.Server, @"\s+", string.Empty);
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                ConfigPrerequisiteEntity runner = new ConfigPrerequisiteEntity();
                // A new master database is prepared only when databases are to be updated and the
                // type is neither Client nor Database. In every other case the prerequisite check
                // treats the databases as an upgrade, and overwriting is turned off.
                if (installData.UpdateDatabases && installData.InstallType != AgilityConstants.InstallType.Client && installData.InstallType != AgilityConstants.InstallType.Database)
                {
                    runner.InstallDatabaseType = AgilityConstants.InstallDatabaseType.New;
                    // Selects the create, drop, initialise, conversion and post-upgrade scripts
                    // that the master tenant database setup uses for a new install.
                    installData.DatabaseInformation.MasterTenantDatabase.SqlScript.CreateScript = AgilityConstants.MasterDatabaseCreateScript;
                    installData.DatabaseInformation.MasterTenantDatabase.SqlScript.DropScript = AgilityConstants.MasterDatabaseDropScript;
                    installData.DatabaseInformation.MasterTenantDatabase.SqlScript.InitializeScript = AgilityConstants.MasterDatabaseInitializeScript;
                    installData.DatabaseInformation.MasterTenantDatabase.SqlScript.ConversionScript = AgilityConstants.MasterTenantsConversionScript;
                    installData.DatabaseInformation.MasterTenantDatabase.SqlScript.PostUpgradeScript = AgilityConstants.PostMasterTenantsConversionScript;
                    installData.DatabaseInformation.MasterTenantDatabase.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(installData.DatabaseInformation.MasterTenantDatabase));
                    // The data centre database is cleared, so the existence check below and the
                    // install that follows consider only the remaining databases.
                    installData.DatabaseInformation.DataCentreDatabase = null;
                    string databaseTablesExistErrorMessage = DBHelper.DatabasesExists(installData.DatabaseInformation, false);
                    // An existing database is an error unless overwrite was requested. With
                    // overwrite on, the database must also pass the compatibility check that
                    // follows.
                    if (!string.IsNullOrEmpty(databaseTablesExistErrorMessage) && installData.UpdateDatabases
                        && !installData.DatabaseInformation.OverwriteIfExisting)
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_OVERWRITE", databaseTablesExistErrorMessage), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
                    }

                    if (installData.UpdateDatabases && installData.DatabaseInformation.OverwriteIfExisting && !InstallCommon.CheckDBCompatibleToOverwrite(installData))
                    {
                        this.installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_OVERWRITE_NOT_COMPATIBLE", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
                    }
                }
                else
                {
                    runner.InstallDatabaseType = AgilityConstants.InstallDatabaseType.Upgrade;
                    installData.DatabaseInformation.OverwriteIfExisting = false;
                }

                // The prerequisite runner gets the install type and identity, so the required
                // software set matches the kind of install.
                runner.InstallType = installData.InstallType;
                runner.IdentityInformation = installData.IdentityInformation;
                // A Database install validates the databases and runs the database-only upgrade
                // without checking software prerequisites. Every other type must pass the
                // prerequisite check first.
                if (installData.InstallType == AgilityConstants.InstallType.Database)
                {
                    ValidateDatabasesForUpgradeDatabasesOnly(installData, this.installHelper, silentFilename);
                    // A fresh installer is built on the updated installData, so its helpers are
                    // constructed with the final, validated values.
                    TenantManagementInstaller tms = new TenantManagementInstaller(installData);
                    tms.UpgradeDbOnlyInstall(installData, installLog);
                }
                else if (PrerequisiteManager.IsAllCompulsorySoftwarePresent(runner, true))
                {
                    IInstaller tm = new TenantManagementInstaller(installData);

                    if (installData.InstallType == AgilityConstants.InstallType.Client)
                    {
                        // Client installs take the reduced ClientInstall path. All others run
                        // Install, which itself routes TenantManagementDbOnlyWithoutMaster to the
                        // database-only install.
                        tm.ClientInstall(installData, installLog);
                    }
                    else
                    {
                        tm.Install(installData, installLog);
                    }
                }
                else
                {
                    installLog.ErrorsOccurred = true;
                    // Missing prerequisites end the process with exit code 2, so the final log
                    // write below is not reached in this case.
                    Environment.Exit(2);
                }

                // The accumulated install log is written out with the silent install log title.
                this.installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
            }
            catch (Exception e)
            {
                // Any exception is recorded in the event log and the logger, and the process exits
                // with code 2, the same code used for missing prerequisites.
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, installData, silentFilename);
                Logger.LogMessage("Error configuring silent install, setup will now exit." + e.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Executes silent uninstall for the product
        /// </summary>
        public void SilentUnInstall()
        {
            string silentFilename = "ContosoTaldeRoTenantManagementSilentUnInstallLog.txt";
            ConfigurationManager configManager = new ConfigurationManager();
            // Uninstall starts from default uninstall and repair values built from null input. No
            // silent parameter file is read.
            ConfigurationEntity installData = configManager.CreateUninstallAndRepairDefaultValues(null);
            try
            {
                LoggingEntity unInstallLog = new LoggingEntity();
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                installData.InstallAction = AgilityConstants.InstallAction.UninstallTaldeRo;
                // A separate installer is built on the uninstall data, so its helpers use those
                // values and not the data this instance was constructed with.
                IInstaller tms = new TenantManagementInstaller(installData);
                // The mode is UninstallTaldeRo and not Modify, so progress updates stay on in
                // Uninstall.
                tms.Uninstall(installData, unInstallLog, AgilityConstants.InstallAction.UninstallTaldeRo);
                this.installHelper.LoggingSilentModeErrors(unInstallLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UNINSTALL_LOG"), installData, silentFilename);
            }
            catch (Exception e)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALLING_BUILD"), string.Empty, installData, silentFilename);
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit " + e.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Performs the database only install
        /// </summary>
        /// <param name="installData">The install data.</param>
        /// <param name="installLog">The log messages</param>
        private void DbOnlyInstall(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // Both arguments are checked first, because Install passes a null installData to this
            // method.
            ArgumentValidator.ValidateForNotNull("installData", installData);
            ArgumentValidator.ValidateForNotNull("installLog", installLog);
            // Database connections are set on installData before the scripts are copied and the
            // tenant database is set up. The setup step at 60 relies on them.
            this.multiTenancyInstallHelper.SetDatabaseConnections(installData);
            this.tenantManagementInstallHelper.CopyTenantManagementDatabaseScripts(installLog, 20);
            this.multiTenancyInstallHelper.SetupTenantDatabase(installData, installLog, 60);
            this.installHelper.UpdateMasterTenantProductVersion(installLog, 80);
            this.installHelper.DeleteDataBaseScriptFiles(installLog, installData.InstallDirectory);
            this.installHelper.UpdateProgressBar("COMPLETE_INSTALL_TEXT", 100, true);
        }

        /// <summary>
        /// validates for upgrade database installation select
        /// </summary>
        /// <param name="installData">install data</param>
        /// <param name="installHelper">Install helper</param>
        /// <param name="fileName">File name</param>
        private static void ValidateDatabasesForUpgradeDatabasesOnly(ConfigurationEntity installData, InstallHelper installHelper, string fileName)
        {
            // Strips whitespace from the server name, as SilentInstall does, before building the
            // connection string used to read the installed version.
            installData.DatabaseInformation.MasterTenantDatabase.Server = Regex.Replace(installData.DatabaseInformation.MasterTenantDatabase.Server, @"\s+", string.Empty);
            string connectionString = AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, false);
            // The installed product version is read from the master tenant database itself, and
            // ValidDBVersionForUpgrade below checks it.
            installData.InstalledProductVersion = DBHelper.GetTaldeRoProductVersion(connectionString, AgilityConstants.DefaultSchemaName);
            // This action later makes UpgradeDbOnlyInstall set IsMultiTenancy and
            // IsTenantManagementInstall.
            installData.InstallAction = AgilityConstants.InstallAction.UpgradeTenantManagementDatabasesOnly;
            new ConfigurationManager().DefaultScriptValuesForUpgradeOnlyOPMTDatabases(installData);
            // Database names are checked after the default upgrade script values are applied, and
            // missing names are reported as DB_NAMES_NULL.
            if (InstallCommon.CheckForNullDatabaseNames(installData.DatabaseInformation))
            {
                installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_NAMES_NULL", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }

            // The tenant database is cleared so the existence check covers only the remaining
            // databases.
            installData.DatabaseInformation.TenantDatabase = null;
            string databaseTablesExistErrorMessage = DBHelper.DatabasesExists(installData.DatabaseInformation, false);
            // DatabasesExists returns a message when databases already exist. An empty result
            // therefore means nothing was found, which this upgrade treats as an error.
            if (string.IsNullOrEmpty(databaseTablesExistErrorMessage))
            {
                installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_NOTEXIST", databaseTablesExistErrorMessage), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }

            // A database whose version does not qualify for upgrade is reported as already
            // upgraded.
            if (!InstallCommon.ValidDBVersionForUpgrade(installData))
            {
                installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }

            // Records whether the version table exists in the master tenant database, after all
            // other checks have run.
            installData.DoesDBVersionTableExistForInstalledOPMT = DBHelper.DoesDatabaseTableExist(installData.DatabaseInformation.MasterTenantDatabase, "DB_VERSION", false);
        }

        /// <summary>
        /// executes silent upgrade for the product
        /// </summary>
        /// <param name="parameters">installation parameters</param>
        public void SilentUpgrade(string[] parameters)
        {
            string silentFilename = "ContosoTaldeRoTenantManagementSilentUpgrade.txt";
            // Starts from an empty entity, so the pending restart check below runs before the
            // silent file is read.
            ConfigurationEntity installData = new ConfigurationEntity();
            try
            {
                if (InstallManager.PendingReeboot())
                {
                    installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("PENDING_RESTART", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
                }

                ConfigurationManager configManager = new ConfigurationManager();
                string password = string.Empty;
                installData = configManager.CreateSilentInstallData(configManager.ReadSilentInstallXML(parameters));
                // The Windows authentication choice from the silent file is captured here, with
                // null read as false, and reapplied just before the installer is created. Any
                // value set during defaulting is replaced by this one.
                bool databaseWindowsAuthentication = installData.IsDatabaseWindowsAuthentication.GetValueOrDefault();
                // The password from the silent file is captured before CreateUpgradeDefaultValues
                // and reapplied afterward, so the password used is the one given in the file.
                password = installData.IdentityInformation.Password;

                LoggingEntity installLog = new LoggingEntity();
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                installData.InstallTenantManagementWebsite = true;
                installData.IsTenantManagementInstall = true;
                installData = configManager.CreateUpgradeDefaultValues(installData);
                installData.IdentityInformation.Password = password;
                installData.IdentityInformation = InstallCommon.SetBlankPasswordForGMSA_SMSAAccounts(installData.IdentityInformation);
                // The version checks run only when an installed version is known, databases are to
                // be updated, and the type is not Client.
                if (!string.IsNullOrEmpty(installData.InstalledProductVersion) && installData.UpdateDatabases && installData.InstallType != AgilityConstants.InstallType.Client)
                {
                    ProductVersionInfo version = InstallCommon.GetInstalledProductVersionInfo(installData.InstalledProductVersion);
                    // All four parts must match this build. If so, the databases are already
                    // current: an UpgradeDatabasesOnly run reports that as an error, while other
                    // actions only skip the database update and go on with the web upgrade.
                    if (version.Major == ProductInfo.MajorVersion && version.Minor == ProductInfo.MinorVersion && version.Build == ProductInfo.ServicePackVersion && version.Revision == ProductInfo.HotFixVersion)
                    {
                        if (installData.InstallAction == AgilityConstants.InstallAction.UpgradeDatabasesOnly)
                        {
                            installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_ALREADY_UPGRADED", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
                        }
                        else
                        {
                            installData.UpdateDatabases = false;
                        }
                    }

                    // When the upgrade status query on the master tenant database returns 1, the
                    // database update is turned off.
                    if (installData.UpdateDatabases && MultiTenancyDBInstaller.GetUpgradeStatus(AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, false), false) == 1)
                    {
                        installData.UpdateDatabases = false;
                    }
                }

                if (installData.InstallType != AgilityConstants.InstallType.Client)
                {
                    // Non-client installs check whether the additional host name needs updating.
                    // For Modify or UpgradeDatabasesOnly, when the live and additional host names
                    // are the same and an update is required, an empty additional host name is
                    // reported as an error.
                    InstallCommon.CheckIfDevHostNameUpdateNeeded(installData);
                    if (installData.IsLiveAndAdditionalHostNamesSame && installData.AdditionalHostNameUpdateRequired)
                    {
                        if (installData.InstallAction == AgilityConstants.InstallAction.Modify || installData.InstallAction == AgilityConstants.InstallAction.UpgradeDatabasesOnly)
                        {
                            if (string.IsNullOrEmpty(installData.AdditionalDeploymentHostName))
                            {
                                installHelper.LoggingSilentModeErrors(InstallCommon.RaiseError("DEV_HOSTNAMES_NULL_SILENT", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, silentFilename);
                            }
                        }
                    }
                }

                installData.IsDatabaseWindowsAuthentication = databaseWindowsAuthentication;
                IInstaller tms = new TenantManagementInstaller(installData);
                // Modify runs the full upgrade, including uninstalling and reinstalling the web
                // application. Any other action upgrades only the databases.
                if (installData.InstallAction == AgilityConstants.InstallAction.Modify)
                {
                    tms.UpgradeTaldeRo(installData, installLog);
                }
                else
                {
                    tms.UpgradeDbOnlyInstall(installData, installLog);
                }

                // The upgrade log is written under the silent upgrade title, while pre-checks
                // above use the silent install title.
                installHelper.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_UPGRADE_LOG"), installData, silentFilename);
            }
            catch (Exception e)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, installData, silentFilename);
                Logger.LogMessage("Error configuring silent install, setup will now exit." + e.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Executes silent services pack install for the product
        /// </summary>
        public void SilentHotFixInstall()
        {
            string silentFilename = "ContosoTaldeRoTenantManagementSilentHotFixInstall.txt";
            ConfigurationEntity installData = new ConfigurationEntity();
            try
            {
                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity hotFixInstallLog = new LoggingEntity();
                // Action, mode and tenant management flags are set before the defaults are built,
                // so the defaulting step sees a hotfix tenant management install.
                installData.InstallAction = AgilityConstants.InstallAction.HotFixInstaller;
                installData.InstallMode = AgilityConstants.InstallMode.Silent;
                installData.InstallTenantManagementWebsite = true;
                installData.IsTenantManagementInstall = true;
                installData = configManager.CreateHotFixInstallDefaultValues(installData);
                // The hotfix reads a fixed parameter set. Only the Docker flag, the database
                // update flag and the compatibility check flag are taken from the resulting data.
                string[] parameteres = Constants.SilentHotfixParametes;
                ConfigurationEntity upgradeData = configManager.CreateSilentInstallData(configManager.ReadSilentInstallXML(parameteres));
                installData.IsDocker = upgradeData.IsDocker;
                installData.ServicesInstallOptions.TransformationService = false;
                installData.UpdateDatabases = upgradeData.UpdateDatabases;
                installData.CheckDatabaseCompatibility = upgradeData.CheckDatabaseCompatibility.GetValueOrDefault();
                if ((installData.CheckDatabaseCompatibility.HasValue && installData.CheckDatabaseCompatibility.GetValueOrDefault()) || installData.UpdateDatabases)
                {
                    installData.UpdateDatabases = true;
                }

                PatchManager hotFixManager = new PatchManager();
                // The hotfix runs only on an install that PatchManager accepts. Otherwise an error
                // message is logged and ErrorsOccurred is set, with no changes made.
                if (hotFixManager.IsValidInstallForHotFix())
                {
                    IInstaller tms = new TenantManagementInstaller(installData);
                    if (installData.CheckDatabaseCompatibility.GetValueOrDefault() || installData.UpdateDatabases)
                    {
                        // Client installs never query the database. For other types, an upgrade
                        // status of 1 on the master tenant database turns the database update off
                        // before HotFixInstall runs.
                        if (installData.InstallType != AgilityConstants.InstallType.Client && MultiTenancyDBInstaller.GetUpgradeStatus(AgilityCommon.GetConnectionString(installData.DatabaseInformation.MasterTenantDatabase, false), false) == 1)
                        {
                            installData.UpdateDatabases = false;
                        }
                    }

                    tms.HotFixInstall(installData, hotFixInstallLog);
                }
                else
                {
                    hotFixInstallLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "HOT_FIX_NOT_COMPATIBLE_WITH_TOATALAGILITY"));
                    hotFixInstallLog.ErrorsOccurred = true;
                }

                // The log is written on both the applied and the rejected path, under a fixed
                // title.
                installHelper.LoggingSilentModeErrors(hotFixInstallLog, "Silent Hotfix Log", installData, silentFilename);
            }
            catch (Exception e)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, installData, silentFilename);
                Logger.LogMessage("Error configuring silent install, setup will now exit. " + e.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }

        /// <summary>
        /// Executes silent services pack install for the product
        /// </summary>
        public void SilentHotfixUninstall()
        {
            string silentFilename = "ContosoTaldeRoTenantManagementSilentServicePackUnInstallLog.txt";
            ConfigurationEntity installData = new ConfigurationEntity();
            try
            {
                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity uninstallLog = new LoggingEntity();
                // Defaults are built from the empty installData. The uninstall runs on the
                // returned uninstallData, while the final log call is given installData.
                ConfigurationEntity uninstallData = configManager.CreateUninstallAndRepairDefaultValues(installData);
                uninstallData.InstallMode = AgilityConstants.InstallMode.Silent;
                uninstallData.InstallAction = AgilityConstants.InstallAction.PatchUninstall;
                 IInstaller tms = new TenantManagementInstaller(uninstallData);
                // PatchUnInstall restores the backup made by HotFixInstall and removes the patch
                // registry entry only if the restore succeeds.
                tms.PatchUnInstall(uninstallData, uninstallLog);
                installHelper.LoggingSilentModeErrors(uninstallLog, Strings.SERVICEPACK_UNINSTALL, installData, silentFilename);
            }
            catch (Exception e)
            {
                InstallCommon.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL_SERVICE_PACK"), string.Empty, installData, silentFilename);
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit. " + e.ToString(), LogCategory.Error);
                Environment.Exit(2);
            }
        }
        #endregion

        /// <summary>
        /// Expresses the install.
        /// </summary>
        /// <param name="installData">The install data.</param>
        /// <param name="installLog">The install log.</param>
        /// <param name="installer">The installer.</param>
        public void ExpressInstall(ConfigurationEntity installData, LoggingEntity installLog, IInstaller installer)
        {
        }
    }
}
