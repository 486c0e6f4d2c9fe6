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
    /// This class is used in GetMachineServiceProfile and GetMachineTransServerServiceProfile service methods
    /// </summary>
    [DataContract(Name = MachineTransServerServiceProfile.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MachineTransServerServiceProfile : ICoreModelConvertible<DalsaTix.Core.Model.Management.MachineTransServerServiceProfile>
    {
        #region Constants.

        /// <summary>
        /// The MachineTransServerServiceProfile for class.
        /// </summary>
        private const string DataContractName = "MachineTransServerServiceProfile";
        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// The TransServer service profiles
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Agility.Sdk.Model.Management.TransServerServiceProfile.#.ctor()")]       
        [DataMember(Name="Profile", Order = 0, IsRequired = false)]        
        public TransServerServiceProfile Profile
        {
            // Profile starts null because no constructor creates it. ConvertToCoreModel sends a
            // profile only when one is set.
            get;            
            set;
        }

        /// <summary>
        /// TransServer service profile refresh time in seconds
        /// </summary>     
        [DataMember(Name = "ServiceProfileRefreshInSeconds", Order = 1, IsRequired = false)]
        public int ServiceProfileRefreshInSeconds
        {
            // No range is enforced in either conversion. Zero or a negative number is copied as
            // is.
            get;
            set;
        }

        /// <summary>
        /// The last modified date
        /// </summary>    
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]        
        public DateTime LastModifiedDate
        {
            // If never set, this holds DateTime.MinValue, which is copied to the server object
            // unchanged.
            get;
            set;
        }

        /// <summary>
        /// Converts an object of type MachineTransServerServiceProfile that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Management.MachineTransServerServiceProfile ConvertToCoreModel()
        {
            var returnValue = new DalsaTix.Core.Model.Management.MachineTransServerServiceProfile();
                               
            if (this.Profile != null)
            {
                returnValue.Profile = this.Profile.ConvertToCoreModel();
            }
                        
            returnValue.ServiceProfileRefreshInSeconds = this.ServiceProfileRefreshInSeconds;           
            returnValue.LastModifiedDate = this.LastModifiedDate;
            
            return returnValue;
        }

        /// <summary>
        /// Converts an object of type MachineTransServerServiceProfile that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.MachineTransServerServiceProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
                       
            // A new TransServerServiceProfile replaces any earlier instance, so outside references
            // to the old one go stale. A null server Profile leaves the SDK value untouched.
            if (coreModelObject.Profile != null)
            {
                this.Profile = new TransServerServiceProfile();
                this.Profile.ConvertFromCoreModel(coreModelObject.Profile);
            }
                       
            this.ServiceProfileRefreshInSeconds = coreModelObject.ServiceProfileRefreshInSeconds;            
            this.LastModifiedDate = coreModelObject.LastModifiedDate;         
        }

        #endregion
    }
}
