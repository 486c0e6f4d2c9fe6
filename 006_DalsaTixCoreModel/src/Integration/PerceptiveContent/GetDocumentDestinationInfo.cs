using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class GetDocumentDestinationInfo
    {
        [DataMember]
        public short DocumentSaveLocationType { get; set; }

        [DataMember]
        public string TargetFileName { get; set; }

        [DataMember]
        public string TargetFilePath { get; set; }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public bool Checkout { get; set; }

        [DataMember]
        public bool Overwrite { get; set; }
    }
}
