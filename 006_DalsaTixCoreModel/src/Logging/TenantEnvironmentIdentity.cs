using System.Runtime.Serialization;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Core.Model.Logging
{
    /// <summary>
    /// A tenant environment whose trace logging is configured.
    /// </summary>
    [DataContract]
    public class TenantEnvironmentIdentity
    {
        public TenantEnvironmentIdentity()
        {
            this.EnvironmentIdentity = new EnvironmentIdentity();
        }

        [DataMember]
        public TenantIdentity TenantIdentity { get; set; }

        [DataMember]
        public EnvironmentIdentity EnvironmentIdentity { get; set; }

        /// <summary>
        /// The data center that hosts the tenant, filled in by the tenant configuration service to
        /// group the environments by data center.
        /// </summary>
        [DataMember]
        public DataCenterIdentity DataCenterIdentity { get; set; }
    }
}
