namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;

    /// <summary>
    /// This class provides contract for the IntegrationAddInIdentity
    /// </summary>
    [DataContract(Name = "IntegrationAddInIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationAddInIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.IntegrationAddInIdentity>
    {
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationAddInIdentity"/> class.
        /// </summary>
        public IntegrationAddInIdentity()
        {
            // An instance built in code starts with empty strings rather than null. The data
            // contract serializer does not run constructors, so a message without Id or Name
            // leaves them null.
            this.Id = string.Empty;
            this.Name = string.Empty;
        }
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>
        /// The extension data object.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Convert from IntegrationAddInIdentity SimplifiedModel to IntegrationAddInIdentity DataObject.
        /// </summary>
        /// <returns>IntegrationAddInIdentity DataObject</returns>
        public DalsaTix.Core.Model.Integration.IntegrationAddInIdentity ConvertToCoreModel()
        {
            // Copies both strings as they are; a null is not replaced by the empty default.
            CoreModel.Integration.IntegrationAddInIdentity integrationAddInIdentity = new CoreModel.Integration.IntegrationAddInIdentity
            {
                Id = this.Id,
                Name = this.Name,
            };
            return integrationAddInIdentity;
        }

        /// <summary>
        /// Convert from IntegrationAddInIdentity DataObject to IntegrationAddInIdentity SimplifiedModel.
        /// </summary>
        /// <param name="coreModelObject">IntegrationAddInIdentity DataObject</param>
        public void ConvertFromCoreModel(CoreModel.Integration.IntegrationAddInIdentity coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Overwrites the constructor defaults, including with null.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }
}
