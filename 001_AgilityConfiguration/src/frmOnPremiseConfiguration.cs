/*
 * Windows Forms dialog that loads and shows the on-premise configuration settings. On load it
 * builds an InstallConfiguration from the install-location and install-type helpers, removes every
 * tab page that does not apply to that install, and then creates a ConfigurationRepository over
 * the shared ConfigurationUtilitySettings object. Each remaining page is filled by a repository
 * read followed by copying values from that settings object into the page's controls. The order
 * matters: the install flags must be set before pages are removed, and pages must be removed
 * before population, so only surviving pages are read. Load finishes with every page and both
 * buttons disabled and a background thread running PromptAndStopServices, and pressing Escape
 * anywhere exits the application.
 */
using Agility.Configuration.DataModel;
using Agility.Configuration.HelperClass;
using Agility.Configuration.OnPremise;
using NLog;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Windows.Forms;

namespace Agility.Configuration
{
    public partial class frmOnPremiseConfiguration : Form
    {
        private List<int> idCollection = new List<int>();

        /// <summary>
        /// Holds the detected install type, versions and the installed flags for each service; it
        /// is null until Load assigns it, and every RemoveTabPagesBasedOn* method and
        /// PopulateCurrentTabPage read it, so none of them may run before Load.
        /// </summary>
        private DataModel.InstallConfiguration installationConfiguration { get; set; }
        private DataModel.ThreadPool selectedThreadPool { get; set; }
        /// <summary>
        /// This one instance is shared: it is handed to the repository's constructor, and every
        /// Populate* method reads its sub-objects (WebSettings, TSSettings, CommonSettings and so
        /// on) to fill the controls.
        /// </summary>
        private OnPremise.ConfigurationUtilitySettings configurationUtilitySettings { get; set; }
        /// <summary>
        /// Stays null until Load has finished removing tab pages; any call to
        /// PopulateCurrentTabPage before that point would throw NullReferenceException when it
        /// reaches the repository.
        /// </summary>
        private OnPremise.ConfigurationRepository configurationRepository { get; set; }

        public frmOnPremiseConfiguration()
        {
            InitializeComponent();
            // Created here rather than in Load because Load sets IsAuthorised on it before
            // anything else touches it, and it must exist before it is passed to the repository.
            configurationUtilitySettings = new ConfigurationUtilitySettings();
        }

        /// <summary>
        /// ProcessCmdKey sees keystrokes before the focused control does, so Escape closes the
        /// whole application from any tab or field, with no prompt issued from this method.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Application.Exit();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void frmOnPremiseConfiguration_Load(object sender, EventArgs e)
        {
            tabOnPremiseConfigSettings.SelectedIndex = 0;
            // Set on the shared settings object before the repository is built from it, so the
            // repository receives it with this flag already true.
            configurationUtilitySettings.IsAuthorised = true;
            try
            {
                // Every install flag is filled in before RemoveTabPagesBasedOnInstallType runs,
                // because each removal step decides on one of these values; if one of the helpers
                // throws, control jumps straight to the catch block and none of the later steps
                // run.
                installationConfiguration = InstallLocationHelper.GetInstallationLocations();
                installationConfiguration.InstallationType = InstallTypeHelper.GetApplicationInstallType();
                installationConfiguration.IsTransformationServerInstalled = InstallTypeHelper.IsTransformationServerInstalled();
                installationConfiguration.IsReportingServerInstalled = InstallTypeHelper.IsReportingInstalled();
                installationConfiguration.IsCoreworkerServiceInstalled = InstallTypeHelper.IsCoreWorkerServiceInstalled();
                installationConfiguration.IsExportworkerServiceInstalled = InstallTypeHelper.IsExportWorkerServiceInstalled();
                installationConfiguration.IsStreamingServiceInstalled = InstallTypeHelper.IsStreamingServiceInstalled();
                installationConfiguration.CurrentVersion = InstallLocationHelper.GetInstalledVersion();
                installationConfiguration.InstalledKTAType = InstalledKTAType.OnPremise;

                // Pages are pruned before the repository exists and before population, so
                // PopulateUtilitySettingsTabs only visits pages that survive, and the Read* method
                // for a removed page is never called.
                RemoveTabPagesBasedOnInstallType();
                configurationRepository = new ConfigurationRepository(configurationUtilitySettings, installationConfiguration);
                PopulateUtilitySettingsTabs();
                // This check runs after population, so the database names and servers are already
                // shown even when the database details end up disabled.
                if (!CommonConfiguration.CheckForClientTools())
                    EnableDatabaseDetails(false);
                // Every page that is left, plus Save and Cancel, ends the load disabled;
                // EnableTabs(true) is the call that makes them usable again.
                EnableTabs(false);

                // IsBackground is true, so this thread does not keep the process alive after the
                // UI exits. It also runs off the UI thread, so any control access made from
                // PromptAndStopServices has to be marshalled back to the UI thread, for example
                // with Invoke.
                System.Threading.Thread thrd = new System.Threading.Thread(PromptAndStopServices) { IsBackground = true };
                thrd.Start();
            }
            catch (Exception ex)
            {
                // Any exception from detection, page removal or population ends up here. When that
                // happens, the background thread is never started and the pages are not disabled,
                // so the form is left in whatever state it had reached.
                ExceptionLogger.WriteToLogFile(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_LOAD_LOG_MESSAGE"), ex);
                // The error text and caption both come from the resource file, and the application
                // exits only when the dialog returns OK.
                if (DialogResult.OK == MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_LOAD"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error))
                    Application.Exit();
            }
        }

        /// <summary>
        /// Disabling a TabPage also disables every control on it. The buttons are set inside the
        /// loop, so if every page has been removed the loop body never runs and Save and Cancel
        /// keep whatever state they had.
        /// </summary>
        private void EnableTabs(bool enable)
        {
            foreach (TabPage eachTabPage in tabOnPremiseConfigSettings.TabPages)
            {
                eachTabPage.Enabled = enable;
                btnSave.Enabled = enable;
                btnCancel.Enabled = enable;
            }
        }

        /// <summary>
        /// Walks the pages in their current tab order; PopulateCurrentTabPage neither adds nor
        /// removes pages, so enumerating the live collection here does not change it mid-loop.
        /// </summary>
        private void PopulateUtilitySettingsTabs()
        {
            foreach (TabPage eachTabPage in tabOnPremiseConfigSettings.TabPages)
            {
                PopulateCurrentTabPage(eachTabPage.Name);
            }
        }

        /// <summary>
        /// Removals accumulate across these five steps, and the same page can be named by more than
        /// one. For example, WebServer removes tabPageCoreWorker, and if the core worker service is
        /// also absent the third step asks for it again; RemoveByKey finds nothing the second time
        /// and does nothing.
        /// </summary>
        private void RemoveTabPagesBasedOnInstallType()
        {
            RemoveTabPagesBasedOnWebAppInstallType();
            RemoveTabPagesBasedOnTransformtionServerInstallType();
            RemoveTabPagesBasedOnCoreWorkerServiceInstallType();
            RemoveTabPagesBasedOnExportWorkerServiceInstallType();
            RemoveTabPagesBasedOnStreamingServiceInstallType();
        }

        private void RemoveTabPagesBasedOnWebAppInstallType()
        {
            InstallType webAppInstallType = installationConfiguration.InstallationType;
            // Install type picks the first set of removals; the later flag checks can only remove
            // more pages, never restore one.
            switch (webAppInstallType)
            {
                // A web server keeps only tabPageWebSettings, tabPageStreaming and
                // tabPageTransformationServer, and the streaming and transformation pages can
                // still be dropped by their installed flags; the sticky-session option is hidden
                // only for this type.
                case InstallType.WebServer:
                    RemoveTabPages(new string[] { "tabPageCommonSettings", "tabPageAppSettings", "tabPageCoreWorker", "tabPageExportWorker", "tabJobThreadPool" });
                    chkEnableStickySessions.Visible = false;
                    lblEnableStickySessions.Visible = false;
                    break;
                // An application server loses only the web page; when CoreWCFServiceExists is
                // false it also loses the app-settings and streaming pages.
                case InstallType.ApplicationServer:
                    RemoveTabPages(new string[] { "tabPageWebSettings" });
                    if (!installationConfiguration.CoreWCFServiceExists)
                        RemoveTabPages(new string[] { "tabPageAppSettings", "tabPageStreaming" });
                    break;
                // RTTS keeps only tabPageCommonSettings and tabPageTransformationServer, and the
                // transformation page is still removed later if that server is not installed.
                case InstallType.RTTS:
                    RemoveTabPages(new string[] { "tabPageAppSettings", "tabPageWebSettings", "tabPageCoreWorker", "tabPageExportWorker", "tabPageStreaming", "tabJobThreadPool" });
                    break;
                // With web and app co-located, no page is removed here; the web page is instead
                // re-laid out and the app authentication group is hidden, so only the web
                // authentication radios are visible.
                case InstallType.Both:
                    //Hide App AuthenticationSettings
                    grpBoxAppAuthentication.Visible = false;

                    //Hide CoreServiceLocation since the core and web are co located.
                    lblCoreServiceLocation.Visible = false;
                    txtCoreServiceLocation.Visible = false;

                    //Move CorsAllowedOrigins into the place of CoreServiceLocation.
                    lblCorsAllowedOrigins.Location = lblCoreServiceLocation.Location;
                    txtCorsAllowedOrigins.Location = txtCoreServiceLocation.Location;

                    //Move HelpURL, MinifyDeployedForms, EnableStickySessions & web authentication fields upwards so that empty space is avoided
                    lblHelpURL.Location = new System.Drawing.Point(37, 49);
                    txtHelpURL.Location = new System.Drawing.Point(220, 49);

                    lblMinifyDeployedForms.Location = new System.Drawing.Point(37, 78);
                    chkMinifyDeployedForms.Location = new System.Drawing.Point(220, 78);

                    lblEnableStickySessions.Location = new System.Drawing.Point(37, 107);
                    chkEnableStickySessions.Location = new System.Drawing.Point(220, 107);

                    grpBoxWebAuthentication.Location = new System.Drawing.Point(37, 140);

                    break;
                // Any other install type removes nothing here, so only the installed-service
                // checks below prune pages.
                default:
                    break;
            }
        }

        private void RemoveTabPagesBasedOnTransformtionServerInstallType()
        {
            // When the transformation server is absent its page goes away for every install type,
            // including RTTS.
            bool transformationServerInstalled = installationConfiguration.IsTransformationServerInstalled;
            if (!transformationServerInstalled)
            {
                RemoveTabPages(new string[] { "tabPageTransformationServer" });
            }
        }

        private void RemoveTabPagesBasedOnCoreWorkerServiceInstallType()
        {
            // The core worker page and the job thread pool page both depend on this single flag,
            // so both are removed together.
            bool coreWorkerServiceInstalled = installationConfiguration.IsCoreworkerServiceInstalled;
            if (!coreWorkerServiceInstalled)
            {
                RemoveTabPages(new string[] { "tabPageCoreWorker" });
                RemoveTabPages(new string[] { "tabJobThreadPool" });
            }
        }

        private void RemoveTabPagesBasedOnExportWorkerServiceInstallType()
        {
            // Only the export worker page depends on this flag.
            bool exportWorkerServiceInstalled = installationConfiguration.IsExportworkerServiceInstalled;
            if (!exportWorkerServiceInstalled)
            {
                RemoveTabPages(new string[] { "tabPageExportWorker" });
            }
        }

        private void RemoveTabPagesBasedOnStreamingServiceInstallType()
        {
            // This can remove the streaming page even when the install-type step kept it, for
            // example on a web server.
            bool streamingServiceInstalled = installationConfiguration.IsStreamingServiceInstalled;
            if (!streamingServiceInstalled)
            {
                RemoveTabPages(new string[] { "tabPageStreaming" });
            }
        }

        /// <summary>
        /// RemoveByKey matches a page by its Name, not by the field that refers to it, and a name
        /// that is not in the collection is ignored, so asking for the same page twice has no
        /// effect.
        /// </summary>
        private void RemoveTabPages(string[] tabNames)
        {
            foreach (string currentTab in tabNames)
            {
                tabOnPremiseConfigSettings.TabPages.RemoveByKey(currentTab);
            }
        }

        /// <summary>
        /// Dispatches on the page's Name string; a page whose name matches no case is left
        /// unpopulated. Each case runs its repository read before copying values out of
        /// configurationUtilitySettings, the object the repository was built with, so the read has
        /// to stay first.
        /// </summary>
        private void PopulateCurrentTabPage(string currentTabPageName)
        {
            switch (currentTabPageName)
            {
                case "tabPageCommonSettings":
                    configurationRepository.ReadCommonSettings();
                    PopulateCommonSettingsTabDetails();
                    break;

                case "tabPageWebSettings":
                    configurationRepository.ReadWebSettings();
                    PopulateWebSettingsTabDetails();
                    // Authentication is read only for WebServer or Both, but
                    // PopulateWebAuthenticationSettings runs in every case. For any other install
                    // type that keeps this page, the radios reflect whatever AuthenticationInfo
                    // already holds.
                    if (installationConfiguration.InstallationType == InstallType.WebServer ||
                        installationConfiguration.InstallationType == InstallType.Both)
                    {
                        configurationRepository.ReadAuthenticationSettings();
                    }
                    PopulateWebAuthenticationSettings();
                    break;

                case "tabPageAppSettings":
                    configurationRepository.ReadAppSettings();
                    PopulateAppSettingsTabDetails();
                    // App authentication is read and shown only for ApplicationServer; for Both
                    // its group box is hidden by the layout step, so nothing is loaded into it.
                    if (installationConfiguration.InstallationType == InstallType.ApplicationServer)
                    {
                        configurationRepository.ReadAuthenticationSettings();
                        PopulateAppAuthenticationSettings();
                    }

                    break;
                case "tabPageCoreWorker":
                    configurationRepository.ReadCoreWorkerSettings();
                    PopulateCoreWorkerServiceSettingsTabDetails();

                    break;

                case "tabJobThreadPool":
                    // The thread pool page exists only when the core worker service is installed
                    // and the install type is neither WebServer nor RTTS.
                    configurationRepository.ReadThreadPools();
                    PopulateThreadPools();

                    break;
                case "tabPageStreaming":
                    configurationRepository.ReadStreamingServiceSettings();
                    PopulateStreamingServiceSettingsTabDetails();

                    break;

                case "tabPageExportWorker":
                    configurationRepository.ReadExportWorkerSettings();
                    PopulateExportWorkerSettingsTabDetails();
                    break;

                case "tabPageTransformationServer":
                    configurationRepository.ReadTransformationServerSettings();
                    PopulateTransformationServerSettingsTabDetails();
                    // This override runs after the values are loaded, so on RTTS both synchronous
                    // options always appear checked and cannot be changed, whatever the stored
                    // settings say.
                    if (installationConfiguration.InstallationType == InstallType.RTTS)
                    {
                        chkSynchronousOnlyProcessing.Checked = true;
                        chkSynchronousOnlyProcessing.Enabled = false;

                        chkEnableSynchronousCalls.Checked = true;
                        chkEnableSynchronousCalls.Enabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Strings are assigned directly to the text boxes; a null string shows as an empty box,
        /// because the Text setter treats null as empty.
        /// </summary>
        private void PopulateWebSettingsTabDetails()
        {
            txtCoreServiceLocation.Text = configurationUtilitySettings.WebSettings.CoreServicesLocation;
            txtCorsAllowedOrigins.Text = configurationUtilitySettings.WebSettings.CorsAllowedOrigins;
            txtHelpURL.Text = configurationUtilitySettings.WebSettings.OnlineHelpURL;
            chkMinifyDeployedForms.Checked = configurationUtilitySettings.WebSettings.MinifyDeployedForms;
            chkEnableStickySessions.Checked = configurationUtilitySettings.WebSettings.EnableStickySessions;
        }

        /// <summary>
        /// Numbers are formatted with the invariant culture, so the text does not change with the
        /// user's regional settings and can be parsed back the same way.
        /// </summary>
        private void PopulateTransformationServerSettingsTabDetails()
        {
            chkSynchronousOnlyProcessing.Checked = configurationUtilitySettings.TSSettings.SynchronousOnlyProcessing;
            txtPoolName.Text = configurationUtilitySettings.TSSettings.PoolName.ToString(CultureInfo.InvariantCulture);
            txtMaxProcessingSlotsNumber.Text = configurationUtilitySettings.TSSettings.MaxProcessingSlotsNumber.ToString(CultureInfo.InvariantCulture);
            txtTransformationServerActivityOrder.Text = configurationUtilitySettings.TSSettings.TransformationServerActivityOrder.ToString(CultureInfo.InvariantCulture);
            chkOnlineLearningExecutionEnabled.Checked = configurationUtilitySettings.TSSettings.OnlineLearningExecutionEnabled;
            chkEnableSynchronousCalls.Checked = configurationUtilitySettings.TSSettings.EnableSynchronousCalls;
            txtReservedSlotsNumber.Text = configurationUtilitySettings.TSSettings.ReservedSlotsNumber.ToString(CultureInfo.InvariantCulture);
            txtTcpPort.Text = configurationUtilitySettings.TSSettings.TcpPortNumber.ToString(CultureInfo.InvariantCulture);
            txtTakenActivitiesResetTimeoutInMinutes.Text = configurationUtilitySettings.TSSettings.TakenActivitiesResetTimeoutInMinutes.ToString(CultureInfo.InvariantCulture);
            txtResetActivitiesIntervalMinutes.Text = configurationUtilitySettings.TSSettings.ResetActivitiesIntervalMinutes.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Covers seven databases: each database name goes into an editable text box, and its
        /// server name goes into a label beside it, which the user cannot edit there.
        /// </summary>
        private void PopulateCommonSettingsTabDetails()
        {
            #region Main

            txtMainDatabase.Text = configurationUtilitySettings.CommonSettings.Main.DatabaseName;
            mainDBServerNameLabel.Text = configurationUtilitySettings.CommonSettings.Main.Server;

            #endregion Main

            #region Audit

            txtAuditDatabase.Text = configurationUtilitySettings.CommonSettings.Audit.DatabaseName;
            auditDBServerNameLabel.Text = configurationUtilitySettings.CommonSettings.Audit.Server;

            #endregion Audit

            #region FinishedJobs

            txtFinishedJobsDatabase.Text = configurationUtilitySettings.CommonSettings.FinishedJobs.DatabaseName;
            finishedJobsDBServerNameLabel.Text = configurationUtilitySettings.CommonSettings.FinishedJobs.Server;

            #endregion FinishedJobs

            #region Simulator

            txtSimulatorDatabase.Text = configurationUtilitySettings.CommonSettings.Simulator.DatabaseName;
            simdatabaseServerLabel.Text = configurationUtilitySettings.CommonSettings.Simulator.Server;

            #endregion Simulator

            #region Reporting-Analytics/Report-Store

            txtReportingDatabase.Text = configurationUtilitySettings.CommonSettings.ReportingAnalytics.DatabaseName;
            reportingDBServerNameLabel.Text = configurationUtilitySettings.CommonSettings.ReportingAnalytics.Server;

            #endregion Reporting-Analytics/Report-Store

            #region Reporting-Staging/Report-Export

            txtReportingstagingDatabase.Text = configurationUtilitySettings.CommonSettings.ReportingStaging.DatabaseName;
            reportingStagingDBServerNameLabel.Text = configurationUtilitySettings.CommonSettings.ReportingStaging.Server;

            #endregion Reporting-Staging/Report-Export

            #region DataLayer-DocumentStore

            txtDocumentsDatabase.Text = configurationUtilitySettings.CommonSettings.DataLayer.DatabaseName;
            dataLayerDBServerNameLabel.Text = configurationUtilitySettings.CommonSettings.DataLayer.Server;

            #endregion DataLayer-DocumentStore
        }

        /// <summary>
        /// All four values are strings and are copied as they are, with no formatting.
        /// </summary>
        private void PopulateAppSettingsTabDetails()
        {
            txtRecoveryModeSessionId.Text = configurationUtilitySettings.AppSettings.RecoveryModeSessionId;
            txtCCMProxyURL.Text = configurationUtilitySettings.AppSettings.CCMProxyURL;
            txtCCMServerURL.Text = configurationUtilitySettings.AppSettings.CCMServerURL;
            txtTSExternalServicePortForSyncProcesing.Text = configurationUtilitySettings.AppSettings.TSExternalServicePortForSyncProcessing;
        }

        /// <summary>
        /// Numeric intervals and limits are formatted with the invariant culture;
        /// ImportConnectorName is a string, and the performance logging value is a bool shown as a
        /// check box.
        /// </summary>
        private void PopulateCoreWorkerServiceSettingsTabDetails()
        {
            txtCoreWorkerIntervalInseconds.Text = configurationUtilitySettings.CoreWorkerSettings.CoreworkerIntervalInSeconds.ToString(CultureInfo.InvariantCulture);
            txtCoreworkerDBIntervalInSeconds.Text = configurationUtilitySettings.CoreWorkerSettings.CoreWorkerDBIntervalInSeconds.ToString(CultureInfo.InvariantCulture);
            txtCoreWorkerResetTaskIntervalInSeconds.Text = configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetTaskIntervalInSeconds.ToString(CultureInfo.InvariantCulture);
            txtCoreWorkerResetActivityIntervalInSeconds.Text = configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetActivityIntervalInSeconds.ToString(CultureInfo.InvariantCulture);
            txtCoreWorkerActivityTimeoutIntervalInMinutes.Text = configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes.ToString(CultureInfo.InvariantCulture);
            txtMaximumNumberOfMessagesToImport.Text = configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfMessagesToImport.ToString(CultureInfo.InvariantCulture);
            txtCoreWorkerWorkQueueSize.Text = configurationUtilitySettings.CoreWorkerSettings.CoreworkerWorkQueueSize.ToString(CultureInfo.InvariantCulture);
            txtMaximumNumberOfEvaluateJobTasksToTake.Text = configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfEvaluateJobTasksToTake.ToString(CultureInfo.InvariantCulture);
            txtCoreWorkerActivityOrder.Text = configurationUtilitySettings.CoreWorkerSettings.CoreworkerActivityOrder.ToString(CultureInfo.InvariantCulture);
            txtMaximumNumberOfActivitiesToLock.Text = configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfActivitiesToLock.ToString(CultureInfo.InvariantCulture);
            txtImportConnectorName.Text = configurationUtilitySettings.CoreWorkerSettings.ImportConnectorName;
            chkCWPerformanceLoggingEnabled.Checked = configurationUtilitySettings.CoreWorkerSettings.PerformanceLoggingEnabled;
            txtCoreWorkerThreadPoolMonitoringInterval.Text = configurationUtilitySettings.CoreWorkerSettings.CoreWorkerThreadPoolMonitoringIntervalInSeconds.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The export worker settings reuse the core worker property names
        /// (CoreworkerActivityOrder, CoreWorkerActivityTimeoutIntervalInMinutes and so on), but
        /// they are read from ExportWorkerSettings and shown in separate controls on the export
        /// page.
        /// </summary>
        private void PopulateExportWorkerSettingsTabDetails()
        {
            txtExpCoreWorkerActivityOrder.Text = configurationUtilitySettings.ExportWorkerSettings.CoreworkerActivityOrder.ToString(CultureInfo.InvariantCulture);
            txtExpWorkerActivityTimeoutIntervalInMinutes.Text = configurationUtilitySettings.ExportWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes.ToString(CultureInfo.InvariantCulture);
            txtExpWorkerResetActivityIntervalInSeconds.Text = configurationUtilitySettings.ExportWorkerSettings.CoreWorkerResetActivityIntervalInSeconds.ToString(CultureInfo.InvariantCulture);
            chkEWPerformanceLoggingEnabled.Checked = configurationUtilitySettings.ExportWorkerSettings.PerformanceLoggingEnabled;
        }

        private void PopulateStreamingServiceSettingsTabDetails()
        {
            txtBaseAddress.Text = configurationUtilitySettings.StreamingServiceSettings.BaseAddress;
        }

        /// <summary>
        /// Maps the stored authentication enum to one of four radios. Checking one radio unchecks
        /// its siblings in the same container, and any other value leaves the radios as the
        /// designer set them.
        /// </summary>
        private void PopulateWebAuthenticationSettings()
        {
            switch (configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting)
            {
                case AuthenticationSetting.HTTPManualLogon:
                    rdHTTPManualAuth.Checked = true;
                    break;

                case AuthenticationSetting.HTTPSManualLogon:
                    rdHTTPSManualAuth.Checked = true;
                    break;

                case AuthenticationSetting.HTTPWindowsAuthentication:
                    rdHTTPWinAuth.Checked = true;
                    break;

                case AuthenticationSetting.HTTPSWindowsAuthentication:
                    rdHTTPSWinAuth.Checked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the same AuthenticationInfo as the web mapping, so the web and app radio groups
        /// always reflect the same setting; the only difference is which set of radios is checked.
        /// </summary>
        private void PopulateAppAuthenticationSettings()
        {
            switch (configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting)
            {
                case AuthenticationSetting.HTTPManualLogon:
                    rdAppHTTPManual.Checked = true;
                    break;

                case AuthenticationSetting.HTTPSManualLogon:
                    rdAppHTTPSManual.Checked = true;
                    break;

                case AuthenticationSetting.HTTPWindowsAuthentication:
                    rdAppHTTPWindows.Checked = true;
                    break;

                case AuthenticationSetting.HTTPSWindowsAuthentication:
                    rdAppHTTPSWindows.Checked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// These control fields are used by the populate and layout methods above. Tab pages are
        /// found by Name string literals in RemoveTabPages calls and in the PopulateCurrentTabPage
        /// switch, so renaming a page's Name means changing those literals too.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlLogo;
        private System.Windows.Forms.TabPage tabPageStreaming;
        private System.Windows.Forms.TabPage tabPageTransformationServer;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtReservedSlotsNumber;
        private System.Windows.Forms.TextBox txtTransformationServerActivityOrder;
        private System.Windows.Forms.TextBox txtMaxProcessingSlotsNumber;
        private System.Windows.Forms.TextBox txtPoolName;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TabPage tabPageExportWorker;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtExpCoreWorkerActivityOrder;
        private System.Windows.Forms.TabPage tabPageCoreWorker;
        private System.Windows.Forms.TextBox txtMaximumNumberOfActivitiesToLock;
        private System.Windows.Forms.TextBox txtCoreWorkerActivityOrder;
        private System.Windows.Forms.TextBox txtMaximumNumberOfEvaluateJobTasksToTake;
        private System.Windows.Forms.TextBox txtCoreWorkerWorkQueueSize;
        private System.Windows.Forms.TextBox txtMaximumNumberOfMessagesToImport;
        private System.Windows.Forms.TextBox txtCoreWorkerActivityTimeoutIntervalInMinutes;
        private System.Windows.Forms.TextBox txtCoreWorkerResetActivityIntervalInSeconds;
        private System.Windows.Forms.TextBox txtCoreWorkerResetTaskIntervalInSeconds;
        private System.Windows.Forms.TextBox txtCoreworkerDBIntervalInSeconds;
        private System.Windows.Forms.TextBox txtCoreWorkerIntervalInseconds;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TabPage tabPageAppSettings;
        private System.Windows.Forms.RadioButton rdAppHTTPSManual;
        private System.Windows.Forms.RadioButton rdAppHTTPManual;
        private System.Windows.Forms.RadioButton rdAppHTTPWindows;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtCCMServerURL;
        private System.Windows.Forms.TextBox txtTSExternalServicePortForSyncProcesing;
        private System.Windows.Forms.TextBox txtCCMProxyURL;
        private System.Windows.Forms.TextBox txtRecoveryModeSessionId;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage tabPageWebSettings;
        private System.Windows.Forms.CheckBox chkMinifyDeployedForms;
        private System.Windows.Forms.RadioButton rdHTTPSManualAuth;
        private System.Windows.Forms.RadioButton rdHTTPManualAuth;
        private System.Windows.Forms.RadioButton rdHTTPSWinAuth;
        private System.Windows.Forms.RadioButton rdHTTPWinAuth;
        private System.Windows.Forms.Label lblCoreServiceLocation;
        private System.Windows.Forms.TextBox txtCoreServiceLocation;
        private System.Windows.Forms.TabPage tabPageCommonSettings;
        private System.Windows.Forms.GroupBox databaseGroupBox;
        private System.Windows.Forms.Label reportingStagingDBServerNameLabel;
        private System.Windows.Forms.Button ReportingStagingBrowseButton;
        private System.Windows.Forms.TextBox txtReportingstagingDatabase;
        private System.Windows.Forms.Label labelReportingStagingDB;
        private System.Windows.Forms.Label reportingDBServerNameLabel;
        private System.Windows.Forms.Button ReportingBrowseButton;
        private System.Windows.Forms.TextBox txtReportingDatabase;
        private System.Windows.Forms.Label labelReportingDB;
        private System.Windows.Forms.Label simdatabaseServerLabel;
        private System.Windows.Forms.Button SimulatorserverBrowseButton;
        private System.Windows.Forms.Label labelSimulatorDB;
        private System.Windows.Forms.TextBox txtSimulatorDatabase;
        private System.Windows.Forms.Button DatalayerserverBrowseButton;
        private System.Windows.Forms.Label labelDataLayerDB;
        private System.Windows.Forms.TextBox txtDocumentsDatabase;
        private System.Windows.Forms.Label finishedJobsDBServerNameLabel;
        private System.Windows.Forms.Label auditDBServerNameLabel;
        private System.Windows.Forms.Label mainDBServerNameLabel;
        private System.Windows.Forms.Label dataLayerDBServerNameLabel;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label labelFinishedJobsDB;
        private System.Windows.Forms.Label labelAuditDB;
        private System.Windows.Forms.Label labelMainDB;
        private System.Windows.Forms.Label databaseLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button formsServerBrowseButton;
        private System.Windows.Forms.TextBox txtMainDatabase;
        private System.Windows.Forms.Button FinishedJobsServerBrowseButton;
        private System.Windows.Forms.Button AuditServerBrowseButton;
        private System.Windows.Forms.TextBox txtAuditDatabase;
        private System.Windows.Forms.TextBox txtFinishedJobsDatabase;
        private System.Windows.Forms.Button MainServerBrowseButton;
        private System.Windows.Forms.Label serverLabel;
        /// <summary>
        /// The TabControl whose TabPages collection is pruned at load, walked by
        /// PopulateUtilitySettingsTabs and EnableTabs, and whose first page is selected on load.
        /// </summary>
        private System.Windows.Forms.TabControl tabOnPremiseConfigSettings;
        private System.Windows.Forms.TextBox txtBaseAddress;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label lblCnfgName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.RadioButton rdAppHTTPSWindows;
        private System.Windows.Forms.CheckBox chkEnableSynchronousCalls;
        private System.Windows.Forms.CheckBox chkSynchronousOnlyProcessing;
        private System.Windows.Forms.CheckBox chkOnlineLearningExecutionEnabled;
        private System.Windows.Forms.GroupBox grpBoxAppAuthentication;
        private System.Windows.Forms.GroupBox grpBoxWebAuthentication;
        private System.Windows.Forms.CheckBox chkEnableStickySessions;
        private System.Windows.Forms.TextBox txtImportConnectorName;
        private System.Windows.Forms.Label lblImportConnectorName;
        private System.Windows.Forms.Label lblCorsAllowedOrigins;
        private System.Windows.Forms.TextBox txtCorsAllowedOrigins;
        private System.Windows.Forms.TextBox txtExpWorkerActivityTimeoutIntervalInMinutes;
        private System.Windows.Forms.TextBox txtExpWorkerResetActivityIntervalInSeconds;
        private System.Windows.Forms.Label lblActivityTimeoutInterval;
        private System.Windows.Forms.Label lblPollTimeoutActivitiesResetInterval;
        private System.Windows.Forms.Label lblTcpPort;
        private System.Windows.Forms.TextBox txtTcpPort;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label lblEnableStickySessions;
        private System.Windows.Forms.Label lblMinifyDeployedForms;
        private System.Windows.Forms.TextBox txtResetActivitiesIntervalMinutes;
        private System.Windows.Forms.Label lblResetActivitiesTimeoutIntervalInMinutes;
        private System.Windows.Forms.TextBox txtTakenActivitiesResetTimeoutInMinutes;
        private System.Windows.Forms.Label lblTakenActivitiesResetTimeoutInMinutes;
        private System.Windows.Forms.TabPage tabJobThreadPool;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnUpdateGrid;
        private System.Windows.Forms.Button btnAddToGrid;
        private System.Windows.Forms.DataGridView dgThreadPools;
        private System.Windows.Forms.ComboBox ArchiveJobTask;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label lblEvaluateJobTask;
        private System.Windows.Forms.Label lblArchiveJobTask;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox txtID;
        private System.Windows.Forms.TextBox txtSize;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.ComboBox CreateExceptionTask;
        private System.Windows.Forms.ComboBox EvaluateJobTask;
        private System.Windows.Forms.ComboBox CreateJobTask;
        private System.Windows.Forms.Label lblCreateJobTask;
        private System.Windows.Forms.ComboBox IngestSystemTask;
        private System.Windows.Forms.Label lblIngestSystemTask;
        private System.Windows.Forms.ComboBox CaptureBatchTask;
        private System.Windows.Forms.Label lblCaptureBatchTask;
        private System.Windows.Forms.ComboBox DeleteItemTask;
        private System.Windows.Forms.Label lblDeleteItemTask;
        private System.Windows.Forms.ComboBox ProcessStateActionTask;
        private System.Windows.Forms.Label lblProcessStateActionTask;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel pnlTasks;
        private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Size;
        private System.Windows.Forms.CheckBox chkCWPerformanceLoggingEnabled;
        private System.Windows.Forms.CheckBox chkEWPerformanceLoggingEnabled;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label lblPerformanceLoggingEnabled;
        private System.Windows.Forms.Label lblCoreWorkerThreadPoolMonitoringInterval;
        private System.Windows.Forms.TextBox txtCoreWorkerThreadPoolMonitoringInterval;
        private System.Windows.Forms.TextBox txtHelpURL;
        private System.Windows.Forms.Label lblHelpURL;
    }
}
