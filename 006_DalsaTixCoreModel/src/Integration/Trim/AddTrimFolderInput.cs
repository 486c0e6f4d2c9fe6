using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Trim
{
    /// <summary>
    /// The input of a records-management folder creation: where and under which titles the folder
    /// is made, and the metadata it gets.
    /// </summary>
    [DataContract]
    public class AddTrimFolderInput
    {
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        [DataMember]
        public string RelativePath { get; set; }

        [DataMember]
        public string MainFolderTitle { get; set; }

        [DataMember]
        public string FolderTitle { get; set; }

        [DataMember]
        public string RecordType { get; set; }

        [DataMember]
        public DocumentFieldCollection DocumentFields { get; set; }

        [DataMember]
        public bool IgnoreMetadataUpdateFailures { get; set; }
    }
}
