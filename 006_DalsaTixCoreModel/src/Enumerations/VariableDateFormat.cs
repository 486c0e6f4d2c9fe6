/*
 * Lists the date and time formats a variable can carry, as a data contract whose members serialize
 * by name. The first ten members take implicit values 0 to 9. From Standard on, every member has
 * an explicit number or names an earlier member, so inserting a member elsewhere does not shift
 * those numbers. Five members are aliases of UniversalSortableDateFormat (1) or
 * ISO8601DateTimeFormat (7).
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Variable Date Format
    /// </summary>
    [DataContract]
    public enum VariableDateFormat
    {
        /// <summary>
        /// UniversalDateFormat
        /// </summary>
        [EnumMember]
        UniversalDateFormat,

        /// <summary>
        /// UniversalSortableDateFormat
        /// </summary>
        [EnumMember]
        UniversalSortableDateFormat,

        /// <summary>
        /// UniversalTwelveHourDateFormat
        /// </summary>
        [EnumMember]
        UniversalTwelveHourDateFormat,

        /// <summary>
        /// UniversalDateWithoutTime
        /// </summary>
        [EnumMember]
        UniversalDateWithoutTime,

        /// <summary>
        /// UniversalDateFormatWithoutMilliseconds
        /// </summary>
        [EnumMember]
        UniversalDateFormatWithoutMilliseconds,

        /// <summary>
        /// UtcDateWithoutMilliseconds
        /// </summary>
        [EnumMember]
        UtcDateWithoutMilliseconds,

        /// <summary>
        /// ISODateWithMilliseconds
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ISO", Justification = "This is ok for now.")]
        [EnumMember]
        ISODateWithMilliseconds,

        /// <summary>
        /// ISO8601DateTimeFormat
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ISO", Justification = "required")]
        ISO8601DateTimeFormat,

        /// <summary>
        /// ISODateTimeFormat
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ISO", Justification = "required")]
        ISODateTimeFormat,

        /// <summary>
        /// ISO8601DateTimeWithMilliSeconds
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ISO", Justification = "required")]
        ISO8601DateTimeWithMilliSeconds,
        /// <summary>
        /// Standard is pinned to 10, one past ISO8601DateTimeWithMilliSeconds (9), so an implicit
        /// member added after 9 would silently share 10 with Standard.
        /// </summary>
        [EnumMember]
        Standard = 10,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        DBLocaleSpecific = 11,
        [EnumMember]
        DDMonYYHHMMSSAMPM = 12,
        [EnumMember]
        DatabaseUTCTime = 13,
        /// <summary>
        /// Date is a second name for value 1, not a new format; the number 14 in its position is
        /// left undefined, so Enum.IsDefined(typeof(VariableDateFormat), 14) is false.
        /// </summary>
        [EnumMember]
        Date = UniversalSortableDateFormat,
        [EnumMember]
        DateOnly = 15,
        [EnumMember]
        DateTime = 16,
        /// <summary>
        /// DateTimeFormat24Hr equals ISO8601DateTimeFormat (7), which leaves 17 undefined.
        /// </summary>
        [EnumMember]
        DateTimeFormat24Hr = ISO8601DateTimeFormat,
        [EnumMember]
        DateTimeUsingShortDatePattern = 18,
        [EnumMember]
        DayMonthYearHoursMinutesSeconds = 19,
        /// <summary>
        /// DbDateTime, Date, ISO8601 and UTC all equal 1, so ToString on value 1 can return any of
        /// them or UniversalSortableDateFormat; compare by value, not by name text.
        /// </summary>
        [EnumMember]
        DbDateTime = UniversalSortableDateFormat,
        [EnumMember]
        Enterprise = 21,
        [EnumMember]
        GMT = 22,
        [EnumMember]
        ISO8601 = UniversalSortableDateFormat,
        [EnumMember]
        ProfiledTime = 24,
        [EnumMember]
        System = 25,
        [EnumMember]
        UI = 26,
        [EnumMember]
        UTC = UniversalSortableDateFormat,
        [EnumMember]
        UTCDate = 28,
        [EnumMember]
        UTCFormat = 29,
        [EnumMember]
        UserDefined = 30,
        [EnumMember]
        DotNetFormat = 31,
        [EnumMember]
        ISODateTime = 32,
        [EnumMember]
        Iso = 33,
        [EnumMember]
        IsoDateAndTime = 34,
        [EnumMember]
        Jdbc = 35,
        [EnumMember]
        dd_MM_yyyy_HH_mm_ss = 36,
        /// <summary>
        /// EmbeddedDate (37) is the highest value, so a member appended after it without an
        /// initializer takes 38.
        /// </summary>
        [EnumMember]
        EmbeddedDate = 37,
    }
}
