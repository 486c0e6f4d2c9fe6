////begin using
using System.Runtime.Serialization;
////end using

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// One row of a decision table: the calculation parts to test and the outputs to apply. This
    /// type has no OnDeserializing hook, so members missing from a deserialized payload stay null.
    /// That includes DigitalAssistantRuleConfiguration.
    /// </summary>
    [DataContract]
    public class DecisionTableCondition
    {
        #region Constructor

        public DecisionTableCondition()
        {
            Initialize();
        }

        #endregion Constructor

        #region Properties

        [DataMember]
        public BusinessRuleCalculationElementCollection ConditionParts { get; set; }

        [DataMember]
        public BusinessRuleOutputCollection ConditionOutputs { get; set; }

        [DataMember]
        public bool IsElseCondition { get; set; }

        /// <summary>
        /// Gets or sets the description of the decision table condition.
        /// This property allows the UI to save various items (such as the formatted
        /// business rule calculation string) to the Condition.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Data identifying the condition configuration when a rule is used by Digital Agent.
        /// </summary>
        [DataMember]
        public DigitalAssistantRuleDataConfiguration DigitalAssistantRuleConfiguration { get; set; }

        #endregion Properties

        #region Methods

        private void Initialize()
        {
            ConditionParts = new BusinessRuleCalculationElementCollection();
            ConditionOutputs = new BusinessRuleOutputCollection();
            // Construction always supplies an empty configuration object rather than null.
            DigitalAssistantRuleConfiguration = new DigitalAssistantRuleDataConfiguration();
        }

        #endregion Methods
    }
}
