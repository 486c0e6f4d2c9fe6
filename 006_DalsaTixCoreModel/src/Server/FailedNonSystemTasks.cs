using System;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Holds information about a failed non-system worker task.
    /// </summary>
    [DataContract]
    public class FailedNonSystemTasks
    {
        /// <summary>
        /// The number of failed tasks.
        /// </summary>
        [DataMember]
        public Int64 Count { get; set; }

        /// <summary>
        /// The worker task type of the failed task.
        /// </summary>
        [DataMember]
        public CoreWorkerTaskType WorkerTaskType { get; set; }
    }
}
