namespace Agility.Sdk.Model.Capture.PdfGeneration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PdfGenerationProfileSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PdfGenerationProfileSummaryCollection : BaseCollection<Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileSummary, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileSummary>
    {
    }
}
