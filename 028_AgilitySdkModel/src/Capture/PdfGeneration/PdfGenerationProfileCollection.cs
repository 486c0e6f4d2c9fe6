namespace Agility.Sdk.Model.Capture.PdfGeneration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PdfGenerationProfileCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PdfGenerationProfileCollection : BaseCollection<Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfile, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile>
    {
    }
}
