using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Represents a digital assistant rule
    /// </summary>
    [DataContract(Namespace =CaptureDesign.SolutionData.Namespace)]
    public class DigitalAssistantRule
    {
        /// <summary>
        /// Construct an instance of the DigitalAssistantRule class
        /// </summary>
        public DigitalAssistantRule()
        {
            Initialize();
        }

        /// <summary>
        /// The decision table for the DigitalAssistantRule
        /// </summary>
        [DataMember]
        public DecisionTable DecisionTable { get; set; }

        [DataMember]
        public BusinessRuleIdentity RuleIdentity { get; set; }
        
        /// <summary>
        /// Both members start as new objects so the rule can be filled in member by member without
        /// null checks.
        /// </summary>
        private void Initialize()
        {
            this.DecisionTable = new DecisionTable();
            RuleIdentity = new BusinessRuleIdentity();
        }

        /// <summary>
        /// Applies these defaults before deserialized members, since the constructor is not run on
        /// that path.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
