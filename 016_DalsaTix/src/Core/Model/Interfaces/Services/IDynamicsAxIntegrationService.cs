using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Interfaces.Services
{
	/// <summary>
	/// Service Contract that defines the integration service for dynamicsAx service
	/// </summary>
	[ServiceContract]
	public interface IDynamicsAxIntegrationService
	{

		/// <summary>
		/// Get Ax Entities for Start Process
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="site">Selected Site</param>
		/// <param name="entity">entity / method that should run</param>
		/// <returns>DynamicsAxEntity containing Entity</returns>
		[OperationContract]
		DaxEntity EstablishConnectionToSiteAndService(string sessionId, IntegrationSite site, DaxEntity entity);

		/// <summary>
		/// Get Ax Entities Attributes
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="site">Selected Site</param>
		/// <param name="entity">entity / method that should run</param>
		/// <returns>DaxAttributeCollection containing entity Attributes</returns>
		[OperationContract]
		DaxAttributeCollection RetrieveComplexTypeElements(string sessionId, IntegrationSite site, DaxEntity entity);

		/// <summary>
		/// Set Ax Entities
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="site">Selected Site</param>
		/// <param name="entities">The entities to update</param>
		/// <returns></returns>
		[OperationContract]
		DaxEntityCollection UpdateAllEntities(string sessionId, IntegrationSite site, DaxEntityCollection entities);

		/// <summary>
		/// Test Connection To Server.
		/// </summary>
		/// <param name="sessionId">User's session id</param>
		/// <param name="site">Selected Site</param>
		/// <returns>A boolean determining sucess</returns>
		[OperationContract]
		bool ConnectToSite(string sessionId, IntegrationSite site);

		/// <summary>
		/// Raise a Dynamics AX Case Event to a separate Case
		/// </summary>
		/// <param name="eventData">The Dynamics Case Event Information</param>
		/// <returns>bool - did it raise or not</returns>
		[OperationContract]
		bool RaiseDaxEvent(RaiseDaxEventData eventData);

		/// <summary>
		/// Performs the require action on the 'Dax node'
		/// Creates/updates the case and associates it to target case
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="daxAction"></param>
		[OperationContract]
		DaxNodeResults ProcessDaxNode(string sessionId, DynamicsAxAction daxAction);

	}


}
