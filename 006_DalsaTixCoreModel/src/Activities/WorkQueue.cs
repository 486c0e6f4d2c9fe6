/*
 * Carries one work queue's contents across a data contract: its job activity summaries and job
 * identities, the first and last due dates, pending times and priorities, workload totals, display
 * columns and field summaries. The constructor and the deserialization hook both run the same
 * Initialize step. An instance built either way therefore starts with empty job collections and
 * the same default counts before any values are assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Activities
{
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a valid term for us")]
    [DataContract]
    public class WorkQueue
    {
        public WorkQueue()
        {
            Initialize();
        }

        [DataMember]
        public JobActivitySummaryCollection JobActivitySummaryCollection { get; set; }
        [DataMember]
        public JobIdentityCollection JobIdentityCollection { get; set; }
        [DataMember]
        public DateTime? FirstDueDate { get; set; }
        [DataMember]
        public DateTime FirstPendingTime { get; set; }
        [DataMember]
        public int FirstPriority { get; set; }
        [DataMember]
        public DateTime? LastDueDate { get; set; }
        [DataMember]
        public DateTime LastPendingTime { get; set; }
        [DataMember]
        public int LastPriority { get; set; }
        [DataMember]
        public int NumberOfActivitiesObtained { get; set; }
        [DataMember]
        public int WorkloadActivityCount { get; set; }
        [DataMember]
        public int WorkloadTotalSeconds { get; set; }
        [DataMember]
        public StringCollection Columns { get; set; }
        [DataMember]
        public WorkQueueDefinitionFieldSummaryCollection WorkQueueFields { get; set; }
        [DataMember]
        public int TotalActivityCount { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Ok")]
        [DataMember]
        public bool UseActivitySLABarImage { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Ok")]
        [DataMember]
        public bool UseJobSLABarImage { get; set; }

        [DataMember]
        public int QueryResultValue { get; set; }

        // Methods -----------------------------------------------------------------------------------

        private void Initialize()
        {
            this.JobActivitySummaryCollection = new JobActivitySummaryCollection();
            this.JobIdentityCollection = new JobIdentityCollection();
            // TotalActivityCount starts at -1 and QueryResultValue at 0; during deserialization
            // these defaults remain only when the incoming data omits those members. Columns and
            // WorkQueueFields are not created here and stay null until assigned.
            this.TotalActivityCount = -1;
            this.QueryResultValue = 0;
        }

        /// <summary>
        /// The data contract serializer does not call the constructor, so this hook runs Initialize
        /// before members are read; without it, collections absent from the data would be null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
