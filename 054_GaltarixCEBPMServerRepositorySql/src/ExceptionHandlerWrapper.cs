/*
 * Builds user and system exceptions through ExceptionHandler, writes one error-level log entry for
 * each, and returns the exception so callers can write throw on the result. No method here throws
 * by itself; each only creates, logs and returns. The overloads differ in what they add to the
 * log: a trace comment, an inner exception's message and stack trace, or the caller's member, file
 * and line. If the returned exception has not been thrown yet, .NET reports its StackTrace as
 * null, so that part of the entry can be blank.
 */
using System;
using DalsaTix.Common.ErrorHandling;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    internal class ExceptionHandlerWrapper
    {
        #region Fields

        /// <summary>
        /// One static logger is shared by every method in the class, and every entry it writes here
        /// is at error level.
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();

        #endregion

        #region Methods

        /// <summary>
        /// innerException defaults to null. In that case the InnerException part of the log entry
        /// is an empty string, so the message is never read from a null reference.
        /// </summary>
        public static UserException CreateUserException(ErrorCode errorCode, Exception innerException = null)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, innerException);
            // {0} is the newline, so with an inner exception the text reads: newline,
            // "InnerException: " plus the message, newline, then the stack trace.
            string innerExceptionInfo = null == innerException ? string.Empty : string.Format("{0}InnerException: {1}{0}{2}", Environment.NewLine, innerException.Message, innerException.StackTrace);
            // The newline is passed once as argument {0} and reused between the sections, which is
            // why the message, stack trace and inner details start at {1}.
            Log.LogError("Throw user exception. Message: {1}{0}StackTrace: {2}{0}InnerException: {3}", Environment.NewLine, exception.Message, exception.StackTrace, innerExceptionInfo);
            return exception;
        }
        /// <summary>
        /// Same logging as the overload above, but messageParameters is passed on to
        /// ExceptionHandler unchanged.
        /// </summary>
        public static UserException CreateUserException(ErrorCode errorCode, Exception innerException, string messageParameters)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, innerException, messageParameters);
            string innerExceptionInfo = null == innerException ? string.Empty : string.Format("{0}InnerException: {1}{0}{2}", Environment.NewLine, innerException.Message, innerException.StackTrace);
            Log.LogError("Throw user exception. Message: {1}{0}StackTrace: {2}{0}InnerException: {3}", Environment.NewLine, exception.Message, exception.StackTrace, innerExceptionInfo);
            return exception;
        }

        /// <summary>
        /// There is no inner exception here. traceMessage goes only into the log entry, not into
        /// the exception.
        /// </summary>
        public static UserException CreateParameterizedUserExceptionWithTraceComment(ErrorCode errorCode, string messageParameter, string traceMessage)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, null, messageParameter);
            Log.LogError("Throw user exception. Trace comment: {1}{0}Message: {2}{0}StackTrace: {3}", Environment.NewLine, traceMessage, exception.Message, exception.StackTrace);
            return exception;
        }

        /// <summary>
        /// Returns the base type Exception although it builds a UserException. The inner exception
        /// is attached, but unlike CreateUserException its message and stack trace are not logged.
        /// </summary>
        public static Exception CreateParameterizedUserExceptionWithInner(ErrorCode errorCode, string messageParameter, Exception innerException)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, innerException, messageParameter);
            Log.LogError("Throw user exception. Message: {1}{0}StackTrace: {2}", Environment.NewLine, exception.Message, exception.StackTrace);
            return exception;
        }

        /// <summary>
        /// traceMessage appears only in the log, while the exception is built from errorCode alone.
        /// </summary>
        public static UserException CreateUserExceptionWithTraceComment(ErrorCode errorCode, string traceMessage)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, null);
            Log.LogError("Throw user exception. Trace comment: {1}{0}Exception message: {2}{0}StackTrace: {3}", Environment.NewLine, traceMessage, exception.Message, exception.StackTrace);
            return exception;
        }

        public static UserException CreateUserExceptionWithTraceComment(ErrorCode errorCode, string traceMessage, string messageParameter)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, null, messageParameter);
            Log.LogError("Throw user exception. Trace comment: {1}{0}Exception message: {2}{0}StackTrace: {3}", Environment.NewLine, traceMessage, exception.Message, exception.StackTrace);
            return exception;
        }

        public static UserException CreateUserExceptionWithTraceComment(ErrorCode errorCode, string traceMessage, Exception innerException)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, innerException);
            Log.LogError("Throw user exception. Trace comment: {1}{0}Exception message: {2}{0}StackTrace: {3}", Environment.NewLine, traceMessage, exception.Message, exception.StackTrace);
            return exception;
        }

        public static UserException CreateUserExceptionWithTraceComment(ErrorCode errorCode, string traceMessage, Exception innerException, string messageParameter)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, innerException, messageParameter);
            Log.LogError("Throw user exception. Trace comment: {1}{0}Exception message: {2}{0}StackTrace: {3}", Environment.NewLine, traceMessage, exception.Message, exception.StackTrace);
            return exception;
        }

        /// <summary>
        /// format and args are not used to build the exception; they are logged as a second,
        /// separate error entry after the first. C# prefers overloads without params, so a call
        /// with only one string, or with one extra string or Exception argument, binds to one of
        /// the overloads above instead.
        /// </summary>
        public static Exception CreateUserExceptionWithTraceComment(ErrorCode errorCode, string format, params object[] args)
        {
            UserException exception = ExceptionHandler.CreateUserException(errorCode, null);
            Log.LogError("Throw user exception. Exception message: {1}{0}StackTrace: {2}", Environment.NewLine, exception.Message, exception.StackTrace);
            Log.LogError(format, args);
            return exception;
        }

        /// <summary>
        /// C# fills the three Caller* parameters at each call site, so callers leave them unset and
        /// the entry ends with "From: member in file:line". SystemException is fully qualified to
        /// tell it apart from System.SystemException, which the using System directive brings in.
        /// </summary>
        public static DalsaTix.Common.ErrorHandling.SystemException CreateSystemException(ErrorCode errorCode, Exception innerException, 
            [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "", 
            [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "", 
            [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            DalsaTix.Common.ErrorHandling.SystemException exception = ExceptionHandler.CreateSystemException(errorCode, innerException);
            var innerExceptionInfo = null == innerException ? string.Empty : string.Format("{0}InnerException: {1}{0}{2}", Environment.NewLine, innerException.Message, innerException.StackTrace);
            Log.LogError("Throw system exception. Message: {1}{0}StackTrace: {2}{0}InnerException: {3}{0}From: {4} in {5}:{6}", Environment.NewLine, exception.Message, exception.StackTrace, innerExceptionInfo, callerMemberName, sourceFilePath, sourceLineNumber);
            return exception;
        }

        /// <summary>
        /// There is no inner exception here, so only the trace comment adds context to the log
        /// entry.
        /// </summary>
        public static DalsaTix.Common.ErrorHandling.SystemException CreateSystemExceptionWithTraceComment(ErrorCode errorCode, string traceMessage)
        {
            DalsaTix.Common.ErrorHandling.SystemException exception = ExceptionHandler.CreateSystemException(errorCode, null);
            Log.LogError("Throw system exception. Trace comment: {1}{0}Exception message: {2}{0}StackTrace: {3}", Environment.NewLine, traceMessage, exception.Message, exception.StackTrace);
            return exception;
        }

        #endregion
    }
}
