/*
 * Converts a site record between its serializable SDK shape and the core model shape, in both
 * directions. ConvertToCoreModel builds a new core Site and copies each member onto it, while
 * ConvertFromCoreModel fills the current instance from a core Site. Each reference member is
 * converted through its own type's matching method, and only when it is non-null. LastModifiedTime
 * is a value type and is copied directly both ways.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Site"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Site", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Site : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Site>
    {
        /// <summary>
        /// Gets or sets the site identity.
        /// </summary>
        [DataMember(Name = "SiteIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.SiteIdentity SiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the last modified time.
        /// </summary>
        [DataMember(Name = "LastModifiedTime", Order = 4, IsRequired = false)]
        public System.DateTime LastModifiedTime { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// The data contract serializer keeps members it does not recognise here, so they survive a
        /// read and re-write; neither conversion method copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Site ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Site();
            // Without this check, converting an unset member would call ConvertToCoreModel on
            // null; an unset SDK member leaves the core member at whatever the new core object
            // holds.
            if (this.SiteIdentity != null)
            {
                coreModelObject.SiteIdentity = this.SiteIdentity.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }
            // Copied without a check because DateTime cannot be null; an unset value travels as
            // default(DateTime), which is DateTime.MinValue.
            coreModelObject.LastModifiedTime = this.LastModifiedTime;
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            // The core object is new on each call, so later edits to it do not touch this SDK
            // instance.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Site coreModelObject)
        {
            // The core argument is checked first because every following line reads members from
            // it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only non-null core members are converted; for a null one, the matching property here
            // is not assigned.
            if (coreModelObject.SiteIdentity != null)
            {
                // A fresh SDK object is created because ConvertFromCoreModel fills an existing
                // instance rather than returning one.
                this.SiteIdentity = new Agility.Sdk.Model.Forms.SiteIdentity();
                this.SiteIdentity.ConvertFromCoreModel(coreModelObject.SiteIdentity);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            // Copied directly, as in ConvertToCoreModel.
            this.LastModifiedTime = coreModelObject.LastModifiedTime;
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
        }
    }
}
