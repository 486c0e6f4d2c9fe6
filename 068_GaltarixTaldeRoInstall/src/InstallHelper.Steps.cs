/*
 * Carries out the single steps of installing, upgrading, patching, repairing and removing the
 * product on a server: copying and deleting files, the IIS application, Windows services, database
 * scripts, registry entries, config file edits and the bundled setup packages. Most public steps
 * first show a progress text through UpdateProgressBar and then hand a lambda to RunStep. RunStep
 * turns a thrown exception into a false result and passes the result to LogResult, which adds a
 * resource-keyed message to the shared LoggingEntity. Every step reads the installData field, and
 * most file paths are that install directory joined by plain concatenation to folder and file
 * constants. Some steps depend on earlier ones: UpdateUpgradeExeConfigSettings writes the database
 * connection and install directory beside the upgrade executable, which UpgradeDatabases and the
 * key and package actions then run from the same bin folder.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using DalsaTix.Common.Logging;
using Agility.Install;
using Galtarix.TaldeRo.Install.Common;
using Microsoft.Win32;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The install steps of the on-premise editions. Each step logs its outcome in the given
    /// LoggingEntity (success message, or failure message and ErrorsOccurred) rather than throwing,
    /// so that the later steps of an install still run.
    /// </summary>
    public partial class InstallHelper
    {
        /// <summary>
        /// Built by plain concatenation rather than Path.Combine, so any separators between
        /// directory, folder and file name have to come from the values themselves; the other path
        /// properties below work the same way.
        /// </summary>
        private string WebConfigPath
        {
            get { return this.installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile; }
        }

        /// <summary>
        /// Most callers check File.Exists on this path before editing it, so an install without
        /// this file skips those edits rather than failing.
        /// </summary>
        private string CoreServiceConfigPath
        {
            get { return this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName; }
        }

        /// <summary>
        /// The streaming service config can sit in the core worker folder (this path) or in the web
        /// bin folder (WebStreamingConfigPath); UpdateStreamingConfigFile prefers this one when
        /// both exist.
        /// </summary>
        private string CoreStreamingConfigPath
        {
            get { return this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName; }
        }

        private string WebStreamingConfigPath
        {
            get { return this.installData.InstallDirectory + Constants.DalsaTixWebBinFolder + Constants.StreamingServiceConfigFileName; }
        }

        /// <summary>
        /// The text of an install string.
        /// </summary>
        public string GetMessage(string resourceKey)
        {
            // The keys passed in by the steps, such as COPY_FILES_SUCCESS, are looked up in the
            // installer's resource file named by Constants.ResourceFileName.
            return ResourceHelper.GetText(Constants.ResourceFileName, resourceKey);
        }

        /// <summary>
        /// Adds the success message, or the failure message and the error flag, to the log.
        /// </summary>
        private void LogResult(LoggingEntity installLog, bool success, string successKey, string failKey)
        {
            // With no log object nothing is recorded, not even the error flag; a failure then
            // shows only in the Logger output, and only when it came from an exception.
            if (installLog == null)
            {
                return;
            }

            // Each call adds exactly one message, so the log reads as one line per step in the
            // order the steps ran.
            if (success)
            {
                installLog.Messages.Add(this.GetMessage(successKey));
            }
            else
            {
                installLog.Messages.Add(this.GetMessage(failKey));
                // The flag is only ever set here and never reset to false, so a single failed step
                // marks the whole install log as failed even when every later step succeeds.
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// Runs a step, logging an exception as the step's failure.
        /// </summary>
        private void RunStep(LoggingEntity installLog, string successKey, string failKey, Func<bool> step)
        {
            // A step that returns false and a step that throws end the same way in the install
            // log; only the exception also reaches the Logger.
            bool success;
            try
            {
                success = step();
            }
            catch (Exception ex)
            {
                // The fail key serves as context for the exception text. Example: if the file copy
                // throws an IOException, the Logger gets "Error in install step COPY_FILES_FAIL: "
                // followed by the exception, and the install log gets the COPY_FILES_FAIL text
                // with ErrorsOccurred set.
                Logger.LogMessage("Error in install step " + failKey + ": " + ex, LogCategory.Error);
                success = false;
            }

            // Called after the try/catch so that a step failing in either way is logged exactly
            // once.
            this.LogResult(installLog, success, successKey, failKey);
        }

        /// <summary>
        /// The version of the product being installed, major.minor.servicepack.hotfix.
        /// </summary>
        private static string ProductVersion
        {
            get { return string.Join(".", ProductInfo.MajorVersion, ProductInfo.MinorVersion, ProductInfo.ServicePackVersion, ProductInfo.HotFixVersion); }
        }

        private static string InstallerSourceDirectory
        {
            // The base directory of the running installer; the copy steps and the setup packages
            // (TransformationDesigner, TransformationServer, licensing, reporting and connector
            // folders) are taken from folders under it.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        private static string LogFilePath(string logName)
        {
            // The logs of the child installers go to the temp folder of the account running the
            // install, under the given file name.
            return Path.Combine(Path.GetTempPath(), logName);
        }

        public void CopyAgilityFiles(LoggingEntity installLog, short progressValue)
        {
            // The progress text is shown before the copy starts, so it stays visible while the
            // files are copied.
            this.UpdateProgressBar("PROGRESS_COPYFILES_TEXT", progressValue, true);
            FileManager fileManager = new FileManager(this.installData, this.installer);
            // The boolean returned by FileManager becomes the step result, so a copy that reports
            // false is logged as COPY_FILES_FAIL even without an exception.
            this.RunStep(installLog, "COPY_FILES_SUCCESS", "COPY_FILES_FAIL", () => fileManager.CopyAgilityFiles(InstallerSourceDirectory));
        }

        public void CopyDbScriptFiles(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_COPYFILES_TEXT", progressValue, true);
            FileManager fileManager = new FileManager(this.installData, this.installer);
            // Shares the success and fail keys with the file copy, so the log does not tell the
            // two copies apart.
            this.RunStep(installLog, "COPY_FILES_SUCCESS", "COPY_FILES_FAIL", () => fileManager.CopyDatabaseScripts(InstallerSourceDirectory));
        }

        public void CopyUpgradeDatabaseScripts(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_COPYFILES_TEXT", progressValue, true);
            FileManager fileManager = new FileManager(this.installData, this.installer);
            // Takes the upgrade scripts from the installer's own folder, like the other copy
            // steps.
            this.RunStep(installLog, "COPY_FILES_SUCCESS", "COPY_FILES_FAIL", () => fileManager.CopyUpgradeDatabaseScripts(InstallerSourceDirectory));
        }

        /// <summary>
        /// Before an upgrade from a version whose export connector ran from the web tier, the
        /// connector's exe and config move to the core worker folder.
        /// </summary>
        public void CopyExportConnectorExeAndConfigFileToCoreWorker(string previousProductVersion)
        {
            // A known previous version means an upgrade; a fresh install passes null or empty and
            // nothing is moved. There is no RunStep here, so an exception from the move reaches
            // the caller and nothing is logged.
            if (!string.IsNullOrEmpty(previousProductVersion))
            {
                new FileManager(this.installData, this.installer).CopyExportConnectorExeAndConfigFileToCoreWorker();
            }
        }

        public void RepairAgilityFiles(LoggingEntity installLog)
        {
            FileManager fileManager = new FileManager(this.installData, this.installer);
            // The repair result is logged under its own keys; no progress text is shown for it.
            this.RunStep(installLog, "REPAIR_FILES_SUCCESS", "REPAIR_FILES_FAIL", () => fileManager.RepairKTAFiles());
        }

        public void DeleteAgilityFiles(LoggingEntity installLog, bool updateProgress)
        {
            // The progress position is fixed at 80; updateProgress is passed on as the third
            // argument, which the install steps always set to true.
            this.UpdateProgressBar("PROGRESS_DELETEFILES_TEXT", 80, updateProgress);
            FileManager fileManager = new FileManager(this.installData, this.installer);
            this.RunStep(installLog, "DELETE_FILES_SUCCESS", "DELETE_FILES_FAIL", () => fileManager.DeleteInstallDirectory());
        }

        public void DeleteCoreServicesFolder()
        {
            // No log entry and no catch: an exception from the delete goes to the caller.
            new FileManager(this.installData, this.installer).DeleteFoldersForCoreServices();
        }

        public void DeleteDataBaseScriptFiles(LoggingEntity installLog, string installDirectory)
        {
            FileManager fileManager = new FileManager(this.installData, this.installer);
            // The directory comes from the caller rather than installData, so a caller can clean
            // the scripts folder of a directory other than the configured one.
            this.RunStep(installLog, "DELETE_FILES_SUCCESS", "DELETE_FILES_FAIL", () => fileManager.DeleteDataBaseScriptsFolder(installDirectory + Constants.DatabaseScriptsFolder));
        }

        public void DeleteDataBaseScriptFilesForRTTSUpgrade(LoggingEntity installLog)
        {
            // The RTTS upgrade folders are removed first, then the database scripts folder of the
            // configured install directory, which is logged like any other delete.
            new FileManager(this.installData, this.installer).DeleteFoldersForRTTSUpgrade();
            this.DeleteDataBaseScriptFiles(installLog, this.installData.InstallDirectory);
        }

        /// <summary>
        /// The patch installer of the install: a full patch replaces whole folders, a delta patch
        /// only the files it ships. Without a type, the type of the installed patch (registry) is
        /// used.
        /// </summary>
        public PatchInstallerBase CreateInstallerBasedOnInstallType(string patchType = null)
        {
            // Without a type from the caller, the type recorded for the installed product is read
            // from its uninstall entry.
            if (patchType == null)
            {
                // Registry.GetValue gives the default when the value is missing and null when the
                // key itself is missing; the ?? covers the second case. Example: no uninstall
                // entry at all, so null, so FullPatchInstall and a FullPatchInstaller.
                patchType = Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\" + Constants.RegistryUninstallKey + ProductInfo.ProductID, "PatchInstallType", ProductInfo.FullPatchInstall) ?? ProductInfo.FullPatchInstall);
            }

            // Compared without regard to case, so the registry value may differ in letter case
            // from the constant.
            if (string.Equals(patchType, ProductInfo.FullPatchInstall, StringComparison.OrdinalIgnoreCase))
            {
                return new FullPatchInstaller();
            }

            // Every other value, an empty string included, gives a delta patch installer.
            return new DeltaPatchInstaller();
        }

        public void CreateWebApplication(LoggingEntity installLog, short progressValue)
        {
            // When the install does not host the web application, the step ends with no progress
            // text and no log entry.
            if (!InstallCommon.InstallWebApplication(this.installData))
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_CREATE_WEBAPP_TEXT", progressValue, true);
            this.RunStep(installLog, "CREATE_APP_SUCCESS", "CREATE_APP_FAIL", () =>
            {
                // Success means only that no exception was thrown; the lambda returns true
                // whatever the web manager did.
                new WebManager(this.installData).InstallServerApplication(this.installData.InstallDirectory + Constants.AgilityWebFolder, Constants.WebShareAliasName, Constants.ApplicationPoolName);
                return true;
            });
        }

        public void RemoveWebApplication(LoggingEntity installLog, AgilityConstants.InstallAction mode, bool updateProgress)
        {
            this.UpdateProgressBar("PROGRESS_UNINSTALL_WEBAPP_TEXT", 75, updateProgress);
            this.RunStep(installLog, "UNINSTALL_APP_SUCCESS", "UNINSTALL_APP_FAIL", () =>
            {
                // An upgrade keeps the application pool for the new application.
                new WebManager(this.installData).UninstallServerApplication(Constants.WebShareAliasName, Constants.ApplicationPoolName, mode != AgilityConstants.InstallAction.Upgrade);
                return true;
            });
        }

        public void InstallService(LoggingEntity installLog, string service, string serviceName)
        {
            ServiceManager serviceManager = new ServiceManager(this.installData);
            // The service manager's boolean result is the step result, so each service gets its
            // own success or failure line.
            this.RunStep(installLog, "INSTALL_SERVICE_SUCCESS", "INSTALL_SERVICE_FAIL", () => serviceManager.InstallService(service, serviceName));
        }

        /// <summary>
        /// Installs the Windows services that the install options ask for.
        /// </summary>
        public void InstallServices(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_INSTALL_SERVICES_TEXT", progressValue, true);
            // The streaming service is installed on every call; the core worker and export
            // services depend on the options.
            this.InstallService(installLog, Constants.StreamingService, Constants.StreamingServiceName);
            // No options at all counts as installing every service here, while the setup steps for
            // the transformation, licence, reporting, import and export components treat missing
            // options as installing nothing.
            if (this.installData.ServicesInstallOptions == null || this.installData.ServicesInstallOptions.CoreWorkerService)
            {
                this.InstallService(installLog, Constants.CoreWorkerService, Constants.CoreWorkerServiceName);
            }

            if (this.installData.ServicesInstallOptions == null || this.installData.ServicesInstallOptions.ExportService)
            {
                this.InstallService(installLog, Constants.ExportWorkerService, Constants.ExportWorkerServiceName);
            }
        }

        public void InstallStreamingService(LoggingEntity installLog)
        {
            this.InstallService(installLog, Constants.StreamingService, Constants.StreamingServiceName);
        }

        public void UnInstallServices(LoggingEntity installLog)
        {
            ServiceManager serviceManager = new ServiceManager(this.installData);
            // Starts true and is ANDed with each uninstall result, so one failure among the three
            // makes the whole step fail. Example: only the streaming uninstall returns false, the
            // export service is still removed, and UNINSTALL_SERVICE_FAIL is logged.
            bool success = true;
            foreach (string serviceName in new[] { Constants.CoreWorkerServiceName, Constants.StreamingServiceName, Constants.ExportWorkerServiceName })
            {
                // Each service is stopped before it is removed; the results of the stop and of the
                // counter removal are not counted in success.
                serviceManager.StopService(serviceName);
                // Without RunStep here, an exception from the service manager leaves the method
                // before any message is logged.
                success &= serviceManager.UninstallService(serviceName);
                serviceManager.UnInstallPerformanceCounter(serviceName);
            }

            this.LogResult(installLog, success, "UNINSTALL_SERVICE_SUCCESS", "UNINSTALL_SERVICE_FAIL");
        }

        /// <summary>
        /// Renames the installed services to the product's current service names.
        /// </summary>
        public void UpdateServicesName()
        {
            // Each service keeps its key name and gets the current display name from the
            // constants.
            ServiceManager serviceManager = new ServiceManager(this.installData);
            serviceManager.UpdateServiceName(Constants.CoreWorkerServiceName, Constants.CoreWorkerServiceDisplayName);
            serviceManager.UpdateServiceName(Constants.StreamingServiceName, Constants.StreamingServiceDisplayName);
            serviceManager.UpdateServiceName(Constants.ExportWorkerServiceName, Constants.ExportWorkerServiceDisplayName);
        }

        public void StopServices()
        {
            ServiceManager serviceManager = new ServiceManager(this.installData);
            // Six services are stopped, including the licence, transformation and reporting ones,
            // which this class installs through their own setup packages.
            serviceManager.StopService(Constants.CoreWorkerServiceName);
            serviceManager.StopService(Constants.StreamingServiceName);
            serviceManager.StopService(Constants.ExportWorkerServiceName);
            serviceManager.StopService(Constants.LicenseServiceProcessName);
            serviceManager.StopService(Constants.TransformationServerServiceName);
            serviceManager.StopService(Constants.ReportingServiceName);
            // Stopping a service can return before its process has exited, so the method then
            // waits for each of these five processes in turn.
            foreach (string process in new[] { Constants.StreamingServiceProcessName, Constants.WorkerServiceProcessName, Constants.ExportWorkerServiceProcessName, Constants.CPUServerProcessName, Constants.ReportingServiceProcessName })
            {
                // Polls once a second with no upper bound: the method returns only once none of
                // the listed processes is found. A process is not checked again after the loop has
                // moved past it.
                while (WindowsManager.CheckForRunningProcess(process))
                {
                    DalsaTix.Common.Threading.Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Where the install is not to leave its services running, stops them at the end.
        /// </summary>
        public void AutomaticStopServices(short progressValue)
        {
            // With StartServices off, the services started during the install are stopped again at
            // the end.
            if (!this.installData.StartServices)
            {
                this.UpdateProgressBar("PROGRESS_SERVICESSTOP_TEXT", progressValue, true);
                this.StopServices();
            }
        }

        public void StopServicesForReportingAndImport()
        {
            // The same StartServices flag decides this as for the full stop, but only these two
            // services are stopped.
            if (!this.installData.StartServices)
            {
                ServiceManager serviceManager = new ServiceManager(this.installData);
                serviceManager.StopService(Constants.ReportingServiceName);
                serviceManager.StopService(Constants.ImportConnectorServiceDisplayName);
            }
        }

        public void RestartServices(short progressValue, LoggingEntity installLog = null)
        {
            // With StartServices off nothing is started and no progress text is shown.
            if (!this.installData.StartServices)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_RESTART_SERVICES", progressValue, true);
            ServiceManager serviceManager = new ServiceManager(this.installData);
            // Started one after another in this order: the core worker, export and streaming
            // services first, then the licence, transformation and reporting services.
            serviceManager.StartService(Constants.CoreWorkerServiceName);
            serviceManager.StartService(Constants.ExportWorkerServiceName);
            serviceManager.StartService(Constants.StreamingServiceName);
            serviceManager.StartService(Constants.LicenseServiceProcessName);
            serviceManager.StartService(Constants.TransformationServerServiceName);
            serviceManager.StartService(Constants.ReportingServiceName);
        }

        public void RestartStreamingService(LoggingEntity installLog)
        {
            ServiceManager serviceManager = new ServiceManager(this.installData);
            this.RunStep(installLog, "RESTART_SERVICE_SUCCESS", "RESTART_SERVICE_FAIL", () =>
            {
                // Stopped first, so a restart also works when the service is already running; the
                // step fails only on an exception.
                serviceManager.StopService(Constants.StreamingServiceName);
                serviceManager.StartService(Constants.StreamingServiceName);
                return true;
            });
        }

        /// <summary>
        /// Writes the connection strings of the install to the running process's settings, for
        /// the database steps that follow.
        /// </summary>
        public void SetDatabaseConnections(ConfigurationEntity installData)
        {
            // Only the main database connection is set, under MainDBConnectionString, the same key
            // that UpdateUpgradeExeConfigSettings writes into the upgrade executable's config.
            ConfigurationManager.AppSettings["MainDBConnectionString"] = AgilityCommon.GetConnectionString(installData.DatabaseInformation.Main, true);
        }

        public void SetupTaldeRoDatabase(LoggingEntity installLog, short progressValue)
        {
            // With UpdateDatabases off the databases are left as they are, with no progress text
            // and no log entry.
            if (!this.installData.UpdateDatabases)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_DATABASES_TEXT", progressValue, true);
            this.RunStep(installLog, "DB_INSTALL_SUCCESS", "DB_INSTALL_FAILURE", () =>
            {
                // Success means only that InstallDatabases threw no exception.
                DBInstaller.InstallDatabases(this.installData);
                return true;
            });
        }

        /// <summary>
        /// Runs the upgrade executable, which applies the upgrade scripts to the databases.
        /// </summary>
        public void UpgradeDatabases(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_DATABASES_TEXT", progressValue, true);
            // The process result is the step result; the executable runs with no arguments and
            // with the web bin folder as its working folder.
            this.RunStep(installLog, "DB_UPGRADATION_SUCCESS", "DB_UPGRADATION_ERROR", () =>
                InstallCommon.RunProcess(Constants.UpgradeExeName, string.Empty, this.installData.InstallDirectory + Constants.DalsaTixWebBinFolder, true));
        }

        public void UpgradePatchDatabase(LoggingEntity installLog, short progressValue)
        {
            // A patch upgrades its databases the same way as a full upgrade.
            this.UpgradeDatabases(installLog, progressValue);
        }

        /// <summary>
        /// Points the upgrade executable's config at the databases of the install.
        /// </summary>
        public void UpdateUpgradeExeConfigSettings(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            // The config file sits in the web bin folder beside the upgrade executable.
            string configPath = this.installData.InstallDirectory + Constants.DalsaTixWebBinFolder + Constants.UpgradeExeConfigFile;
            // Joined with &&, so when the connection string update fails the install directory is
            // not written at all.
            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () =>
                InstallCommon.UpdateAppSettings(configPath, "MainDBConnectionString", AgilityCommon.GetConnectionString(this.installData.DatabaseInformation.Main, false))
                && InstallCommon.UpdateAppSettings(configPath, "InstallDirectory", this.installData.InstallDirectory));
        }

        /// <summary>
        /// Runs the scripts of the database artifacts (views, procedures) shipped with the release.
        /// </summary>
        public void UpdateDatabaseArtifects(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_DATABASES_TEXT", progressValue, true);
            // The scripts are taken from the installed scripts folder, not from the installer's
            // own folder.
            string folder = this.installData.InstallDirectory + Constants.ScriptsLocation + Constants.PreUpgradeDatabaseArtifacts;
            this.RunStep(installLog, "DB_ARTIFACTS_SUCCESS", "DB_ARTIFACTS_FAIL", () =>
            {
                // A missing folder means there are no artifact scripts to run, which counts as
                // success.
                if (!Directory.Exists(folder))
                {
                    return true;
                }

                // One connection serves every script and batch; it is opened once and disposed
                // when the loop ends or a batch throws.
                using (SqlConnection connection = new SqlConnection(AgilityCommon.GetConnectionString(this.installData.DatabaseInformation.Main, false)))
                {
                    connection.Open();
                    // Ordered by path with the default string comparer, so file name prefixes set
                    // the run order. Example: 01_Views.sql runs before 02_Procedures.sql.
                    foreach (string script in Directory.GetFiles(folder, "*.sql").OrderBy(f => f))
                    {
                        // GO is a batch separator of the SQL tools, not a T-SQL statement, so the
                        // text is split on lines holding only GO, in any letter case. Example:
                        // "CREATE VIEW a ... GO CREATE PROCEDURE b ..." on separate lines gives
                        // two batches; a line such as "GO 5" is not split.
                        foreach (string batch in System.Text.RegularExpressions.Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            // Splitting leaves empty or blank pieces, for example after a trailing
                            // GO; sending them would be pointless, so they are skipped.
                            if (!string.IsNullOrWhiteSpace(batch))
                            {
                                using (SqlCommand command = new SqlCommand(batch, connection))
                                {
                                    // The first batch that fails throws, which ends the step as
                                    // DB_ARTIFACTS_FAIL; the batches and scripts after it do not
                                    // run, and those already run are not undone since no
                                    // transaction wraps them.
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Stamps the product version in DB_VERSION of the main database.
        /// </summary>
        public void UpdateProductVersion(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_DATABASES_TEXT", progressValue, true);
            // The row count is compared with >= 0, so an UPDATE that matches no row (count 0)
            // still counts as success; only an exception makes the step fail.
            this.RunStep(installLog, "UPDATE_VERSION_SUCCESS", "UPDATE_VERSION_FAIL", () =>
                this.ExecuteNonQuery(AgilityCommon.GetConnectionString(this.installData.DatabaseInformation.Main, false), "UPDATE DB_VERSION SET PRODUCT_VERSION = @version", "@version", ProductVersion) >= 0);
        }

        public void UpdateMasterTenantProductVersion(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_DATABASES_TEXT", progressValue, true);
            // The same version stamp goes to the master tenant database, with its own connection
            // string.
            this.RunStep(installLog, "UPDATE_VERSION_SUCCESS", "UPDATE_VERSION_FAIL", () =>
                this.ExecuteNonQuery(AgilityCommon.GetConnectionString(this.installData.DatabaseInformation.MasterTenantDatabase, false), "UPDATE DB_VERSION SET PRODUCT_VERSION = @version", "@version", ProductVersion) >= 0);
        }

        private int ExecuteNonQuery(string connectionString, string sql, string parameterName, object value)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                // A null value is sent as DBNull, so the parameter still has a value and the
                // statement sets the column to NULL.
                command.Parameters.AddWithValue(parameterName, value ?? (object)DBNull.Value);
                connection.Open();
                // Returns the number of affected rows; the using blocks close the connection when
                // the method returns or throws.
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets the system session's security key and the keys of the thin client, recovery mode
        /// and packages through the upgrade executable, which holds the product's key logic.
        /// </summary>
        public void SetSecurityKey(string systemSessionId, LoggingEntity installLog)
        {
            // The action name becomes the executable's command-line switch through
            // RunUpgradeExeAction.
            this.RunUpgradeExeAction("SetSecurityKey", systemSessionId, installLog, "SECURITY_KEY_SUCCESS", "SECURITY_KEY_FAIL");
        }

        public void GenerateAndUpdateThinClientSecurityKeys(string systemSessionId, LoggingEntity installLog)
        {
            // Same mechanism as SetSecurityKey, with a different switch and its own log keys.
            this.RunUpgradeExeAction("GenerateAndUpdateThinClientSecurityKeys", systemSessionId, installLog, "THINCLIENT_KEYS_SUCCESS", "THINCLIENT_KEYS_FAIL");
        }

        public void GenerateRecoveryModeSessionId(string systemSessionId, LoggingEntity installLog)
        {
            // Same mechanism, logged under the recovery session keys.
            this.RunUpgradeExeAction("GenerateRecoveryModeSessionId", systemSessionId, installLog, "RECOVERY_SESSION_SUCCESS", "RECOVERY_SESSION_FAIL");
        }

        public void ImportSystemPackages(string systemSessionId, LoggingEntity installLog, short progressValue)
        {
            // With ImportWorkspacePackage off no packages are imported, with no progress text and
            // no log entry.
            if (!this.installData.ImportWorkspacePackage)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_IMPORT_PACKAGES_TEXT", progressValue, true);
            this.RunUpgradeExeAction("ImportSystemPackages", systemSessionId, installLog, "IMPORT_PACKAGE_SUCCESS", "IMPORT_PACKAGE_FAIL");
        }

        private void RunUpgradeExeAction(string action, string systemSessionId, LoggingEntity installLog, string successKey, string failKey)
        {
            // Builds the command line as a slash, the action and the quoted session id. Example:
            // action SetSecurityKey and session id abc give /SetSecurityKey "abc". The process
            // result is the step result.
            this.RunStep(installLog, successKey, failKey, () =>
                InstallCommon.RunProcess(Constants.UpgradeExeName, "/" + action + " \"" + systemSessionId + "\"", this.installData.InstallDirectory + Constants.DalsaTixWebBinFolder, true));
        }

        /// <summary>
        /// Calls the core service once so that IIS compiles and starts the new application.
        /// </summary>
        public void InvokeDummyServiceCall()
        {
            try
            {
                // The URL is the core service address pattern (HTTP or HTTPS after SslEnabled)
                // filled with the machine's fully qualified name and port, with /ServerService.svc
                // appended.
                string url = string.Format(this.installData.SslEnabled ? Constants.DefaultSSLCoreService : Constants.DefaultCoreService, AgilityCommon.GetFullyQualifiedDomainNameWithPort(this.installData)) + "/ServerService.svc";
                using (WebClient client = new WebClient())
                {
                    // Sends the credentials of the account running the install, so a site that
                    // requires Windows authentication also answers.
                    client.UseDefaultCredentials = true;
                    // The response body is discarded; only the request matters.
                    client.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only a warning and does not touch the install log, so the install
                // goes on whether the call worked or not.
                Logger.LogMessage("Dummy service call failed: " + ex.Message, LogCategory.Warning);
            }
        }

        public void ValidateCaptureDataStorageSettings(ConfigurationEntity installData, string fileName)
        {
            // Only a missing capture configuration is reported; the check does not stop the
            // install.
            if (installData.CaptureConfiguration == null)
            {
                // The warning goes to the silent-mode log given by fileName, not to a
                // LoggingEntity.
                this.LoggingSilentModeErrors(InstallCommon.RaiseError("DATA_WARNING", string.Empty), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }
        }

        public void RegisterScritptingEngineDllToGac(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_GAC_TEXT", progressValue, true);
            // The DLL is taken from the installed web bin folder.
            string dll = this.installData.InstallDirectory + Constants.DalsaTixWebBinFolder + "DalsaTix.Scripting.dll";
            this.RunStep(installLog, "GAC_SUCCESS", "GAC_FAIL", () =>
            {
                // Success means only that GacInstall threw no exception.
                new System.EnterpriseServices.Internal.Publish().GacInstall(dll);
                return true;
            });
        }

        /// <summary>
        /// Writes the product's uninstall entry (Programs and Features).
        /// </summary>
        public void RegisterProduct(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_REG_TEXT", progressValue, true);
            this.RunStep(installLog, "REGISTER_SUCCESS", "REGISTER_FAIL", () =>
            {
                // CreateSubKey opens the key when it exists and creates it otherwise, so running
                // this again overwrites the values in place.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Constants.RegistryUninstallKey + ProductInfo.ProductID))
                {
                    key.SetValue("DisplayName", Constants.ProductDisplayNameAndVersion);
                    key.SetValue("DisplayVersion", ProductVersion);
                    key.SetValue("MajorVersion", ProductInfo.MajorVersion);
                    key.SetValue("MinorVersion", ProductInfo.MinorVersion);
                    key.SetValue("SPVersion", ProductInfo.ServicePackVersion);
                    key.SetValue("HFVersion", ProductInfo.HotFixVersion);
                    key.SetValue("InstallLocation", this.installData.InstallDirectory);
                    // The install type enum is stored as its name.
                    key.SetValue("InstallType", this.installData.InstallType.ToString());
                    // The uninstall command is the installer exe copied into the install
                    // directory, followed by the uninstall parameter.
                    key.SetValue("UninstallString", Path.Combine(this.installData.InstallDirectory + Constants.InstallerFolder, Constants.InstallerExeName) + " " + Constants.UninstallParameter);
                    // NoModify 1 hides the Change option of the entry and NoRepair 0 keeps Repair
                    // available.
                    key.SetValue("NoModify", 1);
                    key.SetValue("NoRepair", 0);
                }

                return true;
            });
        }

        public void RegisterProductForRtts(LoggingEntity installLog, short progressValue)
        {
            // An RTTS install writes the same uninstall entry as any other install.
            this.RegisterProduct(installLog, progressValue);
        }

        public void UnRegisterProductFromWindows(LoggingEntity installLog, AgilityConstants.InstallAction mode)
        {
            this.RunStep(installLog, "UNREGISTER_SUCCESS", "UNREGISTER_FAIL", () =>
            {
                // The false argument keeps DeleteSubKeyTree from throwing when the key is missing,
                // so removing a product that was never registered still succeeds.
                Registry.LocalMachine.DeleteSubKeyTree(Constants.RegistryUninstallKey + ProductInfo.ProductID, false);
                return true;
            });
        }

        /// <summary>
        /// Records the patch on the product's uninstall entry (what removing the patch reads back:
        /// the version and backup folder it replaced, and the patch type) and adds the patch's own
        /// uninstall entry.
        /// </summary>
        public void RegisterPatchWithWindows(LoggingEntity installLog)
        {
            this.RunStep(installLog, "PATCH_REGISTRY_SUCCESS", "ERROR_PATCH_REGISTRY", () =>
            {
                // Read before the key is written below, so PreviousVersion holds the version being
                // replaced and not the patch's own version.
                string previousVersion = WindowsManager.GetDisplayVersionFromRegistry();
                string backupFolder = WindowsManager.GetBackupFolder();
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Constants.RegistryUninstallKey + ProductInfo.ProductID))
                {
                    key.SetValue("PreviousVersion", previousVersion);
                    key.SetValue("BackupFolder", backupFolder);
                    // Always records a full patch; CreateInstallerBasedOnInstallType reads this
                    // value back when it is called without a type.
                    key.SetValue("PatchInstallType", ProductInfo.FullPatchInstall);
                    key.SetValue("DisplayVersion", ProductVersion);
                    // The service pack and hotfix numbers are written as DWORD values, while
                    // RegisterProduct lets SetValue pick the kind from each value's type.
                    key.SetValue("SPVersion", ProductInfo.ServicePackVersion, RegistryValueKind.DWord);
                    key.SetValue("HFVersion", ProductInfo.HotFixVersion, RegistryValueKind.DWord);
                }

                // The patch's own uninstall entry comes from the full patch installer.
                this.CreateInstallerBasedOnInstallType(ProductInfo.FullPatchInstall).AddUnInstallRegistryKeyForPatches();
                return true;
            });
        }

        public void SetAppFolders()
        {
            foreach (string folder in new[] { Constants.ExportConnectorFolderPath, Constants.Logs })
            {
                // CreateDirectory does nothing when the folder already exists, so calling this
                // again is harmless.
                Directory.CreateDirectory(Path.Combine(this.installData.InstallDirectory, folder));
            }
        }

        public void UpdateConfigFiles(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            this.RunStep(installLog, "UPDATE_WEBCFG_SUCCESS", "UPDATE_WEBCFG_FAIL", () =>
            {
                // Paths are given relative to the install directory; the web.config result always
                // counts toward success.
                bool success = InstallCommon.UpdateServicesAppConfig(this.installData, Constants.AgilityWebFolder + Constants.WebConfigFile, false);
                if (File.Exists(this.CoreServiceConfigPath))
                {
                    // The core service config counts only when present; the executor config update
                    // beside it does not change the result.
                    success &= InstallCommon.UpdateServicesAppConfig(this.installData, Constants.CoreWorkerServicesFolder + Constants.CoreServiceConfigFileName, false);
                    InstallCommon.UpdateServicesAppConfig(this.installData, Constants.CoreWorkerServicesFolder + Constants.ExecutorConfigFile, false);
                }

                // The results of the server mode and cookie updates are ignored, so only the two
                // service config updates decide the step.
                InstallCommon.UpdateAppSettings(this.WebConfigPath, Constants.ServerMode, InstallCommon.GetInstallType(this.installData));
                InstallCommon.UpdateHttpCookies(this.WebConfigPath, this.installData.SslEnabled);
                return success;
            });
        }

        public void UpdateCCMProxyConfigFile(LoggingEntity installLog)
        {
            // The helper's boolean result is the step result.
            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () => InstallCommon.UpdateCCMProxyConfigFile(this.installData.InstallDirectory));
        }

        public void UpdateSSLSettings(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_UPDATE_SSL_SETTINGS", progressValue, true);
            this.RunStep(installLog, "UPDATE_SSL_SUCCESS", "UPDATE_SSL_FAIL", () =>
            {
                // Only the web.config update decides success; the three other configs are updated
                // when present and their results are ignored.
                bool success = InstallCommon.UpdateWebConfigUsingHttps(this.installData, this.WebConfigPath);
                foreach (string configPath in new[] { this.CoreServiceConfigPath, this.CoreStreamingConfigPath, this.WebStreamingConfigPath })
                {
                    if (File.Exists(configPath))
                    {
                        InstallCommon.UpdateWebConfigUsingHttps(this.installData, configPath);
                    }
                }

                return success;
            });
        }

        public void UpdateAuthenticationSettings(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            // Windows authentication gets the Windows settings in web.config; every other mode
            // gets the anonymous settings.
            this.RunStep(installLog, "UPDATE_AUTH_SUCCESS", "UPDATE_AUTH_FAIL", () =>
                this.installData.AuthenticationMode == AgilityConstants.AuthType.Windows
                    ? InstallCommon.UpdateConfigForWindowsAuthentication(this.installData, this.WebConfigPath)
                    : InstallCommon.UpdateWebConfigForAnonymous(this.WebConfigPath));
        }

        public void UpdateBindingServiceSecurity(LoggingEntity installLog)
        {
            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () =>
            {
                // The same two Windows-user bindings are updated here and in
                // UpdateSecurityBindingForUpgrades.
                string[] serviceList = { "BasicHttpWindowsUserBinding_Service", "WebHttpWindowsUserBinding_Service" };
                // TransportCredentialOnly sends client credentials over plain HTTP without
                // transport encryption; None turns binding security off. Success means only that
                // no exception was thrown.
                InstallCommon.UpdateBindingServiceSecurity(this.installData, this.installData.AuthenticationMode == AgilityConstants.AuthType.Windows ? "TransportCredentialOnly" : "None", serviceList, null);
                return true;
            });
        }

        public void UpdateSecurityBindingForUpgrades(LoggingEntity installLog)
        {
            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () =>
            {
                string[] serviceList = { "BasicHttpWindowsUserBinding_Service", "WebHttpWindowsUserBinding_Service" };
                // On upgrades the security mode is None whatever the authentication mode is.
                InstallCommon.UpdateBindingServiceSecurity(this.installData, "None", serviceList, null);
                return true;
            });
        }

        /// <summary>
        /// Sets the security of the core services' custom bindings to the install's SSL setting
        /// and client credential type.
        /// </summary>
        public void UpdateCustomBindingSecurityForCoreServices(LoggingEntity installLog)
        {
            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () =>
            {
                foreach (string configPath in new[] { this.WebConfigPath, this.CoreServiceConfigPath })
                {
                    // A missing config is skipped, not counted as a failure.
                    if (!File.Exists(configPath))
                    {
                        continue;
                    }

                    XmlDocument document = new XmlDocument();
                    document.Load(configPath);
                    // Every binding under customBinding is updated, not only the core service
                    // ones.
                    XmlNodeList bindings = document.SelectNodes("/configuration/system.serviceModel/bindings/customBinding/binding");
                    foreach (XmlNode binding in bindings)
                    {
                        // The credential type passed in is "Windows" for Windows authentication
                        // and "None" for every other mode.
                        InstallCommon.UpdateCustomBinding(binding, this.installData.SslEnabled, InstallCommon.ConvertHttpClientCredentialTypeToAuthenticationSchemes(this.installData.AuthenticationMode == AgilityConstants.AuthType.Windows ? "Windows" : "None"));
                    }

                    // Saved even when no binding matched, which rewrites the file unchanged.
                    document.Save(configPath);
                }

                return true;
            });
        }

        public void UpdateCoreServiceLocation(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            this.RunStep(installLog, "UPDATE_WEBCFG_SUCCESS", "UPDATE_WEBCFG_FAIL", () =>
            {
                string location = InstallCommon.GetCoreServicesLocation(this.installData, Constants.AgilityWebFolder + Constants.WebConfigFile, false);
                // The same location is written to both the core and the SDK service keys; && skips
                // the SDK key when the first write fails.
                return InstallCommon.UpdateAppSettings(this.WebConfigPath, Constants.CoreServicesLocation, location)
                    && InstallCommon.UpdateAppSettings(this.WebConfigPath, Constants.SdkServicesLocation, location);
            });
        }

        public void UpdateCoreLocationForISStreaming()
        {
            // Skipped when the core worker folder holds no streaming config; the update result is
            // ignored.
            if (File.Exists(this.CoreStreamingConfigPath))
            {
                // The location is computed for the streaming config's own relative path, unlike
                // the other callers, which use web.config's.
                InstallCommon.UpdateAppSettings(this.CoreStreamingConfigPath, Constants.CoreServicesLocation, InstallCommon.GetCoreServicesLocation(this.installData, Constants.CoreWorkerServicesFolder + Constants.StreamingServiceConfigFileName, false));
            }
        }

        public void UpdateRootFoldersLocation(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            // Both values are fixed constants; the second is written only when the first write
            // succeeds.
            this.RunStep(installLog, "UPDATE_WEBCFG_SUCCESS", "UPDATE_WEBCFG_FAIL", () =>
                InstallCommon.UpdateAppSettings(this.WebConfigPath, Constants.WebsiteBaseName, Constants.WebsiteBaseNameValue)
                && InstallCommon.UpdateAppSettings(this.WebConfigPath, Constants.ProcessDocumentsRootFolder, Constants.ProcessDocumentsRootFolderValue));
        }

        /// <summary>
        /// The streaming service reads the core service addresses and base addresses of web.config.
        /// </summary>
        public bool UpdateStreamingConfigFile()
        {
            // Prefers the core worker copy. Example: with no core worker streaming config but one
            // in the web bin folder, the web bin copy is updated.
            string configPath = File.Exists(this.CoreStreamingConfigPath) ? this.CoreStreamingConfigPath : this.WebStreamingConfigPath;
            if (!File.Exists(configPath))
            {
                // No streaming config in either place means false, which the caller sees as a
                // failed update.
                return false;
            }

            string location = InstallCommon.GetCoreServicesLocation(this.installData, Constants.AgilityWebFolder + Constants.WebConfigFile, false);
            // The location comes from web.config's relative path; the base addresses are updated
            // only when the location write succeeds.
            return InstallCommon.UpdateAppSettings(configPath, Constants.CoreServicesLocation, location)
                && InstallCommon.UpdateConfigBaseAddresses(this.installData, configPath);
        }

        public void UpdateStreamingConfigFileForWebserver(LoggingEntity installLog, short progressValue)
        {
            this.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            // Always works on the web bin copy of the streaming config, with the location computed
            // for web.config.
            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () =>
                InstallCommon.UpdateAppSettings(this.WebStreamingConfigPath, Constants.CoreServicesLocation, InstallCommon.GetCoreServicesLocation(this.installData, Constants.AgilityWebFolder + Constants.WebConfigFile, false))
                && InstallCommon.UpdateConfigBaseAddresses(this.installData, this.WebStreamingConfigPath));
        }

        public void UpdateExportHostConfigFile(LoggingEntity installLog)
        {
            string configPath = this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportWorkerHostConfigFile;
            // Without the export host config nothing is run and no log entry is made.
            if (File.Exists(configPath))
            {
                this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () => InstallCommon.UpdateServicesAppConfig(this.installData, Constants.CoreWorkerServicesFolder + Constants.ExportWorkerHostConfigFile, false));
            }
        }

        public void UpdateExportConnectorConfigFiles(string previousProductVersion)
        {
            string configPath = this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder + Constants.ExportConnectorConfigFile;
            // The update result is ignored and nothing is logged; SetupExportConnectors calls this
            // with null.
            if (File.Exists(configPath))
            {
                InstallCommon.UpdateServicesAppConfig(this.installData, Constants.CoreWorkerServicesFolder + Constants.ExportConnectorConfigFile, false);
            }
        }

        public void UpdateRegAscScConfig(ConfigurationEntity installData)
        {
            // The work is done by IntegrationServerHelper with the configuration passed in, not
            // the installData field.
            new IntegrationServerHelper(installData, this.installer).UpdateRegAscScConfig(installData);
        }

        /// <summary>
        /// The RegAscSc tool of an application server no longer reads the core service location
        /// from its config.
        /// </summary>
        public void RemoveCoreServiceLocForRegAscConfig(LoggingEntity installLog)
        {
            string configPath = this.installData.InstallDirectory + Constants.DalsaTixWebBinFolder + Constants.RegAscScConfigFile;
            // Without the RegAscSc config nothing is run and no log entry is made.
            if (!File.Exists(configPath))
            {
                return;
            }

            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () =>
            {
                XmlDocument document = new XmlDocument();
                document.Load(configPath);
                // The key is placed inside the XPath string as is; only the first matching add
                // element is removed.
                XmlNode node = document.SelectSingleNode("/configuration/appSettings/add[@key='" + Constants.CoreServicesLocation + "']");
                // A config without the key is left unchanged and not saved, and the step still
                // succeeds.
                if (node != null)
                {
                    node.ParentNode.RemoveChild(node);
                    document.Save(configPath);
                }

                return true;
            });
        }

        /// <summary>
        /// Settings of a clean install: default thread pool size and whether packages are imported.
        /// </summary>
        public void UpdateAppSettingValuesForCleanInstall()
        {
            // The thread pool size is written only when the core service config exists and a value
            // was given; otherwise the value already in the config stays.
            if (File.Exists(this.CoreServiceConfigPath) && !string.IsNullOrEmpty(this.installData.CoreWorkerJobThreadPoolSize))
            {
                InstallCommon.UpdateAppSettings(this.CoreServiceConfigPath, "JobThreadPoolSize", this.installData.CoreWorkerJobThreadPoolSize);
            }

            // The online help URL is written to web.config on every call.
            InstallCommon.UpdateAppSettings(this.WebConfigPath, Constants.OnlineHelpURL, Constants.OnlineHelpURLValue);
        }

        public void UpdateUseHostPrefixForCookiesConfigValue(bool value)
        {
            // bool.ToString gives "True" or "False"; lowering it gives "true" or "false", the form
            // the config stores.
            InstallCommon.UpdateAppSettings(this.WebConfigPath, Constants.UseHostPrefixForCookiesAppSettingName, value.ToString().ToLowerInvariant());
        }

        public void UpdateRttsUseHostedAzureBlobStorageConfigValue()
        {
            // Lower-cased the same way, for example True becomes "true".
            InstallCommon.UpdateAppSettings(this.CoreServiceConfigPath, "RttsUseHostedAzureBlobStorage", this.installData.RttsUseHostedAzureBlobStorage.ToString().ToLowerInvariant());
        }

        /// <summary>
        /// Switches the URL rewrite rule of web.config to HTTPS when SSL is on.
        /// </summary>
        public void UpdateRewriteSettings(ConfigurationEntity installData)
        {
            // Works on the configuration passed in, not the installData field.
            string configPath = installData.InstallDirectory + Constants.AgilityWebFolder + Constants.WebConfigFile;
            if (!File.Exists(configPath))
            {
                return;
            }

            XmlDocument document = new XmlDocument();
            document.Load(configPath);
            XmlNode rule = document.SelectSingleNode("/configuration/system.webServer/rewrite/rules/rule");
            // Only the first rule is changed, and only when it already has an enabled attribute;
            // otherwise the file is not touched.
            if (rule != null && rule.Attributes["enabled"] != null)
            {
                // SSL on gives enabled="true", SSL off gives enabled="false".
                rule.Attributes["enabled"].Value = installData.SslEnabled.ToString().ToLowerInvariant();
                document.Save(configPath);
            }
        }

        /// <summary>
        /// Express install: a full install on this machine with the local SQL Express instance.
        /// </summary>
        public ConfigurationEntity SetupExpressInstallDefaultValues(ConfigurationEntity installData)
        {
            // The flags make an express install create the databases, start the services and
            // import the workspace packages.
            installData.InstallType = AgilityConstants.InstallType.Fullinstall;
            installData.UpdateDatabases = true;
            installData.StartServices = true;
            installData.ImportWorkspacePackage = true;
            installData.IsDatabaseWindowsAuthentication = true;
            DatabaseEntityCollection databases = installData.DatabaseInformation;
            // Databases that are null in the collection are skipped, so a partial collection does
            // not throw here.
            foreach (DatabaseEntity database in new[] { databases.Main, databases.Audit, databases.FinishedJobs, databases.Forms, databases.ProcessIntelligence, databases.DataLayer, databases.Licensing, databases.ReportingAnalytics, databases.ReportingStaging }.Where(d => d != null))
            {
                // Every database points at the named instance on this machine; for example machine
                // APP01 gives APP01, a backslash and the DefaultInstance constant.
                database.Server = Environment.MachineName + "\\" + Constants.DefaultInstance;
                database.Security.WindowsAuthentication = true;
            }

            // The same object that came in is changed and returned.
            return installData;
        }

        private bool RunInstaller(string exe, string arguments, string folder)
        {
            // Every setup package in this class runs through this call; its boolean result becomes
            // the step result.
            return InstallCommon.RunProcess(exe, arguments, folder, true);
        }

        public void SetupTransformationDesigner(LoggingEntity installLog, short progressValue)
        {
            // The designer setup is taken from the installer's own folder.
            string folder = Path.Combine(InstallerSourceDirectory, "TransformationDesigner");
            // When the installer does not ship the designer, nothing is done, with no progress
            // text and no log entry.
            if (!File.Exists(Path.Combine(folder, Constants.TransformationDesignerExe)))
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_TRANSFORMATION_DESIGNER_TEXT", progressValue, true);
            this.RunStep(installLog, "ADR_INSTALL_SUCCESS", "ADR_INSTALL_FAIL", () => this.RunInstaller(Constants.TransformationDesignerExe, Constants.ADRDesignerArguments, folder));
        }

        public void SetupTransformationDesignerPatch(LoggingEntity installLog, short progressValue)
        {
            // A patch runs the same designer setup as a full install.
            this.SetupTransformationDesigner(installLog, progressValue);
        }

        public void RepairTransformationDesigner(LoggingEntity installLog)
        {
            // A repair shows the designer progress at the fixed position 70.
            this.SetupTransformationDesigner(installLog, 70);
        }

        public void UninstallADRDesigner(LoggingEntity installLog, bool updateProgress)
        {
            // The uninstall uses the designer setup copied into the install directory, not the
            // installer's own folder.
            string folder = Path.Combine(this.installData.InstallDirectory + Constants.InstallerFolder, "TransformationDesigner");
            if (File.Exists(Path.Combine(folder, Constants.TransformationDesignerExe)))
            {
                this.UpdateProgressBar("PROGRESS_UNINSTALL_ADR_TEXT", 30, updateProgress);
                this.RunStep(installLog, "ADR_UNINSTALL_SUCCESS", "ADR_UNINSTALL_FAIL", () => this.RunInstaller(Constants.TransformationDesignerExe, Constants.ADRUninstallArguments, folder));
            }
        }

        /// <summary>
        /// Installs the transformation server without a user interface when the install asks for it.
        /// </summary>
        public void SetupNonInteractiveTSServer(LoggingEntity installLog)
        {
            // Installed only when the options ask for the transformation service; missing options
            // mean it is not installed.
            if (this.installData.ServicesInstallOptions == null || !this.installData.ServicesInstallOptions.TransformationService)
            {
                return;
            }

            string folder = Path.Combine(InstallerSourceDirectory, "TransformationServer");
            // The command line is the silent arguments, the quoted log file path, the install
            // arguments and the quoted install directory, concatenated in that order.
            this.RunStep(installLog, "TS_INSTALL_SUCCESS", "TS_INSTALL_FAIL", () =>
                this.RunInstaller(Constants.TransformationServerExe, Constants.GaltarixCPUServerSilentInstallArguments + "\"" + LogFilePath("TransformationServerInstall.log") + "\"" + Constants.GaltarixCPUServerInstallArguments + "\"" + this.installData.InstallDirectory + "\"", folder));
        }

        public void SetupNonInteractiveTSPatch(LoggingEntity installLog)
        {
            string cpuServer = string.Empty;
            // The name returned through the ref argument is not used; only whether the server is
            // installed matters.
            if (InstallCommon.IsCPUServerInstalled(ref cpuServer))
            {
                // The patch reinstalls the server only when it is already present, and still only
                // when the transformation option is set.
                this.SetupNonInteractiveTSServer(installLog);
            }
        }

        public void UninstallCPUServer(LoggingEntity installLog, AgilityConstants.InstallAction mode, bool updateProgress)
        {
            string cpuServer = string.Empty;
            // An upgrade keeps the transformation server, as do machines where it is not
            // installed.
            if (mode != AgilityConstants.InstallAction.Upgrade && InstallCommon.IsCPUServerInstalled(ref cpuServer))
            {
                this.UpdateProgressBar("PROGRESS_UNINSTALL_TS_TEXT", 35, updateProgress);
                // msiexec runs with the system directory as its working folder.
                this.RunStep(installLog, "TS_UNINSTALL_SUCCESS", "TS_UNINSTALL_FAIL", () => this.RunInstaller("msiexec.exe", Constants.CPUServerUninstallArguments, Environment.SystemDirectory));
            }
        }

        /// <summary>
        /// Installs the licence server MSI with the licence database of the install.
        /// </summary>
        public void SetupLicensingServer(LoggingEntity installLog, short progressValue)
        {
            // Needs the options, the licence service choice and licence server details; any one
            // missing skips the step without progress text.
            if (this.installData.ServicesInstallOptions == null || !this.installData.ServicesInstallOptions.LicenseService || this.installData.LicenseServer == null)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_LICENSE_SERVER_TEXT", progressValue, true);
            IdentityEntity identity = this.installData.IdentityInformation;
            // Placeholders in order: package name, service user, password, licence connection
            // string, server id, SSL as 1 or 0, certificate and log file path; the quoted
            // licensing folder of the install is appended after the formatted text. A missing
            // identity gives an empty user and password.
            string arguments = string.Format(
                Constants.LicensingServerArgs,
                "Galtarix.Licensing.TaldeRo.Server.Installer.msi",
                identity == null ? string.Empty : identity.UserName,
                identity == null ? string.Empty : identity.Password,
                AgilityCommon.GetConnectionStringForLicenseSetup(this.installData.DatabaseInformation.Main),
                this.installData.LicenseServer.ServerId,
                this.installData.LicenseServer.EnableSSL ? 1 : 0,
                this.installData.LicenseServer.Certificate,
                LogFilePath(Constants.LicenseServerServiceInstallLog)) + "\"" + this.installData.InstallDirectory + Constants.Licensing + "\"";
            // The working folder is the licensing folder of the installer, where the named package
            // sits.
            this.RunStep(installLog, "LICENSE_SERVER_SUCCESS", "LICENSE_SERVER_FAIL", () => this.RunInstaller("msiexec.exe", arguments, Path.Combine(InstallerSourceDirectory, Constants.Licensing)));
        }

        public void SetupLicensingServerForUpgrade(LoggingEntity installLog, short progressValue)
        {
            this.SetupLicensingServer(installLog, progressValue);
        }

        public void UpdateLicensingServer(LoggingEntity installLog, short progressValue)
        {
            // The licence server's uninstall key marks an existing install; only then is the
            // package run again.
            if (Registry.LocalMachine.OpenSubKey(Constants.LicenseServerRegistryUninstallKey) != null)
            {
                this.SetupLicensingServer(installLog, progressValue);
            }
        }

        /// <summary>
        /// Keeps the licence server port of the previous install.
        /// </summary>
        public void SetLicenseServerUpgradeValues(LoggingEntity installLog)
        {
            this.RunStep(installLog, "UPDATE_CONFIG_SUCCESS", "UPDATE_CONFIG_FAIL", () =>
            {
                // Success means only that the port update threw no exception.
                InstallCommon.UpdatePortForLicenseServer(this.installData);
                return true;
            });
        }

        /// <summary>
        /// A DB-only install keeps the licence server that the existing databases already name.
        /// </summary>
        public void SaveExistingLicenseServerForDBOnlyInstall(string fileName, ConfigurationEntity installData)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(AgilityCommon.GetConnectionString(installData.DatabaseInformation.Main, false)))
                using (SqlCommand command = new SqlCommand("SELECT LICENSE_SERVER FROM SERVER_DATA", connection))
                {
                    connection.Open();
                    // ExecuteScalar gives the first column of the first row, so with several rows
                    // only the first is used.
                    object value = command.ExecuteScalar();
                    // A missing row, a NULL value or no licence server object leaves the
                    // configuration as it was.
                    if (value != null && value != DBNull.Value && installData.LicenseServer != null)
                    {
                        installData.LicenseServer.LicenseServerName = value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Reading the licence server failed: " + ex.Message, LogCategory.Error);
                // Any failure, for example a database that cannot be reached, is reported as
                // DB_NOTEXIST in the silent-mode log; the method itself does not throw.
                this.LoggingSilentModeErrors(InstallCommon.RaiseError("DB_NOTEXIST", ex.Message), ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), installData, fileName);
            }
        }

        public void UninstallLicenseServer(LoggingEntity installLog, bool updateProgress)
        {
            // The uninstall runs only when the licence server's uninstall key exists.
            if (Registry.LocalMachine.OpenSubKey(Constants.LicenseServerRegistryUninstallKey) != null)
            {
                this.UpdateProgressBar("PROGRESS_UNINSTALL_LICENSE_TEXT", 40, updateProgress);
                this.RunStep(installLog, "LICENSE_UNINSTALL_SUCCESS", "LICENSE_UNINSTALL_FAIL", () => this.RunInstaller("msiexec.exe", Constants.LicensingServerUninstallArgs, Environment.SystemDirectory));
            }
        }

        public void SetupReportingServer(LoggingEntity installLog, short progressValue)
        {
            if (this.installData.ServicesInstallOptions == null || !this.installData.ServicesInstallOptions.ReportingService)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_REPORTING_SERVER_TEXT", progressValue, true);
            IdentityEntity identity = this.installData.IdentityInformation;
            // Placeholders in order: service user, password, main connection string, reporting
            // folder of the install, four empty values and the log file path.
            string arguments = string.Format(
                Constants.ReportingServiceArgs,
                identity == null ? string.Empty : identity.UserName,
                identity == null ? string.Empty : identity.Password,
                AgilityCommon.GetConnectionString(this.installData.DatabaseInformation.Main, false),
                this.installData.InstallDirectory + Constants.ReportingServerFolder,
                string.Empty, string.Empty, string.Empty, string.Empty,
                LogFilePath(Constants.ReportingServerServiceInstallLog));
            // The working folder is the reporting folder of the installer.
            this.RunStep(installLog, "REPORTING_SERVER_SUCCESS", "REPORTING_SERVER_FAIL", () => this.RunInstaller("msiexec.exe", arguments, Path.Combine(InstallerSourceDirectory, Constants.Reporting)));
        }

        public void UpdateReportingServer(LoggingEntity installLog, short progressValue)
        {
            if (this.installData.ServicesInstallOptions == null || !this.installData.ServicesInstallOptions.ReportingService)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_REPORTING_SERVER_TEXT", progressValue, true);
            // StartServices on gives 1 here, the opposite mapping of SetupImportConnectors, which
            // passes 0 for the same setting.
            string arguments = string.Format(Constants.ReportingServerUpgradeArgs, this.installData.StartServices ? 1 : 0, LogFilePath(Constants.ReportingServerServiceInstallLog));
            this.RunStep(installLog, "REPORTING_SERVER_SUCCESS", "REPORTING_SERVER_FAIL", () => this.RunInstaller("msiexec.exe", arguments, Path.Combine(InstallerSourceDirectory, Constants.Reporting)));
        }

        public void SetReportingDeploymentInfo()
        {
            // Leading backslashes are trimmed from the folder constant and one is added before the
            // file name.
            string configPath = this.installData.InstallDirectory + Constants.ReportingServerFolder.TrimStart('\\') + "\\" + Constants.ReportingServiceConfigFile;
            if (File.Exists(configPath))
            {
                // Both deployment values are written only when the reporting config exists; the
                // results are ignored.
                InstallCommon.UpdateAppSettings(configPath, "DeploymentType", InstallCommon.SetDeploymentType(this.installData));
                InstallCommon.UpdateAppSettings(configPath, "DeploymentName", InstallCommon.SetDeploymentTypeName(this.installData));
            }
        }

        public void UninstallReportingServer(LoggingEntity installLog, bool updateProgress)
        {
            // Reads the value named by ImportConnectorProductCodeKey under the reporting service's
            // uninstall key; a missing key gives null, which Convert.ToString turns into an empty
            // string.
            string productCode = Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\" + Constants.RegistryUninstallKey + Constants.ReportingServiceName, Constants.ImportConnectorProductCodeKey, null));
            if (!string.IsNullOrEmpty(productCode))
            {
                this.UpdateProgressBar("PROGRESS_UNINSTALL_REPORTING_TEXT", 50, updateProgress);
                // The product code read from the registry is placed into the uninstall arguments.
                this.RunStep(installLog, "REPORTING_UNINSTALL_SUCCESS", "REPORTING_UNINSTALL_FAIL", () => this.RunInstaller("msiexec.exe", string.Format(Constants.ReportingUninstallArgs, productCode), Environment.SystemDirectory));
            }
        }

        /// <summary>
        /// Installs the import connector (message connector) MSI under the service identity.
        /// </summary>
        public void SetupImportConnectors(LoggingEntity installLog, short progressValue)
        {
            if (this.installData.ServicesInstallOptions == null || !this.installData.ServicesInstallOptions.ImportService)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_IMPORT_CONNECTOR_TEXT", progressValue, true);
            IdentityEntity identity = this.installData.IdentityInformation;
            // StartServices on gives 0 and off gives 1; a missing identity gives an empty user and
            // password.
            string arguments = string.Format(Constants.KICInstallArgs, identity == null ? string.Empty : identity.UserName, identity == null ? string.Empty : identity.Password, this.installData.StartServices ? 0 : 1, LogFilePath(Constants.MCServiceInstallLog));
            this.RunStep(installLog, "IMPORT_CONNECTOR_SUCCESS", "IMPORT_CONNECTOR_FAIL", () => this.RunInstaller("msiexec.exe", arguments, Path.Combine(InstallerSourceDirectory, Constants.GaltarixConnectors)));
        }

        public void SetupHotfixImportConnectors(LoggingEntity installLog, short progressValue)
        {
            string folder = Path.Combine(InstallerSourceDirectory, Constants.GaltarixConnectors);
            // Fix packs apply only when the import connector is installed and the installer ships
            // a connectors folder.
            if (Registry.LocalMachine.OpenSubKey(Constants.ImportConnectorRegistryUninstallKey) == null || !Directory.Exists(folder))
            {
                return;
            }

            // Every file matching the fix pack pattern is applied, each as its own step with its
            // own log line; Directory.GetFiles does not promise any order.
            foreach (string patch in Directory.GetFiles(folder, Constants.KicFixPackName))
            {
                this.UpdateProgressBar("PROGRESS_IMPORT_CONNECTOR_TEXT", progressValue, true);
                // Declared inside the loop, so each lambda gets the arguments of its own file;
                // only the file name is passed, which msiexec finds in the working folder.
                string arguments = string.Format(Constants.KicFixPackArgs, Path.GetFileName(patch), this.installData.StartServices ? 0 : 1, LogFilePath(Constants.MCServiceInstallLog));
                this.RunStep(installLog, "IMPORT_CONNECTOR_SUCCESS", "IMPORT_CONNECTOR_FAIL", () => this.RunInstaller("msiexec.exe", arguments, folder));
            }
        }

        public void UninstallImportConnectors(LoggingEntity installLog, AgilityConstants.InstallAction mode, bool updateProgress)
        {
            // An upgrade keeps the import connector.
            if (mode == AgilityConstants.InstallAction.Upgrade)
            {
                return;
            }

            string productCode = Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\" + Constants.ImportConnectorRegistryUninstallKey, Constants.ImportConnectorProductCodeKey, null));
            // With no product code recorded, nothing is uninstalled and nothing is logged.
            if (!string.IsNullOrEmpty(productCode))
            {
                this.UpdateProgressBar("PROGRESS_UNINSTALL_IMPORT_TEXT", 45, updateProgress);
                this.RunStep(installLog, "IMPORT_UNINSTALL_SUCCESS", "IMPORT_UNINSTALL_FAIL", () => this.RunInstaller("msiexec.exe", string.Format(Constants.ImportConnectorUninstallArgs, productCode), Environment.SystemDirectory));
            }
        }

        /// <summary>
        /// The export connectors run as the export connector exe of the core worker folder.
        /// </summary>
        public void SetupExportConnectors(LoggingEntity installLog, short progressValue)
        {
            if (this.installData.ServicesInstallOptions == null || !this.installData.ServicesInstallOptions.ExportService)
            {
                return;
            }

            this.UpdateProgressBar("PROGRESS_EXPORT_CONNECTOR_TEXT", progressValue, true);
            this.RunStep(installLog, "EXPORT_CONNECTOR_SUCCESS", "EXPORT_CONNECTOR_FAIL", () =>
            {
                // The folder is created even if it already exists, which CreateDirectory allows.
                Directory.CreateDirectory(Path.Combine(this.installData.InstallDirectory, Constants.ExportConnectorFolderPath));
                // The config update's result does not change the step result; only an exception
                // makes the step fail.
                this.UpdateExportConnectorConfigFiles(null);
                return true;
            });
        }

        /// <summary>
        /// Removes the COM wrappers that older releases registered for the export connectors.
        /// </summary>
        public void RemoveLegacyWrappers(bool updateProgress)
        {
            // Trailing backslashes are trimmed from the install directory, so the DLL path
            // constant supplies the separator.
            string dll = this.installData.InstallDirectory.TrimEnd('\\') + Constants.AscReleaseLibDllPath;
            if (File.Exists(dll))
            {
                // regasm /u removes the COM registration; it runs from the runtime directory of
                // the current CLR, and its result is neither checked nor logged.
                InstallCommon.RunProcess("regasm.exe", "/u \"" + dll + "\"", System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), true);
            }
        }
    }
}
