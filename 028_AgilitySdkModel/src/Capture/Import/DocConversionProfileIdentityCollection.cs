namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.DocConversionProfileIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocConversionProfileIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocConversionProfileIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>
    {
    }
}
