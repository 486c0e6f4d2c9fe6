/*
 * Search criteria for virtual folder documents: reference, name and description, a field filter,
 * and a short ContentToReturn. The constructor gives FieldFilter an empty filter so conditions can
 * be added to it directly.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.VirtualFolders
{
    [DataContract]
    public class VirtualFolderDocumentFilter
    {
        public VirtualFolderDocumentFilter()
        {
            this.FieldFilter = new VirtualFolderFieldFilter();
        }

        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public VirtualFolderFieldFilter FieldFilter { get; set; }

        [DataMember]
        public short ContentToReturn { get; set; }
    }
}
