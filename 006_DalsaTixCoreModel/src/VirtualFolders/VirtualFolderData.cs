/*
 * Serializable record of one virtual folder's subfolder id, name, parent folder id and data owner
 * id, plus a plain collection of these records that carries no collection data contract attribute.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.VirtualFolders
{
     [DataContract]
    public class VirtualFolderData
    {
        [DataMember]
        public string SubfolderId { get; set; }
        [DataMember]
        public string FolderName { get; set; }
        [DataMember]
        public string ParentFolderId { get; set; }
        [DataMember]
        public string DataOwnerId { get; set; }
    }

    public class VirtualFolderDataCollection : BaseCollection<VirtualFolderData>
    {
    
    }
}
