using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Policy;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Tenant Connection Info Class
    /// This is used to hold a Tenant's Connection details. This cannot be used to update a Tenant, the TenantData class should be used
    /// In most instances a collection of TenantConnectionInfo should be passed as it will have a complete set of SEARCHABLE Databases
    /// If no entry if available for a database then its assumed that the object is not active.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantConnectionInfo")]
    public class TenantConnectionInfo : IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantConnectionInfo>
    {
        /// <summary>
        /// Holds members from a newer contract version that this type does not know. Keeping them
        /// lets a read-modify-write pass through DataContractSerializer without losing data.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;


        public TenantConnectionInfo()
        {
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

       
        /// <summary>
        /// The “sa” password to connect to the Database
        /// </summary>
        [DataMember(Name = "TenantPassword", Order = 1, IsRequired = false)]
        public string TenantPassword
        {
            // This shares Order 1 with TenantConnectionString. DataContractSerializer breaks such
            // ties alphabetically, so the connection string is written before the password.
            get;
            set;
        }

        /// <summary>
        /// This the connection string used to connect to the Tenant Database. It may contain blank passwords
        /// </summary>
        [DataMember(Name = "TenantConnectionString", Order = 1, IsRequired = false)]
        public string TenantConnectionString
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }



        /// <summary>
        /// Converts the object to Core Model data
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantConnectionInfo ConvertToCoreModel()
        {
            // A field-for-field copy. The password goes across unchanged, so the core object
            // carries the same secret as this one.
            var coreModelObject = new DalsaTix.Core.Model.Tenants.TenantConnectionInfo
                {
                   TenantPassword= TenantPassword,
                     TenantConnectionString= TenantConnectionString
                };
            return coreModelObject;
        }

        /// <summary>
        /// Sets the object based on Core Model data
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantConnectionInfo coreModelObject)
        {
            // Validation runs before any assignment, so no property is overwritten before the
            // source has been checked.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            TenantPassword = coreModelObject.TenantPassword;
            TenantConnectionString = coreModelObject.TenantConnectionString;
          
        }



        protected void OnPropertyChanged(string propertyName)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            PropertyChangedEventHandler eventCopy = PropertyChanged;

            // Event will be null if there are no subscribers 
            if (eventCopy != null)
            {
                // Use the () operator to raise the event.
                eventCopy(this, new PropertyChangedEventArgs(propertyName));


            }
        }

    }
}
