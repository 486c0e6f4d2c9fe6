/*
 * Holds multitenancy core worker settings as auto-properties: three thread pool sizes, polling,
 * reset and timeout intervals, limits on messages, queue and tasks, activity order, performance
 * logging and the monitoring interval. KeyNames lists thirteen keys in the same order as the
 * properties, skipping ImportConnectorName, the one property without a key. With no constructor,
 * ints start at 0.
 */
namespace Agility.Configuration.OnPremiseMultiTenancy
{
    public class CoreWorkerSettings
    {
        private string[] keyNames = new string[] {Constants.CoreWorkerMaxAutoActivityThreadPoolSize,
                                                Constants.CoreWorkerMaxJobThreadPoolSize,
                                                Constants.CoreWorkerMaxProcessActivitiesThreadPoolSize,
                                                Constants.CoreWorkerIntervalInSeconds,
                                                Constants.CoreWorkerResetTaskIntervalInSeconds,
                                                Constants.CoreWorkerResetActivityIntervalInSeconds,
                                                Constants.CoreWorkerActivityTimeoutIntervalInMinutes,
                                                Constants.MaximumNumberOfMessagesToImport,
                                                Constants.CoreWorkerWorkQueueSize,
                                                Constants.MaximumNumberOfEvaluateJobTasksToTake,
                                                Constants.CoreWorkerActivityOrder,
                                                Constants.PerformanceLoggingEnabled,
                                                Constants.CoreWorkerThreadPoolMonitoringIntervalInSeconds};

        public CoreWorkerSettings()
        {
        }

        /// <summary>
        /// Unlike the on-premise CoreWorkerSettings, this class has three thread pool size settings
        /// and no DB interval, lock limit or HTTP flags.
        /// </summary>
        public int CoreWorkerMaxAutoActivityThreadPoolSize { get; set; }
        public int CoreWorkerMaxJobThreadPoolSize { get; set; }
        public int CoreWorkerMaxProcessActivitiesThreadPoolSize { get; set; }
        public int CoreWorkerIntervalInSeconds { get; set; }
        public int CoreWorkerResetTaskIntervalInSeconds { get; set; }
        public int CoreWorkerResetActivityIntervalInSeconds { get; set; }
        public int CoreWorkerActivityTimeoutIntervalInMinutes { get; set; }
        public int MaximumNumberOfMessagesToImport { get; set; }
        public int CoreWorkerWorkQueueSize { get; set; }
        public int MaximumNumberOfEvaluateJobTasksToTake { get; set; }
        public int CoreWorkerActivityOrder { get; set; }
        /// <summary>
        /// Has no key in KeyNames and is null until set. Because it sits between
        /// CoreWorkerActivityOrder and PerformanceLoggingEnabled, each later property is one place
        /// behind its key's index.
        /// </summary>
        public string ImportConnectorName { get; set; }
        public bool PerformanceLoggingEnabled { get; set; }
        public int CoreWorkerThreadPoolMonitoringIntervalInSeconds { get; set; }
        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
    }
}
