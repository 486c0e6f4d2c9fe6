/*
 * An upgrade window that reads UpgradeConfiguration when it is built. It shows either both
 * versions or a compatible-versions text, and enables Upgrade only when an upgrade is required.
 * Clicking Upgrade runs UpgradeProcess synchronously on the UI thread, with this form given as its
 * invoking panel. It then shows a success, warning or error text from the resources.
 * SetProgressText and SetProgressValue repaint at once, so that progress can appear during that
 * blocking call.
 */
using System;
using System.Windows.Forms;
using DalsaTix.Common.Logging;
using Galtarix.TaldeRo.AutoUpgrader.DataModel;
using Galtarix.TaldeRo.AutoUpgrader.Managers;
using Galtarix.TaldeRo.AutoUpgrader.Upgrade;

namespace Galtarix.TaldeRo.AutoUpgrader
{
    /// <summary>
    /// The upgrade window: shows the installed and the offered version, runs the upgrade and shows
    /// its progress.
    /// </summary>
    public class AutoUpgrader : Form
    {
        private Label lblBanner;
        private Label lblVersions;
        private Label lblProgress;
        private ProgressBar prgUpgrade;
        private Button btnUpgrade;
        private Button btnClose;

        public AutoUpgrader()
        {
            InitializeComponent();
            lblVersions.Text = UpgradeConfiguration.IsUpgradeRequired
                ? UpgradeConfiguration.ProductVersion + " -> " + UpgradeConfiguration.AvailableVersion
                : ResourceHelper.GetText(Constants.ResourceFileName, Constants.COMPATIBLE_VERSIONS);
            btnUpgrade.Enabled = UpgradeConfiguration.IsUpgradeRequired;
        }

        public void SetProgressText(string progressText)
        {
            lblProgress.Text = progressText;
            // The upgrade blocks the UI thread inside the click handler. Without Refresh, the
            // label would not redraw until the handler returns.
            lblProgress.Refresh();
        }

        public void SetProgressValue(int progressPercent)
        {
            // The value is clamped into the bar's range. With the default range of 0 to 100, 150
            // shows as 100 and -5 as 0, instead of the setter throwing.
            prgUpgrade.Value = Math.Max(prgUpgrade.Minimum, Math.Min(prgUpgrade.Maximum, progressPercent));
            prgUpgrade.Refresh();
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            btnUpgrade.Enabled = false;
            btnClose.Enabled = false;
            UseWaitCursor = true;
            var installLog = new LoggingEntity();
            IUpgradeProcess upgradeProcess = new UpgradeProcess();
            upgradeProcess.SetInvokingPanel(this);
            string result;
            try
            {
                upgradeProcess.RunAutoUpgrade(installLog);
                SetProgressValue(100);
                // Warnings in the install log choose the warning text over the success text.
                result = installLog.WarningsOccurred ? "AUTOUPGRADE_INSTALL_WARNING" : "AUTOUPGRADE_INSTALL_SUCCESS";
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Automated upgrade failed : " + ex.ToString(), LogCategory.Error);
                result = "AUTOUPGRADE_INSTALL_ERROR";
            }

            UseWaitCursor = false;
            SetProgressText(ResourceHelper.GetText(Constants.ResourceFileName, result));
            // Only Close is re-enabled, so Upgrade can run once per window.
            btnClose.Enabled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            lblBanner = new Label { Name = "lblBanner", AutoSize = false, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(460, 40) };
            lblVersions = new Label { Name = "lblVersions", AutoSize = true, Location = new System.Drawing.Point(12, 60) };
            prgUpgrade = new ProgressBar { Name = "prgUpgrade", Location = new System.Drawing.Point(12, 90), Size = new System.Drawing.Size(460, 20) };
            lblProgress = new Label { Name = "lblProgress", AutoSize = false, Location = new System.Drawing.Point(12, 116), Size = new System.Drawing.Size(460, 36) };
            btnUpgrade = new Button { Name = "btnUpgrade", Text = "Upgrade", Location = new System.Drawing.Point(316, 160) };
            btnClose = new Button { Name = "btnClose", Text = "Close", Location = new System.Drawing.Point(397, 160) };
            lblBanner.Text = ResourceHelper.GetText(Constants.ResourceFileName, "BANNER_TEXT");
            btnUpgrade.Click += new EventHandler(btnUpgrade_Click);
            btnClose.Click += new EventHandler(btnClose_Click);
            Controls.AddRange(new Control[] { lblBanner, lblVersions, prgUpgrade, lblProgress, btnUpgrade, btnClose });
            ClientSize = new System.Drawing.Size(484, 195);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = ResourceHelper.GetText(Constants.ResourceFileName, "AUTOUPGRADE_INSTALLATION");
        }
    }
}
