using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for allowed values for Task Priority
    /// </summary>
    [DataContract]
    public enum UsePrioritySetting
    {
        /// <summary>
        /// The Task Definition cannot have a priority assigned.
        /// </summary>
        [EnumMember]
        NotUsingPriority = 0,

        /// <summary>
        /// The Task Definition either uses the priority inherited from the Parent or uses a configured priority over-ride.
        /// </summary>
        [EnumMember]
        UsingPriority = 1,

        /// <summary>
        /// The Task Definition is set as the initial activity and requires its priority to be passed in when the job is submitted.
        /// </summary>
        [EnumMember]
        UsingStartPriority = 2,

        /// <summary>
        /// The Task Definition uses a configured priority.
        /// </summary>
        [EnumMember]
        UsingSpecificPriority = 3,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        MANUAL = 4,
        [EnumMember]
        SetPriority = UsingSpecificPriority,
        [EnumMember]
        SortPriority = 7,
        [EnumMember]
        RemovePriority = 11,
        [EnumMember]
        Equal = 12,
        [EnumMember]
        PriorityGreaterOrEqualTo = 13,
    }
}
