/*
 * Carries a licence's serial number, product code, machine id and server version as a WCF data
 * contract, and copies them to and from the matching core-model LicenseDetails. Every property
 * setter raises PropertyChanged, so bound clients see each change, including the four changes that
 * ConvertFromCoreModel makes one after another. ExtensionData holds XML members this contract does
 * not know, so they survive a round trip.
 */
namespace Agility.Sdk.Model.License
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The contract Namespace and Name fix the XML names on the wire. Changing either one means
    /// this type no longer matches peers that serialise the same contract.
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "LicenseDetails")]
    public class LicenseDetails : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseDetails>, IExtensibleDataObject
    {
        #region Attributes
        /// <summary>
        /// All four fields start null. Because IsRequired is false, an element missing from
        /// incoming XML leaves its field null instead of failing deserialisation.
        /// </summary>
        private string serialNumber = null;
        private string productCode = null;
        private string machineId = null;
        private string serverVersion = null;
        #endregion

        #region Properties
        /// <summary>
        /// Order sets the element sequence in the serialised XML: SerialNumber, ProductCode,
        /// MachineId, ServerVersion.
        /// </summary>
        [DataMember(Name = "SerialNumber", IsRequired = false, Order = 1)]
        public string SerialNumber
        {
            get { return serialNumber; }
            // The event is raised on every set, even when the new value equals the old one.
            set { serialNumber = value; OnPropertyChanged("SerialNumber"); }
        }

        [DataMember(Name = "ProductCode", IsRequired = false, Order = 2)]
        public string ProductCode
        {
            get { return productCode; }
            set { productCode = value; OnPropertyChanged("ProductCode"); }
        }

        [DataMember(Name = "MachineId", IsRequired = false, Order = 3)]
        public string MachineId
        {
            get { return machineId; }
            set { machineId = value; OnPropertyChanged("MachineId"); }
        }

        [DataMember(Name = "ServerVersion", IsRequired = false, Order = 4)]
        public string ServerVersion
        {
            get { return serverVersion; }
            set
            {
                serverVersion = value; OnPropertyChanged("ServerVersion");
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        /// Builds a new core object from the four string values only. ExtensionData and event
        /// subscribers are not carried over.
        /// </summary>
        public virtual DalsaTix.Core.Model.Licensing.LicenseDetails ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Licensing.LicenseDetails()
            {
                MachineId = this.MachineId,
                ProductCode = this.ProductCode,
                SerialNumber = this.SerialNumber,
                ServerVersion = this.ServerVersion
            };
        }

        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseDetails coreModelObject)
        {
            // Validation runs before any assignment, so a null argument leaves this object and its
            // listeners untouched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.SerialNumber = coreModelObject.SerialNumber;
            this.ProductCode = coreModelObject.ProductCode;
            this.MachineId = coreModelObject.MachineId;
            this.ServerVersion = coreModelObject.ServerVersion;
        }
        #endregion

        #region INotifyPropertyChanged members

        protected void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged is null while nobody has subscribed. This check prevents a
            // NullReferenceException when a setter runs with no listeners, for example while the
            // serializer fills the properties.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
