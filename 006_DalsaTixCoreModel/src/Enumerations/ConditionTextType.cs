/*
 * Three condition text kinds as a data contract enum; each serializes by member name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ConditionTextType
    {
        [EnumMember]
        BranchingRule,
        [EnumMember]
        DecisionText,
        [EnumMember]
        ExitCondition
    }
}
