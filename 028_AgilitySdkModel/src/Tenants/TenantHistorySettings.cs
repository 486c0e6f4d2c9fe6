/*
 * Holds a tenant's history retention settings and converts them to and from the core tenant model.
 * It has three retention periods in seconds, the worker tasks whose history is recorded, and
 * optional logged-on user count and document volume settings. ConvertToCoreModel builds a new core
 * object and appends converted task entries to that object's own TasksToRecordHistory collection.
 * ConvertFromCoreModel fills this instance in place. Going to core, a null task collection adds
 * nothing; coming from core, this instance always ends up with a collection, empty when the core
 * one is null.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantHistorySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantHistorySettings : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantHistorySettings>
    {
        [DataMember(Name = "SystemTasksRetentionPeriodInSeconds", Order = 0, IsRequired = false)]
        public long SystemTasksRetentionPeriodInSeconds { get; set; }

        [DataMember(Name = "WorkerTasksRetentionPeriodInSeconds", Order = 1, IsRequired = false)]
        public long WorkerTasksRetentionPeriodInSeconds { get; set; }

        [DataMember(Name = "TasksToRecordHistory", Order = 2, IsRequired = false)]
        public TenantWorkerTaskHistorySettingsCollection TasksToRecordHistory { get; set; }

        [DataMember(Name = "AutoActivityHistoryRetentionPeriodInSeconds", Order = 3, IsRequired = false)]
        public long AutoActivityHistoryRetentionPeriodInSeconds { get; set; }

        [DataMember(Name = "LoggedOnUserCountSettings", Order = 4, IsRequired = false)]
        public Tenants.LoggedOnUserCountSettings LoggedOnUserCountSettings { get; set; }

        [DataMember(Name = "DocumentVolumeUsedSettings", Order = 5, IsRequired = false)]
        public Tenants.DocumentVolumeUsedSettings DocumentVolumeUsedSettings { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantHistorySettings> Members

        public CoreTenant.TenantHistorySettings ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantHistorySettings();
            item.SystemTasksRetentionPeriodInSeconds = SystemTasksRetentionPeriodInSeconds;
            item.WorkerTasksRetentionPeriodInSeconds = WorkerTasksRetentionPeriodInSeconds;
            if (TasksToRecordHistory != null)
            {
                // Entries are added to item.TasksToRecordHistory as the new core object exposes
                // it; no collection is created here.
                foreach (var val in TasksToRecordHistory.ConvertToCoreModel())
                    item.TasksToRecordHistory.Add(val);
            }
            // The settings objects are converted only when set, so a null on this side leaves the
            // core property as the core constructor left it.
            if(this.LoggedOnUserCountSettings!= null)
            {
                item.LoggedOnUserCountSettings = new DalsaTix.Core.Model.Tenants.LoggedOnUserCountSettings();
                item.LoggedOnUserCountSettings = this.LoggedOnUserCountSettings.ConvertToCoreModel();
            }
            if(this.DocumentVolumeUsedSettings != null)
            {
                item.DocumentVolumeUsedSettings = new DalsaTix.Core.Model.Tenants.DocumentVolumeUsedSettings();
                item.DocumentVolumeUsedSettings = this.DocumentVolumeUsedSettings.ConvertToCoreModel();
            }
            
            // All three retention periods are copied as raw seconds with no range check, so zero
            // or negative values pass through unchanged.
            item.AutoActivityHistoryRetentionPeriodInSeconds = AutoActivityHistoryRetentionPeriodInSeconds;

            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantHistorySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.SystemTasksRetentionPeriodInSeconds = coreModelObject.SystemTasksRetentionPeriodInSeconds;
            this.WorkerTasksRetentionPeriodInSeconds = coreModelObject.WorkerTasksRetentionPeriodInSeconds;

            // The collection is replaced before the null test, so any earlier TasksToRecordHistory
            // on this instance is discarded even when the core side has none.
            this.TasksToRecordHistory = new TenantWorkerTaskHistorySettingsCollection();
            if(coreModelObject.TasksToRecordHistory != null)
            {
                this.TasksToRecordHistory.ConvertFromCoreModel(coreModelObject.TasksToRecordHistory);   
            }
            this.AutoActivityHistoryRetentionPeriodInSeconds = coreModelObject.AutoActivityHistoryRetentionPeriodInSeconds;
            // Unlike the task collection, these two settings objects keep their previous value on
            // this instance when the core side is null.
            if(coreModelObject.LoggedOnUserCountSettings != null)
            {
                this.LoggedOnUserCountSettings = new Tenants.LoggedOnUserCountSettings();
                this.LoggedOnUserCountSettings.ConvertFromCoreModel(coreModelObject.LoggedOnUserCountSettings);
            }
            if(coreModelObject.DocumentVolumeUsedSettings != null)
            {
                this.DocumentVolumeUsedSettings = new Tenants.DocumentVolumeUsedSettings();
                this.DocumentVolumeUsedSettings.ConvertFromCoreModel(coreModelObject.DocumentVolumeUsedSettings);
            }
        }

        #endregion
    }
}
