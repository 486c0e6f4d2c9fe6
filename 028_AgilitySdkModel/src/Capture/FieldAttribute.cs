namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FieldAttribute"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FieldAttribute", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldAttribute : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldAttribute>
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
        /// Gets or sets the attribute type.
        /// </summary>
        [DataMember(Name = "AttributeType", Order = 3, IsRequired = false)]
        public Int16 AttributeType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.FieldAttribute ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.FieldAttribute();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.AttributeType = (DalsaTix.Core.Model.Enumerations.CaptureFieldType)this.AttributeType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldAttribute coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.AttributeType = (Int16)coreModelObject.AttributeType;
        }
    }
}
