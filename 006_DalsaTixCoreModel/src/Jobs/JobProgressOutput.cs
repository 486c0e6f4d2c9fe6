/*
 * The serializable progress of one job: its identity, its status and the manual activities still
 * pending on it.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobProgressOutput
    {
        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public JobActivitySummaryCollection ManualPendingActivities { get; set; }

        [DataMember]
        public JobStatus JobStatus { get; set; }
    }
}
