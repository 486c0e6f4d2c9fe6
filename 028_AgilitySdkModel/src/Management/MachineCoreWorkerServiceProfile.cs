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
    /// This class is used in GetMachineServiceProfile and GetMachineCoreWorkerServiceProfile service methods
    /// </summary>
    [DataContract(Name = MachineCoreWorkerServiceProfile.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MachineCoreWorkerServiceProfile : ICoreModelConvertible<DalsaTix.Core.Model.Management.MachineCoreWorkerServiceProfile>
    {
        #region Constants.

        /// <summary>
        /// The MachineCoreWorkerServiceProfile for class.
        /// </summary>
        private const string DataContractName = "MachineCoreWorkerServiceProfile";
        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// The core worker service profile
        /// </summary>       
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Agility.Sdk.Model.Management.CoreWorkerServiceProfile.#.ctor()")]
        [DataMember(Name = "Profile", Order = 0, IsRequired = false)]
        public CoreWorkerServiceProfile Profile
        {
            // No constructor creates Profile, so it starts null. ConvertToCoreModel then leaves
            // the server object's Profile as that object created it.
            get;            
            set;
        }

        /// <summary>
        /// The Core Worker service profile refresh time in seconds
        /// </summary>     
        [DataMember(Name = "ServiceProfileRefreshInSeconds", Order = 1, IsRequired = false)]
        public int ServiceProfileRefreshInSeconds
        {
            // Copied in both directions with no range check. Zero or a negative number passes
            // through unchanged.
            get;
            set;
        }

        /// <summary>
        /// The last modified date
        /// </summary>     
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]        
        public DateTime LastModifiedDate
        {
            // A DateTime that is never set is DateTime.MinValue and is sent as such. Its Kind is
            // carried over unchanged by both conversions.
            get;
            set;
        }

        /// <summary>
        /// Converts an object of type MachineCoreWorkerServiceProfile that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Management.MachineCoreWorkerServiceProfile ConvertToCoreModel()
        {
            var returnValue = new DalsaTix.Core.Model.Management.MachineCoreWorkerServiceProfile();
          
            if (this.Profile != null)
            {
                returnValue.Profile = this.Profile.ConvertToCoreModel();
            }

            returnValue.ServiceProfileRefreshInSeconds = this.ServiceProfileRefreshInSeconds;
           
            returnValue.LastModifiedDate = this.LastModifiedDate;
          
            return returnValue;
        }

        /// <summary>
        /// Converts an object of type MachineCoreWorkerServiceProfile that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.MachineCoreWorkerServiceProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
          
            // A new CoreWorkerServiceProfile replaces any earlier one, so references to the old
            // one are not updated. A null server Profile leaves the current one in place instead
            // of clearing it.
            if (coreModelObject.Profile != null)
            {
                this.Profile = new CoreWorkerServiceProfile();
                this.Profile.ConvertFromCoreModel(coreModelObject.Profile);
            }

            this.ServiceProfileRefreshInSeconds = coreModelObject.ServiceProfileRefreshInSeconds;                
          
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }           
        #endregion
    }
}
