/*
 * Site holds one site as a data contract: its identity, category, last editor and edit time, its
 * settings and the resource holding its lock. Both construction and deserialization run
 * Initialize, so SiteIdentity and Settings start non-null with a generated Id, while
 * CategoryIdentity, LastModifiedUser and LockedBy start null.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Common.Utilities;
    #region Site
    [DataContract]
    public class Site
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Site()
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// SiteIdentity Info
        /// </summary>
        [DataMember]
        public SiteIdentity SiteIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// CategoryIdentity Info
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// LastModified User Info
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedUser
        {
            get;
            set;
        }

        /// <summary>
        /// LastModified Time Info
        /// </summary>
        [DataMember]
        public DateTime LastModifiedTime
        {
            // Initialize never sets this, so it stays DateTime.MinValue until assigned or read
            // from serialized data.
            get;
            set;
        }

        /// <summary>
        /// SiteSettings Info
        /// </summary>
        [DataMember]
        public SiteSettings Settings
        {
            get;
            set;
        }

        /// <summary>
        /// ResourceIdentity Info
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// SiteIdentity must be created before its Id is assigned; swapping these lines would
        /// dereference null.
        /// </summary>
        private void Initialize()
        {
            this.SiteIdentity = new SiteIdentity();
            this.SiteIdentity.Id = BinaryConverter.GenerateGuid();
            Settings = new SiteSettings();
        }

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer skips constructors, so this supplies the defaults;
            // members present in the incoming data then overwrite them, including the generated
            // SiteIdentity.
            Initialize();
        }
    }
    #endregion
}
