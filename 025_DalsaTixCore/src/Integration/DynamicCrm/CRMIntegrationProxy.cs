/*
 * Connects integration sites to a Dynamics CRM organisation through the Xrm SDK. It reads
 * organisation, entity and attribute metadata, registers and unregisters event steps, and creates,
 * updates, deletes or retrieves records. Most CRM calls follow one path. Each configured URL is
 * checked against the service URL whitelist. CrmHelper.GetCrmDetails turns the site into
 * connection details, and BuildConnectionString formats them for a CrmServiceClient.
 * ValidateCrmServiceClient then checks that client, and an IOrganizationService is taken from it.
 * Each such call opens its own client and disposes it on return, so no connection outlives a call.
 * RegisterEventHandler and RemoveEventHandler need the IntegrationSite property set first, while
 * the message fields are touched only by the Message and MessageEntity getters.
 */
namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.ServiceModel;
    using System.Web.Services.Protocols;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.SecureStorage;
    using DalsaTix.Core.Server;
    using DalsaTix.Integration.Common;
    using DalsaTix.Integration.Model;
    using DalsaTix.Integration.Model.Interfaces;

    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Client;
    using Microsoft.Xrm.Sdk.Discovery;
    using Microsoft.Xrm.Sdk.Messages;
    using Microsoft.Xrm.Sdk.Metadata;
    using Microsoft.Xrm.Sdk.Query;
    using Microsoft.Xrm.Tooling.Connector;

    /// <summary>
    /// Each public CRM operation takes its site as an argument or loads it from the core
    /// integration service. Only event registration reads the IntegrationSite property instead.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "these are needed")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "CRM is valid word.")]
    public class CRMIntegrationProxy : IIntegrationProxy
    {
        /// <summary>
        /// These three fields are the inputs the Message and MessageEntity getters compare against
        /// their cached copies. secondaryEntityName starts as "none", and MessageEntity maps an
        /// empty name to "none" as well, so both forms compare the same.
        /// </summary>
        private string messageText = string.Empty;

        private string entityName = string.Empty;

        private string secondaryEntityName = "none";

        private const int CategoryEventCount = 3;

        /// <summary>
        /// Holds the last trimmed messageText seen by Message. When that text changes, the three
        /// entity-level cache fields below are cleared.
        /// </summary>
        private string messageRetrieved;

        private SdkMessage message;

        /// <summary>
        /// Hold the primary and secondary entity names last recorded by MessageEntity, already
        /// mapped from empty to "none". A change in either field is detected by comparing against
        /// these.
        /// </summary>
        private string messageEntityPrimaryRetrieved;

        private string messageEntitySecondaryRetrieved;

        private SdkMessageFilter messageEntityRetrieved;

        public CRMIntegrationProxy()
        {
        }

        public SdkMessage Message
        {
            get
            {
                // The text is trimmed before the comparison, so " Create " and "Create" count as
                // one message and surrounding spaces never clear the entity cache. An empty
                // messageText clears both the remembered text and the message.
                if (this.messageText.Length != 0)
                {
                    string messageText = this.messageText.Trim();
                    if (!StringHelper.CompareStrings(messageText, this.messageRetrieved))
                    {
                        this.messageRetrieved = messageText;
                        this.messageEntityPrimaryRetrieved = null;
                        this.messageEntitySecondaryRetrieved = null;
                        this.messageEntityRetrieved = null;
                    }
                }
                else
                {
                    this.messageRetrieved = null;
                    this.message = null;
                }

                return this.message;
            }
        }

        public SdkMessageFilter MessageEntity
        {
            get
            {
                // Reading Message first runs its own cache checks, so a changed message text has
                // already cleared the entity fields before the names are compared here.
                if (this.Message != null)
                {
                    string str = this.entityName;
                    if (string.IsNullOrEmpty(str))
                    {
                        str = "none";
                    }

                    string str2 = this.secondaryEntityName;
                    if (string.IsNullOrEmpty(str2))
                    {
                        str2 = "none";
                    }

                    // Example: with entityName "account" and secondaryEntityName empty, the pair
                    // compared is ("account", "none"). If either part differs from the recorded
                    // pair, both parts are recorded together, so they never go out of step.
                    if (!(StringHelper.CompareStrings(str, this.messageEntityPrimaryRetrieved) && StringHelper.CompareStrings(str2, this.messageEntitySecondaryRetrieved)))
                    {
                        this.messageEntityPrimaryRetrieved = str;
                        this.messageEntitySecondaryRetrieved = str2;
                    }
                }
                else
                {
                    // With no message, every entity-level field is cleared, so the next message
                    // starts from an empty cache.
                    this.messageEntityPrimaryRetrieved = null;
                    this.messageEntitySecondaryRetrieved = null;
                    this.messageEntityRetrieved = null;
                }

                return this.messageEntityRetrieved;
            }
        }

        /// <summary>
        /// The site used by RegisterEventHandler and RemoveEventHandler. It must be set before
        /// either is called, because RegUnRegEventsToCRMPlugIn rejects a null site.
        /// </summary>
        public IntegrationSite IntegrationSite { get; set; }

        #region IIntegrationProxy Members

        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
            // A null mapped event or null Event makes this a no-op. Otherwise the registration
            // result is written into the first event category's Id, so the category list needs at
            // least one entry. A successful registration returns "0", which becomes that Id.
            if (mappedIntegrationEvent != null && mappedIntegrationEvent.Event != null)
            {
                mappedIntegrationEvent.Event.EventSource.EventCategories[0].Id = RegUnRegEventsToCRMPlugIn(mappedIntegrationEvent.Event, this.IntegrationSite, true);
            }
        }

        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
            // Uses the same null guard as registration. The result is ignored, so the category Id
            // keeps whatever value it had.
            if (mappedIntegrationEvent != null && mappedIntegrationEvent.Event != null)
            {
                RegUnRegEventsToCRMPlugIn(mappedIntegrationEvent.Event, this.IntegrationSite, false);
            }
        }

        /// <summary>
        /// An online site is valid once a CRM client is built and passes ValidateCrmServiceClient.
        /// An offline site is valid once a discovered organisation name matches its "Organization"
        /// setting. Most failures surface as exceptions; false is returned only for an offline site
        /// whose discovery returns no organisations.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required to log")]
        public bool IsValidSite(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            bool valid = false;
            if (site.Online)
            {
                CrmDetails crmDetails = CrmHelper.GetCrmDetails(site);
                // The identity location is whitelisted only when the details describe online CRM
                // and the location is non-empty. This check runs before any connection is opened.
                if (crmDetails.IsOnline && !string.IsNullOrEmpty(site.Identity.Location))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.Identity.Location);
                }

                // The client is disposed when the block ends. ValidateCrmServiceClient throws when
                // the client is not ready and has recorded an exception; otherwise valid is set to
                // true.
                using (var serviceClient = new CrmServiceClient(this.BuildConnectionString(crmDetails)))
                {
                    this.ValidateCrmServiceClient(serviceClient);
                    valid = true;
                }
            }
            else
            {
                var organisationCollection = this.GetOrganisations(site);
                if (organisationCollection != null && organisationCollection.Count > 0)
                {
                    foreach (CrmOrganisation organisation in organisationCollection)
                    {
                        // The "Organization" setting is found by a case-insensitive name match,
                        // and the lookup runs again on each pass of the loop. Organisation names
                        // are also compared ignoring case, so "Sales" matches "SALES".
                        IntegrationSiteSetting integrationSiteSetting = site.IntegrationSiteSettings.Find(
                            setting => setting.Name.Equals("Organization", StringComparison.OrdinalIgnoreCase));
                        if (organisation.Name.Equals(integrationSiteSetting.Value, StringComparison.OrdinalIgnoreCase))
                        {
                            valid = true;
                            break;
                        }
                    }

                    // Reaching this point means a non-empty organisation list held no match, so a
                    // user exception with the invalid organisation name code is raised.
                    if (!valid)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationInvalidCrmOrganizationName, null);
                    }
                }
            }

            return valid;
        }

        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            // Makes no CRM call. The single business unit returned takes its Id from the site
            // setting at position 3 and its Name from position 4, so the settings must hold at
            // least five entries in that order.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            CrmBusinessUnitCollection collection = new CrmBusinessUnitCollection();
            if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
            }

            collection.Add(new CrmBusinessUnit { Id = integrationSite.IntegrationSiteSettings[3].Value, Name = integrationSite.IntegrationSiteSettings[4].Value });
            return collection;
        }

        /// <summary>
        /// Gets the CRM entities.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="businessUnit">The business unit.</param>
        /// <returns>
        /// CrmEntityCollection.
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower", Justification = "Done as part of porting")]
        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            // Lists every entity in the organisation with a RetrieveAllEntitiesRequest limited to
            // entity-level metadata. Each entity is returned as its lowercased first localized
            // display name plus its logical name. Both the web service URL and, for online CRM,
            // the identity location are whitelisted before connecting.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("businessUnit", businessUnit);
            CrmEntityCollection entityCollection = new CrmEntityCollection();

            try
            {
                CrmDetails crmDetails = CrmHelper.GetCrmDetails(integrationSite);
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                if (crmDetails.IsOnline && !string.IsNullOrEmpty(integrationSite.Identity.Location))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.Identity.Location);
                }

                using (var serviceClient = new CrmServiceClient(this.BuildConnectionString(crmDetails)))
                {
                    this.ValidateCrmServiceClient(serviceClient);
                    // The web proxy client is preferred and the SOAP service proxy is the
                    // fallback. If neither is an IOrganizationService, the method returns an empty
                    // collection instead of failing.
                    if ((serviceClient.OrganizationWebProxyClient as IOrganizationService ?? serviceClient.OrganizationServiceProxy) is IOrganizationService organizationService)
                    {
                        // RetrieveAsIfPublished returns metadata as if every customization were
                        // published, so unpublished changes show up too.
                        var query = new RetrieveAllEntitiesRequest
                        {
                            EntityFilters = EntityFilters.Entity,
                            RetrieveAsIfPublished = true
                        };
                        var response = (RetrieveAllEntitiesResponse)organizationService.Execute(query);

                        foreach (var metadata in response.EntityMetadata)
                        {
                            // Entities with no localized label are skipped, as are those whose
                            // first label lowercases to "null". Example: the label "Account" is
                            // kept and stored as "account", lowercased with the current culture.
                            if (metadata.DisplayName.LocalizedLabels.Count > 0 && metadata.DisplayName.LocalizedLabels[0].Label.ToLower() != "null")
                            {
                                CrmEntity entity = new CrmEntity();
                                entity.CrmEntityName = metadata.DisplayName.LocalizedLabels[0].Label.ToLower();
                                entity.CrmLogicalName = metadata.LogicalName;
                                entityCollection.Add(entity);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return entityCollection;
        }

        /// <summary>
        /// Gets the integration metadata.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="integrationEvent">The integration event.</param>
        /// <returns>An instance of <see cref="IntegrationDataCollection"/> containing the meta data.</returns>
        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            // Builds the field list for an event on the CRM entity named by EventSourceId. It
            // takes the entity's attributes, keeps those with a display name that are neither
            // owner nor primary-key attributes, then appends fixed entries. Any failure inside the
            // try, whitelist errors included, becomes a user exception with the metadata retrieval
            // code and the original message.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            IntegrationDataCollection dataCollections = null;
            try
            {
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                // An empty EventSourceId returns null rather than an empty collection.
                if (integrationEvent != null && !string.IsNullOrEmpty(integrationEvent.EventSourceId))
                {
                    IntegrationDataCollection integrationDatas = new IntegrationDataCollection();
                    // Only the settings, identity and web service URL are copied onto a fresh
                    // IntegrationSite, because GetCrmEntityAttributes takes a full site. The empty
                    // CrmBusinessUnit exists only to pass that method's non-null check.
                    IntegrationSite site = new IntegrationSite();
                    site.IntegrationSiteSettings = integrationSite.IntegrationSiteSettings;
                    site.Identity = integrationSite.Identity;
                    site.WebServiceUrl = integrationSite.WebServiceUrl;
                    CrmBusinessUnit crmBusinessUnit = new CrmBusinessUnit();
                    foreach (CrmAttribute crmAttribute in this.GetCrmEntityAttributes(site, crmBusinessUnit, integrationEvent.EventSourceId))
                    {
                        // Attribute types are compared in upper case, so "Owner" and "PrimaryKey"
                        // are both excluded.
                        if (!string.IsNullOrEmpty(crmAttribute.AttributeDisplayName) && crmAttribute.AttributeDisplayName != null && crmAttribute.AttributeType.ToUpperInvariant() != "OWNER" && crmAttribute.AttributeType.ToUpperInvariant() != "PRIMARYKEY")
                        {
                            IntegrationData data = new IntegrationData();
                            data.Name = crmAttribute.AttributeDisplayName;
                            data.RuntimeName = crmAttribute.AttributeName;
                            // Every field is marked required, writable and visible. Description
                            // carries the attribute's IsValidForUpdate flag as the text "True" or
                            // "False".
                            data.Required = true;
                            data.Type = crmAttribute.AttributeType;
                            data.Description = crmAttribute.AttributeValidForUpdate.ToString();
                            data.ReadOnly = false;
                            data.Hidden = false;
                            integrationDatas.Add(data);
                        }
                    }

                    IntegrationDataCollection fixedData = new IntegrationDataCollection();
                    var oData = new IntegrationData();

                    // InstanceID is always appended. EntityLogicalName is appended for every event
                    // name except exactly "Delete", case-sensitive. For example, "Update" gets
                    // both entries while "Delete" gets only InstanceID.
                    oData = this.GetFixedMetaDataDetails("InstanceID");
                    fixedData.Add(oData);
                    integrationDatas.Add(oData);

                    if (integrationEvent.EventName != "Delete")
                    {
                        oData = this.GetFixedMetaDataDetails("EntityLogicalName");
                        integrationDatas.Add(oData);
                    }

                    dataCollections = integrationDatas;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationCrmMetaDataRetrievalFailed, ex, ex.Message);
            }

            return dataCollections;
        }

        /// <summary>
        /// Gets the entity attributes.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="businessUnit">The business unit.</param>
        /// <param name="entityName1">The entity name1.</param>
        /// <returns>CrmAttributeCollection.</returns>
        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
        {
            // Returns one CrmAttribute for each attribute of a single entity, read with a
            // RetrieveEntityRequest limited to attribute metadata.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("businessUnit", businessUnit);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("entityName1", entityName1);

            // CRM logical names are lowercase, so an entity passed as "Account" is requested as
            // "account".
            var crmEntityLogicalName = entityName1.ToLower(CultureInfo.CurrentCulture);
            CrmAttributeCollection crmAttributeCollection = new CrmAttributeCollection();
            // GetCrmDetails runs outside the try, so its exceptions propagate without being
            // wrapped.
            var crmDetails = CrmHelper.GetCrmDetails(integrationSite);
            try
            {
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                using (var serviceClient = new CrmServiceClient(this.BuildConnectionString(crmDetails)))
                {
                    this.ValidateCrmServiceClient(serviceClient);
                    if ((serviceClient.OrganizationWebProxyClient as IOrganizationService ?? serviceClient.OrganizationServiceProxy) is IOrganizationService organizationService)
                    {
                        var entityFilters = new RetrieveEntityRequest
                        {
                            EntityFilters = EntityFilters.Attributes,
                            LogicalName = crmEntityLogicalName,
                            RetrieveAsIfPublished = true
                        };
                        var response = (RetrieveEntityResponse)organizationService.Execute(entityFilters);

                        foreach (var metaAttribute in response.EntityMetadata.Attributes)
                        {
                            CrmAttribute crmAttribute = new CrmAttribute();
                            crmAttribute.AttributeName = metaAttribute.LogicalName.ToString();
                            // AttributeType, IsValidForUpdate and IsValidForRead are nullable and
                            // are read through .Value. If the metadata lacks any of them,
                            // InvalidOperationException is thrown for that attribute.
                            crmAttribute.AttributeType = metaAttribute.AttributeType.Value.ToString();

                            // An attribute with no localized label keeps AttributeDisplayName
                            // unset, and GetIntegrationMetadata later drops it for that reason.
                            if (metaAttribute.DisplayName.LocalizedLabels.Count != 0)
                            {
                                crmAttribute.AttributeDisplayName = metaAttribute.DisplayName.LocalizedLabels[0].Label;
                            }

                            crmAttribute.AttributeRequiredLevel = metaAttribute.RequiredLevel.Value.ToString();
                            crmAttribute.AttributeValidForUpdate = metaAttribute.IsValidForUpdate.Value;
                            crmAttribute.AttributeValidForRead = metaAttribute.IsValidForRead.Value;
                            crmAttributeCollection.Add(crmAttribute);
                        }
                    }
                }
            }
            catch (System.Web.Services.Protocols.SoapException sex)
            {
                // Only a SoapException is converted to the attribute retrieval user exception.
                // Errors from the client, from its validation or from the whitelist propagate as
                // thrown.
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationCrmAttributeRetrievalFailed, sex, sex.Message);
            }

            return crmAttributeCollection;
        }

        /// <summary>
        /// Gets the organisations.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>An instance of <see cref="CrmOrganisationCollection"/></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Ported as in 5.5")]
        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            // Discovers the organisations reachable with the site's credentials through a
            // ServerConnection. Each organisation is returned with its friendly name, id and
            // organisation service URL.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            CrmOrganisationCollection organisationCollection = new CrmOrganisationCollection();

            try
            {
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                // The credential update runs before GetCrmDetails, so the details are built from
                // settings already filled from external storage.
                this.UpdateIntegrationSettingsForAuthentication(integrationSite);
                CrmDetails crmDetails = CrmHelper.GetCrmDetails(integrationSite);
                ServerConnection serverConnection = new ServerConnection(crmDetails.ServerAddress, crmDetails.Domain, crmDetails.UserName, crmDetails.Password, crmDetails.IsSecure);
                foreach (OrganizationDetail orgDetail in serverConnection.GetOrganizations())
                {
                    CrmOrganisation organisation = new CrmOrganisation();
                    organisation.Name = orgDetail.FriendlyName;
                    // Configuration.OrganizationName is set before each GetOrganizationAddress
                    // call, so every service URL belongs to the organisation of its own pass. The
                    // shared configuration is left holding the last organisation's name.
                    serverConnection.Configuration.OrganizationName = orgDetail.FriendlyName;
                    organisation.CrmServiceUrl = serverConnection.GetOrganizationAddress(serverConnection.Configuration.DiscoveryUri).AbsoluteUri;
                    organisation.Id = orgDetail.OrganizationId.ToString();
                    // Every organisation is labelled with the name of the Crm2011 enum member,
                    // whatever version the server runs.
                    organisation.Description = DalsaTix.Integration.Model.CrmVersions.Crm2011.ToString();
                    organisationCollection.Add(organisation);
                }
            }
            catch (UserException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCrmSiteSettings, ex);
            }

            return organisationCollection;
        }

        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            return null;
        }

        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            // A null category is rejected. Otherwise the category is not used, and the same three
            // events come back for every category.
            if (category == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationEventCategoryMissing, null);
            }

            IntegrationEventCollection integrationEventCollection = new IntegrationEventCollection();
            IntegrationEvent integrationEvent = new IntegrationEvent();
            // Each event's display name and runtime name are the same localized Create, Update or
            // Delete string. The events are returned in that order.
            integrationEvent.Name = Strings.GetString(StringName.EventCreate);
            integrationEvent.Identity.RuntimeName = Strings.GetString(StringName.EventCreate);
            integrationEventCollection.Add(integrationEvent);

            integrationEvent = new IntegrationEvent();
            integrationEvent.Name = Strings.GetString(StringName.EventUpdate);
            integrationEvent.Identity.RuntimeName = Strings.GetString(StringName.EventUpdate);
            integrationEventCollection.Add(integrationEvent);

            integrationEvent = new IntegrationEvent();
            integrationEvent.Name = Strings.GetString(StringName.EventDelete);
            integrationEvent.Identity.RuntimeName = Strings.GetString(StringName.EventDelete);
            integrationEventCollection.Add(integrationEvent);

            return integrationEventCollection;
        }

        #endregion

        #region IIntegrationProxy Members

        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region IIntegrationProxy Members

        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Create, Update, Delete Crm Entity Instance
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not required")]
        public string ExecuteCrmAction(CrmAction action)
        {
            // Builds an Entity from the action's fields and applies it as an update, create or
            // delete through the organisation service. The new record id is returned only for
            // Create. Every other case returns null, including Retrieve, unknown actions and a
            // client with no organisation service.
            ArgumentValidator.ValidateForNotNull("crmAction", action);
            string instanceId = null;
            // The site is loaded from the core integration service using the action's site id and
            // name, not taken from the IntegrationSite property.
            IntegrationSite integrationSite = this.GetIntegrationSite(action);
            if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
            }

            CrmDetails crmDetails = CrmHelper.GetCrmDetails(integrationSite);

            using (var serviceClient = new CrmServiceClient(this.BuildConnectionString(crmDetails)))
            {
                this.ValidateCrmServiceClient(serviceClient);
                if ((serviceClient.OrganizationWebProxyClient as IOrganizationService ?? serviceClient.OrganizationServiceProxy) is IOrganizationService organizationService)
                {
                    Entity entity = new Entity();
                    entity.LogicalName = action.LogicalEntityName;
                    foreach (CrmField crmField in action.CrmFields)
                    {
                        // For an incident, the customerid field goes through
                        // AddCustomerReferenceAttribute. That method works out whether the GUID is
                        // an account or a contact, so its FieldType is not consulted.
                        if (action.LogicalEntityName == "incident" && crmField.AttributeName == "customerid")
                        {
                            this.AddCustomerReferenceAttribute(entity, crmField, crmDetails);
                        }
                        else if (crmField.FieldType == "Lookup")
                        {
                            EntityReference entityRef = new EntityReference();
                            // The entity type is taken from the lookup's first target. A value
                            // that is not a GUID string throws a FormatException.
                            entityRef.Id = Guid.Parse(crmField.AttributeValue.ToString());
                            // Each lookup field costs one RetrieveAttributeRequest. An attribute
                            // whose metadata is not lookup metadata fails the cast with
                            // InvalidCastException.
                            var lookupResponse = (RetrieveAttributeResponse)organizationService.Execute(new RetrieveAttributeRequest { EntityLogicalName = action.LogicalEntityName, LogicalName = crmField.AttributeName, RetrieveAsIfPublished = true });
                            entityRef.LogicalName = ((LookupAttributeMetadata)lookupResponse.AttributeMetadata).Targets[0];
                            entity.Attributes.Add(crmField.AttributeName, entityRef);
                        }
                        else if (crmField.FieldType == "Picklist")
                        {
                            OptionSetValue optionSetValue = new OptionSetValue();
                            // A picklist value is parsed as an invariant-culture integer, so "3"
                            // becomes OptionSetValue 3. A non-numeric value throws
                            // FormatException.
                            optionSetValue.Value = int.Parse(crmField.AttributeValue.ToString(), CultureInfo.InvariantCulture);

                            entity.Attributes.Add(crmField.AttributeName, optionSetValue);
                        }
                        else if (crmField.FieldType == "PartyList")
                        {
                            EntityCollection entities = new EntityCollection();
                            // Party lists are resolved through the SOAP OrganizationServiceProxy
                            // specifically, not through the organisationService chosen above.
                            this.AddPartyListEntityReferenceAttributes(serviceClient.OrganizationServiceProxy, crmField, entities);

                            entity.Attributes.Add(crmField.AttributeName, entities);
                        }
                        else
                        {
                            // Any other field type is sent as given, so its value must already be
                            // of a type CRM accepts for that attribute. A field list naming the
                            // same attribute twice makes Add throw.
                            entity.Attributes.Add(crmField.AttributeName, crmField.AttributeValue);
                        }
                    }

                    if (action.Action == CrmActionType.Update)
                    {
                        // Update and Delete need InstanceId to be a GUID string, because new Guid
                        // throws on anything else.
                        Guid id = new Guid(action.InstanceId);
                        entity.Id = id;
                        organizationService.Update(entity);
                    }
                    else if (action.Action == CrmActionType.Create)
                    {
                        instanceId = organizationService.Create(entity).ToString();
                    }
                    else if (action.Action == CrmActionType.Delete)
                    {
                        var id = new Guid(action.InstanceId);
                        // Delete sends only the logical name and id, so the attributes gathered
                        // above are not used for it.
                        organizationService.Delete(action.LogicalEntityName, id);
                    }
                }
            }

            return instanceId;
        }

        /// <summary>
        /// Reads one record and returns a variable for each requested field, with CRM values
        /// converted to plain values. It works only for a Retrieve action that has fields and
        /// returns null otherwise. Every exception, including a failed lookup of the site, is
        /// turned into a fault from CrmHelper's error detail.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "siteId", Justification = "Ported as in 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sessionId", Justification = "Ported as in 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "businessUnit", Justification = "Ported as in 5.5")]
        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            ArgumentValidator.ValidateForNotNull("crmAction", crmAction);
            try
            {
                IntegrationSite integrationSite = this.GetIntegrationSite(crmAction);
                CrmDetails crmDetails = CrmHelper.GetCrmDetails(integrationSite);
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                using (var serviceClient = new CrmServiceClient(this.BuildConnectionString(crmDetails)))
                {
                    this.ValidateCrmServiceClient(serviceClient);
                    if ((serviceClient.OrganizationWebProxyClient as IOrganizationService ?? serviceClient.OrganizationServiceProxy) is IOrganizationService organizationService)
                    {
                        if (crmAction.Action == CrmActionType.Retrieve && crmAction.CrmFields != null)
                        {
                            // The column array is sized to the field count and filled in field
                            // order, so only the requested attributes are fetched.
                            ColumnSet cs = new ColumnSet();
                            string[] columns = new string[crmAction.CrmFields.Count];
                            int i = 0;
                            foreach (CrmField attr in crmAction.CrmFields)
                            {
                                columns[i] = attr.AttributeName;
                                i = checked(i + 1);
                            }

                            cs.AddColumns(columns);

                            Entity dynamicEntity = organizationService.Retrieve(crmAction.LogicalEntityName, new Guid(crmAction.InstanceId), cs);

                            IntegrationVariableCollection variables = new IntegrationVariableCollection();
                            foreach (CrmField attr in crmAction.CrmFields)
                            {
                                IntegrationVariable variable = new IntegrationVariable();
                                variable.Name = attr.VariableName;

                                // Each field scans the returned attributes for an exact,
                                // case-sensitive key match. If no attribute has that key, the
                                // variable's Value is left as newly constructed.
                                foreach (KeyValuePair<string, object> property in dynamicEntity.Attributes)
                                {
                                    if (property.Key == attr.AttributeName)
                                    {
                                        // Conversions by example: an EntityReference gives its Id
                                        // GUID, an OptionSetValue gives its integer such as 3, and
                                        // an EntityCollection gives a string array of party ids.
                                        // Anything else, null included, is copied as is.
                                        if (property.Value != null && property.Value.GetType() == typeof(EntityReference))
                                        {
                                            EntityReference entityReference = (EntityReference)property.Value;
                                            variable.Value = entityReference.Id;
                                        }
                                        else if (property.Value != null && property.Value.GetType() == typeof(OptionSetValue))
                                        {
                                            OptionSetValue optionSetValue = (OptionSetValue)property.Value;
                                            variable.Value = optionSetValue.Value;
                                        }
                                        else if (property.Value != null && property.Value.GetType() == typeof(EntityCollection))
                                        {
                                            string[] entityReference = this.GetEntityCollectionIds(property);
                                            variable.Value = entityReference;
                                        }
                                        else
                                        {
                                            variable.Value = property.Value;
                                        }
                                    }
                                }

                                variables.Add(variable);
                            }

                            return variables;
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }
        }

        /// <summary>
        /// Sets customerid to a reference of the right entity type by probing which entity the GUID
        /// belongs to. If no probe succeeds, it stores the raw value under the field's own name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Ok")]
        private void AddCustomerReferenceAttribute(Entity dynamicEntity, CrmField field, CrmDetails crmDetails)
        {
            var logicalName = string.Empty;

            // The field value must be a GUID string, because new Guid throws FormatException
            // before any CRM call is made.
            var guid = new Guid(field.AttributeValue.ToString());
#pragma warning disable SxD006 // SxD003.14 - Identify opportunities to use collections
            var guidLogicalNameDict = new ArrayList();
#pragma warning restore SxD006 // SxD003.14 - Identify opportunities to use collections

            guidLogicalNameDict.Add("account");
            guidLogicalNameDict.Add("contact");
            // A separate proxy is built from the details' service URL and credentials and is
            // disposed once the probing ends.
            using (OrganizationServiceProxy service = new OrganizationServiceProxy(crmDetails.OrganizationServiceUrl, null, crmDetails.ClientCredentials, crmDetails.DeviceCredentials))
            {
                foreach (var entityName in guidLogicalNameDict)
                {
                    try
                    {
                        // "account" is tried before "contact", and the first successful Retrieve
                        // wins, so a GUID found as an account is never checked as a contact. A
                        // Retrieve that throws moves on to the next name.
                        logicalName = service.Retrieve(entityName.ToString(), guid, new ColumnSet()).LogicalName.ToString();
                        break;
                    }
                    catch { }
                }
            }

            if (!string.IsNullOrEmpty(logicalName))
            {
                EntityReference entityReference = new EntityReference(logicalName, guid);
                // The indexer sets or overwrites customerid, while the fallback path uses Add,
                // which requires that the attribute is not already present.
                dynamicEntity["customerid"] = entityReference;
            }
            else
            {
                dynamicEntity.Attributes.Add(field.AttributeName, field.AttributeValue);
            }
        }

        private string RegUnRegEventsToCRMPlugIn(IntegrationEvent intEvent, IntegrationSite site, bool register)
        {
            // Runs the RegistrationHelper register or unregister step for the event on the site.
            // Any failure becomes a user exception with the event registration code. Success
            // returns "0" in both directions.
            ArgumentValidator.ValidateForNotNull("IntegrationEvent", intEvent);
            ArgumentValidator.ValidateForNotNull("IntegrationSite", site);
            try
            {
                RegistrationHelper regHelper = new RegistrationHelper(CrmHelper.GetCrmDetails(site));
                if (register)
                {
                    regHelper.RegisterStep(intEvent, site);
                }
                else
                {
                    regHelper.UnregisterStep(intEvent, site);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationCrmEventRegistrationFailed, ex);
            }

            return "0";
        }

        private IntegrationData GetFixedMetaDataDetails(string metaDataName)
        {
            // Fixed entries are required, writable, visible strings whose name, runtime name and
            // description all equal metaDataName.
            return new IntegrationData { Name = metaDataName, RuntimeName = metaDataName, Required = true, Type = "String", Description = metaDataName, ReadOnly = false, Hidden = false };
        }

        private IntegrationSite GetIntegrationSite(CrmAction crmAction)
        {
            // The channel factory is disposed when the block ends, after the site has been
            // fetched.
            using (CoreServiceChannelFactory<IIntegrationService> channelFactory = Core.Model.CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                IIntegrationService integrationService = channelFactory.CreateChannel();
                var integrationSiteIdentity = new IntegrationSiteIdentity();
                integrationSiteIdentity.Id = crmAction.SiteId;
                integrationSiteIdentity.Name = crmAction.SiteName;
                // The business unit name becomes the identity's Location, which is null when the
                // action has no business unit. The add-in identity is a fixed identifier string
                // used for every lookup.
                integrationSiteIdentity.Location = crmAction.BusinessUnit?.Name;
                integrationSiteIdentity.AddInId = new IntegrationAddInIdentity { Id = "99D095FAAB2D4D29B6DC0FFB9A0D713F" };

                return integrationService.GetIntegrationSite(GlobalSettings.SystemSessionId, integrationSiteIdentity, false);
            }
        }

        private string[] GetEntityCollectionIds(KeyValuePair<string, object> prop)
        {
            EntityCollection entityCollection = (EntityCollection)prop.Value;
            // The result has one slot for each party, in order. A party without an EntityReference
            // partyid leaves its slot null, but count still advances so positions stay aligned.
            // Example: three parties where the second has no partyid give [id1, null, id3].
            string[] entityreference = new string[entityCollection.Entities.Count];
            int count = 0;
            foreach (Entity entity in entityCollection.Entities)
            {
                foreach (KeyValuePair<string, object> entityProperty in entity.Attributes)
                {
                    if (entityProperty.Key == "partyid" && entityProperty.Value != null && entityProperty.Value.GetType() == typeof(EntityReference))
                    {
                        EntityReference activityParty = (EntityReference)entityProperty.Value;
                        entityreference[count] = activityParty.Id.ToString();
                        break;
                    }
                }

                count = checked(count + 1);
            }

            return entityreference;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "we are ignoring execption, which is okay in below case ")]
        private void AddPartyListEntityReferenceAttributes(OrganizationServiceProxy serviceProxy, CrmField field, EntityCollection entityCollection)
        {
            // Turns each id in the field value into an activityparty entry. It probes every entity
            // type in the organisation's metadata until a Retrieve finds a record with that id.
            // The full entity list is fetched once per call.
            RetrieveAllEntitiesRequest request = new RetrieveAllEntitiesRequest
            {
                EntityFilters = EntityFilters.Entity,
                RetrieveAsIfPublished = true
            };

            RetrieveAllEntitiesResponse metaDataResponse = (RetrieveAllEntitiesResponse)serviceProxy.Execute(request);

            // Only an object array is handled, so any other value type adds no parties.
            if (field.AttributeValue is object[] emails)
            {
                for (int i = 0; i < emails.Length; i++)
                {
                    foreach (var metadata in metaDataResponse.EntityMetadata)
                    {
                        try
                        {
                            Entity entity = serviceProxy.Retrieve(metadata.LogicalName, Guid.Parse(emails[i].ToString()), new ColumnSet());
                            if (entity != null)
                            {
                                Entity party = new Entity("activityparty");

                                party["partyid"] = new EntityReference(entity.LogicalName, Guid.Parse(emails[i].ToString()));

                                entityCollection.Entities.Add(party);
                            }
                        }
                        catch
                        {
                            continue;
                        }

                        break;
                    }
                }
            }
        }

        private string BuildConnectionString(CrmDetails details)
        {
            // Online details produce an OAuth connection string with the username, password,
            // absolute service URL and ClientId as AppId, with prompting turned off. All other
            // details produce an IFD string with the URL, domain, username and password.
            string connectionString = string.Empty;
            if (details.IsOnline)
            {
                connectionString = "AuthType = OAuth; Username = " + details.UserName + "; Password = " + details.Password + "; Url = " + details.OrganizationServiceUrl.AbsoluteUri + "; AppId = " + details.ClientId + "; RedirectUri = https://localhost; LoginPrompt = Never";
            }
            else
            {
                // A null OrganizationServiceUrl gives an empty Url value here. In the online
                // branch it would throw NullReferenceException instead.
                connectionString = "AuthType=IFD; Url=" + details.OrganizationServiceUrl?.ToString() + "; domain=" + details.Domain + "; Username=" + details.UserName + "; Password=" + details.Password;
            }

            return connectionString;
        }

        private void ValidateCrmServiceClient(CrmServiceClient crmServiceClient)
        {
            // The client is rejected only when it is not ready and has recorded an exception. The
            // error text is logged through ProcessException first, then a user exception carrying
            // the original exception is thrown.
            if (!crmServiceClient.IsReady && crmServiceClient.LastCrmException != null)
            {
                ExceptionHandler.ProcessException(new DalsaTix.Common.ErrorHandling.SystemException(crmServiceClient.LastCrmError));
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationCrmServiceClientException, crmServiceClient.LastCrmException, crmServiceClient.LastCrmException.Message);
            }
        }

        private void UpdateIntegrationSettingsForAuthentication(IntegrationSite site)
        {
            // Credentials are fetched from external storage only when three things hold: a
            // "PasswordSecret" setting exists, the setting at position 2 is non-empty, and the
            // setting at position 0 is empty. A site that already has a value at position 0 is
            // left unchanged.
            if (site.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret") != null && !string.IsNullOrEmpty(site.IntegrationSiteSettings[2].Value) && string.IsNullOrEmpty(site.IntegrationSiteSettings[0].Value))
            {
                site.IntegrationSiteSettings = this.GetCredentialsFromExternalStorage(site.IntegrationSiteSettings);
            }
        }

        private IntegrationSiteSettingCollection GetCredentialsFromExternalStorage(IntegrationSiteSettingCollection siteSettings)
        {
            ArgumentValidator.ValidateForNotNull("siteSettings", siteSettings);

            RetrieveSecureStorageHelper retrieveSecureStorageHelper = new RetrieveSecureStorageHelper();
            // The values at positions 2 and 3 are passed to secure storage, and the two values
            // returned are written into positions 0 and 1. The collection is changed in place and
            // the same instance is returned.
            Core.Model.StringCollection credentialsFromExternalStorage = retrieveSecureStorageHelper.GetTwoValuesFromExternalStorage(siteSettings[2].Value, siteSettings[3].Value);
            siteSettings[0].Value = credentialsFromExternalStorage[0];
            siteSettings[1].Value = credentialsFromExternalStorage[1];

            return siteSettings;
        }
    }
}
