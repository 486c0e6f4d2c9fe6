using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The wizard page shown while an installer runs: the step it is on and its progress text.
    /// </summary>
    public class ProgressPanel : Form, IDialogComponent
    {
        private readonly Panel contentPanel;
        private readonly Label lblAction;
        private readonly Label lblProgress;
        private readonly ProgressBar prgInstall;

        public ProgressPanel(ConfigurationEntity installData, LoggingEntity installLog)
        {
            lblAction = new Label { Name = "lblAction", AutoSize = false, Location = new System.Drawing.Point(20, 20), Size = new System.Drawing.Size(460, 20) };
            prgInstall = new ProgressBar { Name = "prgInstall", Style = ProgressBarStyle.Marquee, Location = new System.Drawing.Point(20, 50), Size = new System.Drawing.Size(460, 20) };
            lblProgress = new Label { Name = "lblProgress", AutoSize = false, Location = new System.Drawing.Point(20, 80), Size = new System.Drawing.Size(460, 60) };
            contentPanel = new Panel { Name = "contentPanel", Dock = DockStyle.Fill };
            contentPanel.Controls.AddRange(new Control[] { lblAction, prgInstall, lblProgress });
            Controls.Add(contentPanel);
        }

        public void SetActionText(string actionText)
        {
            lblAction.Text = actionText;
            lblAction.Refresh();
        }

        /// <summary>Shows the progress text and, where given, the percentage done.</summary>
        public void SetProgressText(string progressText, int? percentComplete = null)
        {
            lblProgress.Text = progressText;
            if (percentComplete.HasValue)
            {
                prgInstall.Style = ProgressBarStyle.Continuous;
                prgInstall.Value = System.Math.Max(0, System.Math.Min(100, percentComplete.Value));
            }

            lblProgress.Refresh();
        }

        public Panel GetPanel()
        {
            return contentPanel;
        }

        /// <summary>After the run the wizard goes on to the finish page.</summary>
        public string OnNext()
        {
            return Constants.FinishPanel;
        }

        /// <summary>A running install cannot go back.</summary>
        public string OnBack()
        {
            return string.Empty;
        }

        public string OnCancel()
        {
            return string.Empty;
        }
    }
}
