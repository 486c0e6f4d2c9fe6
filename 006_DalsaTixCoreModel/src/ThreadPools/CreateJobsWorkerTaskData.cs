/*
 * Holds the ProcessInitialization parameters and ProcessIdentity for a worker task. The
 * constructor and the OnDeserializing hook both set the two references to new objects, so neither
 * is null for a new instance or for a data-contract payload that omits it.
 */
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    [DataContract]
    public class CreateJobsWorkerTaskData
    {
        private ProcessInitialization initializationParameters;
        private ProcessIdentity processId;
        public CreateJobsWorkerTaskData()
        {
            Initialize();
        }

        [DataMember]
        public ProcessInitialization InitializationParameters
        {
            get { return initializationParameters; }
            set { initializationParameters = value; }
        }

        [DataMember]
        public ProcessIdentity ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }

        private void Initialize()
        {
            this.initializationParameters = new ProcessInitialization();
            this.processId = new ProcessIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
