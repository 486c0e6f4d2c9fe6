using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Interfaces.Services
{
	/// <summary>
	/// Service Contract that defines the integration service for DynamicsCrm service
	/// </summary>
	[ServiceContract]
	public interface IDynamicsCrmIntegrationService
	{
		/// <summary>
		/// Get CRM BusinessUnit's for Start Process
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="integrationSite">Selected Site</param>
		/// <returns>CrmBusinessUnitCollection containing Crm BusinessUnits</returns>
		[OperationContract]
		CrmBusinessUnitCollection GetBusinessUnits(string sessionId, IntegrationSite integrationSite);
		/// <summary>
		/// Get CRM BusinessUnit's for Start Process
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="integrationSite">Selected Site</param>
		/// <param name="businessUnit">Crm BusinessUnit</param>
		/// <returns>CrmEntityCollection containing Crm entities</returns>
		[OperationContract]
		CrmEntityCollection GetCrmEntities(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit);

		/// <summary>
		/// Get Crm Entities Attributes
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="integrationSite">Selected Site</param>
		/// <returns>CrmAttributeCollection containing entity Attributes</returns>
		[OperationContract]
		CrmAttributeCollection GetCrmEntityAttributes(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName);
		/// <summary>
		/// Get Integration Repository Folders
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="integrationSite"></param>
		/// <param name="repositoryFolder"></param>
		/// <param name="getChildren"></param>
		/// <returns></returns>
		[OperationContract]
		IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(string sessionId, IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren);


		/// <summary>
		/// Get CrmAction object containing the mappings for the specific action defined in the Crm Integration Site and the mapping defined in the 
		/// Variable assigment screen of the Crm Integration Surface 
		/// </summary>
		/// <param name="sessionId"></param>
		/// <returns></returns>
		[OperationContract]
		string ProcessCrmNode(string sessionId, CrmAction crmAction);

		/// <summary>
		/// Retrieves and returns the crm entity field values from the specific crm instance that this call is executed against
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="crmAction"></param>
		[OperationContract]
		IntegrationVariableCollection GetCrmRecord(string sessionId, CrmAction crmAction);

		/// <summary>
		/// The built URL is made from the entity name and instanceId only, with no integration site
		/// passed.
		/// </summary>
		[OperationContract]
		string GetCrmUrl(string sessionId, string entity, string instanceId);

		/// <summary>
		/// Get CRM Organisations
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="integrationSite">Selected Site</param>
		/// <returns>CrmOrganisationCollection containing Crm Organisations that the user has access to</returns>
		[OperationContract]
		CrmOrganisationCollection GetCrmOrganisations(string sessionId, IntegrationSite integrationSite);

	}


}
