namespace Agility.Sdk.Model.Integration
{
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Contains Identification information related to an Integration Site Association Collection.
    /// </summary>
    [DataContract(Name = "IntegrationAssociationIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationAssociationIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.IntegrationAssociationIdentity>
    {
        /// <summary>
        /// The instance of ExtensionDataObject.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationAssociationIdentity"/> class.
        /// </summary>
        public IntegrationAssociationIdentity()
        {
            // Id and Name default to empty strings, not null, so a new identity converts to a core
            // identity with empty strings.
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        /// <summary>
        /// Gets or sets the Integration site Id.
        /// </summary>
        /// <value>
        /// .Integration Site Id.
        /// </value>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The instance of ExtensionDataObject.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members the contract does not declare, so they survive a round trip.
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Integration.IntegrationAssociationIdentity.</returns>
        public DalsaTix.Core.Model.Integration.IntegrationAssociationIdentity ConvertToCoreModel()
        {
            // A new core object is built on each call. Later changes here do not reach it.
            DalsaTix.Core.Model.Integration.IntegrationAssociationIdentity integrationAssociationIdentity = new DalsaTix.Core.Model.Integration.IntegrationAssociationIdentity();
            integrationAssociationIdentity.Id = this.Id;
            integrationAssociationIdentity.Name = this.Name;

            return integrationAssociationIdentity;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationAssociationIdentity coreModelObject)
        {
            // The argument is checked before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Values are copied as they stand, so null core values replace the empty-string
            // defaults.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }
}
