/*
 * Collects the administrator's user name and a password typed twice, with both password boxes
 * prefilled from the stored password. The values are stored on Next only after both checks pass.
 */
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The administrator the install creates in the product, with the password typed twice.
    /// </summary>
    public class UserPasswordPanel : WizardPagePanel
    {
        private readonly TextBox userNameTextBox;
        private readonly TextBox passwordTextBox;
        private readonly TextBox confirmPasswordTextBox;

        public UserPasswordPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("USER_PASSWORD_TEXT"))
        {
            this.userNameTextBox = this.AddTextField(0, "User name", installData.UserName, false);
            this.passwordTextBox = this.AddTextField(1, "Password", installData.Password, true);
            this.confirmPasswordTextBox = this.AddTextField(2, "Confirm password", installData.Password, true);
        }

        public override string OnNext()
        {
            // The name is trimmed before its emptiness test but the password is not, so a password
            // made only of spaces is accepted.
            if (this.userNameTextBox.Text.Trim().Length == 0 || this.passwordTextBox.Text.Length == 0)
            {
                return this.Refuse("USER_PASSWORD_EMPTY");
            }

            // The comparison is exact and case-sensitive: "Secret" against "secret " is refused as
            // a mismatch.
            if (this.passwordTextBox.Text != this.confirmPasswordTextBox.Text)
            {
                return this.Refuse("PASSWORD_MISMATCH");
            }

            this.InstallData.UserName = this.userNameTextBox.Text.Trim();
            this.InstallData.Password = this.passwordTextBox.Text;
            return Constants.MoveToNextPanel;
        }
    }
}
