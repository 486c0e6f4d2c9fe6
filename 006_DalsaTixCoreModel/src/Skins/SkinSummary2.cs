using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    /// <summary>
    /// Skin Summary, the various central attribute details for the skin
    /// </summary>
    [DataContract]
    public class SkinSummary2
    {
        /// <summary>
        /// Every reference property except Comments starts as an empty identity, so readers can
        /// skip null checks on a new summary.
        /// </summary>
        public SkinSummary2()
        {
            SkinIdentity = new SkinIdentity();
            Category = new CategoryIdentity();
            LockedBy = new ResourceIdentity();
            // LastModified is a resource identity for who made the change; the date lives in
            // LastModifiedDate, which is not set here and stays DateTime.MinValue until assigned.
            LastModified = new ResourceIdentity();
            AssociatedTemplate = new ProcessIdentity();
        }

        #region properties

        /// <summary>
        /// Gets &amp; sets the SkinIdentity
        /// </summary>
       
        [DataMember]
        public SkinIdentity SkinIdentity {get;set;}


        /// <summary>
        /// Gets &amp; sets the LockedBy
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets &amp; sets the Category
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets &amp; sets the LastModifiedDate
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets &amp; sets the LastModified
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModified { get; set; }
        
        /// <summary>
        /// Gets or Sets AssociatedTemplate
        /// </summary>
        [DataMember]
        public ProcessIdentity AssociatedTemplate { get; set; }

        /// <summary>
        /// Gets &amp; sets the Comments
        /// </summary>
        [DataMember]
        public string Comments { get; set; }
        #endregion
    }
}
