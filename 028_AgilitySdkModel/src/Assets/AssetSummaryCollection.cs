namespace Agility.Sdk.Model.Assets
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Assets.AssetSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AssetSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssetSummaryCollection : BaseCollection<Agility.Sdk.Model.Assets.AssetSummary, DalsaTix.Core.Model.Assets.AssetSummary>
    {
    }
}
