namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Nodes;

    /// <summary>
    /// Collection of simples node types
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "NodeTypeInfoCollection")]
    public class NodeTypeInfoCollection : DalsaTix.Core.Model.BaseCollection<NodeType>
    {
    }
}
