/*
 * Carries a quick app record and its supporting data across the service contract, and maps it to
 * and from the core model of the same name. ConvertToCoreModel builds a fresh core object, and
 * ConvertFromCoreModel fills this instance from one, each walking the members in their data-member
 * order. Strings, the double version and the DateTime are copied as they are, and the permission
 * type crosses as an Int16 cast. Each nested member is handed to its own type's conversion only
 * when it is non-null. The two methods share no state and can be called in either order.
 */
namespace Agility.Sdk.Model.QuickApps
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.QuickApps.QuickAppWithSupportingData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QuickAppWithSupportingData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppWithSupportingData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppWithSupportingData>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 3, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the associated process.
        /// </summary>
        [DataMember(Name = "AssociatedProcess", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessWithData AssociatedProcess { get; set; }

        /// <summary>
        /// Gets or sets the design settings.
        /// </summary>
        [DataMember(Name = "DesignSettings", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.QuickApps.QuickAppDesignSettings DesignSettings { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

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
        /// Gets or sets the landing page id.
        /// </summary>
        [DataMember(Name = "LandingPageId", Order = 11, IsRequired = false)]
        public string LandingPageId { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified.
        /// </summary>
        [DataMember(Name = "LastModified", Order = 13, IsRequired = false)]
        public System.DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 14, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the package id.
        /// </summary>
        [DataMember(Name = "PackageId", Order = 15, IsRequired = false)]
        public string PackageId { get; set; }

        /// <summary>
        /// Gets or sets the resource permission type.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 16, IsRequired = false)]
        public Int16 ResourcePermissionType { get; set; }

        /// <summary>
        /// Gets or sets the aIagent provider.
        /// </summary>
        [DataMember(Name = "AIAgentProvider", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity AIAgentProvider { get; set; }

        /// <summary>
        /// Holds members the data contract serializer reads but this class does not declare, so
        /// they survive a read-and-write round trip of the SDK object; neither conversion below
        /// copies it, so that data does not reach the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppWithSupportingData ConvertToCoreModel()
        {
            // Built fresh on each call; any member not assigned below keeps whatever the core
            // type's constructor gives it, which is what a null nested member on this side leaves
            // in place.
            var coreModelObject = new DalsaTix.Core.Model.QuickApps.QuickAppWithSupportingData();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Version = this.Version;
            coreModelObject.Description = this.Description;
            // Each nested member is converted only when non-null, since calling ConvertToCoreModel
            // on a null reference would throw; a null here leaves the core member at its default
            // instead.
            if (this.AssociatedProcess != null)
            {
                coreModelObject.AssociatedProcess = this.AssociatedProcess.ConvertToCoreModel();
            }
            if (this.DesignSettings != null)
            {
                coreModelObject.DesignSettings = this.DesignSettings.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            if (this.ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }
            // The three ids are plain strings passed straight through, null or empty included,
            // with no check that they refer to anything.
            coreModelObject.WorkQueueQueryId = this.WorkQueueQueryId;
            coreModelObject.JobQueryId = this.JobQueryId;
            coreModelObject.LandingPageId = this.LandingPageId;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            // The same DateTime value, Kind included, is carried in both directions with no time
            // zone conversion.
            coreModelObject.LastModified = this.LastModified;
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            coreModelObject.PackageId = this.PackageId;
            // The wire carries the permission as an Int16 and this cast turns it into the core
            // PermissionType; C# enum casts do not check the value, so a number with no named
            // member, say 99, arrives in the core object unchanged.
            coreModelObject.ResourcePermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            if (this.AIAgentProvider != null)
            {
                coreModelObject.AIAgentProvider = this.AIAgentProvider.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppWithSupportingData coreModelObject)
        {
            // Runs ahead of every assignment, so a null argument is rejected by the validator
            // before any member of this instance is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This method fills an existing instance rather than returning a new one, so callers
            // construct the object first, as the nested branches below do for their own members.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
            this.Description = coreModelObject.Description;
            // A new SDK object is made only when the core member is non-null; when it is null the
            // assignment is skipped, so an instance filled a second time keeps whatever this
            // property held before rather than becoming null.
            if (coreModelObject.AssociatedProcess != null)
            {
                this.AssociatedProcess = new Agility.Sdk.Model.Processes.ProcessWithData();
                this.AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);
            }
            if (coreModelObject.DesignSettings != null)
            {
                this.DesignSettings = new Agility.Sdk.Model.QuickApps.QuickAppDesignSettings();
                this.DesignSettings.ConvertFromCoreModel(coreModelObject.DesignSettings);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
            this.WorkQueueQueryId = coreModelObject.WorkQueueQueryId;
            this.JobQueryId = coreModelObject.JobQueryId;
            this.LandingPageId = coreModelObject.LandingPageId;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            this.LastModified = coreModelObject.LastModified;
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            this.PackageId = coreModelObject.PackageId;
            // Reverse of the cast in ConvertToCoreModel: the enum's underlying number goes back
            // onto the wire as an Int16.
            this.ResourcePermissionType = (Int16)coreModelObject.ResourcePermissionType;
            // The AI provider identity follows the same null-guarded pattern, so a core object
            // with no provider leaves this property as it was.
            if (coreModelObject.AIAgentProvider != null)
            {
                this.AIAgentProvider = new Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity();
                this.AIAgentProvider.ConvertFromCoreModel(coreModelObject.AIAgentProvider);
            }
        }
    }
}
