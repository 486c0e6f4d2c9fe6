namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentSummary>
    {
        /// <summary>Gets or sets the instance id.</summary>
        [DataMember(Name = "InstanceId", Order = 1, IsRequired = false)]
        public string InstanceId { get; set; }

        /// <summary>Gets or sets the name.</summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>Gets or sets the parent id.</summary>
        [DataMember(Name = "ParentId", Order = 3, IsRequired = false)]
        public string ParentId { get; set; }

        /// <summary>Gets or sets the document type.</summary>
        [DataMember(Name = "DocumentType", Order = 4, IsRequired = false)]
        public string DocumentType { get; set; }

        /// <summary>Gets or sets the value of the first sort field.</summary>
        [DataMember(Name = "Field1Value", Order = 5, IsRequired = false)]
        public object Field1Value { get; set; }

        /// <summary>Gets or sets the value of the second sort field.</summary>
        [DataMember(Name = "Field2Value", Order = 6, IsRequired = false)]
        public object Field2Value { get; set; }

        /// <summary>Gets or sets the value of the third sort field.</summary>
        [DataMember(Name = "Field3Value", Order = 7, IsRequired = false)]
        public object Field3Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentSummary ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.DocumentSummary { InstanceId = this.InstanceId, Name = this.Name, ParentId = this.ParentId, DocumentType = this.DocumentType, Field1Value = this.Field1Value, Field2Value = this.Field2Value, Field3Value = this.Field3Value };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.InstanceId = coreModelObject.InstanceId;
            this.Name = coreModelObject.Name;
            this.ParentId = coreModelObject.ParentId;
            this.DocumentType = coreModelObject.DocumentType;
            this.Field1Value = coreModelObject.Field1Value;
            this.Field2Value = coreModelObject.Field2Value;
            this.Field3Value = coreModelObject.Field3Value;
        }
    }
}
