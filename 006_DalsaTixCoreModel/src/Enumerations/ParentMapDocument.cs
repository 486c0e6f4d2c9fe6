/*
 * Data-contract detail levels Basic 0, Advanced 1 and All 2, with Display pinned to 3, which is
 * also the next value in order.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ParentMapDocument
    {
        [EnumMember]
        Basic,
        [EnumMember]
        Advanced,
        [EnumMember]
        All,
        [EnumMember] Display = 3,
    }
}
