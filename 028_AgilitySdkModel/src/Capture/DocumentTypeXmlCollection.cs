namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentTypeXmlCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocumentTypeXmlCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeXmlCollection : BaseCollection<Agility.Sdk.Model.Capture.DocumentTypeXml, DalsaTix.Core.Model.Capture.DocumentTypeXml>
    {
    }
}
