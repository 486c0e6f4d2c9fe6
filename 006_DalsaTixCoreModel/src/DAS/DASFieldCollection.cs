/*
 * A CollectionDataContract list of DASField items; deserialization recreates it through the
 * parameterless constructor.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    [CollectionDataContract]
    public class DASFieldCollection : BaseCollection<DASField>
    {
        public DASFieldCollection() : base() { }
    }
}
