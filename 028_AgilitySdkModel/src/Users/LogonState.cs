/*
 * Serializable SDK form of a logon state, carrying a form name and a numeric logon state type
 * across the service boundary and converting to and from the core model object. The type travels
 * as a short. It is cast to the core enumeration on the way out and back to short on the way in.
 * Both setters raise PropertyChanged so that bound views refresh.
 */
namespace Agility.Sdk.Model.Users
{
	using System.ComponentModel;
	using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;

    [DataContract(Name = "LogonState", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LogonState : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Users.LogonState>
    {
        private string formName;
        private short logonStateType;        
        
		/// <summary>
		/// FormName starts as an empty string rather than null; assigning it through the property
		/// raises PropertyChanged, which has no listeners yet at this point.
		/// </summary>
		public LogonState()
        {
            this.FormName = string.Empty;
        }
       
        #region Properties
        
        [DataMember(Name = "FormName", Order = 2, IsRequired = false)]
        public string FormName
        {
            get { return this.formName; }
            set { this.formName = value; OnPropertyChanged("FormName");}
        }
        
        [DataMember(Name = "LogonStateType", Order = 3, IsRequired = false)]
        public short LogonStateType
        {
            get { return this.logonStateType; }
            set { this.logonStateType = value; OnPropertyChanged("LogonStateType");}
        }

        #endregion

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Users.LogonState ConvertToCoreModel()
        {
            // The short is cast without a range check, so a value with no matching enumeration
            // member passes into the core object unchanged.
            return new DalsaTix.Core.Model.Users.LogonState
                {
                    FormName = this.FormName,
                    LogonStateType = (DalsaTix.Core.Model.Enumerations.LogonStateType)this.LogonStateType,
                };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.LogonState coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FormName = coreModelObject.FormName;
            this.LogonStateType = (short) coreModelObject.LogonStateType;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null dereference.
            var handler = this.PropertyChanged;
            
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
