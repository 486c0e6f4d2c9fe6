using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    /// Deserialization does not run the constructor. OnDeserializing reapplies these defaults, so
    /// collections and nested settings missing from the payload end up as empty objects rather than
    /// null.
    /// </summary>
    [DataContract]
    public class TenantHistorySettings
    {
        public TenantHistorySettings()
        {
            Initialize();
        }

        [DataMember]
        public long SystemTasksRetentionPeriodInSeconds { get; set; }

        [DataMember]
        public long WorkerTasksRetentionPeriodInSeconds { get; set; }

        [DataMember]
        /// <summary>
        /// The collection of the settings for the worker tasks of which we want to record the performance history
        /// </summary>
        public TenantWorkerTaskHistorySettingsCollection TasksToRecordHistory { get; set; }

        [DataMember]
        /// <summary>
        /// The period for which we keep the historical info for the automatic activities that we deal with on our own
        /// </summary>
        public long AutoActivityHistoryRetentionPeriodInSeconds { get; set; }

        [DataMember]
        public LoggedOnUserCountSettings LoggedOnUserCountSettings { get; set; }

        [DataMember]
        public DocumentVolumeUsedSettings DocumentVolumeUsedSettings { get; set; }

        /// <summary>
        /// The two task retention periods are not set here, so they stay 0 unless the payload
        /// carries them.
        /// </summary>
        private void Initialize()
        {
            this.TasksToRecordHistory = new TenantWorkerTaskHistorySettingsCollection();
            this.AutoActivityHistoryRetentionPeriodInSeconds = 0;
            this.DocumentVolumeUsedSettings = new DocumentVolumeUsedSettings();
            this.LoggedOnUserCountSettings = new LoggedOnUserCountSettings();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
