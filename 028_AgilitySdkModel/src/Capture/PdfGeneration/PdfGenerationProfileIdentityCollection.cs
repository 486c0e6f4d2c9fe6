namespace Agility.Sdk.Model.Capture.PdfGeneration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PdfGenerationProfileIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PdfGenerationProfileIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>
    {
    }
}
