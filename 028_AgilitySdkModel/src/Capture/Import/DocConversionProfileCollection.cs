namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.DocConversionProfileCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocConversionProfileCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocConversionProfileCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.DocumentConversionProfile, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile>
    {
    }
}
