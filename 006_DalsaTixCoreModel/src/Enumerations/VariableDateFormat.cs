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
        Standard = 10
    }
}
