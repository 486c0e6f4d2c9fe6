using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Integration.Model.Integration;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Contract that defines the IntegrationService methods
    /// </summary>
    [ServiceContract]
    public interface IIntegrationService
    {
        /// <summary>
        /// Retrieves a collection of mapped integration events from the integration service
        /// </summary>
        /// <param name="integrationSite">The integration Site</param>
        /// <returns>A collection of mapped integration events</returns>
        [OperationContract]
        MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Retrieves the mapped integration event for an integration event
        /// </summary>
        /// <param name="sessionId">The current user session Id</param>
        /// <param name="integrationEvent">The integration event</param>
        /// <returns>The mapped integration event</returns>
        [OperationContract]
        MappedIntegrationEvent GetIntegrationEventMapping(string sessionId, IntegrationEventIdentity integrationEvent);

        /// <summary>
        /// Retrieves a collection of integration site objects from the integration service
        /// </summary>
        /// <param name="sessionId">The current user session Id</param>
        /// <param name="addInEntity">only used if not null/empty (category.id string always empty)</param>
        /// <param name="maskPassword">Set to 'true' to mask the password (currently being used by the Source control integration to mask passwords)</param>
        /// <returns>A collection of integration site objects</returns>
        [OperationContract]
        IntegrationSiteCollection GetIntegrationSites(string sessionId, IntegrationAddInIdentity addInEntity, bool maskPassword = false);

        /// <summary>
        /// Faults come back as CustomExceptionDetail, which is the only operation here with a
        /// declared fault contract. With maskPassword false the stored password is returned as is.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationSite GetIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite,bool maskPassword=false);

        /// <summary>
        /// Callers check this before DeleteIntegrationSite so that a site still referenced
        /// elsewhere is not removed.
        /// </summary>
        [OperationContract]
        bool IsIntegrationSiteInUse(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Updates an existing integration event mapping
        /// </summary>
        /// <param name="overwrite">Flag indicating whether to overwrite the mapping</param>
        /// <param name="mappedIntegrationEvent">The mapping to update</param>
        [OperationContract]
        void UpdateIntegrationEventMapping(bool overwrite, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Adds an integration site to the integration service
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="integrationSite">The integration site to add</param>
        /// <returns>A unique id for the integration site</returns>
        [OperationContract]
        IntegrationSiteIdentity AddIntegrationSite(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Updates an existing integration site
        /// </summary>
        /// <param name="sessionId">User's session id used to retieve the sites</param>
        /// <param name="overwrite">If this is True then will overwrite the existing item</param>
        /// <param name="integrationSite">The integration site to update for the id provided</param>
        [OperationContract]
        void UpdateIntegrationSite(string sessionId, bool overwrite, IntegrationSite integrationSite);

        /// <summary>
        /// Adds an integration event mapping
        /// </summary>
        /// <param name="mappedIntegrationEvent">The mapping to add</param>
        /// <returns>The unique id of the mapped integration event</returns>
        [OperationContract]
        MappedIntegrationEventIdentity AddIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Delete an integration event mapping
        /// </summary>
        /// <param name="mappedIntegrationEvent">The mapping to delete</param>
        [OperationContract]   
        void DeleteIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Delete an integration site
        /// </summary>
        /// <param name="integrationSite">The site to delete</param>
        [OperationContract]
        void DeleteIntegrationSite(IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Gets the virtual path Crm Sharepoint Integration
        /// </summary>
        /// <param name="entity">The variable to use to determine the folder</param>
        /// <returns>A CRM Activity</returns>
        [OperationContract]
        CrmActivity GetCrmVirtualFolderPath(string sessionId, string entity);

        /// <summary>
        /// Retrieves a collection of mapped integration events from the integration service
        /// </summary>
        /// <param name="sessionId">The current user session Id</param>
        /// <param name="integrationEvent">The integration event being mapped</param>
        /// <returns>A collection of mapped integration events</returns>
        [OperationContract]
        MappedIntegrationEventCollection GetIntegrationEventMappings2(string sessionId, IntegrationEvent integrationEvent);

        /// <summary>
        /// integrationType is a short; callers cast IntegrationAssociationType values to it, for
        /// example 13 for SharePoint.
        /// </summary>
        [OperationContract]
        IntegrationAssociationCollection GetIntegrationAssociations(string sessionId, string siteName, short integrationType);

        /// <summary>
        /// The site is resolved from the event identity, so the caller does not need to know the
        /// site id.
        /// </summary>
        [OperationContract]
        IntegrationSite GetIntegrationSiteForIntegrationEvent(string sessionId, IntegrationEventIdentity integrationEvent);

        /// <summary>
        /// There is no sessionId here, unlike most site lookups in this contract.
        /// </summary>
        [OperationContract]
        IntegrationSite GetExistingIntegrationSiteDetails(IntegrationSite integrationSite);

        /// <summary>
        /// Same as GetIntegrationSites, but also filtered by categoryId. maskPassword defaults to
        /// false, so passwords are returned unless the caller asks for masking.
        /// </summary>
        [OperationContract]
        IntegrationSiteCollection GetIntegrationSites2(string sessionId, IntegrationAddInIdentity addInEntity, string categoryId, bool maskPassword = false);

    } // :: interface IIntegrationService ::
} // :: namespace DalsaTix.Core.Model.Interfaces.Services ::
