/*
 * Ties a data center identity and a service type to a core worker profile and a trans server
 * profile, all carried as data contract members. None of them is set by default.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Management;

    [DataContract]
    public class MultiTenantServiceProfile
    {
        [DataMember]
        public DataCenterIdentity DataCenterIdentity { get; set; }

        [DataMember]
        public ServiceType ServiceType { get; set; }

        [DataMember]
        public CoreWorkerServiceProfile CoreWorkerServiceProfile { get; set; }

        [DataMember]
        public TransServerServiceProfile TransServerServiceProfile { get; set; }
    }
}
