/*
 * Summarizes a folder type: its identity, lock holder and module, last change, and source control
 * status. Id, Version and Name have no storage of their own.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class FolderTypeSummary
    {
        public FolderTypeSummary()
        {
            // Identity is only set here, and there is no deserialization hook, so a payload
            // without Identity leaves it null and the forwarding properties then throw.
            Identity = new FolderTypeIdentity();
        }

        [DataMember]
        public FolderTypeIdentity Identity { get; set; }

        /// <summary>
        /// Id, Version and Name forward to Identity, as in DocumentGroupSummary.
        /// </summary>
        public string Id
        {
            get { return Identity.Id; }
            set { Identity.Id = value; }
        }

        public double Version
        {
            get { return Identity.Version; }
            set { Identity.Version = value; }
        }

        public string Name
        {
            get { return Identity.Name; }
            set { Identity.Name = value; }
        }

        /// <summary>
        /// LockedBy and LastModifiedBy are not initialized and may be null.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public TransConfModule LockedByModule { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember]
        public SourceControlItemStatus SourceControlStatus { get; set; }
    }
}
