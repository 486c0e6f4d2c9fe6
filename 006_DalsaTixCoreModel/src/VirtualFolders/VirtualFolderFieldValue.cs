/*
 * Serializable name and value pair whose object-typed Value serializes only for types the data
 * contract serializer knows, plus a collection data contract for lists of these pairs.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.VirtualFolders
{
     [DataContract]
    public class VirtualFolderFieldValue
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public object Value { get; set; }
    }

     [CollectionDataContractAttribute]
     public class VirtualFolderFieldValueCollection : BaseCollection<VirtualFolderFieldValue>
     {

     }
}
