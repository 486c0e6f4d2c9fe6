namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormTemplateSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormTemplateSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormTemplateSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormTemplateSummary>
    {
        /// <summary>
        /// Gets or sets the form template identity.
        /// </summary>
        [DataMember(Name = "FormTemplateIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormTemplateIdentity FormTemplateIdentity { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the last modified by name.
        /// </summary>
        [DataMember(Name = "LastModifiedByName", Order = 4, IsRequired = false)]
        public string LastModifiedByName { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime? LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the source control status.
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 6, IsRequired = false)]
        public Int16 SourceControlStatus { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormTemplateSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormTemplateSummary();
            if (this.FormTemplateIdentity != null)
            {
                coreModelObject.FormTemplateIdentity = this.FormTemplateIdentity.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.LastModifiedByName = this.LastModifiedByName;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.SourceControlStatus = (DalsaTix.Core.Model.Enumerations.SourceControlItemStatus)this.SourceControlStatus;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormTemplateSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.FormTemplateIdentity != null)
            {
                this.FormTemplateIdentity = new Agility.Sdk.Model.Forms.FormTemplateIdentity();
                this.FormTemplateIdentity.ConvertFromCoreModel(coreModelObject.FormTemplateIdentity);
            }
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
            this.LastModifiedByName = coreModelObject.LastModifiedByName;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.SourceControlStatus = (Int16)coreModelObject.SourceControlStatus;
        }
    }
}
