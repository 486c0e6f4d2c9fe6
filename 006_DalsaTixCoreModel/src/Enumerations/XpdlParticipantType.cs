/*
 * Lists the participant kinds for Xpdl data as a data contract enum. Its members serialize by
 * name: no EnumMember sets a Value, so the serializer writes each identifier exactly as spelled.
 * The upper-case, underscored names are therefore the serialized form, and renaming any member
 * breaks existing data.
 */
#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Members take implicit values 0 to 5 in declaration order. Add new members at the end so that
    /// code which casts to or stores the integer keeps its meaning.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public enum XpdlParticipantType
    {
        /// <summary>
        /// ORGANIZATIONAL_UNIT is the zero member, so it is the enum's default and an unset field
        /// of this type reads as it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Xpdl map has string in this way so can not change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "UNIT", Justification = "Xpdl map has string in this way so can not change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ORGANIZATIONAL", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]        
        ORGANIZATIONAL_UNIT,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "HUMAN", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        HUMAN,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "RESOURCE", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        RESOURCE,
        /// <summary>
        /// The analysis suppressions only silence naming warnings. They do not change serialization
        /// or runtime behaviour.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Xpdl map has string in this way so can not change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "RESOURCE", Justification = "Xpdl map has string in this way so can not change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="SET",Justification="Xpdl map has string in this way so can not change")]
        [EnumMember]
        RESOURCE_SET,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ROLE", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        ROLE,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SYSTEM", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        SYSTEM
    }
}
