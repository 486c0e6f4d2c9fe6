/*
 * CollectionDataContract list of DASParam items, rebuilt on deserialization through the
 * parameterless constructor.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    [CollectionDataContract]
    public class DASParamCollection : BaseCollection<DASParam>
    {
        public DASParamCollection() : base() { }
    }
}
