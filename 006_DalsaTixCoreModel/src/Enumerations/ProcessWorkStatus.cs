using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the type of work acceptable by the <see cref="IProcessEngine"/>. 
    /// </summary>
    [DataContract]
    public enum ProcessWorkStatus
    {
        /// <summary>
        /// Is equivalent to stoping the ThreadPool from accepting new Activities from any of the project queues
        /// </summary>
        [EnumMember]
        ThreadPoolSuspended = 0,

        /// <summary>
        /// Represents the queues are ready to receive both new and old work via resuming any of the projects thread pools suspended
        /// </summary>
        [EnumMember]
        ThreadPoolActive = 1,

        /// <summary>
        /// Represents the Queues are ready receive new work, but still rejecting active work
        /// </summary>
        [EnumMember]
        ThreadPoolSomeSuspended = 2,
    }
}
