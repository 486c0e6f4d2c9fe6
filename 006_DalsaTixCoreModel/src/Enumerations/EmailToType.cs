/*
 * Email recipient kinds are numbered implicitly, GroupAddress 0, GroupMemberAddress 1 and LSA 2,
 * so inserting a member before LSA changes LSA's number.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EmailToType
    {
        [EnumMember]
        GroupAddress,
        [EnumMember]
        GroupMemberAddress,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        LSA,
    }
}
