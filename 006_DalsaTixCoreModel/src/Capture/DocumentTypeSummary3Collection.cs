using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents a collection of DocumentTypeSummary3 objects. 
    /// This class does not have any new functionality or purpose.
    /// It was created to support API versioning.
    /// DO NOT use this class anymore!
    /// <see cref="//AssociatedDocumentType"/> to replace DocumentTypeSummary3.
    /// </summary>
    [CollectionDataContract]
    public class DocumentTypeSummary3Collection : BaseCollection<DocumentTypeSummary3>
    {
    }
}
