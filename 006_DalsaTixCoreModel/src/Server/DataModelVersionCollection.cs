/*
 * Serializable list of DataModelVersion items, adding nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class DataModelVersionCollection : BaseCollection<DataModelVersion>
    {
    }
}
