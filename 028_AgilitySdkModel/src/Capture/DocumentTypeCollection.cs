namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentTypeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocumentTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeCollection : BaseCollection<Agility.Sdk.Model.Capture.DocumentType, DalsaTix.Core.Model.Capture.DocumentType>
    {
    }
}
