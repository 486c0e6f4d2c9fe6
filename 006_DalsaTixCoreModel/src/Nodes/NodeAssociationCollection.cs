using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Collection of NodeAssociation
    /// </summary>
    [CollectionDataContract]
    public class NodeAssociationCollection : BaseCollection<NodeAssociation>
    {
    }
}
