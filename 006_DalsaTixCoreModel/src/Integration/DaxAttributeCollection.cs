/*
 * A serializable list of DaxAttribute items, the children of a DaxAttribute.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [CollectionDataContract]
    public class DaxAttributeCollection : BaseCollection<DaxAttribute>
    {
    }
}
