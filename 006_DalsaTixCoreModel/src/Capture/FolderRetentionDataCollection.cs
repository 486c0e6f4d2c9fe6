using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a collection of Folder retention data objects
    /// </summary>
    [CollectionDataContract]
    public class FolderRetentionDataCollection : BaseCollection<FolderRetentionData>
    {
    }
}
