/*
 * Asks for the web server name and whether it uses HTTPS, prefilled from the install data, and
 * writes both back to that data only when Next passes the empty-name check.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The web server the install's sites are reached at, and whether over HTTPS.
    /// </summary>
    public class WebServerDialog : WizardPagePanel
    {
        private readonly TextBox webServerTextBox;
        private readonly CheckBox sslCheckBox;

        public WebServerDialog(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("WEB_SERVER_TEXT"))
        {
            this.webServerTextBox = this.AddTextField(0, "Web server", installData.WebServerName, false);
            // The check box sits at y 128, which is row 1 of AddTextField (100 + 1 × 28), so it
            // lines up just under the row-0 server field.
            this.sslCheckBox = new CheckBox { Location = new Point(180, 128), Width = 260, Text = "HTTPS", Checked = installData.SslEnabled };
            this.ContentPanel.Controls.Add(this.sslCheckBox);
        }

        public override string OnNext()
        {
            // A name of only spaces counts as empty; Refuse shows the message and returns null,
            // which keeps this page.
            if (this.webServerTextBox.Text.Trim().Length == 0)
            {
                return this.Refuse("WEB_SERVER_EMPTY");
            }

            this.InstallData.WebServerName = this.webServerTextBox.Text.Trim();
            this.InstallData.SslEnabled = this.sslCheckBox.Checked;
            return Constants.MoveToNextPanel;
        }
    }
}
