namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using Agility.Sdk.Model.Integration;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Dynamics CRM interface
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces", Justification = "Valid Attribute")]
    [ServiceContract(Name = "IDynamicsCrmIntegrationService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IDynamicsCrmIntegrationService
    {
        /// <summary>
        /// Process a CRM integration node
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="crmAction">The CRM action</param>
        /// <returns>An indication whether the node processing was sucessful</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ProcessCrmNode(string sessionId, CrmAction crmAction);

        /// <summary>
        /// Gets Crm business units
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="integrationSite">
        /// The integration Site.
        /// </param>
        /// <returns>
        /// Returns a list of Crm Business Units
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CrmBusinessUnitCollection GetCrmBusinessUnits(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Retrieves a list of entities
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="integrationSite">
        /// The integration Site.
        /// </param>
        /// <param name="businessUnit">
        /// The business Unit.
        /// </param>
        /// <returns>
        /// Returns a list of CrmEntities
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CrmEntityCollection GetCrmEntities(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit);

        /// <summary>
        /// Retrieves a list Crm entity attributes.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="integrationSite">
        /// The integration Site.
        /// </param>
        /// <param name="businessUnit">
        /// The business Unit.
        /// </param>
        /// <param name="entityName">The entity name</param>
        /// <returns>
        /// Returns a list of Crm Attribute
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CrmAttributeCollection GetCrmEntityAttributes(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName);

        /// <summary>
        /// Gets the integration repository folders for a site.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="repositoryFolder">The repository folder.</param>
        /// <param name="getChildren">Indicates whether the child folders should also be returned</param>
        /// <returns>The collection of integration repository folders</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(
            string sessionId,
            IntegrationSite integrationSite,
            IntegrationRepositoryFolder repositoryFolder,
            bool getChildren);
        
        /// <summary>
        /// Gets the CRM record.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="crmAction">The CRM action.</param>
        /// <returns>Integration Variable Collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationVariableCollection GetCrmRecord(string sessionId, CrmAction crmAction);

        /// <summary>
        /// Gets the CRM organisations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>Crm organisation collection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Organisations", Justification = "Ported as in 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Ported as in 5.5")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CrmOrganisationCollection GetCrmOrganisations(string sessionId, IntegrationSite integrationSite);
    }
}
