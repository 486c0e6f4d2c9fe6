/*
 * Holds a request to terminate a job: the job, resource and server identities, the job type, the
 * case closure option, the job's previous status and the WorkerTask, all as auto-properties.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Provides a job entry to the job worker thread pool manager
    /// </summary>
    [DataContract]
    public class TerminateJobInfo
    {
        #region Constructors

        /// <summary>
        /// The defaults describe a plain job: NormalJob as the type, Leave as the case closure
        /// option and Available as the previous status. All three identities are created empty, and
        /// only WorkerTask is left null.
        /// </summary>
        public TerminateJobInfo()
        {
            JobIdentity = new JobIdentity();
            ResourceIdentity = new ResourceIdentity();
            ServerIdentity = new ServerIdentity();
            JobType = JobType.NormalJob;
            CaseClosureOption = CaseCompleteActionType.Leave;
            PreviousJobStatus = JobStatus.Available;
        }

        #endregion
        #region Properties

        [DataMember]
        public WorkerTask WorkerTask { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public ServerIdentity ServerIdentity { get; set; }

        [DataMember]
        public JobType JobType { get; set; }

        [DataMember]
        public CaseCompleteActionType CaseClosureOption { get; set; }

        [DataMember]
        public JobStatus PreviousJobStatus { get; set; }
        #endregion
    }
}
