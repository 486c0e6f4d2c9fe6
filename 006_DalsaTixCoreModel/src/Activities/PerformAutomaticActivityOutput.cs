using System.Runtime.Serialization;
using DalsaTix.Core.Model.JobEvaluation;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>   
    /// The job evaluation output parameters that are needed to be reflected back to the caller.
    /// </summary>
    [DataContract]
    public class PerformAutomaticActivityOutput
    {
        /// <summary>
        /// The job evaluation data containing the resultant status of the job.
        /// </summary>
        [DataMember]
        public ActivityEvaluationData ActivityEvaluationData { get; set; }

        /// <summary>
        /// Identifies the records for which evaluation is performed.
        /// </summary>
        [DataMember]
        public JobActivityIdentity JobActivityIdentity { get; set; }

        /// <summary>
        /// Set to <b>true</b> if the activity failed in execution (evaluation); otherwise <b>false</b>
        /// </summary>
        [DataMember]
        public bool ExecutionFailed { get; set; }
    }
}
