namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.ComponentModel;

    /// <summary>
    /// used to hold deployment license information.
    /// </summary>
    [DataContract(Name = "DeploymentLicenseAllocation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentLicenseAllocation : ICoreModelConvertible<DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation>, INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// initializes a new instance of the DeploymentLicenseAllocation class.
        /// </summary>
        public DeploymentLicenseAllocation()
        {
            // A new allocation starts with empty collections rather than null ones.
            // Deserialization skips this constructor, which is why both conversions test for null.
            this.StationLicenses = new StationLicenseAllocationCollection();
            this.VolumeLicenses = new VolumeLicenseAllocationCollection();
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
        /// gets or sets the station licenses for a deployment.
        /// </summary>
        [DataMember(Name = "StationLicenses", Order = 2, IsRequired = false)]
        public StationLicenseAllocationCollection StationLicenses
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the volume licenses for a deployment.
        /// </summary>
        [DataMember(Name = "VolumeLicenses", Order = 3, IsRequired = false)]
        public VolumeLicenseAllocationCollection VolumeLicenses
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
        public virtual DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation ConvertToCoreModel()
        {
            // The conversion is virtual, so a derived class can extend it; the base always sets
            // DeploymentType.
            DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation coreModelObject = new DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation();
            coreModelObject.DeploymentType = this.DeploymentType;

            // A null collection adds nothing. Items are appended to the core object's own
            // StationLicenses, which must already exist after construction.
            if (this.StationLicenses != null)
            {
                // Items are appended one at a time in the order the collection returns them.
                foreach (DalsaTix.Core.Model.Licensing.StationLicenseAllocation it in this.StationLicenses.ConvertToCoreModel())
                {
                    coreModelObject.StationLicenses.Add(it);
                }
            }

            // The volume licenses follow the same rules: null is skipped and items are appended in
            // order.
            if (this.VolumeLicenses != null)
            {
                foreach (DalsaTix.Core.Model.Licensing.VolumeLicenseAllocation it in this.VolumeLicenses.ConvertToCoreModel())
                {
                    coreModelObject.VolumeLicenses.Add(it);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// used to convert a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">the core model object to convert.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation coreModelObject)
        {
            // Throws on null before DeploymentType or either collection is touched.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DeploymentType = coreModelObject.DeploymentType;
            // A null source keeps the current collection. Otherwise a fresh collection replaces
            // it, so the result holds only the source items, whatever the old one contained.
            if (coreModelObject.StationLicenses != null)
            {
                this.StationLicenses = new StationLicenseAllocationCollection();
                this.StationLicenses.ConvertFromCoreModel(coreModelObject.StationLicenses);
            }

            // This replacement and the null rule match the station licenses above.
            if (coreModelObject.VolumeLicenses != null)
            {
                this.VolumeLicenses = new VolumeLicenseAllocationCollection();
                this.VolumeLicenses.ConvertFromCoreModel(coreModelObject.VolumeLicenses);
            }
        }

        /// <summary>
        /// raised when a property changes.
        /// </summary>
        /// <param name="propertyName">the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local avoids a race with an unsubscribe between the check
            // and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
