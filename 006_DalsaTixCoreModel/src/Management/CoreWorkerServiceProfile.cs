/*
 * Holds the tuning values of a core worker service profile as a data contract: its identity,
 * custom job thread pools, polling, reset and timeout intervals, batch sizes, direct ingest
 * limits, queue settings and per-tenant auto activity limits. Every value is a plain settable
 * property with no validation or unit conversion here. Only the constructor fills in a default, an
 * empty thread pool collection; Identity is left null.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using DalsaTix.Core.Model.Server;
    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class CoreWorkerServiceProfile
    {
        #region Constructors

        public CoreWorkerServiceProfile()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public ServiceProfileIdentity Identity { get; set; }

        /// <summary>
        /// The constructor's empty collection is the only default this class sets; a new profile
        /// with no pools added serializes an empty list, not null.
        /// </summary>
        [DataMember]
        public JobThreadPoolSettingsCollection CustomJobThreadPools { get; set; }

        [DataMember]
        public Int32 CoreWorkerIntervalInSeconds { get; set; }

        [DataMember]
        public Int32 CoreWorkerDBIntervalInSeconds { get; set; }

        [DataMember]
        public Int32 CoreWorkerResetTaskIntervalInSeconds { get; set; }

        [DataMember]
        public Int32 CoreWorkerResetActivityIntervalInSeconds { get; set; }

        [DataMember]
        public Int32 CoreWorkerActivityTimeoutIntervalInMinutes { get; set; }

        [DataMember]
        public Int32 MaximumNumberOfMessagesToImport { get; set; }

        [DataMember]
        public Int32 CoreWorkerWorkQueueSize { get; set; }

        [DataMember]
        public Int32 MaximumNumberOfEvaluateJobTasksToTake { get; set; }


        /// <summary>
        /// Int16, so the order value must fit from -32768 to 32767; the same holds for
        /// AutoActivitiesPoolId and UpgradeJobsThreadPoolSize below.
        /// </summary>
        [DataMember]
        public Int16 CoreWorkerActivityOrder { get; set; }

        [DataMember]
        public Int32 MaximumNumberOfActivitiesToLock { get; set; }

        [DataMember]
        public string ImportConnectorName { get; set; }

        [DataMember]
        public Boolean PerformanceLoggingEnabled { get; set; }

        [DataMember]
        public Int32 CoreWorkerThreadPoolMonitoringIntervalInSeconds { get; set; }

        [DataMember]
        public Int32 ArchiveDeleteWorkerTasksToRetrieve { get; set; }

        [DataMember]
        public Int32 ArchiveDeleteRetryIntervalInSeconds { get; set; }

        [DataMember]
        public string AutoActivitiesPoolName { get; set; }

        [DataMember]
        public Int16 AutoActivitiesPoolId { get; set; }
			
        [DataMember]
        public Int16 UpgradeJobsThreadPoolSize { get; set; }

        [DataMember]
        public Int32 MaximumDirectIngestThreads { get; set; }

        [DataMember]
        public Int32 DirectIngestBurstDurationInSeconds { get; set; }

        [DataMember]
        public Int32 DirectIngestTimeoutInSeconds { get; set; }

        [DataMember]
        public Int32 DirectIngestConfirmTimeoutInSeconds { get; set; }

        /// <summary>
        /// A free string, not an enumeration, so this class accepts any text, including null or
        /// empty.
        /// </summary>
        [DataMember]
        public string QueuePriority { get; set; }

        [DataMember]
        public Int32 QueueTimeout { get; set; }

        [DataMember]
        public Boolean IsUtcTime { get; set; }

        [DataMember]
        public Int32 ReadBinaryContentSizeInKB { get; set; }

        /// <summary>
        /// IsRequired = false lets a payload omit this member and its back-off partner;
        /// deserialization then skips the constructor and runs no hook, so an omitted value reads
        /// as 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Int32 MaxTenantActiveAutoActivities { get; set; }

        [DataMember(IsRequired = false)]
        public Int32 MaxTenantActiveAutoActivitiesBackOffInSecs { get; set; }

        /// <summary>
        /// Runs from the constructor only; there is no OnDeserializing hook here, so a deserialized
        /// profile gets CustomJobThreadPools solely from the payload.
        /// </summary>
        private void Initialize()
        {
            CustomJobThreadPools = new JobThreadPoolSettingsCollection();
        }

        #endregion
    }
}
