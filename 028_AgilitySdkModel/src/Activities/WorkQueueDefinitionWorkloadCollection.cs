using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// A collection of <see cref="WorkQueueDefinitionWorkload"/>, each representing a
    /// work queue and its corresponding workload and some activity counts that would be handled by the work queue definitions.
    /// </summary>
    [CollectionDataContract(Name = "WorkQueueDefinitionWorkloadCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionWorkloadCollection : BaseCollection<WorkQueueDefinitionWorkload, DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload>
    {
    }
}
