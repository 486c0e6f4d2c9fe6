/*
 * Identifies a virtual folder by id and name, with ToString giving "FolderId:{id},
 * FolderName:{name}" in the invariant culture. The file also declares a collection data contract
 * whose items are VirtualFolderContent.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.VirtualFolders
{
     [DataContract]
    public class VirtualFolderIdentity
    {
        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public string FolderName { get; set; }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "FolderId:{0}, FolderName:{1}", FolderId, FolderName);
        }
    }

     [CollectionDataContractAttribute]
     public class VirtualFolderContentCollection : BaseCollection<VirtualFolderContent>
     {

     }
}
