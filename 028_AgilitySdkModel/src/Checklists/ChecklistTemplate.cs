namespace Agility.Sdk.Model.Checklists
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Checklists.ChecklistTemplate"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ChecklistTemplate", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistTemplate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Checklists.ChecklistTemplate>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the display text.
        /// </summary>
        [DataMember(Name = "DisplayText", Order = 4, IsRequired = false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the checklist items.
        /// </summary>
        [DataMember(Name = "ChecklistItems", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Checklists.ChecklistItemCollection ChecklistItems { get; set; }

        /// <summary>
        /// Gets or sets the record to PI.
        /// </summary>
        [DataMember(Name = "RecordToPI", Order = 9, IsRequired = false)]
        public bool RecordToPI { get; set; }

        /// <summary>
        /// Gets or sets the response id.
        /// </summary>
        [DataMember(Name = "ResponseId", Order = 10, IsRequired = false)]
        public int ResponseId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Checklists.ChecklistTemplate ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Checklists.ChecklistTemplate();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Id = this.Id;
            coreModelObject.Description = this.Description;
            coreModelObject.DisplayText = this.DisplayText;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.ChecklistItems != null)
            {
                coreModelObject.ChecklistItems = new DalsaTix.Core.Model.Checklists.ChecklistItemCollection();
                this.ChecklistItems.ConvertCollectionToCoreModel(coreModelObject.ChecklistItems);
            }
            coreModelObject.RecordToPI = this.RecordToPI;
            coreModelObject.ResponseId = this.ResponseId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Checklists.ChecklistTemplate coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Id = coreModelObject.Id;
            this.Description = coreModelObject.Description;
            this.DisplayText = coreModelObject.DisplayText;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.ChecklistItems != null)
            {
                this.ChecklistItems = new Agility.Sdk.Model.Checklists.ChecklistItemCollection();
                this.ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            }
            this.RecordToPI = coreModelObject.RecordToPI;
            this.ResponseId = coreModelObject.ResponseId;
        }
    }
}
