namespace Agility.Sdk.Model.Management
{
    #region Namespaces    
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core.Model;
    #endregion

    /// <summary>
    /// This class is used in GetMachineServiceProfile service method
    /// </summary>
    [DataContract(Name = MachineServiceProfile.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MachineServiceProfile : ICoreModelConvertible<DalsaTix.Core.Model.Management.MachineServiceProfile>
    {
        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineServiceProfile"/> class.
        /// </summary>		
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Agility.Sdk.Model.Server.ServiceType.#.ctor()")]
        public MachineServiceProfile()
        {
            // ServiceType is created here because ConvertFromCoreModel uses it without a null check.
            // Setting it to null makes that conversion throw NullReferenceException.
            this.ServiceType = new Agility.Sdk.Model.Server.ServiceType();
        }

        #endregion

        #region Constants.
        /// <summary>
        /// The data contract name.
        /// </summary>
        private const string DataContractName = "MachineServiceProfile";
        #endregion
      
        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// The Service profile identity
        /// </summary>       
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]        
        public ServiceProfileIdentity Identity
        {
            // Identity starts null and is sent only when set.
            get;            
            set;
        }

        /// <summary>
        /// The machine id
        /// </summary>     
        [DataMember(Name = "MachineId", Order = 1, IsRequired = false)]        
        public int MachineId
        {
            get;            
            set;
        }
        
        /// <summary>
        /// The machine name
        /// </summary>
        [DataMember(Name = "MachineName", Order = 2, IsRequired = false)]        
        public string MachineName
        {
            get;            
            set;
        }

        /// <summary>
        /// The Service Type
        /// </summary>
        [DataMember(Name = "ServiceType", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Server.ServiceType ServiceType
        {
            get;
            set;
        }

        /// <summary>
        /// Converts an object of type MachineServiceProfile that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Management.MachineServiceProfile ConvertToCoreModel()
        {
            var returnValue = new DalsaTix.Core.Model.Management.MachineServiceProfile();
                        
            if (this.Identity != null)
            {
                returnValue.Identity = this.Identity.ConvertToCoreModel();
            }

            returnValue.MachineId = this.MachineId;
            // MachineName is copied as is, including null. MachineId is always copied, so an unset
            // id is sent as 0.
            returnValue.MachineName = this.MachineName;
            // Like Identity, ServiceType is converted only when set.
            if (this.ServiceType != null)
            {
                returnValue.ServiceType = this.ServiceType.ConvertToCoreModel();
            }
           
            return returnValue;
        }

        /// <summary>
        /// Converts an object of type MachineServiceProfile that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.MachineServiceProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
                   
            // A fresh ServiceProfileIdentity replaces the old one. A null server Identity keeps
            // the current value rather than clearing it.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new ServiceProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.MachineId = coreModelObject.MachineId;
            this.MachineName = coreModelObject.MachineName;
            // ServiceType is filled in place, so its reference does not change.
            this.ServiceType.ConvertFromCoreModel(coreModelObject.ServiceType);
        }

        #endregion
    }
}
