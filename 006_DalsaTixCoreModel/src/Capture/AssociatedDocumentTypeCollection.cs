using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents a collection of AssociatedDocumentType objects.
    /// </summary>
    [CollectionDataContract]
    public class AssociatedDocumentTypeCollection : BaseCollection<AssociatedDocumentType>
    {
    }
}
