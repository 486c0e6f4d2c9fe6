namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;

    /// <summary>
    /// This class provides the data contract for the Integration Event Data Identity
    /// </summary>
    [DataContract(Name = "IntegrationEventIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEventIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.IntegrationEventIdentity>
    {
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationEventIdentity"/> class.
        /// </summary>
        public IntegrationEventIdentity()
        {
            // Both child identities start non-null. Their Order values put
            // IntegrationEventSourceIdentity first, IntegrationSiteIdentity second and RuntimeName
            // third on the wire, the reverse of declaration order.
            this.RuntimeName = string.Empty;
            this.IntegrationEventSourceIdentity  = new IntegrationEventSourceIdentity();
            this.IntegrationSiteIdentity = new IntegrationSiteIdentity();
        }
        /// <summary>
        /// Gets or sets the Runtime name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "RuntimeName", Order = 3, IsRequired = false)]
        public string RuntimeName { get; set; }

      /// <summary>
      /// Gets or sets the integration site identity.
      /// </summary>
      /// <value>
      /// The integration site identity.
      /// </value>
        [DataMember(Name = "IntegrationSiteIdentity", Order = 2, IsRequired = false)]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

      /// <summary>
      /// Gets or sets the integration event source identity.
      /// </summary>
      /// <value>
      /// The integration event source identity.
      /// </value>
        [DataMember(Name = "IntegrationEventSourceIdentity", Order = 1, IsRequired = false)]
        public IntegrationEventSourceIdentity IntegrationEventSourceIdentity { get; set; }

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
        /// Convert from IntegrationEventIdentity Integration SimplifiedModel to IntegrationEventIdentity Integration DataObject.
        /// </summary>
        /// <returns>IntegrationEventIdentity DataObject</returns>
        public DalsaTix.Core.Model.Integration.IntegrationEventIdentity ConvertToCoreModel()
        {
            CoreModel.Integration.IntegrationEventIdentity integrationEventIdentity = new CoreModel.Integration.IntegrationEventIdentity();
            // RuntimeName is copied even when null.
            integrationEventIdentity.RuntimeName = this.RuntimeName;

            // Each child is converted only when present; a null child leaves the core property at
            // whatever the core constructor set.
            if (this.IntegrationSiteIdentity != null)
            {
                integrationEventIdentity.IntegrationSiteIdentity = new CoreModel.Integration.IntegrationSiteIdentity();
                integrationEventIdentity.IntegrationSiteIdentity = this.IntegrationSiteIdentity.ConvertToCoreModel();
            }

            if (this.IntegrationEventSourceIdentity != null)
            {
                integrationEventIdentity.IntegrationEventSourceIdentity = new CoreModel.Integration.IntegrationEventSourceIdentity();
                integrationEventIdentity.IntegrationEventSourceIdentity = this.IntegrationEventSourceIdentity.ConvertToCoreModel();
            }

            return integrationEventIdentity;
        }

        /// <summary>
        /// Convert from IntegrationEventIdentity DataObject to IntegrationEventIdentity SimplifiedModel.
        /// </summary>
        /// <param name="coreModelObject">IntegrationEventIdentity Integration DataObject</param>
        public void ConvertFromCoreModel(CoreModel.Integration.IntegrationEventIdentity coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.RuntimeName = coreModelObject.RuntimeName;

            // A non-null source child replaces the current one with a freshly converted object. A
            // null one leaves the current value, such as the constructor default, untouched.
            if (coreModelObject.IntegrationSiteIdentity != null)
            {
                this.IntegrationSiteIdentity = new IntegrationSiteIdentity();
                this.IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
            }

            if (coreModelObject.IntegrationEventSourceIdentity != null)
            {
                this.IntegrationEventSourceIdentity = new IntegrationEventSourceIdentity();
                this.IntegrationEventSourceIdentity.ConvertFromCoreModel(coreModelObject.IntegrationEventSourceIdentity);
            }
        }
    }
}
