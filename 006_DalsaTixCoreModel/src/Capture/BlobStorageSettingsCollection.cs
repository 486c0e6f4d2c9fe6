/*
 * Serializable collection of BlobStorageSettings items that adds nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The collection contract makes data contract serializers write the items as a list.
    /// </summary>
    [CollectionDataContract]
    public class BlobStorageSettingsCollection : BaseCollection<BlobStorageSettings>
    {
    }
}
