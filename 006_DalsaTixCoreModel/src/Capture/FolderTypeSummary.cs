using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class FolderTypeSummary
    {
        [DataMember]
        public FolderTypeIdentity Identity { get; set; }

        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public TransConfModule LockedByModule { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }
    }
}
