namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the mode type.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public enum XpdlModeType
    {
        /// <summary>
        /// The IN execution mode
        /// </summary>
        [EnumMember]
        IN,

        /// <summary>
        /// The INOUT execution mode
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "INOUT", Justification = "Xpdl map has string in this way so can not change")]
        INOUT,

        /// <summary>
        /// The OUT execution mode
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OUT", Justification = "Xpdl map has string in this way so can not change")]
        OUT,

        /// <summary>
        /// No execution mode.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "NONE", Justification = "Xpdl map has string in this way so can not change")]
        NONE
    }
}
