/*
 * Implements IIntegrationProxy for an Azure storage integration site, where only site validation
 * and credential resolution do real work. IsValidSite first calls
 * UpdateIntegrationSettingsForStorageType. That method reads StorageAccountAuthorization to choose
 * shared key or account SAS token. When the direct credential setting is empty but its secret
 * reference is set, it fills the credential from external secure storage through
 * GetCredentialsFromExternalStorage. The site's settings are changed in place, and the same site
 * object is then passed to BlobStorageHelper to check the account. The event, CRM and repository
 * members either do nothing, return null or throw NotSupportedException.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Azure.Common.Storage;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Integration.Model.Interfaces;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Integration.AzureStorage
{
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
    public class AzureStorageIntegrationProxy : IIntegrationProxy
    {
        public AzureStorageIntegrationProxy()
        {
        }

        /// <summary>
        /// A null site is rejected before the try block, so that failure propagates. After that,
        /// any exception from credential lookup or account validation goes to
        /// ExceptionHandler.ProcessException and the method returns false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception not needed")]
        public bool IsValidSite(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            bool result = false;
            try
            {
                // An empty settings list skips validation entirely and leaves the result false.
                if (site.IntegrationSiteSettings.Count > 0)
                {
                    // Credentials are resolved first so that the helper is constructed from a site
                    // whose credential settings may already have been filled from secure storage.
                    UpdateIntegrationSettingsForStorageType(site);
                    var storageUtils = new BlobStorageHelper(site, string.Empty);
                    result = storageUtils.ValidateStorageAccount();

                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// These event, category and metadata members do nothing or return null, so callers receive
        /// null rather than an empty collection.
        /// </summary>
        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
        }

        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            return null;
        }

        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            return null;
        }

        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
        }

        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower", Justification = "Done as part of porting")]
        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            return null;
        }

        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "integrationsite", Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            return null;
        }

        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            return null;
        }

        /// <summary>
        /// From here the members throw NotSupportedException instead of returning null, so callers
        /// must not rely on them for this proxy type.
        /// </summary>
        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            throw new NotSupportedException();
        }

        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            throw new NotSupportedException();
        }

        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            throw new NotSupportedException();
        }

        public string ExecuteCrmAction(CrmAction action)
        {
            throw new NotSupportedException();
        }

        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Changes the site's settings in place and may be called on its own, not only through
        /// IsValidSite. It expects a setting named StorageAccountAuthorization. That name is
        /// matched ignoring case, while the later lookups use exact, case-sensitive names.
        /// </summary>
        public void UpdateIntegrationSettingsForStorageType(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            
            // The setting value is parsed as an Int16 with the invariant culture and cast to the
            // enum. For example, "1" becomes the member whose value is 1, and a non-numeric value
            // throws FormatException.
            AzureStorageConnectionType accessKeysType = (AzureStorageConnectionType)Convert.ToInt16(site.IntegrationSiteSettings.Find(item => item.Name.Equals("StorageAccountAuthorization", StringComparison.OrdinalIgnoreCase)).Value, CultureInfo.InvariantCulture); //to get either sharedKey or SASToken option
            String sasTokenValue = string.Empty;

            // Connection types other than SharedKey and AccountSASToken leave every setting
            // unchanged.
            if (accessKeysType == AzureStorageConnectionType.SharedKey)
            {
                var siteSetting = site.IntegrationSiteSettings.Find(x => x.Name == "StorageAccountAccessKeySecret");
                var setting = site.IntegrationSiteSettings.Find(x => x.Name == "StorageAccountAccessKey");
                // The key is filled only when a non-empty secret reference exists and the key
                // itself is empty, so a key entered directly is never overwritten. The secret
                // setting may be absent, but StorageAccountAccessKey is read without a null check
                // and must exist.
                if (siteSetting != null && !string.IsNullOrEmpty(siteSetting.Value) && string.IsNullOrEmpty(setting.Value))
                {
                    //retrieves the credentials from the external storage.
                    sasTokenValue = GetCredentialsFromExternalStorage(siteSetting);
                    // The lookup passes the secret reference setting found by name.
                    site.IntegrationSiteSettings.Find(x => x.Name == "StorageAccountAccessKey").Value = sasTokenValue;
                }
            }
            else if (accessKeysType == AzureStorageConnectionType.AccountSASToken)
            {
                // The SAS branch follows the same rule with the SAS URL pair of settings.
                var siteSetting = site.IntegrationSiteSettings.Find(x => x.Name == "BlobServiceSASUrlSecret");
                var setting = site.IntegrationSiteSettings.Find(x => x.Name == "BlobServiceSASUrl");
                // BlobServiceSASUrl receives the resolved value only while it is empty, and it
                // must be present because its value is read unchecked.
                if (siteSetting != null && !string.IsNullOrEmpty(siteSetting.Value) && string.IsNullOrEmpty(setting.Value))
                {
                    //retrieves the credentials from the external storage.
                    sasTokenValue = GetCredentialsFromExternalStorage(siteSetting);
                    // The lookup passes the SAS URL secret reference setting found by name.
                    site.IntegrationSiteSettings.Find(x => x.Name == "BlobServiceSASUrl").Value = sasTokenValue;
                }
            }
        }

        /// <summary>
        /// Gets the credentials from external storage.
        /// </summary>
        /// <param name="siteSetting">The site setting.</param>
        String GetCredentialsFromExternalStorage(IntegrationSiteSetting siteSetting)
        {
            // The setting's Value is used as the lookup key into external storage.
            ArgumentValidator.ValidateForNotNull("siteSetting", siteSetting);

            RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
            // The string returned by the helper becomes the credential stored back into the site
            // settings by the caller.
            return secureStorageHelper.GetSingleValueFromExternalStorage(siteSetting.Value);
        }
    }
}
