/*
 * Lets the user pick the account the services run under and, on Next, copies the choice into the
 * install data's IdentityInformation. The radio buttons start from the stored flags, with the user
 * account checked when neither the system nor the network service flag is set. The name and
 * password boxes are enabled only while that button is checked. Validation applies to the user
 * account alone: a blank trimmed name is refused, and so is an empty password unless the name is a
 * managed service account.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The account the product's services and application pools run under: the local system
    /// account, the network service account or a given account with its password (none for a
    /// group or standalone managed service account).
    /// </summary>
    public class IdentityConfigurationPanel : WizardPagePanel
    {
        private readonly RadioButton systemAccountRadioButton;
        private readonly RadioButton networkServiceRadioButton;
        private readonly RadioButton userAccountRadioButton;
        private readonly TextBox userNameTextBox;
        private readonly TextBox passwordTextBox;

        public IdentityConfigurationPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("IDENTITY_CONFIG_TEXT"))
        {
            IdentityEntity identity = installData.IdentityInformation;
            this.systemAccountRadioButton = new RadioButton { Location = new Point(40, 100), Width = 400, Text = "Local System", Checked = identity.RunAsSystemAccount };
            this.networkServiceRadioButton = new RadioButton { Location = new Point(40, 126), Width = 400, Text = "Network Service", Checked = identity.RunAsNetworkServiceAccount };
            // This is checked when neither stored flag is set, so install data with both flags
            // false starts on the user account.
            this.userAccountRadioButton = new RadioButton { Location = new Point(40, 152), Width = 400, Text = "User account", Checked = !identity.RunAsSystemAccount && !identity.RunAsNetworkServiceAccount };
            this.userNameTextBox = new TextBox { Location = new Point(160, 180), Width = 280, Text = identity.UserName };
            this.passwordTextBox = new TextBox { Location = new Point(160, 208), Width = 280, Text = identity.Password, UseSystemPasswordChar = true };
            // Only this button's event is handled, because picking either other button unchecks
            // this one, which raises the same event.
            this.userAccountRadioButton.CheckedChanged += (sender, e) => this.UpdateAccountFields();
            this.ContentPanel.Controls.AddRange(new Control[]
            {
                this.systemAccountRadioButton, this.networkServiceRadioButton, this.userAccountRadioButton,
                new Label { Location = new Point(60, 183), Width = 100, Text = "User name" }, this.userNameTextBox,
                new Label { Location = new Point(60, 211), Width = 100, Text = "Password" }, this.passwordTextBox
            });
            // Called once here so the boxes start enabled or disabled to match the initial choice,
            // since the handler runs only on a later change.
            this.UpdateAccountFields();
        }

        public override string OnNext()
        {
            IdentityEntity identity = this.InstallData.IdentityInformation;
            if (this.userAccountRadioButton.Checked)
            {
                // The name is trimmed, so a name of spaces alone counts as empty; the password
                // below is checked untrimmed.
                string userName = this.userNameTextBox.Text.Trim();
                if (userName.Length == 0)
                {
                    return this.Refuse("IDENTITY_USER_EMPTY");
                }

                // An empty password passes only for a group or standalone managed service account,
                // which has no password to give.
                if (this.passwordTextBox.Text.Length == 0 && !AgilityCommon.IsAccountGMSA_SMSA(userName))
                {
                    return this.Refuse("IDENTITY_PASSWORD_EMPTY");
                }

                // Name and password are written only for the user account; picking a built-in
                // account leaves the earlier values stored.
                identity.UserName = userName;
                identity.Password = this.passwordTextBox.Text;
            }

            // Both flags are read from the buttons, so choosing the user account records both as
            // false.
            identity.RunAsSystemAccount = this.systemAccountRadioButton.Checked;
            identity.RunAsNetworkServiceAccount = this.networkServiceRadioButton.Checked;
            return Constants.MoveToNextPanel;
        }

        private void UpdateAccountFields()
        {
            this.userNameTextBox.Enabled = this.userAccountRadioButton.Checked;
            this.passwordTextBox.Enabled = this.userAccountRadioButton.Checked;
        }
    }
}
