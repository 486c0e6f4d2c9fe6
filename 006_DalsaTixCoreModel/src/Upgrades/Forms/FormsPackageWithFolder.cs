/*
 * Pairs a form name with the id of its folder, and defines collection types for these pairs and
 * for Folder objects.
 */
using DalsaTix.Core.Upgrade.Forms;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Upgrades.Forms
{
    [DataContract]
    public class FormWithFolder
    {
        [DataMember]
        public string FormName { get; set; }
        [DataMember]
        public string FolderId { get; set; }
    }

    public class FormWithFolderCollection : BaseCollection<FormWithFolder>
    {
    }

    public class FolderCollection : BaseCollection<Folder>
    {
    }
}
