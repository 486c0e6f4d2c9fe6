using System.Windows.Forms;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// To create the dialog contents based on product configurations
    /// </summary>
    public class DialogControllerMultiTenancyUpgrade : DialogController
    {
        /// <summary>
        /// Upgrade wizard for multi-tenant setups. The database and identity settings are collected
        /// before the summary, and the progress panel runs after the user confirms the summary.
        /// </summary>
        public override void Initialise(Common.ConfigurationEntity installData, Form mainDlg, Common.LoggingEntity upgradeLog)
        {
            // Allocate space for and initialize a structure array of template dialog panels passed
            // as argument. These should be ordered in the sequence in which the user will see the
            // panels when clicking the next button
            NumberOfPanels = 6;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            DialogPanels[0] = new DialogPanelInfo("WelcomeUpgradePanel", new WelcomePanelUpgrade(installData));
            DialogPanels[1] = new DialogPanelInfo("MasterTenantDatabaseConfig", new MasterTenantDatabaseConfig(installData));
            DialogPanels[2] = new DialogPanelInfo("IdentityConfigPanel", new IdentityConfigurationPanel(installData));
            DialogPanels[3] = new DialogPanelInfo("InstallSummaryPanel", new InstallSummaryPanel(installData));
            DialogPanels[4] = new DialogPanelInfo("ProgressPanel", new ProgressPanel(installData, upgradeLog));
            DialogPanels[5] = new DialogPanelInfo("FinishPanel", new FinishPanel(upgradeLog, installData));
            // Navigation starts at the welcome page.
            CurrentPos = 0;
        }
    }
}
