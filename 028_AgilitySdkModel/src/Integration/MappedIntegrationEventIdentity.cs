namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Wraps only the string Id of a mapped event. The constructor sets nothing, so Id is null
    /// until it is assigned or received.
    /// </summary>
    [DataContract(Name = "MappedIntegrationEventIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MappedIntegrationEventIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.MappedIntegrationEventIdentity>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Optional on the wire. A message without it leaves Id null.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or Sets the ExtensionData.
        /// </summary>
        /// <value>Represents the extension data object value.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members this contract does not define, so they are sent back again rather than
            // lost.
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region Convert to Core Model

        /// <summary>
        /// This method is used to convert data contract model to core model (server side object).
        /// </summary>
        /// <returns>
        /// Mapped Integration Event Identity
        /// </returns>
        public DalsaTix.Core.Model.Integration.MappedIntegrationEventIdentity ConvertToCoreModel()
        {
            // Builds a new core identity on every call and leaves this object unchanged.
            return new DalsaTix.Core.Model.Integration.MappedIntegrationEventIdentity()
            {
                Id = this.Id
            };
        }
        #endregion

        #region Convert From Core Model

        /// <summary>
        /// To convert core to SDK model.
        /// This method converts input from core model(Server side object) 
        /// to Data contract model (SDK Object)
        /// </summary>
        /// <param name="coreModelObject">
        /// The core model object. 
        /// It should not be null.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.MappedIntegrationEventIdentity coreModelObject)
        {
            // Rejects a null source. The Id is then copied as-is, null included.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MappedIntegrationEventIdentity class.
        /// </summary>
        public MappedIntegrationEventIdentity()
        {
        }
        #endregion
    }
}
