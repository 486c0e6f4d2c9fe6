namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocumentTypeIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.DocumentTypeIdentity, DalsaTix.Core.Model.Capture.DocumentTypeIdentity>
    {
    }
}
