using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// A job variable to update, by its id, and its new value.
    /// </summary>
    [DataContract(Name = "UpdatedVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpdatedVariable : IExtensibleDataObject
    {
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [CollectionDataContract(Name = "UpdatedVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpdatedVariableCollection : System.Collections.Generic.List<UpdatedVariable>
    {
        /// <summary>
        /// Gives the core variables to update. A table sent from a JSON endpoint arrives as a JSON
        /// array string and is turned back into its array first; arrays become complex values.
        /// </summary>
        public DalsaTix.Core.Model.Variables.VariableCollection ConvertToVariableCoreModel(short dataFormat)
        {
            DalsaTix.Core.Model.Variables.VariableCollection variables = new DalsaTix.Core.Model.Variables.VariableCollection();
            foreach (UpdatedVariable updatedVariable in this)
            {
                object value = updatedVariable.Value is ComplexVariableValue ? ((ComplexVariableValue)updatedVariable.Value).ConvertToCoreModel() : updatedVariable.Value;
                if (value != null && dataFormat == (short)DalsaTix.Core.Model.Enumerations.DataFormat.Json)
                {
                    value = DalsaTix.Core.Model.Variables.VariableConverter.ConvertJsonDynamicComplexValueToArrayFormat(value);
                }

                DalsaTix.Core.Model.Variables.Variable coreVariable = new DalsaTix.Core.Model.Variables.Variable();
                coreVariable.Identity = new DalsaTix.Core.Model.Variables.VariableIdentity();
                coreVariable.Identity.Id = updatedVariable.Id;
                coreVariable.Value = DalsaTix.Core.Model.Variables.VariableConverter.ConvertToComplexVariableValueIfRequired(value);
                variables.Add(coreVariable);
            }

            return variables;
        }
    }
}
