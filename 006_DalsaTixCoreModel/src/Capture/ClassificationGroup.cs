using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class ClassificationGroup
    {
        [DataMember]
        public ClassificationGroupIdentity Identity { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public CaptureItemStatus Status { get; set; }

        [DataMember]
        public bool IsShared { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public DocumentGroupIdentityCollection DocumentGroups { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public TransConfModule LockedByModule { get; set; }

        [DataMember]
        public bool ClassificationOnlineLearningEnabled { get; set; }

        [DataMember]
        public long ClassificationMaxDocCount { get; set; }

        [DataMember]
        public string ClassificationOnlineLearningFolderId { get; set; }

        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        [DataMember]
        public bool OverwriteDocumentTypes { get; set; }

        [DataMember]
        public DocumentTypeIdentityCollection OverwrittenDocumentTypes { get; set; }
    }
}
