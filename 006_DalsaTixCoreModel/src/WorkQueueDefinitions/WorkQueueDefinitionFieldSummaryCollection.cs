/*
 * Declares a data-contract collection of field summaries, with all of its behaviour inherited from
 * BaseCollection.
 */
namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class WorkQueueDefinitionFieldSummaryCollection : BaseCollection<WorkQueueDefinitionFieldSummary>
    {

    }
}
