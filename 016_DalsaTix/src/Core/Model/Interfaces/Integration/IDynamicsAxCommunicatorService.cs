using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Integration
{
	///// <summary>
	///// Service Contract that defines the Communicator service for Dynamics AX service
	///// </summary>
	[ServiceContract]
	public interface IDynamicsAxCommunicatorService
	{
		/// <summary>
		/// Test Connection To Server.
		/// </summary>
		/// <returns>A boolean determining sucess</returns>
		[OperationContract]
		bool ValidateSite(string userName, string password, string domain, string companyName, string aosName);
		
	}
}
