/*
 * Resolves the core worker's tuning values from one process-wide store. Most properties read the
 * static ServiceProfile when it has been assigned and otherwise fall back to ApplicationSettings,
 * so assigning ServiceProfile switches all of them at once. QueueTimeout, QueuePriority, IsUtcTime
 * and ReadBinaryContentSizeInKB ignore the profile and always read ApplicationSettings. Because
 * the profile is one static value, the last assignment applies to every caller in the process, and
 * any read made before an assignment sees the ApplicationSettings values.
 */
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// The reason we created this class is so we can use service profile while executing a case shutdown for example. Since core service has a base settings
    /// which is using config file and a service settings which will use service profile settings when start job, if call core service method to shutdown job, 
    /// the current code will use config file.
    /// </summary>
    public static class CoreWorkerSettings
    {
        /// <summary>
        /// Null until assigned, and null means the fallback properties read ApplicationSettings;
        /// assigning null again later switches them back to the configuration values.
        /// </summary>
        public static CoreWorkerServiceProfile ServiceProfile { get; set; }

        /// <summary>
        /// Unlike the other properties, this one reads ServiceProfile with no null check and no
        /// fallback, so ServiceProfile must be assigned before it is read.
        /// </summary>
        public static JobThreadPoolSettingsCollection JobThreadPoolConfig => ServiceProfile.CustomJobThreadPools;

        public static int CoreWorkerIntervalInSeconds
        {
            get
            {
                // The ?. gives null when ServiceProfile is null, and ?? then takes the
                // configuration value; with a profile set, its value is returned unless it is
                // itself null. Example: a profile holding 30 gives 30, and no profile gives the
                // ApplicationSettings value. Every later property that combines ?. and ?? follows
                // the same rule.
                return ServiceProfile?.CoreWorkerIntervalInSeconds
                    ?? ApplicationSettings.CoreWorkerIntervalInSeconds;
            }
        }

        public static int CoreWorkerDBIntervalInSeconds
        {
            get
            {
                return ServiceProfile?.CoreWorkerDBIntervalInSeconds
                    ?? ApplicationSettings.CoreWorkerDBIntervalInSeconds;
            }
        }

        public static int CoreWorkerResetTaskIntervalInSeconds
        {
            get 
            {
                return ServiceProfile?.CoreWorkerResetTaskIntervalInSeconds
                    ?? ApplicationSettings.CoreWorkerResetTaskIntervalInSeconds;
            }
        }

        public static int CoreWorkerResetActivityIntervalInSeconds
        {
            get
            {
                return ServiceProfile?.CoreWorkerResetActivityIntervalInSeconds
                    ?? ApplicationSettings.CoreWorkerResetActivityIntervalInSeconds;
            }
        }

        public static int CoreWorkerActivityTimeoutIntervalInMinutes
        {
            get
            {
                return ServiceProfile?.CoreWorkerActivityTimeoutIntervalInMinutes
                    ?? ApplicationSettings.CoreWorkerActivityTimeoutIntervalInMinutes;
            }
        }

        public static int QueueTimeout
        {
            // Always read from ApplicationSettings, whatever ServiceProfile holds, so a profile
            // cannot change the queue timeout.
            get { return ApplicationSettings.QueueTimeout; }
        }

        public static string QueuePriority
        {
            // Like QueueTimeout, the queue priority is always read from ApplicationSettings.
            get { return ApplicationSettings.QueuePriority; }
        }

        public static int MaximumNumberOfMessagesToImport
        {
            get
            {
                return ServiceProfile?.MaximumNumberOfMessagesToImport
                    ?? ApplicationSettings.MaximumNumberOfMessagesToImport;
            }
        }

        public static int CoreWorkerWorkQueueSize
        {
            get
            {
                return ServiceProfile?.CoreWorkerWorkQueueSize
                    ?? ApplicationSettings.CoreWorkerWorkQueueSize;
            }
        }

        public static int MaximumNumberOfEvaluateJobTasksToTake
        {
            get
            {
                return ServiceProfile?.MaximumNumberOfEvaluateJobTasksToTake
                    ?? ApplicationSettings.MaximumNumberOfEvaluateJobTasksToTake;
            }
        }

        public static short CoreWorkerActivityOrder
        {
            get
            {
                // The fallback is cast to short so that both sides of ?? share the property's
                // type.
                return ServiceProfile?.CoreWorkerActivityOrder
                    ?? (short)ApplicationSettings.CoreWorkerActivityOrder;
            }
        }

        public static int MaximumNumberOfActivitiesToLock
        {
            get
            {
                return ServiceProfile?.MaximumNumberOfActivitiesToLock
                    ?? ApplicationSettings.MaximumNumberOfActivitiesToLock;
            }
        }

        public static string ImportConnectorName
        {
            get
            {
                // A ternary rather than ??: once a profile is assigned, its ImportConnectorName is
                // returned even when it is null or empty, with no fallback to ApplicationSettings.
                return ServiceProfile != null
                    ? ServiceProfile.ImportConnectorName
                    : ApplicationSettings.ImportConnectorName;
            }
        }

        public static int CoreWorkerThreadPoolMonitoringIntervalInSeconds
        {
            get
            {
                return ServiceProfile?.CoreWorkerThreadPoolMonitoringIntervalInSeconds
                    ?? ApplicationSettings.CoreWorkerThreadPoolMonitoringIntervalInSeconds;
            }
        }

        public static int ArchiveDeleteWorkerTasksToRetrieve
        {
            get
            {
                return ServiceProfile?.ArchiveDeleteWorkerTasksToRetrieve
                    ?? ApplicationSettings.ArchiveDeleteWorkerTasksToRetrieve;
            }
        }

        public static int ArchiveDeleteRetryIntervalInSeconds
        {
            get
            {
                return ServiceProfile?.ArchiveDeleteRetryIntervalInSeconds
                    ?? ApplicationSettings.ArchiveDeleteRetryIntervalInSeconds;
            }
        }

        public static string AutoActivitiesPoolName
        {
            get
            {
                // Uses the same ternary rule as ImportConnectorName, so an assigned profile's pool
                // name wins even when it is null.
                return ServiceProfile != null
                    ? ServiceProfile.AutoActivitiesPoolName
                    : ApplicationSettings.AutoActivitiesPoolName;
            }
        }

        public static short AutoActivitiesPoolId
        {
            get
            {
                return ServiceProfile?.AutoActivitiesPoolId
                    ?? ApplicationSettings.AutoActivitiesPoolId;
            }
        }

        public static short UpgradeJobsThreadPoolSize
        {
            get
            {
                return ServiceProfile?.UpgradeJobsThreadPoolSize 
                        ?? ApplicationSettings.UpgradeJobsThreadPoolSize;    
            }
        }

        public static int MaximumDirectIngestThreads
        {
            get
            {
                return ServiceProfile?.MaximumDirectIngestThreads
                    ?? ApplicationSettings.MaximumDirectIngestThreads;
            }
        }

        public static bool IsUtcTime
        {
            get
            {
                // Like the queue settings, this ignores ServiceProfile and always reads
                // ApplicationSettings.
                return ApplicationSettings.IsUtcTime;
            }
        }

        public static int ReadBinaryContentSizeInKB
        {
            get
            {
                // Always read from ApplicationSettings; the profile has no say in the binary read
                // size.
                return ApplicationSettings.ReadBinaryContentSizeInKB;
            }
        }

        public static int DirectIngestBurstDurationInSeconds
        {
            get
            {
                return ServiceProfile?.DirectIngestBurstDurationInSeconds
                    ?? ApplicationSettings.DirectIngestBurstDurationInSeconds;
            }
        }

        public static int DirectIngestTimeoutInSeconds
        {
            get
            {
                return ServiceProfile?.DirectIngestTimeoutInSeconds
                    ?? ApplicationSettings.DirectIngestTimeoutInSeconds;
            }
        }

        public static int DirectIngestConfirmTimeoutInSeconds
        {
            get
            {
                return ServiceProfile?.DirectIngestConfirmTimeoutInSeconds
                    ?? ApplicationSettings.DirectIngestConfirmTimeoutInSeconds;
            }
        }
    }
}
