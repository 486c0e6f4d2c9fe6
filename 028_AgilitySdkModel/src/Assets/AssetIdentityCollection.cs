namespace Agility.Sdk.Model.Assets
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Assets.AssetIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AssetIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssetIdentityCollection : BaseCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>
    {
    }
}
