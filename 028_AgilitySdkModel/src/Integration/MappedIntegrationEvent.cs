namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Resources;
    using System.ComponentModel;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Links one integration event to one action, together with the data mappings between them and
    /// who last changed it and when.
    /// </summary>
    [DataContract(Name = "MappedIntegrationEvent", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MappedIntegrationEvent : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Integration.MappedIntegrationEvent>
    {

        private IntegrationEvent integrationEvent;
        private MappedIntegrationDataCollection data;
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappedIntegrationEvent"/> class.
        /// Creates new mapped integration event with a unique id.
        /// </summary>
        public MappedIntegrationEvent()
        {
            // Every reference member is filled in, so code that builds an event can use the
            // members without null checks. The identity is created with no Id assigned. The data
            // contract serializer skips this constructor, so members absent from a message stay
            // null.
            this.Identity = new MappedIntegrationEventIdentity();
            this.Event = new IntegrationEvent();
            this.Action = new IntegrationEventAction();
            this.Data = new MappedIntegrationDataCollection();
            this.LastModifiedResource = new ResourceIdentity();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Mapped Integration Event Identity.
        /// </summary>
        /// <value>Represnts the mapped integration event identity.</value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public MappedIntegrationEventIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the Integration Event.
        /// </summary>
        /// <value>Represents the integration event a a object.</value>
        [DataMember(Name = "Event", Order = 2, IsRequired = false)]
        public IntegrationEvent Event
        {
            get
            {
                return this.integrationEvent;
            }

            set
            {
                this.integrationEvent = value;
                OnPropertyChanged("Event");
            }
        }

        /// <summary>
        /// Gets or sets the Event Action.
        /// </summary>
        /// <value>Represents the inetgration event action.</value>
        [DataMember(Name = "Action", Order = 3, IsRequired = false)]
        public IntegrationEventAction Action { get; set; }

        /// <summary>
        /// Gets or sets the Mapped Integration Data.
        /// </summary>
        /// <value>Represents the integration data.</value>
        [DataMember(Name = "Data", Order = 4, IsRequired = false)]
        public MappedIntegrationDataCollection Data
        {
            get
            {
                return this.data;
            }

            set
            {
                this.data = value;
                OnPropertyChanged("Data");
            }
        }

        /// <summary>
        /// Gets or sets Last Modified date.
        /// </summary>
        /// <value>Represents the last modified date.</value>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets Resource Identity.
        /// </summary>
        /// <value>Represents the last modified resource value as resource identity.</value>
        [DataMember(Name = "LastModifiedResource", Order = 6, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or Sets the ExtensionData.
        /// </summary>
        /// <value>Represents the extension data object value.</value>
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

        #region Convert To Core Model

        /// <summary>
        /// This method is used to convert data contract model to core model (server side object).
        /// </summary>
        /// <returns>
        /// Mapped Integration Event 
        /// </returns>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1500:VariableNamesShouldNotMatchFieldNames",
            MessageId = "data",
            Justification = "required")]
        public DalsaTix.Core.Model.Integration.MappedIntegrationEvent ConvertToCoreModel()
        {
            // Each reference member is converted only when it is not null. A skipped member keeps
            // the core constructor's value.
            var mappedIntegrationEvent = new DalsaTix.Core.Model.Integration.MappedIntegrationEvent();

            if (this.Action != null)
            {
                mappedIntegrationEvent.Action = this.Action.ConvertToCoreModel();
            }

            if (this.Event != null)
            {
                mappedIntegrationEvent.Event = this.Event.ConvertToCoreModel();
            }

            if (this.Identity != null)
            {
                mappedIntegrationEvent.Identity = this.Identity.ConvertToCoreModel();
            }

            // Copied even when never set, in which case it is DateTime.MinValue.
            mappedIntegrationEvent.LastModifiedDate = this.LastModifiedDate;

            if (this.LastModifiedResource != null)
            {
                // Only the resource Id reaches the core model. Any other ResourceIdentity data is
                // dropped, and a round trip gives back a ResourceIdentity with only Id set.
                mappedIntegrationEvent.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = this.LastModifiedResource.Id };
            }
            // data is a list
            if (this.Data != null)
            {
                // Items are appended to the core event's own Data list rather than replacing it,
                // so that list must already exist on a new core event.
                foreach (DalsaTix.Core.Model.Integration.MappedIntegrationData data in this.Data.ConvertToCoreModel())
                {
                    mappedIntegrationEvent.Data.Add(data);
                }
            }

            return mappedIntegrationEvent;
        }

        /// <summary>
        /// This method is used to convert server object (Core Model) to SDK model (Client side object).
        /// </summary>
        /// <param name="coreModelObject">the core model object is not null</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.MappedIntegrationEvent coreModelObject)
        {
            // Rejects a null source before any member is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core member leaves the current value in place. Converting into a new instance
            // therefore gives empty objects, not nulls, for the missing parts.
            if (coreModelObject.Data != null)
            {
                // The replacement collection raises PropertyChanged before it is filled by the
                // next line.
                this.Data = new MappedIntegrationDataCollection();
                this.Data.ConvertFromCoreModel(coreModelObject.Data);
            }

            if (coreModelObject.Action != null)
            {
                this.Action = new IntegrationEventAction();
                this.Action.ConvertFromCoreModel(coreModelObject.Action);
            }

            if (coreModelObject.Event != null)
            {
                this.Event = new IntegrationEvent();
                this.Event.ConvertFromCoreModel(coreModelObject.Event);
            }

            if (coreModelObject.Identity != null)
            {
                this.Identity = new MappedIntegrationEventIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            // Only the Id is restored. Other members of the new ResourceIdentity keep their
            // defaults.
            if (coreModelObject.LastModifiedResource != null)
            {
                this.LastModifiedResource = new ResourceIdentity();
                this.LastModifiedResource.Id = coreModelObject.LastModifiedResource.Id;
            }

            // Assigned unconditionally, so a default date on the core side overwrites the current
            // value.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }

        #endregion

        /// <summary>
        /// This method is used to update the property value.
        /// </summary>        
        /// <param name="propertyName">Name of the Property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
