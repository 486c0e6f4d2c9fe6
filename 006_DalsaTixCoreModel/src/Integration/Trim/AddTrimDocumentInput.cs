using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Trim
{
    /// <summary>
    /// The input of adding or checking in a document in records management: the file, the folder
    /// it goes to, and the metadata it gets.
    /// </summary>
    [DataContract]
    public class AddTrimDocumentInput
    {
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        [DataMember]
        public string RelativePath { get; set; }

        [DataMember]
        public string FolderTitle { get; set; }

        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string DocumentTitle { get; set; }

        [DataMember]
        public bool DeclareAsRecord { get; set; }

        [DataMember]
        public string RecordType { get; set; }

        [DataMember]
        public DocumentFieldCollection DocumentFields { get; set; }

        [DataMember]
        public string RecordNumber { get; set; }

        [DataMember]
        public bool IgnoreMetadataUpdateFailures { get; set; }
    }
}
