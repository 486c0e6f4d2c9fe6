using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class is used to support a collection of nodes.
    /// </summary>
    [CollectionDataContract(Name = "NodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NodeCollection : BaseCollection<Node, DalsaTix.Core.Model.Nodes.Node>
    {
    }
}
