namespace Agility.Sdk.Model.Audit
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Audit.AuditEntry"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AuditEntry", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuditEntry : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Audit.AuditEntry>
    {
        /// <summary>
        /// Gets or sets the target process.
        /// </summary>
        [DataMember(Name = "TargetProcess", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity TargetProcess { get; set; }

        /// <summary>
        /// Gets or sets the target resource.
        /// </summary>
        [DataMember(Name = "TargetResource", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity TargetResource { get; set; }

        /// <summary>
        /// Gets or sets the audit type.
        /// </summary>
        [DataMember(Name = "AuditType", Order = 3, IsRequired = false)]
        public Int16 AuditType { get; set; }

        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        [DataMember(Name = "Resource", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        [DataMember(Name = "ResourceId", Order = 5, IsRequired = false)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the resource name.
        /// </summary>
        [DataMember(Name = "ResourceName", Order = 6, IsRequired = false)]
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets or sets the target resource id.
        /// </summary>
        [DataMember(Name = "TargetResourceId", Order = 7, IsRequired = false)]
        public string TargetResourceId { get; set; }

        /// <summary>
        /// Gets or sets the target process id.
        /// </summary>
        [DataMember(Name = "TargetProcessId", Order = 8, IsRequired = false)]
        public string TargetProcessId { get; set; }

        /// <summary>
        /// Gets or sets the audit time.
        /// </summary>
        [DataMember(Name = "AuditTime", Order = 9, IsRequired = false)]
        public System.DateTime AuditTime { get; set; }

        /// <summary>
        /// Gets or sets the audit description.
        /// </summary>
        [DataMember(Name = "AuditDescription", Order = 10, IsRequired = false)]
        public string AuditDescription { get; set; }

        /// <summary>
        /// Gets or sets the audit entry description.
        /// </summary>
        [DataMember(Name = "AuditEntryDescription", Order = 11, IsRequired = false)]
        public string AuditEntryDescription { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 12, IsRequired = false)]
        public int Category { get; set; }

        /// <summary>
        /// Gets or sets the category description.
        /// </summary>
        [DataMember(Name = "CategoryDescription", Order = 13, IsRequired = false)]
        public string CategoryDescription { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        [DataMember(Name = "Level", Order = 14, IsRequired = false)]
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the level description.
        /// </summary>
        [DataMember(Name = "LevelDescription", Order = 15, IsRequired = false)]
        public string LevelDescription { get; set; }

        /// <summary>
        /// Gets or sets the source IP.
        /// </summary>
        [DataMember(Name = "SourceIP", Order = 16, IsRequired = false)]
        public string SourceIP { get; set; }

        /// <summary>
        /// Gets or sets the user session count.
        /// </summary>
        [DataMember(Name = "UserSessionCount", Order = 17, IsRequired = false)]
        public int? UserSessionCount { get; set; }

        /// <summary>
        /// Gets or sets the target category id.
        /// </summary>
        [DataMember(Name = "TargetCategoryId", Order = 18, IsRequired = false)]
        public string TargetCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the user session count per category.
        /// </summary>
        [DataMember(Name = "UserSessionCountPerCategory", Order = 19, IsRequired = false)]
        public int? UserSessionCountPerCategory { get; set; }

        /// <summary>
        /// Gets or sets the license volume used.
        /// </summary>
        [DataMember(Name = "LicenseVolumeUsed", Order = 20, IsRequired = false)]
        public int? LicenseVolumeUsed { get; set; }

        /// <summary>
        /// Gets or sets the target job id.
        /// </summary>
        [DataMember(Name = "TargetJobId", Order = 21, IsRequired = false)]
        public string TargetJobId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Audit.AuditEntry ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Audit.AuditEntry();
            if (this.TargetProcess != null)
            {
                coreModelObject.TargetProcess = this.TargetProcess.ConvertToCoreModel();
            }
            if (this.TargetResource != null)
            {
                coreModelObject.TargetResource = this.TargetResource.ConvertToCoreModel();
            }
            coreModelObject.AuditType = (DalsaTix.Common.Audit.AuditEntryType)this.AuditType;
            if (this.Resource != null)
            {
                coreModelObject.Resource = this.Resource.ConvertToCoreModel();
            }
            coreModelObject.ResourceId = this.ResourceId;
            coreModelObject.ResourceName = this.ResourceName;
            coreModelObject.TargetResourceId = this.TargetResourceId;
            coreModelObject.TargetProcessId = this.TargetProcessId;
            coreModelObject.AuditTime = this.AuditTime;
            coreModelObject.AuditDescription = this.AuditDescription;
            coreModelObject.AuditEntryDescription = this.AuditEntryDescription;
            coreModelObject.Category = this.Category;
            coreModelObject.CategoryDescription = this.CategoryDescription;
            coreModelObject.Level = this.Level;
            coreModelObject.LevelDescription = this.LevelDescription;
            coreModelObject.SourceIP = this.SourceIP;
            coreModelObject.UserSessionCount = this.UserSessionCount;
            coreModelObject.TargetCategoryId = this.TargetCategoryId;
            coreModelObject.UserSessionCountPerCategory = this.UserSessionCountPerCategory;
            coreModelObject.LicenseVolumeUsed = this.LicenseVolumeUsed;
            coreModelObject.TargetJobId = this.TargetJobId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Audit.AuditEntry coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.TargetProcess != null)
            {
                this.TargetProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.TargetProcess.ConvertFromCoreModel(coreModelObject.TargetProcess);
            }
            if (coreModelObject.TargetResource != null)
            {
                this.TargetResource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.TargetResource.ConvertFromCoreModel(coreModelObject.TargetResource);
            }
            this.AuditType = (Int16)coreModelObject.AuditType;
            if (coreModelObject.Resource != null)
            {
                this.Resource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            this.ResourceId = coreModelObject.ResourceId;
            this.ResourceName = coreModelObject.ResourceName;
            this.TargetResourceId = coreModelObject.TargetResourceId;
            this.TargetProcessId = coreModelObject.TargetProcessId;
            this.AuditTime = coreModelObject.AuditTime;
            this.AuditDescription = coreModelObject.AuditDescription;
            this.AuditEntryDescription = coreModelObject.AuditEntryDescription;
            this.Category = coreModelObject.Category;
            this.CategoryDescription = coreModelObject.CategoryDescription;
            this.Level = coreModelObject.Level;
            this.LevelDescription = coreModelObject.LevelDescription;
            this.SourceIP = coreModelObject.SourceIP;
            this.UserSessionCount = coreModelObject.UserSessionCount;
            this.TargetCategoryId = coreModelObject.TargetCategoryId;
            this.UserSessionCountPerCategory = coreModelObject.UserSessionCountPerCategory;
            this.LicenseVolumeUsed = coreModelObject.LicenseVolumeUsed;
            this.TargetJobId = coreModelObject.TargetJobId;
        }
    }
}
