using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// Persisted context data
    /// </summary>
    [DataContract]    
    public class TenantThreadPoolCounts
    {
        /// <summary>
        /// Gets or Sets the QueueItemCount
        /// </summary>
        [DataMember]
        public int QueueItemCount { get; set; }

        /// <summary>
        /// Gets or Sets the ActiveThreadCount
        /// </summary>
        [DataMember]
        public int ActiveThreadCount { get; set; }
    }
}
