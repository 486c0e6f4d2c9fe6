using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the rule type while creating rules.
    /// </summary>
    [DataContract]
    public enum RuleType
    {
        /// <summary>
        /// Represents business rule type
        /// </summary>
        [EnumMember]
        Basic = 0,

        /// <summary>
        /// Represents process rule type
        /// </summary>
        [EnumMember]
        Process = 1,

        /// <summary>
        /// Represents decision tree rule type
        /// </summary>
        [EnumMember]
        DecisionTree = 2,

        /// <summary>
        /// Represents decision table rule type
        /// </summary>
        [EnumMember]
        DecisionTable = 3,

        /// <summary>
        /// Represents digital assistant rule type
        /// </summary>
        [EnumMember]
        DigitalAssistant = 4,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        BusinessRule = 5,
        [EnumMember]
        Logic = 6,
        [EnumMember]
        RulesSet = DigitalAssistant,
        [EnumMember]
        None = Logic,
        [EnumMember]
        Validation = 9,
        [EnumMember]
        WebService = 10,
    }
}
