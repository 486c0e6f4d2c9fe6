namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionField"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkQueueDefinitionField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionField>
    {
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        [DataMember(Name = "Position", Order = 1, IsRequired = false)]
        public short Position { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 4, IsRequired = false)]
        public int FieldType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 5, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [DataMember(Name = "DefaultValue", Order = 6, IsRequired = false)]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the scope.
        /// </summary>
        [DataMember(Name = "Scope", Order = 7, IsRequired = false)]
        public short Scope { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionField();
            coreModelObject.Position = this.Position;
            coreModelObject.Name = this.Name;
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.FieldType = (DalsaTix.Core.Model.Enumerations.VariableType)this.FieldType;
            coreModelObject.Value = this.Value;
            coreModelObject.DefaultValue = this.DefaultValue;
            coreModelObject.Scope = this.Scope;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Position = coreModelObject.Position;
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
            this.FieldType = (int)coreModelObject.FieldType;
            this.Value = coreModelObject.Value;
            this.DefaultValue = coreModelObject.DefaultValue;
            this.Scope = coreModelObject.Scope;
        }
    }
}
