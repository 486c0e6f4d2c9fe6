/*
 * Sets up a three-panel hotfix uninstall wizard with welcome, progress and finish panels in the
 * order the user steps through them, and gives the progress and finish panels the same hotfix log.
 */
using System.Windows.Forms;

namespace Galtarix.TaldeRo.Install
{
    public class DialogControllerHotfixUninstall : DialogController
    {
        /// <summary>
        /// Initialization of the Welcome,Progress & Finish Panel with Uninstall Flags
        /// </summary>  
        public override void Initialise(Common.ConfigurationEntity installData, Form mainDlg, Common.LoggingEntity hotfixLog)
        {
            NumberOfPanels = 3;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            DialogPanels[0] = new DialogPanelInfo(Constants.WelcomePanelUninstallID, new WelcomePanelUninstall(installData));
            DialogPanels[1] = new DialogPanelInfo("ProgressPanel", new ProgressPanel(installData, hotfixLog));
            DialogPanels[2] = new DialogPanelInfo("FinishPanelUninstall", new FinishPanelUninstall(installData, hotfixLog));
            // Position 0 makes the welcome panel the first one shown.
            CurrentPos = 0;
        }
    }
}
