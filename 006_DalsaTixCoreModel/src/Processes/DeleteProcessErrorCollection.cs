/*
 * Holds delete-process errors in a list that is serialized through a collection data contract.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [CollectionDataContract()]
    public class DeleteProcessErrorCollection : BaseCollection<DeleteProcessError>
    {
    }
}
