/*
 * Carries a folder type across the SDK data contract and converts it to and from the core
 * FolderType, one member at a time. Strings, the bool and the date are copied directly, the Int16
 * members are cast to and from core enumerations, and each nested identity, form set or collection
 * goes through its own conversion methods, but only when it is non-null. ConvertToCoreModel builds
 * a fresh core object from this one, while ConvertFromCoreModel overwrites this object's members
 * from a core object that it checks for null first. ExtensionData takes part in neither
 * conversion, so unknown contract members survive serialization but not a trip through the core
 * model.
 */
namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FolderType"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FolderType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderType>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 4, IsRequired = false)]
        public Int16 Status { get; set; }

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
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the locked by module.
        /// </summary>
        [DataMember(Name = "LockedByModule", Order = 8, IsRequired = false)]
        public Int16 LockedByModule { get; set; }

        /// <summary>
        /// Gets or sets the field groups.
        /// </summary>
        [DataMember(Name = "FieldGroups", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FieldGroupCollection FieldGroups { get; set; }

        /// <summary>
        /// Gets or sets the parent folder type.
        /// </summary>
        [DataMember(Name = "ParentFolderType", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeIdentity ParentFolderType { get; set; }

        /// <summary>
        /// Gets or sets the child folder types.
        /// </summary>
        [DataMember(Name = "ChildFolderTypes", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeCollection ChildFolderTypes { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the name template.
        /// </summary>
        [DataMember(Name = "NameTemplate", Order = 13, IsRequired = false)]
        public string NameTemplate { get; set; }

        /// <summary>
        /// Gets or sets the process subfolders for validation.
        /// </summary>
        [DataMember(Name = "ProcessSubfoldersForValidation", Order = 14, IsRequired = false)]
        public bool ProcessSubfoldersForValidation { get; set; }

        /// <summary>
        /// Gets or sets the forms.
        /// </summary>
        [DataMember(Name = "Forms", Order = 15, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CaptureForms Forms { get; set; }

        /// <summary>
        /// Gets or sets the resource access tokens.
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 16, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets the resource permission type.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 17, IsRequired = false)]
        public Int16 ResourcePermissionType { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember(Name = "Comments", Order = 18, IsRequired = false)]
        public string Comments { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.FolderType ConvertToCoreModel()
        {
            // Starts from a new core object, so any member skipped below because its SDK value is
            // null keeps whatever the core type's constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Capture.FolderType();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Name = this.Name;
            coreModelObject.Description = this.Description;
            // The cast only reinterprets the number: C# enum casts do no range check, so a short
            // value that names no CaptureItemStatus member still passes through unchanged.
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.CaptureItemStatus)this.Status;
            // DateTime is a value type, so the date is copied with its Kind as it is; no time-zone
            // conversion happens here.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            // LastModifiedUser and LockedBy are both ResourceIdentity values, each converted on
            // its own, so the two never share one core instance.
            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            // Same unchecked numeric cast as Status; ResourcePermissionType below follows the same
            // rule.
            coreModelObject.LockedByModule = (DalsaTix.Core.Model.Enumerations.TransConfModule)this.LockedByModule;
            if (this.FieldGroups != null)
            {
                // A new empty core collection is created and handed to
                // ConvertCollectionToCoreModel to be filled, so an empty SDK collection yields an
                // empty core collection, while a null one leaves the core member unset.
                coreModelObject.FieldGroups = new DalsaTix.Core.Model.Capture.FieldGroupCollection();
                this.FieldGroups.ConvertCollectionToCoreModel(coreModelObject.FieldGroups);
            }
            // The parent is carried only as an identity, whereas ChildFolderTypes holds full
            // FolderType objects, so the nesting runs downward through children and not back up
            // through the parent.
            if (this.ParentFolderType != null)
            {
                coreModelObject.ParentFolderType = this.ParentFolderType.ConvertToCoreModel();
            }
            if (this.ChildFolderTypes != null)
            {
                coreModelObject.ChildFolderTypes = new DalsaTix.Core.Model.Capture.FolderTypeCollection();
                // Each child is itself a FolderType, so converting this collection converts the
                // children's own members as well.
                this.ChildFolderTypes.ConvertCollectionToCoreModel(coreModelObject.ChildFolderTypes);
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.NameTemplate = this.NameTemplate;
            coreModelObject.ProcessSubfoldersForValidation = this.ProcessSubfoldersForValidation;
            // Forms is a single object rather than a collection, so it uses ConvertToCoreModel
            // directly instead of a collection fill.
            if (this.Forms != null)
            {
                coreModelObject.Forms = this.Forms.ConvertToCoreModel();
            }
            if (this.ResourceAccessTokens != null)
            {
                coreModelObject.ResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertCollectionToCoreModel(coreModelObject.ResourceAccessTokens);
            }
            coreModelObject.ResourcePermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            coreModelObject.Comments = this.Comments;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FolderType coreModelObject)
        {
            // The argument is checked first, before any member of this object is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When the core Identity is null this branch is skipped and this.Identity keeps its
            // current value, so refilling an object that was already filled can leave earlier
            // nested values in place; the same holds for every null-guarded member below.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.FolderTypeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            // Reads the enum's numeric value back as Int16, mirroring the cast in
            // ConvertToCoreModel, so a Status of 3 sent to the core comes back as 3.
            this.Status = (Int16)coreModelObject.Status;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedUser != null)
            {
                // A fresh SDK ResourceIdentity is created and filled, so this object never holds
                // the core instance itself.
                this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            // Reverse of the LockedByModule cast in ConvertToCoreModel; the numeric value is kept
            // as it is.
            this.LockedByModule = (Int16)coreModelObject.LockedByModule;
            if (coreModelObject.FieldGroups != null)
            {
                // A new SDK collection is filled from the core one, so this object's FieldGroups
                // is never the core collection instance.
                this.FieldGroups = new Agility.Sdk.Model.Capture.FieldGroupCollection();
                this.FieldGroups.ConvertFromCoreModel(coreModelObject.FieldGroups);
            }
            if (coreModelObject.ParentFolderType != null)
            {
                // Only the parent's identity is rebuilt here; the full parent folder type is not
                // part of this conversion.
                this.ParentFolderType = new Agility.Sdk.Model.Capture.FolderTypeIdentity();
                this.ParentFolderType.ConvertFromCoreModel(coreModelObject.ParentFolderType);
            }
            if (coreModelObject.ChildFolderTypes != null)
            {
                // Children are rebuilt as SDK FolderType objects through the collection, so the
                // nesting below this folder type is carried across in the same pass.
                this.ChildFolderTypes = new Agility.Sdk.Model.Capture.FolderTypeCollection();
                this.ChildFolderTypes.ConvertFromCoreModel(coreModelObject.ChildFolderTypes);
            }
            if (coreModelObject.Category != null)
            {
                // Category stays an identity on both sides, converted by CategoryIdentity's own
                // method.
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.NameTemplate = coreModelObject.NameTemplate;
            this.ProcessSubfoldersForValidation = coreModelObject.ProcessSubfoldersForValidation;
            if (coreModelObject.Forms != null)
            {
                // Forms is rebuilt as a new CaptureForms and filled from the core object instead
                // of being shared with it.
                this.Forms = new Agility.Sdk.Model.Capture.CaptureForms();
                this.Forms.ConvertFromCoreModel(coreModelObject.Forms);
            }
            if (coreModelObject.ResourceAccessTokens != null)
            {
                this.ResourceAccessTokens = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                // Access tokens follow the same pattern as the other collections: create an empty
                // SDK collection, then fill it from the core collection.
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            }
            // Reverse of the permission-type cast, so the numeric value survives a round trip
            // through the core model.
            this.ResourcePermissionType = (Int16)coreModelObject.ResourcePermissionType;
            this.Comments = coreModelObject.Comments;
        }
    }
}
