/*
 * Collection data contract of ProcessVersion2 items whose BaseCollection core-model counterpart is
 * the core ProcessVersion type, not a ProcessVersion2.
 */
using Agility.Sdk.Model.Common;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    [CollectionDataContract(Name = "ProcessVersion2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessVersion2Collection : BaseCollection<ProcessVersion2, DalsaTix.Core.Model.Processes.ProcessVersion>
    {
    }
}
