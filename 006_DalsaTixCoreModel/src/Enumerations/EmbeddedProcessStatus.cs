/*
 * Embedded process states have the explicit values 0, 1, 3, 5, 6 and 7, and the later names reuse
 * some of them; no member has 2 or 4.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EmbeddedProcessStatus
    {
        [EnumMember]
        EmbeddedProcessActive = 0,
        [EnumMember]
        EmbeddedProcessPendingCompletion = 1,
        [EnumMember]
        EmbeddedProcessRemoved = 3,
        [EnumMember]
        Start = EmbeddedProcessActive,
        /// <summary>
        /// Cancel is an alias of EmbeddedProcessPendingCompletion (1) and is a different value from
        /// Cancelled (5).
        /// </summary>
        [EnumMember]
        Cancel = EmbeddedProcessPendingCompletion,
        [EnumMember]
        Exit = EmbeddedProcessRemoved,
        [EnumMember]
        Cancelled = 5,
        [EnumMember]
        Complete = 6,
        [EnumMember]
        Standard = 7,
    }
}
