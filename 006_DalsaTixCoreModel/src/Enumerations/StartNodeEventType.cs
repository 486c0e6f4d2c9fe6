/*
 * Start node event kinds with explicit numbers 0 to 7.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum StartNodeEventType
    {
        [EnumMember]
        Default = 0, //Exceptions for None event.Only for Processes targeted for Code generation.
        /// <summary>
        /// None is 1, not 0, so a zero-initialized field reads as Default rather than None.
        /// </summary>
        [EnumMember]
        None = 1,
        [EnumMember]
        Message = 2,
        [EnumMember]
        Timer = 3,
        [EnumMember]
        Conditional = 4,
        [EnumMember]
        Signal = 5,
        [EnumMember]
        Multiple = 6,
        [EnumMember]
        ParallelMultiple = 7
    }
}
