namespace Agility.Sdk.Model.Milestones
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Milestones.MilestoneSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "MilestoneSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MilestoneSummaryCollection : BaseCollection<Agility.Sdk.Model.Milestones.MilestoneSummary, DalsaTix.Core.Model.Milestones.MilestoneSummary>
    {
    }
}
