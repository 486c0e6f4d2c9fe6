/*
 * Collects the serial number and product code for licence activation, prefilled from the
 * configuration's licence server entry. On Next it stores both values trimmed and logs the serial
 * number. The values are written back even when activation is skipped, so a skipped activation can
 * store blanks.
 */
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.Common.DataModel;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The serial number and product code the install activates the licence with; both are
    /// required unless licence activation was skipped.
    /// </summary>
    public class LicenseActivationPanel : WizardPagePanel
    {
        private readonly LoggingEntity installLog;
        private readonly System.Windows.Forms.TextBox serialNumberTextBox;
        private readonly System.Windows.Forms.TextBox productCodeTextBox;

        public LicenseActivationPanel(ConfigurationEntity installData, LoggingEntity installLog)
            : base(installData, Text("TALDERO_CAPTION"), Text("LICENSE_ACTIVATION_TEXT"))
        {
            this.installLog = installLog;
            this.serialNumberTextBox = this.AddTextField(0, "Serial number", installData.LicenseServer.SerialNumber, false);
            this.productCodeTextBox = this.AddTextField(1, "Product code", installData.LicenseServer.ProductCode, false);
        }

        public override string OnNext()
        {
            ProductLicenseServerEntity server = this.InstallData.LicenseServer;
            // Whitespace-only input counts as empty: "  " trims to length 0 and is refused. The
            // whole check is bypassed when SkipLicenseActivation is set.
            if (!this.InstallData.SkipLicenseActivation && (this.serialNumberTextBox.Text.Trim().Length == 0 || this.productCodeTextBox.Text.Trim().Length == 0))
            {
                return this.Refuse("LICENSE_ACTIVATION_EMPTY");
            }

            server.SerialNumber = this.serialNumberTextBox.Text.Trim();
            server.ProductCode = this.productCodeTextBox.Text.Trim();
            // Only the serial number reaches the install log; the product code is not logged.
            this.installLog.Messages.Add("License activation: serial number " + server.SerialNumber);
            return Constants.MoveToNextPanel;
        }
    }
}
