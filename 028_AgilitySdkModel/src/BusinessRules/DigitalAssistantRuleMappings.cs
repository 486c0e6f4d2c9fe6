using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents decision table mappings for Digital Assistant rules.
    /// </summary>
    [DataContract(Name = "DigitalAssistantRuleMappings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DigitalAssistantRuleMappings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleMappings>
    {
        /// <summary>
        /// Initializes a new instance of the DigitalAssistantRuleMappings class
        /// by using default values.
        /// </summary>
        public DigitalAssistantRuleMappings()
        {
            // All five members are dereferenced with no null check in both conversions, so none
            // may be null. DataContractSerializer skips this constructor, so a deserialized
            // instance missing one fails there.
            InputVariableMappings = new VariableMappingCollection();
            OutputVariableMappings = new VariableMappingCollection();
            ActivityInputVariables = new VariableValue3Collection();
            ActivityOutputVariables = new VariableValue3Collection();
            ProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// Gets or sets the input variable mappings.
        /// </summary>
        [DataMember(Name = "InputVariableMappings", Order = 0, IsRequired = false)]
        public VariableMappingCollection InputVariableMappings { get; set; }

        /// <summary>
        /// Gets or sets the output variable mappings.
        /// </summary>
        [DataMember(Name = "OutputVariableMappings", Order = 1, IsRequired = false)]
        public VariableMappingCollection OutputVariableMappings { get; set; }

        /// <summary>
        /// Gets or sets the activity input variables for the execution of the Digital Assistant rule.
        /// </summary>
        [DataMember(Name = "ActivityInputVariables", Order = 2, IsRequired = false)]
        public VariableValue3Collection ActivityInputVariables { get; set; }

        /// <summary>
        /// Gets or sets the activity output variables of the execution of the Digital Assistant rule.
        /// </summary>
        [DataMember(Name = "ActivityOutputVariables", Order = 3, IsRequired = false)]
        public VariableValue3Collection ActivityOutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the process identity associated with the Digital Assistant rule.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 4, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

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
        public DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleMappings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleMappings();
            // Input and output mappings share one collection type, so swapping these arguments
            // would still compile and cross them silently. Only the matching names keep each side
            // paired.
            InputVariableMappings.ConvertCollectionToCoreModel(coreModelObject.InputVariableMappings);
            OutputVariableMappings.ConvertCollectionToCoreModel(coreModelObject.OutputVariableMappings);
            // The activity variables share one collection type in the same way, so the pairing by
            // name matters here too.
            ActivityInputVariables.ConvertCollectionToCoreModel(coreModelObject.ActivityInputVariables);
            ActivityOutputVariables.ConvertCollectionToCoreModel(coreModelObject.ActivityOutputVariables);
            // ProcessIdentity is replaced with a fresh core object, while the four collections are
            // filled into the ones the core constructor made.
            coreModelObject.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
            return coreModelObject;
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleMappings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core collections are passed through unchecked, so each collection's own
            // ConvertFromCoreModel decides what a null one does.
            InputVariableMappings.ConvertFromCoreModel(coreModelObject.InputVariableMappings);
            OutputVariableMappings.ConvertFromCoreModel(coreModelObject.OutputVariableMappings);
            ActivityInputVariables.ConvertFromCoreModel(coreModelObject.ActivityInputVariables);
            ActivityOutputVariables.ConvertFromCoreModel(coreModelObject.ActivityOutputVariables);
            // The process identity is filled in place rather than replaced.
            ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
        }

        #endregion ICoreModelConvertible Contracts
    }
}
