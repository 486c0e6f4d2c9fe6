/*
 * Serializable list of NodeTypeInfo items, adding nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class NodeTypeInfoCollection : BaseCollection<NodeTypeInfo>
	{
	}
}
