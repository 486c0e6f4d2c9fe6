using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a Digital Assistant rule data.
    /// </summary>
    [DataContract(Name = "DigitalAssistantRuleData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DigitalAssistantRuleData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleData>
    {
        /// <summary>
        /// Initializes a new instance of the DigitalAssistantRuleData class
        /// by using default values.
        /// </summary>
        public DigitalAssistantRuleData()
        {
            // VariableMapping must be non-null for both conversions. The other members are strings
            // and a short, so they need no default.
            VariableMapping = new DigitalAssistantRuleMappings();
        }

        /// <summary>
        /// Gets or sets the Digital Assistant rule identifier.
        /// </summary>
        [DataMember(Name = "DigitalAssistantRuleId", Order = 0, IsRequired = false)]
        public string DigitalAssistantRuleId { get; set; }

        /// <summary>
        /// Gets or sets the process identifier. 
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 1, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the node identifier.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 2, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the Digital Assistant rule mappings.
        /// </summary>
        [DataMember(Name = "VariableMapping", Order = 3, IsRequired = false)]
        public DigitalAssistantRuleMappings VariableMapping { get; set; }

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
        public DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleData ConvertToCoreModel()
        {
            // The identifier strings pass through as they are, null included, and nothing is
            // validated.
            return new DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleData
            {
                DigitalAssistantRuleId = this.DigitalAssistantRuleId,
                ProcessId = ProcessId,
                NodeId = NodeId,
                VariableMapping = VariableMapping.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleData coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DigitalAssistantRuleId = coreModelObject.DigitalAssistantRuleId;
            ProcessId = coreModelObject.ProcessId;
            // NodeId is assigned both ways without a cast, which compiles only because the core
            // NodeId is also a short.
            NodeId = coreModelObject.NodeId;
            // The mappings are filled into the existing object rather than replaced, so
            // VariableMapping must be non-null.
            VariableMapping.ConvertFromCoreModel(coreModelObject.VariableMapping);
        }

        #endregion ICoreModelConvertible Contracts
    }
}
