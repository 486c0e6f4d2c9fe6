using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Codnition type
    /// </summary>
    [DataContract]
    public enum ConditionType
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// Decision Rule text. Use the strings Condition and ConditionText
        /// </summary>
        [EnumMember]
        DecisionText,
        /// <summary>
        /// Exit condition
        /// </summary>
        [EnumMember]
        ExitCondition,
        /// <summary>
        /// Precondition
        /// </summary>
        [EnumMember]
        Precondition,
        /// <summary>
        /// Branching rules
        /// </summary>
        [EnumMember]
        BranchingRules,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        BranchCondition,
        [EnumMember]
        NodeInfoCondition,
        [EnumMember]
        Sampling,
        [EnumMember]
        TransitionCondition,
        [EnumMember]
        Validation,
    }
}
