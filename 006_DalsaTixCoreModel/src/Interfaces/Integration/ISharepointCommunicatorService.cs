using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// The contract of the SharePoint communicator service the SharePoint integration calls.
    /// </summary>
    [ServiceContract]
    public interface ISharepointCommunicatorService
    {
    }
}
