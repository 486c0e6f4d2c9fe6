using Agility.Sdk.Model.Common;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Wire name of the collection. Changing it breaks existing clients of the contract.
    /// </summary>
    [CollectionDataContract(Name = "ProcessVersion2Collection", Namespace = Constants.Namespace)]
    public class ProcessVersion2Collection : BaseCollection<ProcessVersion2, Server.Core.Model.Processes.ProcessVersion>
    {
    }
}
