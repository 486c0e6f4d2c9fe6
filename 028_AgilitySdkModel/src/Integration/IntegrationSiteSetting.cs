namespace Agility.Sdk.Model.Integration
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Describes a usc sever setting.
    /// </summary>
    [DataContract(Name = "IntegrationSiteSetting", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteSetting
        : INotifyPropertyChanged
        , IExtensibleDataObject
        , ICoreModelConvertible<DalsaTix.Core.Model.Integration.IntegrationSiteSetting>
    {
        #region data
        private ExtensionDataObject extensionDataObjectvalue;
        private string valueProp;
        #endregion

        #region events
        /// <summary>Property has changed event.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the setting description.
        /// </summary>
        [DataMemberAttribute(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the setting name.
        /// </summary>
        [DataMemberAttribute(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the setting value.
        /// </summary>
        [DataMemberAttribute(Name = "Value", Order = 3, IsRequired = false)]
        public string Value
        {
            get
            {
                return this.valueProp;
            }

            set
            {
                // Only Value raises PropertyChanged. Changes to Name and Description are not
                // reported.
                this.valueProp = value;
                this.OnPropertyChanged("Value");
            }
        }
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
        public DalsaTix.Core.Model.Integration.IntegrationSiteSetting ConvertToCoreModel()
        {
            // All three strings are copied directly, including nulls.
            return new DalsaTix.Core.Model.Integration.IntegrationSiteSetting()
            {
                Description = this.Description,
                Name = this.Name,
                Value = this.Value
            };
        }

        /// <summary>
        /// Convert from Core to Sdk model.
        /// </summary>
        /// <param name="coreModelObject">The Core access object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationSiteSetting coreModelObject)
        {
            // Throws on null before any member is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Value is assigned first, so a PropertyChanged handler still sees the old Name and
            // Description at that moment.
            this.Value = coreModelObject.Value;
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// OnPropertyChanged used to notify property change.
        /// </summary>
        /// <param name="propertyName">name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot null it between
            // check and call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Defines a collection of IntegrationSiteSetting objects.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationSiteSettingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteSettingCollection : BaseCollection<IntegrationSiteSetting, DalsaTix.Core.Model.Integration.IntegrationSiteSetting>
    {
        /// <summary>
        /// IntegrationSiteSettingCollection Constructor.
        /// </summary>
        public IntegrationSiteSettingCollection()
        {
        }
    }
}
