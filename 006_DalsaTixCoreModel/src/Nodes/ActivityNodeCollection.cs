/*
 * Data-contract collection of ActivityNode items, adding nothing to BaseCollection.
 */
#region NameSpaces

using System.Runtime.Serialization;

#endregion  NameSpaces

namespace DalsaTix.Core.Model.Nodes
{
	[CollectionDataContract]
	public class ActivityNodeCollection : BaseCollection<ActivityNode>
	{

	}
}
