/*
 * Maps self-service settings between the SDK contract and the core SelfServiceSettings type: a
 * sales email address and ids for a data center, a database server and a storage account. All four
 * values are strings copied one to one in both directions. No lookup or check confirms that an id
 * refers to anything.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = "SelfServiceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SelfServiceSettings : ICoreModelConvertible<DalsaTix.Core.Model.Tenants.SelfServiceSettings>
    {
        [DataMember(Name = "SalesEmailAddress", Order = 0, IsRequired = false)]
        public string SalesEmailAddress { get; set; }


        [DataMember(Name = "DataCenterId", Order = 1, IsRequired = false)]
        public string DataCenterId { get; set; }


        [DataMember(Name = "DBServerId", Order = 2, IsRequired = false)]
        public string DBServerId { get; set; }


        [DataMember(Name = "StorageAccountId", Order = 3, IsRequired = false)]
        public string StorageAccountId { get; set; }


        /// <summary>
        /// Builds a new core object on each call, and null or empty ids pass through as they are.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.SelfServiceSettings ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Tenants.SelfServiceSettings
            {
                SalesEmailAddress = this.SalesEmailAddress,
                DataCenterId = this.DataCenterId,
                DBServerId = this.DBServerId,
                StorageAccountId = this.StorageAccountId
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.SelfServiceSettings coreModelObject)
        {
            // The argument is validated before any of its four properties is read or copied.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            this.SalesEmailAddress = coreModelObject.SalesEmailAddress;
            this.DataCenterId = coreModelObject.DataCenterId;
            this.DBServerId = coreModelObject.DBServerId;
            this.StorageAccountId = coreModelObject.StorageAccountId;
        }
    }
}
