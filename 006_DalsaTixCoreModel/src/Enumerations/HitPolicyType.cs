using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// First is 0 and is the default policy.
    /// </summary>
    [DataContract]
    public enum HitPolicyType
    {
        [EnumMember]
        First = 0,
        [EnumMember]
        Collect,
        [EnumMember]
        RuleOrder,
        [EnumMember]
        FirstFound = 1,
        [EnumMember]
        Ordered = 2,
        [EnumMember]
        Unique = 3,
    }
}
