using System;
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The setup window: shows the pages of the wizard the run's install action picks and moves
    /// between them with the Back, Next and Cancel buttons. A page answers Next or Back with
    /// Constants.MoveToNextPanel, Constants.MoveBackAPanel, Constants.Finish, the name of the page
    /// to show, or null (or empty) to stay.
    /// </summary>
    public class MainDialog : Form
    {
        private const int ButtonAreaHeight = 48;
        private readonly DialogController controller;
        private Button backButton;
        private Button nextButton;
        private Button cancelButton;
        private Panel shownPanel;

        public MainDialog(ConfigurationEntity installData, LoggingEntity installLog)
        {
            this.InitializeComponent();
            this.controller = DialogControllerFactory.CreateController(GetControllerAction(installData));
            if (this.controller == null)
            {
                throw new InvalidOperationException("No setup wizard for the install action " + installData.InstallAction);
            }

            this.controller.Initialise(installData, this, installLog);
            this.ShowPanel(this.controller.CurrentPos);
        }

        /// <summary>
        /// The wizard of an install action: the launcher's actions name the edition's wizard.
        /// </summary>
        private static AgilityConstants.InstallAction GetControllerAction(ConfigurationEntity installData)
        {
            switch (installData.InstallAction)
            {
                case AgilityConstants.InstallAction.AgilityInstall:
                case AgilityConstants.InstallAction.Install:
                    return installData.IsMultiTenancy ? AgilityConstants.InstallAction.MultiTenancyTAInstall
                        : installData.IsTenantManagementInstall ? AgilityConstants.InstallAction.TenantManagementServiceInstall
                        : AgilityConstants.InstallAction.InstallTA;
                case AgilityConstants.InstallAction.TaldeRoUpgrade:
                case AgilityConstants.InstallAction.Upgrade:
                    return installData.IsMultiTenancy ? AgilityConstants.InstallAction.MultiTenancyTAUpgrade : AgilityConstants.InstallAction.UpgradeTA;
                case AgilityConstants.InstallAction.EditServerLocations:
                case AgilityConstants.InstallAction.HotFix:
                    return AgilityConstants.InstallAction.InstallHotfix;
                case AgilityConstants.InstallAction.TaldeRoUnInstall:
                case AgilityConstants.InstallAction.Uninstall:
                    return installData.IsMultiTenancy ? AgilityConstants.InstallAction.MultiTenantManagementUninstall
                        : installData.IsTenantManagementInstall ? AgilityConstants.InstallAction.TenantManagementServiceUninstall
                        : AgilityConstants.InstallAction.RemoveTA;
                case AgilityConstants.InstallAction.PatchUninstall:
                    return AgilityConstants.InstallAction.RemoveHotfix;
                default:
                    return installData.InstallAction;
            }
        }

        private IDialogComponent CurrentPage
        {
            get { return this.controller.DialogPanels[this.controller.CurrentPos].Panel; }
        }

        private void ShowPanel(int position)
        {
            if (this.shownPanel != null)
            {
                this.Controls.Remove(this.shownPanel);
            }

            this.controller.CurrentPos = position;
            this.shownPanel = this.CurrentPage.GetPanel();
            this.shownPanel.Enabled = false;
            this.shownPanel.Dock = DockStyle.None;
            this.shownPanel.Bounds = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height - ButtonAreaHeight);
            this.Controls.Add(this.shownPanel);
            this.backButton.Visible = true;
            this.backButton.Enabled = this.FindSlot(position, -1) >= 0;
            // Pages set up their controls when they are enabled, the buttons included.
            this.shownPanel.Enabled = true;
            this.nextButton.Focus();
        }

        /// <summary>
        /// The next filled slot from a position in a direction, or -1.
        /// </summary>
        private int FindSlot(int position, int step)
        {
            for (int slot = position + step; slot >= 0 && slot < this.controller.DialogPanels.Length; slot += step)
            {
                if (this.controller.DialogPanels[slot] != null)
                {
                    return slot;
                }
            }

            return -1;
        }

        private void Navigate(string target)
        {
            if (string.IsNullOrEmpty(target))
            {
                return;
            }

            if (target == Constants.Finish)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            int slot = target == Constants.MoveToNextPanel ? this.FindSlot(this.controller.CurrentPos, 1)
                : target == Constants.MoveBackAPanel ? this.FindSlot(this.controller.CurrentPos, -1)
                : Array.FindIndex(this.controller.DialogPanels, info => info != null && info.PanelName == target);
            if (slot >= 0)
            {
                this.ShowPanel(slot);
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.CurrentPage.OnCancel();
            if (MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "CANCEL_SETUP"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void InitializeComponent()
        {
            this.ClientSize = new Size(500, 400);
            int top = this.ClientSize.Height - ButtonAreaHeight + 12;
            this.backButton = new Button { Name = Constants.BackButton, Location = new Point(248, top), Text = "< Back" };
            this.nextButton = new Button { Name = Constants.NextButton, Location = new Point(329, top), Text = "Next >" };
            this.cancelButton = new Button { Name = "CancelButton", Location = new Point(415, top), Text = "Cancel" };
            this.backButton.Click += (sender, e) => this.Navigate(this.CurrentPage.OnBack());
            this.nextButton.Click += (sender, e) => this.Navigate(this.CurrentPage.OnNext());
            this.cancelButton.Click += this.CancelButtonClick;
            this.Controls.AddRange(new Control[] { this.backButton, this.nextButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION");
        }
    }
}
