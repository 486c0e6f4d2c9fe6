namespace DalsaTix.Core.Activities
{
    /// <summary>
    /// Live activity rows written by job evaluation that are not activities of the process, read
    /// from a live activity type. The values are ones LiveActivityType does not use.
    /// </summary>
    public enum EvaluationActivityType
    {
        /// <summary>
        /// A branch row.
        /// </summary>
        Branch = 1073741891,

        /// <summary>
        /// A milestone row.
        /// </summary>
        Milestone = 1073741892,
    }
}
