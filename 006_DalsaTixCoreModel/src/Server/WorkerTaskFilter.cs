using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Selects worker tasks to take: the task types wanted or excluded, system level tasks, how
    /// many, and the tenant, environment or deployment they belong to.
    /// </summary>
    [DataContract]
    public class WorkerTaskFilter
    {
        [DataMember]
        public WorkerTaskTypeCollection TaskType { get; set; } = new WorkerTaskTypeCollection();

        [DataMember]
        public WorkerTaskTypeCollection ExcludeType { get; set; } = new WorkerTaskTypeCollection();

        [DataMember]
        public int MaxNumberOfTasks { get; set; }

        [DataMember]
        public bool? SystemLevel { get; set; }

        [DataMember]
        public string TenantCode { get; set; }

        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public string DeploymentName { get; set; }

        [DataMember]
        public bool FromIntegrationServer { get; set; }

        [DataMember]
        public bool IsIntegrationServerTargetMultitenanted { get; set; }
    }
}
