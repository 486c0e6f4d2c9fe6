/*
 * Holds a named string value tied to one environment name and maps it to and from the core model,
 * while the collection type gets its conversion from BaseCollection. It does not implement
 * IExtensibleDataObject, so members it does not declare are dropped when it is deserialized.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantMiscEnvData")]
    public class TenantMiscEnvData : ICoreModelConvertible<ServerModel.TenantMiscEnvData>
    {
        public TenantMiscEnvData()
        {
        }

        /// <summary>
        /// Order starts at 0 here, so Name serializes first, then EnvironmentName, then Data.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 0)]
        public String Name { get; set; }

        [DataMember(Name = "EnvironmentName", IsRequired = false, Order = 1)]
        public String EnvironmentName { get; set; }

        [DataMember(Name = "Data", IsRequired = false, Order = 2)]
        public String Data { get; set; }

        public ServerModel.TenantMiscEnvData ConvertToCoreModel()
        {
            return new ServerModel.TenantMiscEnvData()
            {
                Name = Name,
                EnvironmentName = EnvironmentName,
                Data = Data
            };
        }

        /// <summary>
        /// Rejects a null core object, then copies all three strings, replacing any values already
        /// set.
        /// </summary>
        public void ConvertFromCoreModel(ServerModel.TenantMiscEnvData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Name;
            EnvironmentName = coreModelObject.EnvironmentName;
            Data = coreModelObject.Data;
        }
    }

    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantMiscEnvDataCollection")]
    public class TenantMiscEnvDataCollection : BaseCollection<TenantMiscEnvData, DalsaTix.Core.Model.Tenants.TenantMiscEnvData>
	{
	}
}
