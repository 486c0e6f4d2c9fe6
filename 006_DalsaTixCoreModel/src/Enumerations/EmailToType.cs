using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Implicit values: GroupAddress = 0 is the default, GroupMemberAddress = 1.
    /// </summary>
    [DataContract]
    public enum EmailToType
    {
        [EnumMember]
        GroupAddress,
        [EnumMember]
        GroupMemberAddress
    }
}
