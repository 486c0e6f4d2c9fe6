using DalsaTix.Core.Model.Integration;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Contract that defines the IntegrationEventHandlerService methods
    /// </summary>
    [ServiceContract]
    public interface IIntegrationEventHandlerService
    {
        /// <summary>
        /// Hanlde an Integration Event Notification - serve it up for processing ..
        /// </summary>
        /// <param name="integrationEvent">The event to process</param>
        [OperationContract(IsOneWay = true)]
        void HandleIntegrationEvent(IntegrationEvent integrationEvent);

        /// <summary>
        /// Run the integration event - does pretty much all the work
        /// </summary>
        /// <param name="sessionId">The user session id</param>
        /// <param name="mappedEvent">The event mapping</param>
        [OperationContract(IsOneWay = true)]
        void ExecuteEventAction(string sessionId, MappedIntegrationEvent mappedEvent);
    }
}
