namespace Agility.Sdk.Model.Integration
{
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Defines an SDK Model IntegrationSiteDetails.
    /// </summary>
    [DataContract(Name = "IntegrationSiteDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(IntegrationSiteDetails))]
    [XmlInclude(typeof(IntegrationSiteDetails))] 
    public class IntegrationSiteDetails : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.Integration.IntegrationSiteDetails>
    {
        /// <summary>
        /// Id and Name start as empty strings, not null. A fresh instance therefore converts to a
        /// core object holding empty strings.
        /// </summary>
        public IntegrationSiteDetails()
        {
            Id = string.Empty;
            Name = string.Empty;
        }
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The instance of ExtensionDataObject.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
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
        /// <returns>DalsaTix.Core.Model.Integration.IntegrationSiteIdentity.</returns>
        public global::DalsaTix.Core.Model.Integration.IntegrationSiteDetails ConvertToCoreModel()
        {
            // A new core object is built on each call. Only the two strings are copied.
            DalsaTix.Core.Model.Integration.IntegrationSiteDetails integrationSiteCore = new DalsaTix.Core.Model.Integration.IntegrationSiteDetails();
            integrationSiteCore.Id = this.Id;
            integrationSiteCore.Name = this.Name;

            return integrationSiteCore;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationSiteDetails coreModelObject)
        {
            // The argument is checked before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Values are copied as they stand, so null core values replace the empty-string
            // defaults.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot leave a null
            // delegate. No property in this class calls this method.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
