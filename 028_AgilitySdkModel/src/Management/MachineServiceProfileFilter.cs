namespace Agility.Sdk.Model.Management
{
    #region Namespaces
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core.Model;
    #endregion

    /// <summary>
    /// This class is used in GetMachineServiceProfile service method
    /// </summary>
    [DataContract(Name = MachineServiceProfileFilter.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MachineServiceProfileFilter : ICoreModelConvertible<DalsaTix.Core.Model.Management.MachineServiceProfileFilter>
    {      
        #region Constants.
        /// <summary>
        /// The data contract name.
        /// </summary>
        private const string DataContractName = "MachineServiceProfileFilter";
        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// Service type
        /// </summary>
        [DataMember(Name="ServiceType", Order = 0, IsRequired = false)]       
        public short ServiceType
        {
            // ServiceType is a short on the wire and is cast to and from the server's ServiceType
            // enum. The cast checks nothing, so an undefined number reaches the server unchanged.
            get;            
            set;
        }        

        /// <summary>
        /// The machine id
        /// </summary>     
        [DataMember(Name = "MachineId", Order = 1, IsRequired = false)]        
        public int MachineId
        {
            // Both fields are value types, so an unset filter sends ServiceType 0 and MachineId 0.
            get;            
            set;
        }

        /// <summary>
        /// Converts an object of type MachineServiceProfileFilter that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Management.MachineServiceProfileFilter ConvertToCoreModel()
        {
            var returnValue = new DalsaTix.Core.Model.Management.MachineServiceProfileFilter();
          
            returnValue.ServiceType = (DalsaTix.Core.Model.Enumerations.ServiceType)this.ServiceType;            
            returnValue.MachineId = this.MachineId;
            
            return returnValue;
        }

        /// <summary>
        /// Converts an object of type MachineServiceProfileFilter that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.MachineServiceProfileFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
                    
            // In the default unchecked context, an enum value outside the short range wraps
            // instead of throwing.
            this.ServiceType = (short)coreModelObject.ServiceType;            
            this.MachineId = coreModelObject.MachineId;
        }

        #endregion
    }
}
