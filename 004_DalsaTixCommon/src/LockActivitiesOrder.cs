using System.Runtime.Serialization;

namespace DalsaTix.Common
{
    /// <summary>
    /// LockActivitiesOrder
    /// </summary>
    [DataContract]
    public enum LockActivitiesOrder
    {
        /// <summary>
        /// Activity Priority
        /// </summary>
        [EnumMember]
        ActivityPriority,
         
        /// <summary>
        /// Activity Due date
        /// </summary>
        [EnumMember]
        ActivityDueDate,

        /// <summary>
        /// Activity Priority Due date
        /// </summary>
        [EnumMember]
        ActivityPriorityDueDate,

        /// <summary>
        /// Activity Due date Priority
        /// </summary>
        [EnumMember]
        ActivityDueDatePriority,

        /// <summary>
        /// Job Priority
        /// </summary>
        [EnumMember]
        JobPriority,
         
        /// <summary>
        /// Job Due date
        /// </summary>
        [EnumMember]
        JobDueDate,

        /// <summary>
        /// Job Priority Due date
        /// </summary>
        [EnumMember]
        JobPriorityDueDate,

        /// <summary>
        /// Job Due date Priority
        /// </summary>
        [EnumMember]
        JobDueDatePriority,
        [EnumMember]
        ByDueDate,
        [EnumMember]
        ByDueDateEmbProcDes,
        [EnumMember]
        ByDueDateThenPriority,
        [EnumMember]
        ByDueDateThenPriorityEmbProcDes,
        [EnumMember]
        ByPriority,
        [EnumMember]
        ByPriorityEmbProcDes,
        [EnumMember]
        ByPriorityThenDueDate,
        [EnumMember]
        ByPriorityThenDueDateEmbProcDes,
    }

}
