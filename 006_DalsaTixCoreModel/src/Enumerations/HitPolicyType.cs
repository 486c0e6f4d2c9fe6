/*
 * Hit policies numbered First 0, Collect 1, RuleOrder 2 and Unique 3; the explicit 3 matches what
 * implicit numbering would give.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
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
        Unique = 3,
    }
}
