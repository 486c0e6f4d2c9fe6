/*
 * Lets a multi-tenant install pick one of four fixed deployment modes and enter a deployment name.
 * Only the Additional mode requires the name. On Next, the mode and the trimmed name are both
 * stored, even when the name is not needed.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The deployment a multi-tenant install sets up: production, live, dev, or an additional
    /// deployment under its own name.
    /// </summary>
    public class MultiTenancyInstallModePanel : WizardPagePanel
    {
        private readonly ComboBox modeComboBox;
        private readonly TextBox deploymentNameTextBox;

        public MultiTenancyInstallModePanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("MULTITENANCY_MODE_TEXT"))
        {
            this.modeComboBox = new ComboBox { Location = new Point(180, 100), Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
            this.modeComboBox.Items.AddRange(new object[] { AgilityConstants.MultiTenancyInstallMode.Production, AgilityConstants.MultiTenancyInstallMode.Live, AgilityConstants.MultiTenancyInstallMode.Dev, AgilityConstants.MultiTenancyInstallMode.Additional });
            this.modeComboBox.SelectedItem = installData.MultiTenancyInstallMode;
            // A stored mode that is not among the four leaves SelectedIndex at -1, so Production,
            // the first item, is chosen.
            if (this.modeComboBox.SelectedIndex < 0)
            {
                this.modeComboBox.SelectedIndex = 0;
            }

            // The name field below is added at index 1, leaving index 0 to this hand-placed label
            // and list.
            this.ContentPanel.Controls.Add(new Label { Location = new Point(40, 103), Width = 140, Text = "Deployment" });
            this.ContentPanel.Controls.Add(this.modeComboBox);
            this.deploymentNameTextBox = this.AddTextField(1, "Deployment name", installData.AdditionalDeploymentName, false);
        }

        public override string OnNext()
        {
            AgilityConstants.MultiTenancyInstallMode mode = (AgilityConstants.MultiTenancyInstallMode)this.modeComboBox.SelectedItem;
            // Only Additional needs a name. For example, Dev with an empty box passes, while
            // Additional with "   " is refused because the text is trimmed first.
            if (mode == AgilityConstants.MultiTenancyInstallMode.Additional && this.deploymentNameTextBox.Text.Trim().Length == 0)
            {
                return this.Refuse("DEPLOYMENT_NAME_EMPTY");
            }

            this.InstallData.MultiTenancyInstallMode = mode;
            this.InstallData.AdditionalDeploymentName = this.deploymentNameTextBox.Text.Trim();
            return Constants.MoveToNextPanel;
        }
    }
}
