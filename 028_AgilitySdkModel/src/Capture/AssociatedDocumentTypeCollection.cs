using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of AssociatedDocumentType
    /// </summary>
    [CollectionDataContract(Name = "AssociatedDocumentTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssociatedDocumentTypeCollection : BaseCollection<AssociatedDocumentType, CoreModel.Capture.AssociatedDocumentType>
    {
    }
}
