/*
 * Transition directions for Xpdl data, serialized by name. OutTransition is the zero value, so
 * NONE is not the default and must be set explicitly.
 */
#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public enum XpdlTransitionType
    {        
        [EnumMember]
        OutTransition,
        [EnumMember]
        InTransition,
        [EnumMember]
        NONE
    }
}
