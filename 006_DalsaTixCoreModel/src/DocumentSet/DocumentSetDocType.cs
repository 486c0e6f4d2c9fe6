using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class DocumentSetDocType
    {
        [DataMember]
        public DocumentSetDocTypeIdentity DocumentSetDocTypeIdentity { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DocumentSetDocTypeFieldCollection Fields { get; set; }
    }
}
