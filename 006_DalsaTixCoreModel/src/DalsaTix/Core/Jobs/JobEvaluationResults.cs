/*
 * Carries the outcome of evaluating a job as a data contract: pending and removed or updated
 * activity lists, new and changed job variables, the resulting job status, and flags for overruns
 * and breakpoints. The case-closing flags and event map ids are not stored here; they read and
 * write through EvaluationData. Initialize runs both in the constructor and before
 * deserialization, so the collections and EvaluationData exist even when the serializer skips the
 * constructor. Any access to a delegating property therefore needs a non-null EvaluationData.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;


using DalsaTix.Common.Logging;
namespace DalsaTix.Core.Jobs
{
    /// <summary>
    /// This class represents the results of job evaluation
    /// </summary>
    [DataContract]
    public class JobEvaluationResults
    {
        private LiveActivityCollection liveActivitiesToBecomePending = new LiveActivityCollection();
        private JobActivitySummaryCollection jobActivitiesToRemove = new JobActivitySummaryCollection();
        private JobActivitySummaryCollection jobActivitiesToUpdate = new JobActivitySummaryCollection();
        private JobStatus jobStatus = JobStatus.Active;
        private bool synchronousJob;

        public JobEvaluationResults()
        {
            Initialize();
        }

        [DataMember]
        public LiveActivityCollection LiveActivitiesToBecomePending
        {
            get
            {
                return liveActivitiesToBecomePending;
            }
            set
            {
                liveActivitiesToBecomePending = value;
            }
        }

        [DataMember]
        public JobActivitySummaryCollection JobActivitiesToRemove
        {
            get
            {
                return jobActivitiesToRemove;
            }
            set
            {
                jobActivitiesToRemove = value;
            }
        }

        [DataMember]
        public JobActivitySummaryCollection JobActivitiesToUpdate
        {
            get
            {
                return jobActivitiesToUpdate;
            }
            set
            {
                jobActivitiesToUpdate = value;
            }
        }

        [DataMember]
        public JobStatus JobStatus
        {
            get
            {
                return jobStatus;
            }
            set
            {
                jobStatus = value;
            }
        }

        [DataMember]
        public JobVariableCollection NewJobVariables { get; set; }

        [DataMember]
        public JobVariableCollection UpdatedJobVariables { get; set; }

        [DataMember]
        public bool SynchronousJob
        {
            get
            {
                return synchronousJob;
            }
            set
            {
                synchronousJob = value;
            }
        }

        /// <summary>
        /// Reads and writes EvaluationData directly, so this throws a NullReferenceException if
        /// EvaluationData has been set to null. TerminateAssocJobs, CreateCloseCaseEvent and both
        /// map id properties follow the same rule.
        /// </summary>
        [DataMember]
        public bool CaseShouldBeCompletedNow
        {
            get
            {
                return EvaluationData.CaseShouldBeCompleted;
            }
            set
            {
                EvaluationData.CaseShouldBeCompleted = value;
            }
        }

        [DataMember]
        public bool TerminateAssocJobs
        {
            get
            {
                return EvaluationData.TerminateAssocJobs;
            }
            set
            {
                EvaluationData.TerminateAssocJobs = value;
            }
        }
        [DataMember]
        public bool CreateCloseCaseEvent
        {
            get
            {
                return EvaluationData.CreateCloseCaseEvent;
            }
            set
            {
                EvaluationData.CreateCloseCaseEvent = value;
            }
        }
        [DataMember]
        public string CaseCloseEventMapId
        {
            get
            {
                return EvaluationData.CreateCloseCaseEventMapId;
            }
            set
            {
                EvaluationData.CreateCloseCaseEventMapId = value;
            }
        }
        [DataMember]
        public string JobCloseEventMapId
        {
            get
            {
                return EvaluationData.CreateJobCompletionMapId;
            }
            set
            {
                EvaluationData.CreateJobCompletionMapId = value;
            }
        }
        
        /// <summary>
        /// Backing store for the five delegating properties. When this member is itself
        /// deserialized, it replaces the object, and any values those setters had already written
        /// are lost unless the serialized object carries them too.
        /// </summary>
        [DataMember]
        public JobEvaluationOutcome EvaluationData { get; set; }

        /// <summary>
        /// Initialize does not create this collection, so it stays null unless a caller or the
        /// serialized data supplies one.
        /// </summary>
        [DataMember]
        public LiveActivityCollection PendingActivities { get; set; }

        [DataMember]
        public bool CostOverrun { get; set; }
        [DataMember]
        public bool DurationOverrun { get; set; }

        [DataMember]
        public bool IsBreakpointExecuted { get; set; }

        /// <summary>
        /// Data contract deserialization does not run constructors or field initializers. Without
        /// this hook, collections missing from the incoming data would be null, and the delegating
        /// properties would fail as soon as they are set.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Resets every collection and EvaluationData to fresh empty instances, sets the status
        /// back to Active and clears the synchronous flag. The overrun and breakpoint flags and
        /// PendingActivities are left as they are.
        /// </summary>
        private void Initialize()
        {
            EvaluationData = new JobEvaluationOutcome();
            liveActivitiesToBecomePending = new LiveActivityCollection();
            jobActivitiesToRemove = new JobActivitySummaryCollection();
            jobActivitiesToUpdate = new JobActivitySummaryCollection();
            UpdatedJobVariables = new JobVariableCollection();
            NewJobVariables = new JobVariableCollection();
            jobStatus = JobStatus.Active;
            synchronousJob = false;
        }
    }
}
