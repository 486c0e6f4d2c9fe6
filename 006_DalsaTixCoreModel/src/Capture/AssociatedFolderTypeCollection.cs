using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents a collection of AssociatedFolderType objects.
    /// </summary>
    [CollectionDataContract]
    public class AssociatedFolderTypeCollection : BaseCollection<AssociatedFolderType>
    {
    }
}
