using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// This class defines a job process, which contains information of a running embedded processes of a job.
    /// </summary>
    [DataContract]
    public class JobProcess
    {
        /// <summary>
        /// Running state of one embedded process of a job. The backing fields start at type
        /// defaults: null identity and the zero value of each enumeration.
        /// </summary>
        private ProcessIdentity processIdentity;
        private JobStatus jobStatus;
        private ProcessType processType;
        private bool hasDocumentContainer;

        /// <summary>
        /// Unique identity of the job process.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get { return processIdentity; }
            set { processIdentity = value; }
        }

        /// <summary>
        /// Current job status of the job process.
        /// </summary>
        [DataMember]
        public JobStatus JobStatus
        {
            // Holds the status of this process, separate from the status of the parent job.
            get { return jobStatus; }
            set { jobStatus = value; }
        }

        /// <summary>
        /// Type of the process, like EmbeddedProcess, DocumentWaitProcess, etc
        /// </summary>
        [DataMember]
        public ProcessType ProcessType
        {
            get { return processType; }
            set { processType = value; }
        }

        /// <summary>
        /// Indicates whether the activity for this job/process has a document.
        /// </summary>
        [DataMember]
        public bool HasDocumentContainer
        {
            // Defaults to false when the member is absent from a payload.
            get { return hasDocumentContainer; }
            set { hasDocumentContainer = value; }
        }
    }
}
