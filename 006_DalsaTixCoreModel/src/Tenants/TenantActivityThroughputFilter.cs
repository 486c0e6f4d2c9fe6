/*
 * Groups query criteria for activity throughput: status, time interval, machine, tenant,
 * deployment, environment, data center and a capture flag. Initialize is empty, and so is the
 * deserialization hook. A new filter therefore has null strings, Status 0 and IsCaptureActivity
 * false.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantActivityThroughputFilter
    {
        public TenantActivityThroughputFilter()
        {
            Initialize();
        }

        [DataMember]
        public short Status { get; set; }

        [DataMember]
        public TimePeriod Interval { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string TenantCode { get; set; }

        [DataMember]
        public string DeploymentName { get; set; }

        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public DataCenterIdentity DataCenter { get; set; }

        [DataMember]
        public bool IsCaptureActivity { get; set; }    

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
