/*
 * Pending-time filter values for both data-contract and XML serialization. The base filters pair a
 * LessThan bound and a MoreThan bound for each duration, and the appended NotPending filters are
 * listed in alphabetical order rather than by duration.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PendingTimeFilterType
    {
        /// <summary>
        /// XmlSerializer writes and reads None as "All", while DataContractSerializer still uses
        /// the member name None.
        /// </summary>
        [XmlEnum(Name = "All")]
        [EnumMember]None,

        /// <summary>
        /// Odd values are LessThan bounds and even values MoreThan bounds: LessThanFiveMinutes is
        /// 1, MoreThanFiveMinutes 2, and so on up to MoreThanThirtyDays at 14.
        /// </summary>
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
        [EnumMember]
        NotPendingLessThan15Minutes,
        /// <summary>
        /// The NotPending members run from 15 to 28 in alphabetical order, so their values do not
        /// rise with duration: NotPendingLessThan15Minutes is 15, NotPendingLessThan1Day 16 and
        /// NotPendingLessThan5Minutes 20.
        /// </summary>
        [EnumMember]
        NotPendingLessThan1Day,
        [EnumMember]
        NotPendingLessThan1Hour,
        [EnumMember]
        NotPendingLessThan30Days,
        [EnumMember]
        NotPendingLessThan30Minutes,
        [EnumMember]
        NotPendingLessThan5Minutes,
        [EnumMember]
        NotPendingLessThan7Days,
        [EnumMember]
        NotPendingOver15Minutes,
        [EnumMember]
        NotPendingOver1Day,
        [EnumMember]
        NotPendingOver1Hour,
        [EnumMember]
        NotPendingOver30Days,
        [EnumMember]
        NotPendingOver30Minutes,
        [EnumMember]
        NotPendingOver5Minutes,
        [EnumMember]
        NotPendingOver7Days,
        /// <summary>
        /// NotSet is 29, Unspecified 30 and Any 31, all distinct values and none of them equal to
        /// None (0).
        /// </summary>
        [EnumMember]
        NotSet,
        [EnumMember]
        Unspecified,
        [EnumMember]
        Any,
    }
}
