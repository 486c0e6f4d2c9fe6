using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.SourceControl
{
    /// <summary>
    /// Summary information about a source control item.
    /// 
    /// Additional information like comments, history are consider in the details and
    /// not retrieved in the summary level.
    /// </summary>
    [DataContract]
    public class SourceControlItemSummary
    {
        #region constructor
        /// <summary>
        /// A new summary never holds null identity, category or resource references, so a caller
        /// can read their members without a null check even when nothing has been assigned.
        /// </summary>
        public SourceControlItemSummary()
        {
            SourceControlItemIdentity = new SourceControlItemIdentity();
            // An empty CategoryIdentity stands for the default category rather than for a missing
            // one.
            this.Category = new CategoryIdentity();
            this.CheckedOutBy = new ResourceIdentity();
            // The date defaults to the local time of construction, so an unset summary looks
            // freshly modified instead of carrying DateTime.MinValue.
            this.LastModifiedDate = System.DateTime.Now;
            // CheckedOutBy and LastModifiedBy get separate instances, so changing one never alters
            // the other.
            this.LastModifiedBy = new ResourceIdentity();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the identity of the source control item.
        /// </summary>
        [DataMember]
        public SourceControlItemIdentity SourceControlItemIdentity { get; set; }

        /// <summary>
        /// The type of the source control item.
        /// </summary>
        [DataMember]
        public SourceControlItemType ItemType { get; set; }

        /// <summary>
        /// Category the source control item is placed into. This can be an empty category if its the default category.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Resource which last checked out the source control item.
        /// </summary>
        [DataMember]
        public ResourceIdentity CheckedOutBy { get; set; }

        /// <summary>
        /// Gets or sets the source control status.
        /// </summary>
        [DataMember]
        public SourceControlItemStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the date the source control item was last modified.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the resource who last modified the node.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the CheckedInComments of the node.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the working folder for the node on disk.
        /// </summary>
        [DataMember]
        public string WorkingFolder { get; set; }

        /// <summary>
        /// Gets or sets the IsSharedCaptureProject
        /// </summary>
        [DataMember]
        public bool IsSharedCaptureProject { get; set; }
        #endregion
    }
}
