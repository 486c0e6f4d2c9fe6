namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Agility.Sdk.Model.Integration;
    using DalsaTix.Integration.Common.ErrorHandling;


    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IIntegrationService")]
    public interface IIntegrationService
    {
        /// <summary>
        /// Gets the CMIS mappings for a given site.
        /// Note this currently only returns CMIS standard events.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">An <see cref="Agility.Sdk.Model.Integration.IntegrationSiteIdentity"/> instance.</param>
        /// <returns>A <see cref="MappedIntegrationEventCollection"/> containing all of the CMIS data for a given site.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        MappedIntegrationEventCollection GetIntegrationEventMappings(string sessionId, IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Gets a CMIS event.
        /// Note this currently only returns CMIS standard events.
        /// Use name from CMISEventMapping.Event.Name.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationEvent">An <see cref="Agility.Sdk.Model.Integration.IntegrationEventIdentity"/> instance.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        MappedIntegrationEvent GetIntegrationEventMapping(string sessionId, IntegrationEventIdentity integrationEvent);

        /// <summary>
        /// Gets all integration sites for a given add-in.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="addInEntity">The add-in from which integration sites are required.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationSiteCollection"/> containing all integration sites for the add-in.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationSiteCollection GetIntegrationSites(string sessionId, IntegrationAddInIdentity addInEntity);

        /// <summary>
        /// Gets an integration site. System will throw exception if site not found.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">An <see cref="Agility.Sdk.Model.Integration.IntegrationSite"/> instance.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationSite"/> instance.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationSite GetIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Gets an integration site. Will return null if not found. Does not throw exception.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">An <see cref="Agility.Sdk.Model.Integration.IntegrationSite"/> instance.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationSite"/> instance.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationSite GetIntegrationSite2(string sessionId, IntegrationSiteIdentity2 integrationSite);

        /// <summary>
        /// Check if an IntegrationSite is associated with any document classes.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSiteIdentity">The name of the <see cref="Agility.Sdk.Model.Integration.IntegrationSite"/>.</param>
        /// <returns>True or false</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        bool IsIntegrationSiteInUse(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Updates an integration site event mapping.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="overwrite">Should we overwrite.</param>
        /// <param name="mappedIntegrationEvent">The new event mapping.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void UpdateIntegrationEventMapping(string sessionId, bool overwrite, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Adds a new integration site.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">The new integration site.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationSiteIdentity"/> with site name and version number.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationSiteIdentity AddIntegrationSite(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Updates an existing integration site.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="overwrite">Should we overwrite.</param>
        /// <param name="integrationSite">Integration site to be updated.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void UpdateIntegrationSite(string sessionId, bool overwrite, IntegrationSite integrationSite);

        /// <summary>
        /// Adds an integration event mapping.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="mappedIntegrationEvent">The mappedIntegrationEvent to add.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        MappedIntegrationEventIdentity AddIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Deletes an integration event mapping.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="mappedIntegrationEvent">The mappedIntegrationEvent to delete.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void DeleteIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent);

        /// <summary>
        /// Deletes an integration site.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">Struct containing types of IntegrationSiteIdentity.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void DeleteIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Checks whether integration session is valid or not.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">An <see cref="Agility.Sdk.Model.Integration.IntegrationSite"/>.</param>
        /// <returns>True, if integration site is valid, otherwise false.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        bool IsValidSite(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Gets the integration events from distributor associated with an add-in.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="eventCategory">The <see cref="Agility.Sdk.Model.Integration.IntegrationEventCategory"/>.</param>
        /// <param name="integrationSite">An <see cref="Agility.Sdk.Model.Integration.IntegrationSiteIdentity"/> instance.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationEventCollection"/> containing all of the events for the site disposition.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationEventCollection GetIntegrationEvents(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteIdentity integrationSite);

        /// <summary>
        /// Get the distributor event categories (supported and unsupported) for a given site.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="eventCategory">The event category.</param>
        /// <param name="integrationSite">An <see cref="Agility.Sdk.Model.Integration.IntegrationSiteSummary"/> instance.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationEventCategoryCollection"/> containing all of the event categories for a given site.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationEventCategoryCollection GetIntegrationEventCategories(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite);

        /// <summary>
        /// Get the supported Metadata for an integration event.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">An <see cref="Agility.Sdk.Model.Integration.IntegrationSiteSummary"/> instance.</param>
        /// <param name="integrationEvent">An <see cref="Agility.Sdk.Model.Integration.IntegrationEventIdentity2"/> instance.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationDataCollection"/> containing supported metadata for the specified integration event.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationDataCollection GetIntegrationMetadata(string sessionId, IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent);

        /// <summary>
        /// Check if the site is valid.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="integrationSite">The site that points to where the distributor is.</param>
        /// <returns>A list of validations done on the integration site.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationSiteValidationResults ValidateIntegrationSite(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Get associations for a tracer.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="siteName">The siteName</param>
        /// <param name="integrationType">The distributor integration type (integer)</param>
        /// <returns>The list of integration associations found</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationAssociationCollection GetIntegrationAssociations(string sessionId, string siteName, short integrationType);

        /// <summary>
        /// Gets list of integration site providers.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="addInEntity">The add-in from which integration sites are required.</param>
        /// <param name="categoryId">The id of category of integration sites required.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Integration.IntegrationSiteCollection"/> containing the characteristics of all integration sites for the category id.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        IntegrationSiteCollection GetIntegrationSites2(string sessionId, IntegrationAddInIdentity addInEntity, string categoryId);
    }
}
