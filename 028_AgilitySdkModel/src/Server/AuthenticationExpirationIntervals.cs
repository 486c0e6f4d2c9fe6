/*
 * Holds the authentication expiration settings exchanged by data contract serialization and
 * converts them to and from the matching core model type. The passcode interval raises
 * PropertyChanged when set, while the nested CookieExpiry carries its own conversion and is
 * reached through this class. Converting to the core model builds a new object and converts the
 * cookie part into it. Converting from the core model fills the existing CookieExpiry in place,
 * which is why the constructor supplies one.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationExpirationIntervals :
        INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.AuthenticationExpirationIntervals>
    {
        private short passcodeActiveIntervalInMinutes;

        /// <summary>
        /// Creating CookieExpiry here lets ConvertFromCoreModel fill it without a null check; that
        /// method requires CookieExpiry to be non-null whenever the core object has a cookie part.
        /// </summary>
        public AuthenticationExpirationIntervals()
        {
            CookieExpiry = new CookieExpiry();
        }

        #region Core Model Conversion
        public DalsaTix.Core.Model.Server.AuthenticationExpirationIntervals ConvertToCoreModel()
        {
            var coreAuthenticationExpirationIntervals = new DalsaTix.Core.Model.Server.AuthenticationExpirationIntervals();
            // A null CookieExpiry is skipped, leaving the core object's CookieExpiry unset.
            if (CookieExpiry != null)
            {
                coreAuthenticationExpirationIntervals.CookieExpiry = CookieExpiry.ConvertToCoreModel();
            }
            coreAuthenticationExpirationIntervals.PasscodeActiveIntervalInMinutes = PasscodeActiveIntervalInMinutes;
            return coreAuthenticationExpirationIntervals;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.AuthenticationExpirationIntervals coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core cookie part keeps the current CookieExpiry values rather than clearing
            // them.
            if (coreModelObject.CookieExpiry != null)
            {                              
                CookieExpiry.ConvertFromCoreModel(coreModelObject.CookieExpiry);
            }
            PasscodeActiveIntervalInMinutes = coreModelObject.PasscodeActiveIntervalInMinutes;
        }
        #endregion

        #region DataContract Properties
        [DataMember(Name = "PasscodeActiveIntervalInMinutes", IsRequired = false, Order = 1)]
        public short PasscodeActiveIntervalInMinutes
        {
            get { return this.passcodeActiveIntervalInMinutes; }
            set
            {
                this.passcodeActiveIntervalInMinutes = value;
                // Raises PropertyChanged on every assignment, even when the value is unchanged.
                this.OnPropertyChanged("PasscodeActiveIntervalInMinutes");
            }
        }      

        [DataMember(Name = "CookieExpiry", IsRequired = false, Order = 2)]
        public CookieExpiry CookieExpiry
        {
            get;
            set;
        }
        #endregion
        /// <summary>
        /// Indicates the authentication expiration intervals being updated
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
