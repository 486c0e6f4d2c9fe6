namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using PredefinedDocumentTypeModel = global::DalsaTix.Core.Model.CaptureSolutions.PredefinedDocumentType;

    /// <summary>
    /// PredefinedDocumentTypeCollection.
    /// </summary>
    [CollectionDataContract(Name = "PredefinedDocumentTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PredefinedDocumentTypeCollection : BaseCollection<PredefinedDocumentType, PredefinedDocumentTypeModel>
    {
    }
}
