/*
 * Job progress carrying the same identity, status and pending activities as JobProgressOutput,
 * plus the job's document and folder ids and the document fields and variables returned.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobWithDocumentsProgressOutput
    {
        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Built with new, all three collections start empty, so callers can add to them without a
        /// null check. The identity and the ids start as null.
        /// </summary>
        [DataMember]
        public JobActivitySummaryCollection ManualPendingActivities { get; set; } = new JobActivitySummaryCollection();

        [DataMember]
        public JobStatus JobStatus { get; set; }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public Capture.DocumentFieldsCollection ReturnedDocumentFields { get; set; } = new Capture.DocumentFieldsCollection();

        [DataMember]
        public Variables.VariableValueCollection ReturnedVariables { get; set; } = new Variables.VariableValueCollection();
    }
}
