/*
 * Publication states for Xpdl data, serialized by member name through the data contract. The mixed
 * casing of RELEASED and UnderRevision is kept as spelled in serialized data.
 */
#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public enum XpdlPublicationStatus
    {
        /// <summary>
        /// RELEASED is the zero member, so an unset field of this type holds it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "RELEASED", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        RELEASED,
        [EnumMember]
        UnderRevision,
        [EnumMember]
        UnderTest
    }
}
