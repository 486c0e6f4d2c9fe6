using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The process server work queue status. (Activity status / state)
    /// </summary>
    [DataContract]
    public enum WorkQueueActivityStatus
    {
        /// <summary>
        /// Pending
        /// </summary>
        [EnumMember]
        Pending,

        /// <summary>
        /// Taken
        /// </summary>
        [EnumMember]
        Taken,

        /// <summary>
        /// AwaitingEvents
        /// </summary>
        [EnumMember]
        AwaitingEvents
    }
}
