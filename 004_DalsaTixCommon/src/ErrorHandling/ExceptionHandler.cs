using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Common.Logging;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Creates the platform's exceptions from error codes, logs exceptions, and turns them into
    /// the faults that services return (FaultException of CustomExceptionDetail whose fault code
    /// name is the numeric error code).
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// The code that database failures are reported with.
        /// </summary>
        public const ErrorCode DatabaseError = ErrorCode.DatabaseError;

        #region Creating exceptions

        public static UserException CreateUserException(string message)
        {
            return new UserException(message);
        }

        /// <summary>
        /// A user error from the numeric value of its error code.
        /// </summary>
        public static UserException CreateUserException(int errorCode)
        {
            return CreateUserException((ErrorCode)errorCode);
        }

        /// <summary>
        /// A user error whose message takes one parameter (a value that is no exception).
        /// </summary>
        public static UserException CreateUserException(ErrorCode errorCode, object messageParameter)
        {
            return CreateUserException(errorCode, null, messageParameter as object[] ?? new[] { messageParameter });
        }

        public static UserException CreateUserException(ErrorCode errorCode, Exception innerException = null, params object[] messageParameters)
        {
            return new UserException(errorCode, ErrorStrings.GetErrorString(errorCode, messageParameters), innerException);
        }

        public static UserException CreateUserExceptionWithErrorMessage(ErrorCode errorCode, Exception innerException, string errorMessage)
        {
            return new UserException(errorCode, errorMessage, innerException);
        }

        public static UserException CreateUserExceptionWithCustomData(ErrorCode errorCode, Exception innerException, object customData, params object[] messageParameters)
        {
            UserException userException = CreateUserException(errorCode, innerException, messageParameters);
            userException.CustomData = customData;
            return userException;
        }

        public static SystemException CreateSystemException(ErrorCode errorCode, Exception innerException = null, params object[] messageParameters)
        {
            return new SystemException(errorCode, ErrorStrings.GetErrorString(errorCode, messageParameters), innerException);
        }

        /// <summary>
        /// Wraps an unexpected exception as a system error; a platform exception is returned as
        /// it is.
        /// </summary>
        public static SystemException CreateSystemException(Exception innerException)
        {
            SystemException systemException = innerException as SystemException;
            if (systemException != null)
            {
                return systemException;
            }

            return new SystemException(ErrorCode.ServerSystemError, innerException == null ? ErrorStrings.GetErrorString(ErrorCode.ServerSystemError) : innerException.Message, innerException);
        }

        /// <summary>
        /// Gives an exception of the same kind with the message given: a platform exception keeps
        /// its code, any other becomes a user error that wraps it.
        /// </summary>
        public static Exception CreateException(Exception exception, string message)
        {
            ApplicationException platformException = exception as ApplicationException;
            ErrorCode errorCode = platformException != null ? platformException.ErrorCode : ErrorCode.GeneralException;

            if (exception is SystemException)
            {
                return new SystemException(errorCode, message, exception);
            }

            return new UserException(errorCode, message, exception);
        }

        #endregion

        #region Custom data

        public static object GetCustomData(Exception exception)
        {
            ApplicationException platformException = exception as ApplicationException;
            if (platformException != null)
            {
                return platformException.CustomData;
            }

            FaultException<CustomExceptionDetail> faultException = exception as FaultException<CustomExceptionDetail>;
            if (faultException != null && faultException.Detail != null)
            {
                return faultException.Detail.CustomData;
            }

            return null;
        }

        public static void SetCustomData(Exception exception, object customData)
        {
            ApplicationException platformException = exception as ApplicationException;
            if (platformException != null)
            {
                platformException.CustomData = customData;
            }
            else
            {
                FaultException<CustomExceptionDetail> faultException = exception as FaultException<CustomExceptionDetail>;
                if (faultException != null && faultException.Detail != null)
                {
                    faultException.Detail.CustomData = customData;
                }
            }
        }

        #endregion

        #region Error codes

        /// <summary>
        /// The code of a platform exception or of a fault made from one; None for anything else.
        /// </summary>
        public static ErrorCode GetErrorCode(Exception exception)
        {
            ApplicationException platformException = exception as ApplicationException;
            if (platformException != null)
            {
                return platformException.ErrorCode;
            }

            return GetFaultExceptionCode(exception);
        }

        /// <summary>
        /// Reads the error code from a fault's code name, which holds the numeric code (or the
        /// code's name); None when the exception is no such fault.
        /// </summary>
        public static ErrorCode GetFaultExceptionCode(Exception exception)
        {
            FaultException faultException = exception as FaultException;
            if (faultException == null)
            {
                ApplicationException platformException = exception as ApplicationException;
                return platformException != null ? platformException.ErrorCode : ErrorCode.None;
            }

            ErrorCode errorCode;
            if (faultException.Code != null && Enum.TryParse(faultException.Code.Name, true, out errorCode))
            {
                return errorCode;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// True for the errors that arise in the normal run of the workers because another party
        /// moved the job or activity on meanwhile; they are not reported as failures.
        /// </summary>
        public static bool IsNormalSystemError(ErrorCode errorCode, bool executing)
        {
            switch (errorCode)
            {
                case ErrorCode.JobDoesNotExist:
                case ErrorCode.JobNotFound:
                case ErrorCode.ActivityNotFound:
                    return true;
                case ErrorCode.ActivityStatusAltered:
                case ErrorCode.JobStatusAltered:
                case ErrorCode.ActivityTakenByAnotherResource:
                case ErrorCode.ActivityTakenByOtherResource:
                case ErrorCode.JobSuspended:
                    // Only while the activity runs; outside it these are the caller's own errors.
                    return executing;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for the errors of evaluating the job after its activity completed, which belong
        /// to the job rather than to the activity that ran.
        /// </summary>
        public static bool IsJobEvaluationError(ErrorCode errorCode, bool executing)
        {
            switch (errorCode)
            {
                case ErrorCode.JobEvaluationFailed:
                case ErrorCode.WarningActivityCompleteButJobEvaluationFailed:
                case ErrorCode.JobCurrentlyEvaluating:
                case ErrorCode.JobCurrentlyReadyForEvaluation:
                    return executing;
                default:
                    return false;
            }
        }

        #endregion

        #region Logging

        public static void LogException(Exception exception)
        {
            if (exception != null)
            {
                Logger.LogMessage(FormatForLog(exception), LogCategory.Error);
            }
        }

        public static void ProcessException(Exception exception)
        {
            ProcessException(false, exception);
        }

        /// <summary>
        /// Logs the exception, to the core worker log when coreWorker is set; user errors as
        /// warnings, anything else as errors. Nothing is thrown.
        /// </summary>
        public static void ProcessException(bool coreWorker, Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            LogCategory logCategory = exception is UserException ? LogCategory.Warning : LogCategory.Error;
            if (coreWorker)
            {
                Logger.CoreWorkerLogMessage(FormatForLog(exception), logCategory);
            }
            else
            {
                Logger.LogMessage(FormatForLog(exception), logCategory);
            }
        }

        /// <summary>
        /// The text to show a user: a user error's own message, a fault's detail message, else
        /// the general system error text.
        /// </summary>
        public static string GetMessageTextBasedOnExceptionType(Exception exception)
        {
            if (exception is UserException)
            {
                return exception.Message;
            }

            FaultException<CustomExceptionDetail> faultException = exception as FaultException<CustomExceptionDetail>;
            if (faultException != null)
            {
                return faultException.Detail != null && faultException.Detail.ExceptionDetail != null ? faultException.Detail.ExceptionDetail.Message : faultException.Message;
            }

            return ErrorStrings.GetErrorString(ErrorCode.ServerSystemError);
        }

        #endregion

        #region Faults

        /// <summary>
        /// Turns an exception into the fault a service throws. A fault passes through unchanged.
        /// The owning service (the one whose operation failed) logs the exception. The fault
        /// carries the exception's stack and inner exceptions only with includeDetailWithFault.
        /// An unexpected exception is reported as a server system error; with
        /// faultServerException its own message is kept.
        /// </summary>
        public static FaultException ProcessExceptionAsFault(Exception ex, bool owningService = false, bool includeDetailWithFault = false, bool faultServerException = false)
        {
            FaultException faultException = ex as FaultException;
            if (faultException != null)
            {
                return faultException;
            }

            if (owningService)
            {
                ProcessException(ex);
            }

            ApplicationException platformException = ex as ApplicationException;
            ErrorCode errorCode = platformException != null ? platformException.ErrorCode : ErrorCode.ServerSystemError;
            string message = platformException != null || faultServerException ? ex.Message : ErrorStrings.GetErrorString(ErrorCode.ServerSystemError);

            CustomExceptionDetail detail = new CustomExceptionDetail(ex, GetCustomData(ex));
            detail.ExceptionDetail.Message = message;
            if (!includeDetailWithFault)
            {
                detail.ExceptionDetail.StackTrace = null;
                detail.ExceptionDetail.InnerException = null;
            }

            return new FaultException<CustomExceptionDetail>(detail, message, new FaultCode(((int)errorCode).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// As ProcessExceptionAsFault for the owning service, but never fails itself: if making
        /// the fault fails, a plain fault with the general system error text is returned.
        /// </summary>
        public static FaultException SafeProcessExceptionAsFault(Exception ex)
        {
            try
            {
                return ProcessExceptionAsFault(ex, true);
            }
            catch (Exception)
            {
                return new FaultException(ErrorStrings.GetErrorString(ErrorCode.ServerSystemError));
            }
        }

        /// <summary>
        /// Logs the exception even when it is a user error, then makes it a fault.
        /// </summary>
        public static FaultException LogUserExceptionAndProcessAsFault(Exception ex)
        {
            LogException(ex);
            return ProcessExceptionAsFault(ex);
        }

        /// <summary>
        /// Makes a fault of an aggregate exception: of its one inner exception, or of all of them
        /// under the message given (their messages joined when it is empty).
        /// </summary>
        public static FaultException ProcessAggregateException(AggregateException ex, string message)
        {
            AggregateException flattened = ex.Flatten();
            if (flattened.InnerExceptions.Count == 1)
            {
                return ProcessExceptionAsFault(flattened.InnerExceptions[0], true);
            }

            if (string.IsNullOrEmpty(message))
            {
                message = string.Join(Environment.NewLine, flattened.InnerExceptions.Select(inner => inner.Message));
            }

            return ProcessExceptionAsFault(CreateException(flattened, message), true);
        }

        #endregion

        private static string FormatForLog(Exception exception)
        {
            ApplicationException platformException = exception as ApplicationException;
            string code = platformException != null ? string.Format(CultureInfo.InvariantCulture, "[{0} {1}] ", platformException.ErrorCode, (int)platformException.ErrorCode) : string.Empty;
            return code + exception;
        }
    }
}
