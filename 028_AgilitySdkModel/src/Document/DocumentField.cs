namespace Agility.Sdk.Model.Document
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// A named field value of a generated document; the SDK form of <see cref="DalsaTix.Core.Model.Integration.DocumentField"/>.
    /// </summary>
    [DataContract(Name = "DocumentField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.DocumentField>
    {
        /// <summary>
        /// Gets or sets the field name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the field value.
        /// </summary>
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DocumentField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.DocumentField();
            coreModelObject.Name = this.Name;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DocumentField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Value = coreModelObject.Value;
        }
    }
}
