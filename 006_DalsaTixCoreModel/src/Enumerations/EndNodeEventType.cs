/*
 * End node event kinds are numbered implicitly from Default at 0 to Multiple at 9.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EndNodeEventType
    {
        [EnumMember]
        Default,
        /// <summary>
        /// None is 1, so an unset event type is Default, not None.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember]
        Message,
        [EnumMember]
        Error,
        [EnumMember]
        Escalation,
        [EnumMember]
        Cancel,
        [EnumMember]
        Compensation,
        [EnumMember]
        Signal,
        [EnumMember]
        Terminate,
        [EnumMember]
        Multiple,
        /// <summary>
        /// CompleteJob is another name for Default, so both names are 0.
        /// </summary>
        [EnumMember]
        CompleteJob = Default,
    }
}
