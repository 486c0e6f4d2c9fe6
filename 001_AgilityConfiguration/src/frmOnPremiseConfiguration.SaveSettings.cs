/*
 * Reads the values typed into each settings tab of the on-premise configuration form and hands
 * them to the configuration repository to be written. Save runs in a fixed order: the
 * authentication radio buttons are read first, then every tab page is visited in the order it
 * appears, and each known tab copies its controls into the shared configurationUtilitySettings
 * object before calling its repository writer. The job thread pool tab is edited in memory through
 * the grid, the ID and Size boxes and one combo box per worker task, and is written only when
 * every task combo box has a pool selected. The same settings object also supplies the database
 * entries that the server browse buttons open and that SetAllDatabasesSameServerSettings
 * overwrites.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.ServiceProcess;
using System.Linq;
using Agility.Configuration.HelperClass;


namespace Agility.Configuration
{
    /// <summary>
    /// Representation Of Onpremise Configuration tool's form.
    ///    </summary>
    /// <seealso cref="T:System.Windows.Forms.Form" />
    public partial class frmOnPremiseConfiguration : Form
    {
        /// <summary>
        /// btnSave LeftClick event.
        ///    </summary>
        /// <param name="sender">
        /// The button.
        ///    </param>
        /// <param name="e">
        /// Left click event.
        ///    </param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Any exception from reading controls or from a repository writer ends the whole save
            // at that point, so tabs later in the order are not written; the error is logged and
            // shown in a message box.
            try
            {
                // Settings are written before the user is asked anything, so they are already
                // saved whether the answer to the following question is Yes or No.
                this.SaveUtilitySettingsTabPages();
                // The success text depends on the installation type; only a Yes answer goes on to
                // the wait-cursor step.
                if (DialogResult.Yes == MessageBox.Show(CommonConfiguration.GetSuccessMessageBasedOnInstallType(this.installationConfiguration), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // SetWaitCursorForSaveButton runs on its own thread so this click handler
                    // returns at once; IsBackground lets the process end even if that thread is
                    // still running.
                    var waitThread = new Thread(this.SetWaitCursorForSaveButton)
                    {
                        IsBackground = true
                    };
                    waitThread.Start();
                }

            }
            catch (Exception ex)
            {
                // The log entry keeps the full exception, while the user only sees the generic
                // resource message.
                ExceptionLogger.WriteToLogFile(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_SAVE_LOG_MESSAGE"), ex);
                if (DialogResult.OK == MessageBox.Show(string.Concat(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_SAVE")), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION")))
                {
                    return;
                }
            }
        }

        /// <summary>
        ///  Save Utility Settings based on Installation Type.
        ///    </summary>
        private void SaveUtilitySettingsTabPages()
        {
            // Authentication values must be captured before the tab loop, because the web and
            // application tabs write AuthenticationInfo and the web tab also uses its SslEnabled
            // flag. For Both the web-tab radio buttons are the source; any other install type
            // leaves AuthenticationInfo unchanged.
            switch (this.installationConfiguration.InstallationType)
            {
                case InstallType.WebServer:
                    this.GetWebAuthenticationValues();
                    break;
                case InstallType.ApplicationServer:
                    this.GetAppAuthenticationValues();
                    break;
                case InstallType.Both:
                    this.GetWebAuthenticationValues();
                    break;
                default:
                    break;
            }

            // Tabs are saved in their order in the TabPages collection, so a reorder of the tab
            // control also changes the order of the repository writes.
            foreach (TabPage item in tabOnPremiseConfigSettings.TabPages)
            {
                this.SaveCurrentTabPage(item.Name);
            }           
        }

        /// <summary>
        ///  Save Current Tab Page Settings.
        ///    </summary>
        private void SaveCurrentTabPage(string tabPageName)
        {
            // Tabs are matched by their control Name; a tab whose name has no case here is skipped
            // without being saved.
            switch (tabPageName)
            {
                case "tabPageCommonSettings":

                    // This checks the Main database name already stored in settings, not the text
                    // box, because the text boxes are only copied a few lines later. When it is
                    // empty, IsAuthorised keeps whatever value it had before this save.
                    if (!string.IsNullOrEmpty(this.configurationUtilitySettings.CommonSettings.Main.DatabaseName))
                    {
                        // DataLayer is replaced by a new entity built from a connection string
                        // derived from the Main entry's ToString text, so any object that held the
                        // old DataLayer instance no longer sees changes made here.
                        this.configurationUtilitySettings.CommonSettings.DataLayer = new Agility.Configuration.DataModel.DatabaseEntity(CommonConfiguration.GetDataLayerConnectionString(this.configurationUtilitySettings.CommonSettings.Main.ToString()));
                        // A null DatabaseName on the rebuilt entity is treated as having no
                        // access; any non-null name, even an empty one, counts as authorised.
                        if (null == this.configurationUtilitySettings.CommonSettings.DataLayer.DatabaseName)
                        {
                            this.configurationUtilitySettings.IsAuthorised = false;
                        }
                        else
                        {
                            this.configurationUtilitySettings.IsAuthorised = true;
                        }
                    }

                    // Without authorisation the common tab is neither read nor written, but the
                    // loop still goes on and saves the other tabs.
                    if (this.configurationUtilitySettings.IsAuthorised)
                    {
                        this.GetCommonSettingsTabDetails();
                        this.configurationRepository.WriteCommonSettings();
                    }
                    else
                    {
                        MessageBox.Show(string.Concat(ResourceHelper.GetText(Constants.ResourceFileName, "DB_ACCESS_PERMISSIONS")), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    break;
                case "tabPageWebSettings":
                    // Web fields are read before any write, and WriteAuthenticationSettings runs
                    // before ChangeLinkTarget so the shortcut targets follow the same SslEnabled
                    // value that was just written.
                    this.GetWebSettingsTabDetails();
                    this.configurationRepository.WriteAuthenticationSettings();
                    CommonConfiguration.ChangeLinkTarget(Constants.shortcutFileNames, this.configurationUtilitySettings.AuthenticationInfo.SslEnabled);
                    this.configurationRepository.WriteWebSettings();

                    break;
                case "tabPageAppSettings":
                    this.GetAppSettingsTabDetails();
                    this.configurationRepository.WriteAppSettings();

                    // Authentication is written from this tab only for a pure application server
                    // install; for WebServer and Both the web tab writes it.
                    if (this.installationConfiguration.InstallationType == InstallType.ApplicationServer)
                    {
                        this.configurationRepository.WriteAuthenticationSettings();
                    }

                    break;
                case "tabPageCoreWorker":
                    // Each of the following cases pairs one reader that copies the tab's controls
                    // into configurationUtilitySettings with the matching repository writer, and
                    // the reader has to run first so the writer sees the new values.
                    this.GetCoreWorkerServiceSettingsTabDetails();
                    this.configurationRepository.WriteCoreWorkerSettings();
                    break;
                case "tabPageStreaming":
                    this.GetStreamingServiceSettingsTabDetails();
                    this.configurationRepository.WriteStreamingServiceSettings();
                    break;
                case "tabPageExportWorker":
                    this.GetExportWorkerSettings();
                    this.configurationRepository.WriteExportWorkerSettings();
                    break;
                case "tabPageTransformationServer":
                    this.GetTransformationServerSettingsTabDetails();
                    this.configurationRepository.WriteTSSettings();
                    break;
                case "tabJobThreadPool":
                    // When any worker task has no pool selected, CheckTasksForPools has already
                    // shown a message and the thread pools are not written; other tabs are still
                    // saved.
                    if (this.CheckTasksForPools())
                    {
                        this.configurationRepository.WriteJobThreadPools();
                    }

                    break;
            }
        }

        /// <summary>
        /// DataBase Tab Fields Details, stored in Backstore instance.
        ///    </summary>
        private void GetCommonSettingsTabDetails()
        {
            //// Get the DataBase Details        
            this.configurationUtilitySettings.CommonSettings.Main.DatabaseName = this.txtMainDatabase.Text;
            this.configurationUtilitySettings.CommonSettings.Audit.DatabaseName = this.txtAuditDatabase.Text;
            this.configurationUtilitySettings.CommonSettings.FinishedJobs.DatabaseName = this.txtFinishedJobsDatabase.Text;
            // This overwrites the name on the DataLayer entity that may have just been rebuilt in
            // SaveCurrentTabPage, so the value from the documents database box is what gets
            // written.
            this.configurationUtilitySettings.CommonSettings.DataLayer.DatabaseName = this.txtDocumentsDatabase.Text;
            this.configurationUtilitySettings.CommonSettings.Simulator.DatabaseName = this.txtSimulatorDatabase.Text;
            this.configurationUtilitySettings.CommonSettings.ReportingAnalytics.DatabaseName = this.txtReportingDatabase.Text;
            this.configurationUtilitySettings.CommonSettings.ReportingStaging.DatabaseName = this.txtReportingstagingDatabase.Text;
        }

        /// <summary>
        ///  Transformation Server Tab Fields Details, stored in Backstore instance.
        ///    </summary>
        private void GetTransformationServerSettingsTabDetails()
        {
            // Numeric boxes go through CommonConfiguration.GetNumericValue; the text is passed as
            // typed, without the Trim used by the Core Worker reader.
            this.configurationUtilitySettings.TSSettings.MaxProcessingSlotsNumber = CommonConfiguration.GetNumericValue(this.txtMaxProcessingSlotsNumber.Text);
            this.configurationUtilitySettings.TSSettings.OnlineLearningExecutionEnabled = this.chkOnlineLearningExecutionEnabled.Checked;
            this.configurationUtilitySettings.TSSettings.PoolName = this.txtPoolName.Text;
            this.configurationUtilitySettings.TSSettings.ReservedSlotsNumber = CommonConfiguration.GetNumericValue(this.txtReservedSlotsNumber.Text);
            this.configurationUtilitySettings.TSSettings.SynchronousOnlyProcessing = this.chkSynchronousOnlyProcessing.Checked;
            this.configurationUtilitySettings.TSSettings.TransformationServerActivityOrder = CommonConfiguration.GetNumericValue(this.txtTransformationServerActivityOrder.Text);
            this.configurationUtilitySettings.TSSettings.EnableSynchronousCalls = this.chkEnableSynchronousCalls.Checked;
            this.configurationUtilitySettings.TSSettings.TcpPortNumber = CommonConfiguration.GetNumericValue(this.txtTcpPort.Text);
            this.configurationUtilitySettings.TSSettings.TakenActivitiesResetTimeoutInMinutes = CommonConfiguration.GetNumericValue(this.txtTakenActivitiesResetTimeoutInMinutes.Text);
            this.configurationUtilitySettings.TSSettings.ResetActivitiesIntervalMinutes = CommonConfiguration.GetNumericValue(this.txtResetActivitiesIntervalMinutes.Text);
        }

        /// <summary>
        /// Core Worker Tab Fields Details, stored in Backstore instance.
        ///    </summary>
        private void GetCoreWorkerServiceSettingsTabDetails()
        {
            // Every numeric Core Worker field is trimmed before conversion, so leading or trailing
            // spaces in a box do not reach GetNumericValue.
            this.configurationUtilitySettings.CoreWorkerSettings.CoreworkerIntervalInSeconds = CommonConfiguration.GetNumericValue(this.txtCoreWorkerIntervalInseconds.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.CoreWorkerDBIntervalInSeconds = CommonConfiguration.GetNumericValue(this.txtCoreworkerDBIntervalInSeconds.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetTaskIntervalInSeconds = CommonConfiguration.GetNumericValue(this.txtCoreWorkerResetTaskIntervalInSeconds.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.CoreWorkerResetActivityIntervalInSeconds = CommonConfiguration.GetNumericValue(this.txtCoreWorkerResetActivityIntervalInSeconds.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes = CommonConfiguration.GetNumericValue(this.txtCoreWorkerActivityTimeoutIntervalInMinutes.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfMessagesToImport = CommonConfiguration.GetNumericValue(this.txtMaximumNumberOfMessagesToImport.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.CoreworkerWorkQueueSize = CommonConfiguration.GetNumericValue(this.txtCoreWorkerWorkQueueSize.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfEvaluateJobTasksToTake = CommonConfiguration.GetNumericValue(this.txtMaximumNumberOfEvaluateJobTasksToTake.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.CoreworkerActivityOrder = CommonConfiguration.GetNumericValue(this.txtCoreWorkerActivityOrder.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.MaximumNumberOfActivitiesToLock = CommonConfiguration.GetNumericValue(this.txtMaximumNumberOfActivitiesToLock.Text.Trim());
            this.configurationUtilitySettings.CoreWorkerSettings.ImportConnectorName = this.txtImportConnectorName.Text.Trim();
            this.configurationUtilitySettings.CoreWorkerSettings.PerformanceLoggingEnabled = this.chkCWPerformanceLoggingEnabled.Checked;
            this.configurationUtilitySettings.CoreWorkerSettings.CoreWorkerThreadPoolMonitoringIntervalInSeconds = CommonConfiguration.GetNumericValue(this.txtCoreWorkerThreadPoolMonitoringInterval.Text.Trim());
        }

        /// <summary>
        /// Export Worker Tab Fields Details, stored in Backstore instance.
        ///    </summary>
        private void GetExportWorkerSettings()
        {
            this.configurationUtilitySettings.ExportWorkerSettings.CoreworkerActivityOrder = CommonConfiguration.GetNumericValue(this.txtExpCoreWorkerActivityOrder.Text);
            this.configurationUtilitySettings.ExportWorkerSettings.CoreWorkerResetActivityIntervalInSeconds = CommonConfiguration.GetNumericValue(this.txtExpWorkerResetActivityIntervalInSeconds.Text);
            this.configurationUtilitySettings.ExportWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes = CommonConfiguration.GetNumericValue(this.txtExpWorkerActivityTimeoutIntervalInMinutes.Text);
            this.configurationUtilitySettings.ExportWorkerSettings.PerformanceLoggingEnabled = this.chkEWPerformanceLoggingEnabled.Checked;
            // This reads the same txtHelpURL box as the web settings reader, so the export worker
            // and web settings both receive one help URL.
            this.configurationUtilitySettings.ExportWorkerSettings.OnlineHelpURL = this.txtHelpURL.Text.Trim();
        }

        /// <summary>
        /// Web Tab Fields Details, stored in Backstore instance.
        ///    </summary>
        private void GetWebSettingsTabDetails()
        {
            // CORS origins are stored untrimmed, while the service location and help URL are
            // trimmed.
            this.configurationUtilitySettings.WebSettings.CoreServicesLocation = txtCoreServiceLocation.Text.Trim();
            this.configurationUtilitySettings.WebSettings.CorsAllowedOrigins = this.txtCorsAllowedOrigins.Text;
            this.configurationUtilitySettings.WebSettings.MinifyDeployedForms = this.chkMinifyDeployedForms.Checked;
            this.configurationUtilitySettings.WebSettings.EnableStickySessions = this.chkEnableStickySessions.Checked;
            this.configurationUtilitySettings.WebSettings.OnlineHelpURL = txtHelpURL.Text.Trim();
        }

        /// <summary>
        /// Application Tab Fields Details, stored in Backstore instance.
        ///    </summary>
        private void GetAppSettingsTabDetails()
        {
            this.configurationUtilitySettings.AppSettings.CCMProxyURL = this.txtCCMProxyURL.Text.Trim();
            this.configurationUtilitySettings.AppSettings.CCMServerURL = this.txtCCMServerURL.Text.Trim();
            this.configurationUtilitySettings.AppSettings.RecoveryModeSessionId = this.txtRecoveryModeSessionId.Text.Trim();
            // The port is stored as trimmed text rather than converted to a number.
            this.configurationUtilitySettings.AppSettings.TSExternalServicePortForSyncProcessing = this.txtTSExternalServicePortForSyncProcesing.Text.Trim();
        }

        /// <summary>
        /// Streaming Tab Fields Details, stored in Backstore instance.
        ///    </summary>
        private void GetStreamingServiceSettingsTabDetails()
        {
            // Only the base address is read from the streaming tab.
            this.configurationUtilitySettings.StreamingServiceSettings.BaseAddress = this.txtBaseAddress.Text.Trim();
        }

        /// <summary>
        /// Authentication setting in Settings Tab Fields Details on Configuration, stored in Backstore instance.
        ///    </summary>
        private void GetWebAuthenticationValues()
        {
            // Manual logon maps to Anonymous mode, Windows logon to Windows mode, and each HTTPS
            // choice sets SslEnabled. When no radio button is checked, AuthenticationInfo keeps
            // its earlier values.
            if (this.rdHTTPManualAuth.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPManualLogon;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Anonymous;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = false;
            }
            else if (this.rdHTTPSManualAuth.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPSManualLogon;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Anonymous;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = true;
            }
            else if (this.rdHTTPWinAuth.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPWindowsAuthentication;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Windows;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = false;
            }
            else if (this.rdHTTPSWinAuth.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPSWindowsAuthentication;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Windows;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = true;
            }
        }

        /// <summary>
        /// Authentication setting in Settings Tab Fields Details on POSTinstallscreen, stored in Backstore instance.
        ///    </summary>
        private void GetAppAuthenticationValues()
        {
            // The application-tab radio buttons give the same setting, mode and SSL mapping as the
            // web tab; only the order in which they are tested differs, and again nothing changes
            // when none is checked.
            if (this.rdAppHTTPManual.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPManualLogon;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Anonymous;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = false;
            }
            else if (this.rdAppHTTPSManual.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPSManualLogon;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Anonymous;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = true;
            }
            else if (this.rdAppHTTPSWindows.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPSWindowsAuthentication;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Windows;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = true;
            }
            else if (this.rdAppHTTPWindows.Checked)
            {
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationSetting = AuthenticationSetting.HTTPWindowsAuthentication;
                this.configurationUtilitySettings.AuthenticationInfo.AuthenticationMode = AuthenticationMode.Windows;
                this.configurationUtilitySettings.AuthenticationInfo.SslEnabled = false;
            }
        }

        /// <summary>
        /// Populates the thread pools.
        ///    </summary>
        private void PopulateThreadPools()
        {
            // A null or empty collection only clears the ID and Size boxes; the grid and task
            // combo boxes are not rebound in that case.
            if (this.configurationUtilitySettings.ThreadPoolCollection != null 
                && this.configurationUtilitySettings.ThreadPoolCollection.Count > 0)
            {
                this.ShowThreadPools();
            }
            else
            {
                this.ResetAll();
            }
        }

        /// <summary>
        ///  Reset the Thread Pool Details in JobThreadPool Tab.
        ///    </summary>
        private void ResetAll()
        {
            // Only the two edit boxes are cleared, and the grid selection is left as it is.
            this.txtID.Clear();
            this.txtSize.Clear();
        }

        /// <summary>
        /// Threads the pools valueChanged event on the thread pools grid.
        ///    </summary>
        /// <param name="sender">
        /// The thread pool grid object .
        ///    </param>
        /// <param name="e">
        /// SelectionChanged event.
        ///    </param>
        private void dgThreadPools_SelectionChanged(object sender, EventArgs e)
        {
            // The grid row index is used directly as an index into ThreadPoolCollection, which
            // holds only because the grid is bound straight to that collection and rebound after
            // each sort in ShowThreadPools.
            this.dgThreadPools.AutoGenerateColumns = false;
            if (this.dgThreadPools.SelectedRows.Count > 0)
            {
                //// Find the Index of the selected Thread Pool
                var selectedRow = this.dgThreadPools.SelectedRows[0].Index;
                // The chosen pool is kept in selectedThreadPool so ShowThreadPoolDetails can fill
                // the edit boxes from it.
                this.selectedThreadPool = this.configurationUtilitySettings.ThreadPoolCollection[selectedRow];
                this.ShowThreadPoolDetails();
            }
        }

        /// <summary>
        ///  Populate the Thread Pool Details in the Thread Pool controls when the row is changed in the Grid.
        ///    </summary>
        private void ShowThreadPoolDetails()
        {
            // With no selection yet, the ID and Size boxes keep their current text.
            if (this.selectedThreadPool != null)
            {
                this.txtID.Text = this.selectedThreadPool.Id.ToString();
                this.txtSize.Text = this.selectedThreadPool.Size.ToString();
            }
        }

        /// <summary>
        /// Shows the thread pools.
        ///    </summary>
        private void ShowThreadPools()
        {
            this.dgThreadPools.AutoGenerateColumns = false;
            // Clearing DataSource first makes the grid rebind and re-read the collection, because
            // assigning the same collection object again would not refresh rows after in-place
            // edits or sorting.
            this.dgThreadPools.DataSource = null;
            this.dgThreadPools.DataSource = this.configurationUtilitySettings.ThreadPoolCollection;
            // Task combo boxes are rebuilt after each rebind so their lists of pool IDs match the
            // grid.
            this.PopulateWorkerTaskListItems();
        }

        /// <summary>
        /// Checks the tasks for pools.
        ///    </summary>
        /// <returns>True if tasks available else false</returns>
        private bool CheckTasksForPools()
        {
            // Every combo box is checked even after the first empty one, so the message can name
            // all unassigned tasks at once.
            bool result = true;
            string emptyTasks = string.Empty;
            // Only ComboBox children directly on pnlTasks are checked; each one's Name is the
            // worker task it assigns.
            var controls = pnlTasks.Controls.Cast<Control>().OfType<ComboBox>();
            foreach (ComboBox taskComboBox in controls)
            {
                if (taskComboBox.SelectedItem == null)
                {
                    // Names are built as "A, B, " with a trailing separator after each name.
                    emptyTasks += taskComboBox.Name + ", ";
                    result = false;
                }
            }

            if (!string.IsNullOrEmpty(emptyTasks))
            {
                // Remove(Length - 2, 1) drops the comma of the last separator; for "A, B, " the
                // text passed to the message is "A, B " with the trailing space kept.
                MessageBox.Show(
                    string.Format(CultureInfo.InvariantCulture, ResourceHelper.GetText(Constants.ResourceFileName, "ASSIGN_TASKS_TO_THREADPOOL"), emptyTasks.Remove(emptyTasks.Length - 2, 1)),
                    ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"));
            }

            return result;
        }

        /// <summary>
        /// Populates the worker task controls from the Thread Pool Collection.
        ///    </summary>
        private void PopulateWorkerTaskListItems()
        {
            // idCollection is rebuilt from scratch, so deleted or renamed pool IDs do not linger
            // in the combo box lists.
            this.idCollection.Clear();
            // The collection is sorted by Id in place, which changes the index of each pool; the
            // grid must be rebound afterwards so row indexes line up again. For example IDs 3, 1,
            // 2 become 1, 2, 3.
            this.configurationUtilitySettings.ThreadPoolCollection.Sort(delegate(DataModel.ThreadPool i, DataModel.ThreadPool j) { return i.Id.CompareTo(j.Id); });
            // idCollection ends up holding the pool IDs in ascending order, e.g. 1, 2, 3.
            this.configurationUtilitySettings.ThreadPoolCollection.ForEach(delegate(DataModel.ThreadPool i) { this.idCollection.Add(i.Id); });
            var workerTasks = Enum.GetValues(typeof(WorkerTaskType));

            foreach (object item in workerTasks)
            {
                // A combo box is found by a name equal to the WorkerTaskType member name; enum
                // members without a matching control on pnlTasks are skipped.
                var bindingComboBox = this.pnlTasks.Controls[item.ToString()] as ComboBox;
                if (bindingComboBox != null)
                {
                    // Each combo box gets its own array copy, because combo boxes bound to one
                    // shared list would share a binding position and move each other's selection.
                    var bindingDataSource = new int[this.idCollection.Count];
                    this.idCollection.CopyTo(bindingDataSource);
                    bindingComboBox.DataSource = bindingDataSource;

                    // The combo box shows the ID of the pool that currently holds the task. With
                    // IDs 1, 2, 3 and the task held by pool 2, SelectedItem becomes 2.
                    var threadPoolContainsWorkerTask = this.configurationUtilitySettings.ThreadPoolCollection.GetThreadpoolContainingTask(item.ToString());
                    if (threadPoolContainsWorkerTask != null)
                    {
                        bindingComboBox.SelectedItem = threadPoolContainsWorkerTask.Id;
                    }
                    else
                    {
                        // A task held by no pool shows as blank, and CheckTasksForPools will later
                        // block writing the pools until one is chosen.
                        bindingComboBox.SelectedIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Add a Thread Pool to the Thread Collection programmatically.
        ///    </summary>
        /// <param name="sender">
        /// Add Thread Pool button.
        ///    </param>
        /// <param name="e">
        /// Left Click event.
        ///    </param>
        private void btnAddToGrid_Click(object sender, EventArgs e)
        {
            // Validation shows its own message box on failure, so a failed check just skips the
            // add.
            if (this.ValidateIDAndSize())
            {
                var threadPool = new DataModel.ThreadPool();
                // Parsing cannot throw here because ValidateIDAndSize has already parsed the same
                // text as an Int32.
                int duplicateTask = Convert.ToInt32(this.txtID.Text, CultureInfo.InvariantCulture);
                // Pool IDs are kept unique; adding an ID that already exists is refused with a
                // message and nothing changes.
                if (this.configurationUtilitySettings.ThreadPoolCollection.Any(i => i.Id == duplicateTask))
                {
                    MessageBox.Show(string.Concat(ResourceHelper.GetText(Constants.ResourceFileName, "ADD_JOBTHREADPOOL_FAILED")), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"));
                    return;
                }
                
                threadPool.Id = duplicateTask;
                // Size was already checked to be an Int16 from 1 to 64, which also covers pasted
                // text that KeyPress filtering alone does not stop.
                threadPool.Size = Convert.ToInt16(this.txtSize.Text, CultureInfo.InvariantCulture);

                // A new pool starts with no worker tasks; tasks are added later through the task
                // combo boxes.
                this.configurationUtilitySettings.ThreadPoolCollection.Add(threadPool);
                // The combo boxes are repopulated so the new ID appears in every task list, and
                // the grid is then rebound to show the new row in sorted position.
                this.PopulateWorkerTaskListItems();
                this.ShowThreadPools();
            }
        }

        /// <summary>
        /// Validates the ID and size in the form.
        ///    </summary>
        /// <returns>True if valid input else false</returns>
        private bool ValidateIDAndSize()
        {
            // errorMessage is only filled by the catch block, so it is non-empty only when a
            // conversion threw.
            string errorMessage = string.Empty;
            string validationMessage = string.Empty;
            try
            {
                // validationMessage is set before each conversion so that an exception is reported
                // with the text for the field that failed. For example an ID of "abc" throws a
                // FormatException and shows the invalid ID message, while an empty box throws the
                // same way.
                validationMessage = ResourceHelper.GetText(Constants.ResourceFileName, "INVALID_JOBTHREADPOOL_ID");
                var id = Convert.ToInt32(this.txtID.Text, CultureInfo.InvariantCulture);
                // Zero is rejected as an ID. A value above Int32.MaxValue throws an
                // OverflowException and is reported with the same ID message.
                if (id == 0)
                {
                    MessageBox.Show(validationMessage, ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"));
                    return false;
                }                            

                // From here on a failure is reported as an invalid size.
                validationMessage = ResourceHelper.GetText(Constants.ResourceFileName, "INVALID_JOBTHREADPOOL_SIZE");
                // A size such as "70000" overflows Int16 and lands in the catch with the size
                // message, while "65" parses but fails the range check below.
                var size = Convert.ToInt16(this.txtSize.Text, CultureInfo.InvariantCulture);
                // Pool size must be at least 1 and no greater than 64.
                if (size < 1 || size > 64)
                {
                    MessageBox.Show(validationMessage, ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"));
                    return false;
                }
            }
            catch (Exception)
            {
                // The exception is dropped; only the message chosen before the failing conversion
                // is kept.
                errorMessage = validationMessage;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                MessageBox.Show(errorMessage, ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update the Grid based on the Thread Pool values.
        ///    </summary>
        /// <param name="sender">
        /// Update Thread Pool button.
        ///    </param>
        /// <param name="e">
        /// Left Click event.
        ///    </param>
        private void btnUpdateGrid_Click(object sender, EventArgs e)
        {
            // The edit boxes are checked first, then a grid row must be selected; with no
            // selection nothing happens and no message is shown.
            if (this.ValidateIDAndSize())
            {
                if (this.dgThreadPools.SelectedRows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(this.txtID.Text) && !string.IsNullOrEmpty(this.txtSize.Text))
                    {
                        // The selected row index maps to the same index in ThreadPoolCollection,
                        // since the grid is bound directly to that sorted collection.
                        int selectedIndex = this.dgThreadPools.SelectedRows[0].Index;
                        this.selectedThreadPool = this.configurationUtilitySettings.ThreadPoolCollection[selectedIndex];
                        if (this.configurationUtilitySettings.ThreadPoolCollection.Any(i => i.Id == this.selectedThreadPool.Id))
                        {
                            // A duplicate check is needed only when the ID is being changed;
                            // keeping the same ID while changing the size goes straight to the
                            // update.
                            if (this.configurationUtilitySettings.ThreadPoolCollection[selectedIndex].Id != Convert.ToInt32(this.txtID.Text, CultureInfo.InvariantCulture))
                            {
                                // FindAll searches the whole collection for the new ID; any match
                                // means another pool already uses it, so the update is refused.
                                var checkDuplicateThreadPool = this.configurationUtilitySettings.ThreadPoolCollection.FindAll(i => i.Id == Convert.ToInt32(this.txtID.Text, CultureInfo.InvariantCulture));
                                if (checkDuplicateThreadPool.Count > 0)
                                {
                                    MessageBox.Show(string.Concat(ResourceHelper.GetText(Constants.ResourceFileName, "ADD_JOBTHREADPOOL_FAILED")), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"));
                                    return;
                                }
                            }

                            // The grid's bound object is edited in place, so the worker tasks it
                            // holds stay with it under the new ID and size.
                            var threadPool = (DataModel.ThreadPool)this.dgThreadPools.SelectedRows[0].DataBoundItem;
                            threadPool.Id = Convert.ToInt32(this.txtID.Text, CultureInfo.InvariantCulture);
                            threadPool.Size = Convert.ToInt32(this.txtSize.Text, CultureInfo.InvariantCulture);

                            // The combo boxes are repopulated so an old ID no longer appears and
                            // the changed pool moves to its sorted position in the grid.
                            this.PopulateWorkerTaskListItems();
                            this.ShowThreadPools();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the Thread Pool on the Grid.
        ///    </summary>
        /// <param name="sender">
        /// Delete Thread Pool button.
        ///    </param>
        /// <param name="e">
        /// Left Click event.
        ///    </param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Delete acts on the first selected row; with no row selected the click does nothing.
            if (this.dgThreadPools.SelectedRows.Count > 0)
            {
                var threadPool = (DataModel.ThreadPool)this.dgThreadPools.SelectedRows[0].DataBoundItem;
                // The pool object itself is removed, together with whatever worker tasks it held.
                this.configurationUtilitySettings.ThreadPoolCollection.Remove(threadPool);
                // Combo boxes are rebuilt without the deleted ID, and the grid is rebound so its
                // rows match the collection again.
                this.PopulateWorkerTaskListItems();
                this.ShowThreadPools();
            }
        }

        /// <summary>
        /// Remove or include the worker task to Thread Pool On selectedValue change for the controls.
        ///    </summary>
        /// <param name="sender">
        /// Source of the worker task Thread Pool change.
        ///    </param>
        /// <param name="e">
        /// Standard event argument not used.
        ///    </param>
        private void WorkerTaskPoolChanged(object sender, EventArgs e)
        {
            // Each task combo box is named after its worker task, so the sender's Name identifies
            // which task is moving.
            var source = sender as ComboBox;
            string workerTaskName;
            DataModel.ThreadPool oldThreadPool, newThreadPool;
            if (source != null && source.SelectedValue != null)
            {
                // The cast assumes SelectedValue is a boxed int. That is true for the int[] data
                // source; a null value, such as one raised while the data source is being
                // replaced, is skipped above.
                int newThreadPoolId = (int)source.SelectedValue;
                workerTaskName = source.Name;
                // Old and new pools are both looked up before anything changes, so choosing the
                // pool the task already belongs to removes the task and adds it back to the same
                // pool.
                oldThreadPool = this.configurationUtilitySettings.ThreadPoolCollection.GetThreadpoolContainingTask(workerTaskName);
                newThreadPool = this.configurationUtilitySettings.ThreadPoolCollection.Find(t => t.Id == newThreadPoolId);
                // A task that was not assigned to any pool has nothing to remove.
                if (oldThreadPool != null)
                {
                    oldThreadPool.RemoveWorkerTask(workerTaskName);
                }

                // An ID with no matching pool leaves the task unassigned after the removal above.
                if (newThreadPool != null)
                {
                    newThreadPool.AddWorkerTask(workerTaskName);
                }

                // The grid is redrawn so pool rows show the changed task membership.
                this.dgThreadPools.Refresh();
            }
        }

        /// <summary>
        /// Cancel button click event for the Configuration tool.
        ///    </summary>
        /// <param name="sender">
        /// The button source.
        ///    </param>
        /// <param name="e">
        /// Left click event handler.
        ///    </param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The application closes without writing anything; values not saved through btnSave
            // are lost.
            Application.Exit();
        }

        /// <summary>
        /// Numerics the text box_ key press.
        ///    </summary>
        /// <param name="sender">
        /// The sender.
        ///    </param>
        /// <param name="e">
        /// The e.
        ///    </param>
        private void NumericTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only control characters, such as Backspace and clipboard shortcuts, and digits get
            // through; setting Handled drops any other key before it reaches the text box. Pasted
            // text is not filtered here.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Apply the same database configuration details for all database instances.
        ///    </summary>
        /// <param name="database">
        /// The new database configuration.
        ///    </param>
        /// <param name="commonSettings">
        /// The common settings.
        ///    </param>
        /// <returns>
        /// DatabaseEntityCollection
        /// </returns>
        public static DataModel.DatabaseEntityCollection SetAllDatabasesSameServerSettings(DataModel.DatabaseEntity database, OnPremise.CommonSettings commonSettings)
        {
            //// Apply the same server settings to all databases
            commonSettings.Main.Server = database.Server;
            // The same server, authentication mode and credential copy are applied to each of the
            // seven database entries; database names are left as they are.
            commonSettings.Main.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
            // User name and password are copied only for SQL authentication; under Windows
            // authentication the entry keeps whatever credentials it already had.
            if (!commonSettings.Main.Security.WindowsAuthentication)
            {
                commonSettings.Main.Security.Password = database.Security.Password;
                commonSettings.Main.Security.UserName = database.Security.UserName;
            }

            commonSettings.Audit.Server = database.Server;
            commonSettings.Audit.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
            if (!commonSettings.Audit.Security.WindowsAuthentication)
            {
                commonSettings.Audit.Security.Password = database.Security.Password;
                commonSettings.Audit.Security.UserName = database.Security.UserName;
            }

            commonSettings.FinishedJobs.Server = database.Server;
            commonSettings.FinishedJobs.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
            if (!commonSettings.FinishedJobs.Security.WindowsAuthentication)
            {
                commonSettings.FinishedJobs.Security.Password = database.Security.Password;
                commonSettings.FinishedJobs.Security.UserName = database.Security.UserName;
            }

            commonSettings.Simulator.Server = database.Server;
            commonSettings.Simulator.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
            if (!commonSettings.Simulator.Security.WindowsAuthentication)
            {
                commonSettings.Simulator.Security.Password = database.Security.Password;
                commonSettings.Simulator.Security.UserName = database.Security.UserName;
            }

            commonSettings.DataLayer.Server = database.Server;
            commonSettings.DataLayer.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
            if (!commonSettings.DataLayer.Security.WindowsAuthentication)
            {
                commonSettings.DataLayer.Security.Password = database.Security.Password;
                commonSettings.DataLayer.Security.UserName = database.Security.UserName;
            }

            commonSettings.ReportingAnalytics.Server = database.Server;
            commonSettings.ReportingAnalytics.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
            if (!commonSettings.ReportingAnalytics.Security.WindowsAuthentication)
            {
                commonSettings.ReportingAnalytics.Security.Password = database.Security.Password;
                commonSettings.ReportingAnalytics.Security.UserName = database.Security.UserName;
            }

            commonSettings.ReportingStaging.Server = database.Server;
            commonSettings.ReportingStaging.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
            if (!commonSettings.ReportingStaging.Security.WindowsAuthentication)
            {
                commonSettings.ReportingStaging.Security.Password = database.Security.Password;
                commonSettings.ReportingStaging.Security.UserName = database.Security.UserName;
            }

            // The passed commonSettings object is changed in place, and its DatabaseInformation
            // collection is returned for the caller to use.
            return commonSettings.DatabaseInformation;
        }

        /// <summary>
        /// Enables the database details.
        ///    </summary>
        /// <param name="enable">
        /// if set to <c>true</c> [enable].
        ///    </param>
        private void EnableDatabaseDetails(bool enable)
        {
            // All seven server browse buttons are switched together, so the database entries can
            // only be edited through their dialogs when enable is true.
            this.MainServerBrowseButton.Enabled = enable;
            this.AuditServerBrowseButton.Enabled = enable;
            this.FinishedJobsServerBrowseButton.Enabled = enable;
            this.SimulatorserverBrowseButton.Enabled = enable;
            this.DatalayerserverBrowseButton.Enabled = enable;
            this.ReportingBrowseButton.Enabled = enable;
            this.ReportingStagingBrowseButton.Enabled = enable;
        }

        /// <summary>
        /// Mains the database server setting button_ click.
        ///    </summary>
        /// <param name="sender">
        /// The sender.
        ///    </param>
        /// <param name="e">
        /// The e.
        ///    </param>
        private void MainServerBrowseButton_Click(object sender, EventArgs e)
        {
            // Each browse handler passes the entity held in CommonSettings at click time to
            // ShowDatabaseConfigDialog, and it is that entity that the dialog works with.
            this.ShowDatabaseConfigDialog(this.configurationUtilitySettings.CommonSettings.Main);
        }

        /// <summary>
        /// Handles the Click event of the AuditServerBrowseButton control.
        ///    </summary>
        /// <param name="sender">
        /// Source of the event.
        ///    </param>
        /// <param name="e">
        /// Standard event arguments.
        ///    </param>
        private void AuditServerBrowseButton_Click(object sender, EventArgs e)
        {
            this.ShowDatabaseConfigDialog(this.configurationUtilitySettings.CommonSettings.Audit);
        }

        /// <summary>
        /// Handles the Click event of the DatalayerserverBrowseButton control.
        ///    </summary>
        /// <param name="sender">
        /// Source of the event.
        ///    </param>
        /// <param name="e">
        /// Standard event argument not used.
        ///    </param>
        private void DatalayerserverBrowseButton_Click(object sender, EventArgs e)
        {
            // DataLayer is read at click time, which matters because saving the common tab can
            // replace it with a newly built entity.
            this.ShowDatabaseConfigDialog(this.configurationUtilitySettings.CommonSettings.DataLayer);
        }

        /// <summary>
        /// Handles the Click event of the FinishedJobsServerBrowseButton control.
        ///    </summary>
        /// <param name="sender">
        /// Source of the event.
        ///    </param>
        /// <param name="e">
        /// Standard event argument not used.
        ///    </param>
        private void FinishedJobsServerBrowseButton_Click(object sender, EventArgs e)
        {
            this.ShowDatabaseConfigDialog(this.configurationUtilitySettings.CommonSettings.FinishedJobs);
        }

        /// <summary>
        /// Handles the Click event of the SimulatorserverBrowseButton control.
        ///    </summary>
        /// <param name="sender">
        /// Source of the event.
        ///    </param>
        /// <param name="e">
        /// Standard event argument not used.
        ///    </param>
        private void SimulatorserverBrowseButton_Click(object sender, EventArgs e)
        {
            this.ShowDatabaseConfigDialog(this.configurationUtilitySettings.CommonSettings.Simulator);
        }

        /// <summary>
        /// Handles the Click event of the ReportingBrowseButton control.
        ///    </summary>
        /// <param name="sender">
        /// Source of the event.
        ///    </param>
        /// <param name="e">
        /// Standard event argument not used.
        ///    </param>
        private void ReportingBrowseButton_Click(object sender, EventArgs e)
        {
            this.ShowDatabaseConfigDialog(this.configurationUtilitySettings.CommonSettings.ReportingAnalytics);
        }

        /// <summary>
        /// Handles the Click event of the ReportingStagingBrowseButton control.
        ///    </summary>
        /// <param name="sender">
        /// Source of the event.
        ///    </param>
        /// <param name="e">
        /// Standard event argument not used.
        ///    </param>
        private void ReportingStagingBrowseButton_Click(object sender, EventArgs e)
        {
            this.ShowDatabaseConfigDialog(this.configurationUtilitySettings.CommonSettings.ReportingStaging);
        }
    }
}
