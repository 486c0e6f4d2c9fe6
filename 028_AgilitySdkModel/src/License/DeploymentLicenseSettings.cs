namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.ComponentModel;

    /// <summary>
    /// used to hold deployment license settings information.
    /// </summary>
    [DataContract(Name = "DeploymentLicenseSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentLicenseSettings : ICoreModelConvertible<DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings>, INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// initializes a new instance of the DeploymentLicenseSettings class.
        /// </summary>
        public DeploymentLicenseSettings()
        {
            // A new instance starts with an empty LicenseSettings. Deserialization does not call
            // this constructor, so LicenseSettings may arrive null.
            this.LicenseSettings = new LicenseSettings();
        }
        #region Data Member Properties & Events

        /// <summary>
        /// occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// gets or sets the deployment type.
        /// </summary>
        [DataMember(Name = "DeploymentType", Order = 1, IsRequired = false)]
        public string DeploymentType
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the license settings for a deployment.
        /// </summary>
        [DataMember(Name = "LicenseSettings", Order = 2, IsRequired = false)]
        public LicenseSettings LicenseSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the struct that contains extra data for the implementing class.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// used to convert to the core model object.
        /// </summary>
        /// <returns>the converted object.</returns>
        public virtual DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings ConvertToCoreModel()
        {
            // This conversion is virtual, which lets a derived type extend the mapping.
            DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings coreModelObject = new DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings();
            coreModelObject.DeploymentType = this.DeploymentType;

            // When LicenseSettings is null, the core object keeps its default for that member;
            // DeploymentType is always copied.
            if (this.LicenseSettings != null)
            {
                // The whole settings object is replaced by its converted form; nothing is merged
                // into an existing instance.
                coreModelObject.LicenseSettings = this.LicenseSettings.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// used to convert a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">the core model object to convert.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings coreModelObject)
        {
            // A null argument is rejected before any assignment.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DeploymentType = coreModelObject.DeploymentType;
            // A null source leaves the current LicenseSettings unchanged. Otherwise a new instance
            // is filled, so no earlier values remain.
            if (coreModelObject.LicenseSettings != null)
            {
                this.LicenseSettings = new LicenseSettings();
                this.LicenseSettings.ConvertFromCoreModel(coreModelObject.LicenseSettings);
            }
        }

        /// <summary>
        /// raised when a property changes.
        /// </summary>
        /// <param name="propertyName">the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate, even if
            // handlers change concurrently.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
