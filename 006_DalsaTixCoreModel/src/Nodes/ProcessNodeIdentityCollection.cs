/*
 * Data-contract collection of ProcessNodeIdentity items with no members beyond BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
	[CollectionDataContract]
	public class ProcessNodeIdentityCollection : BaseCollection<ProcessNodeIdentity>
    {
    }
}
