using System;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    /// <summary>
    /// Filter data for service profiles.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "ServiceProfileFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
    public class ServiceProfileFilter : ICoreModelConvertible<DalsaTix.Core.Model.Management.ServiceProfileFilter>
    {
        /// <summary>
        /// The type of the service profile. Use this if you need to distinguish between a Trans Service and a Process Service.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ServiceType", Order = 0, IsRequired = false)]
        public System.Int16 ServiceType { get; set; }

        /// <summary>
        /// The short is widened to Int32 and cast to the core ServiceType enum without validation.
        /// An unset value maps to the member with value 0.
        /// </summary>
        public DalsaTix.Core.Model.Management.ServiceProfileFilter ConvertToCoreModel()
        {

            return new DalsaTix.Core.Model.Management.ServiceProfileFilter { ServiceType = (DalsaTix.Core.Model.Enumerations.ServiceType)(Int32)ServiceType };

        }

        /// <summary>
        /// A null core object is rejected first. The enum is narrowed to Int16, and a value outside
        /// the short range wraps silently.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.ServiceProfileFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ServiceType = (Int16)(Int32)coreModelObject.ServiceType;

        }
    }
}
