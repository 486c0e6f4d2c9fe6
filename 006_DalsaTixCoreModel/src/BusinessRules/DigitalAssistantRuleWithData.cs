using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Used to retrieve the DigitalAssistantRule and it's maintenance access ruleset
    /// </summary>
    [DataContract(Namespace = CaptureDesign.SolutionData.Namespace)]
    public class DigitalAssistantRuleWithData
    {
        /// <summary>
        /// Construct an instance of the DigitalAssistantRuleWithData class
        /// </summary>
        public DigitalAssistantRuleWithData()
        {
            Initialize();
        }

        /// <summary>
        /// The DigitalAssistantRuleWithData data
        /// </summary>
        [DataMember]
        public DigitalAssistantRule DigitalAssistantRule { get; set; }

        /// <summary>
        /// The access ruleset for maintenance (checkout/update) of the DigitalAssistantRuleWithData
        /// </summary>
        [DataMember]
        public PermissionType MaintenanceAccessPermission { get; set; }
        /// <summary>
        /// Only the rule is created. MaintenanceAccessPermission is not assigned and holds the
        /// PermissionType default unless it is set or received.
        /// </summary>
        private void Initialize()
        {
            DigitalAssistantRule = new DigitalAssistantRule();
        }

        /// <summary>
        /// Deserialization skips the constructor, so the rule object is created here before member
        /// values are applied.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
