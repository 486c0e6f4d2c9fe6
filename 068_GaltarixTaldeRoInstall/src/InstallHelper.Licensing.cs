using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.Common.DataModel;
using Galtarix.TaldeRo.Install.Managers;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The licence step of an install, which goes through the product licence manager.
    /// </summary>
    public partial class InstallHelper
    {
        /// <summary>
        /// In a silent install, activates the licence of the serial number and product code given
        /// in the silent install file on the licence server of the install.
        /// </summary>
        public void ActivateLicenseInSilientMode(LoggingEntity installLog)
        {
            ProductLicenseServerEntity licenseServer = this.installData.LicenseServer;
            if (this.installData.InstallMode == AgilityConstants.InstallMode.Normal || this.installData.SkipLicenseActivation || licenseServer == null || licenseServer.SkipLicense
                || string.IsNullOrEmpty(licenseServer.SerialNumber) || string.IsNullOrEmpty(licenseServer.ProductCode))
            {
                return;
            }

            this.RunStep(installLog, "LICENSE_ACTIVATION_SUCCESS", "LICENSE_ACTIVATION_FAIL", () =>
            {
                new ProductLicenseManager(this.installData).ActivateLicenseAutomatically(licenseServer.ProductCode, licenseServer.SerialNumber, licenseServer.MachineId, licenseServer.ServerVersion);
                return true;
            });
        }
    }
}
