using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Model.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Integration.Trim
{
    /// <summary>
    /// Integration event DLL for connection TO TRIM
    /// </summary>
    public class TrimProxy : IIntegrationProxy
    {
        #region Public

        #region Public Constructor
        /// <summary>
        /// Default constructor for TrimProxy class
        /// </summary>
        public TrimProxy()
        {

        }
        #endregion

        #region Public Method

        #region Public Void Method

        #region RegisterEventHandler
        /// <summary>
        /// Not usefull in TRIM context
        /// </summary>
        /// <param name="mappedIntegrationEvent">MappedIntegrationEvent to register</param>
        /// <param name="serviceLocation">Location of the TRIM web services</param>
        /// <param name="addIn">Add-In Name of the Integration Event.</param>
        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
        }
        #endregion RegisterEventHandler

        #region RemoveEventHandler
        /// <summary>
        /// Not usefull in TRIM context
        /// </summary>
        /// <param name="mappedIntegrationEvent">MappedIntegrationEvent to be unregistered.</param>
        /// <param name="serviceLocation">Location of the TRIM web services</param>
        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
        }
        #endregion RemoveEventHandler

        #endregion

        #region Public IntegrationEventCategoryCollection Type Method

        #region GetIntegrationEventCategories
        /// <summary>
        /// Retrieves all the integration event categories by calling the trim web services
        /// </summary>
        /// <param name="eventCategory">Instance of IntegrationEventCategory</param>
        /// <param name="integrationSite">Instance of IntegrationSiteSummary</param>
        /// <returns>All the integration event categories</returns>
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            // Starts as an empty collection, but it is always replaced by the service result when
            // the call succeeds. Otherwise an exception is thrown.
            IntegrationEventCategoryCollection result = new IntegrationEventCategoryCollection();

            try
            {
                // The factory is disposed when the using block ends, so the channel must not be
                // kept past this call.
                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(integrationSite.WebServiceUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    // The whitelist check runs only for a non-empty URL. A null or empty URL still
                    // reaches the factory, so whatever the factory does with it decides the
                    // outcome.
                    if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                    }
                    // The site must carry at least one setting, and the first one's value is
                    // passed as the first service argument. If there are none, the index error is
                    // wrapped into a TrimListFilePlansFailed user exception like any other
                    // failure.
                    result = channel.ListFilePlans(eventCategory, integrationSite.Identity.Location, integrationSite.IntegrationSiteSettings[0].Value);
                }
            }
            catch (System.Exception ex)
            {
                // Every failure, including the whitelist rejection and argument errors inside the
                // try, is reported to the user under one error code, with the original message
                // kept.
                throw ExceptionHandler.CreateUserException(ErrorCode.TrimListFilePlansFailed, ex, ex.Message);
            }
            return result;

        }
        #endregion GetIntegrationEventCategories

        #region GetIntegrationEvents
        /// <summary>
        /// Method for get integration events supported by this Integration
        /// </summary>
        /// <param name="category">Category of event type</param>
        /// <returns>Collection of integration events.(Like Create Folder, Add document)</returns>
        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            IntegrationEventCollection eventCollection = new IntegrationEventCollection();
            // Only null is rejected. The category's contents are not read, so every non-null
            // category gets the same six events.
            if (category == null)
            {
                // No inner exception is attached because there is no underlying failure to report.
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, (System.Exception)null);
            }

            // Each event uses the same text for its display name and its runtime name. Handlers
            // matching on RuntimeName depend on these exact strings.
            IntegrationEvent cfIntegrationEvent = new IntegrationEvent();
            cfIntegrationEvent.Name = IntegrationEventTypes.CreateFolder.ToString();
            cfIntegrationEvent.Identity.RuntimeName = IntegrationEventTypes.CreateFolder.ToString();
            eventCollection.Add(cfIntegrationEvent);

            IntegrationEvent cdIntegrationEvent = new IntegrationEvent();
            cdIntegrationEvent.Name = IntegrationEventTypes.AddDocument.ToString();
            cdIntegrationEvent.Identity.RuntimeName = IntegrationEventTypes.AddDocument.ToString();
            eventCollection.Add(cdIntegrationEvent);

            IntegrationEvent ddIntegrationEvent = new IntegrationEvent();
            ddIntegrationEvent.Name = IntegrationEventTypes.DeleteDocument.ToString();
            ddIntegrationEvent.Identity.RuntimeName = IntegrationEventTypes.DeleteDocument.ToString();
            eventCollection.Add(ddIntegrationEvent);

            IntegrationEvent dciIntegrationEvent = new IntegrationEvent();
            dciIntegrationEvent.Name = IntegrationEventTypes.DocumentCheckIn.ToString();
            dciIntegrationEvent.Identity.RuntimeName = IntegrationEventTypes.DocumentCheckIn.ToString();
            eventCollection.Add(dciIntegrationEvent);

            // This entry's names come from a string literal rather than from the enum. Renaming or
            // re-casing the enum member does not change them.
            IntegrationEvent dcoIntegrationEvent = new IntegrationEvent();
            dcoIntegrationEvent.Name = "DocumentCheckout";
            dcoIntegrationEvent.Identity.RuntimeName = "DocumentCheckout";
            eventCollection.Add(dcoIntegrationEvent);

            IntegrationEvent drIntegrationEvent = new IntegrationEvent();
            drIntegrationEvent.Name = IntegrationEventTypes.DeclareRecord.ToString();
            drIntegrationEvent.Identity.RuntimeName = IntegrationEventTypes.DeclareRecord.ToString();
            eventCollection.Add(drIntegrationEvent);

            // The list is in a fixed order: create folder, add document, delete document, check
            // in, check out, declare record.
            return eventCollection;
        }
        #endregion GetIntegrationEvents

        #region IsValidSite
        /// <summary>
        /// This method checks if connection to a TRIM site has successful.
        /// </summary>
        /// <param name="site">IntegrationSite reference.</param>
        /// <returns>Return TRUE of connection is successful, else FALSE.</returns>
        public bool IsValidSite(IntegrationSite site)
        {
            // The label given to the validator differs from the parameter name. Error messages
            // will show "IntegrationSiteIdentity".
            ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", site);

            bool result = false;
            // Unlike the other service calls, failures here are rethrown unchanged, so callers see
            // the raw exception rather than a user exception.
            try
            {
                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(site.WebServiceUrl))
                {
                    // The URL is checked against the whitelist before the channel is created and
                    // used.
                    if (!string.IsNullOrEmpty(site.WebServiceUrl))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                    }
                    // The argument order differs from ListFilePlans: the first setting's value
                    // goes first and the site location second. Keep this order if either signature
                    // changes.
                    result = factory.CreateChannel().IsValidFilePlan(site.IntegrationSiteSettings[0].Value, site.Identity.Location);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return result;
        }
        #endregion IsValidSite
        #endregion Public IntegrationEventCategoryCollection Type Method

        #region Public CrmBusinessUnitCollection Type Method

        #region GetBusinessUnits
        /// <summary>
        /// Not usefull in TRIM context
        /// </summary>
        /// <param name="integrationSite">An integration Site</param>
        /// <returns>Always NULL</returns>
        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            //Not usefull in TRIM context
            return null;
        }
        #endregion GetBusinessUnits
        #endregion Public CrmBusinessUnitCollection Type Method

        #region Public CrmEntityCollection Type Method

        #region GetCrmEntities
        /// <summary>
        /// Not usefull in TRIM context
        /// </summary>
        /// <param name="integrationSite">An integration Site</param>
        /// <param name="businessUnit">A business unit</param>
        /// <returns>Always NULL</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower", Justification = "Done as part of porting")]
        public CrmEntityCollection GetCrmEntities(
            IntegrationSite integrationSite,
            CrmBusinessUnit businessUnit)
        {
            //Not usefull in TRIM context
            return null;
        }
        #endregion GetCrmEntities
        #endregion Public CrmEntityCollection Type Method

        #region Public CrmAttributeCollection Type Method

        #region GetCrmEntityAttributes
        /// <summary>
        /// Not usefull in TRIM context
        /// </summary>
        /// <param name="integrationSite">An integration Site</param>
        /// <param name="businessUnit">A business unit</param>
        /// <param name="entityName1">Name of First contract workflow entity name</param>
        /// <returns>Always NULL</returns>
        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite,
                                                             CrmBusinessUnit businessUnit,
                                                             string entityName1)
        {
            //Not usefull in TRIM context
            return null;
        }
        #endregion GetCrmEntityAttributes
        #endregion Public CrmAttributeCollection Type Method

        #region Public IntegrationRepositoryFolderCollection Type Method

        #region GetIntegrationRepositoryFolders
        /// <summary>
        /// Not usefull in TRIM context
        /// </summary>
        /// <param name="integrationSite">An integration Site</param>
        /// <param name="repositoryFolder">IntegrationRepositoryFolder object</param>
        /// <param name="getChildren">should return all childern or not</param>
        /// <returns>Always NULL</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "integrationsite", Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(
            IntegrationSite integrationSite,
            IntegrationRepositoryFolder repositoryFolder,
            bool getChildren)
        {
            //Not usefull in TRIM context
            return null;
        }
        #endregion GetIntegrationRepositoryFolders
        #endregion Public IntegrationRepositoryFolderCollection Type Method

        #region Public IntegrationEventCategoryCollection per IntegrationEvent Method

        #region GetTrimRecordTypes
        /// <summary>
        /// Method to retrieve the record types from the TRIM web services.
        /// </summary>
        /// <param name="integrationSite">Integration Site.</param>
        /// <returns>Collection of Integration Event Categories</returns>
        public IntegrationEventCategoryCollection GetTrimRecordTypes(IntegrationSiteSummary integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            try
            {
                // Validating the URL before building the factory means a rejected URL never gets a
                // factory.
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(integrationSite.WebServiceUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();

                    // Returning inside the using block still disposes the factory after the
                    // service reply is received.
                    return channel.GetRecordTypes(integrationSite.IntegrationSiteSettings[0].Value);
                }
            }
            catch (System.Exception ex)
            {
                // A missing first setting, a whitelist rejection and service errors all map to
                // TrimGetRecordTypesFailed.
                throw ExceptionHandler.CreateUserException(ErrorCode.TrimGetRecordTypesFailed, ex, ex.Message);
            }
        }
        #endregion GetTrimRecordTypes
        #endregion Public IntegrationEventCategoryCollection per IntegrationEvent Method

        #region Public IntegrationDataCollection Type Method

        #region GetIntegrationMetadata
        /// <summary>
        /// Connects to Trim to retrieve specified entity attributes.
        /// </summary>
        /// <param name="integrationSite">An integration Site</param>
        /// <param name="integrationEvent">An integration event</param>
        /// <returns>IntegrationDataCollection object</returns>
        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            try
            {
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                // The event name is expected in the form "prefix-name", and only the part after
                // the first '-' is sent to the service, trimmed. For "Declare - Invoice" that is
                // "Invoice". For "A-B-C" it is "B", and anything after a second '-' is ignored.
                char[] delimiters = new char[] { '-' };
                string[] splits = null;

                // A name with no '-', or whose only '-' is its first character, skips the service
                // call and the method returns null. A null EventName throws here and surfaces as
                // TrimGetMetadataFailed.
                if (integrationEvent.EventName.IndexOf("-", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    splits = integrationEvent.EventName.Split(delimiters);
                    if (splits.Length > 1)
                    {
                        using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(integrationSite.WebServiceUrl))
                        {
                            ITrimCommunicatorService channel = factory.CreateChannel();
                            return channel.GetMetadata(integrationSite.IntegrationSiteSettings[0].Value, splits[1].Trim());
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures while splitting or while calling the service are reported under
                // TrimGetMetadataFailed.
                throw ExceptionHandler.CreateUserException(ErrorCode.TrimGetMetadataFailed, ex, ex.Message);
            }

            // Reached only when the event name gives no usable segment. Callers must handle a null
            // collection.
            return null;
        }
        #endregion GetIntegrationMetadata
        #endregion Public IntegrationDataCollection Type Method

        #region Public IntegrationTemplateDataCollection Type Method

        #region GetSharePointTemplates
        /// <summary>
        /// Not usefull in TRIM context
        /// </summary>
        /// <param name="integrationSite">Instance of IntegrationSiteSummary</param>
        /// <returns>Always NULL</returns>
        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            // Returns null rather than an empty collection, so callers must check for null.
            return null;
        }
        #endregion GetSharePointTemplates
        #endregion Public IntegrationTemplateDataCollection Type Method

        #region Public CrmOrganisationCollection Type Method

        #region GetOrganisations
        /// <summary >
        /// Not supported in TRIM context
        /// </summary>
        /// <param name="integrationSite">Integration site to connect</param>
        /// <returns>Never returns</returns>
        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            // Callers must not treat this integration as a source of organisations. The call
            // always throws.
            throw new NotSupportedException();
        }
        #endregion GetOrganisations
        #endregion

        #region ValidateIntegrationSite
        /// <summary>
        /// Not supported in TRIM context
        /// </summary>
        /// <param name="integrationSite">Integration Site</param>
        /// <returns>Never returns</returns>
        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            // Site validation for this integration goes through IsValidSite instead. This method
            // always throws.
            throw new NotSupportedException();
        }
        #endregion ValidateIntegrationSite

        #region ExecuteCrmAction
        /// <summary>
        /// Not supported in TRIM context
        /// </summary>
        /// <param name="action">The CRM Action.</param>
        /// <returns>Never returns</returns>      
        public string ExecuteCrmAction(CrmAction action)
        {
            // CRM actions are never executed by this integration. The call always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported in TRIM context
        /// </summary>
        /// <param name="crmAction">Crm Action</param>
        /// <returns>Never returns</returns>
        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            // CRM records are never read by this integration. The call always throws.
            throw new NotSupportedException();
        }
        #endregion GetCRMRecordData
        #endregion
        #endregion Public
        #region Private IntegrationEventTypes enum Data Type
        /// <summary>
        /// Represents the various event types from which this integration will support.
        /// </summary>
        private enum IntegrationEventTypes
        {
            /// <summary>
            /// The member names are turned into event names by ToString, so renaming a member
            /// changes the stored event name.
            /// </summary>
            CreateFolder,
            AddDocument,
            DeleteDocument,
            DocumentCheckIn,
            DocumentCheckOut,
            DeclareRecord
        }
        #endregion Private IntegrationEventTypes enum Data Type
    }
}
