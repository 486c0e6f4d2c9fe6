/*
 * One entry of a virtual folder's contents: its parent folder and subfolder, a folder name, a
 * document's reference, name and description, and a collection of field values.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.VirtualFolders
{
    [DataContract]
    public class VirtualFolderContent
    {
        public VirtualFolderContent()
        {
            // Both folders and the field collection are created here, so a new instance can be
            // filled in, for example by setting Subfolder.FolderId, without null checks.
            this.Subfolder = new VirtualFolder();
            this.ParentFolder = new VirtualFolder();
            this.Fields = new VirtualFolderFieldValueCollection();
        }

        [DataMember]
        public VirtualFolder Subfolder { get; set; }

        [DataMember]
        public VirtualFolder ParentFolder { get; set; }

        [DataMember]
        public string FolderName { get; set; }

        [DataMember]
        public string DocumentReference { get; set; }

        [DataMember]
        public string DocumentName { get; set; }

        [DataMember]
        public string DocumentDescription { get; set; }

        [DataMember]
        public VirtualFolderFieldValueCollection Fields { get; set; }
    }
}
