/*
 * Data types an index field can hold. Each is pinned to an explicit value from String 0 to
 * StringCollection 6, so reordering members keeps their numbers.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IndexFieldType
    {
        [EnumMember]
        String = 0,
        [EnumMember]
        Bool = 1,
        [EnumMember]
        Int32 = 2,
        [EnumMember]
        Int64 = 3,
        [EnumMember]
        Double = 4,
        [EnumMember]
        Date = 5,
        [EnumMember]
        StringCollection = 6,
    }
}
