/*
 * Holds a request to create a job from a process: a ProcessIdentity, ProcessInitialization
 * parameters and the WorkerTask, all as data-contract members with no logic.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    [DataContract]
    public class CreateJobInfo
    {
        #region Fields
        private WorkerTask workerTask;
        #endregion Fields
        #region Constructors

        /// <summary>
        /// Fills ProcessId and InitializationParameters with empty objects, so both are non-null
        /// after construction; WorkerTask is left null.
        /// </summary>
        public CreateJobInfo()
        {
            ProcessId = new ProcessIdentity();
            InitializationParameters = new ProcessInitialization();
        }
        #endregion Constructors

        #region Properties

        [DataMember]
        public ProcessIdentity ProcessId { get; set; }


        [DataMember]
        public ProcessInitialization InitializationParameters { get; set; }

        [DataMember]
        public WorkerTask WorkerTask
        {
            get
            {
                return workerTask;
            }
            set
            {
                workerTask = value;
            }
        } 

        #endregion
    }
}
