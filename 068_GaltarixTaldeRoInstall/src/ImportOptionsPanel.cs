/*
 * Offers one check box, preset from the install data's ImportWorkspacePackage flag, and writes its
 * state back to that flag on Next before moving on; no input is validated.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Whether the install imports the workspace package into the new system.
    /// </summary>
    public class ImportOptionsPanel : WizardPagePanel
    {
        private readonly CheckBox importCheckBox;

        public ImportOptionsPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("IMPORT_OPTIONS_TEXT"))
        {
            // The box is preset from the install data, so returning to this page shows the choice
            // already made.
            this.importCheckBox = new CheckBox { Location = new Point(40, 100), Width = 400, Text = Text("IMPORT_WORKSPACE_PACKAGE"), Checked = installData.ImportWorkspacePackage };
            this.ContentPanel.Controls.Add(this.importCheckBox);
        }

        public override string OnNext()
        {
            this.InstallData.ImportWorkspacePackage = this.importCheckBox.Checked;
            return Constants.MoveToNextPanel;
        }
    }
}
