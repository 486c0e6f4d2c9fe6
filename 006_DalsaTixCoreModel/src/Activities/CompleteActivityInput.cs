/*
 * Serializable input for completing a job activity. The constructor fills six members: the job,
 * the activity identity, the live summary, the output, the actual variables and the data format.
 * PreviousJobStatus, SkinId, Evaluate and BusinessRuleLoggingData keep their default values until
 * the caller assigns them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class CompleteActivityInput
    {
        public CompleteActivityInput(Job job, JobActivityIdentity jobActivityIdentity,
            LiveActivitySummary liveActivitySummary, JobActivityOutput jobActivityOutput,
            VariableCollection actualVariables, DataFormat dataFormat)
        {
            Job = job;
            JobActivityIdentity = jobActivityIdentity;
            LiveActivitySummary = liveActivitySummary;
            JobActivityOutput = jobActivityOutput;
            ActualVariables = actualVariables;
            DataFormat = dataFormat;
        }

        [DataMember] public Job Job { get; set; }

        [DataMember] public JobActivityIdentity JobActivityIdentity { get; set; }

        [DataMember] public LiveActivitySummary LiveActivitySummary { get; set; }

        [DataMember] public JobActivityOutput JobActivityOutput { get; set; }

        [DataMember] public VariableCollection ActualVariables { get; set; }

        [DataMember] public DataFormat DataFormat { get; set; }

        /// <summary>
        /// The constructor does not set this, so it holds the enum's default value unless it is
        /// assigned separately.
        /// </summary>
        [DataMember] public JobStatus PreviousJobStatus { get; set; }

        [DataMember] public string SkinId { get; set; }

        [DataMember] public bool Evaluate { get; set; }

        [DataMember] public BusinessRuleLoggingData BusinessRuleLoggingData { get; set; }
    }
}
