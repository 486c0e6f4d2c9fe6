/*
 * Defines the quick app data contracts that the SDK serializes under one shared XML namespace, and
 * maps each of them to and from a core model type. Each class pairs DataMember properties with two
 * methods: ConvertToCoreModel builds a new core object, and ConvertFromCoreModel copies a core
 * object's values into this instance after a null check on its argument. Constructors create the
 * nested SDK objects up front, so ConvertFromCoreModel can fill them in place instead of
 * allocating new ones. Enumeration values travel on the wire as shorts and are cast to and from
 * the core enum types during conversion.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.QuickApps;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using core = DalsaTix.Core.Model;
using coreProcesses = DalsaTix.Core.Model.Processes;
using SdkProcesses = Agility.Sdk.Model.Processes;
using SdkResources = Agility.Sdk.Model.Resources;
using SdkIntegration = Agility.Sdk.Model.Integration;

using Agility.Sdk.Model.Integration.GenerativeAI;

#pragma warning disable 1591
namespace Agility.Sdk.Model.QuickApps
{
    [DataContract(Name = "ExposedProcessesFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExposedProcessesFilter : IExtensibleDataObject, ICoreModelConvertible<core.QuickApps.ExposedProcessesFilter>
    {
        public ExposedProcessesFilter()
        {
            // Starts false, which is also what a bool holds when nothing sets it, so objects built
            // in code and objects left untouched agree.
            this.SynchronousOnly = false;
        }

        [DataMember(Name = "SynchronousOnly", Order = 0, IsRequired = false)]
        public bool SynchronousOnly { get; set; }

        /// <summary>
        /// Through IExtensibleDataObject, DataContractSerializer stores incoming members this
        /// contract doesn't declare here and writes them back out, so a newer sender's data
        /// survives a round trip through this class.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Each call returns a new core filter, and this object holds no reference to it
        /// afterwards.
        /// </summary>
        public core.QuickApps.ExposedProcessesFilter ConvertToCoreModel()
        {
            return new core.QuickApps.ExposedProcessesFilter()
            {
                SynchronousOnly = this.SynchronousOnly
            };
        }
        public void ConvertFromCoreModel(core.QuickApps.ExposedProcessesFilter coreModelObject)
        {
            // The null check runs before any value is copied.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SynchronousOnly = coreModelObject.SynchronousOnly;
        }
    }

    [DataContract(Name = "KeyDataField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class KeyDataField : IExtensibleDataObject, ICoreModelConvertible<core.QuickApps.KeyDataField>
    {
        public KeyDataField()
        {
            // VarId starts as an empty string rather than null, and all three flags start false.
            this.VarId = string.Empty;
            this.UseInWorkQueueQuery = false;
            this.UseInJobQuery = false;
            this.UsedInWorkType = false;
        }

        [DataMember(Name = "VarId", Order = 0, IsRequired = false)]
        public string VarId { get; set; }

        [DataMember(Name = "UseInWorkQueueQuery", Order = 1, IsRequired = false)]
        public bool UseInWorkQueueQuery { get; set; }

        [DataMember(Name = "UseInJobQuery", Order = 2, IsRequired = false)]
        public bool UseInJobQuery { get; set; }

        [DataMember(Name = "UsedInWorkType", Order = 3, IsRequired = false)]
        public bool UsedInWorkType { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public core.QuickApps.KeyDataField ConvertToCoreModel()
        {
            // Copies the four values one to one. No value is checked or transformed.
            return new core.QuickApps.KeyDataField()
            {
                VarId = this.VarId,
                UseInWorkQueueQuery = this.UseInWorkQueueQuery,
                UseInJobQuery = this.UseInJobQuery,
                UsedInWorkType = this.UsedInWorkType
            };
        }
        /// <summary>
        /// Overwrites all four values from the core object, so nothing set on this instance
        /// beforehand is kept.
        /// </summary>
        public void ConvertFromCoreModel(core.QuickApps.KeyDataField coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.VarId = coreModelObject.VarId;
            this.UseInWorkQueueQuery = coreModelObject.UseInWorkQueueQuery;
            this.UseInJobQuery = coreModelObject.UseInJobQuery;
            this.UsedInWorkType = coreModelObject.UsedInWorkType;
        }
    }

    /// <summary>
    /// Gives the list its own collection contract name on the wire. The element type and the core
    /// element type are fixed by the BaseCollection type arguments.
    /// </summary>
    [CollectionDataContract(Name = "KeyDataFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class KeyDataFieldCollection : BaseCollection<KeyDataField, core.QuickApps.KeyDataField>
    {
        public KeyDataFieldCollection() : base() { }
    }

    /// <summary>
    /// Serves the same role as KeyDataFieldCollection, but for quick app identities.
    /// </summary>
    [CollectionDataContract(Name = "QuickAppIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppIdentityCollection : BaseCollection<QuickAppIdentity, core.QuickApps.QuickAppIdentity>
    {
        public QuickAppIdentityCollection() : base() { }
    }

    [DataContract(Name = "QuickApp", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickApp : IExtensibleDataObject, ICoreModelConvertible<core.QuickApps.QuickApp>
    {
        /// <summary>
        /// Every nested object except AIAgentProvider is created here so ConvertFromCoreModel can
        /// fill it in place. AIAgentProvider stays null until a core provider is present.
        /// </summary>
        public QuickApp()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.Version = 0;
            this.Description = string.Empty;
            this.AssociatedProcess = new SdkProcesses.Process();
            this.DesignSettings = new QuickAppDesignSettings();
            this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
            this.LastModifiedBy = new SdkResources.ResourceIdentity();
            // Defaults to local clock time at construction, not UTC. Both conversion methods
            // overwrite it.
            this.LastModified = DateTime.Now;
            this.LockedBy = new SdkResources.ResourceIdentity();
            this.AIAgentProvider = null;
        }

        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public String Id { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Version is a double. The constructor sets it to 0.
        /// </summary>
        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        public double Version { get; set; }

        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "AssociatedProcess", Order = 4, IsRequired = false)]
        public SdkProcesses.Process AssociatedProcess { get; set; }

        [DataMember(Name = "DesignSettings", Order = 5, IsRequired = false)]
        public QuickAppDesignSettings DesignSettings { get; set; }

        [DataMember(Name = "CategoryIdentity", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// WorkQueueQueryId, JobQueryId and LandingPageId are not set in the constructor, so they
        /// start null, unlike Id, Name and Description, which start empty.
        /// </summary>
        [DataMember(Name = "WorkQueueQueryId", Order = 7, IsRequired = false)]
        public string WorkQueueQueryId { get; set; }

        [DataMember(Name = "JobQueryId", Order = 8, IsRequired = false)]
        public string JobQueryId { get; set; }

        [DataMember(Name = "LandingPageId", Order = 9, IsRequired = false)]
        public string LandingPageId { get; set; }

        [DataMember(Name = "LastModifiedBy", Order = 10, IsRequired = false)]
        public SdkResources.ResourceIdentity LastModifiedBy { get; set; }

        [DataMember(Name = "LastModified", Order = 11, IsRequired = false)]
        public DateTime LastModified { get; set; }

        [DataMember(Name = "LockedBy", Order = 12, IsRequired = false)]
        public SdkResources.ResourceIdentity LockedBy { get; set; }

        [DataMember(Name = "PackageId", Order = 13, IsRequired = false)]
        public string PackageId { get; set; }

        /// <summary>
        /// SuppressMessageAttribute is conditional on the CODE_ANALYSIS symbol, so it stays in the
        /// compiled metadata only because that symbol is defined at the top of the file. AppType
        /// itself is a raw short that is cast to QuickAppType in conversion.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        [DataMember(Name = "AppType", Order = 14, IsRequired = false)]
        public short AppType { get; set; }

        /// <summary>
        /// Held as a short and cast to PermissionType when converting to the core model.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 15, IsRequired = false)]
        public short ResourcePermissionType { get; set; }

        [DataMember(Name = "AIAgentProvider", Order = 16, IsRequired = false)]
        public SdkIntegration.GenerativeAI.AIProviderIdentity AIAgentProvider { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public core.QuickApps.QuickApp ConvertToCoreModel()
        {
            // The initializer dereferences CategoryIdentity, AssociatedProcess and DesignSettings
            // with no null check, so all three must be non-null when this runs. The constructor
            // ensures that for objects built in code.
            var coreModel = new core.QuickApps.QuickApp()
            {
                Id = this.Id,
                Name = this.Name,
                Version = this.Version,
                Description = this.Description,
                CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel(),
                WorkQueueQueryId = this.WorkQueueQueryId,
                JobQueryId = this.JobQueryId,
                LandingPageId = this.LandingPageId,
                AssociatedProcess = this.AssociatedProcess.ConvertToCoreModel(),
                DesignSettings = this.DesignSettings.ConvertToCoreModel(),
                LastModified = this.LastModified
            };
            // LastModifiedBy follows the same rule as LockedBy below: when it is null, the core
            // object keeps the value its own construction gave it.
            if (this.LastModifiedBy != null)
            {
                coreModel.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            // A client may send no LockedBy, and in that case the core default is kept.
            if (this.LockedBy != null)
            {
                coreModel.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            coreModel.PackageId = this.PackageId;
            // Enum casts don't check the range. For example, an AppType of 7 becomes
            // (QuickAppType)7 even if no member has that value, and the same holds for
            // ResourcePermissionType.
            coreModel.AppType = (QuickAppType)this.AppType;
            coreModel.ResourcePermissionType = (PermissionType)this.ResourcePermissionType;
            // The provider is optional, so it is converted only when present.
            if (this.AIAgentProvider != null)
            {
                coreModel.AIAgentProvider = this.AIAgentProvider.ConvertToCoreModel();
            }

            return coreModel;
        }
        /// <summary>
        /// Fills this instance in place and reuses the nested objects it already holds.
        /// CategoryIdentity, AssociatedProcess, DesignSettings, LastModifiedBy and LockedBy must
        /// therefore be non-null, as the constructor leaves them.
        /// </summary>
        public void ConvertFromCoreModel(core.QuickApps.QuickApp coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
            this.Description = coreModelObject.Description;
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.WorkQueueQueryId = coreModelObject.WorkQueueQueryId;
            this.JobQueryId = coreModelObject.JobQueryId;
            this.LandingPageId = coreModelObject.LandingPageId;
            this.AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);
            this.DesignSettings.ConvertFromCoreModel(coreModelObject.DesignSettings);
            this.LastModified = coreModelObject.LastModified;
            this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            this.PackageId = coreModelObject.PackageId;
            // Casts back to short, so a value that came in from ConvertToCoreModel returns as the
            // same number.
            this.AppType = (short)coreModelObject.AppType;
            this.ResourcePermissionType = (short)coreModelObject.ResourcePermissionType;
            // When the core provider is null, this block is skipped and whatever AIAgentProvider
            // this instance already holds stays as it was. Otherwise a fresh identity is created
            // and filled.
            if (coreModelObject.AIAgentProvider != null)
            {
                this.AIAgentProvider = new SdkIntegration.GenerativeAI.AIProviderIdentity();
                this.AIAgentProvider.ConvertFromCoreModel(coreModelObject.AIAgentProvider);
            }
        }
    }

    /// <summary>
    /// Unlike the other contracts in this file, it doesn't implement IExtensibleDataObject, so
    /// members it doesn't declare are dropped when it is deserialized.
    /// </summary>
    [DataContract(Name = "QuickAppAccessSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppAccessSettings : ICoreModelConvertible<core.QuickApps.QuickAppAccessSettings>
    {
        public QuickAppAccessSettings()
        {
            this.QuickAppAccessDefaultSettings = new QuickAppAccessDefaultSettings();
        }

        [DataMember(Name = "QuickAppAccessDefaultSettings", Order = 0, IsRequired = false)]
        public QuickAppAccessDefaultSettings QuickAppAccessDefaultSettings { get; set; }

        [DataMember(Name = "LoggedOnUserPermissionType", Order = 1, IsRequired = false)]
        public short LoggedOnUserPermissionType { get; set; }


        public core.QuickApps.QuickAppAccessSettings ConvertToCoreModel()
        {
            var coreModel =  new core.QuickApps.QuickAppAccessSettings();
            // A null default-settings object is skipped, leaving the core object's own value.
            if (this.QuickAppAccessDefaultSettings != null)
                coreModel.QuickAppAccessDefaultSettings = this.QuickAppAccessDefaultSettings.ConvertToCoreModel();

            // The short goes through an unchecked enum cast, so any number reaches the core object
            // unchanged.
            coreModel.LoggedOnUserPermissionType = (PermissionType)this.LoggedOnUserPermissionType;

            return coreModel;
        }
        public void ConvertFromCoreModel(core.QuickApps.QuickAppAccessSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing default-settings object in place. That object is the one the
            // constructor creates.
            this.QuickAppAccessDefaultSettings.ConvertFromCoreModel(coreModelObject.QuickAppAccessDefaultSettings);
            this.LoggedOnUserPermissionType = (short)coreModelObject.LoggedOnUserPermissionType;

        }
    }
}
