/*
 * Shows how an uninstall ended and records a failed one. Whenever the content panel's visibility
 * changes, the text box is refilled with a success or failure heading and the log's messages. On
 * Next, a failed run's messages go to the event log and a temporary log file before the wizard
 * finishes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Last page of the uninstall wizards: whether the removal succeeded and its messages.
    /// </summary>
    public class FinishPanelUninstall : WizardPagePanel
    {
        private readonly LoggingEntity uninstallLog;
        private readonly TextBox messagesTextBox;

        public FinishPanelUninstall(ConfigurationEntity installData, LoggingEntity uninstallLog)
            : base(installData, Text("TALDERO_CAPTION"), string.Empty)
        {
            this.uninstallLog = uninstallLog;
            this.messagesTextBox = new TextBox { Location = new Point(20, 95), Size = new Size(460, 200), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            this.ContentPanel.Controls.Add(this.messagesTextBox);
            // The text is rebuilt on each visibility change rather than once here, so it shows
            // messages added to the shared log after the page was built.
            this.ContentPanel.VisibleChanged += (sender, e) => this.ShowResult();
        }

        public override string OnNext()
        {
            if (this.uninstallLog.ErrorsOccurred)
            {
                // Only error text is passed and the warning argument is empty, so AddEventLog
                // writes an Error entry and appends to this file in the temporary folder.
                InstallCommon.AddEventLog(string.Join(Environment.NewLine, this.uninstallLog.Messages.ToArray()), string.Empty, this.InstallData, "GaltarixTaldeRoUninstallErrorLog.txt");
            }

            return Constants.Finish;
        }

        public override string OnBack()
        {
            return null;
        }

        private void ShowResult()
        {
            string heading = Text(this.uninstallLog.ErrorsOccurred ? "UNINSTALL_APP_FAIL" : "UNINSTALL_APP_SUCCESS");
            this.messagesTextBox.Text = heading + Environment.NewLine + string.Join(Environment.NewLine, this.uninstallLog.Messages.ToArray());
        }
    }
}
