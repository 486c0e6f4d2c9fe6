using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{

    /// <summary>
    /// Persisted context data
    /// </summary>
    [DataContract]    
    public class RetentionPolicyWorkerTaskData
    {
        /// <summary>
        /// Gets or Sets the ProcessId
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the Previous Job Finish time
        /// </summary>
        [DataMember]
        public DateTime?  PreviousLiveJobFinishTime { get; set; }

        /// <summary>
        /// Gets or sets the Previous Archive Job Finish time
        /// </summary>
        [DataMember]
        public DateTime? PreviousArchiveJobFinishTime { get; set; }
    }
}
