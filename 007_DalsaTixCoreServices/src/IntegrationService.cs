/*
 * Serves design-time reads and writes of integration sites and event mappings, with reads going
 * through IntegrationReader and writes through IntegrationWriter, and failures inside each try
 * block rethrown as the fault built by ExceptionHandler.ProcessExceptionAsFault. Adds and updates
 * of sites share one path in InternalSaveIntegrationSite. It checks the session and URLs, fills in
 * secret settings from the stored copy of the site, and checks the service URL whitelist. It then
 * assigns a new id on add, encrypts secret settings using that id, and runs an add-in-specific
 * duplicate check before calling the writer. The site readers partly reverse this: they decrypt
 * the API key setting and, on request, mask passwords and storage access keys. The class holds no
 * fields besides the add-in id constants, which choose every add-in-specific branch, so each call
 * builds its own reader and writer.
 */
#pragma warning disable SA1652 // Enable XML documentation output
#pragma warning restore SA1652 // Enable XML documentation output

#pragma warning disable SA1652 // Enable XML documentation output
#pragma warning restore SA1652

namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;
    using DalsaTix.Integration.Model.Integration;

    /// <summary>
    /// Provides methods for accesing design-time integration information.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class IntegrationService : DefaultServiceBehavior, IIntegrationService
    {
        #region Constants

        /// <summary>
        /// Selects the save branch that rejects another site with the same location and category
        /// and trims the location before writing. Like every id below, it is compared with
        /// AddInId.Id by ordinal, case-sensitive string equality, so an id sent in another letter
        /// case matches no constant and takes the default handling.
        /// </summary>
        private const string SharePointAddInId = "31F6C9E4B1624B77983D8D3C136667E3";

        /// <summary>
        /// Sites of this add-in get a second whitelist chance: when the service URL is rejected,
        /// the setting at index 4 is checked instead. A save is rejected when another site has the
        /// same location, ignoring case, and an equal setting at index 3.
        /// </summary>
        private const string CrmAddInId = "99D095FAAB2D4D29B6DC0FFB9A0D713F";

        /// <summary>
        /// When the service URL fails the whitelist, the non-empty settings at indexes 3 through 7
        /// are checked instead. A save is rejected when another site in the same category has the
        /// same name.
        /// </summary>
        private const string CmisAddInId = "C4D19F8FADF94857BE17748E04745A2D";

        /// <summary>
        /// Sites of this add-in skip EncryptSiteSettings entirely, so their Password setting is
        /// stored as sent, and GetExistingIntegrationSiteDetails refills an empty Password from the
        /// stored site's Password value.
        /// </summary>
        private const string ExchangeAddInId = "A6A972607BA711E0A307CFED4824019B";

        /// <summary>
        /// A save of this add-in is rejected when another site matches location, service URL and
        /// the setting at index 4 ignoring case, and the setting at index 3 exactly.
        /// </summary>
        private const string AxAddInId = "6F6921D498FE4D80B67D39BDD547084E";

        /// <summary>
        /// Besides Password, these sites also have their Robo Server Password setting encrypted,
        /// and duplicates are found through IntegrationSite.Compare rather than field by field.
        /// </summary>
        private const string KapowAddInId = "C455AF48D8DC4B7C834437ACEE38C092";

        /// <summary>
        /// StorageAccountAccessKey is encrypted on save, the stored encrypted key is copied over
        /// the one the caller sent back, and masked reads show only its last five characters.
        /// </summary>
        private const string AzureStorageAddInId = "1618B744CE774ECD859A0C9A24F8D33F";

        /// <summary>
        /// Sites of this add-in have DocumentViewerPassword encrypted with EncryptSiteSetting and
        /// renamed EncryptedDocumentViewerPassword on save.
        /// </summary>
        private const string DocumentViewerAddInId = "332AD071B0F9408F895ACB3EE8076701";

        /// <summary>
        /// APIKey is encrypted on save and stored as EncryptedAPIKey. GetIntegrationSites and
        /// GetIntegrationSite decrypt it and rename it APIKey, so what a caller reads has the shape
        /// a save expects.
        /// </summary>
        private const string ApiKeyAddInId = "A2955CDDFB412CE05FD9AC8D90BB4541";

        /// <summary>
        /// When such a site has no WebServiceUrl, its Identity.Location is the value checked
        /// against the service URL whitelist instead.
        /// </summary>
        private const string LocationUrlAddInId = "76A206AE801F44BE89EF7C58BFE42276";

        /// <summary>
        /// Sites of this add-in are the only ones that skip ArgumentValidator.ValidateUrl on
        /// WebServiceUrl before saving.
        /// </summary>
        private const string NoWebServiceUrlAddInId = "B3B51604C4D4599DBBA1D5AC77C20C0B";

        /// <summary>
        /// Has its own switch case that writes without any duplicate lookup, which gives the same
        /// result as the default case for add-ins not listed here.
        /// </summary>
        private const string NoDuplicateCheckAddInId = "9CABF9D14886442488EC9359570F0034";

        #endregion

        #region Constructors

        #endregion

        #region IIntegrationService members

        /// <summary>
        /// Gets all the event mappings. 
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>
        /// All the event mappings for every site.
        /// </returns>
        public MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationSiteIdentity integrationSite)
        {
            // This empty collection is never what the caller gets: either the reader's result
            // replaces it or the catch below throws.
            MappedIntegrationEventCollection eventMappings = new MappedIntegrationEventCollection();
            try
            {
                //// Note: This method has NO session id.  You may not validate against it.
                eventMappings = new IntegrationReader().GetIntegrationEventMappings(integrationSite, false);
            }
            catch (Exception exception)
            {
                // ProcessExceptionAsFault builds the exception that is thrown here, so callers
                // receive the processed fault rather than the raw exception; every catch in this
                // class follows this pattern.
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return eventMappings;
        }

        /// <summary>
        /// Gets all mapped external invocations for the script of the specified integration event.
        /// </summary>
        /// <param name="sessionId">The session key of the design service.</param>
        /// <param name="integrationEvent">The endpoint call event.</param>
        /// <returns>A collection of mapped external invocations for the script of the specified integration event.</returns>
        public MappedIntegrationEventCollection GetIntegrationEventMappings2(string sessionId, IntegrationEvent integrationEvent)
        {
            MappedIntegrationEventCollection intEventMappings = new MappedIntegrationEventCollection();

            try
            {
                // sessionId is passed by ref, so the validator may replace the caller's value; no
                // ACL type or permission is named in this call.
                SessionValidator.Validate(ref sessionId, false);

                // This overload takes the event itself, while GetIntegrationEventMappings passes a
                // site identity plus a flag to a different reader overload.
                intEventMappings = new IntegrationReader().GetIntegrationEventMappings(integrationEvent);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return intEventMappings;
        }

        /// <summary>
        /// Gets the a single event mappings.
        /// </summary>
        /// <param name="sessionId">The design-time session id.</param>
        /// <param name="integrationEvent">The integration event.</param>
        /// <returns>An event mapping</returns>
        public MappedIntegrationEvent GetIntegrationEventMapping(string sessionId, IntegrationEventIdentity integrationEvent)
        {
            MappedIntegrationEvent mappedIntegrationEvent = new MappedIntegrationEvent();

            try
            {
                // Requires read permission on the TaldeRo ACL before any lookup; a rejected
                // session throws into the catch below and becomes a fault.
                SessionValidator.Validate(ref sessionId, false, AclType.TaldeRo, PermissionType.Read);

                // The reader's mapping replaces the empty placeholder created above only when the
                // lookup succeeds.
                mappedIntegrationEvent = new IntegrationReader().GetIntegrationEventMapping(integrationEvent);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return mappedIntegrationEvent;
        }

        /// <summary>
        /// Gets a particular integration site by id.
        /// </summary>
        /// <param name="sessionId">The session key of the design service.</param>
        /// <param name="maskPassword">Optionally mask the password.</param>
        /// <param name="addInEntity">The integration site add-in.</param>
        /// <returns>
        /// A collection of site entry correlating to a available add-in type.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public IntegrationSiteCollection GetIntegrationSites(string sessionId, IntegrationAddInIdentity addInEntity, bool maskPassword = false)
        {
            // Placeholder only; the reader's collection replaces it, or the catch throws.
            IntegrationSiteCollection integrationsites = new IntegrationSiteCollection();

            try
            {
                // The collection overload of Validate receives both ACL types; GetIntegrationSite
                // and GetIntegrationSites2 pass the same pair.
                AclTypeCollection acl = new AclTypeCollection { AclType.TaldeRo, AclType.templateDbo };
                SessionValidator.Validate(ref sessionId, acl);
                IntegrationReader ir = new IntegrationReader();

                // The loops below change the returned site objects in place rather than copying
                // them.
                integrationsites = ir.GetIntegrationSites(addInEntity);

                // Only sites whose add-in id equals ApiKeyAddInId are touched; their stored
                // encrypted key is turned back into the plain key for the caller.
                foreach (IntegrationSite integrationsite in integrationsites.Where(x => x.Identity.AddInId.Id == ApiKeyAddInId))
                {
                    // First throws when such a site has no EncryptedAPIKey setting, and that
                    // exception fails the whole call through the catch below.
                    IntegrationSiteSetting setting = integrationsite.IntegrationSiteSettings.First(x => x.Name == "EncryptedAPIKey");
                    // The site's own id feeds CryptoHelper.GetAesSaltValue, matching the salt
                    // EncryptSiteSetting derived from the same id when the key was saved.
                    setting.Value = this.DecryptSiteSetting(setting.Value, integrationsite.Identity.Id);
                    // The name APIKey is the one EncryptSiteSettings looks for, so this object can
                    // be sent straight back to a save and the key is encrypted again.
                    setting.Name = "APIKey";
                }

                // Masking rewrites values in place after the decryption above; the Count test only
                // skips the loop when the result is empty.
                if (maskPassword && integrationsites.Count > 0)
                {
                    foreach (IntegrationSite integrationsite in integrationsites)
                    {
                        // Replaces non-empty Password and EncryptedPassword values with asterisks;
                        // other secret settings keep their values in this method.
                        this.ReturnMaskedPassword(integrationsite);
                    }
                }
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return integrationsites;
        }

        /// <summary>
        /// Gets an integration site by id.
        /// </summary>
        /// <param name="sessionId">The session key of the design service.</param>
        /// <param name="maskPassword">Optionally mask the password.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>
        /// A collection of site entry correlating to a available add-in type.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public IntegrationSite GetIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite, bool maskPassword = false)
        {
            // Runs outside the try block, so the exception for a null identity is not passed
            // through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            IntegrationSite integrationSiteDetails = new IntegrationSite();

            try
            {
                AclTypeCollection acl = new AclTypeCollection { AclType.TaldeRo, AclType.templateDbo };
                SessionValidator.Validate(ref sessionId, acl);
                IntegrationReader ir = new IntegrationReader();

                // Which lookup runs depends on the identity fields. For example, an empty Id with
                // Name "Main" is looked up by name and add-in; an empty Id with an empty Name
                // first resolves an id from the location and then reads by that id; a non-empty Id
                // reads by id and ignores Name.
                if (string.IsNullOrEmpty(integrationSite.Id) && !string.IsNullOrEmpty(integrationSite.Name))
                {
                    integrationSiteDetails = ir.GetIntegrationSiteUsingNameAndAddIn(integrationSite);
                }
                else
                {
                    if (string.IsNullOrEmpty(integrationSite.Id))
                    {
                        // Replaces the caller's identity with one that carries the id resolved
                        // from the location, so the read below has an id to use.
                        integrationSite = ir.GetIntegrationSiteIdUsingLocation(integrationSite);
                    }

                    integrationSiteDetails = ir.GetIntegrationSite(integrationSite);
                }
                
                // The same API key decryption and renaming as in GetIntegrationSites, applied to
                // the single site that was found; Identity and AddInId are dereferenced here, so
                // the reader must return them set.
                if (integrationSiteDetails.Identity.AddInId.Id == ApiKeyAddInId)
                {
                    IntegrationSiteSetting setting = integrationSiteDetails.IntegrationSiteSettings.First(x => x.Name == "EncryptedAPIKey");
                    setting.Value = this.DecryptSiteSetting(setting.Value, integrationSiteDetails.Identity.Id);
                    setting.Name = "APIKey";
                }

                // Password masking applies to every add-in. The storage access key is masked only
                // for AzureStorageAddInId, and that masking decrypts the key first so it can keep
                // its tail.
                if (maskPassword)
                {
                    this.ReturnMaskedPassword(integrationSiteDetails);
                    if (integrationSiteDetails.Identity.AddInId.Id == AzureStorageAddInId)
                    {
                        this.ReturnMaskedAccountAccessKey(integrationSiteDetails); 
                    }
                }
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return integrationSiteDetails;
        }

        /// <summary>
        /// Checks if site is in use in an active event mapping.
        /// </summary>
        /// <param name="sessionId">The session key of the design service.</param>
        /// <param name="integrationSiteIdentity">The integration site identity.</param>
        /// <returns>
        /// True if active, otherwise false.
        /// </returns>
        public bool IsIntegrationSiteInUse(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            bool sitesInUse = false;

            try
            {
                // The read permission on TaldeRo is checked before the reader is asked anything.
                SessionValidator.Validate(ref sessionId, false, AclType.TaldeRo, PermissionType.Read);

                // The result comes straight from the reader; false is kept only if no exception
                // occurs, since a failure throws instead.
                sitesInUse = new IntegrationReader().IsSiteInUse(integrationSiteIdentity);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return sitesInUse;
        }

        /// <summary>
        /// Updates an event mapping.
        /// </summary>
        /// <param name="overwrite">If true, overwrite existing event mappings.</param>
        /// <param name="mappedIntegrationEvent">The mapping to be updated.</param>
        public void UpdateIntegrationEventMapping(bool overwrite, MappedIntegrationEvent mappedIntegrationEvent)
        {
            // The null check runs before the try, so its exception reaches the caller unprocessed,
            // unlike writer failures.
            ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", mappedIntegrationEvent);

            try
            {
                IntegrationWriter integrationWriter = new IntegrationWriter();

                // The writer returns the identity of the mapping it stored, and that identity is
                // written back onto the caller's object even though the method returns nothing.
                mappedIntegrationEvent.Identity = integrationWriter.UpdateIntegrationEventMapping(overwrite, mappedIntegrationEvent);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Adds a site.
        /// </summary>
        /// <param name="sessionId">The session key of the design service.</param>
        /// <param name="integrationSite">The site to be updated.</param>
        /// <returns>The id of the added site.</returns>
        public IntegrationSiteIdentity AddIntegrationSite(string sessionId, IntegrationSite integrationSite)
        {
            // Validation, encryption and the duplicate check all happen in
            // InternalSaveIntegrationSite with doUpdate false, which assigns the site a fresh id
            // before writing.
            this.InternalSaveIntegrationSite(sessionId, integrationSite);

            // By now the save has replaced Identity with the one the writer returned; a failed
            // save throws before this line.
            return integrationSite.Identity;
        }

        /// <summary>
        /// Updates a site.
        /// </summary>
        /// <param name="sessionId">The session key of the design service.</param>
        /// <param name="overwrite">Whether to update credential info.</param>
        /// <param name="integrationSite">The site to be updated.</param>
        public void UpdateIntegrationSite(string sessionId, bool overwrite, IntegrationSite integrationSite)
        {
            // doUpdate true keeps the caller's id so the stored site can be found, and overwrite
            // is passed unchanged to the writer's update call.
            this.InternalSaveIntegrationSite(sessionId, integrationSite, true, overwrite);
        }

        /// <summary>
        /// Adds an event mapping.
        /// </summary>
        /// <param name="mappedIntegrationEvent">The mapping to be added.</param>
        /// <returns>The id of the added event mapping.</returns>
        public MappedIntegrationEventIdentity AddIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Outside the try, so a null mapping's exception is not converted into a fault.
            ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", mappedIntegrationEvent);

            try
            {
                IntegrationWriter integrationWriter = new IntegrationWriter();

                // The identity the writer returns is stored on the mapping and then returned
                // below.
                mappedIntegrationEvent.Identity = integrationWriter.AddIntegrationEventMapping(mappedIntegrationEvent);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return mappedIntegrationEvent.Identity;
        }

        /// <summary>
        /// Deletes an event mapping.
        /// </summary>
        /// <param name="mappedIntegrationEvent">The event to be deleted.</param>
        public void DeleteIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent)
        {
            try
            {
                // Any failure in the writer is converted into a fault by the catch below.
                new IntegrationWriter().DeleteIntegrationEventMapping(mappedIntegrationEvent);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes a site.
        /// </summary>
        /// <param name="integrationSite">The site to delete.</param>
        public void DeleteIntegrationSite(IntegrationSiteIdentity integrationSite)
        {
            try
            {
                // The writer receives the identity as given; any failure becomes a fault through
                // the catch below.
                new IntegrationWriter().DeleteIntegrationSite(integrationSite);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the Virtual folder path for the specified cmis object
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="entity">The entity.</param>
        /// <returns>Virtual folder path</returns>
        public CrmActivity GetCrmVirtualFolderPath(string sessionId, string entity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false);

                // Returns from inside the try, so on failure no value comes back and the catch
                // throws the processed fault instead.
                return new IntegrationReader().GetCrmVirtualFolderPath(entity);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the integration associations.
        /// </summary>
        /// <param name="sessionId">The session key of the service.</param>
        /// <param name="siteName">Name of the integration site.</param>
        /// <param name="integrationType">The integration type.</param>
        /// <returns>The Integration Association collection.</returns>
        public IntegrationAssociationCollection GetIntegrationAssociations(string sessionId, string siteName, short integrationType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false);

                // A C# enum cast never throws, so a short with no matching IntegrationType member
                // is still passed to the reader as that raw value.
                return new IntegrationReader().GetIntegrationAssociations(siteName, (IntegrationType)integrationType);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the integration site for the integration event.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationEvent">The integration event.</param>
        /// <returns>The site</returns>
        public IntegrationSite GetIntegrationSiteForIntegrationEvent(string sessionId, IntegrationEventIdentity integrationEvent)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false);

                // Only a session check with no ACL type guards this read, and the site comes back
                // with no decryption or masking applied.
                return new IntegrationReader().GetIntegrationSiteForIntegrationEvent(integrationEvent);
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets a particular integration site by id.
        /// </summary>
        /// <param name="sessionId">The session key of the design service.</param>
        /// <param name="maskPassword">Optionally mask the password.</param>
        /// <param name="addInEntity">The integration site add-in.</param>
        /// <param name="categoryId">The integration site category.</param>
        /// <returns>
        /// A collection of site entry correlating to a available add-in type.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public IntegrationSiteCollection GetIntegrationSites2(string sessionId, IntegrationAddInIdentity addInEntity, string categoryId, bool maskPassword = false)
        {
            IntegrationSiteCollection integrationsites = new IntegrationSiteCollection();

            try
            {
                // Same ACL pair as GetIntegrationSites and GetIntegrationSite.
                AclTypeCollection acl = new AclTypeCollection { AclType.TaldeRo, AclType.templateDbo };
                SessionValidator.Validate(ref sessionId, acl);
                IntegrationReader ir = new IntegrationReader();

                // categoryId goes to the two-argument reader overload; this method does not
                // decrypt the API key setting, unlike GetIntegrationSites.
                integrationsites = ir.GetIntegrationSites(addInEntity, categoryId);

                // Masking runs only when requested and the reader returned a collection; an empty
                // collection simply yields no iterations.
                if (maskPassword && integrationsites != null)
                {
                    foreach (IntegrationSite integrationsite in integrationsites)
                    {
                        this.ReturnMaskedPassword(integrationsite);
                        // Storage access keys keep their last five characters visible, and only
                        // sites of AzureStorageAddInId are affected.
                        if (integrationsite.Identity.AddInId.Id == AzureStorageAddInId)
                        {
                            this.ReturnMaskedAccountAccessKey(integrationsite);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return integrationsites;
        }

        /// <summary>
        /// Builds network credentials from a site's user, password and domain settings. It returns
        /// null unless all three values are non-empty, so a partial set never produces a credential
        /// with blank parts.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "porting")]
        private NetworkCredential GetExchangeSettings(IntegrationSite integrationsite)
        {
            // Each helper returns the value of the first setting whose upper-cased name matches
            // its label, or null when none matches.
            string username = this.GetUserName(integrationsite);
            string password = this.GetPassword(integrationsite);
            string domain = this.GetDomain(integrationsite);

            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(domain))
            {
                return new NetworkCredential(username, password, domain);
            }

            return null;
        }

        /// <summary>
        /// Matching upper-cases each name first, so "User Domain" and "user domain" both match
        /// "USER DOMAIN". The first match wins, and null comes back for a null site, null or empty
        /// settings, or no match.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "porting")]
        private string GetDomain(IntegrationSite integrationSite)
        {
            if (integrationSite != null && integrationSite.IntegrationSiteSettings != null && integrationSite.IntegrationSiteSettings.Count > 0)
            {
                for (int index = 0; index < integrationSite.IntegrationSiteSettings.Count; index++)
                {
                    if (integrationSite.IntegrationSiteSettings[index].Name.ToUpper(CultureInfo.CurrentCulture) == "USER DOMAIN")
                    {
                        return integrationSite.IntegrationSiteSettings[index].Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan as GetDomain, for the setting named USER CREDENTIALS in any letter case.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "porting")]
        private string GetUserName(IntegrationSite integrationSite)
        {
            if (integrationSite != null && integrationSite.IntegrationSiteSettings != null && integrationSite.IntegrationSiteSettings.Count > 0)
            {
                for (int index = 0; index < integrationSite.IntegrationSiteSettings.Count; index++)
                {
                    if (integrationSite.IntegrationSiteSettings[index].Name.ToUpper(CultureInfo.CurrentCulture) == "USER CREDENTIALS")
                    {
                        return integrationSite.IntegrationSiteSettings[index].Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan as GetDomain, for the setting named PASSWORD in any letter case; the value is
        /// returned exactly as stored on the site object.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "porting")]
        private string GetPassword(IntegrationSite integrationSite)
        {
            if (integrationSite != null && integrationSite.IntegrationSiteSettings != null && integrationSite.IntegrationSiteSettings.Count > 0)
            {
                for (int index = 0; index < integrationSite.IntegrationSiteSettings.Count; index++)
                {
                    if (integrationSite.IntegrationSiteSettings[index].Name.ToUpper(CultureInfo.CurrentCulture) == "PASSWORD")
                    {
                        return integrationSite.IntegrationSiteSettings[index].Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Update the site
        /// </summary>
        /// <param name="sessionId">The session key of the design service</param>
        /// <param name="integrationSite">The site to be updated</param>
        /// <param name="doUpdate">if set to <c>true</c> [do update].</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>integration site entity</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Refactored to support both add and update")]
        private IntegrationSiteIdentity InternalSaveIntegrationSite(string sessionId, IntegrationSite integrationSite, bool doUpdate = false, bool overwrite = false)
        {
            // The order of the steps below matters. Stored secrets are refilled before encryption,
            // and a new id is assigned before encryption because the id is an input to every
            // cipher call and later to every decryption.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            // Both null checks run outside the try, so their exceptions are not converted into
            // faults; AddInId drives every add-in-specific branch that follows.
            ArgumentValidator.ValidateForNotNull("IntegrationAddInIdentity", integrationSite.Identity.AddInId);

            // Every add-in except NoWebServiceUrlAddInId must carry a valid WebServiceUrl, even on
            // update.
            if (integrationSite.Identity.AddInId.Id != NoWebServiceUrlAddInId)
            {
                ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);
            }

            try
            {
                ////Parameter verification
                ResourceIdentity user = SessionValidator.Validate(ref sessionId, false, AclType.TaldeRo, PermissionType.Read);

                // Refills secret settings from the stored site, changing integrationSite in place.
                // This has to precede EncryptSiteSettings: restored values sit under Encrypted
                // names, which encryption does not match, so they are not encrypted twice. When
                // Identity.Id is empty, nothing is restored.
                this.GetExistingIntegrationSiteDetails(integrationSite);

                IntegrationWriter integrationWriter = new IntegrationWriter();

                // Stamps the validated user's id as the last modifier on both adds and updates.
                integrationSite.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = user.Id };

                // Whitelist checks: the service URL when one is set, otherwise the location for
                // LocationUrlAddInId sites.
                try
                {
                    if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                    }

                    // Reached only when WebServiceUrl is empty, so for this add-in the location
                    // takes the URL's place in the whitelist check.
                    if (string.IsNullOrEmpty(integrationSite.WebServiceUrl) && integrationSite.Identity.AddInId.Id == LocationUrlAddInId)
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.Identity.Location);
                    }
                }
                catch (UserException ex)
                {
                    // A not-whitelisted error is recognised by comparing its message with the text
                    // ErrorStrings returns for ServiceUrlNotWhitelisted. Any other error, or any
                    // other add-in, reaches the final else and is rethrown.
                    if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.ServiceUrlNotWhitelisted) && integrationSite.Identity.AddInId.Id == CrmAddInId)
                    {
                        // For CrmAddInId the setting at index 4 is checked instead. The settings
                        // list must have at least five entries in a fixed order, or the indexer
                        // throws.
                        if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[4].Value))
                        {
                            // A rejection here throws out of this catch block and is turned into a
                            // fault by the outer catch.
                            WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[4].Value);
                        }
                    }
                    else if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.ServiceUrlNotWhitelisted) && integrationSite.Identity.AddInId.Id == CmisAddInId)
                    {
                        // For CmisAddInId each non-empty setting at indexes 3 to 7 must pass the
                        // whitelist, so the list needs at least eight entries in a fixed order.
                        if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[3].Value))
                        {
                            WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[3].Value);
                        }

                        if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[4].Value))
                        {
                            WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[4].Value);
                        }

                        if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[5].Value))
                        {
                            WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[5].Value);
                        }

                        if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[6].Value))
                        {
                            WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[6].Value);
                        }

                        if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[7].Value))
                        {
                            WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[7].Value);
                        }
                    }
                    else
                    {
                        // A bare throw rethrows the original UserException with its stack, and the
                        // outer catch then converts it.
                        throw;
                    }
                }

                // Adds get a new id from BinaryConverter.GenerateGuid; updates keep the caller's
                // id so the writer can find the stored site.
                if (doUpdate == false)
                {
                    integrationSite.Identity.Id = BinaryConverter.GenerateGuid();
                }

                // ExchangeAddInId sites are stored without encryption; every other add-in has its
                // secret settings encrypted using the id settled just above.
                if (integrationSite.Identity.AddInId.Id != ExchangeAddInId)
                {
                    this.EncryptSiteSettings(integrationSite);
                }

                // Each guard tests the add-in id with string equality; an id that matches none of
                // the constants takes the default case.
                switch (integrationSite.Identity.AddInId.Id)
                {
                    case var p when p == SharePointAddInId:
                        // The duplicate check runs after the id is assigned, so on an add the new
                        // id matches no stored site. A different site with the same location in
                        // the same category then counts as a duplicate.
                        if (!this.IsDuplicateSiteLocationInSharePoint(integrationSite))
                        {
                            if (!string.IsNullOrEmpty(integrationSite.Identity.Location))
                            {
                                // Trims surrounding spaces before writing; a null or empty
                                // location is written as it is.
                                integrationSite.Identity.Location = integrationSite.Identity.Location.Trim();
                            }

                            if (doUpdate)
                            {
                                // The writer's returned identity replaces the site's identity, and
                                // this method returns it at the end.
                                integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                            }
                            else
                            {
                                integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                            }
                        }
                        else
                        {
                            // The error code depends on the mode: an update that collides reports
                            // DuplicateIntegrationSiteId, while an add reports
                            // DuplicateIntegrationSiteServer.
                            throw ExceptionHandler.CreateUserException(doUpdate ? ErrorCode.DuplicateIntegrationSiteId : ErrorCode.DuplicateIntegrationSiteServer, null);
                        }

                        break;

                    case var p when p == NoDuplicateCheckAddInId:
                        // No duplicate lookup is made for this add-in, so the site goes straight
                        // to the writer.
                        if (doUpdate)
                        {
                            integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                        }
                        else
                        {
                            integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                        }

                        break;

                    case var p when p == CrmAddInId:
                        // A duplicate means a different site with the same location, ignoring
                        // case, and the same value at settings index 3.
                        if (!this.IsDuplicateSiteInCRM(integrationSite))
                        {
                            if (doUpdate)
                            {
                                integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                            }
                            else
                            {
                                integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                            }
                        }
                        else
                        {
                            // Add-in-specific codes: DuplicateCrmIntegrationSiteId for an update
                            // and DuplicateCrmIntegrationSite for an add.
                            throw ExceptionHandler.CreateUserException(doUpdate ? ErrorCode.DuplicateCrmIntegrationSiteId : ErrorCode.DuplicateCrmIntegrationSite, null);
                        }

                        break;

                    case var p when p == CmisAddInId:
                        // A duplicate means a different site with the same name in the same
                        // category.
                        if (!this.IsDuplicateSiteNameInCmis(integrationSite))
                        {
                            if (doUpdate)
                            {
                                integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                            }
                            else
                            {
                                integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                            }
                        }
                        else
                        {
                            // The same error code is used for adds and updates, unlike the other
                            // duplicate cases.
                            throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateIntegrationExistingSiteName, null);
                        }

                        break;

                    case var p when p == ExchangeAddInId:
                        // A name-and-category check like the CmisAddInId case, but it reports the
                        // id-or-server error codes below.
                        if (!this.IsDuplicateSiteNameInExchange(integrationSite))
                        {
                            if (doUpdate)
                            {
                                integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                            }
                            else
                            {
                                integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(doUpdate ? ErrorCode.DuplicateIntegrationSiteId : ErrorCode.DuplicateIntegrationSiteServer, null);
                        }

                        break;

                    case var p when p == AxAddInId:
                        // Location, service URL and settings at indexes 3 and 4 must all match for
                        // a duplicate; see IsDuplicateSiteInAX.
                        if (!this.IsDuplicateSiteInAX(integrationSite))
                        {
                            if (doUpdate)
                            {
                                integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                            }
                            else
                            {
                                integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(doUpdate ? ErrorCode.DuplicateIntegrationSiteId : ErrorCode.DuplicateIntegrationSiteServer, null);
                        }

                        break;

                    case var p when p == KapowAddInId:
                        // Equality comes from IntegrationSite.Compare rather than from fields
                        // chosen here.
                        if (!this.IsDuplicateServerNameInKapow(integrationSite))
                        {
                            if (doUpdate)
                            {
                                integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                            }
                            else
                            {
                                integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                            }
                        }
                        else
                        {
                            // An add that collides reports DuplicateIntegrationSiteSiteTextNum
                            // rather than the server code used by most other add-ins.
                            throw ExceptionHandler.CreateUserException(doUpdate ? ErrorCode.DuplicateIntegrationSiteId : ErrorCode.DuplicateIntegrationSiteSiteTextNum, null);
                        }

                        break;

                    case var p when p == AzureStorageAddInId:
                        // A name-and-category check, with the same error codes as the KapowAddInId
                        // case.
                        if (!this.IsDuplicateSiteNameInAzureStorage(integrationSite))
                        {
                            if (doUpdate)
                            {
                                integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                            }
                            else
                            {
                                integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(doUpdate ? ErrorCode.DuplicateIntegrationSiteId : ErrorCode.DuplicateIntegrationSiteSiteTextNum, null);
                        }

                        break;

                    default:
                        // Add-ins not listed above are written with no duplicate check, exactly as
                        // NoDuplicateCheckAddInId is.
                        if (doUpdate == true)
                        {
                            integrationSite.Identity = integrationWriter.UpdateIntegrationSite(overwrite, integrationSite);
                        }
                        else
                        {
                            integrationSite.Identity = integrationWriter.AddIntegrationSite(integrationSite);
                        }

                        break;
                }
            }
            catch (Exception exception)
            {
                // Converts every failure from the session check onward into a fault, including the
                // whitelist and duplicate UserExceptions thrown above.
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            // Holds the identity the writer returned for the add or update.
            return integrationSite.Identity;
        }

        /// <summary>
        /// Loads every stored site of AxAddInId and stops at the first different site whose
        /// location and service URL match ignoring case, whose setting at index 3 matches exactly
        /// and whose setting at index 4 matches ignoring case. Both sites need at least five
        /// settings in the same order. For example, stored location "Srv" and new "srv" collide if
        /// the other fields also match.
        /// </summary>
        private bool IsDuplicateSiteInAX(IntegrationSite siteToAdd)
        {
            bool duplicatedSite = false;

            IntegrationAddInIdentity site = new IntegrationAddInIdentity();
            // Only Id is set on the add-in identity passed to the reader.
            site.Id = AxAddInId;

            IntegrationReader ir = new IntegrationReader();
            IntegrationSiteCollection integrationsites = ir.GetIntegrationSites(site);
            // A null result from the reader is treated as having no sites, so the site is not a
            // duplicate.
            if (integrationsites != null)
            {
                foreach (IntegrationSite integrationsite in integrationsites)
                {
                    if (
                            string.Compare(integrationsite.Identity.Location, siteToAdd.Identity.Location, StringComparison.OrdinalIgnoreCase) == 0
                            && string.Compare(integrationsite.WebServiceUrl, siteToAdd.WebServiceUrl, StringComparison.OrdinalIgnoreCase) == 0
                            && integrationsite.Identity.Id != siteToAdd.Identity.Id
                            && integrationsite.IntegrationSiteSettings[3].Value == siteToAdd.IntegrationSiteSettings[3].Value
                            && string.Compare(integrationsite.IntegrationSiteSettings[4].Value, siteToAdd.IntegrationSiteSettings[4].Value, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        duplicatedSite = true;
                        break;
                    }
                }
            }

            return duplicatedSite;
        }

        /// <summary>
        /// A duplicate is a different site with exactly the same location string and the same
        /// CategoryId. The location comparison is case-sensitive, so "Docs" and "docs" do not
        /// collide, and an equal location in another category is allowed.
        /// </summary>
        private bool IsDuplicateSiteLocationInSharePoint(IntegrationSite integrationSite)
        {
            bool duplicatedSite = false;

            IntegrationAddInIdentity site = new IntegrationAddInIdentity();
            site.Id = SharePointAddInId;

            IntegrationReader ir = new IntegrationReader();
            // Lists the stored sites of SharePointAddInId only, so sites of other add-ins never
            // collide.
            IntegrationSiteCollection integrationsites = ir.GetIntegrationSites(site);
            if (integrationsites != null)
            {
                foreach (IntegrationSite integrationsite in integrationsites)
                {
                    if (integrationsite.Identity.Location == integrationSite.Identity.Location && integrationsite.Identity.Id != integrationSite.Identity.Id && integrationsite.Identity.CategoryId == integrationSite.Identity.CategoryId)
                    {
                        duplicatedSite = true;
                        break;
                    }
                }
            }

            return duplicatedSite;
        }

        /// <summary>
        /// The location is compared ignoring case and the setting at index 3 exactly; both sites
        /// need at least four settings for the indexer.
        /// </summary>
        private bool IsDuplicateSiteInCRM(IntegrationSite integrationSite)
        {
            bool duplicatedSite = false;

            IntegrationAddInIdentity site = new IntegrationAddInIdentity();
            site.Id = CrmAddInId;

            IntegrationReader ir = new IntegrationReader();
            IntegrationSiteCollection integrationsites = ir.GetIntegrationSites(site);
            if (integrationsites != null)
            {
                foreach (IntegrationSite integrationsite in integrationsites)
                {
                    if (string.Equals(integrationsite.Identity.Location, integrationSite.Identity.Location, StringComparison.OrdinalIgnoreCase) &&
                        integrationsite.Identity.Id != integrationSite.Identity.Id &&
                        integrationsite.IntegrationSiteSettings[3].Value == integrationSite.IntegrationSiteSettings[3].Value)
                    {
                        duplicatedSite = true;
                        break;
                    }
                }
            }

            return duplicatedSite;
        }

        /// <summary>
        /// The name is compared with ==, so letter case matters, and the same name in another
        /// category is allowed.
        /// </summary>
        private bool IsDuplicateSiteNameInCmis(IntegrationSite integrationSite)
        {
            bool duplicatedSite = false;

            IntegrationAddInIdentity site = new IntegrationAddInIdentity();
            site.Id = CmisAddInId;

            IntegrationReader ir = new IntegrationReader();
            IntegrationSiteCollection integrationsites = ir.GetIntegrationSites(site);
            if (integrationsites != null)
            {
                foreach (IntegrationSite integrationsite in integrationsites)
                {
                    if (integrationsite.Name == integrationSite.Name &&
                        integrationsite.Identity.Id != integrationSite.Identity.Id &&
                        integrationsite.Identity.CategoryId == integrationSite.Identity.CategoryId)
                    {
                        duplicatedSite = true;
                        break;
                    }
                }
            }

            return duplicatedSite;
        }

        /// <summary>
        /// The same name-and-category rule as IsDuplicateSiteNameInCmis, applied to sites of
        /// ExchangeAddInId.
        /// </summary>
        private bool IsDuplicateSiteNameInExchange(IntegrationSite integrationSite)
        {
            bool duplicatedSite = false;

            IntegrationAddInIdentity site = new IntegrationAddInIdentity();
            site.Id = ExchangeAddInId;

            IntegrationReader ir = new IntegrationReader();
            IntegrationSiteCollection integrationsites = ir.GetIntegrationSites(site);
            if (integrationsites != null)
            {
                foreach (IntegrationSite integrationsite in integrationsites)
                {
                    if (integrationsite.Name == integrationSite.Name &&
                        integrationsite.Identity.Id != integrationSite.Identity.Id &&
                        integrationsite.Identity.CategoryId == integrationSite.Identity.CategoryId)
                    {
                        duplicatedSite = true;
                        break;
                    }
                }
            }

            return duplicatedSite;
        }

        /// <summary>
        /// Returns true as soon as Compare reports 0 for a stored site with a different id. A match
        /// with the same id is the site being updated and is skipped by continue.
        /// </summary>
        private bool IsDuplicateServerNameInKapow(IntegrationSite integrationSite)
        {
            IntegrationAddInIdentity site = new IntegrationAddInIdentity();
            site.Id = KapowAddInId;

            IntegrationReader ir = new IntegrationReader();
            IntegrationSiteCollection integrationsites = ir.GetIntegrationSites(site);
            foreach (IntegrationSite integrationsite in integrationsites)
            {
                // Compare is called on a stored site with that site and the new one as its
                // arguments; 0 means they count as equal.
                if (integrationsite.Compare(integrationsite, integrationSite) == 0)
                {
                    if (integrationsite.Identity.Id == integrationSite.Identity.Id)
                    {
                        continue;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The same name-and-category rule as IsDuplicateSiteNameInCmis, applied to sites of
        /// AzureStorageAddInId.
        /// </summary>
        private bool IsDuplicateSiteNameInAzureStorage(IntegrationSite integrationSite)
        {
            bool duplicatedSite = false;

            IntegrationAddInIdentity site = new IntegrationAddInIdentity();
            site.Id = AzureStorageAddInId;

            IntegrationReader ir = new IntegrationReader();
            IntegrationSiteCollection integrationsites = ir.GetIntegrationSites(site);
            if (integrationsites != null)
            {
                foreach (IntegrationSite integrationsite in integrationsites)
                {
                    if (integrationsite.Name == integrationSite.Name &&
                        integrationsite.Identity.Id != integrationSite.Identity.Id &&
                        integrationsite.Identity.CategoryId == integrationSite.Identity.CategoryId)
                    {
                        duplicatedSite = true;
                        break;
                    }
                }
            }

            return duplicatedSite;
        }

        /// <summary>
        /// Encrypts secret settings in place and renames each to its Encrypted form, so a second
        /// pass leaves them alone because the new names no longer match. The site id goes into
        /// every cipher call, so Identity.Id must already be final when this runs. Empty values are
        /// left alone and keep their plain name.
        /// </summary>
        private void EncryptSiteSettings(IntegrationSite integrationSite)
        {
            ServerReader serverReader = new ServerReader();
            // The security key is read from the server reader once per call and shared by every
            // setting encrypted below.
            string securityKey = serverReader.GetSecurityKey();

            foreach (IntegrationSiteSetting setting in integrationSite.IntegrationSiteSettings)
            {
                // Password is encrypted for every add-in that reaches this method, using
                // PasswordEncryption with the site id.
                if (setting.Name.Equals("Password", StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrEmpty(setting.Value))
                {
                    setting.Value = PasswordEncryption.Encrypt(setting.Value, integrationSite.Identity.Id, securityKey);
                    setting.Name = "EncryptedPassword";
                }

                // These add-in checks are repeated for each setting, and a site's single add-in id
                // can satisfy at most one of them.
                if (integrationSite.Identity.AddInId.Id == KapowAddInId)
                {
                    if (setting.Name.Equals("Robo Server Password", StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrEmpty(setting.Value))
                    {
                        setting.Value = PasswordEncryption.Encrypt(setting.Value, integrationSite.Identity.Id, securityKey);
                        setting.Name = "EncryptedRoboServerPassword";
                    }
                }

                // API keys and document viewer passwords go through EncryptSiteSetting, which is
                // CryptoHelper with a salt derived from the site id, rather than
                // PasswordEncryption; DecryptSiteSetting reverses it.
                if (integrationSite.Identity.AddInId.Id == ApiKeyAddInId)
                {
                    if (setting.Name.Equals("APIKey", StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrEmpty(setting.Value))
                    {
                        setting.Value = this.EncryptSiteSetting(setting.Value, integrationSite.Identity.Id, securityKey);
                        setting.Name = "EncryptedAPIKey";
                    }
                }

                if (integrationSite.Identity.AddInId.Id == DocumentViewerAddInId)
                {
                    if (setting.Name.Equals("DocumentViewerPassword", StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrEmpty(setting.Value))
                    {
                        setting.Value = this.EncryptSiteSetting(setting.Value, integrationSite.Identity.Id, securityKey);
                        setting.Name = "EncryptedDocumentViewerPassword";
                    }
                }

                // The storage access key uses PasswordEncryption, which
                // ReturnMaskedAccountAccessKey reverses with PasswordEncryption.Decrypt and the
                // same site id.
                if (integrationSite.Identity.AddInId.Id == AzureStorageAddInId)
                {
                    if (setting.Name.Equals("StorageAccountAccessKey", StringComparison.OrdinalIgnoreCase) &&
                        !string.IsNullOrEmpty(setting.Value))
                    {
                        setting.Value = PasswordEncryption.Encrypt(setting.Value, integrationSite.Identity.Id, securityKey);
                        setting.Name = "EncryptedStorageAccountAccessKey";
                    }
                }
            }
        }

        /// <summary>
        /// The site id is used only through GetAesSaltValue, so DecryptSiteSetting must be given
        /// the same id to recover the value.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        private string EncryptSiteSetting(string siteSettingValue, string siteId, string securityKey)
        {
            return CryptoHelper.Encrypt(siteSettingValue, CryptoHelper.GetAesSaltValue(siteId), securityKey);
        }

        /// <summary>
        /// Counterpart of EncryptSiteSetting; the key comes from GlobalSettings.SecurityKey.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        private string DecryptSiteSetting(string siteSettingValue, string siteId)
        {
            return CryptoHelper.Decrypt(siteSettingValue, CryptoHelper.GetAesSaltValue(siteId), GlobalSettings.SecurityKey);
        }

        /// <summary>
        /// part for the hack for ui when in the scenario of update, 
        /// where the password name fields are empty means that the ui not shows the password
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        public IntegrationSite GetExistingIntegrationSiteDetails(IntegrationSite integrationSite)
        {
            // Copies secrets the caller did not send back from the stored site into the incoming
            // settings, in place, and returns the same object. Nothing happens when Identity is
            // null or its Id is empty, and the stored site is read only when a refill is needed.
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                if (integrationSite.Identity != null && !string.IsNullOrEmpty(integrationSite.Identity.Id))
                {
                    // Exchange sites keep a plain Password, so an empty one is replaced by the
                    // stored Password value.
                    if (integrationSite.Identity.AddInId.Id == ExchangeAddInId)
                    {
                        IntegrationSiteSetting integrationSiteSetting = integrationSite.IntegrationSiteSettings.Find(x => x.Name.Equals("Password", StringComparison.OrdinalIgnoreCase));

                        if (integrationSiteSetting != null && string.IsNullOrEmpty(integrationSiteSetting.Value))
                        {
                            IntegrationSite ie = new IntegrationReader().GetIntegrationSite(integrationSite.Identity);
                            if (ie != null)
                            {
                                foreach (IntegrationSiteSetting integrationSiteSettings in ie.IntegrationSiteSettings)
                                {
                                    if (integrationSiteSettings.Name.Equals("Password", StringComparison.OrdinalIgnoreCase))
                                    {
                                        int itemIndex = integrationSite.IntegrationSiteSettings.FindIndex(x => x.Name.Equals("Password", StringComparison.OrdinalIgnoreCase));
                                        // A stored empty password leaves the incoming empty value
                                        // as it is.
                                        if (string.IsNullOrEmpty(integrationSiteSettings.Value))
                                        {
                                            break;
                                        }

                                        integrationSite.IntegrationSiteSettings[itemIndex].Value = integrationSiteSettings.Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (integrationSite.Identity.AddInId.Id == AzureStorageAddInId)
                    {
                        // For storage sites, the stored EncryptedStorageAccountAccessKey replaces
                        // whatever the caller sent under that name, with no emptiness check. A
                        // masked value from ReturnMaskedAccountAccessKey that comes back is
                        // therefore overwritten by the stored encrypted key when one exists.
                        if (integrationSite.IntegrationSiteSettings.Find(x => x.Name.Equals("EncryptedStorageAccountAccessKey", StringComparison.OrdinalIgnoreCase)) != null)
                        {
                            IntegrationSite ie = new IntegrationReader().GetIntegrationSite(integrationSite.Identity);
                            if (ie != null)
                            {
                                foreach (IntegrationSiteSetting accountAccessKey in ie.IntegrationSiteSettings)
                                {
                                    if (accountAccessKey.Name.Equals("EncryptedStorageAccountAccessKey", StringComparison.OrdinalIgnoreCase))
                                    {
                                        int itemIndex = integrationSite.IntegrationSiteSettings.FindIndex(x => x.Name.Equals("EncryptedStorageAccountAccessKey", StringComparison.OrdinalIgnoreCase));

                                        if (string.IsNullOrEmpty(accountAccessKey.Value) || itemIndex == -1)
                                        {
                                            break;
                                        }

                                        // The copied value is already encrypted and keeps its
                                        // Encrypted name, which EncryptSiteSettings does not
                                        // match.
                                        integrationSite.IntegrationSiteSettings[itemIndex].Value = accountAccessKey.Value;
                                        break;
                                    }
                                    else if (accountAccessKey.Name.Equals("StorageAccountAccessKey", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // If the stored list has a plain StorageAccountAccessKey
                                        // before any encrypted one, that value is copied instead,
                                        // and the loop stops.
                                        int itemIndex = integrationSite.IntegrationSiteSettings.FindIndex(x => x.Name.Equals("StorageAccountAccessKey", StringComparison.OrdinalIgnoreCase));
                                        if (string.IsNullOrEmpty(accountAccessKey.Value))
                                        {
                                            break;
                                        }

                                        integrationSite.IntegrationSiteSettings[itemIndex].Value = accountAccessKey.Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For every other add-in, an empty EncryptedPassword is refilled from the
                        // stored site. The loop stops at the first stored setting named
                        // EncryptedPassword or Password, whichever comes first.
                        IntegrationSiteSetting integrationSiteSettingsResult = integrationSite.IntegrationSiteSettings.Find(x => x.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase));

                        if (integrationSiteSettingsResult != null && string.IsNullOrEmpty(integrationSiteSettingsResult.Value))
                        {
                            IntegrationSite ie = new IntegrationReader().GetIntegrationSite(integrationSite.Identity);
                            if (ie != null)
                            {
                                foreach (IntegrationSiteSetting integrationSiteSettings in ie.IntegrationSiteSettings)
                                {
                                    if (integrationSiteSettings.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
                                    {
                                        int itemIndex = integrationSite.IntegrationSiteSettings.FindIndex(x => x.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase));

                                        if (string.IsNullOrEmpty(integrationSiteSettings.Value) || itemIndex == -1)
                                        {
                                            break;
                                        }

                                        // The copied value is still encrypted and keeps the
                                        // EncryptedPassword name, so EncryptSiteSettings does not
                                        // encrypt it a second time.
                                        integrationSite.IntegrationSiteSettings[itemIndex].Value = integrationSiteSettings.Value;
                                        break;
                                    }
                                    else if (integrationSiteSettings.Name.Equals("Password", StringComparison.OrdinalIgnoreCase))
                                    {
                                        int itemIndex = integrationSite.IntegrationSiteSettings.FindIndex(x => x.Name.Equals("Password", StringComparison.OrdinalIgnoreCase));

                                        if (string.IsNullOrEmpty(integrationSiteSettings.Value))
                                        {
                                            break;
                                        }

                                        // A stored plain Password is copied into the incoming
                                        // Password setting, where EncryptSiteSettings will encrypt
                                        // it on this save.
                                        integrationSite.IntegrationSiteSettings[itemIndex].Value = integrationSiteSettings.Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Returns the same instance it was given, now holding any restored values.
                return integrationSite;
            }
            catch (Exception exception)
            {
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Replaces non-empty Password and EncryptedPassword values with a fixed run of asterisks,
        /// in place. Empty values stay empty, so a caller can still tell whether a password is set.
        /// </summary>
        private void ReturnMaskedPassword(IntegrationSite integrationSiteDetails)
        {
            foreach (IntegrationSiteSetting integrationSiteSetting in integrationSiteDetails.IntegrationSiteSettings)
            {
                if (integrationSiteSetting.Name.Equals("Password", StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrEmpty(integrationSiteSetting.Value))
                {
                    integrationSiteSetting.Value = "***************";
                }

                if (integrationSiteSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrEmpty(integrationSiteSetting.Value))
                {
                    integrationSiteSetting.Value = "***************";
                }

                if (integrationSiteDetails.Identity.AddInId.Id == SharePointAddInId)
                {
                    if (integrationSiteSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase) &&
                         !string.IsNullOrEmpty(integrationSiteSetting.Value))
                    {
                        integrationSiteSetting.Value = "***************";
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts the storage access key and shows the asterisk run followed by the key's last
        /// five characters. For example, a 20-character key ending in "K3x9Q" becomes the asterisks
        /// plus "K3x9Q". A key of five or fewer characters is appended whole, which for exactly
        /// five gives the same output.
        /// </summary>
        private void ReturnMaskedAccountAccessKey(IntegrationSite integrationSiteDetails)
        {
            foreach (IntegrationSiteSetting integrationSiteSetting in integrationSiteDetails.IntegrationSiteSettings)
            {
                if (integrationSiteSetting.Name.Equals("EncryptedStorageAccountAccessKey", StringComparison.OrdinalIgnoreCase) &&
                     !string.IsNullOrEmpty(integrationSiteSetting.Value))
                {
                    // Uses PasswordEncryption with the site id, the same scheme
                    // EncryptSiteSettings used for this setting, and GlobalSettings.SecurityKey as
                    // the key.
                    string decodeAccountAccessKeyDetails = PasswordEncryption.Decrypt(integrationSiteSetting.Value, integrationSiteDetails.Identity.Id, GlobalSettings.SecurityKey);
                    if (decodeAccountAccessKeyDetails.Length > 5)
                    {
                        // The masked text is written under the EncryptedStorageAccountAccessKey
                        // name, which is why GetExistingIntegrationSiteDetails replaces that
                        // setting from storage on the next save.
                        integrationSiteSetting.Value = "***************" + decodeAccountAccessKeyDetails.Substring(decodeAccountAccessKeyDetails.Length - 5);
                    }
                    else
                    {
                        integrationSiteSetting.Value = "***************" + decodeAccountAccessKeyDetails;
                    }
                }
            }
        }
        #endregion
    }
}
