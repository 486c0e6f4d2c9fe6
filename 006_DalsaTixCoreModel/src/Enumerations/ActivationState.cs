namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Activation state of a job
    /// </summary>
    [DataContract]
    public enum ActivationState
    {
        /// <summary>
        /// Creation
        /// </summary>
        [EnumMember]
        Creation,

        /// <summary>
        /// Busy
        /// </summary>
        [EnumMember]
        Busy,

        /// <summary>
        /// Inactive, indicates job effectively suspended
        /// </summary>
        [EnumMember]
        Inactive,

        /// <summary>
        /// In use
        /// </summary>
        [EnumMember]
        InUse,

        /// <summary>
        /// Scheduled
        /// </summary>
        [EnumMember]
        Scheduled
    }
}
