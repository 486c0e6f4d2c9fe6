/*
 * Edits the install data's mail settings. The constructor fills five text fields and an SSL box
 * from EmailConfig, and OnNext checks the host and port before copying every field back, so a
 * refused page writes nothing.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The mail server the tenant management site sends its mail through.
    /// </summary>
    public class EmailConfigPanel : WizardPagePanel
    {
        private readonly TextBox hostTextBox;
        private readonly TextBox portTextBox;
        private readonly TextBox userNameTextBox;
        private readonly TextBox passwordTextBox;
        private readonly TextBox fromAddressTextBox;
        private readonly CheckBox sslCheckBox;

        public EmailConfigPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("EMAIL_CONFIG_TEXT"))
        {
            EmailConfigEntity email = installData.EmailConfig;
            this.hostTextBox = this.AddTextField(0, "Mail server", email.HostName, false);
            this.portTextBox = this.AddTextField(1, "Port", email.PortNumber, false);
            this.userNameTextBox = this.AddTextField(2, "User name", email.UserName, false);
            this.passwordTextBox = this.AddTextField(3, "Password", email.Password, true);
            this.fromAddressTextBox = this.AddTextField(4, "From address", email.FromAddress, false);
            // Compared with true, so any value other than true leaves the box unticked.
            this.sslCheckBox = new CheckBox { Location = new Point(180, 240), Width = 260, Text = "SSL", Checked = email.EnableSSL == true };
            this.ContentPanel.Controls.Add(this.sslCheckBox);
        }

        public override string OnNext()
        {
            int port;
            // NumberStyles.None accepts digits only, so ' 25' and '+25' fail to parse. A valid
            // port is 1 to 65535: '0' and '70000' parse but are refused, and a host of only spaces
            // is refused as well.
            if (this.hostTextBox.Text.Trim().Length == 0 || !int.TryParse(this.portTextBox.Text, NumberStyles.None, CultureInfo.InvariantCulture, out port) || port == 0 || port > 65535)
            {
                return this.Refuse("EMAIL_SERVER_INVALID");
            }

            EmailConfigEntity email = this.InstallData.EmailConfig;
            email.HostName = this.hostTextBox.Text.Trim();
            // Saved back as plain invariant digits, so '0025' is stored as '25'.
            email.PortNumber = port.ToString(CultureInfo.InvariantCulture);
            email.UserName = this.userNameTextBox.Text.Trim();
            // Unlike the other fields, the password is stored untrimmed, exactly as typed.
            email.Password = this.passwordTextBox.Text;
            email.FromAddress = this.fromAddressTextBox.Text.Trim();
            email.EnableSSL = this.sslCheckBox.Checked;
            return Constants.MoveToNextPanel;
        }
    }
}
