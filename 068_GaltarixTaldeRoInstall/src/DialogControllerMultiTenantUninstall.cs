/*
 * Builds the six-panel set for multi-tenant uninstall, which opens with a repair welcome panel
 * followed by an uninstall welcome panel. Every panel receives installData, and uninstallLog goes
 * to the progress and finish panels. The method then sets CurrentPos to 0.
 */
namespace Galtarix.TaldeRo.Install
{
    using Galtarix.TaldeRo.Install.Common;
    using System.Windows.Forms;
    
    public class DialogControllerMultiTenantUninstall : DialogController
    {
       
        public override void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity uninstallLog)
        {
            //Setting up values required for the dialogs in fall
            NumberOfPanels = 6;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            //Welcome dialogs for Uninstall
            DialogPanels[0] = new DialogPanelInfo(Constants.WelcomePanelRepairID, new WelcomePanelRepair(installData));
            DialogPanels[1] = new DialogPanelInfo(Constants.WelcomePanelUninstallID, new WelcomePanelUninstall(installData));
            DialogPanels[2] = new DialogPanelInfo(Constants.ComponentstPanelID, new ComponentsPanel(installData));
            // Slots 3 and 5 use literal identifiers rather than Constants, so renaming a constant
            // does not change them.
            DialogPanels[3] = new DialogPanelInfo("IdentityConfigPanel", new IdentityConfigurationPanel(installData));
            DialogPanels[4] = new DialogPanelInfo(Constants.ProgressPanelID, new ProgressPanel(installData, uninstallLog));
            DialogPanels[5] = new DialogPanelInfo("FinishPanelUninstall", new FinishPanelUninstall(installData, uninstallLog));
            CurrentPos = 0;
        }
    
    }
}
