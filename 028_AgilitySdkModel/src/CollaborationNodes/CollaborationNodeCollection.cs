namespace Agility.Sdk.Model.CollaborationNodes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.CollaborationNodes.CollaborationNodeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CollaborationNodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CollaborationNodeCollection : BaseCollection<Agility.Sdk.Model.CollaborationNodes.CollaborationNode, DalsaTix.Core.Model.CollaborationNodes.CollaborationNode>
    {
    }
}
