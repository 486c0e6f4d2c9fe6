namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// AvailableDateFormat.
    /// </summary>
    [DataContract]
    public enum AvailableDateFormat
    {
        /// <summary>
        /// Date format yyyy-MM-dd.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYYY", Justification = "Date Formats")]
        [EnumMember]
        YYYY_MM_DD,

        /// <summary>
        /// Date format yy-MM-dd.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [EnumMember]
        YY_MM_DD,

        /// <summary>
        /// Date format yyyy-dd-MM.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYYY", Justification = "Date Formats")]
        [EnumMember]
        YYYY_DD_MM,

        /// <summary>
        /// Date format yy-dd-MM.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [EnumMember]
        YY_DD_MM,

        /// <summary>
        /// Date format dd-MM-yyyy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYYY", Justification = "Date Formats")]
        [EnumMember]
        DD_MM_YYYY,

        /// <summary>
        /// Date format dd-MM-yy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [EnumMember]
        DD_MM_YY,

        /// <summary>
        /// Date format MM-dd-yyyy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYYY", Justification = "Date Formats")]
        [EnumMember]
        MM_DD_YYYY,

        /// <summary>
        /// Date format MM-dd-yy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Date Formats")]
        [EnumMember]
        MM_DD_YY,

        /// <summary>
        /// Date format yyyyMMdd.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYYYMMDD", Justification = "Date Formats")]
        [EnumMember]
        YYYYMMDD,

        /// <summary>
        /// Date format yyMMdd.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYMMDD", Justification = "Date Formats")]
        [EnumMember]
        YYMMDD,

        /// <summary>
        /// Date format yyyyddMM.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYYYDDMM", Justification = "Date Formats")]
        [EnumMember]
        YYYYDDMM,

        /// <summary>
        /// Date format yyddMM.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "YYDDMM", Justification = "Date Formats")]
        [EnumMember]
        YYDDMM,

        /// <summary>
        /// Date format ddMMyyyy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DDMMYYYY", Justification = "Date Formats")]
        [EnumMember]
        DDMMYYYY,

        /// <summary>
        /// Date format ddMMyy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DDMMYY", Justification = "Date Formats")]
        [EnumMember]
        DDMMYY,

        /// <summary>
        /// Date format MMddyyyy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MMDDYYYY", Justification = "Date Formats")]
        [EnumMember]
        MMDDYYYY,

        /// <summary>
        /// Date format MMddyy.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MMDDYY", Justification = "Date Formats")]
        [EnumMember]
        MMDDYY,
    }
}
