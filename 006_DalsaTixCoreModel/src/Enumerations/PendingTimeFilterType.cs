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
        // Members the repositories (017, 037, 054) name.
        NotPendingLessThan15Minutes,
        NotPendingLessThan1Day,
        NotPendingLessThan1Hour,
        NotPendingLessThan30Days,
        NotPendingLessThan30Minutes,
        NotPendingLessThan5Minutes,
        NotPendingLessThan7Days,
        NotPendingOver15Minutes,
        NotPendingOver1Day,
        NotPendingOver1Hour,
        NotPendingOver30Days,
        NotPendingOver30Minutes,
        NotPendingOver5Minutes,
        NotPendingOver7Days,
        NotSet,
        Unspecified,
    }
}
