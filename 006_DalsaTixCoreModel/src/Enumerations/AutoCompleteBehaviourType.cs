namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Indicates whether a task auto-completes or auto-completes with the next activity.
    /// </summary>
    [DataContract]
    public enum AutoCompleteBehaviourType
    {
        /// <summary>
        /// Indicates task completes.
        /// </summary>
        [EnumMember]
        CompleteActivity,

        /// <summary>
        /// Indicates task completes with the next activity.
        /// </summary>
        [EnumMember]
        CompleteAndTakeNextActivity,
    }
}
