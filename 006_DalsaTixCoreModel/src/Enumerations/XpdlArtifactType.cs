namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents different types of artifacts that can be produced during Xpdl exports.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public enum XpdlArtifactType
    {
        /// <summary>
        /// Represents the <c>Annotation</c> Xpdl artifact type.
        /// </summary>
        [EnumMember]
        Annotation,

        /// <summary>
        /// Represents the <c>DataObject</c> Xpdl artifact type.
        /// </summary>
        [EnumMember]
        DataObject,

        /// <summary>
        /// Represents the <c>Group</c> Xpdl artifact type.
        /// </summary>
        [EnumMember]
        Group,

        /// <summary>
        /// Represents a no Xpdl artifact type.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "NONE", Justification = "Xpdl map has string in this way so can not change")]
        NONE
    }
}
