/*
 * Typed collection of FolderTypeSummary2 items, marked as a data contract collection for
 * serialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class FolderTypeSummary2Collection : BaseCollection<FolderTypeSummary2>
    {
        public FolderTypeSummary2Collection()
            : base()
        {
        }
    }
}
