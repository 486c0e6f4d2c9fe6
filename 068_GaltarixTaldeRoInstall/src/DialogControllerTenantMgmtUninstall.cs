/*
 * Builds the shortest panel set, three panels for tenant management uninstall: welcome, progress
 * and finish. The last two panels receive uninstallLog, and CurrentPos is set to 0.
 */
namespace Galtarix.TaldeRo.Install
{
    using Galtarix.TaldeRo.Install.Common;
    using System.Windows.Forms;

    public class DialogControllerTenantMgmtUninstall : DialogController
    {

        public override void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity uninstallLog)
        {
            //Setting up values required for the dialogs in fall
            NumberOfPanels = 3;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            //Welcome dialogs for Uninstall
            DialogPanels[0] = new DialogPanelInfo(Constants.WelcomePanelUninstallID, new WelcomePanelUninstall(installData));
            DialogPanels[1] = new DialogPanelInfo(Constants.ProgressPanelID, new ProgressPanel(installData, uninstallLog));
            // The finish identifier is a literal here, while the other two identifiers come from
            // Constants.
            DialogPanels[2] = new DialogPanelInfo("FinishPanelUninstall", new FinishPanelUninstall(installData, uninstallLog));
            CurrentPos = 0;

        }

    }
}
