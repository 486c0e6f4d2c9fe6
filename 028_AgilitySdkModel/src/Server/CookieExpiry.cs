/*
 * Holds a cookie expiry setting, an interval plus a numeric expiry type, for data contract
 * serialization and converts it to and from the core model. The type travels as a short and is
 * cast to the core enumeration. The interval is a nested Duration converted through its own
 * methods and filled in place when converting from the core model.
 */
using System.ComponentModel;
using System.Runtime.Serialization;


namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CookieExpiry :
         INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.CookieExpiry>
    {
        private short expiryType;

        /// <summary>
        /// ConvertFromCoreModel fills this Duration in place, so Interval must be non-null whenever
        /// the core object has an interval.
        /// </summary>
        public CookieExpiry()
        {
            Interval = new Targets.Duration();
        }

        #region Core Model Conversion
        public DalsaTix.Core.Model.Server.CookieExpiry ConvertToCoreModel()
        {
            var coreCookieExpiry = new DalsaTix.Core.Model.Server.CookieExpiry();
            if (Interval != null)
            {
                coreCookieExpiry.Interval = Interval.ConvertToCoreModel();
            }
            // The cast does no range check: an ExpiryType of, say, 7 becomes enumeration value 7
            // whether or not a member has that value.
            coreCookieExpiry.CookieExpiryType = (DalsaTix.Core.Model.Enumerations.CookieExpiryType)ExpiryType;
            return coreCookieExpiry;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CookieExpiry coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Interval != null)
            {
                Interval.ConvertFromCoreModel(coreModelObject.Interval);
            }
            // The reverse cast keeps the numeric value, so a short that went out through
            // ConvertToCoreModel comes back unchanged.
            ExpiryType = (short)coreModelObject.CookieExpiryType;
        }
        #endregion

        #region DataContract Properties
        [DataMember(Name = "Interval", IsRequired = false, Order = 1)]
        public Targets.Duration Interval
        {
            get;
            set;
        }

        [DataMember(Name = "ExpiryType", IsRequired = false, Order = 2)]
        public short ExpiryType
        {
            get { return this.expiryType; }
            set
            {
                this.expiryType = value;
                this.OnPropertyChanged("ExpiryType");
            }
        }
        #endregion
        /// <summary>
        /// Indicates the Cookie Expiry being updated
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// <see cref="IExtensibleDataObject"/>
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
