/*
 * Carries job status-check data in one data contract. The six-argument constructor fills the job
 * id, type, status, primary process and the termination and get-type flags. The case-completion
 * flags, CaseCompletion and JobCompletionProcess are set only through their properties.
 */
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
	
	[DataContract]
    public class PerformStatusChecking
    {
        public PerformStatusChecking()
        {

        }

        /// <summary>
        /// caseOrTerminated goes to CaseOrAssociatedJobBeingTerminated and type to JobType.
        /// CaseShouldBeCompleted, TerminateAssocJobs and CreateCloseCaseEvent stay false, and
        /// CaseCompletion and JobCompletionProcess keep their default values.
        /// </summary>
        public PerformStatusChecking(string jobId, bool caseOrTerminated, JobType type, bool getJobType, ProcessIdentity primaryProcessIdentity, JobStatus jobStatus)
        {
            this.JobId = jobId;
            this.CaseOrAssociatedJobBeingTerminated = caseOrTerminated;
            this.JobType = type;
            this.GetJobType = getJobType;
            this.PrimaryProcessIdentity = primaryProcessIdentity;
            this.JobStatus = jobStatus;
        }

        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public JobType JobType { get; set; }

        [DataMember]
        public bool CaseOrAssociatedJobBeingTerminated { get; set; }

        [DataMember]
        public JobStatus JobStatus { get; set; }

        [DataMember]
        public bool CaseShouldBeCompleted { get; set; }

        [DataMember]
        public bool TerminateAssocJobs { get; set; }

        [DataMember]
        public bool CreateCloseCaseEvent { get; set; }

        [DataMember]
        public CaseCompletion CaseCompletion { get; set; }

        [DataMember]
        public ProcessIdentity PrimaryProcessIdentity { get; set; }

        [DataMember]
        public bool GetJobType { get; set; }

        [DataMember]
        public ProcessIdentity JobCompletionProcess { get; set; }

    }
}
