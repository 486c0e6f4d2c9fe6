/*
 * Typed collection of Folder items used as the Folders data member.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class FolderCollection : BaseCollection<Folder>
    {
        public FolderCollection()
            : base()
        {
        }
    }
}
