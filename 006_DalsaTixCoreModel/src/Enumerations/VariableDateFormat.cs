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
        [EnumMember]
        Standard = 10,
        // Members the repositories (017, 037, 054) name.
        DBLocaleSpecific = 11,
        DDMonYYHHMMSSAMPM = 12,
        DatabaseUTCTime = 13,
        Date = UniversalSortableDateFormat,
        DateOnly = 15,
        DateTime = 16,
        DateTimeFormat24Hr = 17,
        DateTimeUsingShortDatePattern = 18,
        DayMonthYearHoursMinutesSeconds = 19,
        DbDateTime = UniversalSortableDateFormat,
        Enterprise = 21,
        GMT = 22,
        ISO8601 = UniversalSortableDateFormat,
        ProfiledTime = 24,
        System = 25,
        UI = 26,
        UTC = UniversalSortableDateFormat,
        UTCDate = 28,
        UTCFormat = 29,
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
        [EnumMember]
        EmbeddedDate = 37,
    }
}
