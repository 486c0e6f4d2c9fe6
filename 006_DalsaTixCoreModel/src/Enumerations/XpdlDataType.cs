namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the XPDL data type.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [DataContract]
    public enum XpdlDataType
    {
        /// <summary>
        /// The basic data type.
        /// </summary>
        [EnumMember]
        BasicType,

        /// <summary>
        /// The array data type.
        /// </summary>
        [EnumMember]
        ArrayType,

        /// <summary>
        /// The declared data type.
        /// </summary>
        [EnumMember]
        DeclaredType,

        /// <summary>
        /// The schema data type.
        /// </summary>
        [EnumMember]
        SchemaType,

        /// <summary>
        /// The external reference data type.
        /// </summary>
        [EnumMember]
        ExternalReference,

        /// <summary>
        /// The record data type.
        /// </summary>
        [EnumMember]
        RecordType,

        /// <summary>
        /// The union data type.
        /// </summary>
        [EnumMember]
        UnionType,

        /// <summary>
        /// The enumeration data type.
        /// </summary>
        [EnumMember]
        EnumerationType,

        /// <summary>
        /// The list data type.
        /// </summary>
        [EnumMember]
        ListType
    }
}
