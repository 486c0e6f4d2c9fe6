namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.SiteSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SiteSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SiteSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.SiteSummary>
    {
        /// <summary>
        /// Gets or sets the site identity.
        /// </summary>
        [DataMember(Name = "SiteIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.SiteIdentity SiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the header form.
        /// </summary>
        [DataMember(Name = "HeaderForm", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity HeaderForm { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the is vertical nav menu collapsible.
        /// </summary>
        [DataMember(Name = "IsVerticalNavMenuCollapsible", Order = 6, IsRequired = false)]
        public bool IsVerticalNavMenuCollapsible { get; set; }

        /// <summary>
        /// Gets or sets the is vertical nav menu collapsed.
        /// </summary>
        [DataMember(Name = "IsVerticalNavMenuCollapsed", Order = 7, IsRequired = false)]
        public bool IsVerticalNavMenuCollapsed { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.SiteSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.SiteSummary();
            if (this.SiteIdentity != null)
            {
                coreModelObject.SiteIdentity = this.SiteIdentity.ConvertToCoreModel();
            }
            if (this.HeaderForm != null)
            {
                coreModelObject.HeaderForm = this.HeaderForm.ConvertToCoreModel();
            }
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.IsVerticalNavMenuCollapsible = this.IsVerticalNavMenuCollapsible;
            coreModelObject.IsVerticalNavMenuCollapsed = this.IsVerticalNavMenuCollapsed;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.SiteSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SiteIdentity != null)
            {
                this.SiteIdentity = new Agility.Sdk.Model.Forms.SiteIdentity();
                this.SiteIdentity.ConvertFromCoreModel(coreModelObject.SiteIdentity);
            }
            if (coreModelObject.HeaderForm != null)
            {
                this.HeaderForm = new Agility.Sdk.Model.Forms.FormIdentity();
                this.HeaderForm.ConvertFromCoreModel(coreModelObject.HeaderForm);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.IsVerticalNavMenuCollapsible = coreModelObject.IsVerticalNavMenuCollapsible;
            this.IsVerticalNavMenuCollapsed = coreModelObject.IsVerticalNavMenuCollapsed;
        }
    }
}
