using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// FolderTypeFilter class
    /// </summary>
    [DataContract]
    public class FolderTypeFilter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FolderTypeFilter()
        {
            // The constructor sets the same defaults as OnDeserializing, so a filter built in code
            // and one read from the wire start out alike.
            Initialize();
        }

        /// <summary>
        /// Indicates whether use status, status filter will only work when this property is true.
        /// </summary>
        [DataMember]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [DataMember]
        public CaptureItemStatus Status { get; set; }
        /// <summary>
        /// Category
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }
        /// <summary>
        /// Resource
        /// </summary>
        [DataMember]
        public ResourceIdentity Resource { get; set; }
        /// <summary>
        /// Search Text
        /// </summary>
        [DataMember]
        public String SearchText { get; set; }
        /// <summary>
        /// Start date 
        /// </summary>
        public System.Nullable<System.DateTime> StartDate { get; set; }
        /// <summary>
        /// End date
        /// </summary>
        public System.Nullable<System.DateTime> EndDate { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the filtering should include items marked as "IsUnderMaintenance"
        /// </summary>
        [DataMember]
        public bool IgnoreMaintenanceAccess { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the filtering should only return Batches and Documents that are protected
        /// </summary>
        [DataMember]
        public bool ProtectedOnly { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // Category, Resource and SearchText start unset. Status is only a placeholder while
            // UseStatus is false.
            Category = null;
            UseStatus = false;
            Status = CaptureItemStatus.Saved;
            Resource = null;
            // StartDate and EndDate carry no DataMember, so they are never exchanged and are not
            // reset here; after deserialization they are always null.
            SearchText = string.Empty;
            IgnoreMaintenanceAccess = false;
            ProtectedOnly = false;
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the folder type filter
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not call the constructor. This runs before members
            // are read, so any member missing from the payload keeps the defaults above.
            Initialize();
        }
    }
}
