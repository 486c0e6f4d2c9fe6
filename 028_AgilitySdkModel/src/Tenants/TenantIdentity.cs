/*
 * Carries a tenant's Id and Code across the service contract and converts them to and from the
 * core TenantIdentity. ConvertToCoreModel returns a new core object holding both values, and
 * ConvertFromCoreModel rejects a null argument and then overwrites both properties on this
 * instance.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantIdentity")]
    public class TenantIdentity : IExtensibleDataObject, ICoreModelConvertible<ServerModel.TenantIdentity>
    {
        #region Properties

        /// <summary>
        /// Both members are optional with an explicit order, so Id is written before Code and
        /// either may be absent.
        /// </summary>
        [DataMember(IsRequired = false, Order = 1, Name = "Id")]
        public string Id { get; set; }

        [DataMember(IsRequired = false, Order = 2, Name = "Code")]
        public string Code { get; set; }

        #endregion

        #region IExtensibleDataObject implementation

        /// <summary>
        /// Keeps unrecognised members from incoming data so a later round trip can write them back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Implementation
        public ServerModel.TenantIdentity ConvertToCoreModel()
        {
            return new ServerModel.TenantIdentity()
            {
                Id = Id,
                Code = Code
            };
        }

        public void ConvertFromCoreModel(ServerModel.TenantIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Code = coreModelObject.Code;
        }
        #endregion
    }
}
