/*
 * Property data types, numbered implicitly from STRING = 0 to Text = 12, with DateRange = 9.
 * Because the numbers follow declaration order, inserting a member anywhere but the end shifts
 * every later value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PerceptivePropertyType
    {
        [EnumMember]
        STRING,
        [EnumMember]
        NUMBER,
        [EnumMember]
        DATE,
        [EnumMember]
        FLAG,
        [EnumMember]
        LIST,
        [EnumMember]
        USER_GROUP,
        [EnumMember]
        USER_LIST,
        [EnumMember]
        COMPOSITE,
        [EnumMember]
        ARRAY,
        [EnumMember]
        DateRange,
        [EnumMember]
        DateTime,
        [EnumMember]
        Image,
        [EnumMember]
        Text,
    }
}
