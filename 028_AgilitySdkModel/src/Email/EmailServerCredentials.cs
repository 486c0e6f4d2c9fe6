/*
 * Credentials for an email server as a data contract: user name, password, a Windows
 * authentication flag and an optional OAuth server identity, converted to and from the core
 * credentials type. The three simple properties raise PropertyChanged when set, including while
 * ConvertFromCoreModel runs, while OAuthServerIdentity is a plain auto-property that raises
 * nothing.
 */
using Agility.Common.Validation;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Email
{
    [DataContract(Name="EmailServerCredentials", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class EmailServerCredentials : IExtensibleDataObject, INotifyPropertyChanged,
        Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailServerCredentials>
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string userName;
        [DataMember(Name="UserName", Order=1, IsRequired=false)]
        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
                this.OnPropertyChanged("UserName");
            }
        }
        
        private string password;
        [DataMember(Name = "Password", Order = 2, IsRequired = false)]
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

        private bool useWindowsAuthentication;
        [DataMember(Name = "UseWindowsAuthentication", Order = 3, IsRequired = false)]
        public bool UseWindowsAuthentication
        {
            get
            {
                return this.useWindowsAuthentication;
            }
            set
            {
                this.useWindowsAuthentication = value;
                this.OnPropertyChanged("UseWindowsAuthentication");
            }
        }

        /// <summary>
        /// Optional; null here leaves the core object's identity at its default in
        /// ConvertToCoreModel.
        /// </summary>
        [DataMember(Name = "OAuthServerIdentity", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.OAuthServer.OAuthServerIdentity OAuthServerIdentity
        {
            get;
            set;
        }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailServerCredentials> Members

        public DalsaTix.Core.Model.Email.EmailServerCredentials ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Email.EmailServerCredentials ret
                = new DalsaTix.Core.Model.Email.EmailServerCredentials();
            ret.UserName = this.UserName;
            ret.Password = this.Password;
            ret.UseWindowsAuthentication = this.UseWindowsAuthentication;
            // A null identity leaves the core OAuthServerIdentity at its default instead of
            // creating an empty one.
            if (OAuthServerIdentity != null)
            {
                ret.OAuthServerIdentity = OAuthServerIdentity.ConvertToCoreModel();
            }

            return ret;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailServerCredentials coreModelObject)
        {
            // The other converters in this namespace silently skip a null input, but this one
            // passes it to ArgumentValidator.ValidateForNotNull before touching it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each assignment goes through a setter, raising PropertyChanged for UserName,
            // Password and UseWindowsAuthentication in that order.
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
            this.UseWindowsAuthentication = coreModelObject.UseWindowsAuthentication;
            // A null core identity keeps the current OAuthServerIdentity rather than clearing it.
            // A non-null one replaces it with a new instance that is then filled.
            if(coreModelObject.OAuthServerIdentity != null)
            {
                this.OAuthServerIdentity = new Sdk.Model.OAuthServer.OAuthServerIdentity();
                this.OAuthServerIdentity.ConvertFromCoreModel(coreModelObject.OAuthServerIdentity);
            }
        }

        #endregion

        /// <summary>
        /// Copies the delegate to a local before the null check, so a concurrent unsubscribe cannot
        /// leave the call invoking null.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
