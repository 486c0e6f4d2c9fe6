/*
 * Carries a quick app's summary across the SDK contract and converts it to and from the core model
 * one member at a time, in the same order as the data members. Strings and the date are copied
 * straight across. Each nested identity is converted through its own ConvertToCoreModel or
 * ConvertFromCoreModel, and the two Int16 members are cast to and from core enumerations. A null
 * nested member is skipped in either direction rather than copied as null, so the target keeps
 * whatever it already held for that member. ExtensionData takes no part in conversion and only
 * keeps unknown members across serialization.
 */
namespace Agility.Sdk.Model.QuickApps
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.QuickApps.QuickAppSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QuickAppSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppSummary>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.QuickApps.QuickAppIdentity Id { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified.
        /// </summary>
        [DataMember(Name = "LastModified", Order = 4, IsRequired = false)]
        public System.DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the cNJform.
        /// </summary>
        [DataMember(Name = "CNJForm", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity CNJForm { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the cNJform link.
        /// </summary>
        [DataMember(Name = "CNJFormLink", Order = 7, IsRequired = false)]
        public string CNJFormLink { get; set; }

        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the work queue query id.
        /// </summary>
        [DataMember(Name = "WorkQueueQueryId", Order = 9, IsRequired = false)]
        public string WorkQueueQueryId { get; set; }

        /// <summary>
        /// Gets or sets the job query id.
        /// </summary>
        [DataMember(Name = "JobQueryId", Order = 10, IsRequired = false)]
        public string JobQueryId { get; set; }

        /// <summary>
        /// Gets or sets the landing page.
        /// </summary>
        [DataMember(Name = "LandingPage", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity LandingPage { get; set; }

        /// <summary>
        /// Gets or sets the aIagent provider.
        /// </summary>
        [DataMember(Name = "AIAgentProvider", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity AIAgentProvider { get; set; }

        /// <summary>
        /// Gets or sets the landing page link.
        /// </summary>
        [DataMember(Name = "LandingPageLink", Order = 13, IsRequired = false)]
        public string LandingPageLink { get; set; }

        /// <summary>
        /// Gets or sets the work queue definition identity.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinitionIdentity", Order = 14, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkQueueDefinitionIdentity { get; set; }

        /// <summary>
        /// Gets or sets the package id.
        /// </summary>
        [DataMember(Name = "PackageId", Order = 15, IsRequired = false)]
        public string PackageId { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        [DataMember(Name = "Image", Order = 16, IsRequired = false)]
        public Agility.Sdk.Model.Assets.AssetIdentity Image { get; set; }

        /// <summary>
        /// Gets or sets the resource permission type.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 17, IsRequired = false)]
        public Int16 ResourcePermissionType { get; set; }

        /// <summary>
        /// Gets or sets the app type.
        /// </summary>
        [DataMember(Name = "AppType", Order = 18, IsRequired = false)]
        public Int16 AppType { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 19, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppSummary ConvertToCoreModel()
        {
            // A fresh core object is the target on every call, so a skipped null member keeps
            // whatever value the new core object starts with.
            var coreModelObject = new DalsaTix.Core.Model.QuickApps.QuickAppSummary();
            // Id can be null after deserialization because IsRequired is false and no constructor
            // runs; the guard keeps ConvertToCoreModel from being called on a null reference.
            if (this.Id != null)
            {
                coreModelObject.Id = this.Id.ConvertToCoreModel();
            }
            // Strings are assigned by reference, so a null or empty description reaches the core
            // object unchanged.
            coreModelObject.Description = this.Description;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            // DateTime is a value type, so the whole value is copied, Kind included; a message
            // without LastModified deserializes to DateTime.MinValue, and that is what the core
            // object receives.
            coreModelObject.LastModified = this.LastModified;
            if (this.CNJForm != null)
            {
                coreModelObject.CNJForm = this.CNJForm.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            // CNJFormLink is copied on its own and is neither derived from nor checked against
            // CNJForm.
            coreModelObject.CNJFormLink = this.CNJFormLink;
            if (this.ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }
            // The query ids are plain strings, not identity objects, so they pass through with no
            // conversion and no null check.
            coreModelObject.WorkQueueQueryId = this.WorkQueueQueryId;
            coreModelObject.JobQueryId = this.JobQueryId;
            if (this.LandingPage != null)
            {
                coreModelObject.LandingPage = this.LandingPage.ConvertToCoreModel();
            }
            if (this.AIAgentProvider != null)
            {
                coreModelObject.AIAgentProvider = this.AIAgentProvider.ConvertToCoreModel();
            }
            coreModelObject.LandingPageLink = this.LandingPageLink;
            // WorkQueueDefinitionIdentity, WorkQueueQueryId and JobQueryId are each copied
            // independently; nothing here checks that they refer to related objects.
            if (this.WorkQueueDefinitionIdentity != null)
            {
                coreModelObject.WorkQueueDefinitionIdentity = this.WorkQueueDefinitionIdentity.ConvertToCoreModel();
            }
            coreModelObject.PackageId = this.PackageId;
            // Image, like every nested member, is converted by its own type; this class copies
            // none of its inner fields.
            if (this.Image != null)
            {
                coreModelObject.Image = this.Image.ConvertToCoreModel();
            }
            // Casting the Int16 to the core enum does no range check. A value such as 99 with no
            // named member still becomes that enum value, and the 0 left by an omitted member
            // becomes the enum's zero value.
            coreModelObject.ResourcePermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            coreModelObject.AppType = (DalsaTix.Core.Model.Enumerations.QuickAppType)this.AppType;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppSummary coreModelObject)
        {
            // The argument is checked before any member of this object is read or written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This method overwrites only the identities the core object actually has. A null core
            // Id leaves this.Id as it was, so filling a reused object keeps the identity from an
            // earlier call.
            if (coreModelObject.Id != null)
            {
                // A new SDK identity is created for each non-null member instead of refilling the
                // existing one, so an identity object held elsewhere from an earlier call is not
                // changed.
                this.Id = new Agility.Sdk.Model.QuickApps.QuickAppIdentity();
                this.Id.ConvertFromCoreModel(coreModelObject.Id);
            }
            // Plain members are assigned without a null check, so unlike the identities, a null
            // Description does overwrite an earlier value.
            this.Description = coreModelObject.Description;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            this.LastModified = coreModelObject.LastModified;
            if (coreModelObject.CNJForm != null)
            {
                this.CNJForm = new Agility.Sdk.Model.Forms.FormIdentity();
                this.CNJForm.ConvertFromCoreModel(coreModelObject.CNJForm);
            }
            // LockedBy and LastModifiedBy each get their own new ResourceIdentity, even when the
            // core object refers to the same resource in both, so the two SDK members are always
            // distinct objects.
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            this.CNJFormLink = coreModelObject.CNJFormLink;
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
            this.WorkQueueQueryId = coreModelObject.WorkQueueQueryId;
            this.JobQueryId = coreModelObject.JobQueryId;
            if (coreModelObject.LandingPage != null)
            {
                this.LandingPage = new Agility.Sdk.Model.Forms.FormIdentity();
                this.LandingPage.ConvertFromCoreModel(coreModelObject.LandingPage);
            }
            if (coreModelObject.AIAgentProvider != null)
            {
                this.AIAgentProvider = new Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity();
                this.AIAgentProvider.ConvertFromCoreModel(coreModelObject.AIAgentProvider);
            }
            this.LandingPageLink = coreModelObject.LandingPageLink;
            if (coreModelObject.WorkQueueDefinitionIdentity != null)
            {
                this.WorkQueueDefinitionIdentity = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                this.WorkQueueDefinitionIdentity.ConvertFromCoreModel(coreModelObject.WorkQueueDefinitionIdentity);
            }
            this.PackageId = coreModelObject.PackageId;
            if (coreModelObject.Image != null)
            {
                this.Image = new Agility.Sdk.Model.Assets.AssetIdentity();
                this.Image.ConvertFromCoreModel(coreModelObject.Image);
            }
            // The enum is cast to Int16 for the contract. A value that fits in Int16 comes back as
            // the same enum value when ConvertToCoreModel casts it again.
            this.ResourcePermissionType = (Int16)coreModelObject.ResourcePermissionType;
            this.AppType = (Int16)coreModelObject.AppType;
            // Category is the last member, matching data member order 19; a null core category
            // leaves any earlier SDK Category in place.
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }
    }
}
