using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Server;
using DalsaTix.Common.ErrorHandling;


namespace DalsaTix.Core.Integration.Sharepoint
{
    public class SharepointProxy : DalsaTix.Integration.Model.Interfaces.IIntegrationProxy
    {
        public SharepointProxy() { }

        public IntegrationSite IntegrationSite { get; set; }

        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
            ArgumentValidator.ValidateForNotNull("MappedIntegrationEvent", mappedIntegrationEvent);
            try
            {
                ValidateAndUpdateIntegrationSiteSettings();
                SharePointHelper helper = new SharePointHelper();

                // The third argument false means register; RemoveEventHandler calls the same
                // helper method with true to unregister.
                helper.RegisterEvents(mappedIntegrationEvent, IntegrationSite, false);
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }

        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            IntegrationEventCategoryCollection eventCategoryCollection = new IntegrationEventCategoryCollection();

            try ///In case of exception,the excpetion has to be rethrown by wrapping the exception in user exception
            {
                // A null category means the caller is asking for the top level, so the four root
                // categories are returned.
                if (eventCategory == null)
                {
                    AddRootEventCategories(eventCategoryCollection);
                }
                else
                {
                    // Root and list categories are built from fixed, localized names with no
                    // server call; any other type falls through to the helper, which needs
                    // resolved credentials.
                    switch (eventCategory.Type)
                    {
                        case (short)EventType.SharePointLibrary:
                            AddLibrariesToEventCategories(eventCategoryCollection);
                            break;
                        case (short)EventType.SharePointCommunication:
                            AddCommunicationsToEventCategories(eventCategoryCollection);
                            break;
                        case (short)EventType.SharePointTrackling:
                            AddTrackingToEventCategories(eventCategoryCollection);
                            break;
                        case (short)EventType.SharePointList:
                            ///The collection contains static values and hence returned right away.
                            AddCustomListsToEventCategories(eventCategoryCollection);
                            break;
                        default:
                            IntegrationSite site = GetIntegrationSite(integrationSite);
                            eventCategoryCollection = new SharePointHelper().GetIntegrationEventCategories(site, eventCategory);
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Every failure, including argument problems inside the helper, is wrapped as a
                // user exception carrying the original message.
                throw ExceptionHandler.CreateUserException(ErrorCode.UNHANDLEDEXCEPTION, ex, ex.Message);
            }
            return eventCategoryCollection;
        }

        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            IntegrationEventCollection integrationEvents = new IntegrationEventCollection();
            bool isRepositoryAttribute = false;

            // A null category is reported as a user error rather than an argument exception, so
            // callers see the same error type as other event lookup failures.
            if (category == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SHAREPOINT_PROVIDER_GET_EVENTS_FAILURE, null);
            }

            // Only the four library kinds support the check-in and check-out events; every other
            // type, including unknown values, gets just the three basic item events.
            switch (category.Type)
            {
                case (short)EventType.SharePointLibraryDocuments:
                case (short)EventType.SharePointLibraryFolders:
                case (short)EventType.SharePointLibraryDiscussions:
                case (short)EventType.SharePointLibraryImages:
                    isRepositoryAttribute = true;
                    break;
            }

            // RuntimeName must match the event name the helper registers for, so both strings are
            // kept identical.
            IntegrationEvent integrationEvent = new IntegrationEvent();

            integrationEvent.Name = "ItemAdded";
            integrationEvent.Identity.RuntimeName = "ItemAdded";
            integrationEvents.Add(integrationEvent);

            integrationEvent = new IntegrationEvent();
            integrationEvent.Name = "ItemUpdated";
            integrationEvent.Identity.RuntimeName = "ItemUpdated";
            integrationEvents.Add(integrationEvent);

            integrationEvent = new IntegrationEvent();
            integrationEvent.Name = "ItemDeleted";
            integrationEvent.Identity.RuntimeName = "ItemDeleted";
            integrationEvents.Add(integrationEvent);
            
            // For example, a document library category yields six events and a calendar list
            // yields three.
            if (isRepositoryAttribute)
            {
                integrationEvent = new IntegrationEvent();
                integrationEvent.Name = "ItemCheckedIn";
                integrationEvent.Identity.RuntimeName = "ItemCheckedIn";
                integrationEvents.Add(integrationEvent);

                integrationEvent = new IntegrationEvent();
                integrationEvent.Name = "ItemCheckedOut";
                integrationEvent.Identity.RuntimeName = "ItemCheckedOut";
                integrationEvents.Add(integrationEvent);

                integrationEvent = new IntegrationEvent();
                integrationEvent.Name = "ItemUncheckedOut";
                integrationEvent.Identity.RuntimeName = "ItemUncheckedOut";
                integrationEvents.Add(integrationEvent);
            }

            return integrationEvents;
        }

        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
            ArgumentValidator.ValidateForNotNull("MappedIntegrationEvent", mappedIntegrationEvent);
            try
            {
                ValidateAndUpdateIntegrationSiteSettings();
                // Same helper call as registration, with true selecting removal of the handler.
                new SharePointHelper().RegisterEvents(mappedIntegrationEvent, IntegrationSite, true);
            }
            catch (System.Exception ex)
            {
                throw ;
            }
        }

        public bool IsValidSite(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", site);
            bool isValid = false;
            try
            {
                // Only sites that are not online are checked against the server; online sites are
                // reported valid without any call or credential lookup.
                if (site.Online == false)
                {
                    // Credentials and token must be placed into the site settings before the
                    // helper validates, because the helper reads them from the site.
                    UpdateIntegrationSettingsForAuthentication(GlobalSettings.SystemSessionId, site);

                    isValid = new SharePointHelper().IsValidSite(site);
                }
                else
                {
                    isValid = true;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return isValid;
        }
    
        /// <summary>
        /// The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <returns></returns>
        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            return null;
        }

        /// <summary>
        /// The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <param name="businessUnit"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower", Justification = "Done as part of porting")]
        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            return null;
        }

        /// <summary>
        ///  The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <param name="businessUnit"></param>
        /// <param name="entityName1"></param>
        /// <returns></returns>
        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
        {
            return null;
        }

        /// <summary>
        /// The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="integrationsite"></param>
        /// <param name="repositoryFolder"></param>
        /// <param name="getChildren"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "integrationsite", Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            return null;
        }
        
         public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            try///In case of exception,the excpetion has to be rethrown by wrapping the exception in user exception
            {
                // A missing "GetSharePointMetaDataInputValues" setting means false; a value that
                // is not a boolean string makes Convert throw, which is then wrapped as a metadata
                // failure.
                bool retrieveInputData = GetRetrieveInputDataFromSiteSettings(integrationSite);

                // GetIntegrationSite resolves credentials and the token before the helper runs, so
                // failures in secure storage or OAuth also surface as metadata fetch failures.
                IntegrationDataCollection integrationDataCollection = new SharePointHelper().GetIntegrationMetadata(GetIntegrationSite(integrationSite), integrationEvent, retrieveInputData);
                return integrationDataCollection;
            }
            catch(System.Exception ex)
            {
                    throw ExceptionHandler.CreateUserException(ErrorCode.METADATA_FETCH_FAILURE, ex,ex.Message);
            }
        }
        /// <summary>
        /// Gets the templates of the integration site.
        /// </summary>
        /// <param name="integrationSite">The integration site summary.</param>
        /// <returns></returns>
        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            // No argument check here; a null summary fails while its properties are copied.
            IntegrationSite integration = GetIntegrationSite(integrationSite);
            return new SharePointHelper().GetTemplates(integration);
        }
        /// <summary>
        /// The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <returns></returns>
        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            throw new NotSupportedException();
           
        }

        /// <summary>
        /// The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <returns></returns>
        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public string ExecuteCrmAction(CrmAction action)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The CRM functionality is not being ported as part of 6.0 version,hence implementing a dummy method to support backward compatibility
        /// </summary>
        /// <param name="crmAction"></param>
        /// <returns></returns>
        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets AccessToken for Authentication using OAuth authentication type
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="siteSettings">siteSettings</param>
        /// <returns></returns>
        public string GetOAuthAccessToken(string sessionId, IntegrationSiteSettingCollection siteSettings)
        {
            ArgumentValidator.ValidateForNotNull("siteSettings", siteSettings);
            // The name match is ordinal and case-sensitive, unlike the password lookups, which
            // ignore case.
            IntegrationSiteSetting siteSetting = siteSettings.Find(x => string.Equals(x.Name, "OAuthServer"));

            string accessToken;
            if (siteSetting != null && !string.IsNullOrEmpty(siteSetting.Value))
            {
            using (var coreService = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
            {
                // The core OAuth channel is created per call and its factory disposed afterwards;
                // the token is fetched for the given session and server name.
                accessToken = coreService.CreateChannel().GetAccessToken(sessionId, new DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity { Name = siteSetting.Value }, (int)QueryDepth.Data).AccessToken;
            }
            }
            else
            {
                // An absent or empty OAuth server setting yields an empty token instead of null.
                return string.Empty;
            }
            
            return accessToken;
        }

        /// <summary>
        /// On Professional edition, password and passphrase need to be retrieved from Secure Storage in case of External = True
        /// We need to store password and passphrase in site settings so that they can be used in the integration operation
        /// Because integration operation only works by calling COM methods
        /// </summary>
        /// <param name="siteSettings">The site settings.</param> 
        /// <returns>IntegrationSiteSettings</returns>
        public IntegrationSiteSettingCollection GetCredentialsFromExternalStorage(IntegrationSiteSettingCollection siteSettings)
        {
            ArgumentValidator.ValidateForNotNull("siteSettings", siteSettings);
            RetrieveSecureStorageHelper retrieveSecureStorageHelper = new RetrieveSecureStorageHelper();

            // Positional contract: index 5 and 6 are passed to secure storage as the two lookup
            // keys, and the two values returned overwrite index 0 and index 1. The collection must
            // hold at least seven settings in that fixed order, or indexing throws.
            StringCollection collection = retrieveSecureStorageHelper.GetTwoValuesFromExternalStorage(siteSettings[5].Value, siteSettings[6].Value);
            // The first returned value replaces setting 0 and the second replaces setting 1;
            // swapping the order here would put the password into the wrong slot.
            siteSettings[0].Value = collection[0];
            siteSettings[1].Value = collection[1];

            // The same collection instance that was passed in is modified and returned, so callers
            // holding the original reference see the new values too.
            return siteSettings;
        }

        /// <summary>
        /// Gets the integration site.
        /// </summary>
        /// <param name="integrationSiteSummary">The integration site summary.</param>
        /// <returns></returns>
        private IntegrationSite GetIntegrationSite(IntegrationSiteSummary integrationSiteSummary)
        {
            // A new site object is built so the summary is not itself typed as a full site, but
            // the settings collection is shared by reference, so the credential update below also
            // changes the summary's settings.
            IntegrationSite integrationSite = new IntegrationSite();
            integrationSite.Identity = integrationSiteSummary.Identity;
            integrationSite.IntegrationSiteSettings = integrationSiteSummary.IntegrationSiteSettings;
            integrationSite.Online = integrationSiteSummary.Online;
            UpdateIntegrationSettingsForAuthentication(GlobalSettings.SystemSessionId, integrationSite);
            return integrationSite;
        }

        /// <summary>
        /// Updates the site settings with the credentials and the OAuth access token.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">The integration site.</param>
        public void UpdateIntegrationSettingsForAuthentication(string sessionId, IntegrationSite site)
        {
            // Only the site itself is checked; a null IntegrationSiteSettings collection fails
            // inside the Find call below.
            ArgumentValidator.ValidateForNotNull("site", site);
            // Secure storage is used only when a "PasswordSecret" setting exists, setting 6 is
            // non-empty and setting 1 is still empty. An already filled setting 1 is never
            // overwritten from secure storage at this step, so repeated calls do not fetch again.
            if (site.IntegrationSiteSettings.Find(x => string.Equals(x.Name, "PasswordSecret")) != null &&
                !string.IsNullOrEmpty(site.IntegrationSiteSettings[6].Value) && string.IsNullOrEmpty(site.IntegrationSiteSettings[1].Value))
            {
                site.IntegrationSiteSettings = GetCredentialsFromExternalStorage(site.IntegrationSiteSettings);
            }
            // Setting 1 is always overwritten, even after it was just filled from secure storage.
            // When an "EncryptedPassword" setting exists its decrypted value wins; otherwise the
            // value of the setting named "Password" is used, or an empty string when neither
            // exists.
            site.IntegrationSiteSettings[1].Value = GetPassword(site);
            // The token is refreshed on every call; it is an empty string when no "OAuthServer"
            // setting with a value is present, so callers must treat empty as "no OAuth".
            site.OAuthAccessToken = GetOAuthAccessToken(sessionId, site.IntegrationSiteSettings);
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns></returns>
        private string GetPassword(IntegrationSite site)
        {
            string password = null;
            IntegrationSiteSetting siteSetting = null;

            // The first setting named "EncryptedPassword", ignoring case, takes precedence over a
            // plain "Password" setting, even when its decrypted value is empty.
            if ((siteSetting = IsEncryptedPasswordAvailable(site)) != null)
            {
                password = DecryptedPassword(siteSetting, site.Identity.Id);
            }
            else
            {
                password = GetPasswordFromSetting(site);
            }
            return password;
        }

        /// <summary>
        /// Decrypteds the password.
        /// </summary>
        /// <param name="siteSetting">The site setting.</param>
        /// <param name="siteId">The SiteId</param>
        /// <returns></returns>
        private string DecryptedPassword(IntegrationSiteSetting siteSetting, string siteId)
        {
            // Repeats the name test made by the caller, so a setting of any other name yields an
            // empty password.
            if (siteSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
            {
                // The salt is derived from the site id, so a site whose id changes can no longer
                // decrypt its stored password.
                string saltValue = DalsaTix.Common.Security.PasswordEncryption.GetAesSaltValue(siteId);
                return DalsaTix.Common.Security.PasswordEncryption.Decrypt(siteSetting.Value, saltValue, GlobalSettings.SecurityKey);
            }
            return string.Empty;
        }

        /// <summary>
        /// Determines whether encrypted password available.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>True if encrypted password available; other wise false.</returns>
        private IntegrationSiteSetting IsEncryptedPasswordAvailable(IntegrationSite integrationSite)
        {
            foreach (IntegrationSiteSetting siteSetting in integrationSite.IntegrationSiteSettings)
            {
                if (siteSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
                {
                    return siteSetting;
                }
            }
            return null;
        }

        private bool GetRetrieveInputDataFromSiteSettings(IntegrationSiteSummary integrationSite)
        {
            bool retrieveInputData = false;
            // The first matching setting wins when the name appears more than once; matching
            // ignores case.
            var setting = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name.Equals("GetSharePointMetaDataInputValues", StringComparison.OrdinalIgnoreCase));
            if (setting != null)
            {
                retrieveInputData = Convert.ToBoolean(setting.Value, CultureInfo.InvariantCulture);
            }
            return retrieveInputData;
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns></returns>
        private string GetPasswordFromSetting(IntegrationSite integrationSite)
        {
            // Returns the first "Password" setting in collection order, or an empty string, never
            // null.
            foreach (IntegrationSiteSetting siteSetting in integrationSite.IntegrationSiteSettings)
            {
                if (siteSetting.Name.Equals("Password", StringComparison.OrdinalIgnoreCase))
                {
                    return siteSetting.Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds the event category.
        /// </summary>
        /// <param name="categories">The categories.</param>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="categoryId">The category id.</param>
        /// <param name="categoryType">Type of the category.</param>
        /// <param name="isParentCategory">if set to <c>true</c> [is parent category].</param>
        /// <returns></returns>
        private void AddEventCategory(IntegrationEventCategoryCollection categories, string categoryName, string categoryId, short categoryType, bool isParentCategory)
        {
            // Id and Name are given the same localized string by every caller, so the id changes
            // with the display language.
            IntegrationEventCategory eventCategory = new IntegrationEventCategory
            {
                Id = categoryId,
                Name = categoryName,
                Type = categoryType,
                IsParentCategory = isParentCategory
            };
            categories.Add(eventCategory);
        }

        /// <summary>
        /// Adds the custom lists to event categories.
        /// </summary>
        /// <param name="collection">The collection.</param>
        private void AddCustomListsToEventCategories(IntegrationEventCategoryCollection categories)
        {
            // All list categories are marked as parent categories, like every other category this
            // class builds.
            AddEventCategory(categories, Strings.GetString(StringName.Attachments), Strings.GetString(StringName.Attachments), (short)EventType.SharePointListAttachments, true);
            AddEventCategory(categories, Strings.GetString(StringName.Calendar), Strings.GetString(StringName.Calendar), (short)EventType.SharePointListCalendar, true);
            AddEventCategory(categories, Strings.GetString(StringName.CustomLists), Strings.GetString(StringName.CustomLists), (short)EventType.SharePointListCustomList, true);
            AddEventCategory(categories, Strings.GetString(StringName.IssueTracking), Strings.GetString(StringName.IssueTracking), (short)EventType.SharePointListIssueTracking, true);
            AddEventCategory(categories, Strings.GetString(StringName.Survey), Strings.GetString(StringName.Survey), (short)EventType.SharePointSurvey, true);
        }

        /// <summary>
        /// Adds the Tracking to event categories.
        /// </summary>
        /// <param name="collection">The collection.</param>
        private void AddTrackingToEventCategories(IntegrationEventCategoryCollection categories)
        {
            AddEventCategory(categories, Strings.GetString(StringName.Alert), Strings.GetString(StringName.Alert), (short)EventType.SharePointTracklingAlert, true);
            AddEventCategory(categories, Strings.GetString(StringName.ContactsTracking), Strings.GetString(StringName.ContactsTracking), (short)EventType.SharePointTracklingContact, true);
            AddEventCategory(categories, Strings.GetString(StringName.EventTracking), Strings.GetString(StringName.EventTracking), (short)EventType.SharePointTracklingEvent, true);
            AddEventCategory(categories, Strings.GetString(StringName.TasksMilestone), Strings.GetString(StringName.TasksMilestone), (short)EventType.SharePointTracklingTask, true);
            AddEventCategory(categories, Strings.GetString(StringName.UserInformation), Strings.GetString(StringName.UserInformation), (short)EventType.SharePointTracklingUser, true);
            AddEventCategory(categories, Strings.GetString(StringName.ResourceAllocations), Strings.GetString(StringName.ResourceAllocations), (short)EventType.SharePointTracklingResource, true);
        }

        /// <summary>
        /// Adds the route event categories.
        /// </summary>
        /// <param name="routeEventCategoryList">The routeEventCategory list.</param>
        /// <returns></returns>
        private void AddCommunicationsToEventCategories(IntegrationEventCategoryCollection categories)
        {
            AddEventCategory(categories, Strings.GetString(StringName.Announcements), Strings.GetString(StringName.Announcements), (short)EventType.SharePointCommunicationAnnouncement, true);
            AddEventCategory(categories, Strings.GetString(StringName.Discussions), Strings.GetString(StringName.Discussions), (short)EventType.SharePointCommunicationDiscussion, true);
            AddEventCategory(categories, Strings.GetString(StringName.SharedLinks), Strings.GetString(StringName.SharedLinks), (short)EventType.SharePointCommunicationSharedLinks, true);
        }

        /// <summary>
        /// Adds the libraries to event categories.
        /// </summary>
        /// <param name="eventCategories">The eventCategories.</param>
        /// <returns></returns>
        private void AddLibrariesToEventCategories(IntegrationEventCategoryCollection categories)
        {
            AddEventCategory(categories, Strings.GetString(StringName.Document), Strings.GetString(StringName.Document), (short)EventType.SharePointLibraryDocuments, true);
            AddEventCategory(categories, Strings.GetString(StringName.Discussion), Strings.GetString(StringName.Discussion), (short)EventType.SharePointLibraryDiscussions, true);
            AddEventCategory(categories, Strings.GetString(StringName.Image), Strings.GetString(StringName.Image), (short)EventType.SharePointLibraryImages, true);
            AddEventCategory(categories, Strings.GetString(StringName.Folder), Strings.GetString(StringName.Folder), (short)EventType.SharePointLibraryFolders, true);
        }

        /// <summary>
        /// Adds the event categories.
        /// </summary>
        /// <param name="eventCategories">The event categories.</param>
        /// <returns></returns>
        private void AddRootEventCategories(IntegrationEventCategoryCollection categories)
        {
            AddEventCategory(categories, Strings.GetString(StringName.Library), Strings.GetString(StringName.Library), (short)EventType.SharePointLibrary, true);
            AddEventCategory(categories, Strings.GetString(StringName.Communication), Strings.GetString(StringName.Communication), (short)EventType.SharePointCommunication, true);
            AddEventCategory(categories, Strings.GetString(StringName.TrackingWorkflow), Strings.GetString(StringName.TrackingWorkflow), (short)EventType.SharePointTrackling, true);
            AddEventCategory(categories, Strings.GetString(StringName.CustomList), Strings.GetString(StringName.CustomList), (short)EventType.SharePointList, true);
        }

        /// <summary>
        /// Validates the site location and updates the site settings for authentication.
        /// </summary>
        private void ValidateAndUpdateIntegrationSiteSettings()
        {
            // The site location must pass the service URL whitelist before any credentials are
            // resolved or sent, so the check has to stay ahead of the settings update.
            WhitelistValidator.ValidateForServiceUrlWhitelist(IntegrationSite.Identity.Location);

            // Requires IntegrationSite to be set on this instance beforehand; both register and
            // remove rely on it rather than on a parameter.
            UpdateIntegrationSettingsForAuthentication(GlobalSettings.SystemSessionId, IntegrationSite);
        }
    }
}
