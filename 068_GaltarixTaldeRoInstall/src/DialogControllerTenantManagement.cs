/*
 * Builds the thirteen-panel set for a tenant management install. Unlike the multi-tenancy set, it
 * includes EmailConfigPanel and has no install mode, storage, web server, import or license
 * panels. Every panel receives installData, and installLog goes only to the progress and finish
 * panels. The method then sets CurrentPos to 0.
 */
namespace Galtarix.TaldeRo.Install
{
    using Galtarix.TaldeRo.Install.Common;
    using System.Windows.Forms;

    public class DialogControllerTenantManagement : DialogController
    {
       
        public override void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity installLog)
        {
            //Setting up values required for the dialogs in fall
            NumberOfPanels = 13;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            //Welcome dialogs for First Install
            DialogPanels[0] = new DialogPanelInfo("WelcomePanel", new WelcomePanel(installData));
            DialogPanels[1] = new DialogPanelInfo("LicenseAgreementPanel", new LicenseAgreementPanel(installData));
            DialogPanels[2] = new DialogPanelInfo("InstallTypePanel", new InstallTypePanel(installData));
            DialogPanels[3] = new DialogPanelInfo("PreRequisitePanel", new PreRequisitePanel(installData));
            DialogPanels[4] = new DialogPanelInfo("InstallPathPanel", new InstallPathPanel(installData));
            DialogPanels[5] = new DialogPanelInfo("EmailConfigPanel", new EmailConfigPanel(installData));
            DialogPanels[6] = new DialogPanelInfo("IdentityConfigPanel", new IdentityConfigurationPanel(installData));
            DialogPanels[7] = new DialogPanelInfo("TenantDatabaseConfigPanel", new TenantDatabaseConfigPanel(installData));
            DialogPanels[8] = new DialogPanelInfo("DatabaseSummaryPanel", new DatabaseSummaryPanel(installData));
            DialogPanels[9] = new DialogPanelInfo("ClientSelectSeverPathPanel", new ClientSelectSeverPathPanel(installData));
            DialogPanels[10] = new DialogPanelInfo(Constants.InstallSummaryPanel, new InstallSummaryPanel(installData));
            DialogPanels[11] = new DialogPanelInfo("ProgressPanel", new ProgressPanel(installData, installLog));
            // FinishPanel receives the log before the data, the reverse of ProgressPanel on the
            // line above.
            DialogPanels[12] = new DialogPanelInfo("FinishPanel", new FinishPanel(installLog, installData));
            CurrentPos = 0;
        }
    
    }
}
