using System.Runtime.Serialization;
using Agility.Sdk.Model.BusinessRules;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a customized data object to evaluate business rule data.
    /// </summary>
    [DataContract(Name = "EvaluateBusinessRuleData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EvaluateBusinessRuleData : IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the EvaluateBusinessRuleData class
        /// by using default values.
        /// </summary>
        public EvaluateBusinessRuleData()
        {
            // This type has no core conversion and is only serialized. DataContractSerializer
            // skips this constructor, so these defaults apply only to instances built in code.
            // VerifyReleasedStatus is false both by default and when absent from a message.
            BusinessRuleIdentity = new BusinessRuleIdentity();
            RuleInputs = new BusinessRuleInputCollection();
            OrderOfRuleOutputs = new Variables.VariableIdentityCollection();
        }

        /// <summary>
        /// Gets or sets the Business Rule Identity.
        /// </summary>
        [DataMember(Name = "BusinessRuleIdentity", Order = 0, IsRequired = false)]
        public BusinessRuleIdentity BusinessRuleIdentity { get; set; }

        /// <summary>
        /// Gets or sets the rule inputs.
        /// </summary>
        [DataMember(Name = "RuleInputs", Order = 1, IsRequired = false)]
        public BusinessRuleInputCollection RuleInputs { get; set; }

        /// <summary>
        /// Gets or sets the order of rule outputs.
        /// </summary>
        [DataMember(Name = "OrderOfRuleOutputs", Order = 2, IsRequired = false)]
        public Variables.VariableIdentityCollection OrderOfRuleOutputs { get; set; }

        /// <summary>
        /// Gets or sets the flag to indicate invoked business rule to check published or latest release version.
        /// </summary>
        [DataMember(Name = "VerifyReleasedStatus", Order = 3, IsRequired = false)]
        public bool VerifyReleasedStatus { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets an extension object to pass transparently through system serialization roundtrip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion IExtensibleDataObject Members
    }
}
