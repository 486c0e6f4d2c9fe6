/*
 * Data-contract collection of JobNodeIdentity items with no members beyond BaseCollection.
 */
#region NameSpaces

using System.Runtime.Serialization;

#endregion  NameSpaces

namespace DalsaTix.Core.Model.Nodes
{	
	[CollectionDataContract]
	public class JobNodeIdentityCollection : BaseCollection<JobNodeIdentity>
    {
    }
}
