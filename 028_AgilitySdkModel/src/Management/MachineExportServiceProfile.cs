namespace Agility.Sdk.Model.Management
{
    #region Namespaces
    using System;    
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core.Model;
    #endregion

    /// <summary>
    /// This class is used in GetMachineServiceProfile and GetMachineExportServiceProfile service methods
    /// </summary>
    [DataContract(Name = MachineExportServiceProfile.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MachineExportServiceProfile : ICoreModelConvertible<DalsaTix.Core.Model.Management.MachineExportServiceProfile>
    {
        #region Constants.

        /// <summary>
        /// The data contract name.
        /// </summary>
        private const string DataContractName = "MachineExportServiceProfile";
        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// The Export service profiles
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Agility.Sdk.Model.Management.ExportServiceProfile.#.ctor()")]        
        [DataMember(Name = "Profile", Order = 0, IsRequired = false)]       
        public ExportServiceProfile Profile
        {
            // Profile starts null because no constructor creates it. Only a non-null Profile is
            // converted and sent.
            get;            
            set;
        }

        /// <summary>
        /// The export service profile refresh time in seconds
        /// </summary>     
        [DataMember(Name = "ServiceProfileRefreshInSeconds", Order = 1, IsRequired = false)]
        public int ServiceProfileRefreshInSeconds
        {
            // Copied as is in both directions. Zero or a negative value is not rejected here.
            get;
            set;
        }

        /// <summary>
        /// The last modified date
        /// </summary>         
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]        
        public DateTime LastModifiedDate
        {
            // Unset, this is DateTime.MinValue, and that value is what the server receives.
            get;
            set;
        }

        /// <summary>
        /// Converts an object of type MachineExportServiceProfile that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Management.MachineExportServiceProfile ConvertToCoreModel()
        {
            var returnValue = new DalsaTix.Core.Model.Management.MachineExportServiceProfile();
                                  
            if (this.Profile != null)
            {
                returnValue.Profile = this.Profile.ConvertToCoreModel();
            }

            returnValue.ServiceProfileRefreshInSeconds = this.ServiceProfileRefreshInSeconds;
            returnValue.LastModifiedDate = this.LastModifiedDate;
           
            return returnValue;
        }

        /// <summary>
        /// Converts an object of type MachineExportServiceProfile that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.MachineExportServiceProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
                    
            // A fresh ExportServiceProfile is built rather than filling the old one, so earlier
            // references keep the old data. A null server Profile keeps the current SDK value.
            if (coreModelObject.Profile != null)
            {
                this.Profile = new ExportServiceProfile();
                this.Profile.ConvertFromCoreModel(coreModelObject.Profile);
            }

            this.ServiceProfileRefreshInSeconds = coreModelObject.ServiceProfileRefreshInSeconds;           
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }

        #endregion
    }
}
