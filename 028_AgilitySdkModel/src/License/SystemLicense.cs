/*
 * Represents a system-wide licence as a WCF data contract, holding a name and an optional start
 * and expiration date, and converts it to and from the matching core-model SystemLicense. Every
 * setter raises PropertyChanged, so ConvertFromCoreModel produces three events in the order Name,
 * ExpirationDate, StartDate. ExtensionData preserves XML members this contract does not define.
 */
namespace Agility.Sdk.Model.License
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "SystemLicense")]
    public class SystemLicense : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.SystemLicense>, IExtensibleDataObject
    {
        #region Attributes
        /// <summary>
        /// Both dates default to null, meaning no date, and remain null after deserialisation when
        /// their elements are absent.
        /// </summary>
        private DateTime? expirationDate = null;

        private string name = null;

        private DateTime? startDate = null;
        #endregion

        #region Properties


        /// <summary>
        /// Order places Name first in the serialised XML, followed by ExpirationDate and then
        /// StartDate.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 1)]
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        [DataMember(Name = "ExpirationDate", IsRequired = false, Order = 2)]
        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; OnPropertyChanged("ExpirationDate"); }
        }

        [DataMember(Name = "StartDate", IsRequired = false, Order = 3)]
        public DateTime? StartDate
        {
            get { return startDate; }
            set { startDate = value; OnPropertyChanged("StartDate"); }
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
        /// Only Name and the two dates are copied. ExtensionData and listeners remain with this
        /// object.
        /// </summary>
        public virtual DalsaTix.Core.Model.Licensing.SystemLicense ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Licensing.SystemLicense()
            {
                Name = this.Name,
                ExpirationDate = this.ExpirationDate,
                StartDate = this.StartDate,
            };
        }

        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.SystemLicense coreModelObject)
        {
            // Throws before any assignment, so a null argument leaves the current values and
            // listeners unaffected.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Name;
            this.ExpirationDate = coreModelObject.ExpirationDate;
            this.StartDate = coreModelObject.StartDate;
        }
        #endregion

        #region INotifyPropertyChanged members

        protected void OnPropertyChanged(string propertyName)
        {
            // The event is null until something subscribes. The check lets setters and
            // deserialisation run without listeners.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
