/*
 * Declares a data-contract collection of WorkQueueMetadata items, with behaviour inherited from
 * BaseCollection.
 */
namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class WorkQueueMetadataCollection : BaseCollection<WorkQueueMetadata>
    {

    }
}
