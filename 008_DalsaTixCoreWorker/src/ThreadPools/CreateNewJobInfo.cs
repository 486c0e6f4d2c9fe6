/*
 * Holds the inputs for creating a new job: the process and owner process identities,
 * initialization variables, who raised the job, an exception code with a server-exception flag,
 * and the WorkerTask. All of them are data-contract members with no logic.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Worker.ThreadPools
{
    [DataContract]
    public class CreateNewJobInfo
    {
        private WorkerTask workerTask;
        #region Constructors
        /// <summary>
        /// Only the two identities and the variable collection are created here. ExceptionCode and
        /// WorkerTask stay null, ServerException stays false and RaisedBy stays at its enum
        /// default.
        /// </summary>
        public CreateNewJobInfo()
        {
            ProcessId = new ProcessIdentity();
            OwnerProcessId = new ProcessIdentity();
            InitializationParameters = new VariableCollection();
        }
        #endregion Constructors

        #region Properties
        [DataMember]
        public string ExceptionCode { get; set; }

        [DataMember]
        public JobRaisedBy RaisedBy { get; set; }

        [DataMember]
        public ProcessIdentity ProcessId { get; set; }

        [DataMember]
        public ProcessIdentity OwnerProcessId { get; set; }

        [DataMember]
        public bool ServerException { get; set; }
        
        [DataMember]
        public VariableCollection InitializationParameters { get; set; }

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
