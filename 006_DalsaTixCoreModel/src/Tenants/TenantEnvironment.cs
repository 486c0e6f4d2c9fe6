/*
 * Describes one tenant environment as a data contract: its identity, its database and license
 * choices, administrator credentials, retention and reporting settings, database version, designer
 * access and status. SeparateDatabase and UseExistingLicense stand beside DatabaseToUse and
 * LicenseToUse, which are typed as environment identities, so each choice points at another
 * environment rather than at a database or a license itself.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.RetentionPolicy;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantEnvironment
    {
        [DataMember]
        public EnvironmentIdentity EnvironmentIdentity { get; set; }

        [DataMember]
        public bool SeparateDatabase { get; set; }

        [DataMember]
        public EnvironmentIdentity DatabaseToUse { get; set; }

        [DataMember]
        public bool UseExistingLicense { get; set; }

        [DataMember]
        public EnvironmentIdentity LicenseToUse { get; set; }

        [DataMember]
        public ProductLicenses EnvironmentLicenses { get; set; }

        [DataMember]
        public string AdministratorUserId { get; set; }

        [DataMember]
        public string AdministratorPassword { get; set; }

        /// <summary>
        /// A flag kept apart from AdministratorPassword; as a plain auto-property, it is not set
        /// when the password is changed through this class.
        /// </summary>
        [DataMember]
        public bool AdministratorPasswordChanged { get; set; }

        [DataMember]
        public RetentionPolicyServerSettings RetentionPolicySettings { get; set; }

        [DataMember]
        public string EnvironmentDBVersion { get; set; }

        [DataMember]
        public bool DesignerAccess { get; set; }

        [DataMember]
        public string AssociatedDeploymentName { get; set; }

        [DataMember]
        public TenantStatus Status { get; set; }

        [DataMember]
        public UpgradeScriptOption UpgradeStatus { get; set; }

        [DataMember]
        public string ActionStatusMessage { get; set; }

        [DataMember]
        public TenantReportingSettings TenantReportingSettings { get; set; }
    }
}
