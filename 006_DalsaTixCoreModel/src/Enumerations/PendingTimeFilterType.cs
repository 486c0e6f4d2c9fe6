using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// XmlEnum makes XML serialization write None as "All"; pairs run Less then More for each
    /// threshold.
    /// </summary>
    [DataContract]
    public enum PendingTimeFilterType
    {
        [XmlEnum(Name = "All")]
        [EnumMember]None,

        [EnumMember]
        LessThanFiveMinutes,
        [EnumMember]
        MoreThanFiveMinutes,

        [EnumMember]
        LessThanFifteenMinutes,
        [EnumMember]
        MoreThanFifteenMinutes,

        [EnumMember]
        LessThanThirtyMinutes,
        [EnumMember]
        MoreThanThirtyMinutes,

        [EnumMember]
        LessThanSixtyMinutes,
        [EnumMember]
        MoreThanSixtyMinutes,

        [EnumMember]
        LessThanOneDay,
        [EnumMember]
        MoreThanOneDay,

        [EnumMember]
        LessThanSevenDays,
        [EnumMember]
        MoreThanSevenDays,

        [EnumMember]
        LessThanThirtyDays,
        [EnumMember]
        MoreThanThirtyDays,
        Any,
    }
}
