namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the deadline unit type.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [DataContract]
    public enum XpdlDeadlineType
    {
        /// <summary>
        /// Represents days.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "days", Justification = "Xpdl map has string in this way so can not change")]
        days,

        /// <summary>
        /// Represents hours.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "hours", Justification = "Xpdl map has string in this way so can not change")]
        hours,

        /// <summary>
        /// Represents minutes.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "minutes", Justification = "Xpdl map has string in this way so can not change")]
        minutes,

        /// <summary>
        /// Represents seconds.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "seconds", Justification = "Xpdl map has string in this way so can not change")]
        seconds
    }
}
