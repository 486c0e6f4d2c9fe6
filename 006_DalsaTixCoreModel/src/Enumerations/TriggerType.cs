using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration type for variable
    /// </summary>
    [DataContract]
    public enum TriggerType
    {
        /// <summary>
        /// Trigger is based on a budget
        /// </summary>
        [EnumMember]
        Budget,
        /// <summary>
        /// Trigger is based on the job duration
        /// </summary>
        [EnumMember]
        JobDuration,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ActivityDueDateTrigger,
        [EnumMember]
        MapDuration,
        [EnumMember]
        TargetTime,
        [EnumMember]
        Time,
    }
}
