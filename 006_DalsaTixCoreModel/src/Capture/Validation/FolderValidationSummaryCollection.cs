/*
 * Serializable collection of FolderValidationSummary items, adding no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [CollectionDataContract]
    public class FolderValidationSummaryCollection : BaseCollection<FolderValidationSummary>
    {
    }
}
