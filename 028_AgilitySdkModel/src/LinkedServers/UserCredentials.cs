namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.ComponentModel;

    /// <summary>
    /// used to hold user credentials.
    /// </summary>
    [DataContract(Name = "UserCredentials", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserCredentials : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.UserCredentials>
    {
        /// <summary>
        /// These are explicit backing fields so that each setter can raise PropertyChanged.
        /// </summary>
        private string userName;
        private string password;

        /// <summary>
        /// occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// gets or sets the user name.
        /// </summary>
        [DataMember(Name = "UserName", Order = 1, IsRequired = false)]
        public string UserName
        {
            // Both members share Order 1. The serializer then falls back to alphabetical order and
            // writes Password before UserName. Changing either Order value changes the wire
            // layout.
            get
            {
                return this.userName;
            }

            set
            {
                // The event is raised on every set, even when the value is unchanged.
                this.userName = value;
                this.OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// gets or sets the password.
        /// </summary>
        [DataMember(Name = "Password", Order = 1, IsRequired = false)]
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                this.password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Gets or sets the struct that contains extra data for the implementing class.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// used to convert to the core model object.
        /// </summary>
        /// <returns>the converted object.</returns>
        public DalsaTix.Core.Model.LinkedServers.UserCredentials ConvertToCoreModel()
        {
            // The strings are copied as they are, including nulls. No validation takes place here.
            return new DalsaTix.Core.Model.LinkedServers.UserCredentials() { UserName = this.UserName, Password = this.Password };
        }

        /// <summary>
        /// used to convert a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">the core model object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.UserCredentials coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This raises two PropertyChanged events: UserName first, then Password.
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
        }

        /// <summary>
        /// raised when a property changes.
        /// </summary>
        /// <param name="propertyName">the property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied into a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
