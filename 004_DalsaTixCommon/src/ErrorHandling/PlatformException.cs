namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Platform errors grouped by kind.
    /// </summary>
    public class PlatformException : ApplicationException
    {
        /// <summary>
        /// The error codes that the retry strategies treat as transient.
        /// </summary>
        public static class ErrorCodeTypes
        {
            public const ErrorCode GenerativeAITransientFailure = ErrorCode.GenerativeAITransientFailure;
            public const ErrorCode GenerativeAIConnectionFailure = ErrorCode.GenerativeAIConnectionFailure;
            public const ErrorCode HttpRequestException = ErrorCode.HttpRequestException;
            public const ErrorCode HttpConnectionFailure = ErrorCode.HttpConnectionFailure;
            public const ErrorCode FAILED_TO_EXECUTE_WORKFLOW = ErrorCode.FAILED_TO_EXECUTE_WORKFLOW;
            public const ErrorCode FAILED_TO_GENERATE_COMPLETION = ErrorCode.FAILED_TO_GENERATE_COMPLETION;
        }
    }
}
