using System.ServiceModel;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Interfaces.Services
{
	/// <summary>
	/// Service Contract that defines the IntegrationEvent service methods
	/// </summary>
	[ServiceContract]
	public interface IIntegrationEventService
	{       
		/// <summary>
		/// One-way operation, so the caller gets no result or fault, and failures are not reported
		/// back.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void HandleIntegrationEvent(IntegrationEvent integrationEvent);
	}
}
