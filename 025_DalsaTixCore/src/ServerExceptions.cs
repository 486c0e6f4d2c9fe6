namespace DalsaTix.Core
{
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// The error codes that the server reports when it runs an assembly in the executor process.
    /// </summary>
    public static class ServerExceptions
    {
        /// <summary>The wait interval for the executor is zero or negative.</summary>
        public const ErrorCode AssemblyInvocationRequestTimeout = ErrorCode.InvalidScriptExecutorWaitIntervalInSeconds;

        /// <summary>No executor process slot became free in time.</summary>
        public const ErrorCode ScriptSecurityExecutorFailedToStart = ErrorCode.ExecutorProcessWaitTimeExpired;

        /// <summary>Waiting on the executor's event failed.</summary>
        public const ErrorCode ErrorWaitHandleWaitOneCallException = ErrorCode.ExecutorProcessCriticalEventError;

        /// <summary>The .NET Core executor process exited at once.</summary>
        public const ErrorCode SafeAssemblyExecutorFailed = ErrorCode.ExecutorProcessGenericFailure;
    }
}
