namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents different gateway types.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [DataContract]
    public enum XpdlGatewayType
    {
        /// <summary>
        /// XOR type.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XOR", Justification = "Xpdl map has string in this way so can not change")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        XOR,

        /// <summary>
        /// Exclusive type.
        /// </summary>
        [EnumMember]
        Exclusive,

        /// <summary>
        /// OR type.
        /// </summary>
        [EnumMember]
        OR,

        /// <summary>
        /// Inclusive type.
        /// </summary>
        [EnumMember]
        Inclusive,

        /// <summary>
        /// AND type.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "AND", Justification = "Xpdl map has string in this way so can not change")]
        AND,

        /// <summary>
        /// Parallel type.
        /// </summary>
        [EnumMember]
        Parallel,

        /// <summary>
        /// None type.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "NONE", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        NONE
    }
}
