namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.DocumentDataType"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentDataType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentDataType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.DocumentDataType>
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
        /// Gets or sets the metadata.
        /// </summary>
        [DataMember(Name = "Metadata", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Integration.IntegrationDataCollection Metadata { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DocumentDataType ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.DocumentDataType();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            if (this.Metadata != null)
            {
                coreModelObject.Metadata = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                this.Metadata.ConvertCollectionToCoreModel(coreModelObject.Metadata);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DocumentDataType coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            if (coreModelObject.Metadata != null)
            {
                this.Metadata = new Agility.Sdk.Model.Integration.IntegrationDataCollection();
                this.Metadata.ConvertFromCoreModel(coreModelObject.Metadata);
            }
        }
    }
}
