/*
 * A wizard page that asks for the application server name, prefilled from the install data, and
 * stores the trimmed name only when it is not blank.
 */
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// For the client tools: the application server they connect to.
    /// </summary>
    public class ClientSelectSeverPathPanel : WizardPagePanel
    {
        private readonly System.Windows.Forms.TextBox serverTextBox;

        public ClientSelectSeverPathPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("CLIENT_SERVER_PATH_TEXT"))
        {
            // Row 0, prefilled with the server name already in the install data.
            this.serverTextBox = this.AddTextField(0, "Application server", installData.ApplicationServerName, false);
        }

        public override string OnNext()
        {
            // A value of only whitespace counts as empty and is refused; otherwise "  srv01 " is
            // stored as "srv01".
            if (this.serverTextBox.Text.Trim().Length == 0)
            {
                return this.Refuse("CLIENT_SERVER_PATH_EMPTY");
            }

            this.InstallData.ApplicationServerName = this.serverTextBox.Text.Trim();
            return Constants.MoveToNextPanel;
        }
    }
}
