/*
 * Serializable list of DataModelSummary items, adding nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class DataModelSummaryCollection : BaseCollection<DataModelSummary>
    {
    }
}
