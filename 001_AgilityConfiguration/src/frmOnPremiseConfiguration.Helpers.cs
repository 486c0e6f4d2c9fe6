/*
 * Holds helper members of the on-premise configuration form: a database settings dialog, labels
 * that show each database's server, service stop and restart with a busy state, and hover help
 * popups. The dialog and the labels share configurationUtilitySettings.CommonSettings: the dialog
 * gets it through SetInstallData before it opens, and the labels are re-read from it after an OK.
 * Service work is wrapped between two Invoke calls to SetWaitCursor, so the cursor and tab state
 * change on the form's UI thread. Hover handlers highlight the control and show a popup whose text
 * comes from GetHelpTextForControl, keyed on the control's Name.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing;
using System.Security.Principal;
using System.ServiceProcess;
using Microsoft.Web.Administration;
using System.Windows.Forms;
using System.Xml.XPath;
using Agility.Configuration.Common;
using Agility.Configuration.DataModel;
using Agility.Configuration.HelperClass;
using Agility.Configuration.OnPremise;
using NLog;

namespace Agility.Configuration
{
    public partial class frmOnPremiseConfiguration : Form
    {
        /// <summary>
        /// Opens the modal settings dialog for one database entity. The wait cursor goes on the tab
        /// control's parent, not on the form, and is reset once ShowDialog returns, whatever the
        /// result. On OK, the apply-all check box decides whether SetAllDatabasesSameServerSettings
        /// is called with this entity and the shared settings. The labels are then refreshed. On
        /// any other result nothing else happens. The check box is read inside the using block,
        /// before the dialog is disposed.
        /// </summary>
        private void ShowDatabaseConfigDialog(DatabaseEntity databaseEntity)
        {
            tabOnPremiseConfigSettings.Parent.Cursor = Cursors.WaitCursor;

            using (var dialog = new DatabaseConfigDialog(databaseEntity))
            {
                // Must run before ShowDialog so the dialog is handed the same CommonSettings
                // object that UpdateServerLabels later reads.
                dialog.SetInstallData(configurationUtilitySettings.CommonSettings);
                dialog.ShowDialog();

                tabOnPremiseConfigSettings.Parent.Cursor = Cursors.Default;

                if (dialog.DialogResult == DialogResult.OK)
                {
                    if (dialog.ApplyAllCheckBox.Checked)
                    {
                        SetAllDatabasesSameServerSettings(databaseEntity, configurationUtilitySettings.CommonSettings);
                    }
                                      
                    // Labels are re-read from CommonSettings rather than from the dialog, so a
                    // server changed by the dialog or by the apply-all step shows up here. A
                    // cancelled dialog leaves the labels as they were.
                    UpdateServerLabels();
                }
            }            
        }

        /// <summary>
        /// Copies the Server value of each of the seven database entries in CommonSettings into its
        /// matching label. Nothing is validated or formatted, so an empty or null server shows as
        /// an empty label.
        /// </summary>
        private void UpdateServerLabels()
        {
            this.mainDBServerNameLabel.Text = this.configurationUtilitySettings.CommonSettings.Main.Server;
            this.auditDBServerNameLabel.Text = this.configurationUtilitySettings.CommonSettings.Audit.Server;
            this.finishedJobsDBServerNameLabel.Text = this.configurationUtilitySettings.CommonSettings.FinishedJobs.Server;
            this.simdatabaseServerLabel.Text = this.configurationUtilitySettings.CommonSettings.Simulator.Server;
            this.dataLayerDBServerNameLabel.Text = this.configurationUtilitySettings.CommonSettings.DataLayer.Server;
            this.reportingDBServerNameLabel.Text = this.configurationUtilitySettings.CommonSettings.ReportingAnalytics.Server;
            this.reportingStagingDBServerNameLabel.Text = this.configurationUtilitySettings.CommonSettings.ReportingStaging.Server;
        }

        /// <summary>
        /// Asks a Yes/No question and stops the services only on Yes. Both branches end with
        /// SetWaitCursor(false), so after either answer the form has the default cursor and enabled
        /// tabs. Control.Invoke runs the delegate on the thread that owns the form's handle and
        /// waits for it to finish, so the busy state is set before StopServices begins.
        /// </summary>
        private void PromptAndStopServices()
        {
            var setWaitCursorDelegate = new SetUseWaitCursorCallback(SetWaitCursor);

            if (DialogResult.Yes == MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "KTASERVICES_STOP_MSG"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.YesNo))
            {
                // Sets the wait cursor and disables the tabs before the stop call, so the user
                // cannot change tabs while services are stopping.
                this.Invoke(setWaitCursorDelegate, new object[] { true });

                CommonConfiguration.StopServices();

                this.Invoke(setWaitCursorDelegate, new object[] { false });
            }
            else
            {
                // Runs on No as well, so a busy state left by an earlier step is cleared even when
                // nothing is stopped.
                this.Invoke(setWaitCursorDelegate, new object[] { false });
            }
        }

        /// <summary>
        /// The single place that toggles the busy state: true sets the form's wait cursor and calls
        /// EnableTabs(false), false restores the default cursor and calls EnableTabs(true). Callers
        /// reach it through Invoke with the flag boxed in an object array.
        /// </summary>
        private void SetWaitCursor(bool waitCursor)
        {
            if (waitCursor)
            {
                this.Cursor = Cursors.WaitCursor;
                EnableTabs(false);
            }
            else 
            {
                this.Cursor = Cursors.Default;
                EnableTabs(true);
            }
        }

        /// <summary>
        /// Runs without any prompt: it sets the busy state, restarts the services, then calls
        /// StartPool, and clears the busy state only after both calls return. The two calls run in
        /// this order on the calling thread.
        /// </summary>
        private void SetWaitCursorForSaveButton()
        {
            var setWaitCursorDelegate = new SetUseWaitCursorCallback(SetWaitCursor);

            this.Invoke(setWaitCursorDelegate, new object[] { true });

            CommonConfiguration.RestartServices();
            CommonConfiguration.StartPool();

            this.Invoke(setWaitCursorDelegate, new object[] { false });
        }

        /// <summary>
        /// Only shows an information box about HTTPS bindings each time the event fires. It changes
        /// no setting and does not read the sender.
        /// </summary>
        private void HTTPSAuth_Checked(object sender, EventArgs e)
        {
            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIGURE_HTTPS_BINDINGS"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Highlights the text box and shows its help popup. The anchor is the box's bottom-right
        /// corner, converted to screen coordinates. For a 200 x 20 box, client point (200, 20) is
        /// passed to PointToScreen, so the popup appears just past the lower right edge.
        /// </summary>
        private void TextBox_MouseHover(object sender, EventArgs e)
        {
            TextBox tbx = (TextBox)sender;

            tbx.BackColor = Color.Yellow;

            Point controlPos = new Point(tbx.Width, tbx.Height);

            Help.ShowPopup(tbx, this.GetHelpTextForControl(tbx.Name), tbx.PointToScreen(controlPos));
        }

        /// <summary>
        /// Restores White, a fixed colour rather than the colour the box had before hovering. Check
        /// boxes and radio buttons go back to Transparent instead.
        /// </summary>
        private void TextBox_MouseLeave(object sender, EventArgs e)
        {
            TextBox tbx = (TextBox)sender;

            tbx.BackColor = Color.White;
        }

        /// <summary>
        /// Works like the text box handler, but the popup is anchored at the horizontal middle of
        /// the bottom edge rather than at the right corner.
        /// </summary>
        private void CheckBox_MouseHover(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;

            chb.BackColor = Color.Yellow;

            // Width / 2 is the middle of the check box in its own client coordinates. For Width
            // 100, x is 50 pixels into the check box.
            Point controlPos = new Point(chb.Width / 2, chb.Height);

            Help.ShowPopup(chb, this.GetHelpTextForControl(chb.Name), chb.PointToScreen(controlPos));
        }

        private void CheckBox_MouseLeave(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;

            // Transparent lets the parent's background show through again after the yellow
            // highlight.
            chb.BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Uses the same bottom-right anchor as text boxes: a 120 x 24 radio button gives client
        /// point (120, 24) before conversion to screen coordinates.
        /// </summary>
        private void RadioButton_MouseHover(object sender, EventArgs e)
        {
            RadioButton rdb = (RadioButton)sender;

            rdb.BackColor = Color.Yellow;

            Point controlPos = new Point(rdb.Width, rdb.Height);

            Help.ShowPopup(rdb, this.GetHelpTextForControl(rdb.Name), rdb.PointToScreen(controlPos));
        }

        private void RadioButton_MouseLeave(object sender, EventArgs e)
        {
            RadioButton rdb = (RadioButton)sender;

            rdb.BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Maps a control's Name to its help text. The match is an exact, case-sensitive string
        /// comparison, so a control renamed in the designer falls through to the default branch.
        /// Most entries look up a resource key through ResourceHelper, and several keys are shared
        /// by more than one control.
        /// </summary>
        private string GetHelpTextForControl(string controlName)
        {
            switch (controlName)
            {
                case "txtMainDatabase":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "MAIN_DB_TOOLTIP");
                case "txtAuditDatabase":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "AUDIT_DB_TOOLTIP");
                case "txtFinishedJobsDatabase":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "FINISHED_JOBS_DB_TOOLTIP");
                case "txtSimulatorDatabase":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "SIMULATOR_DB_TOOLTIP");
                case "txtDocumentsDatabase":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "DATA_LAYER_DB_TOOLTIP");
                case "txtReportingDatabase":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "REPORTING_DB_TOOLTIP");
                case "txtReportingstagingDatabase":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "STAGING_DB_TOOLTIP");
                case "txtCoreServiceLocation":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "CORE_SERVICES_LOCATION_TOOLTIP");
                case "txtCorsAllowedOrigins":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "CORS_ALLOWED_ORIGINS_TOOLTIP");
                case "chkMinifyDeployedForms":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "MINIFY_DEPLOYED_FORMS_TOOLTIP");
                case "chkEnableStickySessions":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "ENABLE_STICKY_SESSIONS_TOOLTIP");
                case "rdHTTPManualAuth":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTP_MANUAL_TOOLTIP");
                case "rdHTTPWinAuth":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTP_WINDOWS_TOOLTIP");
                case "rdHTTPSManualAuth":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTPS_MANUAL_TOOLTIP");
                case "rdHTTPSWinAuth":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTPS_WINDOWS_TOOLTIP");
                case "txtHelpURL":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HELP_URL_TEXT_TOOLTIP");
                case "txtRecoveryModeSessionId":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "RECOVERY_MODE_SESSION_ID_TOOLTIP");
                case "txtTSExternalServicePortForSyncProcesing":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "TRANSFORMATION_SERVER_PORT_TOOLTIP");
                case "txtCCMServerURL":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "CCM_SERVER_URL_TOOLTIP");
                case "txtCCMProxyURL":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "CCM_PROXY_URL_TOOLTIP");
                // The application-level HTTP radio buttons reuse the same four keys as the
                // rdHTTP/rdHTTPS authentication buttons, so both sets show identical text.
                case "rdAppHTTPManual":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTP_MANUAL_TOOLTIP");
                case "rdAppHTTPWindows":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTP_WINDOWS_TOOLTIP");
                case "rdAppHTTPSManual":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTPS_MANUAL_TOOLTIP");
                case "rdAppHTTPSWindows":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "HTTPS_WINDOWS_TOOLTIP");  
                
                // Core Worker 
                case "txtCoreWorkerIntervalInseconds":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERINTERVALINSECONDS_TOOLTIP");
                case "txtCoreworkerDBIntervalInSeconds":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERDBINTERVALINSECONDS_TOOLTIP");
                case "txtCoreWorkerResetTaskIntervalInSeconds":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERRESETTASKINTERVALINSECONDS_TOOLTIP");
                case "txtCoreWorkerResetActivityIntervalInSeconds":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERRESETACTIVITYINTERVALINSECONDS_TOOLTIP");
                case "txtCoreWorkerActivityTimeoutIntervalInMinutes":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERACTIVITYTIMEOUTINTERVALINMINUTES_TOOLTIP");                
                case "txtMaximumNumberOfMessagesToImport":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "MAXIMUMNUMBEROFMESSAGESTOIMPORT_TOOLTIP");
                case "txtCoreWorkerWorkQueueSize":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERWORKQUEUESIZE_TOOLTIP");
                case "txtMaximumNumberOfEvaluateJobTasksToTake":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "MAXIMUMNUMBEROFEVALUATEJOBTASKSTOTAKE_TOOLTIP");
                case "txtCoreWorkerActivityOrder":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERACTIVITYORDER_TOOLTIP");
                case "txtMaximumNumberOfActivitiesToLock":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "MAXIMUMNUMBEROFACTIVITIESTOLOCK_COREWORKER_TOOLTIP");                
                case "txtImportConnectorName":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "IMPORTCONNECTORNAME_TOOLTIP");
                case "chkCWPerformanceLoggingEnabled":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "PERFORMANCELOGGINGENABLED_TOOLTIP");                    
                case "txtCoreWorkerThreadPoolMonitoringInterval":
                    // The only entry that reads a property of Strings instead of calling
                    // ResourceHelper.GetText with a key.
                    return Strings.THREADPOOL_MONITORING_INTERVAL_TOOLTIP;
                // Export Worker
                case "txtExpCoreWorkerActivityOrder":
                    // Shares the core worker's activity-order and timeout keys. The reset interval
                    // on the next case uses its own export-worker key.
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERACTIVITYORDER_TOOLTIP");
                case "txtExpWorkerActivityTimeoutIntervalInMinutes":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERACTIVITYTIMEOUTINTERVALINMINUTES_TOOLTIP");
                case "txtExpWorkerResetActivityIntervalInSeconds":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERRESETACTIVITYINTERVALINSECONDS_EXPORTWORKER_TOOLTIP");      
                case "chkEWPerformanceLoggingEnabled":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "PERFORMANCELOGGINGENABLED_TOOLTIP");                    
                // Transformation Server
                case "txtBaseAddress":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "BASE_ADDRESS_TOOLTIP");
                case "txtPoolName":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "POOLNAME_TOOLTIP");
                case "txtMaxProcessingSlotsNumber":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "MAXPROCESSINGSLOTSNUMBER_TOOLTIP");
                case "txtTransformationServerActivityOrder":
                    // The Transformation Server's activity order also reuses the core worker key,
                    // so three controls show the same text.
                    return ResourceHelper.GetText(Constants.ResourceFileName, "COREWORKERACTIVITYORDER_TOOLTIP");
                case "txtReservedSlotsNumber":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "RESERVEDSLOTSNUMBER_TOOLTIP");
                case "chkOnlineLearningExecutionEnabled":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "ONLINELEARNINGEXECUTIONENABLED_TOOLTIP");
                case "chkEnableSynchronousCalls":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "ENABLESYNCHRONOUSCALLS_TOOLTIP");
                case "chkSynchronousOnlyProcessing":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "SYNCHRONOUSONLYPROCESSING_TOOLTIP");
                case "txtTcpPort":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "TS_TCP_IP_PORT_TOOLTIP");
                case "txtTakenActivitiesResetTimeoutInMinutes":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "TAKENACTIVITIESRESETTIMEOUTINMINUTES_TOOLTIP");
                case "txtResetActivitiesIntervalMinutes":
                    return ResourceHelper.GetText(Constants.ResourceFileName, "RESETACTIVITIESINTERVALMINUTES_TOOLTIP");
                // Unlisted controls get an empty string, so hovering still highlights them and
                // ShowPopup is still called with empty text.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Standard form disposal: the components container is disposed only on the disposing path
        /// and only when it is not null. base.Dispose then runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
