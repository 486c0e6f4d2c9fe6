/*
 * Lets callers write an error code under its published status number. Each constant equals its
 * ErrorCode member, so the number in the name exists only in source; a reported code shows the
 * member name that follows the underscore.
 */
namespace DalsaTix.Common.ErrorHandling
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Error codes under their published status numbers (AglE: error, AglW: warning).
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Status numbers")]
    public static class StatusCodes
    {
        public const ErrorCode AglE00475_ProcessTestAssertVariableFailed = ErrorCode.ProcessTestAssertVariableFailed;

        public const ErrorCode AglE00544_ProcessTestExecuteTestStepNotFound = ErrorCode.ProcessTestExecuteTestStepNotFound;

        public const ErrorCode AglE00716_ProcessTestAssertActivityLiveActivityAtStepDidNotMatchWithExpected = ErrorCode.ProcessTestAssertActivityLiveActivityAtStepDidNotMatchWithExpected;

        public const ErrorCode AglE00717_ProcessTestAssertAnalyticEventFailed = ErrorCode.ProcessTestAssertAnalyticEventFailed;

        public const ErrorCode AglE00751_ProcessTestJobStateAssertFailed = ErrorCode.ProcessTestJobStateAssertFailed;

        /// <summary>
        /// This is the only AglW constant here, and nothing in its type sets it apart from the AglE
        /// ones.
        /// </summary>
        public const ErrorCode AglW00251_ProcessTestAssertVariableValueDoesNotMatch = ErrorCode.ProcessTestAssertVariableValueDoesNotMatch;
    }
}
