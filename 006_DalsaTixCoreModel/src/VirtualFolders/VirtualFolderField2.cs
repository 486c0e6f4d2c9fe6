/*
 * Serializable name and value pair, with Value typed as object, that
 * VirtualFolderDocument.IndexData holds, plus a collection data contract for lists of them.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.VirtualFolders
{
     [DataContract]
    public class VirtualFolderField2
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public object Value { get; set; }

        
    }
     [CollectionDataContractAttribute]
     public class VirtualFolderField2Collection : BaseCollection<VirtualFolderField2>
     {

     }
}
