using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a digital assistant rule.
    /// </summary>
    [DataContract(Name = "DigitalAssistantRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DigitalAssistantRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DigitalAssistantRule>
    {
        /// <summary>
        ///  Initializes a new instance of the DigitalAssistantRule class
        ///  by using default values.
        /// </summary>
        public DigitalAssistantRule()
        {
            // Both members are dereferenced by both conversions with no null check. A deserialized
            // rule lacking either one fails conversion, because DataContractSerializer skips this
            // constructor.
            DecisionTable = new DecisionTable();
            RuleIdentity = new BusinessRuleIdentity();
        }

        /// <summary>
        /// Gets or sets the decision table.
        /// </summary>
        [DataMember(Name = "DecisionTable", Order = 0, IsRequired = false)]
        public DecisionTable DecisionTable { get; set; }

        /// <summary>
        /// Gets or sets the business rule identity.
        /// </summary>
        [DataMember(Name = "RuleIdentity", Order = 1, IsRequired = false)]
        public BusinessRuleIdentity RuleIdentity { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets an extension object to pass transparently through system serialization roundtrip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion IExtensibleDataObject Members

        #region ICoreModelConvertible Contracts

        /// <summary>
        /// Converts the current SDK model to a core model.
        /// </summary>
        /// <returns>The converted core model.</returns>
        public DalsaTix.Core.Model.BusinessRules.DigitalAssistantRule ConvertToCoreModel()
        {
            // The decision table converts in full, including the assistant configuration on each
            // of its conditions.
            return new DalsaTix.Core.Model.BusinessRules.DigitalAssistantRule
            {
                DecisionTable = this.DecisionTable.ConvertToCoreModel(),
                RuleIdentity = RuleIdentity.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DigitalAssistantRule coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // DecisionTable and RuleIdentity are filled in place, so existing references to them
            // see the new values.
            this.DecisionTable.ConvertFromCoreModel(coreModelObject.DecisionTable);
            RuleIdentity.ConvertFromCoreModel(coreModelObject.RuleIdentity);
        }

        #endregion ICoreModelConvertible Contracts
    }
}
