using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// A collection of <see cref="WorkQueueOverviewData"/>, each representing a
    /// work queue and its corresponding Person or Category, and if this method is called with a collection, also includes the
    /// RAG summary information for that work queue.
    /// </summary>
    [CollectionDataContract(Name = "WorkqueueOverviewDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueOverviewDataCollection : BaseCollection<WorkQueueOverviewData, DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload>
    {
    }
}
