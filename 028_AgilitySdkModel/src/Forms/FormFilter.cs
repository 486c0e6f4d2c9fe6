namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormFilter>
    {
        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 3, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the use status.
        /// </summary>
        [DataMember(Name = "UseStatus", Order = 4, IsRequired = false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the use form type.
        /// </summary>
        [DataMember(Name = "UseFormType", Order = 6, IsRequired = false)]
        public bool UseFormType { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [DataMember(Name = "Language", Order = 7, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the apply runtime security.
        /// </summary>
        [DataMember(Name = "ApplyRuntimeSecurity", Order = 8, IsRequired = false)]
        public bool ApplyRuntimeSecurity { get; set; }

        /// <summary>
        /// Gets or sets the get localized form titles.
        /// </summary>
        [DataMember(Name = "GetLocalizedFormTitles", Order = 9, IsRequired = false)]
        public bool GetLocalizedFormTitles { get; set; }

        /// <summary>
        /// Gets or sets the return form image.
        /// </summary>
        [DataMember(Name = "ReturnFormImage", Order = 10, IsRequired = false)]
        public bool ReturnFormImage { get; set; }

        /// <summary>
        /// Gets or sets the return form image asset identity.
        /// </summary>
        [DataMember(Name = "ReturnFormImageAssetIdentity", Order = 11, IsRequired = false)]
        public bool ReturnFormImageAssetIdentity { get; set; }

        /// <summary>
        /// Gets or sets the ignore maintenance access.
        /// </summary>
        [DataMember(Name = "IgnoreMaintenanceAccess", Order = 12, IsRequired = false)]
        public bool IgnoreMaintenanceAccess { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormFilter();
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            coreModelObject.SearchText = this.SearchText;
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.FormStatus)this.Status;
            coreModelObject.UseStatus = this.UseStatus;
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.UseFormType = this.UseFormType;
            coreModelObject.Language = this.Language;
            coreModelObject.ApplyRuntimeSecurity = this.ApplyRuntimeSecurity;
            coreModelObject.GetLocalizedFormTitles = this.GetLocalizedFormTitles;
            coreModelObject.ReturnFormImage = this.ReturnFormImage;
            coreModelObject.ReturnFormImageAssetIdentity = this.ReturnFormImageAssetIdentity;
            coreModelObject.IgnoreMaintenanceAccess = this.IgnoreMaintenanceAccess;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            this.SearchText = coreModelObject.SearchText;
            this.Status = (Int16)coreModelObject.Status;
            this.UseStatus = coreModelObject.UseStatus;
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            this.UseFormType = coreModelObject.UseFormType;
            this.Language = coreModelObject.Language;
            this.ApplyRuntimeSecurity = coreModelObject.ApplyRuntimeSecurity;
            this.GetLocalizedFormTitles = coreModelObject.GetLocalizedFormTitles;
            this.ReturnFormImage = coreModelObject.ReturnFormImage;
            this.ReturnFormImageAssetIdentity = coreModelObject.ReturnFormImageAssetIdentity;
            this.IgnoreMaintenanceAccess = coreModelObject.IgnoreMaintenanceAccess;
        }
    }
}
