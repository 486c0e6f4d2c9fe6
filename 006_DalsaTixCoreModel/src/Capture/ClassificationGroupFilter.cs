/*
 * Holds filter settings for classification groups: a status with a switch to apply it, a category,
 * a resource, search text, a date range and three boolean restrictions. Initialize sets the
 * defaults for construction and again before DataContractSerializer fills the instance, so members
 * absent from the incoming data keep those defaults.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class ClassificationGroupFilter
    {
        #region Constructor
        public ClassificationGroupFilter()
        {
            Initialize();
        }
        #endregion

        #region Data Members
        [DataMember]
        public bool UseStatus { get; set; }

        [DataMember]
        public CaptureItemStatus Status { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public ResourceIdentity Resource { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// StartDate and EndDate have no DataMember attribute, so they are not part of the data
        /// contract and are null after deserialization whatever the sender set.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool IgnoreMaintenanceAccess { get; set; }

        [DataMember]
        public bool ProtectedOnly { get; set; }

        [DataMember]
        public bool QuickClassificationEnabledOnly { get; set; }

        #endregion
        #region Private Functions
        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
            Category = null;
            UseStatus = false;
            // Status starts as Saved while UseStatus starts false; Category and Resource stay null
            // and SearchText is an empty string rather than null.
            Status = CaptureItemStatus.Saved;
            Resource = null;
            SearchText = string.Empty;
            IgnoreMaintenanceAccess = false;
            ProtectedOnly = false;
            QuickClassificationEnabledOnly = false;
        }
        #endregion
        #region On Desrializing
        /// <summary>
        ///     Handle operations about to be excuted during the deserializing.
        /// </summary>
        /// <param name="context">The <seealso cref="StreamingContext" /> details to be used.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
