/*
 * The data-contract input for uploading a source document to a target URL on an integration site.
 * It adds a content type, flags for record declaration and identifier mapping, and a retention
 * label string.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class SharepointUploadDocumentInput
    {
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        [DataMember]
        public SourceDocument SourceDocument { get; set; }

        [DataMember]
        public string TargetDocumentUrl { get; set; }

        [DataMember]
        public string DocumentContentType { get; set; }

        [DataMember]
        public bool DeclareAsRecord { get; set; }

        [DataMember]
        public bool UniqueIdentifierMapped { get; set; }

        [DataMember]
        public string RetentionLabel { get; set; }
    }
}
