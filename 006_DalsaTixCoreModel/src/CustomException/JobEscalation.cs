/*
 * Records an escalation raised on a job activity as a data contract. It carries the activity
 * identity, a short escalation id, the process used as the exception map, a monitoring due date
 * and alert task data text. Both identity references start as empty objects, from the constructor
 * or before deserialization.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CustomException
{
    [DataContract]
    public class JobEscalation
    {
        public JobEscalation()
        {
            Initialize();
        }

        [DataMember]
        public JobActivityIdentity JobActivityIdentity { get; set; }

        [DataMember]
        public short LiveNodeEscalationId { get; set; }

        [DataMember]
        public ProcessIdentity ExceptionMap { get; set; }

        /// <summary>
        /// Gets / sets the monitoring due date
        /// </summary>
        [DataMember]
        public DateTime MonitoringDueDate { get; set; }

        /// <summary>
        /// Gets / sets the alert task data
        /// </summary>
        [DataMember]
        public string AlertTaskData { get; set; }

        /// <summary>
        /// The date and strings are left at their defaults; only the two identity references are
        /// guaranteed non-null here.
        /// </summary>
        private void Initialize()
        {
            ExceptionMap = new ProcessIdentity();
            JobActivityIdentity = new JobActivityIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
