/*
 * Data-contract outcome kinds: Outcome 0, Variable 1, Condition 2 and the appended CustomOutcome
 * 3, serialized by member name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OutcomeType
    {
        [EnumMember]
        Outcome,
        [EnumMember]
        Variable,
        [EnumMember]
        Condition,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CustomOutcome,
    }
}
