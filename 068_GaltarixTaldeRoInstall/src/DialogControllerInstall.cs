using System.Windows.Forms;
using Galtarix.TaldeRo.Install;
using Galtarix.TaldeRo.Install.Common;


namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Class handling the overall install process, the role of the
    /// dialog controller is responsibe for configuring and launching the sub
    /// windows of the actual install process these are known as dialog panels.
    /// This class supports the ability to switch the correct dialog panel, the
    /// panel refers to the online documentation for the installatin guide to
    /// aid the user, navigation through the dialog panels is done using next and
    /// back buttons.
    /// </summary>
    public class DialogControllerInstall : DialogController
    {

        #region Public Members

        /// <summary>
        /// Initialise this instance.
        /// </summary>
        /// <param name="installData">Configuration entity containing settings specified by the user.</param>
        /// <param name="mainDlg">Handle to the main window.</param>
        /// <param name="installLog">Handle to the log object.</param>
        public override void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity installLog)
        {

            // Array size must be at least one more than the largest install panel ID used below.
            // Adding a panel with a higher ID without raising this number throws
            // IndexOutOfRangeException.
            NumberOfPanels = 20;
            // Slots are indexed by DialogPanelID value, so the panel order in the wizard comes
            // from the enum values, not from the order of these assignments.
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            // The first string argument is the panel's name, kept alongside the control instance.
            DialogPanels[(int)(AgilityConstants.DialogPanelID.WelcomePanelInstallID)] = new DialogPanelInfo("WelcomePanel", new WelcomePanel(installData));
            DialogPanels[(int)AgilityConstants.DialogPanelID.LicenseAgreementPanelInstallID] = new DialogPanelInfo("LicenseAgreementPanel", new LicenseAgreementPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.InstallOptionPanelInstallID)] = new DialogPanelInfo("InstallOptionPanel", new InstallOptionPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.InstallTypePanelInstallID)] = new DialogPanelInfo("InstallTypePanel", new InstallTypePanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.ASInstallOptionsPanelInstallId)] = new DialogPanelInfo("ApplicationServerInstallOptionsPanel", new ApplicationServerInstallOptionsPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.PreRequisitePanelInstallID)] = new DialogPanelInfo("PreRequisitePanel", new PreRequisitePanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.InstallPathPanelInstallID)] = new DialogPanelInfo("InstallPathPanel", new InstallPathPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.IdentityConfigPanelInstallID)] = new DialogPanelInfo("IdentityConfigPanel", new IdentityConfigurationPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.DatabasePanelInstallID)] = new DialogPanelInfo("DatabasePanel", new DatabasePanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.DatabaseSummaryPanelInstallID)] = new DialogPanelInfo("DatabaseSummaryPanel", new DatabaseSummaryPanel(installData));
            // This panel's name comes from a shared constant instead of a literal, so it must
            // match wherever that constant is looked up.
            DialogPanels[(int)(AgilityConstants.DialogPanelID.StorageTypeSelectionPanelId)] = new DialogPanelInfo(Constants.StorageTypeSelectionPanel, new StorageTypeSelectionPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.UserPasswordPanelInstallID)] = new DialogPanelInfo("UserPasswordPanel", new UserPasswordPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.ImportOptionsPanelInstallID)] = new DialogPanelInfo("ImportOptionsPanel", new ImportOptionsPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.InstallSummaryPanelInstallID)] = new DialogPanelInfo("InstallSummaryPanel", new InstallSummaryPanel(installData));
            // The progress, license and finish panels also receive the log object, because they
            // record install activity.
            DialogPanels[(int)(AgilityConstants.DialogPanelID.ProgressPanelInstallID)] = new DialogPanelInfo("ProgressPanel", new ProgressPanel(installData, installLog));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.LicenseServerInfoPanelInstallID)] = new DialogPanelInfo("LicenseServerInfoPanel", new LicenseServerInfoPanel(installData, installLog));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.LicenseActivationPanelInstallId)] = new DialogPanelInfo("LicenseActivationPanel", new LicenseActivationPanel(installData, installLog));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.FinishPanelInstallID)] = new DialogPanelInfo("FinishPanel", new FinishPanel(installLog, installData));
            // Client installs use this panel to choose the server path. It sits in the same array
            // as server panels, and the base controller decides which slots are shown.
            DialogPanels[(int)(AgilityConstants.DialogPanelID.ClientSelectSeverPathID)] = new DialogPanelInfo("ClientSelectSeverPathPanel", new ClientSelectSeverPathPanel(installData));
            DialogPanels[(int)(AgilityConstants.DialogPanelID.TenantInformationPanelInstallID)] = new DialogPanelInfo("TenantInformationDialog", new TenantInformationDialog(installData));

            // Navigation starts at slot 0, so whichever panel has ID value 0 is shown first.
            this.CurrentPos = 0;
        }
        #endregion
    }
}
