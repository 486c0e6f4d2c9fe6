/*
 * Holds a job's state as a string, together with the job and process identities and a WorkerTask,
 * all as data-contract members.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    [DataContract]
    public class ProcessStateActionsInfo
    {
        #region Constructors

        /// <summary>
        /// Only the two identities are created; JobState and WorkerTask start null.
        /// </summary>
        public ProcessStateActionsInfo()
        {
            ProcessId = new ProcessIdentity();
            JobId = new JobIdentity();
        }
        #endregion Constructors

        #region Properties

        [DataMember]
        public string JobState
        {
            get;
            set;
        }

        [DataMember]
        public JobIdentity JobId
        {
            get;
            set;
        }

        [DataMember]
        public ProcessIdentity ProcessId
        {
            get;
            set;
        }


        [DataMember]
        public WorkerTask WorkerTask { get; set; }

        #endregion
    }
}
