namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.ComplexVariableActionOutput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ComplexVariableActionOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ComplexVariableActionOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.ComplexVariableActionOutput>
    {
        /// <summary>
        /// Gets or sets the complex variable value.
        /// </summary>
        [DataMember(Name = "ComplexVariableValue", Order = 1, IsRequired = false)]
        public object ComplexVariableValue { get; set; }

        /// <summary>
        /// Gets or sets the row count.
        /// </summary>
        [DataMember(Name = "RowCount", Order = 2, IsRequired = false)]
        public int RowCount { get; set; }

        /// <summary>
        /// Gets or sets the variable mappings.
        /// </summary>
        [DataMember(Name = "VariableMappings", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.ComplexVarColumnMappingCollection VariableMappings { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.ComplexVariableActionOutput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.ComplexVariableActionOutput();
            coreModelObject.ComplexVariableValue = this.ComplexVariableValue;
            coreModelObject.RowCount = this.RowCount;
            if (this.VariableMappings != null)
            {
                coreModelObject.VariableMappings = new DalsaTix.Core.Model.Variables.ComplexVarColumnMappingCollection();
                this.VariableMappings.ConvertCollectionToCoreModel(coreModelObject.VariableMappings);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.ComplexVariableActionOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ComplexVariableValue = coreModelObject.ComplexVariableValue;
            this.RowCount = coreModelObject.RowCount;
            if (coreModelObject.VariableMappings != null)
            {
                this.VariableMappings = new Agility.Sdk.Model.Variables.ComplexVarColumnMappingCollection();
                this.VariableMappings.ConvertFromCoreModel(coreModelObject.VariableMappings);
            }
        }
    }
}
