/*
 * Each constant is the exact placeholder text, leading @ included, so one value serves both the
 * SQL text and the code that binds it.
 */
namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Names of the parameters that the job status and debug mode statements of the job
    /// repository bind, as the statements write them.
    /// </summary>
    internal static class Params
    {
        /// <summary>
        /// Since these are const, the strings are copied into every use when compiling, so renaming
        /// one means checking each statement that spells it out.
        /// </summary>
        public const string PARAM_JOBID = "@JobId";
        public const string PARAM_JOBSTATUS = "@JobStatus";
        public const string PARAM_OLD_JOBSTATUS = "@OldJobStatus";
        public const string PARAM_FINISH_TIME = "@FinishTime";
        public const string PARAM_JOB_STATUS_TO_CHECK = "@JobStatusToCheck";
        public const string PARAM_NEWJOBDEBUGMODE = "@NewJobDebugMode";
        public const string PARAM_OLDJOBDEBUGMODE = "@OldJobDebugMode";
        public const string PARAM_JOBCOMPLETED = "@JobCompleted";
        public const string PARAM_JOBTERMINATED = "@JobTerminated";
        public const string PARAM_ARCHIVING = "@Archiving";
        public const string PARAM_DEARCHIVING = "@DeArchiving";
        public const string PARAM_JOBTERMINATING = "@JobTerminating";
        public const string PARAM_AAWAITING_CASE_COMPLETION = "@AwaitingCaseCompletion";
        public const string PARAM_AAWAITING_COMPLETION = "@AwaitingCompletion";
        /// <summary>
        /// The value keeps its underscore and lowercase suffix, and the statement must spell it
        /// exactly that way to bind.
        /// </summary>
        public const string PARAM_AAWAITING_COMPLETION_TERMINATED = "@AwaitingCompletion_terminated";
        public const string PARAM_AAWAITING_CASE_COMPLETION_TERMINATED = "@AwaitingCaseCompletion_terminated";
    }
}
