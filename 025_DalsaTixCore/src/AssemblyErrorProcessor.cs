using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ServiceModel;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core
{
	/// <summary>
	/// Helper class to process errors thrown during script/assembly execution and determine retry outcome.
	/// </summary>
	public static class AssemblyErrorProcessor
	{
		/// <summary>
		/// This function throws the exception matching the code returned after script/assembly execution.
		/// </summary>
		/// <param name="returnCode">Raw code returned by the executor when process launch is complete.</param>
		/// <param name="eventName">Name of event which is about to be executed.</param>
		public static void ProcessExecutorProcessReturnCode(int returnCode, string eventName)
		{
			// Any value not defined in the enum is treated as Unknown, so it falls through to the
			// invalid-return-code error.
			ExecutorProcessReturnCode result = ExecutorProcessReturnCode.Unknown;
			if (Enum.IsDefined(typeof(ExecutorProcessReturnCode), returnCode))
			{
				result = (ExecutorProcessReturnCode)returnCode;
			}

			// Every branch throws, including the default, so callers should call this only for a
			// code already known to be unsuccessful.
			switch (result)
			{
				case ExecutorProcessReturnCode.Fail:
					throw ExceptionHandler.CreateUserException(ErrorCode.ExecutorProcessGenericFailure, null);
				case ExecutorProcessReturnCode.ScriptNotFound:
					throw ExceptionHandler.CreateUserException(ErrorCode.ExecutorProcessScriptNotFound, null, eventName);
				case ExecutorProcessReturnCode.TransactionEscalationFailure:
					// A failure to escalate the transaction is raised as a system error; every
					// other code is raised as a user error.
					throw ExceptionHandler.CreateSystemException(ErrorCode.ExecutorProcessTransactionEscalationFailure, null, eventName);
				case ExecutorProcessReturnCode.TransactionAbortFailure:
					throw ExceptionHandler.CreateUserException(ErrorCode.ExecutorProcessTransactionAbortFailure, null, eventName);
				default:
					throw ExceptionHandler.CreateUserException(ErrorCode.ExecutorProcessInvalidReturnCode, null);
			}
		}

		/// <summary>
		/// This function will process exceptions thrown during the execution of a script/assembly. The function will update the thread information accordingly.
		/// </summary>
		/// <param name="ex">The exception to process.</param>
		/// <param name="supportedExceptions">List of errors supported by the underlying structure on which the expression is executed.</param>
		/// <param name="createProcess">Whether or not the screen pop/screen flow should be created.</param>
		/// <param name="executeAssembly">bool determines whether or not the assembly should be executed.  The retry count is ignored if false.</param>
		/// <param name="currentThreadRetryCount">Current thread retry count.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#")]
		//Passing in value types as a part of an "in, out" parameters style pattern.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ScriptSecurity")]
		//This is code to log a script security violation.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ProcessRuntimeException")]
		//This is code to log a script security violation.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		//This is code to log a script security violation.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "ok")]
		//These parameters are only set, never read.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
		//These parameters are only set, never read.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
		//Casting to the fault exception is not unnecessary, it is used to retrieve the underlying exception type.
		public static void ProcessRuntimeException(System.Exception ex, List<RetryError> supportedExceptions, ref bool createProcess, ref bool executeAssembly, ref int currentThreadRetryCount)
		{
			try
			{
				if (ex != null)
				{
					string exceptionCode = ex.GetType().ToString();

					RetryError supportedMethodError = RetryError.FindException(ex, supportedExceptions);

					//We haven't failed previously, so we should get a new retry error.
					if (supportedMethodError == null)
					{
						// No matching entry was supplied, so a fresh one is built from the
						// thread's current count and the configured limits, letting the retry
						// budget carry across calls through the ref count.
						supportedMethodError = new RetryError(exceptionCode, currentThreadRetryCount, ApplicationSettings.SecuredMethodExecutionMaxErrorRetryCount, ApplicationSettings.SecuredMethodExecutionErrorRetryIntervalInSeconds);
					}

					// Test this before the communication-exception branch: it is most likely a
					// FaultException<T>, which derives from CommunicationException, so reordering
					// would send script errors into the retry path.
					if (ex is FaultException<AssemblyExecutionFault>)
					{
						FaultException<AssemblyExecutionFault> faultException = ex as FaultException<AssemblyExecutionFault>;

						//Get underlying exception from the fault exception.
						ErrorCode innerErrorCode = ExceptionHandler.GetFaultExceptionCode(faultException);

						if (innerErrorCode == ErrorCode.SecuredMethodExecutionCommunicationError)
						{
							RetryCommunicationException(supportedMethodError, ex, exceptionCode, ref createProcess);
						}
						else
						{
							//If this is a generic error in the secured method, don't retry and don't spawn another process.
							UserException userException = ExceptionHandler.CreateUserException(ErrorCode.SecuredMethodExecutionScriptError, ex, faultException.Detail.ErrorMessage);
							LogMessage(supportedMethodError, userException, LogCategory.Error);
							Logger.LogMessage("ScriptSecurity: ProcessRuntimeException throwing user exception");
							throw userException;
						}
					}
					else if ((ex is ChannelTerminatedException || ex is EndpointNotFoundException || ex is CommunicationException) && !(ex is ServerTooBusyException))
					{
						RetryCommunicationException(supportedMethodError, ex, exceptionCode, ref createProcess);
					}
					else if (ex is TimeoutException || ex is ServerTooBusyException)
					{
						//The server is too busy, so wait before trying once more.
						if ((supportedMethodError != null) && supportedMethodError.RetryProcess())
						{
							LogMessage(supportedMethodError, ex, LogCategory.Warning);
							// This path sets executeAssembly and leaves createProcess as passed
							// in, so a timeout or busy server reruns the assembly without asking
							// for a new process.
							executeAssembly = true;
							// The wait blocks the calling thread for the configured interval, in
							// whole seconds.
							Thread.Sleep(new TimeSpan(0, 0, 0, supportedMethodError.RetryIntervalInSeconds));
						}
						else
						{
							LogMessage(supportedMethodError, ex, LogCategory.Error);
							// Reached when the retry limit is used up; the message carries the
							// exception type and the retry count at that point.
							throw ExceptionHandler.CreateUserException(ErrorCode.SecuredMethodExecutionComplianceError, ex, exceptionCode, supportedMethodError.CurrentRetryCount);
						}
					}

					// The check for null is defensive, since the value is assigned a new instance
					// above whenever the lookup returns null.
					if (supportedMethodError != null)
					{
						// Writing the count back through the ref parameter is what lets the next
						// call resume from it rather than from zero.
						currentThreadRetryCount = supportedMethodError.CurrentRetryCount;
					}
				}
			}
			catch (System.Exception exception)
			{
				// User exceptions are the intended outcome and must reach the caller; any other
				// failure inside this processing is only logged and swallowed, so the caller
				// carries on with whatever flags were set before the failure.
				if (exception is UserException)
				{
					throw;
				}

				ExceptionHandler.LogException(exception);
			}
		}

		#region Helpers

		/// <summary>
		/// Generates a list of supported errors that may be thrown from the secured method invocation and their corresponding retry behavior.
		/// </summary>
		/// <returns>List of supported exceptions.</returns>
		public static List<RetryError> RetrieveSupportedErrorTypes()
		{
			// Entries start at count zero and use the configured maximum and interval, so each run
			// begins with a full retry budget per exception type.
			return new List<RetryError>()
					{
						new RetryError(typeof(ChannelTerminatedException).ToString(), 0, ApplicationSettings.SecuredMethodExecutionMaxErrorRetryCount, ApplicationSettings.SecuredMethodExecutionErrorRetryIntervalInSeconds),
						new RetryError(typeof(EndpointNotFoundException).ToString(), 0, ApplicationSettings.SecuredMethodExecutionMaxErrorRetryCount, ApplicationSettings.SecuredMethodExecutionErrorRetryIntervalInSeconds),
						new RetryError(typeof(ServerTooBusyException).ToString(), 0, ApplicationSettings.SecuredMethodExecutionMaxErrorRetryCount, ApplicationSettings.SecuredMethodExecutionErrorRetryIntervalInSeconds),
						new RetryError(typeof(TimeoutException).ToString(), 0, ApplicationSettings.SecuredMethodExecutionMaxErrorRetryCount, ApplicationSettings.SecuredMethodExecutionErrorRetryIntervalInSeconds),
						new RetryError(typeof(CommunicationException).ToString(), 0, ApplicationSettings.SecuredMethodExecutionMaxErrorRetryCount, ApplicationSettings.SecuredMethodExecutionErrorRetryIntervalInSeconds),
						new RetryError(typeof(FaultException<AssemblyExecutionFault>).ToString(), 0, ApplicationSettings.SecuredMethodExecutionMaxErrorRetryCount, ApplicationSettings.SecuredMethodExecutionErrorRetryIntervalInSeconds, ErrorCode.SecuredMethodExecutionCommunicationError),
						new RetryError(typeof(FaultException<AssemblyExecutionFault>).ToString(), 0, 0, 0)
					};
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "ok")]
		public static void LogConnectionError(System.Exception ex, string endPointUrl)
		{
			// A null exception logs nothing.
			if (ex != null)
			{
				Logger.LogMessage(LogMessages.GetString(DalsaTix.Common.Logging.LogMessage.ConnectionErrorGeneric, endPointUrl, ex.Message), LogCategory.Warning);
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ScriptSecurity")]
		//This is code to log a script security violation.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		//This is code to log a script security violation.
		private static void LogMessage(RetryError error, System.Exception ex, LogCategory logCategory)
		{
			string message = string.Empty;

			FaultException<AssemblyExecutionFault> faultException = ex as FaultException<AssemblyExecutionFault>;

			if (faultException != null)
			{
				Logger.LogMessage("ScriptSecurity: Logging fault exception");
				Logger.LogMessage("ScriptSecurity: exception is of type " + faultException.GetType().ToString());
				//Log fault exception details if available
				string errorMsg = faultException.Detail != null ? faultException.Detail.ErrorMessage : faultException.Message;

				//Get underlying exception from the fault exception.
				ErrorCode innerErrorCode = ExceptionHandler.GetFaultExceptionCode(faultException);

				// Communication faults are logged with their type and retry count, as they may be
				// retried; other faults log only their message.
				message = innerErrorCode != ErrorCode.SecuredMethodExecutionCommunicationError ? LogMessages.GetString(DalsaTix.Common.Logging.LogMessage.SecuredMethodExecutionFaultMessageOnly, errorMsg) : LogMessages.GetString(DalsaTix.Common.Logging.LogMessage.SecuredMethodExecutionFaultException, ex.GetType().ToString(), errorMsg, error.CurrentRetryCount);
			}
			else
			{
				Logger.LogMessage("ScriptSecurity: Logging general exception");
				Logger.LogMessage("ScriptSecurity: exception is of type " + ex.GetType().ToString());
				message = LogMessages.GetString(DalsaTix.Common.Logging.LogMessage.SecuredMethodExecutionFaultException, ex.GetType().ToString(), ex.Message, error.CurrentRetryCount);
			}

			Logger.LogMessage("ScriptSecurity: " + message, logCategory);
		}

		private static void RetryCommunicationException(RetryError error, System.Exception ex, string exceptionCode, ref bool createProcess)
		{
			// A true result from RetryProcess permits another attempt; RetryProcess is called
			// before CurrentRetryCount is read for the log and the rethrow.
			if ((error != null) && error.RetryProcess())
			{
				LogMessage(error, ex, LogCategory.Warning);
				// Setting createProcess asks the caller to spawn a new process before trying
				// again, as the old channel is not reused.
				createProcess = true;
				Thread.Sleep(new TimeSpan(0, 0, 0, error.RetryIntervalInSeconds));
			}
			else
			{
				// With a null error this line would fail on error.CurrentRetryCount inside the
				// logger, which ProcessRuntimeException then logs and swallows.
				LogMessage(error, ex, LogCategory.Error);
				throw ExceptionHandler.CreateUserException(ErrorCode.SecuredMethodExecutionComplianceError, ex, exceptionCode, error.CurrentRetryCount);
			}
		}

		#endregion
	}
}
