namespace Agility.Sdk.Model.SourceControl
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SourceControl.SourceControlItemSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SourceControlItemSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlItemSummaryCollection : BaseCollection<Agility.Sdk.Model.SourceControl.SourceControlItemSummary, DalsaTix.Core.Model.SourceControl.SourceControlItemSummary>
    {
    }
}
