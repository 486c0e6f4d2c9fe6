/*
 * Groups query criteria for document volume used by tenant, deployment, environment, interval and
 * data center. Initialize only sets Interval to null, its value after construction anyway, and
 * there is no deserialization hook.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantDocumentVolumeUsedFilter
    {
        public TenantDocumentVolumeUsedFilter()
        {
            Initialize();
        }

        [DataMember]
        public string TenantCode { get; set; }

        [DataMember]
        public string DeploymentName { get; set; }

        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public TimePeriod Interval { get; set; }

        [DataMember]
        public DataCenterIdentity DataCenter { get; set; }

        private void Initialize()
        {
            Interval = null;
        }
    }
}
