/*
 * Describes one development environment of a tenant: its identity, whether it has its own
 * database, its product licenses and its database version as text.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Licensing;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantDevEnvironment
    {
        [DataMember]
        public DevEnvironmentIdentity Identity { get; set; }

        [DataMember]
        public bool SeparateDatabase { get; set; }

        [DataMember]
        public ProductLicenses DevelopmentLicenses { get; set; }

        [DataMember]
        public string DevelopmentDBVersion { get; set; }
    }
}
