namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormTemplateFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormTemplateFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormTemplateFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormTemplateFilter>
    {
        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the touch enabled.
        /// </summary>
        [DataMember(Name = "TouchEnabled", Order = 3, IsRequired = false)]
        public bool TouchEnabled { get; set; }

        /// <summary>
        /// Gets or sets the use touch enabled.
        /// </summary>
        [DataMember(Name = "UseTouchEnabled", Order = 4, IsRequired = false)]
        public bool UseTouchEnabled { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 5, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the ignore maintenance access.
        /// </summary>
        [DataMember(Name = "IgnoreMaintenanceAccess", Order = 6, IsRequired = false)]
        public bool IgnoreMaintenanceAccess { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormTemplateFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormTemplateFilter();
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.TouchEnabled = this.TouchEnabled;
            coreModelObject.UseTouchEnabled = this.UseTouchEnabled;
            coreModelObject.SearchText = this.SearchText;
            coreModelObject.IgnoreMaintenanceAccess = this.IgnoreMaintenanceAccess;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormTemplateFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            this.TouchEnabled = coreModelObject.TouchEnabled;
            this.UseTouchEnabled = coreModelObject.UseTouchEnabled;
            this.SearchText = coreModelObject.SearchText;
            this.IgnoreMaintenanceAccess = coreModelObject.IgnoreMaintenanceAccess;
        }
    }
}
