using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class CoreWorkerTaskType
    {
        WorkerTaskType taskType;

        /// <summary>
        /// The task type of the asynchronous cloud OCR requests, whose DATA_XML holds an OCRDocumentResult.
        /// </summary>
        public const WorkerTaskType OCRAsyncProcess = WorkerTaskType.OcrInput;

        public CoreWorkerTaskType()
        {
            Initialize();
        }

        /// <summary>
        /// TaskType holds the zero value of WorkerTaskType until assigned or read from the payload.
        /// </summary>
        [DataMember]
        public WorkerTaskType TaskType 
        {
            get { return taskType; }
            set { taskType = value;  }
        }

        private void Initialize()
        {
        }

        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
