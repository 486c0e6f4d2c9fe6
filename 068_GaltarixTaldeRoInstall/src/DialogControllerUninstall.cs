/*
 * Builds the uninstall wizard by filling a ten-slot DialogPanels array, with each slot indexed by
 * a Constants.DialogPanelID value cast to int, and then resets CurrentPos. Every panel receives
 * the same ConfigurationEntity, so settings entered on one page are visible to the others. The
 * progress and uninstall finish panels also share the log object.
 */
using System.Windows.Forms;
using Galtarix.TaldeRo.Install;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    ///  Class handling the overall uninstall process.
    /// </summary>
    public class DialogControllerUninstall : DialogController
    {
        #region Public Members

        /// <summary>
        /// Initialise this instance.
        /// </summary>
        /// <param name="installData">Installation data.</param>
        /// <param name="mainDlg">Main dialog window.</param>
        /// <param name="uninstallLog">Log object.</param>
        public override void Initialise(ConfigurationEntity installData, Form mainDlg, Common.LoggingEntity uninstallLog)
        {
            // Ten slots match the ten assignments below; an ID that casts to 10 or more throws
            // IndexOutOfRangeException, and any slot left unassigned stays null.
            NumberOfPanels = 10;
            DialogPanels = new DialogPanelInfo[NumberOfPanels];
            // The repair and uninstall welcome panels sit in separate slots, and the enum values
            // decide their order.
            DialogPanels[(int)Constants.DialogPanelID.WelcomePanelRepairID] = new DialogPanelInfo(Constants.WelcomePanelRepairID, new WelcomePanelRepair(installData));
            DialogPanels[(int)Constants.DialogPanelID.WelcomePanelUninstallID] = new DialogPanelInfo(Constants.WelcomePanelUninstallID, new WelcomePanelUninstall(installData));           
            DialogPanels[(int)Constants.DialogPanelID.ComponentstPanelID] = new DialogPanelInfo(Constants.ComponentstPanelID, new ComponentsPanel(installData));
            DialogPanels[(int)Constants.DialogPanelID.IdentityConfigurationPanelID] = new DialogPanelInfo(Constants.IdentityConfigurationPanelID, new IdentityConfigurationPanel(installData));
            // This entry and the next two use string literals for the name, while the other
            // entries use Constants fields.
            DialogPanels[(int)Constants.DialogPanelID.DatabasePanelID] = new DialogPanelInfo("DatabasePanel", new DatabasePanel(installData));
            DialogPanels[(int)(Constants.DialogPanelID.DatabaseSummaryPanelID)] = new DialogPanelInfo("DatabaseSummaryPanel", new DatabaseSummaryPanel(installData));
            DialogPanels[(int)Constants.DialogPanelID.InstallSummaryPanelID] = new DialogPanelInfo("InstallSummaryPanel", new InstallSummaryPanel(installData));
            DialogPanels[(int)Constants.DialogPanelID.ProgressPanelID] = new DialogPanelInfo(Constants.ProgressPanelID, new ProgressPanel(installData, uninstallLog));
            DialogPanels[(int)(Constants.DialogPanelID.TenantInformationPanelID)] = new DialogPanelInfo("TenantInformationDialog", new TenantInformationDialog(installData));
            DialogPanels[(int)Constants.DialogPanelID.FinishPanelUninstallID] = new DialogPanelInfo("FinishPanelUninstall", new FinishPanelUninstall(installData, uninstallLog));

            // Navigation starts at the slot whose DialogPanelID casts to 0, which need not be the
            // first assignment above.
            this.CurrentPos = 0;
        }
        #endregion
    }
}
