/*
 * Carries a summary of queued work across a data contract: per-definition workloads, individual
 * and combined workload seconds and time periods, activity, pending and overdue counts, an SLA
 * activity overview, activity summaries and a pending alert count. As in WorkQueue, the
 * constructor and the deserialization hook share one Initialize step, so object-valued members
 * start non-null however the instance is created.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Represents the state of work queue jobs.
    /// That is, the amount of work in work queues.
    /// </summary>
    [DataContract]
    public class WorkQueueOverview
    {
        public WorkQueueOverview()
        {
            Initialize();
        }

        [DataMember]
        public WorkQueueDefinitionWorkloadCollection WorkQueueDefinitionWorkloads { get; set; }

        [DataMember]
        public int IndividualWorkloadTotalSeconds { get; set; }

        [DataMember]
        public TimePeriod IndividualWorkload { get; set; }

        [DataMember]
        public int IndividualActivityCount { get; set; }

        [DataMember]
        public int CombinedWorkloadTotalSeconds { get; set; }

        [DataMember]
        public TimePeriod CombinedWorkload { get; set; }

        [DataMember]
        public int CombinedActivityCount { get; set; }

        [DataMember]
        public SlaActivityOverview RagActivityOverview { get; set; }

        [DataMember]
        public JobActivitySummaryCollection Activities { get; set; }

        [DataMember]
        public int IndividualActivitiesPending { get; set; }

        [DataMember]
        public int CombinedActivitiesPending { get; set; }

        [DataMember]
        public int IndividualActivitiesOverdue { get; set; }

        [DataMember]
        public int CombinedActivitiesOverdue { get; set; }

        [DataMember]
        public int AlertsPending { get; set; }

        /// <summary>
        /// Only the five object-valued members are created here; every int counter is left at its
        /// default of 0.
        /// </summary>
        private void Initialize()
        {
            this.CombinedWorkload = new TimePeriod();
            this.IndividualWorkload = new TimePeriod();
            this.WorkQueueDefinitionWorkloads = new WorkQueueDefinitionWorkloadCollection();
            this.RagActivityOverview = new SlaActivityOverview();
            this.Activities = new JobActivitySummaryCollection();
        }

        /// <summary>
        /// Runs before members are read, since the serializer skips the constructor; members
        /// missing from the data keep these empty objects.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
