namespace Agility.Sdk.Model.Nodes
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Nodes;
    using DalsaTix.Core.Model.Nodes;

    /// <summary>
    /// Collection of SDK Skin Nodes.
    /// </summary>
    [CollectionDataContract(
        Name = "SkinNodeCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinNodeCollection : BaseCollection<SkinNode, SkinNodeEntity>
    {
    }
}
