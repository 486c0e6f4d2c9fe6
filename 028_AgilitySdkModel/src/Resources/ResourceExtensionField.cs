namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourceExtensionField"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ResourceExtensionField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceExtensionField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceExtensionField>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 3, IsRequired = false)]
        public Int16 FieldType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.ResourceExtensionField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.ResourceExtensionField();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.FieldType = (DalsaTix.Core.Model.Enumerations.ProcessDataType)this.FieldType;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceExtensionField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.FieldType = (Int16)coreModelObject.FieldType;
            this.Value = coreModelObject.Value;
        }
    }
}
