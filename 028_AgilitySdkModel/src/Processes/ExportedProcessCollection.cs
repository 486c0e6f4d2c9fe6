using Agility.Sdk.Model.Common;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Wire name of the collection. Changing it breaks existing clients of the contract.
    /// </summary>
    [CollectionDataContract(Name = "ExportedProcessCollection", Namespace = Constants.Namespace)]
    public class ExportedProcessCollection : BaseCollection<ExportedProcess, Server.Core.Model.Processes.ExportedProcess>
    {
    }
}
