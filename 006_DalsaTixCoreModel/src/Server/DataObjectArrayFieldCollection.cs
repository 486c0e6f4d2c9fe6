/*
 * Serializable list of DataObjectArrayField items, adding nothing to BaseCollection.
 */
using System.Runtime.Serialization;

using Agility.Common;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class DataObjectArrayFieldCollection : BaseCollection<DataObjectArrayField>
    {
    }
}
