namespace Agility.Sdk.Model.Capture.Scanning
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ScanVrsProfileSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScanVrsProfileSummaryCollection : BaseCollection<Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileSummary, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileSummary>
    {
    }
}
