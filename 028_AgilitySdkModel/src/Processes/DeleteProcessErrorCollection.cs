/*
 * Collection data contract of DeleteProcessError items, typed through BaseCollection against the
 * core-model DeleteProcessError class for conversion.
 */
using Agility.Sdk.Model.Common;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    [CollectionDataContract(Name = "DeleteProcessErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeleteProcessErrorCollection : BaseCollection<DeleteProcessError, DalsaTix.Core.Model.Processes.DeleteProcessError>
    {
    }
}
