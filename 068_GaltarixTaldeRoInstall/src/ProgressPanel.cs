using System;
using System.Windows.Forms;
using DalsaTix.Common.Logging;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The wizard page shown while an installer runs: the step it is on and its progress text.
    /// Once shown, it runs the edition's installer for the wizard's action and goes on.
    /// </summary>
    public class ProgressPanel : Form, IDialogComponent
    {
        private readonly ConfigurationEntity installData;
        private readonly LoggingEntity installLog;
        private string nextPanel = Constants.MoveToNextPanel;
        private bool started;
        private readonly Panel contentPanel;
        private readonly Label lblAction;
        private readonly Label lblProgress;
        private readonly ProgressBar prgInstall;

        public ProgressPanel(ConfigurationEntity installData, LoggingEntity installLog)
        {
            this.installData = installData;
            this.installLog = installLog;
            lblAction = new Label { Name = "lblAction", AutoSize = false, Location = new System.Drawing.Point(20, 20), Size = new System.Drawing.Size(460, 20) };
            prgInstall = new ProgressBar { Name = "prgInstall", Style = ProgressBarStyle.Marquee, Location = new System.Drawing.Point(20, 50), Size = new System.Drawing.Size(460, 20) };
            lblProgress = new Label { Name = "lblProgress", AutoSize = false, Location = new System.Drawing.Point(20, 80), Size = new System.Drawing.Size(460, 60) };
            contentPanel = new Panel { Name = "contentPanel", Dock = DockStyle.Fill };
            contentPanel.Controls.AddRange(new Control[] { lblAction, prgInstall, lblProgress });
            Controls.Add(contentPanel);
            contentPanel.EnabledChanged += (sender, e) =>
            {
                // The page runs its installer once (a message box disables and re-enables the window).
                if (contentPanel.Enabled && !started)
                {
                    started = true;
                    // The run handles the window's messages: its buttons can't leave the page, from
                    // the moment it is shown until the run ends.
                    EnableButtons(false);
                    contentPanel.BeginInvoke(new MethodInvoker(RunInstaller));
                }
            };
        }

        public void SetActionText(string actionText)
        {
            lblAction.Text = actionText;
            // The run holds the window's thread: the text is drawn now (Mono draws a refreshed
            // label only once the window's messages are handled).
            Application.DoEvents();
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

            Application.DoEvents();
        }

        private void EnableButtons(bool enabled)
        {
            foreach (string name in new[] { Constants.BackButton, Constants.NextButton, "CancelButton" })
                contentPanel.Parent.Controls[name].Enabled = enabled;
        }

        /// <summary>
        /// Runs the installer of the edition (as the silent modes pick it) for the wizard's action,
        /// reporting to this page; then moves on (to the finish page, which shows the run's log).
        /// </summary>
        private void RunInstaller()
        {
            // The run holds the window's thread until it ends: the page is drawn before it starts.
            Application.DoEvents();
            IInstaller installer = installData.IsMultiTenancy ? new MultiTenancyInstaller(installData)
                : installData.IsTenantManagementInstall ? (IInstaller)new TenantManagementInstaller(installData)
                : new Installer(installData);
            installer.SetInvokingPanel(this);
            try
            {
                switch (installData.InstallAction)
                {
                    case AgilityConstants.InstallAction.TaldeRoUpgrade:
                    case AgilityConstants.InstallAction.Upgrade:
                        installer.UpgradeTaldeRo(installData, installLog);
                        break;
                    case AgilityConstants.InstallAction.EditServerLocations:
                    case AgilityConstants.InstallAction.HotFix:
                    case AgilityConstants.InstallAction.HotFixInstall:
                        installer.HotFixInstall(installData, installLog);
                        break;
                    case AgilityConstants.InstallAction.TaldeRoUnInstall:
                    case AgilityConstants.InstallAction.Uninstall:
                        nextPanel = Constants.FinishPanelUninstall;
                        installer.Uninstall(installData, installLog, installData.InstallAction);
                        break;
                    case AgilityConstants.InstallAction.PatchUninstall:
                    case AgilityConstants.InstallAction.PartialUninstall:
                        nextPanel = Constants.FinishPanelUninstall;
                        installer.PatchUnInstall(installData, installLog);
                        break;
                    case AgilityConstants.InstallAction.Repair:
                        nextPanel = Constants.FinishPanelUninstall;
                        installer.RepairInstall(installData, installLog);
                        break;
                    default:
                        installer.Install(installData, installLog);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when installing: " + ex.ToString(), LogCategory.Error);
                installLog.ErrorsOccurred = true;
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_ERROR") + ": " + ex.Message);
            }

            EnableButtons(true);
            ((Button)contentPanel.Parent.Controls[Constants.NextButton]).PerformClick();
        }

        public Panel GetPanel()
        {
            return contentPanel;
        }

        /// <summary>After the run the wizard goes on to its next page (the licence pages of an install, else
        /// the finish page; the uninstall wizards' own finish page).</summary>
        public string OnNext()
        {
            return nextPanel;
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
