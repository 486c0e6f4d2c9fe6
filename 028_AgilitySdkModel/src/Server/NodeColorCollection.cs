namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents a collection of Node Color
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "NodeColorCollection")]
    public class NodeColorCollection
        : BaseCollection<NodeColor, DalsaTix.Core.Model.Server.NodeColor>
    {
    }
}
