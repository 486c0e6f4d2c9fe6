/*
 * Builds the seven-panel upgrade set, which runs from an upgrade welcome through identity,
 * database and summary panels to progress and finish. Every panel receives installData, and
 * upgradeLog goes to the progress and finish panels. CurrentPos ends at 0.
 */
namespace Galtarix.TaldeRo.Install
{
    using System.Windows.Forms;
    using Galtarix.TaldeRo.Install.Common;

    public class DialogControllerUpgrade : DialogController
    {
        public override void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity upgradeLog)
        {
            //Setting up values required for the dialogs in fall
            NumberOfPanels = 7;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            DialogPanels = new DialogPanelInfo[NumberOfPanels];

            //Upgrade welcome dialog
            DialogPanels[0] = new DialogPanelInfo("WelcomeUpgradePanel", new WelcomePanelUpgrade(installData));
            DialogPanels[1] = new DialogPanelInfo("IdentityConfigPanel", new IdentityConfigurationPanel(installData));
            // DatabasePanel appears only in this set, while the two install sets use
            // TenantDatabaseConfigPanel instead.
            DialogPanels[2] = new DialogPanelInfo("DatabasePanel", new DatabasePanel(installData));
            DialogPanels[3] = new DialogPanelInfo("DatabaseSummaryPanel", new DatabaseSummaryPanel(installData));
            DialogPanels[4] = new DialogPanelInfo("InstallSummaryPanel", new InstallSummaryPanel(installData));
            DialogPanels[5] = new DialogPanelInfo("ProgressPanel", new ProgressPanel(installData, upgradeLog));
            // FinishPanel takes upgradeLog first and installData second.
            DialogPanels[6] = new DialogPanelInfo("FinishPanel", new FinishPanel(upgradeLog, installData));
            CurrentPos = 0;

        }

    }
}
