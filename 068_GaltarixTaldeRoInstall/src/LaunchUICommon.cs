/*
 * Decides from command-line switches and the registry which setup mode to run, and opens the setup
 * window for that mode, catching errors with a logged message and an error box. Each Launch method
 * builds default install data for its mode through ConfigurationManager and hands it, with a fresh
 * LoggingEntity, to MainDialog. MainDialog maps the install action to a wizard controller. It then
 * shows one page panel at a time, moving through the controller's DialogPanels array according to
 * what the page's OnNext or OnBack returns. The controller's CurrentPos is the state that the
 * window and its pages share.
 */
namespace Galtarix.TaldeRo.Install
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DalsaTix.Common;
    using DalsaTix.Common.Logging;
    using Galtarix.TaldeRo.Install.Common;

    /// <summary>
    /// Common class to be used by both graphical and command line install
    /// </summary>
    public static class LaunchUICommon
    {
        /// <summary>
        /// Checks the silent uninstall/ partial uninstall mode passed
        /// </summary>
        /// <param name="parameters">install parameters</param>
        /// <returns>uninstall type</returns>
        public static string Uninstall(string[] parameters)
        {
            // Arguments are scanned in order, and the first /U or /PU in any letter case wins and
            // is returned upper-cased; for example {"/silent", "/pu"} gives "/PU". No match, or a
            // null or empty array, gives the empty string.
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    if (parameter.ToUpperInvariant() == "/U" || parameter.ToUpperInvariant() == "/PU")
                    {
                        return parameter.ToUpperInvariant();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks whether the install mode is Silent or not.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if silent mode else false.</returns>
        public static bool SilentInstall(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    // The argument is upper-cased before comparing, so the match ignores letter
                    // case only as long as SilentInstallParameter is itself written in upper case.
                    if (parameter.ToUpperInvariant() == AgilityConstants.SilentInstallParameter)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Launch Install UI
        /// </summary>
        /// <param name="installData">Install Data Entity</param>
        public static void LaunchInstallUI(ConfigurationEntity installData = null
            )
        {
            try
            {
                // DoEvents lets the splash paint once before it is closed straight away, so it is
                // not on screen while the wizard runs.
                SplashScreen frmSplash = new SplashScreen { ShowInTaskbar = false };
                frmSplash.Show();
                Application.DoEvents();
                frmSplash.Close();

                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                // The runtime install runs before the wizard opens in the install and upgrade
                // launches, but not in the uninstall and hotfix ones.
                InstallCommon.InstallVCRuntime();

                // Callers may pass nothing; a blank entity is then filled by
                // CreateInstallDataDefaultValues.
                if (installData == null)
                {
                    installData = new ConfigurationEntity();
                }

                var mainDialog = new MainDialog(configManager.CreateInstallDataDefaultValues(installData), messages);
                mainDialog.ShowDialog();
            }
            catch (SEHException ex)
            {
                // SEH exceptions get the same log entry and prompt as any other exception, so the
                // separate catch does not change the outcome.
                Logger.LogMessage("Fatal error Occurred when installing, application will exit: " + ex.ToString(), LogCategory.Error);
                ShowErrorPrompt();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when installing, application will exit: " + ex.ToString(), LogCategory.Error);
                ShowErrorPrompt();
            }
            finally
            {
                // Exit runs in finally, so the message loop is ended both after a normal close of
                // the wizard and after an error.
                Application.Exit();
            }
        }

        /// <summary>
        /// Launch uninstall UI
        /// </summary>
        public static void LaunchUnInstallUI(ConfigurationEntity installData = null)
        {
            try
            {
                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                // Unlike the install launch, a null installData is passed straight to
                // CreateUninstallAndRepairDefaultValues.
                MainDialog mainDialog = new MainDialog(configManager.CreateUninstallAndRepairDefaultValues(installData), messages);
                mainDialog.ShowDialog();
                // Dispose runs only when ShowDialog returns normally; Application.Exit below runs
                // only on failure, leaving a normal close to the caller.
                mainDialog.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit: " + ex.ToString(), LogCategory.Error);
                MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        /// <summary>
        /// Checks whether it is a hotfix install on silent mode.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if hotfix, else false;</returns>
        public static bool SilentHotfix(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    // Uses ToUpperInvariant, like SilentHotFix below for the same switch.
                    if (parameter.ToUpperInvariant() == "/HOTFIX")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether it is an upgrade on silent mode.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if upgrade, else false;</returns>
        public static bool SilentUpgrade(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    // This is a substring match: any argument containing UPGRADE in any case
                    // counts, such as "/silentupgrade" or "-Upgrade=1", not only one exact switch.
                    if (parameter.ToUpperInvariant().Contains("UPGRADE"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the silent hot fix.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if it is a silent Hot Fix else false.</returns>
        public static bool SilentHotFix(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    if (parameter.ToUpperInvariant() == "/HOTFIX")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether TaldeRo has already been installed on the system
        /// </summary>
        /// <returns>True if installed else false</returns>
        public static bool TaldeRoAlreadyInstalled()
        {
            try
            {
                string[] subKeys;
                // OpenSubKey returns null when the uninstall key is missing. The call on that null
                // then throws, and the catch turns it, like any other registry error, into false.
                using (var uninstallKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey))
                {
                    subKeys = uninstallKey.GetSubKeyNames();
                }
                foreach (string subKey in subKeys)
                {
                    // Names are compared with case-sensitive equality, so a subkey that differs
                    // from ProductId only in letter case is not counted.
                    if (subKey == Constants.ProductId)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same sequence as LaunchInstallUI with upgrade defaults, but installData is
        /// passed on as given and the dialog is disposed after it closes.
        /// </summary>
        public static void LaunchUpgradeUI(ConfigurationEntity installData)
        {
            try
            {
                SplashScreen frmSplash = new SplashScreen { ShowInTaskbar = false };
                frmSplash.Show();
                Application.DoEvents();
                frmSplash.Close();

                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                InstallCommon.InstallVCRuntime();
                MainDialog mainDialog = new MainDialog(configManager.CreateUpgradeDefaultValues(installData), messages);
                mainDialog.ShowDialog();
                mainDialog.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when installing, application will exit " + ex.ToString(), LogCategory.Error);
                ShowErrorPrompt();
                Application.Exit();
            }
        }

        /// <summary>
        /// No splash and no runtime install here; the dialog is not disposed, and Application.Exit
        /// runs only after an error.
        /// </summary>
        public static void LaunchHotFixInstallUI(ConfigurationEntity installData)
        {
            try
            {
                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                MainDialog mainDialog = new MainDialog(configManager.CreateHotFixInstallDefaultValues(installData), messages);

                mainDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when installing, application will exit " + ex.ToString(), LogCategory.Error);
                ShowErrorPrompt();
                Application.Exit();
            }
        }

        public static bool HotFixInstall()
        {
            // Either a hotfix number or a service pack number above zero counts; when both are
            // zero this is a plain release.
            if (ProductInfo.HotFixVersion > 0 || ProductInfo.ServicePackVersion > 0)
            {
                return true;
            }

            return false;
        }

        public static bool CanUpgrade()
        {
            // A DWORD value of 1 and a string value "1" both give "1" from ToString and pass.
            // "01", "true", a missing value or a registry error leave the result false.
            const string RegistryUpgradeKey = "SOFTWARE\\KTAInstall";
            const string RegistryUpgradeValue = "UpgradeInstall";
            bool canUpgrade = false;

            try
            {
                using (var upgradeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistryUpgradeKey))
                {
                    if (upgradeKey != null)
                    {
                        var value = upgradeKey.GetValue(RegistryUpgradeValue);
                        if (value != null && value.ToString() == "1")
                        {
                            canUpgrade = true;
                        }
                    }
                }
            }
            catch
            {
                canUpgrade = false;
            }

            return canUpgrade;
        }

        /// <summary>
        /// Each of the three version checks looks for one exact four-part text, compared ordinally
        /// and ignoring case, and returns true at the first match; a null array gives false.
        /// </summary>
        public static bool TaldeRo55Installed(VersionEntity[] previousVersion)
        {
            if (previousVersion != null)
            {
                foreach (VersionEntity version in previousVersion)
                {
                    if (version.VersionText.Equals("5.5.0.0", StringComparison.OrdinalIgnoreCase))
                    {
                        if (version != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static bool TaldeRo60Installed(VersionEntity[] previousVersion)
        {
            if (previousVersion != null)
            {
                foreach (VersionEntity version in previousVersion)
                {
                    if (version.VersionText.Equals("6.0.0.0", StringComparison.OrdinalIgnoreCase))
                    {
                        if (version != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static bool TaldeRo701Installed(VersionEntity[] previousVersion)
        {
            if (previousVersion != null)
            {
                foreach (VersionEntity version in previousVersion)
                {
                    if (version.VersionText.Equals("7.0.1.0", StringComparison.OrdinalIgnoreCase))
                    {
                        if (version != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Shown by the install, upgrade and hotfix launches; the uninstall launch shows its own
        /// FATAL_ERROR_UNINSTALL text instead.
        /// </summary>
        private static void ShowErrorPrompt()
        {
            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The setup window: shows the pages of the wizard the run's install action picks and moves
    /// between them with the Back, Next and Cancel buttons. A page answers Next or Back with
    /// Constants.MoveToNextPanel, Constants.MoveBackAPanel, Constants.Finish, the name of the page
    /// to show, or null (or empty) to stay.
    /// </summary>
    public class MainDialog : Form
    {
        /// <summary>
        /// Height reserved at the bottom of the window for the buttons, with the page panel getting
        /// the rest. Example: a client area 400 high leaves 352 for the panel and puts the buttons'
        /// top at 364.
        /// </summary>
        private const int ButtonAreaHeight = 48;
        /// <summary>
        /// Set once in the constructor; it holds the page array and the CurrentPos that navigation
        /// reads and writes.
        /// </summary>
        private readonly DialogController controller;
        private Button backButton;
        private Button nextButton;
        private Button cancelButton;
        /// <summary>
        /// The page panel now in the window, kept so that it can be removed before the next one is
        /// added.
        /// </summary>
        private Panel shownPanel;

        public MainDialog(ConfigurationEntity installData, LoggingEntity installLog)
        {
            // The buttons must exist before ShowPanel sets them, so the controls are created
            // before the controller is picked.
            this.InitializeComponent();
            this.controller = DialogControllerFactory.CreateController(GetControllerAction(installData));
            if (this.controller == null)
            {
                // A null controller means the factory has no wizard for the mapped action, so
                // construction fails rather than opening an empty window.
                throw new InvalidOperationException("No setup wizard for the install action " + installData.InstallAction);
            }

            // Initialise runs before the first ShowPanel so that CurrentPos and DialogPanels are
            // set when the first page is shown.
            this.controller.Initialise(installData, this, installLog);
            this.ShowPanel(this.controller.CurrentPos);
        }

        /// <summary>
        /// The wizard of an install action: the launcher's actions name the edition's wizard.
        /// </summary>
        private static AgilityConstants.InstallAction GetControllerAction(ConfigurationEntity installData)
        {
            // Several launcher actions share one wizard. Multi-tenancy is tested before tenant
            // management, so an install with both flags gets MultiTenancyTAInstall; actions
            // without a case pass through unchanged.
            switch (installData.InstallAction)
            {
                case AgilityConstants.InstallAction.AgilityInstall:
                case AgilityConstants.InstallAction.Install:
                case AgilityConstants.InstallAction.TenantSecureInstall:
                    return installData.IsMultiTenancy ? AgilityConstants.InstallAction.MultiTenancyTAInstall
                        : installData.IsTenantManagementInstall ? AgilityConstants.InstallAction.TenantManagementServiceInstall
                        : AgilityConstants.InstallAction.InstallTA;
                case AgilityConstants.InstallAction.TaldeRoUpgrade:
                case AgilityConstants.InstallAction.Upgrade:
                    return installData.IsMultiTenancy ? AgilityConstants.InstallAction.MultiTenancyTAUpgrade : AgilityConstants.InstallAction.UpgradeTA;
                case AgilityConstants.InstallAction.EditServerLocations:
                case AgilityConstants.InstallAction.HotFix:
                case AgilityConstants.InstallAction.HotFixInstall:
                    return AgilityConstants.InstallAction.InstallHotfix;
                case AgilityConstants.InstallAction.TaldeRoUnInstall:
                case AgilityConstants.InstallAction.Uninstall:
                    return installData.IsMultiTenancy ? AgilityConstants.InstallAction.MultiTenantManagementUninstall
                        : installData.IsTenantManagementInstall ? AgilityConstants.InstallAction.TenantManagementServiceUninstall
                        : AgilityConstants.InstallAction.RemoveTA;
                case AgilityConstants.InstallAction.PatchUninstall:
                case AgilityConstants.InstallAction.PartialUninstall:
                    return AgilityConstants.InstallAction.RemoveHotfix;
                default:
                    return installData.InstallAction;
            }
        }

        private IDialogComponent CurrentPage
        {
            // Reads the slot at CurrentPos, so it is valid only while that slot holds a page.
            get { return this.controller.DialogPanels[this.controller.CurrentPos].Panel; }
        }

        private void ShowPanel(int position)
        {
            if (this.shownPanel != null)
            {
                // Only one page panel is in the window at a time.
                this.Controls.Remove(this.shownPanel);
            }

            // CurrentPos is set before CurrentPage is read, because that property takes the page
            // from CurrentPos.
            this.controller.CurrentPos = position;
            this.shownPanel = this.CurrentPage.GetPanel();
            this.shownPanel.Dock = DockStyle.None;
            // Docking is turned off and the bounds are set by hand so the panel stops above the
            // button area.
            this.shownPanel.Bounds = new System.Drawing.Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height - ButtonAreaHeight);
            // Pages fill their controls when they are shown; Mono raises VisibleChanged for a panel
            // added to the window only at times, so the panel is shown once it is in.
            this.shownPanel.Visible = false;
            this.Controls.Add(this.shownPanel);
            this.shownPanel.Visible = true;
            this.shownPanel.Enabled = false;
            this.backButton.Visible = true;
            // Back is enabled only when a filled slot lies before this position; for the first
            // page FindSlot returns -1.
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
            // Null slots are skipped. Example: with slots {A, null, C}, position 0 and step 1 try
            // slot 1, skip it and return 2; step -1 from position 0 ends the loop at once and
            // returns -1.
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
                // The OK result lets a caller of ShowDialog tell a finished wizard apart from a
                // cancelled one.
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            // Next and Back go to the nearest filled slot in their direction. Any other text is
            // looked up as a PanelName, and the first matching slot wins. A name that no slot has,
            // or no slot in that direction, gives -1, and the page stays.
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
            // OnCancel runs before the question is asked, so it is called even when the user
            // answers No and setup carries on.
            this.CurrentPage.OnCancel();
            if (MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "CANCEL_SETUP"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Lays out a fixed 500 by 400 window with Back, Next and Cancel in one row, 12 pixels
        /// below the top of the button area. Back and Next pass the current page's OnBack or OnNext
        /// answer to Navigate, and Cancel goes through CancelButtonClick. The window title comes
        /// from the TALDERO_CAPTION resource.
        /// </summary>
        private void InitializeComponent()
        {
            this.ClientSize = new System.Drawing.Size(500, 400);
            int top = this.ClientSize.Height - ButtonAreaHeight + 12;
            this.backButton = new Button { Name = Constants.BackButton, Location = new System.Drawing.Point(248, top), Text = "< Back" };
            this.nextButton = new Button { Name = Constants.NextButton, Location = new System.Drawing.Point(329, top), Text = "Next >" };
            this.cancelButton = new Button { Name = "CancelButton", Location = new System.Drawing.Point(415, top), Text = "Cancel" };
            this.backButton.Click += (sender, e) => this.Navigate(this.CurrentPage.OnBack());
            this.nextButton.Click += (sender, e) => this.Navigate(this.CurrentPage.OnNext());
            this.cancelButton.Click += this.CancelButtonClick;
            // Pages name the back button of some of their flows btnBack (the finish page hides it).
            this.Controls.AddRange(new Control[] { this.backButton, this.nextButton, this.cancelButton, new Button { Name = Constants.Btnback, Visible = false } });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION");
        }
    }
}
