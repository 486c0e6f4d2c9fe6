using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// A wizard page laid out in code: a heading, an explanation and the page's own controls,
    /// on the install data of the run. Pages move on by returning Constants.MoveToNextPanel,
    /// Constants.MoveBackAPanel or the name of the page to show; null keeps the page.
    /// </summary>
    public abstract class WizardPagePanel : Form, IDialogComponent
    {
        protected WizardPagePanel(ConfigurationEntity installData, string heading, string explanation)
        {
            this.InstallData = installData;
            this.ContentPanel = new Panel { Name = "contentPanel", Dock = DockStyle.Fill };
            this.ContentPanel.Controls.Add(new Label { AutoSize = false, Location = new Point(20, 10), Size = new Size(460, 24), Font = new Font(Control.DefaultFont, FontStyle.Bold), Text = heading });
            this.ContentPanel.Controls.Add(new Label { AutoSize = false, Location = new Point(20, 40), Size = new Size(460, 48), Text = explanation });
            this.Controls.Add(this.ContentPanel);
        }

        public ConfigurationEntity InstallData { get; set; }

        protected Panel ContentPanel { get; private set; }

        public Panel GetPanel()
        {
            return this.ContentPanel;
        }

        public virtual string OnNext()
        {
            return Constants.MoveToNextPanel;
        }

        public virtual string OnBack()
        {
            return Constants.MoveBackAPanel;
        }

        public virtual string OnCancel()
        {
            return null;
        }

        /// <summary>
        /// Shows a validation message of the install strings and keeps the page.
        /// </summary>
        protected string Refuse(string resourceKey)
        {
            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, resourceKey), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        /// <summary>
        /// A captioned text box on the given row of the page.
        /// </summary>
        protected TextBox AddTextField(int row, string caption, string value, bool isPassword)
        {
            int top = 100 + (row * 28);
            TextBox textBox = new TextBox { Location = new Point(180, top), Width = 260, Text = value, UseSystemPasswordChar = isPassword };
            this.ContentPanel.Controls.Add(new Label { Location = new Point(40, top + 3), Width = 140, Text = caption });
            this.ContentPanel.Controls.Add(textBox);
            return textBox;
        }

        protected static string Text(string resourceKey)
        {
            return ResourceHelper.GetText(Constants.ResourceFileName, resourceKey);
        }
    }
}
