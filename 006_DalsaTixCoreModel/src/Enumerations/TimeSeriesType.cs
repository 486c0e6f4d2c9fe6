/*
 * Time series buckets running from Hour to Year as 0 to 7. None is -1, so a zero-initialized value
 * reads as Hour (0).
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TimeSeriesType
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        Hour = 0,
        [EnumMember]
        DayOfMonth = 1,
        [EnumMember]
        DayOfYear = 2,
        [EnumMember]
        DayOfWeek = 3,
        [EnumMember]
        WeekOfYear = 4,
        [EnumMember]
        Month = 5,
        [EnumMember]
        Quarter = 6,
        [EnumMember]
        Year = 7
    }
}
