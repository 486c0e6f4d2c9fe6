/*
 * Filters worker task throughput by status, task type, time interval, tenant code, deployment
 * name, environment name and data center.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantWorkerTaskThroughputFilter
    {
        public TenantWorkerTaskThroughputFilter()
        {
            Initialize();
        }

        [DataMember]
        public WorkerTaskStatus Status { get; set; }

        [DataMember]
        public TimePeriod Interval { get; set; }

        [DataMember]
        public WorkerTaskType TaskType { get; set; }

        [DataMember]
        public string TenantCode { get; set; }

        [DataMember]
        public string DeploymentName { get; set; }

        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public DataCenterIdentity DataCenter { get; set; }

        /// <summary>
        /// Only DataCenter gets a default: a new identity, set on construction and again before
        /// deserialization. Interval and the three strings start null, and Status and TaskType take
        /// their enum zero value.
        /// </summary>
        private void Initialize()
        {
            this.DataCenter = new DataCenterIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
