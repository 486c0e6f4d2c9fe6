namespace Agility.Sdk.Model.Integration
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// Describes the components that can uniquely identify an Web service Integration Site.
    /// </summary>
    [XmlInclude(typeof(IntegrationSiteIdentity2))]
    [KnownType(typeof(IntegrationSiteIdentity2))]
    [DataContract(Name = "IntegrationSiteIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteIdentity
        : INotifyPropertyChanged
        , IExtensibleDataObject
        , ICoreModelConvertible<Cor.IntegrationSiteIdentity>
    {
        #region data
        /// <summary>
        /// Only Location raises PropertyChanged. Id, AddInId and Category are plain
        /// auto-properties.
        /// </summary>
        private string location;
        private ExtensionDataObject extensionDataObjectvalue;
        #endregion

        #region constructor
        /// <summary>
        /// IntegrationSiteIdentity Constructor.
        /// </summary>
        public IntegrationSiteIdentity()
        {
            // Deserialization skips this constructor, so AddInId and Category can be null on a
            // received identity. ConvertToCoreModel checks both.
            this.Id = string.Empty;
            this.Location = string.Empty;
            this.AddInId = new IntegrationAddInIdentity();
            this.Category = new CategoryIdentity();
        }
        #endregion

        #region events
        /// <summary>Property has changed event.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the id of the integration site.
        /// </summary>
        [DataMemberAttribute(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets a value indicating the IntegrationAddInIdentity used to access connector Id.
        /// </summary>
        [DataMemberAttribute(Name = "AddInId", Order = 2, IsRequired = false)]
        public IntegrationAddInIdentity AddInId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating If explicit identification is used to describe an
        /// integration site.  MachineName\SiteName.
        /// </summary>
        [DataMemberAttribute(Name = "Location", Order = 3, IsRequired = false)]
        public string Location
        {
            get
            {
                return this.location;
            }

            set
            {
                this.location = value;
                this.OnPropertyChanged("Location");
            }
        }
        /// <summary>
        /// Gets or sets the security category of the integration site.
        /// </summary>
        [DataMemberAttribute(Name = "Category", Order = 4, IsRequired = false)]
        public CategoryIdentity Category { get; set; }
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
        /// Convert from Sdk to Core.
        /// </summary>
        /// <returns>Core access.</returns>
        public Cor.IntegrationSiteIdentity ConvertToCoreModel()
        {
            Cor.IntegrationSiteIdentity coreModelObject = new Cor.IntegrationSiteIdentity();

            // Id and Location are copied even when null.
            coreModelObject.Id = this.Id;
            coreModelObject.Location = this.Location;

            // CategoryId is set only when both the category and its id are present. Otherwise the
            // core object keeps its default.
            if (this.Category != null && this.Category.Id != null)
            {
                coreModelObject.CategoryId = this.Category.Id;
            }

            // A null AddInId leaves the core add-in identity at its default.
            if (this.AddInId != null)
            {
                coreModelObject.AddInId = new Cor.IntegrationAddInIdentity();
                coreModelObject.AddInId = this.AddInId.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Convert from Core to Sdk model.
        /// </summary>
        /// <param name="coreModelObject">The Core access object to convert.</param>
        public void ConvertFromCoreModel(Cor.IntegrationSiteIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Assigning Location raises PropertyChanged before AddInId and Category are updated.
            this.Id = coreModelObject.Id;
            this.Location = coreModelObject.Location;

            // A null core AddInId keeps the current value. On a newly constructed identity that is
            // the empty add-in identity from the constructor, not null.
            if (coreModelObject.AddInId != null)
            {
                this.AddInId = new IntegrationAddInIdentity();
                this.AddInId.ConvertFromCoreModel(coreModelObject.AddInId);
            }

            // The same rule applies to the category. A null CategoryId leaves the existing
            // Category object in place.
            if (coreModelObject.CategoryId != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.Id = coreModelObject.CategoryId;
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// OnPropertyChanged used to notify property change.
        /// </summary>
        /// <param name="propertyName">name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local guards against a concurrent unsubscribe.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
#endregion
    }
}
