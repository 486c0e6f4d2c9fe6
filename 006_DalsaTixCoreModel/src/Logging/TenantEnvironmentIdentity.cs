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
        [DataMember]
        public TenantIdentity TenantIdentity { get; set; }

        [DataMember]
        public EnvironmentIdentity EnvironmentIdentity { get; set; }
    }
}
