/*
 * Represents a station-level licence as a WCF data contract: a name, available and maximum counts,
 * an optional start and expiration date, and a numeric id. It copies these values to and from the
 * matching core-model StationLicense. The setters of the five field-backed properties raise
 * PropertyChanged, while LicenseId is an auto-property with no notification. ConvertFromCoreModel
 * validates its argument first and then sets each property in turn, raising one event per backed
 * property. ExtensionData keeps unknown XML members across a round trip.
 */
namespace Agility.Sdk.Model.License
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "StationLicense")]
    public class StationLicense : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.StationLicense>, IExtensibleDataObject
    {
        #region Attributes
        /// <summary>
        /// Counts are stored as long and default to 0, which is what a deserialised object holds
        /// when the Available or Maximum element is absent.
        /// </summary>
        private long available;

        private long maximum;

        /// <summary>
        /// A null date means no date was supplied. Both conversions pass dates through unchanged,
        /// with no check that StartDate comes before ExpirationDate.
        /// </summary>
        private DateTime? expirationDate = null;

        private DateTime? startDate = null;

        private string name = null;
        #endregion

        #region Properties
        [DataMember(Name = "Name", IsRequired = false, Order = 1)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; this.OnPropertyChanged("Name"); }
        }

        [DataMember(Name = "Available", IsRequired = false, Order = 2)]
        public long Available
        {
            get { return available; }
            set { available = value; OnPropertyChanged("Available"); }
        }

        [DataMember(Name = "Maximum", IsRequired = false, Order = 3)]
        public long Maximum
        {
            get { return maximum; }
            set { maximum = value; OnPropertyChanged("Maximum"); }
        }

        [DataMember(Name = "ExpirationDate", IsRequired = false, Order = 4)]
        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; OnPropertyChanged("ExpirationDate"); }
        }

        [DataMember(Name = "StartDate", IsRequired = false, Order = 5)]
        public DateTime? StartDate
        {
            get { return startDate; }
            set { startDate = value; OnPropertyChanged("StartDate"); }
        }

        [DataMember(Name = "LicenseId", IsRequired = false, Order = 5)]
        public int LicenseId { get; set; }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        /// Copies all six values, including LicenseId, into a new core object. Nullable dates keep
        /// their null state, and ExtensionData stays on this object.
        /// </summary>
        public virtual DalsaTix.Core.Model.Licensing.StationLicense ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Licensing.StationLicense()
            {
                LicenseId = this.LicenseId,
                Name = this.Name,
                Available = this.Available,
                Maximum = this.Maximum,
                ExpirationDate = this.ExpirationDate,
                StartDate = this.StartDate,
            };
        }

        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.StationLicense coreModelObject)
        {
            // The null check happens before any property is touched, so a failed call raises no
            // change events.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.LicenseId = coreModelObject.LicenseId;
            this.Name = coreModelObject.Name;
            // No rule relates Available to Maximum. Whatever the core model holds, for example 3
            // available of 10, is copied as is.
            this.Available = coreModelObject.Available;
            this.Maximum = coreModelObject.Maximum;
            this.ExpirationDate = coreModelObject.ExpirationDate;
            this.StartDate = coreModelObject.StartDate;
        }
        #endregion

        #region INotifyPropertyChanged members

        protected void OnPropertyChanged(string propertyName)
        {
            // Without subscribers the event field is null, so raising it unguarded would throw
            // from every setter.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
