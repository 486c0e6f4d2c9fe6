/*
 * Turns a license key into a short readable summary: the key is read through ProductLicenseHelper
 * with expiry validation requested, and the resulting settings are formatted into two lines, user
 * count then validity period, each prefixed by a label from Strings.
 */
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Licensing;
using System;
using System.Text;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.DataModel;

namespace Galtarix.TaldeRo.Install
{
    public class LicenseManager
    {
        private ConfigurationEntity installData;

        public LicenseManager(ConfigurationEntity installData)
        {
            this.installData = installData;
        }

        public string GetProductLicenseSettings(string licenseKey)
        {
            try
            {
                ProductLicenseHelper productLicenseSettings = new ProductLicenseHelper();
                LicenseValidationOptions licenseValidationOptions = new LicenseValidationOptions();
                // Only expiry is requested for validation; resource checks are switched off for
                // this lookup.
                licenseValidationOptions.ValidateExpiry = true;
                licenseValidationOptions.ValidateResources = false;

                ProductLicenseSettings settings = productLicenseSettings.GetLicenseSettings(licenseKey, licenseValidationOptions);

                return GetDetailedLicenseInfo(settings);
            }
            catch (Exception ex)
            {

                // Any failure surfaces as a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
        }

        private string GetDetailedLicenseInfo(ProductLicenseSettings productLicenseSettings)
        {
            StringBuilder detailedLicenseInfo = new StringBuilder();
            detailedLicenseInfo.AppendLine(Strings.NO_OF_USERS + this.GetNumberofUsers(productLicenseSettings.NumberOfUsers.ToString()));
            detailedLicenseInfo.AppendLine(Strings.VALIDITY_PERIOD + this.GetValidity(productLicenseSettings.ValidityPeriodInMonths.ToString(), productLicenseSettings.StartDate));
            return detailedLicenseInfo.ToString();
        }
        private string GetNumberofUsers(string numberOfUsers)
        {
            // A count of -1 means unlimited users; any other value, such as 25, is shown as the
            // number itself.
            if (String.Compare(numberOfUsers, "-1", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Strings.UNLIMITED_USERS;
            }
            return numberOfUsers;
        }

        private string GetValidity(string numberOfMonths, DateTime? dateTime)
        {
            // A missing start date is read as never expiring; otherwise only the month count, such
            // as 12, is shown, not the date.
            if (dateTime == null)
            {
                return Strings.NEVER_EXPIRES;
            }

            return numberOfMonths;
        }

    }
}
