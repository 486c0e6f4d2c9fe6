/*
 * Data contract for a virtual folder document: text fields, a reference, owner and subfolder ids,
 * and index data as name and value pairs. The constructor gives IndexData an empty collection, but
 * the data contract serializer skips constructors, so a received document lacking that member has
 * null IndexData.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.VirtualFolders
{
     [DataContract]
    public class VirtualFolderDocument
    {
         public VirtualFolderDocument()
         {
             this.IndexData = new VirtualFolderField2Collection();
         }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public string DataOwnerId { get; set; }

        [DataMember]
        public string SubfolderId { get; set; }

        [DataMember]
        public VirtualFolderField2Collection IndexData { get; set; }
    }

    public class VirtualFolderDocumentCollection : BaseCollection<VirtualFolderDocument>
    {

    }
}
