/*
 * Field data types numbered consecutively from Invalid = 0 to MaxItems = 31, with no gaps or
 * aliases. Any stored integer in that range therefore casts directly back to exactly one named
 * member. As a data contract with every member marked, it is serialized by member name, so a
 * renamed member no longer matches values already exchanged.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SPFieldType
    {
        /// <summary>
        /// Invalid holds 0, the default of an unassigned field of this type, so an uninitialised
        /// value reads as Invalid.
        /// </summary>
        [EnumMember]
        Invalid = 0,
        [EnumMember]
        Integer = 1,
        [EnumMember]
        String = 2,
        [EnumMember]
        Note = 3,
        [EnumMember]
        Date = 4,
        [EnumMember]
        Counter = 5,
        [EnumMember]
        Choice = 6,
        [EnumMember]
        Lookup = 7,
        [EnumMember]
        Bool = 8,
        [EnumMember]
        Number = 9,
        [EnumMember]
        Currency = 10,
        [EnumMember]
        URL = 11,
        [EnumMember]
        Computed = 12,
        [EnumMember]
        Threading = 13,
        [EnumMember]
        Byte = 14,
        [EnumMember]
        MultiChoice = 15,
        [EnumMember]
        GridChoice = 16,
        [EnumMember]
        Calculated = 17,
        [EnumMember]
        File = 18,
        [EnumMember]
        Attachments = 19,
        [EnumMember]
        User = 20,
        [EnumMember]
        Recurrence = 21,
        [EnumMember]
        CrossProjectLink = 22,
        [EnumMember]
        ModStat = 23,
        [EnumMember]
        Error = 24,
        [EnumMember]
        ContentTypeId = 25,
        [EnumMember]
        PageSeparator = 26,
        [EnumMember]
        ThreadIndex = 27,
        [EnumMember]
        WorkflowStatus = 28,
        [EnumMember]
        AllDayEvent = 29,
        [EnumMember]
        WorkflowEventType = 30,
        /// <summary>
        /// MaxItems = 31 equals the number of members declared before it, 0 through 30.
        /// </summary>
        [EnumMember]
        MaxItems = 31
    } 
}
