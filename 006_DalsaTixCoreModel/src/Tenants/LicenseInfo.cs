/*
 * Defines data contracts for self-service licensing. A license record ties a product code and
 * serial number to a tenant code and company name, and has its own collection contract. A settings
 * contract holds a sales email address and data center, database server and storage account
 * identifiers.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class SelfServiceLicense
    {
        [DataMember]
        public string ProductCode { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
        [DataMember]
        public string TenantCode { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
    }

    [CollectionDataContract]
    public class SelfServiceLicenseCollection : BaseCollection<SelfServiceLicense>
    {

    }

    [DataContract]
    public class SelfServiceSettings
    {
        [DataMember]
        public string SalesEmailAddress { get; set; }
        [DataMember]
        public string DataCenterId { get; set; }
        [DataMember]
        public string DBServerId { get; set; }
        [DataMember]
        public string StorageAccountId { get; set; }
    }
}
