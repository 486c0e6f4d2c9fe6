using System.Runtime.Serialization;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Core.Model.Logging
{
    /// <summary>
    /// The trace sources logged for one tenant environment.
    /// </summary>
    [DataContract]
    public class TenantTraceLogging
    {
        [DataMember]
        public TenantIdentity TenantIdentity { get; set; }

        [DataMember]
        public EnvironmentIdentity EnvironmentIdentity { get; set; }

        [DataMember]
        public StringCollection Sources { get; set; }
    }
}
