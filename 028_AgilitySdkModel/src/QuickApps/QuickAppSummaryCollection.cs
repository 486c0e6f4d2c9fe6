namespace Agility.Sdk.Model.QuickApps
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.QuickApps.QuickAppSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "QuickAppSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppSummaryCollection : BaseCollection<Agility.Sdk.Model.QuickApps.QuickAppSummary, DalsaTix.Core.Model.QuickApps.QuickAppSummary>
    {
    }
}
