/*
 * Records a job's position in a process: process id, version and name, node, embedded process
 * count, resource, whether the job is new, the time it was performed and a workflow-rules value.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobPositionDetails
    {
        [DataMember]
        public String ProcessId { get; set; }

        [DataMember]
        public Double ProcessVersion { get; set; }

        [DataMember]
        public Int16 NodeId { get; set; }

        [DataMember]
        public Int16 EmbeddedProcessCount { get; set; }

        [DataMember]
        public String ResourceId { get; set; }

        [DataMember]
        public Boolean NewJob { get; set; }

        [DataMember]
        public DateTime PerformedTime { get; set; }

        [DataMember]
        public Int16 UseAdvWorkflowRules { get; set; }

        [DataMember]
        public String ProcessName { get; set; }
    }
}
