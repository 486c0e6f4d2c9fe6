/*
 * CollectionDataContract list of DASParamValue items, recreated through the parameterless
 * constructor.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    [CollectionDataContract]
    public class DASParamValueCollection : BaseCollection<DASParamValue>
    {
        public DASParamValueCollection() : base() { }
    }
}
