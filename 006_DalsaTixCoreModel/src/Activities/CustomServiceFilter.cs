using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceFilter
    /// </summary>
    [DataContract]
    public class CustomServiceFilter
    {

        /// <summary>
        /// Constructor to initialize the category identitity and customservice group identity objects
        /// </summary>
        public CustomServiceFilter()
        {
            // Category and group start non-null so their Ids can be set directly; ResourceIdentity
            // is not initialized and stays null until assigned.
            Category = new CategoryIdentity();
            this.CustomServiceGroup = new CustomServiceGroupIdentity();
        }

        /// <summary>
        /// Property to get/set search text
        /// </summary>
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Property to get/set category
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Property to get/set customservice group
        /// </summary>
        [DataMember]
        public CustomServiceGroupIdentity CustomServiceGroup { get; set; }

        /// <summary>
        /// Property to get/set ResourceIdentity
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Property to get/set ProcessStatusType
        /// </summary>
        [DataMember]
        public ProcessStatusType Status { get; set; }

        /// <summary>
        /// Property to get/set UseStatus
        /// </summary>
        [DataMember]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Property to get/set UseAccessToken
        /// </summary>
        [DataMember]
        public bool UseAccessToken { get; set; }

        /// <summary>
        /// Property to get/set AccessType
        /// </summary>
        [DataMember]
        public AccessType AccessType { get; set; }
    }
}
