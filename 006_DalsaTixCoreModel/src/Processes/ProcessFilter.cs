/*
 * Carries the criteria for a process query as a serializable object with no logic of its own: enum
 * selectors, identity references, search text and boolean switches. Several values sit beside
 * flags with matching names, such as Status and UseStatus or ResourceForAccessCheck and
 * UseResourceId, yet nothing here ties them together, so whatever reads the filter decides how
 * they combine.
 */
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessFilter
    {
        /// <summary>
        /// Only UseAccessToken gets a non-default start value; every other flag starts false, the
        /// enums at their zero value and the reference members null.
        /// </summary>
        public ProcessFilter()
        {
            // No deserialization hook repeats this, so a filter received through the data contract
            // serializer keeps the message's value, or false when the member is missing.
            UseAccessToken = true;
        }

        [DataMember]
        public AccessType AccessType
        {
            get;
            set;
        }

        [DataMember]
        public ProcessStatusType Status
        {
            get;
            set;
        }

        [DataMember]
        public bool UseStatus
        {
            get;
            set;
        }

        [DataMember]
        public ProcessType ProcessType
        {
            get;
            set;
        }
        [DataMember]
        public CategoryIdentity Category
        {
            get;
            set;
        }
        [DataMember]
        public ProcessIdentity AssociatedCase
        {
            get;
            set;
        }
        /// <summary>
        /// Another filter object nested inside this one; it stays null until a caller assigns it.
        /// </summary>
        [DataMember]
        public OpenProcessFilter OpenProcessFilter
        {
            get;
            set;
        }
        [DataMember]
        public bool UseAccessToken
        {
            get;
            set;
        }
        [DataMember]
        public ResourceIdentity ProcessOwner
        {
            get;
            set;
        }
        [DataMember]
        public bool UseSkinning
        {
            get;
            set;
        }
        [DataMember]
        public bool SupportSkinning
        {
            get;
            set;
        }
        [DataMember]
        public string SearchText
        {
            get;
            set;
        }
        [DataMember]
        public bool IncludeSubcategories
        {
            get;
            set;
        }
        [DataMember]
        public bool IncludeSkins
        {
            get;
            set;
        }
        [DataMember]
        public bool UseCaptureEnabled
        {
            get;
            set;
        }
        [DataMember]
        public bool AllVersions
        {
            get;
            set;
        }
        [DataMember]
        public bool ReturnResourceNames
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [use process type].
        /// </summary>
        /// <value><c>true</c> if [use process type]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool UseProcessType { get; set; }
        
        [DataMember]
        public bool UseResourceId
        {
            get;
            set;
        }
        [DataMember]
        public ResourceIdentity ResourceForAccessCheck
        {
            get;
            set;
        }
        [DataMember]
        public bool IncludeCustomServices
        {
            get;
            set;
        }
        /// <summary>
        /// Like every flag here except UseAccessToken, this is false until set.
        /// </summary>
        [DataMember]
        public bool CheckACL
        {
            get;
            set;
        }
    }
}
