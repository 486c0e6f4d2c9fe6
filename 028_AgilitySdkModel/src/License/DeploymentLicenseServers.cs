namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.ComponentModel;

    /// <summary>
    /// used to hold deployment license server information.
    /// </summary>
    [DataContract(Name = "DeploymentLicenseServers", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentLicenseServers : ICoreModelConvertible<DalsaTix.Core.Model.Licensing.DeploymentLicenseServers>, INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// initializes a new instance of the DeploymentLicenseServers class.
        /// </summary>
        public DeploymentLicenseServers()
        {
            // A new instance starts with an empty LicenseServers. Deserialization bypasses this
            // constructor, so LicenseServers can still be null afterwards.
            this.LicenseServers = new LicenseServers();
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
        /// gets or sets the license servers for a deployment.
        /// </summary>
        [DataMember(Name = "LicenseServers", Order = 2, IsRequired = false)]
        public LicenseServers LicenseServers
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
        public virtual DalsaTix.Core.Model.Licensing.DeploymentLicenseServers ConvertToCoreModel()
        {
            // This conversion is virtual so a derived type can add to the mapping.
            DalsaTix.Core.Model.Licensing.DeploymentLicenseServers coreModelObject = new DalsaTix.Core.Model.Licensing.DeploymentLicenseServers();
            coreModelObject.DeploymentType = this.DeploymentType;

            // When LicenseServers is null, the core object keeps its own default for that member
            // and only DeploymentType is copied.
            if (this.LicenseServers != null)
            {
                // Unlike the allocation collections, this assigns a whole converted object rather
                // than appending into one the core object already holds.
                coreModelObject.LicenseServers = this.LicenseServers.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// used to convert a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">the core model object to convert.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.DeploymentLicenseServers coreModelObject)
        {
            // A null argument throws before any member changes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DeploymentType = coreModelObject.DeploymentType;
            // A null source keeps the current LicenseServers. Otherwise a fresh instance is
            // created and filled, so nothing from the previous value carries over.
            if (coreModelObject.LicenseServers != null)
            {
                this.LicenseServers = new LicenseServers();
                this.LicenseServers.ConvertFromCoreModel(coreModelObject.LicenseServers);
            }
        }

        /// <summary>
        /// raised when a property changes.
        /// </summary>
        /// <param name="propertyName">the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Reads the delegate once so that a subscriber removed on another thread cannot cause
            // a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
