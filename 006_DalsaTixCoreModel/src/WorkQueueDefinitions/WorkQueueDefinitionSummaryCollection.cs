/*
 * Gives a list of WorkQueueDefinitionSummary values a data-contract collection type.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [CollectionDataContract]
    public class WorkQueueDefinitionSummaryCollection : BaseCollection<WorkQueueDefinitionSummary>
    { }
}
