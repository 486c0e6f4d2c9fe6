/*
 * Extends Session with tenant data carried as data members: a data center system session id and
 * boolean flags for hosting, database authentication, licensing, console and self-service mode.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Users
{
    [DataContract]
    public class TenantSession : Session
    {
        [DataMember]
        public string DataCenterSystemSessionId { get; set; }

        [DataMember]
        public bool IsAzure { get; set; }

        [DataMember]
        public bool IsDatabaseWindowsAuthentication { get; set; }

        [DataMember]
        public bool IsLicenseActivated { get; set; }

        [DataMember]
        public bool KTAMultipleTenantsLicenseFound { get; set; }

        [DataMember]
        public bool IsManagementConsoleDisabled { get; set; }

        [DataMember]
        public bool IsSelfServiceMode { get; set; }
    }
}
