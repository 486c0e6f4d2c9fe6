using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Contract that defines the service for integration configuration
    /// </summary>
    [ServiceContract]
    public interface IIntegrationConfigurationService
    {
        /// <summary>
        /// Get a list of event categories from integration site. Based on eventCategory passed in will either list all event categories or
        /// only the event category relating to the type. 
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="eventCategory">The event category to retrieve. Set to null to retrieve all event categories for the integration site</param>
        /// <param name="integrationSite">The integration site to retrieve the event categories for</param>
        /// <returns>A list of event categories</returns>
        [OperationContract]
        IntegrationEventCategoryCollection GetIntegrationEventCategories(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite);

        /// <summary>
        /// Get a list of integration events for an event category and an integration site
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="eventCategory">the event category</param>
        /// <param name="integrationSite">The site to retrieve the events for</param>
        /// <returns>A list of integration events</returns>
        [OperationContract]
        IntegrationEventCollection GetIntegrationEvents(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Validate the integration site configuration
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="integrationSite">The integration site to be checked</param>
        /// <returns>True if site configuration is valid</returns>
        [OperationContract]
        bool IsValidSite(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Retrieve a list of metadata from an integration site. If an event is supplied will retrieve only the metadata associated to that event category
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="integrationSite">The integration site to list data for, if event is provided will be used to indentify integration site</param>
        /// <param name="integrationEvent">The event category to use to determine the metadata to retrieve</param>
        /// <returns>A list of metadata</returns>
        [OperationContract]
        IntegrationDataCollection GetIntegrationMetadata(string sessionId, IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent);

        /// <summary>
        /// Validate the configuration of a specifically Integration Site and returns list of missing dependents
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="integrationSite">The site to validate</param>
        /// <returns>Count of missing dependents</returns>
        [OperationContract]
        IntegrationSiteValidationResults ValidateIntegrationSite(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Adds an integration event mapping
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="mappedIntegrationEvent">The mapping to add</param>
        /// <returns>The unique id of the mapped integration event</returns>
        [OperationContract]
        MappedIntegrationEventIdentity AddIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Updates an existing integration event mapping
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="mappedIntegrationEvent">The mapping to update</param>
        [OperationContract]
        void UpdateIntegrationEventMapping(string sessionId, bool overwrite, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Delete an integration event mapping
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="mappedIntegrationEvent">The mapping to delete</param>
        [OperationContract]
        void DeleteIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Retrieves a collection of mapped integration events from the integration service
        /// </summary>
        /// <param name="sessionId">The current user session Id</param>
        /// <param name="integrationSite">The integration Site</param>
        /// <returns>A collection of mapped integration events</returns>
        [OperationContract]
        MappedIntegrationEventCollection GetIntegrationEventMappings(string sessionId, IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Delete an Integration site
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="integrationSite">The site to delete</param>
        [OperationContract]
        void DeleteIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Retrieve CORE services Endpoint
        /// </summary>
        /// <returns>A string holds Core Services Endpoint</returns>
        [OperationContract]
        string GetCoreServicesLocation();
    }
}
