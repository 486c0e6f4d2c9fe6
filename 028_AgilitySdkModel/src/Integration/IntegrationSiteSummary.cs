namespace Agility.Sdk.Model.Integration
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// USC Server Settigns Summary is a lightweight object to obtain sever settings with lower data volume.  This object will help developers use less bandwidth.
    /// </summary>
    [DataContract(Name = "IntegrationSiteSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteSummary
        : INotifyPropertyChanged
        , IExtensibleDataObject
        , ICoreModelConvertible<DalsaTix.Core.Model.Integration.IntegrationSiteSummary>
    {
        #region data
        private IntegrationSiteIdentity identity;
        private ExtensionDataObject extensionDataObjectvalue;
        #endregion

        /// <summary>
        /// IntegrationSiteSummary Constructor.
        /// </summary>
        public IntegrationSiteSummary()
        {
            // Both converters use Identity and IntegrationSiteSettings without null checks, so
            // these must be non-null. The serializer skips this constructor, so OnDeserializing
            // creates both for a deserialized summary.
            this.Identity = new IntegrationSiteIdentity();
            this.WebServiceUrl = string.Empty;
            this.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.identity = new IntegrationSiteIdentity();
            this.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
        }
        #region events
        /// <summary>Property has changed event.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the Identity.
        /// </summary>
        [DataMemberAttribute(Name = "Identity", Order = 1, IsRequired = false)]
        public IntegrationSiteIdentity Identity
        {
            get
            {
                return this.identity;
            }

            set
            {
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }
        /// <summary>
        /// Gets or sets the sever URL.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is valid")]
        [DataMemberAttribute(Name = "WebServiceUrl", Order = 2, IsRequired = false)]
        public string WebServiceUrl { get; set; }

        /// <summary>
        /// Gets or sets the sever setting items.
        /// </summary>
        [DataMemberAttribute(Name = "IntegrationSiteSettings", Order = 3, IsRequired = false)]
        public IntegrationSiteSettingCollection IntegrationSiteSettings { get; set; }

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
        public DalsaTix.Core.Model.Integration.IntegrationSiteSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.IntegrationSiteSummary coreModelObject = new DalsaTix.Core.Model.Integration.IntegrationSiteSummary();
            // Throws if Identity is null. The core identity is always replaced with the converted
            // one.
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            coreModelObject.WebServiceUrl = this.WebServiceUrl;

            // Settings are written into the core object's existing list, which relies on a new
            // core summary having created it.
            this.IntegrationSiteSettings.ConvertCollectionToCoreModel(coreModelObject.IntegrationSiteSettings);

            return coreModelObject;
        }

        /// <summary>
        /// Convert from Core to Sdk.
        /// </summary>
        /// <param name="coreModelObject">The Core access object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationSiteSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A fresh identity is always created, so no earlier identity values are carried over.
            // The core Identity is passed on unchecked.
            this.Identity = new IntegrationSiteIdentity();
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.WebServiceUrl = coreModelObject.WebServiceUrl;
            // Unlike IntegrationSite, this does not rewrite credential variable settings. Values
            // arrive as the core model holds them.
            this.IntegrationSiteSettings.ConvertFromCoreModel(coreModelObject.IntegrationSiteSettings);
        }
        #endregion

        #region protected methods
        /// <summary>
        /// OnPropertyChanged used to notify property change.
        /// </summary>
        /// <param name="propertyName">name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the check and the call is
            // harmless.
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
