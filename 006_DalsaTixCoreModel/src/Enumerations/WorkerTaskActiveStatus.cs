using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The process server worker task active states.
    /// </summary>
    [DataContract]
    public enum WorkerTaskActiveStatus
    {
        /// <summary>
        /// Inactive
        /// </summary>
        [EnumMember]
        Inactive,

        /// <summary>
        /// Active
        /// </summary>
        [EnumMember]
        Active,
        [EnumMember]
        ReadyToRun = 3,
    }
}
