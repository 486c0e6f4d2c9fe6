/*
 * Describes tenant system tasks that come due and where they run. Each entry holds a task name,
 * due date, tenant, deployment, environment and machine, and a collection contract groups the
 * entries. A filter narrows by those same location fields plus a data center identity.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantSystemTaskOverview
    {
        [DataMember]
        public string TaskName { get; set; }
        [DataMember]
        public DateTime DueDate { get; set; }
        [DataMember]
        public string TenantCode { get; set; }
        [DataMember]
        public string DeploymentName { get; set; }
        [DataMember]
        public string EnvironmentName { get; set; }
        [DataMember]
        public string MachineName { get; set; }
    }

    [CollectionDataContract]

    public class TenantSystemTaskOverviewCollection : BaseCollection<TenantSystemTaskOverview>
    {

    }

    [DataContract]
    public class TenantSystemTaskOverviewFilter
    {
        [DataMember]
        public string TenantCode { get; set; }
        [DataMember]
        public string DeploymentName { get; set; }
        [DataMember]
        public string EnvironmentName { get; set; }
        /// <summary>
        /// Only the filter has a data center field; the overview entries carry none.
        /// </summary>
        [DataMember]
        public DataCenterIdentity DataCenter { get; set; }
        [DataMember]
        public string MachineName { get; set; }
    }
}
