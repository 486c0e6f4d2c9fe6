namespace Agility.Sdk.Model.Assets
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Assets.AssetCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AssetCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssetCollection : BaseCollection<Agility.Sdk.Model.Assets.Asset, DalsaTix.Core.Model.Assets.Asset>
    {
    }
}
