namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FolderTypeSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FolderTypeSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderTypeSummaryCollection : BaseCollection<Agility.Sdk.Model.Capture.FolderTypeSummary, DalsaTix.Core.Model.Capture.FolderTypeSummary>
    {
    }
}
