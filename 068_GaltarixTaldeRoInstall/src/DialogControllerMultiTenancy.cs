/*
 * Builds the panel set for a multi-tenancy install by overriding DialogController.Initialise. It
 * sizes the inherited DialogPanels array from NumberOfPanels and fills every slot with a
 * DialogPanelInfo. Each DialogPanelInfo pairs an identifier from Constants with a newly
 * constructed panel. Every panel receives the same installData instance. The progress, license
 * server, license activation and finish panels also receive installLog, and the method ends by
 * setting CurrentPos to 0.
 */
namespace Galtarix.TaldeRo.Install
{
    using Galtarix.TaldeRo.Install.Common;
    using System.Windows.Forms;

    public class DialogControllerMultiTenancy : DialogController
    {

        public override void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity installLog)
        {
            //Setting up values required for the dialogs in fall
            NumberOfPanels = 21;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            //Welcome dialogs for First Install
            DialogPanels[0] = new DialogPanelInfo(Constants.WelcomePanel, new WelcomePanel(installData));
            DialogPanels[1] = new DialogPanelInfo(Constants.LicenseAgreementPanel, new LicenseAgreementPanel(installData));
            DialogPanels[2] = new DialogPanelInfo(Constants.InstallTypePanel, new InstallTypePanel(installData));
            DialogPanels[3] = new DialogPanelInfo(Constants.MultiTenancyInstallModePanel, new MultiTenancyInstallModePanel(installData));
            DialogPanels[4] = new DialogPanelInfo(Constants.ApplicationServerInstallOptionsPanel, new ApplicationServerInstallOptionsPanel(installData));
            DialogPanels[5] = new DialogPanelInfo(Constants.PreRequisitePanel, new PreRequisitePanel(installData));
            DialogPanels[6] = new DialogPanelInfo(Constants.InstallPathPanel, new InstallPathPanel(installData));
            DialogPanels[7] = new DialogPanelInfo(Constants.IdentityConfigPanel, new IdentityConfigurationPanel(installData));
            DialogPanels[8] = new DialogPanelInfo(Constants.TenantDatabaseConfigPanel, new TenantDatabaseConfigPanel(installData));
            DialogPanels[9] = new DialogPanelInfo(Constants.DatabaseSummaryPanel, new DatabaseSummaryPanel(installData));
            DialogPanels[10] = new DialogPanelInfo(Constants.StorageTypeSelectionPanel, new StorageTypeSelectionPanel(installData));
            DialogPanels[11] = new DialogPanelInfo(Constants.WebServerPanel, new WebServerDialog(installData));

            DialogPanels[12] = new DialogPanelInfo(Constants.ImportOptionsPanel, new ImportOptionsPanel(installData));
            DialogPanels[13] = new DialogPanelInfo(Constants.InstallSummaryPanel, new InstallSummaryPanel(installData));
            // ProgressPanel takes installData and then installLog, while FinishPanel at slot 17
            // takes the same two arguments in the reverse order.
            DialogPanels[14] = new DialogPanelInfo(Constants.ProgressPanel, new ProgressPanel(installData, installLog));

            // Besides progress and finish, the two license panels at slots 15 and 16 are the only
            // ones given the log, and both sit after the progress panel in the array.
            DialogPanels[15] = new DialogPanelInfo(Constants.LicenseServerInfoPanel, new LicenseServerInfoPanel(installData, installLog));
            DialogPanels[16] = new DialogPanelInfo(Constants.LicenseActivationPanel, new LicenseActivationPanel(installData, installLog));

            DialogPanels[17] = new DialogPanelInfo(Constants.FinishPanel, new FinishPanel(installLog, installData));
            // Slots 18 to 20 are placed after the finish panel at 17, so the index order here does
            // not end with finish.
            DialogPanels[18] = new DialogPanelInfo(Constants.ClientSelectSeverPathPanel, new ClientSelectSeverPathPanel(installData));
            DialogPanels[19] = new DialogPanelInfo(Constants.TenantInformationDialog, new TenantInformationDialog(installData));
            DialogPanels[20] = new DialogPanelInfo(Constants.OPMTRttsTenantDatabaseConfigPanel, new OPMTRttsTenantDatabaseConfigPanel(installData));
            // Sets the position to 0, the slot holding WelcomePanel, so re-running Initialise
            // keeps no earlier position.
            CurrentPos = 0;
        }

    }
}
