/*
 * Pairs a JobEvaluationInput with the WorkerTask that carries it, as two data-contract members.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    [DataContract]
    public class EvaluateJobsWorkerTaskInfo
    {
        #region Fields

        private WorkerTask workerTask;
        private JobEvaluationInput evaluationTaskData;

        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless form starts with an empty JobEvaluationInput and a null task.
        /// </summary>
        public EvaluateJobsWorkerTaskInfo()
        {
            evaluationTaskData= new JobEvaluationInput();
        }

        /// <summary>
        /// Stores both arguments as given without checks, so a null taskData leaves
        /// EvaluationTaskData null.
        /// </summary>
        public EvaluateJobsWorkerTaskInfo(JobEvaluationInput taskData, WorkerTask task)
        {
            evaluationTaskData = taskData;
            WorkerTask = task;
        }

        #endregion

        #region Properties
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

        [DataMember]
        public JobEvaluationInput EvaluationTaskData
        {
            get
            {
                return evaluationTaskData;
            }
            set
            {
                evaluationTaskData = value;
            }
        }


     
        #endregion
    }
}
