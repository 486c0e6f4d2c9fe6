/*
 * Data-contract collection of DecisionNode items with no members beyond BaseCollection.
 */
#region Using References

using System.Runtime.Serialization;

#endregion  Using References

namespace DalsaTix.Core.Model.Nodes
{
	[CollectionDataContract]
    public class DecisionNodeCollection : BaseCollection<DecisionNode>
    {
    }
}
