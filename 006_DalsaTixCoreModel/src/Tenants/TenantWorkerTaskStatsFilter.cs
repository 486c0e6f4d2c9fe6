/*
 * Holds filter values for task type, tenant code, deployment, environment and data center. It also
 * holds boolean switches that name which counts to request and which minimum, maximum or average
 * spent, pending or taken times to request. Every switch defaults to false, and every string and
 * the data center default to null.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;
    using System;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Aggregation settings to be used to filter data
    /// </summary>
    [DataContract]
    public class TenantWorkerTaskStatsFilter
    {
        [DataMember]
        public WorkerTaskType TaskType { get; set; }

        [DataMember]
        public String TenantCode { get; set; }

        [DataMember]
        public String DeploymentName { get; set; }

        [DataMember]
        public String EnvironmentName { get; set; }

        [DataMember]
        public bool GetCountByTenant { get; set; }

        [DataMember]
        public bool GetCountByDeployment { get; set; }

        [DataMember]
        public bool GetCountByEnvironment { get; set; }

        [DataMember]
        public bool GetCountByStatus { get; set; }

        /// <summary>
        /// The time switches come in max, min and average triples for spent, pending and taken
        /// times, and each switch is independent of the others.
        /// </summary>
        [DataMember]
        public bool GetMaxTimeSpent { get; set; }

        [DataMember]
        public bool GetMinTimeSpent { get; set; }

        [DataMember]
        public bool GetAverageTimeSpent { get; set; }

        [DataMember]
        public bool GetMaxTimePending { get; set; }

        [DataMember]
        public bool GetMinTimePending { get; set; }

        [DataMember]
        public bool GetAverageTimePending { get; set; }

        [DataMember]
        public Boolean GetMaxTimeTaken { get; set; }

        [DataMember]
        public Boolean GetMinTimeTaken { get; set; }

        [DataMember]
        public Boolean GetAverageTimeTaken { get; set; }

        /// <summary>
        /// This stays null unless assigned, and unlike the string filters it is a whole identity
        /// object with an Id and a Name.
        /// </summary>
        [DataMember]
        public DataCenterIdentity DataCenter { get; set; }


    }
}
