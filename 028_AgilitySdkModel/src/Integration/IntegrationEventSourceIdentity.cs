namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// The Web Services event source identity.
    /// </summary>
    [DataContract(Name = "IntegrationEventSourceIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEventSourceIdentity : IExtensibleDataObject, ICoreModelConvertible<Cor.IntegrationEventSourceIdentity>
    {
        #region data
        private ExtensionDataObject extensionDataObjectvalue;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the event source id.
        /// </summary>
        [DataMemberAttribute(Name = "EventSourceId", Order = 1, IsRequired = false)]
        public string EventSourceId { get; set; }
        /// <summary>
        /// Gets or sets ExtensionData.
        /// </summary>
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
        #endregion

        #region interface methods    

        /// <summary>
        /// Convert from Sdk into Core model.
        /// </summary>
        /// <returns>Core object.</returns>
        public Cor.IntegrationEventSourceIdentity ConvertToCoreModel()
        {
            // Only EventSourceId is carried over. Extension data stays on the SDK side.
            return new Cor.IntegrationEventSourceIdentity() { EventSourceId = this.EventSourceId };
        }

        /// <summary>
        /// Convert from Core into Sdk Model.
        /// </summary>
        /// <param name="coreModelObject">The Core access object to convert.</param>
        public void ConvertFromCoreModel(Cor.IntegrationEventSourceIdentity coreModelObject)
        {
            // Throws on null. A null EventSourceId is copied as is.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.EventSourceId = coreModelObject.EventSourceId;
        }
        #endregion
    }
}
