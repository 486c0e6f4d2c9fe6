using System.Runtime.Serialization;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The license allocations for a tenant.
    /// </summary>
    [DataContract]
    public class TenantLicenseAllocations
    {
        /// <summary>
        /// The unique id for the tenant.
        /// </summary>
        [DataMember]
        public TenantIdentity TenantIdentity { get; set; }

        /// <summary>
        /// A list of the deployments and their license allocations.
        /// </summary>
        [DataMember]
        public DeploymentLicenseAllocationCollection DeploymentLicenseAllocations { get; set; }
    }
}
