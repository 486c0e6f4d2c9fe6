/*
 * Maps an output variable's id and value between the service contract form and the core model
 * Variable, for one variable or a whole collection. Going to the core model, a
 * ComplexVariableValue is converted as well, while any other value passes through as is. Coming
 * back, the core value is copied unchanged.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// A variable an operation sets, by its id, and the value set.
    /// </summary>
    [DataContract(Name = "OutputVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OutputVariable : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.Variable>
    {
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Holds members from a newer contract version so a round trip does not drop them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Variables.Variable ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Variables.Variable coreVariable = new DalsaTix.Core.Model.Variables.Variable();
            coreVariable.Identity = new DalsaTix.Core.Model.Variables.VariableIdentity();
            coreVariable.Identity.Id = this.Id;
            // Only a ComplexVariableValue needs its own conversion; a plain value such as a string
            // or number is stored as it is.
            coreVariable.Value = this.Value is ComplexVariableValue ? ((ComplexVariableValue)this.Value).ConvertToCoreModel() : this.Value;
            return coreVariable;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.Variable coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // With no identity, Id keeps whatever value it held before this call.
            if (coreModelObject.Identity != null)
            {
                this.Id = coreModelObject.Identity.Id;
            }

            // No reverse check here, so a core complex value is stored as it comes.
            this.Value = coreModelObject.Value;
        }
    }

    [CollectionDataContract(Name = "OutputVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OutputVariableCollection : BaseCollection<OutputVariable, DalsaTix.Core.Model.Variables.Variable>
    {
        public DalsaTix.Core.Model.Variables.VariableCollection ConvertToVariableCoreModel()
        {
            DalsaTix.Core.Model.Variables.VariableCollection variables = new DalsaTix.Core.Model.Variables.VariableCollection();
            // The inherited helper fills the new core collection from this collection's items.
            this.ConvertCollectionToCoreModel(variables);
            return variables;
        }

        public void ConvertFromVariableCoreModel(DalsaTix.Core.Model.Variables.VariableCollection coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("Core Model VariableCollection", coreModelObject);
            this.ConvertFromCoreModel(coreModelObject);
        }
    }
}
