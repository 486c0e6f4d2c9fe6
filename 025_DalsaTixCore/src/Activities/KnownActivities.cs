namespace DalsaTix.Core.Activities
{
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Design-time node types that get extra input parameters when executed.
    /// </summary>
    public enum KnownActivities : short
    {
        /// <summary>
        /// The business-rule node, whose rule runs as a new synchronous job: it gets the rule logging data and timeout inputs
        /// that DotNetController binds for BusinessRuleService.EvaluateBusinessRule.
        /// </summary>
        CNJ = (short)NodeType.BusinessRuleActivity,

        /// <summary>
        /// The linked server transfer activity.
        /// </summary>
        TransferActivity = (short)NodeType.Transfer,

        /// <summary>
        /// The print activity; no NodeType member stands for it, so the value is one NodeType leaves unused (42 to 98).
        /// </summary>
        PrintActivity = 97,

        /// <summary>
        /// The asynchronous child process result activity; a value NodeType does not use.
        /// </summary>
        AsyncChildProcessResult = 98,
    }
}
