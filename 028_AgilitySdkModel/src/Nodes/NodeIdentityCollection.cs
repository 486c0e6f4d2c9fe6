using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class is used to support a collection of node identities.
    /// </summary>
    [CollectionDataContract(Name = "NodeIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NodeIdentityCollection : BaseCollection<NodeIdentity, DalsaTix.Core.Model.Nodes.NodeIdentity>
    {
    }
}
