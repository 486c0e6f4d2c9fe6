namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;

    /// <summary>
    /// This class provides the data contract for the integrationeventdata model object
    /// </summary>
    [DataContract(Name = "IntegrationEvent", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEvent : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.IntegrationEvent>
    {
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationEvent"/> class.
        /// </summary>
        public IntegrationEvent()
        {
            // Children start non-null for instances built in code; ConvertToCoreModel still checks
            // each one for null.
            this.Identity = new IntegrationEventIdentity();
            this.EventSource = new IntegrationEventSource();
            // On the wire Identity comes first and Name second, as set by their Order values, not
            // by declaration order.
            this.Name = string.Empty;
            this.RuntimeData = new IntegrationDataCollection();
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public IntegrationEventIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the runtime data.
        /// </summary>
        /// <value>The runtime data.</value>
        [DataMember(Name = "RuntimeData", Order = 3, IsRequired = false)]
        public IntegrationDataCollection RuntimeData { get; set; }
      
        /// <summary>
        /// Gets or sets the event source.
        /// </summary>
        /// <value>
        /// The event source.
        /// </value>
        [DataMember(Name = "EventSource", Order = 4, IsRequired = false)]
        public IntegrationEventSource EventSource { get; set; }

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
        /// Converts the Simple model
        /// </summary>
        /// <returns>
        /// An instance of the Model
        /// </returns>
        public DalsaTix.Core.Model.Integration.IntegrationEvent ConvertToCoreModel()
        {
            CoreModel.Integration.IntegrationEvent IntegrationEvent = new CoreModel.Integration.IntegrationEvent();

            // A null child is skipped, and the core property keeps whatever the core constructor
            // gave it.
            if (this.EventSource != null)
            {
                IntegrationEvent.EventSource = this.EventSource.ConvertToCoreModel();
            }

            if (this.Identity != null)
            {
                IntegrationEvent.Identity = this.Identity.ConvertToCoreModel();
            }

            if (this.RuntimeData != null)
            {
                // Runtime data items are appended one by one to the core event's collection.
                foreach (CoreModel.Integration.IntegrationData integrationData in this.RuntimeData.ConvertToCoreModel())
                {
                    IntegrationEvent.RuntimeData.Add(integrationData);
                }
            }

            IntegrationEvent.Name = this.Name;

            return IntegrationEvent;
        }

        /// <summary>
        /// Converts from Model to Simple Model
        /// </summary>
        /// <param name="coreModelObject">The Model.</param>
        public void ConvertFromCoreModel(CoreModel.Integration.IntegrationEvent coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            // A null child in the source leaves the current value in place, such as the
            // constructor default, instead of clearing it. A non-null one replaces it with a fresh
            // object, so nothing from earlier contents is merged in.
            if (coreModelObject.RuntimeData != null)
            {
                this.RuntimeData = new IntegrationDataCollection();
                this.RuntimeData.ConvertFromCoreModel(coreModelObject.RuntimeData);
            }
            if (coreModelObject.Identity != null)
            {
                this.Identity = new IntegrationEventIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.EventSource != null)
            {
                this.EventSource = new IntegrationEventSource();
                this.EventSource.ConvertFromCoreModel(coreModelObject.EventSource);
            }
        }
    }    
}
