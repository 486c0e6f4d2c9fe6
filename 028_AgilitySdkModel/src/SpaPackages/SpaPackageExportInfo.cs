namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core_Model_SpaPackages = DalsaTix.Core.Model.SpaPackages;

    /// <summary>
    /// The SDK DTO object for SpaPackageExportInfo.
    /// </summary>
    [KnownType(typeof(SpaPackageExportInfo))]
    [DataContract(Name = "SpaPackageIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SpaPackageExportInfo : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<Core_Model_SpaPackages.SpaPackageExportInfo>
    {
        #region Fields

        private System.String id;
        private System.String name;
        private System.Double version;
        private System.String sessionId;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageExportInfo" /> class.
        /// </summary>
        public SpaPackageExportInfo()
        {
           // Id and Name start empty rather than null, while SessionId and Deployment stay null.
           // No handler can be attached yet, so the events raised here reach no one.
           this.Id = string.Empty;
           this.Name = string.Empty;
           this.Version = 0;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SpaPackageExportInfo" /> class.
        /// </summary>
        /// <param name="spaPackageExportInfo">
        /// The SpaPackageExportInfo.
        /// </param>
        public SpaPackageExportInfo(SpaPackageExportInfo spaPackageExportInfo)
        {
            // This constructor does not chain to the parameterless one, so a null source leaves
            // Id, Name and SessionId null and Version 0. Deployment is not copied, and the new
            // instance has none.
            if (spaPackageExportInfo != null)
            {
                this.Id = spaPackageExportInfo.Id;
                this.Name = spaPackageExportInfo.Name;
                this.Version = spaPackageExportInfo.Version;
                this.SessionId = spaPackageExportInfo.SessionId;
            }
        }

        #endregion

        /// <summary>
        /// The PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public System.String Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                // PropertyChanged is raised on every assignment, even when the new value equals
                // the old one.
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public System.String Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Version
        /// </summary>
        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        public System.Double Version
        {
            get
            {
                return this.version;
            }

            set
            {
                this.version = value;
                this.OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// SessionId
        /// </summary>
        [DataMember(Name = "SessionId", Order = 3, IsRequired = false)]
        public System.String SessionId
        {
            get
            {
                return this.sessionId;
            }

            set
            {
                this.sessionId = value;
                this.OnPropertyChanged("SessionId");
            }
        }

        /// <summary>
        /// Deployment
        /// </summary>
        [DataMember(Name = "Deployment", Order = 4, IsRequired = false)]
        public PackageDeploymentIdentity Deployment { get; set; }

        #endregion

        #region IExtensibleDataObject Member

        /// <summary>
        /// Gets or sets extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Conversion Methods

        /// <summary>
        /// Converts the current instance to the core model.
        /// </summary>
        /// <returns>A new instance of <see cref="Core_Model_SpaPackages.SpaPackageExportInfo" />.</returns>
        public Core_Model_SpaPackages.SpaPackageExportInfo ConvertToCoreModel()
        {
            var coreModelObject = new Core_Model_SpaPackages.SpaPackageExportInfo();

            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Version = this.version;
            coreModelObject.SessionId = this.SessionId;

            // Deployment is converted only when present; otherwise the core object's Deployment is
            // not assigned here.
            if (this.Deployment != null)
            {
                coreModelObject.Deployment = this.Deployment.ConvertToCoreModel();
            }


            return coreModelObject;
        }

        /// <summary>
        /// Updates the current instance with values from the core model.
        /// </summary>
        /// <param name="coreModelObject">
        /// The instance of <see cref="Core_Model_SpaPackages.SpaPackageExportInfo" /> model from which to update the SDK instance.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The core model object is null.
        /// </exception>
        public void ConvertFromCoreModel(Core_Model_SpaPackages.SpaPackageExportInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // This writes the field directly, so unlike Id, Name and SessionId, a Version update
            // from the core model raises no PropertyChanged event.
            this.version = coreModelObject.Version;
            this.SessionId = coreModelObject.SessionId;

            // A null core Deployment does not clear this instance's Deployment, so any earlier
            // value stays.
            if (coreModelObject.Deployment != null)
            {
                // An existing Deployment is updated in place, so any reference already held to it
                // sees the new values.
                if (this.Deployment == null)
                {
                    this.Deployment = new PackageDeploymentIdentity();
                }

                this.Deployment.ConvertFromCoreModel(coreModelObject.Deployment);
            }

        }
        #endregion

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a NullReferenceException at the call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

    }
}
