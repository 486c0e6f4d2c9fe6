using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class UpdateDocumentInput
    {
        [DataMember]
        public string PerceptiveContentDocumentId { get; set; }

        [DataMember]
        public short DocumentSourceLocation { get; set; }

        [DataMember]
        public SourceDocument SourceDocument { get; set; }

        [DataMember]
        public string DrawerName { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public string DocumentName { get; set; }

        [DataMember]
        public string DocumentType { get; set; }

        [DataMember]
        public IntegrationDataCollection CustomProperties { get; set; }

        [DataMember]
        public IntegrationDataCollection DocumentProperties { get; set; }

        [DataMember]
        public bool ChangeLocation { get; set; }
    }
}
