using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Upgrade.Forms
{
    /// <summary>
    /// Models the Folder during Upgrade process.
    /// </summary>
    [DataContract]
    public class Folder
    {
        /// <summary>
        /// Gets/Sets the Folder ID
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }
        /// <summary>
        /// Gets/Sets thet Folder Name
        /// </summary>
        [DataMember]
        public string FolderName { get; set; }
        /// <summary>
        /// Gets/Sets the LastModifiedDate of this folder
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }
        /// <summary>
        /// Gets/Sets the LastModified Resource of this folder
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }
        /// <summary>
        /// Gets/Sets the Solution Id of this folder
        /// </summary>
        [DataMember]
        public int SolutionId { get; set; }
    }
}
