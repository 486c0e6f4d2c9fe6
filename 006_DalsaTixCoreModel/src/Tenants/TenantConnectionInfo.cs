/*
 * Carries a tenant's password and connection string together as one data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantConnectionInfo
    {
        [DataMember]
        public string TenantPassword { get; set; }

        [DataMember]
        public string TenantConnectionString { get; set; }
    }
}
