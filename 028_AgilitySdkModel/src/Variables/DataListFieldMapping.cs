namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.DataListFieldMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DataListFieldMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataListFieldMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.DataListFieldMapping>
    {
        /// <summary>
        /// Gets or sets the variable id.
        /// </summary>
        [DataMember(Name = "VariableId", Order = 1, IsRequired = false)]
        public string VariableId { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 3, IsRequired = false)]
        public int FieldType { get; set; }

        /// <summary>
        /// Gets or sets the field name.
        /// </summary>
        [DataMember(Name = "FieldName", Order = 4, IsRequired = false)]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the operator type.
        /// </summary>
        [DataMember(Name = "OperatorType", Order = 5, IsRequired = false)]
        public Int16 OperatorType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.DataListFieldMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.DataListFieldMapping();
            coreModelObject.VariableId = this.VariableId;
            coreModelObject.Value = this.Value;
            coreModelObject.FieldType = (DalsaTix.Core.Model.Enumerations.VariableType)this.FieldType;
            coreModelObject.FieldName = this.FieldName;
            coreModelObject.OperatorType = (DalsaTix.Core.Model.Enumerations.OperatorType)this.OperatorType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.DataListFieldMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.VariableId = coreModelObject.VariableId;
            this.Value = coreModelObject.Value;
            this.FieldType = (int)coreModelObject.FieldType;
            this.FieldName = coreModelObject.FieldName;
            this.OperatorType = (Int16)coreModelObject.OperatorType;
        }
    }
}
