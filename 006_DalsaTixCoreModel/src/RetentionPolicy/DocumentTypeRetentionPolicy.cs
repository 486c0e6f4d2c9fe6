/*
 * A data contract holding one retention rule for a document type: its DocumentTypeId, a
 * RetentionPolicyDuration, a RetentionMode, a KeepDocumentsForever flag and an Id, each marked
 * IsRequired = false. DocumentTypeRetentionPolicyCollection.AddUnique keys these rules by
 * DocumentTypeId, so only the first rule for a given id is kept when rules are merged.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    /// <summary>
    /// RetentionPolicy
    /// </summary>
    [DataContract]
    public class DocumentTypeRetentionPolicy
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentTypeRetentionPolicy()
        {
            // Created here so a policy made with new always has a duration to read or edit; a
            // fresh RetentionPolicyDuration starts at Years = 1 with the other parts at zero.
            RetentionDuration = new RetentionPolicyDuration();
        }

        /// <summary>
        /// DocumentTypeId
        /// </summary>
        [DataMember(IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// RetentionDuration
        /// </summary>
        [DataMember(IsRequired = false)]
        public RetentionPolicyDuration RetentionDuration { get; set; }

        /// <summary>
        /// RetentionMode
        /// </summary>
        [DataMember(IsRequired = false)]
        public RetentionMode RetentionMode { get; set; }

        /// <summary>
        /// KeepDocumentsForever
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool KeepDocumentsForever { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Id { get; set; }
    }
}
