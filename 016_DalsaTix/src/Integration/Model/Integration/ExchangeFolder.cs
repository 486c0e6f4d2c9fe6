/*
 * Serializable types that describe a folder by id and name, plus a list type that serializes as a
 * collection contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Integration.Model.Integration
{
    [DataContract]    
    public class ExchangeFolder
    {
        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public string FolderName { get; set; }
    }

    [CollectionDataContract]    
    public class ExchangeFolderCollection : List<ExchangeFolder>
    {
    }
}
