using System;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// Representas object with task data for StorageMonitor task
    /// </summary>
    public class MonitorWorkerTaskData
    {
        /// <summary>
        /// Gets or sets last runtime for StorageMonitor task
        /// </summary>
        public DateTime? StorageMonitorLastRuntime { get; set; }
    }
}
