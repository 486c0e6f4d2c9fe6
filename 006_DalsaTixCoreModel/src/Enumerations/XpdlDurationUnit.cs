namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the activity duration unit type.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [DataContract]
    public enum XpdlDurationUnit
    {
        /// <summary>
        /// Represents year.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Y", Justification = "Xpdl map has string in this way so can not change")]
        Y,

        /// <summary>
        /// Represents month.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "M", Justification = "Xpdl map has string in this way so can not change")]
        M,

        /// <summary>
        /// Represents day.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "D", Justification = "Xpdl map has string in this way so can not change")]
        D,

        /// <summary>
        /// Represents hour.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "h", Justification = "Xpdl map has string in this way so can not change")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "h", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        h,

        /// <summary>
        /// Represents seconds.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "s", Justification = "Xpdl map has string in this way so can not change")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        s,

        /// <summary>
        /// Represents none.
        /// </summary>
        [EnumMember]
        None
    }
}
