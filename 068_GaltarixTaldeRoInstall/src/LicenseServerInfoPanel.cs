/*
 * Edits the licence server's name, port and SSL flag, prefilled from the configuration. On Next it
 * validates the name and port before writing all three back and logging the name and port. Nothing
 * is written when validation fails, so a refused page leaves the earlier values in the
 * configuration.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.Common.DataModel;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The licence server the product uses: its name, port and whether it is reached over SSL.
    /// </summary>
    public class LicenseServerInfoPanel : WizardPagePanel
    {
        private readonly LoggingEntity installLog;
        private readonly TextBox serverNameTextBox;
        private readonly TextBox portTextBox;
        private readonly CheckBox sslCheckBox;

        public LicenseServerInfoPanel(ConfigurationEntity installData, LoggingEntity installLog)
            : base(installData, Text("TALDERO_CAPTION"), Text("LICENSE_SERVER_TEXT"))
        {
            this.installLog = installLog;
            ProductLicenseServerEntity server = installData.LicenseServer;
            this.serverNameTextBox = this.AddTextField(0, "License server", server.LicenseServerName, false);
            // The port is formatted with the invariant culture, so it parses back under the same
            // culture in OnNext.
            this.portTextBox = this.AddTextField(1, "Port", server.PortNumber.ToString(CultureInfo.InvariantCulture), false);
            this.sslCheckBox = new CheckBox { Location = new Point(180, 156), Width = 260, Text = "SSL", Checked = server.EnableSSL };
            this.ContentPanel.Controls.Add(this.sslCheckBox);
        }

        public override string OnNext()
        {
            int port;
            // NumberStyles.None accepts digits only, so " 443", "+443" and "1,000" all fail, and a
            // number too large for int also fails TryParse. Rejecting 0 and anything above 65535
            // leaves 1 to 65535 as the accepted range.
            if (this.serverNameTextBox.Text.Trim().Length == 0 || !int.TryParse(this.portTextBox.Text, NumberStyles.None, CultureInfo.InvariantCulture, out port) || port == 0 || port > 65535)
            {
                return this.Refuse("LICENSE_SERVER_INVALID");
            }

            ProductLicenseServerEntity server = this.InstallData.LicenseServer;
            server.LicenseServerName = this.serverNameTextBox.Text.Trim();
            server.PortNumber = port;
            server.EnableSSL = this.sslCheckBox.Checked;
            this.installLog.Messages.Add(string.Format(CultureInfo.InvariantCulture, "License server: {0}:{1}", server.LicenseServerName, port));
            return Constants.MoveToNextPanel;
        }
    }
}
