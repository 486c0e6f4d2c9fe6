/*
 * A wizard page that asks for the install folder and stores it in the install data. The folder can
 * be typed or picked in a folder dialog. On Next, the page checks the text and either refuses it
 * or saves it with a trailing backslash.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The folder the product is installed in.
    /// </summary>
    public class InstallPathPanel : WizardPagePanel
    {
        private readonly TextBox pathTextBox;

        public InstallPathPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("INSTALL_PATH_TEXT"))
        {
            // Starts with the folder the install data held when the page was built.
            this.pathTextBox = new TextBox { Location = new Point(40, 100), Width = 320, Text = installData.InstallDirectory };
            Button browseButton = new Button { Location = new Point(370, 98), Width = 80, Text = "Browse..." };
            browseButton.Click += (sender, e) =>
            {
                // The dialog opens at whatever folder is typed at that moment.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = this.pathTextBox.Text })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        this.pathTextBox.Text = dialog.SelectedPath;
                    }
                }
            };
            this.ContentPanel.Controls.AddRange(new Control[] { this.pathTextBox, browseButton });
        }

        public override string OnNext()
        {
            string path = this.pathTextBox.Text.Trim();
            // A relative path such as "App\Bin" is refused. The folder is not checked for
            // existence.
            if (path.Length == 0 || !Path.IsPathRooted(path))
            {
                return this.Refuse("INSTALL_PATH_INVALID");
            }

            // "C:\App" is stored as "C:\App\", so the stored folder always ends in a backslash.
            this.InstallData.InstallDirectory = path.EndsWith("\\") ? path : path + "\\";
            return Constants.MoveToNextPanel;
        }
    }
}
