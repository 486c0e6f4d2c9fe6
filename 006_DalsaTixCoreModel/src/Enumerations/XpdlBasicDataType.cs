namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the XPDL basic data type.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public enum XpdlBasicDataType
    {
        /// <summary>
        /// The STRING
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "STRING", Justification = "Xpdl map has string in this way so can not change")]
        STRING,

        /// <summary>
        /// The FLOAT
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "FLOAT", Justification = "Xpdl map has string in this way so can not change")]
        FLOAT,

        /// <summary>
        /// The INTEGER
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "INTEGER", Justification = "Xpdl map has string in this way so can not change")]
        INTEGER,

        /// <summary>
        /// The DATE
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DATE", Justification = "Xpdl map has string in this way so can not change")]
        DATE,

        /// <summary>
        /// The DATETIME
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DATETIME", Justification = "Xpdl map has string in this way so can not change")]
        DATETIME,

        /// <summary>
        /// The BOOLEAN
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "BOOLEAN", Justification = "Xpdl map has string in this way so can not change")]
        BOOLEAN,

        /// <summary>
        /// The PERFORMER
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "PERFORMER", Justification = "Xpdl map has string in this way so can not change")]
        PERFORMER,

        /// <summary>
        /// The REFERENCE
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "REFERENCE", Justification = "Xpdl map has string in this way so can not change")]
        ReferREFERENCE,

        /// <summary>
        /// The TIME
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "TIME", Justification = "Xpdl map has string in this way so can not change")]
        TIME
    }
}
