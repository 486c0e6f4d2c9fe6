/*
 * Lets the user repair or remove the installed product and routes the wizard by that choice.
 * Repair sets both the action and the install type to Repair and goes to the components page.
 * Removal sets only the action to Uninstall and goes to the uninstall confirmation page.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// First page when the product is installed: repair it or remove it.
    /// </summary>
    public class WelcomePanelRepair : WizardPagePanel
    {
        private readonly RadioButton repairRadioButton;
        private readonly RadioButton uninstallRadioButton;

        public WelcomePanelRepair(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("REPAIR_TXT"))
        {
            // Repair starts checked, so Next without a choice repairs. Both buttons are in the
            // same content panel, so WinForms lets only one be checked.
            this.repairRadioButton = new RadioButton { Location = new Point(40, 100), Width = 400, Text = Text("REPAIR_OPTION"), Checked = true };
            this.uninstallRadioButton = new RadioButton { Location = new Point(40, 130), Width = 400, Text = Text("UNINSTALL_OPTION") };
            this.ContentPanel.Controls.AddRange(new Control[] { this.repairRadioButton, this.uninstallRadioButton });
        }

        public override string OnNext()
        {
            if (this.repairRadioButton.Checked)
            {
                this.InstallData.InstallAction = AgilityConstants.InstallAction.Repair;
                this.InstallData.InstallType = AgilityConstants.InstallType.Repair;
                return Constants.ComponentstPanelID;
            }

            // The install type is left as it was, since only the action changes for removal.
            this.InstallData.InstallAction = AgilityConstants.InstallAction.Uninstall;
            return Constants.WelcomePanelUninstallID;
        }

        /// <summary>
        /// Null keeps this first page in place when Back is pressed.
        /// </summary>
        public override string OnBack()
        {
            return null;
        }
    }
}
