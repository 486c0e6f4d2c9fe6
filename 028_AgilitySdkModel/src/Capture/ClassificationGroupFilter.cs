namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.ClassificationGroupFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ClassificationGroupFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationGroupFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ClassificationGroupFilter>
    {
        /// <summary>
        /// Gets or sets the use status.
        /// </summary>
        [DataMember(Name = "UseStatus", Order = 1, IsRequired = false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        [DataMember(Name = "Resource", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Resource { get; set; }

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
        /// Gets or sets the protected only.
        /// </summary>
        [DataMember(Name = "ProtectedOnly", Order = 7, IsRequired = false)]
        public bool ProtectedOnly { get; set; }

        /// <summary>
        /// Gets or sets the quick classification enabled only.
        /// </summary>
        [DataMember(Name = "QuickClassificationEnabledOnly", Order = 8, IsRequired = false)]
        public bool QuickClassificationEnabledOnly { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.ClassificationGroupFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.ClassificationGroupFilter();
            coreModelObject.UseStatus = this.UseStatus;
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.CaptureItemStatus)this.Status;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.Resource != null)
            {
                coreModelObject.Resource = this.Resource.ConvertToCoreModel();
            }
            coreModelObject.SearchText = this.SearchText;
            coreModelObject.IgnoreMaintenanceAccess = this.IgnoreMaintenanceAccess;
            coreModelObject.ProtectedOnly = this.ProtectedOnly;
            coreModelObject.QuickClassificationEnabledOnly = this.QuickClassificationEnabledOnly;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ClassificationGroupFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UseStatus = coreModelObject.UseStatus;
            this.Status = (Int16)coreModelObject.Status;
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.Resource != null)
            {
                this.Resource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            this.SearchText = coreModelObject.SearchText;
            this.IgnoreMaintenanceAccess = coreModelObject.IgnoreMaintenanceAccess;
            this.ProtectedOnly = coreModelObject.ProtectedOnly;
            this.QuickClassificationEnabledOnly = coreModelObject.QuickClassificationEnabledOnly;
        }
    }
}
