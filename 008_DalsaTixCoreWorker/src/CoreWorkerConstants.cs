using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Worker
{
    /// <summary>
    /// Names and values the core worker's thread pools share.
    /// </summary>
    public static class CoreWorkerConstants
    {
        /// <summary>
        /// The configuration section (a CustomJobThreadPoolsConfig) that lists the job thread pools
        /// when no service profile gives them.
        /// </summary>
        public const string CoreWorkerConfigSettingSection = "CustomJobThreadPools";

        /// <summary>
        /// The name of the tenant management thread pool, whose threads record no performance counters.
        /// </summary>
        public const string TenantWorkerThreadPoolName = "Tenant Worker Thread Pool";

        /// <summary>
        /// The deadline a worker thread gets when it is created, until its task sets its own.
        /// </summary>
        public const int CoreWorkerThreadTimeoutIntervalInSeconds = 3600;

        /// <summary>
        /// Gets the task types that run on the job thread pools (JobThread); each must be given to
        /// one custom job thread pool.
        /// </summary>
        public static WorkerTaskTypeCollection JobWorkerTasks
        {
            get
            {
                return new WorkerTaskTypeCollection
                {
                    WorkerTaskType.ArchiveJobTask,
                    WorkerTaskType.DeArchiveJobTask,
                    WorkerTaskType.DeleteItemTask,
                    WorkerTaskType.TerminateJobTask,
                    WorkerTaskType.CreateJobsSystemTask,
                    WorkerTaskType.ProcessStateActionsSystemTask,
                    WorkerTaskType.CreateExceptionTask,
                    WorkerTaskType.EvaluateJobTask,
                    WorkerTaskType.ActivateSuspendedJobsTask,
                    WorkerTaskType.ProcessCaptureTimeoutsSystemTask,
                    WorkerTaskType.DeleteCaptureBinaryTask,
                    WorkerTaskType.ImportPassiveInput,
                    WorkerTaskType.GenerativeAIItemTask
                };
            }
        }
    }
}
