/*
 * Shows License.rtf from the setup program's folder in a read-only rich text box with an
 * acceptance check box below it, and lets the wizard move on only once the box is ticked.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The licence agreement shipped beside the setup (License.rtf); the install goes on only
    /// once it is accepted.
    /// </summary>
    public class LicenseAgreementPanel : WizardPagePanel
    {
        private readonly CheckBox acceptCheckBox;

        public LicenseAgreementPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("LICENSE_AGREEMENT_TEXT"))
        {
            RichTextBox agreementTextBox = new RichTextBox { Location = new Point(20, 95), Size = new Size(460, 180), ReadOnly = true };
            string agreementPath = Path.Combine(Application.StartupPath, "License.rtf");
            // If the file is absent, the box stays empty and nothing fails. The user can still
            // tick acceptance.
            if (File.Exists(agreementPath))
            {
                agreementTextBox.LoadFile(agreementPath);
            }

            this.acceptCheckBox = new CheckBox { Location = new Point(20, 285), Width = 460, Text = Text("LICENSE_ACCEPT") };
            this.ContentPanel.Controls.AddRange(new Control[] { agreementTextBox, this.acceptCheckBox });
        }

        public override string OnNext()
        {
            // An unticked box returns Refuse's result for LICENSE_NOT_ACCEPTED in place of
            // MoveToNextPanel.
            return this.acceptCheckBox.Checked ? Constants.MoveToNextPanel : this.Refuse("LICENSE_NOT_ACCEPTED");
        }
    }
}
