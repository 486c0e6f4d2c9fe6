/*
 * Data contract of termination outcome fields: an error string, archive and case-terminated flags,
 * whether termination may proceed, the previous job status, and whether the job was already
 * terminated.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
	
	[DataContract]
    public class TerminateJobOutput
    {
        public TerminateJobOutput()
        { }

        /// <summary>
        /// Neither overload sets CanTerminateJob, PreviousJobStatus or
        /// IsCurrentJobAlreadyTerminated, so these keep their defaults unless assigned. This
        /// two-argument form also leaves IsCaseTerminated false.
        /// </summary>
        public TerminateJobOutput(string error, bool archiveJob)
        {
            ErrorString = error;
            ArchiveFinishedJob = archiveJob;
        }
        public TerminateJobOutput(string error, bool archiveJob, bool isCaseJobTerminated)
        {
            ErrorString = error;
            ArchiveFinishedJob = archiveJob;
            IsCaseTerminated = isCaseJobTerminated;
        }

        [DataMember]
        public string ErrorString { get; set; }

        [DataMember]
        public bool ArchiveFinishedJob { get; set; }

        [DataMember]
        public bool IsCaseTerminated { get; set; }

        [DataMember]
        public bool CanTerminateJob { get; set; }

        [DataMember]
        public JobStatus PreviousJobStatus { get; set; }

        [DataMember]
        public bool IsCurrentJobAlreadyTerminated { get; set; }

    }
}
