/*
 * Carries the state of one environment as a data contract, pairing its identity with a tenant
 * status, an upgrade script option and a deployment name. It also offers a shallow copy, and a
 * matching collection type groups several of these objects.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using System.Data.SqlClient;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Security;

    [DataContract]
    public class AdditionalEnvironmentStatus
    {
        [DataMember]
        public EnvironmentIdentity EnvironmentIdentity { get; set; }

        [DataMember]
        public TenantStatus Status { get; set; }

        [DataMember]
        public UpgradeScriptOption UpgradeStatus { get; set; }

        [DataMember]
        public String AssociatedDeploymentName { get; set; }

        public AdditionalEnvironmentStatus ShallowCopy()
        {
            // MemberwiseClone copies field values only, so the copy shares the same
            // EnvironmentIdentity object, and a change to its Id or Name shows through both
            // instances.
            return (AdditionalEnvironmentStatus)this.MemberwiseClone();
        }
    }

    public class AdditionalEnvironmentStatusCollection : BaseCollection<AdditionalEnvironmentStatus>
    {
        public AdditionalEnvironmentStatusCollection()
            : base()
        {
        }
    }
}
