using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents the conditions in a an object that represents a decision table.
    /// </summary>
    [DataContract(Name = "DecisionTableCondition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DecisionTableCondition : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DecisionTableCondition>
    {
        /// <summary>
        /// Initializes a new instance of the DecisionTableCondition class
        /// by using default values.
        /// </summary>
        public DecisionTableCondition()
        {
            // DataContractSerializer does not run this constructor, so on a deserialized instance
            // any member missing from the message is null. These defaults cover only instances
            // built in code. ConvertFromCoreModel depends on them because it fills these objects
            // in place.
            ConditionParts = new BusinessRuleCalculationElementCollection();
            ConditionOutputs = new BusinessRuleOutputCollection();
            DigitalAssistantRuleConfiguration = new DigitalAssistantRuleDataConfiguration();
        }

        /// <summary>
        /// Gets or sets the condition parts to evaluate as true or false.
        /// </summary>
        [DataMember(Name = "ConditionParts", Order = 0, IsRequired = false)]
        public BusinessRuleCalculationElementCollection ConditionParts { get; set; }

        /// <summary>
        /// Gets or sets the condition outputs. 
        /// </summary>
        [DataMember(Name = "ConditionOutputs", Order = 1, IsRequired = false)]
        public BusinessRuleOutputCollection ConditionOutputs { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the condition is an Else condition.
        /// Note: This parameter is deprecated; you should no longer use it to determine the Else condition of the decision table. To specify an Else condition in a decision table, leave the ConditionParts collection of the decision table rule empty.
        /// </summary>
        [DataMember(Name = "IsElseCondition", Order = 2, IsRequired = false)]
        public bool IsElseCondition { get; set; }

        /// <summary>
        /// Gets or sets the description for the current rule condition.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the Digital Assistant rule configuration.
        /// </summary>
        [DataMember(Name = "DigitalAssistantRuleConfiguration", Order = 4, IsRequired = false)]
        public DigitalAssistantRuleDataConfiguration DigitalAssistantRuleConfiguration { get; set; }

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
        public DalsaTix.Core.Model.BusinessRules.DecisionTableCondition ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessRules.DecisionTableCondition();
            // A null SDK collection is skipped, so the core collection stays as the core
            // constructor created it.
            if (ConditionParts != null)
            {
                ConditionParts.ConvertCollectionToCoreModel(coreModelObject.ConditionParts);
            }

            if (ConditionOutputs != null)
            {
                ConditionOutputs.ConvertCollectionToCoreModel(coreModelObject.ConditionOutputs);
            }

            coreModelObject.Description = Description;
            // This is still copied both ways even though an empty ConditionParts is what marks the
            // Else condition.
            coreModelObject.IsElseCondition = IsElseCondition;
            // With no configuration, the core property keeps whatever the core constructor
            // assigned.
            if (DigitalAssistantRuleConfiguration != null)
            {
                coreModelObject.DigitalAssistantRuleConfiguration = DigitalAssistantRuleConfiguration.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DecisionTableCondition coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves the SDK collection as it was rather than clearing it.
            if (coreModelObject.ConditionParts != null)
            {
                // This writes into the existing collection, so ConditionParts must be non-null
                // whenever the core collection is. The constructor guarantees that only for
                // instances built in code.
                ConditionParts.ConvertFromCoreModel(coreModelObject.ConditionParts);
            }

            if (coreModelObject.ConditionOutputs != null)
            {
                ConditionOutputs.ConvertFromCoreModel(coreModelObject.ConditionOutputs);
            }

            Description = coreModelObject.Description;
            IsElseCondition = coreModelObject.IsElseCondition;
            // The configuration is filled in place, so DigitalAssistantRuleConfiguration must be
            // non-null when the core side has one.
            if (coreModelObject.DigitalAssistantRuleConfiguration != null)
            {
                DigitalAssistantRuleConfiguration.ConvertFromCoreModel(coreModelObject.DigitalAssistantRuleConfiguration);
            }
        }

        #endregion ICoreModelConvertible Contracts
    }
}
