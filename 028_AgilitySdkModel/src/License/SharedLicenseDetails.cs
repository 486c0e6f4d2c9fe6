/*
 * Holds a reserve identifier, two counts and an optional nested server detail as a data contract,
 * and converts the whole graph to and from the core licensing model. Each property setter first
 * stores the value in its backing field and then raises PropertyChanged with the property name, so
 * listeners read the value that is already in place. The nested detail is converted by its own
 * ConvertToCoreModel and ConvertFromCoreModel. In either direction it is converted only when the
 * source has one.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.Licensing;

namespace Agility.Sdk.Model.License
{
    [DataContract(Name = "SharedLicenseDetails",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SharedLicenseDetails : INotifyPropertyChanged, ICoreModelConvertible<CoreModel.SharedLicenseDetails>, IExtensibleDataObject
    {
        #region Constructor Declaration
        public SharedLicenseDetails()
        {
        }
        #endregion Constructor Declaration

        #region Event Handling
        /// <summary>
        /// Raised by OnPropertyChanged from each property setter, with the property's name as the
        /// argument.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Members
        private int reserveId;
        private long reserveUnitsRemaining;
        private long sharedLicenseCount;
        private LicenseServerDetails licenseServerDetail;
        #endregion

        #region Properties
        /// <summary>
        /// All three scalar members share Order 1, so DataContractSerializer breaks the tie
        /// alphabetically. They are written as ReserveId, ReserveUnitsRemaining,
        /// SharedLicenseCount.
        /// </summary>
        [DataMember(Name = "ReserveId", Order = 1, IsRequired = false)]
        public int ReserveId
        {
            get
            {
                return reserveId;
            }
            set
            {
                reserveId = value;
                OnPropertyChanged("ReserveId");
            }
        }

        [DataMember(Name = "ReserveUnitsRemaining", Order = 1, IsRequired = false)]
        public long ReserveUnitsRemaining
        {
            get
            {
                return reserveUnitsRemaining;
            }
            set
            {
                reserveUnitsRemaining = value;
                OnPropertyChanged("ReserveUnitsRemaining");
            }
        }

        [DataMember(Name = "SharedLicenseCount", Order = 1, IsRequired = false)]
        public long SharedLicenseCount
        {
            get
            {
                return sharedLicenseCount;
            }
            set
            {
                sharedLicenseCount = value;
                OnPropertyChanged("SharedLicenseCount");
            }
        }

        /// <summary>
        /// This member has no Order, so it is serialized first, before the three Order 1 members,
        /// under the element name LicenseServerDetail.
        /// </summary>
        [DataMember]
        public LicenseServerDetails LicenseServerDetail
        {
            get { return licenseServerDetail; }
            set
            {
                licenseServerDetail = value;
                OnPropertyChanged("LicenseServerDetail");
            }
        }

        /// <summary>
        /// DataContractSerializer keeps unrecognised elements here and writes them back on
        /// reserialization. The conversions below do not copy it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion Properties
        #region Interface:ICoreModelConvertible
        /// <summary>
        /// Builds a new core object on each call. The nested detail is converted separately, so the
        /// core object never shares an SDK instance.
        /// </summary>
        public virtual CoreModel.SharedLicenseDetails ConvertToCoreModel()
        {
            CoreModel.SharedLicenseDetails coreModelObject = new CoreModel.SharedLicenseDetails
            {
                ReserveId = this.ReserveId,
                ReserveUnitsRemaining = this.ReserveUnitsRemaining,
                SharedLicenseCount = this.SharedLicenseCount
            };

            // When there is no detail, the core property keeps whatever value the core constructor
            // gave it.
            if (this.LicenseServerDetail != null)
                coreModelObject.LicenseServerDetail = this.LicenseServerDetail.ConvertToCoreModel();

            return coreModelObject;
        }

        /// <summary>
        /// The scalar values go through the setters, so a subscriber receives three PropertyChanged
        /// events, one per scalar.
        /// </summary>
        public virtual void ConvertFromCoreModel(CoreModel.SharedLicenseDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ReserveId = coreModelObject.ReserveId;
            ReserveUnitsRemaining = coreModelObject.ReserveUnitsRemaining;
            SharedLicenseCount = coreModelObject.SharedLicenseCount;

            if (coreModelObject.LicenseServerDetail != null)
            {
                // Assigns the backing field rather than the property, so this step raises no
                // PropertyChanged for LicenseServerDetail. A null core detail leaves the previous
                // SDK value untouched.
                licenseServerDetail = new LicenseServerDetails();
                licenseServerDetail.ConvertFromCoreModel(coreModelObject.LicenseServerDetail);
            }
        }
        #endregion Interface:ICoreModelConvertible

        #region INotifyPropertyChanged Event
        /// <summary>
        /// Copies the delegate into a local first, so a handler removed on another thread between
        /// the null test and the call cannot turn the call into a null dereference.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler ev = PropertyChanged;
            if (ev != null)
                ev(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Event
    }
}
