/*
 * Data-contract collection of DestinationNode items with no members beyond BaseCollection.
 */
#region Using Statements

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Nodes
{
	#region ClassCode
	[CollectionDataContract]
	public class DestinationNodeCollection : BaseCollection<DestinationNode>
	{
	}
	#endregion
}
