using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Integration.Common.ErrorHandling;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// INodeService interface
    /// </summary>

    [ServiceContract]
    public interface INodeService
    {
        /// <summary>
        /// Retrieves the collection of process nodes for the given process identity using dynamic resource allocation.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="processIdentity">The identity of the process</param>
        /// <returns>NodeIdentityCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NodeIdentityCollection RetrieveProcessNodesUsingDynamicResAllocation(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Retrieves the collection of process nodes for the given process identity using dynamic service standards.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="processIdentity">The identity of the process</param>
        /// <returns>NodeIdentityCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NodeIdentityCollection RetrieveProcessNodesUsingDynamicServiceStandards(string sessionId, ProcessIdentity processIdentity);
    }
}
