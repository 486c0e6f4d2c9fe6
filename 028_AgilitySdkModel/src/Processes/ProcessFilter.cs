namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessFilter>
    {
        /// <summary>
        /// Gets or sets the access type.
        /// </summary>
        [DataMember(Name = "AccessType", Order = 1, IsRequired = false)]
        public Int16 AccessType { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the use status.
        /// </summary>
        [DataMember(Name = "UseStatus", Order = 3, IsRequired = false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Gets or sets the process type.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 4, IsRequired = false)]
        public Int16 ProcessType { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the associated case.
        /// </summary>
        [DataMember(Name = "AssociatedCase", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity AssociatedCase { get; set; }

        /// <summary>
        /// Gets or sets the open process filter.
        /// </summary>
        [DataMember(Name = "OpenProcessFilter", Order = 7, IsRequired = false)]
        public Int16 OpenProcessFilter { get; set; }

        /// <summary>
        /// Gets or sets the use access token.
        /// </summary>
        [DataMember(Name = "UseAccessToken", Order = 8, IsRequired = false)]
        public bool UseAccessToken { get; set; }

        /// <summary>
        /// Gets or sets the process owner.
        /// </summary>
        [DataMember(Name = "ProcessOwner", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ProcessOwner { get; set; }

        /// <summary>
        /// Gets or sets the use skinning.
        /// </summary>
        [DataMember(Name = "UseSkinning", Order = 10, IsRequired = false)]
        public bool UseSkinning { get; set; }

        /// <summary>
        /// Gets or sets the support skinning.
        /// </summary>
        [DataMember(Name = "SupportSkinning", Order = 11, IsRequired = false)]
        public bool SupportSkinning { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 12, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the include subcategories.
        /// </summary>
        [DataMember(Name = "IncludeSubcategories", Order = 13, IsRequired = false)]
        public bool IncludeSubcategories { get; set; }

        /// <summary>
        /// Gets or sets the include skins.
        /// </summary>
        [DataMember(Name = "IncludeSkins", Order = 14, IsRequired = false)]
        public bool IncludeSkins { get; set; }

        /// <summary>
        /// Gets or sets the use capture enabled.
        /// </summary>
        [DataMember(Name = "UseCaptureEnabled", Order = 15, IsRequired = false)]
        public bool UseCaptureEnabled { get; set; }

        /// <summary>
        /// Gets or sets the all versions.
        /// </summary>
        [DataMember(Name = "AllVersions", Order = 16, IsRequired = false)]
        public bool AllVersions { get; set; }

        /// <summary>
        /// Gets or sets the return resource names.
        /// </summary>
        [DataMember(Name = "ReturnResourceNames", Order = 17, IsRequired = false)]
        public bool ReturnResourceNames { get; set; }

        /// <summary>
        /// Gets or sets the use process type.
        /// </summary>
        [DataMember(Name = "UseProcessType", Order = 18, IsRequired = false)]
        public bool UseProcessType { get; set; }

        /// <summary>
        /// Gets or sets the use resource id.
        /// </summary>
        [DataMember(Name = "UseResourceId", Order = 19, IsRequired = false)]
        public bool UseResourceId { get; set; }

        /// <summary>
        /// Gets or sets the resource for access check.
        /// </summary>
        [DataMember(Name = "ResourceForAccessCheck", Order = 20, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceForAccessCheck { get; set; }

        /// <summary>
        /// Gets or sets the include custom services.
        /// </summary>
        [DataMember(Name = "IncludeCustomServices", Order = 21, IsRequired = false)]
        public bool IncludeCustomServices { get; set; }

        /// <summary>
        /// Gets or sets the check ACL.
        /// </summary>
        [DataMember(Name = "CheckACL", Order = 22, IsRequired = false)]
        public bool CheckACL { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessFilter();
            coreModelObject.AccessType = (DalsaTix.Core.Model.Enumerations.AccessType)this.AccessType;
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.ProcessStatusType)this.Status;
            coreModelObject.UseStatus = this.UseStatus;
            coreModelObject.ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)this.ProcessType;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.AssociatedCase != null)
            {
                coreModelObject.AssociatedCase = this.AssociatedCase.ConvertToCoreModel();
            }
            coreModelObject.OpenProcessFilter = (DalsaTix.Core.Model.Enumerations.OpenProcessFilter)this.OpenProcessFilter;
            coreModelObject.UseAccessToken = this.UseAccessToken;
            if (this.ProcessOwner != null)
            {
                coreModelObject.ProcessOwner = this.ProcessOwner.ConvertToCoreModel();
            }
            coreModelObject.UseSkinning = this.UseSkinning;
            coreModelObject.SupportSkinning = this.SupportSkinning;
            coreModelObject.SearchText = this.SearchText;
            coreModelObject.IncludeSubcategories = this.IncludeSubcategories;
            coreModelObject.IncludeSkins = this.IncludeSkins;
            coreModelObject.UseCaptureEnabled = this.UseCaptureEnabled;
            coreModelObject.AllVersions = this.AllVersions;
            coreModelObject.ReturnResourceNames = this.ReturnResourceNames;
            coreModelObject.UseProcessType = this.UseProcessType;
            coreModelObject.UseResourceId = this.UseResourceId;
            if (this.ResourceForAccessCheck != null)
            {
                coreModelObject.ResourceForAccessCheck = this.ResourceForAccessCheck.ConvertToCoreModel();
            }
            coreModelObject.IncludeCustomServices = this.IncludeCustomServices;
            coreModelObject.CheckACL = this.CheckACL;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AccessType = (Int16)coreModelObject.AccessType;
            this.Status = (Int16)coreModelObject.Status;
            this.UseStatus = coreModelObject.UseStatus;
            this.ProcessType = (Int16)coreModelObject.ProcessType;
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.AssociatedCase != null)
            {
                this.AssociatedCase = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.AssociatedCase.ConvertFromCoreModel(coreModelObject.AssociatedCase);
            }
            this.OpenProcessFilter = (Int16)coreModelObject.OpenProcessFilter;
            this.UseAccessToken = coreModelObject.UseAccessToken;
            if (coreModelObject.ProcessOwner != null)
            {
                this.ProcessOwner = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ProcessOwner.ConvertFromCoreModel(coreModelObject.ProcessOwner);
            }
            this.UseSkinning = coreModelObject.UseSkinning;
            this.SupportSkinning = coreModelObject.SupportSkinning;
            this.SearchText = coreModelObject.SearchText;
            this.IncludeSubcategories = coreModelObject.IncludeSubcategories;
            this.IncludeSkins = coreModelObject.IncludeSkins;
            this.UseCaptureEnabled = coreModelObject.UseCaptureEnabled;
            this.AllVersions = coreModelObject.AllVersions;
            this.ReturnResourceNames = coreModelObject.ReturnResourceNames;
            this.UseProcessType = coreModelObject.UseProcessType;
            this.UseResourceId = coreModelObject.UseResourceId;
            if (coreModelObject.ResourceForAccessCheck != null)
            {
                this.ResourceForAccessCheck = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceForAccessCheck.ConvertFromCoreModel(coreModelObject.ResourceForAccessCheck);
            }
            this.IncludeCustomServices = coreModelObject.IncludeCustomServices;
            this.CheckACL = coreModelObject.CheckACL;
        }
    }
}
