using System;
using System.Globalization;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.SelfService
{
    /// <summary>
    /// A common utility for self service methods.
    /// </summary>
    public static class SelfServiceUtility
    {
        /// <summary>
        /// Checks if all the self service configuration are done and the product license is available, then associates product license with tenant
        /// </summary>
        /// <param name="tenant">Tenant object</param>
        public static SelfServiceLicense HandleSelfServiceMode(Tenant tenant, string sessionId)
        {
            // Validates the email before reading settings, so blacklisted or already registered
            // addresses are rejected even when self-service configuration is incomplete.
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            // This instance is never returned; the result comes from
            // AssociateAvailableLicenseToTenant.
            SelfServiceLicense selectedLicense = new SelfServiceLicense();
            ValidateEmailAddress(tenant);

            TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
            MultiTenancySystemSettings multiTenancySystemSettings = tenantConfigurationReader.GetSystemSettings();
            if (multiTenancySystemSettings.SelfServiceSettings != null)
            {
                // The configured ids are copied onto the tenant before the completeness check. If
                // the check then throws, the tenant may still hold partial values.
                tenant.DataCenter.Identity.Id = multiTenancySystemSettings.SelfServiceSettings.DataCenterId;
                tenant.TenantDBServerIdentity.Id = multiTenancySystemSettings.SelfServiceSettings.DBServerId;
                tenant.StorageAccount.Identity.Id = multiTenancySystemSettings.SelfServiceSettings.StorageAccountId;
            }
            // If any of configurations are pending then we should not be able to create any tenant
            if (multiTenancySystemSettings.SelfServiceSettings == null
                || string.IsNullOrEmpty(multiTenancySystemSettings.SelfServiceSettings.DataCenterId)
                || string.IsNullOrEmpty(multiTenancySystemSettings.SelfServiceSettings.DBServerId)
                || string.IsNullOrEmpty(multiTenancySystemSettings.SelfServiceSettings.StorageAccountId))
            {
                // The specific cause is processed and logged, while the caller receives the
                // generic PostSaveOperationFailed error.
                UserException ex = ExceptionHandler.CreateUserException(ErrorCode.SystemSettingIncomplete);
                ExceptionHandler.ProcessException(true, ex);
                throw ExceptionHandler.CreateUserException(ErrorCode.PostSaveOperationFailed);
            }

            return AssociateAvailableLicenseToTenant(tenant);
        }

        /// <summary>
        /// Updates product license as used
        /// </summary>
        /// <param name="selfServiceLicense">Self service license</param>
        public static void UseSelfServiceLicense(SelfServiceLicense selfServiceLicense)
        {
            ArgumentValidator.ValidateForNotNull("selfServiceLicense", selfServiceLicense);
            TenantConfigurationWriter tenantConfiguratioWriter = new TenantConfigurationWriter();
            // The license is only marked as used here, not when it is associated, so this must run
            // after the tenant is saved.
            tenantConfiguratioWriter.UpdateSelfServiceLicense(selfServiceLicense.ProductCode, selfServiceLicense.SerialNumber, selfServiceLicense);

        }

        /// <summary>
        /// Sends information about newly registered tenant to sales email
        /// </summary>
        /// <param name="tenant">Tenant</param>
        public static void SendTenantInfoToSalesEmail(Tenant tenant)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
            MultiTenancySystemSettings multiTenancySystemSettings = tenantConfigurationReader.GetSystemSettings();
            // Without self-service settings or a sales address, no email is sent and nothing is
            // reported.
            if ((multiTenancySystemSettings.SelfServiceSettings != null) && !string.IsNullOrEmpty(multiTenancySystemSettings.SelfServiceSettings.SalesEmailAddress))
            {
                SendEmailtoSales(multiTenancySystemSettings.SelfServiceSettings.SalesEmailAddress, tenant);
            }
        }

        /// <summary>
        /// Prepare email to send tenant information to sales email.
        /// </summary>
        /// <param name="salesEmail">Email address where information should be sent to.</param>
        /// <param name="tenant">Information about the registered tenant.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No need of throw the exception in this case.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Disposed by caller")]
        private static void SendEmailtoSales(string salesEmail, Tenant tenant)
        {
            // Any failure, including a null TenantData, is logged at Information level and
            // swallowed, so tenant sign-up never fails because of this email.
            try
            {
                // Prepare email contents
                StringBuilder emailContent = new StringBuilder();

                // Each user-supplied value goes through EncodeField before it is placed in the
                // HTML body; the constant fragments are inserted as they are.
                AlternateView view = AlternateView.CreateAlternateViewFromString(string.Format(CultureInfo.InvariantCulture, "{0}\n{1}\n{2}\n{3}{4}{5}\n{6}{7}\n{8}{9}\n"
                    , SelfServiceConstants.DearTeamText
                    , SelfServiceConstants.NewTenantRegisteredText
                    , SelfServiceConstants.DetailsText
                    , SelfServiceConstants.UserNameText + EncodeField(tenant.AdministratorUserID) + SelfServiceConstants.BreakTag
                    , SelfServiceConstants.WorkEmailText + EncodeField(tenant.TenantData.EmailAddress) + SelfServiceConstants.BreakTag
                    , SelfServiceConstants.CompanyNameText + EncodeField(tenant.TenantData.CompanyName) + SelfServiceConstants.BreakTag
                    , SelfServiceConstants.NumberOfEmployeesText + EncodeField(tenant.TenantData.NumberOfEmployees) + SelfServiceConstants.BreakTag
                    , SelfServiceConstants.CountryText + EncodeField(tenant.TenantData.Country) + SelfServiceConstants.BreakTag
                    , SelfServiceConstants.RegardsText
                    , SelfServiceConstants.TungstenTaldeRoText
                    ), null, "text/html");
                TenantHelper.SendEmail(salesEmail, tenant.Identity.Code + " " + SelfServiceConstants.RegisteredFromText, view);
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage(SelfServiceConstants.ErrorWhileSendingEmailText + ex.Message, LogCategory.Information);
            }
        }

        /// <summary>
        /// Decodes a sign-up value and encodes it as HTML text for the email body.
        /// </summary>
        /// <param name="value">Value entered during sign-up.</param>
        /// <returns>HTML encoded text.</returns>
        private static string EncodeField(object value)
        {
            // Values arrive URL-encoded from sign-up, so they are decoded first and HTML-encoded
            // last. For example, "A%26B" becomes "A&B" and then "A&amp;B". A null value becomes an
            // empty string.
            return HttpUtility.HtmlEncode(HttpUtility.UrlDecode(Convert.ToString(value, CultureInfo.CurrentCulture)));
        }
		
        /// <summary>
        /// Validates email address.
        /// </summary>
        /// <param name="tenant">Tenant person signing up.</param>
        private static void ValidateEmailAddress(Tenant tenant)
        {
            TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

            // Checking email against blacklist
            if (tenantConfigurationReader.DoesEmailExistsInBlackList(tenant.TenantData.EmailAddress))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.EmailNotSupported);
            }

            // Checking email domain against registered tenant
            if (tenantConfigurationReader.DoesEmailRegisteredWithTenant(tenant.TenantData.EmailAddress))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.EmailRegisteredWithTenant);
            }
        }

        /// <summary>
        /// Associates available product license with tenant
        /// </summary>
        /// <param name="tenant">Tenant</param>
        /// <returns>SelfServiceLicense</returns>
        private static SelfServiceLicense AssociateAvailableLicenseToTenant(Tenant tenant)
        {
            TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

            // Getting available self service license
            SelfServiceLicense selectedLicense = null;
            // Reading the license does not reserve it; UseSelfServiceLicense marks it as used
            // later.
            selectedLicense = tenantConfigurationReader.GetAvailableSelfServiceLicense();

            if (selectedLicense != null)
            {
                tenant.ProductLicenses.LicenseDetails = new ProductLicenseSettings();
                tenant.ProductLicenses.LicenseDetails.SerialNumber = selectedLicense.SerialNumber;
                tenant.ProductLicenses.LicenseDetails.ProductCode = selectedLicense.ProductCode;
                // The tenant's license settings are replaced with a new object holding only the
                // serial, product code and automatic activation.
                tenant.ProductLicenses.LicenseDetails.AutomaticActivation = true;
                // Links the license back to the tenant code so the later update can record which
                // tenant took it.
                selectedLicense.TenantCode = tenant.Identity.Code;
            }
            else
            {
                // As with incomplete settings, the real reason is logged and the caller sees
                // PostSaveOperationFailed.
                UserException ex = ExceptionHandler.CreateUserException(ErrorCode.NoLicenseAvailable);
                ExceptionHandler.ProcessException(true, ex);
                throw ExceptionHandler.CreateUserException(ErrorCode.PostSaveOperationFailed);
            }

            return selectedLicense;
        }
    }
}
