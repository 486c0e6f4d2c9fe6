using System.Windows.Forms;
using Galtarix.TaldeRo.Install;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Class handling the overall Hotfix process, the role of the
    /// dialog controller is responsibe for configuring and launching the sub
    /// windows of the actual Hotfix process these are known as dialog panels.
    /// This class supports the ability to switch the correct dialog panel, the
    /// panel refers to the online documentation for the installatin guide to
    /// aid the user, navigation through the dialog panels is done using next and
    /// back buttons.
    /// </summary>
    public class DialogControllerHotfix : DialogController
    {

        #region Public Members

        /// <summary>
        /// Initialise this instance.
        /// </summary>
        /// <param name="installData">Configuration entity containing settings specified by the user.</param>
        /// <param name="mainDlg">Handle to the main window.</param>
        /// <param name="hotfixLog">Handle to the log object.</param>
        public override void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity hotfixLog)
        {

            // Three slots are enough for welcome, progress and finish. The hotfix panel IDs must
            // therefore fall within 0 to 2.
            NumberOfPanels = 3;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];

            // This replaces the array created just above with a fresh empty array of the same
            // size.
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            // The welcome and progress panel classes are the same ones the full install uses, but
            // they are placed at the hotfix-specific indices.
            DialogPanels[(int)AgilityConstants.DialogPanelID.HotfixWelcomePanelInstallID] = new DialogPanelInfo("WelcomePanel", new WelcomePanel(installData));
            DialogPanels[(int)AgilityConstants.DialogPanelID.HotfixProgressPanelInstallID] = new DialogPanelInfo("ProgressPanel", new ProgressPanel(installData, hotfixLog));
            DialogPanels[(int)AgilityConstants.DialogPanelID.HotfixFinishPanelInstallID] = new DialogPanelInfo("FinishPanel", new FinishPanel(hotfixLog, installData));

            // Starts at the panel whose hotfix ID is 0.
            this.CurrentPos = 0;
        }
        #endregion
    }
}
