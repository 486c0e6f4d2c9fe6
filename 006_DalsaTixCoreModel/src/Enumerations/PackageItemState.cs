/*
 * Data-contract comparison states numbered New 0 to ModifiedInRight 4, with MissingInRight pinned
 * to 6, so 5 has no member.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PackageItemState
    {
        [EnumMember]
        New,
        [EnumMember]
        Old,
        [EnumMember]
        Same,
        [EnumMember]
        Different,
        [EnumMember]
        ModifiedInRight,
        [EnumMember]
        MissingInRight = 6,
    }
}
