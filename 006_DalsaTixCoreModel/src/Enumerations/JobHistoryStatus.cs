/*
 * Names the kinds of entry a job's history can record, from activity outcomes to job-level changes
 * such as completion, termination, restarts and sub-job creation. Most numbers come from position,
 * so inserting or reordering a member shifts every later unnumbered value. Several later names are
 * aliases that share an earlier member's number.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines status of JobHistoryMessage
    /// </summary>
    [DataContract]
    public enum JobHistoryStatus
    {
        /// <summary>
        /// Bypassed is 0 and the default. Each unnumbered member is one more than the one before,
        /// which makes NewBusinessRule 15.
        /// </summary>
        [EnumMember]
        Bypassed,
        [EnumMember]
        Performed,
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Cancelled", Justification = "This is Required")]
        [EnumMember]
        Cancelled,
        [EnumMember]
        JobComplete,
        [EnumMember]
        JobTerminated,
        [EnumMember]
        ActivityReadyForEvaluation,
        [EnumMember]
        RestartAt,
        [EnumMember]
        RestartAfter,
        [EnumMember]
        AdvancedWorkflowRulesSatisfied,
        [EnumMember]
        NewSubJob,
        [EnumMember]
        JobStateChanged,
        [EnumMember]
        Saved,
        [EnumMember]
        Suspended,
        [EnumMember]
        PartiallyCompleted,
        [EnumMember]
        PartialCompletionFailed,
        [EnumMember]
        NewBusinessRule,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AutomaticExceptionHandled = 17,
        [EnumMember]
        DoJobProcedure = 19,
        /// <summary>
        /// Follows DoJobProcedure = 19, so it is 20. In the same way, Paused after
        /// ManualExceptionHandled = 22 is 23.
        /// </summary>
        [EnumMember]
        ExistingWorkItem,
        [EnumMember]
        ManualExceptionHandled = 22,
        [EnumMember]
        Paused,
        [EnumMember]
        TransitionToUser = 27,
        /// <summary>
        /// ActivityNormalCompletion is 1 and Completed below is 3, the same numbers as Performed
        /// and JobComplete.
        /// </summary>
        [EnumMember]
        ActivityNormalCompletion = Performed,
        [EnumMember]
        BusinessRuleFailedLogging = 29,
        [EnumMember]
        Completed = JobComplete,
        [EnumMember]
        Created = 31,
        [EnumMember]
        Deleted,
        [EnumMember]
        Finished,
        [EnumMember]
        NonTerminatingEndNode,
        [EnumMember]
        StartedJobNegativeStart,
        [EnumMember]
        StartedJobPositiveStart,
        [EnumMember]
        SynchEmbedProcExecFinish,
        [EnumMember]
        SystemCompleted,
        [EnumMember]
        ActivityPartiallyCompleted,
        /// <summary>
        /// Equals PartialCompletionFailed, 14. ActivityPartiallyCompleted just above is 39, so the
        /// two partial-completion names are different values.
        /// </summary>
        [EnumMember]
        ActivityPartiallyCompleteError = PartialCompletionFailed,
    }
}
