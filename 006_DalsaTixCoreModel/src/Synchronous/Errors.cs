namespace DalsaTix.Core.Model.Synchronous
{
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Errors raised while a synchronous job's JSON expression updates a variable, as the error
    /// codes they are reported with.
    /// </summary>
    public static class Errors
    {
        /// <summary>
        /// The JSON is blank or not valid, so the expression path cannot be applied.
        /// </summary>
        public const ErrorCode JCEInvalidJsonPath = ErrorCode.IncorrectJsonExpressionPath;

        /// <summary>
        /// The expression path selects nothing in the JSON.
        /// </summary>
        public const ErrorCode JCEInputPathResultsInNullValue = ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionNoResults;
    }
}
