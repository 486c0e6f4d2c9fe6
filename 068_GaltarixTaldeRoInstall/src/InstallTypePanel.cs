/*
 * Offers five install types in a drop-down list, preselects the type already in the configuration
 * and writes the chosen type back when the wizard moves on. The list is filled from a fixed array,
 * so the order shown is the array's order. OnNext only copies the selection and always lets the
 * wizard go on.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// What the install puts on this machine: web and application server, one of them, the
    /// databases only or the real-time transformation server.
    /// </summary>
    public class InstallTypePanel : WizardPagePanel
    {
        /// <summary>
        /// Index 0 of this array, Both, is the fallback when the stored type is not among these
        /// entries.
        /// </summary>
        private static readonly AgilityConstants.InstallType[] Types =
        {
            AgilityConstants.InstallType.Both,
            AgilityConstants.InstallType.WebServer,
            AgilityConstants.InstallType.ApplicationServer,
            AgilityConstants.InstallType.DatabaseOnly,
            AgilityConstants.InstallType.RTTS
        };

        private readonly ComboBox installTypeComboBox;

        public InstallTypePanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("INSTALL_TYPE_TEXT"))
        {
            this.installTypeComboBox = new ComboBox { Location = new Point(40, 100), Width = 400, DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true };
            // The list shows each type by the text 069 gives it.
            this.installTypeComboBox.Format += (sender, e) => e.Value = DalsaTix.Core.Model.Enumerations.Enums.GetEnumDescription((AgilityConstants.InstallType)e.ListItem);
            foreach (AgilityConstants.InstallType type in Types)
            {
                this.installTypeComboBox.Items.Add(type);
            }

            this.installTypeComboBox.SelectedItem = installData.InstallType;
            // Setting SelectedItem to a value that is not in the list leaves SelectedIndex at -1.
            // This catches a stored type that is missing from Types.
            if (this.installTypeComboBox.SelectedIndex < 0)
            {
                this.installTypeComboBox.SelectedIndex = 0;
            }

            this.ContentPanel.Controls.Add(this.installTypeComboBox);
        }

        public override string OnNext()
        {
            // DropDownList style limits the user to listed items, and the constructor leaves one
            // of them selected, so SelectedItem holds an InstallType here.
            this.InstallData.InstallType = (AgilityConstants.InstallType)this.installTypeComboBox.SelectedItem;
            return Constants.MoveToNextPanel;
        }
    }
}
