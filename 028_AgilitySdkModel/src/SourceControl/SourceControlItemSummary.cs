namespace Agility.Sdk.Model.SourceControl
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SourceControl.SourceControlItemSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SourceControlItemSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlItemSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.SourceControlItemSummary>
    {
        /// <summary>
        /// Gets or sets the source control item identity.
        /// </summary>
        [DataMember(Name = "SourceControlItemIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.SourceControl.SourceControlItemIdentity SourceControlItemIdentity { get; set; }

        /// <summary>
        /// Gets or sets the item type.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 2, IsRequired = false)]
        public Int16 ItemType { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the checked out by.
        /// </summary>
        [DataMember(Name = "CheckedOutBy", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity CheckedOutBy { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 5, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [DataMember(Name = "Comment", Order = 8, IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the working folder.
        /// </summary>
        [DataMember(Name = "WorkingFolder", Order = 9, IsRequired = false)]
        public string WorkingFolder { get; set; }

        /// <summary>
        /// Gets or sets the is shared capture project.
        /// </summary>
        [DataMember(Name = "IsSharedCaptureProject", Order = 10, IsRequired = false)]
        public bool IsSharedCaptureProject { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SourceControl.SourceControlItemSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SourceControl.SourceControlItemSummary();
            if (this.SourceControlItemIdentity != null)
            {
                coreModelObject.SourceControlItemIdentity = this.SourceControlItemIdentity.ConvertToCoreModel();
            }
            coreModelObject.ItemType = (DalsaTix.Core.Model.Enumerations.SourceControlItemType)this.ItemType;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.CheckedOutBy != null)
            {
                coreModelObject.CheckedOutBy = this.CheckedOutBy.ConvertToCoreModel();
            }
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.SourceControlItemStatus)this.Status;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            coreModelObject.Comment = this.Comment;
            coreModelObject.WorkingFolder = this.WorkingFolder;
            coreModelObject.IsSharedCaptureProject = this.IsSharedCaptureProject;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.SourceControlItemSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SourceControlItemIdentity != null)
            {
                this.SourceControlItemIdentity = new Agility.Sdk.Model.SourceControl.SourceControlItemIdentity();
                this.SourceControlItemIdentity.ConvertFromCoreModel(coreModelObject.SourceControlItemIdentity);
            }
            this.ItemType = (Int16)coreModelObject.ItemType;
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.CheckedOutBy != null)
            {
                this.CheckedOutBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.CheckedOutBy.ConvertFromCoreModel(coreModelObject.CheckedOutBy);
            }
            this.Status = (Int16)coreModelObject.Status;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            this.Comment = coreModelObject.Comment;
            this.WorkingFolder = coreModelObject.WorkingFolder;
            this.IsSharedCaptureProject = coreModelObject.IsSharedCaptureProject;
        }
    }
}
