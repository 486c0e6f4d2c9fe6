/*
 * Reports how many worker tasks each tenant has by task name. It has a count entry per tenant and
 * task, a collection of entries, an overview wrapper around that collection, and a filter. The
 * filter scopes by machine, tenant, deployment, environment and data center and carries a
 * task-count threshold.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantWorkerTaskCount
    {
        [DataMember]
        public string TenantCode { get; set; }
        [DataMember]
        public string TaskName { get; set; }
        [DataMember]
        public int Count { get; set; }
    }
    [CollectionDataContract]
    public class TenantWorkerTaskCountCollection : BaseCollection<TenantWorkerTaskCount>
    {

    }

    [DataContract]
    public class TenantWorkerTaskOverview
    {
        public TenantWorkerTaskOverview()
        {
            // Starts empty so counts can be added without a null check; the data contract
            // serializer skips constructors, so an absent element deserializes as null.
            this.TenantWorkerTaskCounts = new TenantWorkerTaskCountCollection();
        }
        [DataMember]
        public TenantWorkerTaskCountCollection TenantWorkerTaskCounts { get; set; }
    }

    [DataContract]
    public class WorkerTaskOverviewFilter
    {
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
        /// <summary>
        /// Defaults to 0 when the caller leaves it unset.
        /// </summary>
        [DataMember]
        public int GreaterThanTaskCount { get; set; }
    }
}
