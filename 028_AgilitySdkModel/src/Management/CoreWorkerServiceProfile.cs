/*
 * Carries a core worker service profile's settings on the wire: an identity, a set of custom job
 * thread pools, and 25 scalar and string members. It maps all of them to and from the core model.
 * Each of the 25 is copied one-to-one in both directions with no range checks, so whatever value
 * arrives is what the other side receives. The two reference members, Identity and
 * CustomJobThreadPools, are converted only when present and handed to their own converters.
 * ConvertToCoreModel builds a new core object, while ConvertFromCoreModel overwrites this
 * instance's scalars and replaces its nested members only when the source has them.
 */
using Agility.Common.Validation;
using System.Runtime.Serialization;
using AgilityManagementModel = Agility.Sdk.Model.Management;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    /// <summary>
    /// Does not implement IExtensibleDataObject, so any members a sender includes beyond those
    /// declared here are dropped on deserialization and not passed on. Member Order starts at 0
    /// here; only the relative order affects the serialized sequence.
    /// </summary>
    [DataContractAttribute(Name = "CoreWorkerServiceProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CoreWorkerServiceProfile : ICoreModelConvertible<DalsaTix.Core.Model.Management.CoreWorkerServiceProfile>
    {
        #region Data Members

        /// <summary>
        /// Optional and may be null on a received profile; both converters skip it in that case.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public ServiceProfileIdentity Identity { get; set; }       
        
        /// <summary>
        /// Optional collection; when it is null, ConvertToCoreModel adds no pools to the core
        /// object.
        /// </summary>
        [DataMember(Name = "CustomJobThreadPools", Order = 1, IsRequired = false)]
        public Server.JobThreadPoolSettingsCollection CustomJobThreadPools { get; set; }

        /// <summary>
        /// Like the other value-typed members, a message that omits this one leaves 0, which both
        /// converters pass through unchanged.
        /// </summary>
        [DataMember(Name = "CoreWorkerIntervalInSeconds", Order = 2, IsRequired = false)]
        public int CoreWorkerIntervalInSeconds { get; set; }

        [DataMember(Name = "CoreWorkerDBIntervalInSeconds", Order = 3, IsRequired = false)]
        public int CoreWorkerDBIntervalInSeconds { get; set; }

        [DataMember(Name = "CoreWorkerResetTaskIntervalInSeconds", Order = 4, IsRequired = false)]
        public int CoreWorkerResetTaskIntervalInSeconds { get; set; }

        [DataMember(Name = "CoreWorkerResetActivityIntervalInSeconds", Order = 5, IsRequired = false)]
        public int CoreWorkerResetActivityIntervalInSeconds { get; set; }

        [DataMember(Name = "CoreWorkerActivityTimeoutIntervalInMinutes", Order = 6, IsRequired = false)]
        public int CoreWorkerActivityTimeoutIntervalInMinutes { get; set; }

        [DataMember(Name = "MaximumNumberOfMessagesToImport", Order = 7, IsRequired = false)]
        public int MaximumNumberOfMessagesToImport { get; set; }

        [DataMember(Name = "CoreWorkerWorkQueueSize", Order = 8, IsRequired = false)]
        public int CoreWorkerWorkQueueSize { get; set; }

        [DataMember(Name = "MaximumNumberOfEvaluateJobTasksToTake", Order = 9, IsRequired = false)]
        public int MaximumNumberOfEvaluateJobTasksToTake { get; set; }

        /// <summary>
        /// Declared short, as are AutoActivitiesPoolId and UpgradeJobsThreadPoolSize, so incoming
        /// values must fit in -32768 to 32767 for the message to deserialize.
        /// </summary>
        [DataMember(Name = "CoreWorkerActivityOrder", Order = 10, IsRequired = false)]
        public short CoreWorkerActivityOrder { get; set; }

        [DataMember(Name = "MaximumNumberOfActivitiesToLock", Order = 11, IsRequired = false)]
        public int MaximumNumberOfActivitiesToLock { get; set; }

        /// <summary>
        /// String members such as this one and AutoActivitiesPoolName may be null and are copied as
        /// is.
        /// </summary>
        [DataMember(Name = "ImportConnectorName", Order = 12, IsRequired = false)]
        public string ImportConnectorName { get; set; }

        [DataMember(Name = "CoreWorkerThreadPoolMonitoringIntervalInSeconds", Order = 13, IsRequired = false)]
        public int CoreWorkerThreadPoolMonitoringIntervalInSeconds { get; set; }

        [DataMember(Name = "ArchiveDeleteWorkerTasksToRetrieve", Order = 14, IsRequired = false)]
        public int ArchiveDeleteWorkerTasksToRetrieve { get; set; }

        [DataMember(Name = "ArchiveDeleteRetryIntervalInSeconds", Order = 15, IsRequired = false)]
        public int ArchiveDeleteRetryIntervalInSeconds { get; set; }

        [DataMember(Name = "AutoActivitiesPoolName", Order = 16, IsRequired = false)]
        public string AutoActivitiesPoolName { get; set; }

        [DataMember(Name = "AutoActivitiesPoolId", Order = 17, IsRequired = false)]
        public short AutoActivitiesPoolId { get; set; }

        [DataMember(Name = "UpgradeJobsThreadPoolSize", Order = 18, IsRequired = false)]
        public short UpgradeJobsThreadPoolSize { get; set; }

        [DataMember(Name = "MaximumDirectIngestThreads", Order = 19, IsRequired = false)]
        public int MaximumDirectIngestThreads { get; set; }

        [DataMember(Name = "DirectIngestBurstDurationInSeconds", Order = 20, IsRequired = false)]
        public int DirectIngestBurstDurationInSeconds { get; set; }

        [DataMember(Name = "DirectIngestTimeoutInSeconds", Order = 21, IsRequired = false)]
        public int DirectIngestTimeoutInSeconds { get; set; }

        [DataMember(Name = "DirectIngestConfirmTimeoutInSeconds", Order = 22, IsRequired = false)]
        public int DirectIngestConfirmTimeoutInSeconds { get; set; }

        /// <summary>
        /// Defaults to false when absent from the message.
        /// </summary>
        [DataMember(Name = "IsUtcTime", Order = 23, IsRequired = false)]
        public bool IsUtcTime { get; set; }

        [DataMember(Name = "ReadBinaryContentSizeInKB", Order = 24, IsRequired = false)]
        public int ReadBinaryContentSizeInKB { get; set; }

        [DataMember(Name = "MaxTenantActiveAutoActivities", Order = 25, IsRequired = false)]
        public int MaxTenantActiveAutoActivities { get; set; }

        [DataMember(Name = "MaxTenantActiveAutoActivitiesBackOffInSecs", Order = 26, IsRequired = false)]
        public int MaxTenantActiveAutoActivitiesBackOffInSecs { get; set; }

        #endregion Data Members

        #region Public Methods

        /// <summary>
        /// Builds a new core profile from the current values. Nothing is validated, so zero or
        /// negative settings reach the core model as given.
        /// </summary>
        public DalsaTix.Core.Model.Management.CoreWorkerServiceProfile ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Management.CoreWorkerServiceProfile coreModelObject = new DalsaTix.Core.Model.Management.CoreWorkerServiceProfile();

            // When Identity is null, the core object's Identity is left as the new core object
            // created it.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.AutoActivitiesPoolId = this.AutoActivitiesPoolId;
            coreModelObject.AutoActivitiesPoolName = this.AutoActivitiesPoolName;
            coreModelObject.ArchiveDeleteRetryIntervalInSeconds = this.ArchiveDeleteRetryIntervalInSeconds;
            coreModelObject.ArchiveDeleteWorkerTasksToRetrieve = this.ArchiveDeleteWorkerTasksToRetrieve;
            // Converted pools are appended to the collection the new core profile already holds
            // rather than assigned, so that collection must exist on the core object. For example,
            // two pools here give two appended entries.
            if (this.CustomJobThreadPools != null)
            {
                foreach (DalsaTix.Core.Model.Server.JobThreadPoolSettings jobThreadPoolSettings in this.CustomJobThreadPools.ConvertToCoreModel())
                {
                    coreModelObject.CustomJobThreadPools.Add(jobThreadPoolSettings);
                }
            }
            // These scalar copies are independent of one another, so their order carries no
            // meaning.
            coreModelObject.CoreWorkerActivityOrder = this.CoreWorkerActivityOrder;
            coreModelObject.CoreWorkerActivityTimeoutIntervalInMinutes = this.CoreWorkerActivityTimeoutIntervalInMinutes;
            coreModelObject.CoreWorkerDBIntervalInSeconds = this.CoreWorkerDBIntervalInSeconds;
            coreModelObject.CoreWorkerIntervalInSeconds = this.CoreWorkerIntervalInSeconds;
            coreModelObject.CoreWorkerResetActivityIntervalInSeconds = this.CoreWorkerResetActivityIntervalInSeconds;
            coreModelObject.CoreWorkerResetTaskIntervalInSeconds = this.CoreWorkerResetTaskIntervalInSeconds;
            coreModelObject.CoreWorkerThreadPoolMonitoringIntervalInSeconds = this.CoreWorkerThreadPoolMonitoringIntervalInSeconds;
            coreModelObject.CoreWorkerWorkQueueSize = this.CoreWorkerWorkQueueSize;
            coreModelObject.ImportConnectorName = this.ImportConnectorName;
            coreModelObject.MaximumNumberOfActivitiesToLock = this.MaximumNumberOfActivitiesToLock;
            coreModelObject.MaximumNumberOfEvaluateJobTasksToTake = this.MaximumNumberOfEvaluateJobTasksToTake;
            coreModelObject.MaximumNumberOfMessagesToImport = this.MaximumNumberOfMessagesToImport;
            coreModelObject.UpgradeJobsThreadPoolSize = this.UpgradeJobsThreadPoolSize;
            coreModelObject.MaximumDirectIngestThreads = this.MaximumDirectIngestThreads;
            coreModelObject.DirectIngestBurstDurationInSeconds = this.DirectIngestBurstDurationInSeconds;
            coreModelObject.DirectIngestTimeoutInSeconds = this.DirectIngestTimeoutInSeconds;
            coreModelObject.DirectIngestConfirmTimeoutInSeconds = this.DirectIngestConfirmTimeoutInSeconds;
            coreModelObject.IsUtcTime = this.IsUtcTime;
            coreModelObject.ReadBinaryContentSizeInKB = this.ReadBinaryContentSizeInKB;
            coreModelObject.MaxTenantActiveAutoActivities = this.MaxTenantActiveAutoActivities;
            coreModelObject.MaxTenantActiveAutoActivitiesBackOffInSecs = this.MaxTenantActiveAutoActivitiesBackOffInSecs;

            return coreModelObject;
        }

        /// <summary>
        /// Copies a core profile onto this instance. Scalars are always overwritten, but Identity
        /// and CustomJobThreadPools are replaced only when the source has them, so a reused
        /// instance keeps its earlier values for those two when the source's are null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.CoreWorkerServiceProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Identity != null)
            {
                // A fresh identity is created before converting, so the new values never land in
                // an instance shared with earlier callers.
                this.Identity = new ServiceProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.AutoActivitiesPoolId = coreModelObject.AutoActivitiesPoolId;
            this.AutoActivitiesPoolName = coreModelObject.AutoActivitiesPoolName;
            if (coreModelObject.CustomJobThreadPools != null)
            {
                // A new collection is built before converting, so pools from an earlier conversion
                // are not mixed with the incoming ones.
                this.CustomJobThreadPools = new Server.JobThreadPoolSettingsCollection();
                this.CustomJobThreadPools.ConvertFromCoreModel(coreModelObject.CustomJobThreadPools);
            }
            this.ArchiveDeleteRetryIntervalInSeconds = coreModelObject.ArchiveDeleteRetryIntervalInSeconds;
            this.ArchiveDeleteWorkerTasksToRetrieve = coreModelObject.ArchiveDeleteWorkerTasksToRetrieve;
            this.CoreWorkerActivityOrder = coreModelObject.CoreWorkerActivityOrder;
            this.CoreWorkerActivityTimeoutIntervalInMinutes = coreModelObject.CoreWorkerActivityTimeoutIntervalInMinutes;
            this.CoreWorkerDBIntervalInSeconds = coreModelObject.CoreWorkerDBIntervalInSeconds;
            this.CoreWorkerIntervalInSeconds = coreModelObject.CoreWorkerIntervalInSeconds;
            this.CoreWorkerResetActivityIntervalInSeconds = coreModelObject.CoreWorkerResetActivityIntervalInSeconds;
            this.CoreWorkerResetTaskIntervalInSeconds = coreModelObject.CoreWorkerResetTaskIntervalInSeconds;
            this.CoreWorkerThreadPoolMonitoringIntervalInSeconds = coreModelObject.CoreWorkerThreadPoolMonitoringIntervalInSeconds;
            this.CoreWorkerWorkQueueSize = coreModelObject.CoreWorkerWorkQueueSize;
            this.ImportConnectorName = coreModelObject.ImportConnectorName;
            this.MaximumNumberOfActivitiesToLock = coreModelObject.MaximumNumberOfActivitiesToLock;
            this.MaximumNumberOfEvaluateJobTasksToTake = coreModelObject.MaximumNumberOfEvaluateJobTasksToTake;
            this.MaximumNumberOfMessagesToImport = coreModelObject.MaximumNumberOfMessagesToImport;
            this.UpgradeJobsThreadPoolSize = coreModelObject.UpgradeJobsThreadPoolSize;
            this.MaximumDirectIngestThreads = coreModelObject.MaximumDirectIngestThreads;
            this.DirectIngestBurstDurationInSeconds = coreModelObject.DirectIngestBurstDurationInSeconds;
            this.DirectIngestTimeoutInSeconds = coreModelObject.DirectIngestTimeoutInSeconds;
            this.DirectIngestConfirmTimeoutInSeconds = coreModelObject.DirectIngestConfirmTimeoutInSeconds;
            this.IsUtcTime = coreModelObject.IsUtcTime;
            this.ReadBinaryContentSizeInKB = coreModelObject.ReadBinaryContentSizeInKB;
            this.MaxTenantActiveAutoActivities = coreModelObject.MaxTenantActiveAutoActivities;
            this.MaxTenantActiveAutoActivitiesBackOffInSecs = coreModelObject.MaxTenantActiveAutoActivitiesBackOffInSecs;
        }

        #endregion Public Methods

    }
}
