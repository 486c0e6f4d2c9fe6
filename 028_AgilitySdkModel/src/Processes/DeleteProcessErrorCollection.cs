using Agility.Sdk.Model.Common;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Wire name of the collection. Changing it breaks existing clients of the contract.
    /// </summary>
    [CollectionDataContract(Name = "DeleteProcessErrorCollection", Namespace = Constants.Namespace)]
    public class DeleteProcessErrorCollection : BaseCollection<DeleteProcessError, Server.Core.Model.Processes.DeleteProcessError>
    {
    }
}
