/*
 * Carries a server settings summary across a data contract and converts it to and from the core
 * model's class of the same name. ConvertToCoreModel builds a new core object and returns it.
 * ConvertFromCoreModel fills the current instance in place from a given core object. Both walk the
 * members in the order of their DataMember Order values: plain values are copied directly,
 * FormWidthMode is cast between Int16 and the core FormLayout enumeration, and nested objects and
 * collections are converted only when present. ExtensionData takes no part in either conversion,
 * so unknown contract members can survive serialization but not a pass through the core model.
 */
namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ServerSettingsSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ServerSettingsSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ServerSettingsSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ServerSettingsSummary>
    {
        /// <summary>
        /// Gets or sets the server id.
        /// </summary>
        [DataMember(Name = "ServerId", Order = 1, IsRequired = false)]
        public string ServerId { get; set; }

        /// <summary>
        /// Gets or sets the work allocation settings.
        /// </summary>
        [DataMember(Name = "WorkAllocationSettings", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Server.WorkAllocationSettings WorkAllocationSettings { get; set; }

        /// <summary>
        /// Gets or sets the sLA.
        /// </summary>
        [DataMember(Name = "SLA", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Server.SLAStatusCollection SLA { get; set; }

        /// <summary>
        /// Gets or sets the capture profiles.
        /// </summary>
        [DataMember(Name = "CaptureProfiles", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CaptureProfiles CaptureProfiles { get; set; }

        /// <summary>
        /// Gets or sets the allow save.
        /// </summary>
        [DataMember(Name = "AllowSave", Order = 5, IsRequired = false)]
        public bool AllowSave { get; set; }

        /// <summary>
        /// Gets or sets the allow complete and next.
        /// </summary>
        [DataMember(Name = "AllowCompleteAndNext", Order = 6, IsRequired = false)]
        public bool AllowCompleteAndNext { get; set; }

        /// <summary>
        /// Gets or sets the capture configurable hot key mapping collection.
        /// </summary>
        [DataMember(Name = "CaptureConfigurableHotKeyMappingCollection", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection CaptureConfigurableHotKeyMappingCollection { get; set; }

        /// <summary>
        /// Gets or sets the use federated security.
        /// </summary>
        [DataMember(Name = "UseFederatedSecurity", Order = 8, IsRequired = false)]
        public bool UseFederatedSecurity { get; set; }

        /// <summary>
        /// Gets or sets the custom sorting.
        /// </summary>
        [DataMember(Name = "CustomSorting", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Server.CustomSorting CustomSorting { get; set; }

        /// <summary>
        /// Gets or sets the node colors.
        /// </summary>
        [DataMember(Name = "NodeColors", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Server.NodeColorCollection NodeColors { get; set; }

        /// <summary>
        /// Gets or sets the reporting tags.
        /// </summary>
        [DataMember(Name = "ReportingTags", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ReportingTagCollection ReportingTags { get; set; }

        /// <summary>
        /// Gets or sets the form width mode.
        /// </summary>
        [DataMember(Name = "FormWidthMode", Order = 12, IsRequired = false)]
        public Int16 FormWidthMode { get; set; }

        /// <summary>
        /// Gets or sets the worker task history settings.
        /// </summary>
        [DataMember(Name = "WorkerTaskHistorySettings", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.Management.WorkerTaskHistorySettingsCollection WorkerTaskHistorySettings { get; set; }

        /// <summary>
        /// Gets or sets the process auto arrange.
        /// </summary>
        [DataMember(Name = "ProcessAutoArrange", Order = 14, IsRequired = false)]
        public bool ProcessAutoArrange { get; set; }

        /// <summary>
        /// Gets or sets the allow solution rollback.
        /// </summary>
        [DataMember(Name = "AllowSolutionRollback", Order = 15, IsRequired = false)]
        public bool AllowSolutionRollback { get; set; }

        /// <summary>
        /// Gets or sets the enable digital assistant.
        /// </summary>
        [DataMember(Name = "EnableDigitalAssistant", Order = 16, IsRequired = false)]
        public bool EnableDigitalAssistant { get; set; }

        /// <summary>
        /// Gets or sets the quick apps settings.
        /// </summary>
        [DataMember(Name = "QuickAppsSettings", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.QuickApps.QuickAppSettings QuickAppsSettings { get; set; }

        /// <summary>
        /// Gets or sets the quick capture settings.
        /// </summary>
        [DataMember(Name = "QuickCaptureSettings", Order = 18, IsRequired = false)]
        public Agility.Sdk.Model.CaptureSolutions.CaptureSolutionSettings QuickCaptureSettings { get; set; }

        /// <summary>
        /// Gets or sets the activity form display in action bar.
        /// </summary>
        [DataMember(Name = "ActivityFormDisplayInActionBar", Order = 19, IsRequired = false)]
        public bool ActivityFormDisplayInActionBar { get; set; }

        /// <summary>
        /// Gets or sets the allow request automation rule.
        /// </summary>
        [DataMember(Name = "AllowRequestAutomationRule", Order = 20, IsRequired = false)]
        public bool AllowRequestAutomationRule { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.ServerSettingsSummary ConvertToCoreModel()
        {
            // A new core object is created on each call, so the result shares no top-level
            // instance with earlier results. Any member skipped below keeps whatever the core
            // constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Server.ServerSettingsSummary();
            // The string reference is copied as is, so a null ServerId stays null and no trimming
            // or checking takes place.
            coreModelObject.ServerId = this.ServerId;
            // Each nested member is converted only when present. When it is null, no method is
            // called on it and the core member keeps its constructed default.
            if (this.WorkAllocationSettings != null)
            {
                // Single nested objects build and return their own core counterpart, so the result
                // can be assigned directly, unlike the collections below.
                coreModelObject.WorkAllocationSettings = this.WorkAllocationSettings.ConvertToCoreModel();
            }
            if (this.SLA != null)
            {
                // Collections work the other way round: the target core collection is created
                // first and then handed to ConvertCollectionToCoreModel to be filled. It must
                // exist before that call, because the call receives it as a parameter rather than
                // returning one.
                coreModelObject.SLA = new DalsaTix.Core.Model.Server.SLAStatusCollection();
                this.SLA.ConvertCollectionToCoreModel(coreModelObject.SLA);
            }
            if (this.CaptureProfiles != null)
            {
                coreModelObject.CaptureProfiles = this.CaptureProfiles.ConvertToCoreModel();
            }
            coreModelObject.AllowSave = this.AllowSave;
            coreModelObject.AllowCompleteAndNext = this.AllowCompleteAndNext;
            if (this.CaptureConfigurableHotKeyMappingCollection != null)
            {
                // Same create-then-fill pattern as SLA. The hot key mappings land in a new core
                // collection held by the returned object.
                coreModelObject.CaptureConfigurableHotKeyMappingCollection = new DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection();
                this.CaptureConfigurableHotKeyMappingCollection.ConvertCollectionToCoreModel(coreModelObject.CaptureConfigurableHotKeyMappingCollection);
            }
            coreModelObject.UseFederatedSecurity = this.UseFederatedSecurity;
            if (this.CustomSorting != null)
            {
                coreModelObject.CustomSorting = this.CustomSorting.ConvertToCoreModel();
            }
            if (this.NodeColors != null)
            {
                // A fresh core collection is created on every call, so filling it cannot add to a
                // collection from an earlier conversion.
                coreModelObject.NodeColors = new DalsaTix.Core.Model.Server.NodeColorCollection();
                this.NodeColors.ConvertCollectionToCoreModel(coreModelObject.NodeColors);
            }
            if (this.ReportingTags != null)
            {
                // Reporting tags use the same create-then-fill pattern. Without the null check, a
                // missing tag collection would throw here.
                coreModelObject.ReportingTags = new DalsaTix.Core.Model.Capture.ReportingTagCollection();
                this.ReportingTags.ConvertCollectionToCoreModel(coreModelObject.ReportingTags);
            }
            // C# enum casts do not check that the number names a member, so an Int16 of, say, 99
            // reaches the core object as (FormLayout)99 rather than being rejected.
            coreModelObject.FormWidthMode = (DalsaTix.Core.Model.Enumerations.FormLayout)this.FormWidthMode;
            if (this.WorkerTaskHistorySettings != null)
            {
                // The worker task history collection is built the same way as the other
                // collections, before the remaining flags are copied.
                coreModelObject.WorkerTaskHistorySettings = new DalsaTix.Core.Model.Management.WorkerTaskHistorySettingsCollection();
                this.WorkerTaskHistorySettings.ConvertCollectionToCoreModel(coreModelObject.WorkerTaskHistorySettings);
            }
            // These three flags are plain value copies and match DataMember Order values 14 to 16.
            coreModelObject.ProcessAutoArrange = this.ProcessAutoArrange;
            coreModelObject.AllowSolutionRollback = this.AllowSolutionRollback;
            coreModelObject.EnableDigitalAssistant = this.EnableDigitalAssistant;
            if (this.QuickAppsSettings != null)
            {
                // Quick app settings are a single object, so its own conversion returns the
                // finished core value.
                coreModelObject.QuickAppsSettings = this.QuickAppsSettings.ConvertToCoreModel();
            }
            if (this.QuickCaptureSettings != null)
            {
                coreModelObject.QuickCaptureSettings = this.QuickCaptureSettings.ConvertToCoreModel();
            }
            // The last two flags are plain copies, matching Order values 19 and 20.
            coreModelObject.ActivityFormDisplayInActionBar = this.ActivityFormDisplayInActionBar;
            coreModelObject.AllowRequestAutomationRule = this.AllowRequestAutomationRule;
            // Every member present on this object has been converted by this point. The caller
            // receives a core object that no other reference from this method holds.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ServerSettingsSummary coreModelObject)
        {
            // The argument passes through the validator before any member is read, because every
            // following line dereferences coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Copied as is, so a null core ServerId overwrites any current value with null.
            this.ServerId = coreModelObject.ServerId;
            // When a core member is null, nothing is assigned, so this object keeps its current
            // value for that member. On a freshly constructed SDK object that value is null, but a
            // reused object keeps earlier values.
            if (coreModelObject.WorkAllocationSettings != null)
            {
                // Here single objects and collections alike are created new and then filled,
                // because ConvertFromCoreModel fills the instance it is called on rather than
                // returning one.
                this.WorkAllocationSettings = new Agility.Sdk.Model.Server.WorkAllocationSettings();
                this.WorkAllocationSettings.ConvertFromCoreModel(coreModelObject.WorkAllocationSettings);
            }
            if (coreModelObject.SLA != null)
            {
                // Unlike ConvertToCoreModel, the collection is filled through its own
                // ConvertFromCoreModel, not a separate collection method.
                this.SLA = new Agility.Sdk.Model.Server.SLAStatusCollection();
                this.SLA.ConvertFromCoreModel(coreModelObject.SLA);
            }
            if (coreModelObject.CaptureProfiles != null)
            {
                this.CaptureProfiles = new Agility.Sdk.Model.Capture.CaptureProfiles();
                this.CaptureProfiles.ConvertFromCoreModel(coreModelObject.CaptureProfiles);
            }
            // Boolean flags are always overwritten, whatever value this object held before, since
            // a bool cannot be absent the way a nested object can.
            this.AllowSave = coreModelObject.AllowSave;
            this.AllowCompleteAndNext = coreModelObject.AllowCompleteAndNext;
            if (coreModelObject.CaptureConfigurableHotKeyMappingCollection != null)
            {
                this.CaptureConfigurableHotKeyMappingCollection = new Agility.Sdk.Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection();
                this.CaptureConfigurableHotKeyMappingCollection.ConvertFromCoreModel(coreModelObject.CaptureConfigurableHotKeyMappingCollection);
            }
            this.UseFederatedSecurity = coreModelObject.UseFederatedSecurity;
            if (coreModelObject.CustomSorting != null)
            {
                this.CustomSorting = new Agility.Sdk.Model.Server.CustomSorting();
                this.CustomSorting.ConvertFromCoreModel(coreModelObject.CustomSorting);
            }
            if (coreModelObject.NodeColors != null)
            {
                this.NodeColors = new Agility.Sdk.Model.Server.NodeColorCollection();
                this.NodeColors.ConvertFromCoreModel(coreModelObject.NodeColors);
            }
            if (coreModelObject.ReportingTags != null)
            {
                this.ReportingTags = new Agility.Sdk.Model.Capture.ReportingTagCollection();
                this.ReportingTags.ConvertFromCoreModel(coreModelObject.ReportingTags);
            }
            // This reverses the cast in ConvertToCoreModel: the enumeration's numeric value
            // becomes the Int16 sent over the contract, so a core value of (FormLayout)2 is sent
            // as 2.
            this.FormWidthMode = (Int16)coreModelObject.FormWidthMode;
            if (coreModelObject.WorkerTaskHistorySettings != null)
            {
                // A new SDK collection replaces any existing one instead of being added to, so
                // repeated calls do not accumulate items.
                this.WorkerTaskHistorySettings = new Agility.Sdk.Model.Management.WorkerTaskHistorySettingsCollection();
                this.WorkerTaskHistorySettings.ConvertFromCoreModel(coreModelObject.WorkerTaskHistorySettings);
            }
            // These three flags are plain value copies in the same order as in ConvertToCoreModel.
            this.ProcessAutoArrange = coreModelObject.ProcessAutoArrange;
            this.AllowSolutionRollback = coreModelObject.AllowSolutionRollback;
            this.EnableDigitalAssistant = coreModelObject.EnableDigitalAssistant;
            if (coreModelObject.QuickAppsSettings != null)
            {
                // Quick app settings are created new and filled here, while the other direction
                // gets a returned core value.
                this.QuickAppsSettings = new Agility.Sdk.Model.QuickApps.QuickAppSettings();
                this.QuickAppsSettings.ConvertFromCoreModel(coreModelObject.QuickAppsSettings);
            }
            if (coreModelObject.QuickCaptureSettings != null)
            {
                // The SDK property QuickCaptureSettings is typed as CaptureSolutionSettings; the
                // conversion goes by the property in both directions, whatever the type is called.
                this.QuickCaptureSettings = new Agility.Sdk.Model.CaptureSolutions.CaptureSolutionSettings();
                this.QuickCaptureSettings.ConvertFromCoreModel(coreModelObject.QuickCaptureSettings);
            }
            this.ActivityFormDisplayInActionBar = coreModelObject.ActivityFormDisplayInActionBar;
            // This is the last of the twenty contract members. A member added to the contract is
            // converted only if matching lines are added here and in ConvertToCoreModel.
            this.AllowRequestAutomationRule = coreModelObject.AllowRequestAutomationRule;
        }
    }
}
