namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.DocConversionProfileSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocConversionProfileSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocConversionProfileSummaryCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.DocConversionProfileSummary, DalsaTix.Core.Model.Capture.Import.DocConversionProfileSummary>
    {
    }
}
