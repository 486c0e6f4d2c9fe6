#region

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Xml.XPath;
using Galtarix.TA.Logging;

using Agility.Common.Validation;
#endregion

namespace DalsaTix.Common.Logging
{
	/// <summary>
	/// The Logger static class should be used for writing messages to the log.
	/// </summary>
	[SecuritySafeCritical]
	public static class Logger
	{
		#region Constants

		/// <summary>
		/// The trace switch level that should be used.
		/// </summary>
		private static SourceLevels switchLevel = SourceLevels.Information;

		#endregion

		#region Properties

		/// <summary>
		/// Checks whether user configured logging with the BPM logger source is actually enabled
		/// </summary>
		/// <returns>true if logging is configured to be trace, warning, error</returns>
		public static bool IsLogConfigured
		{
			get
            {
                // A trace source is reported as configured whenever its switch is not Off. The
                // Logger switchLevel is not part of this test.
                return TraceLogSources.GetSource("BPM").Switch.Level != SourceLevels.Off;
			}
		}

		/// <summary>
		/// Checks whether user configured logging with the BPM  logger source is actually enabled
		/// </summary>
		/// <returns>true if logging is configured to be trace, warning, error</returns>
		public static bool IsCoreWorkerLogConfigured
		{
			get
			{
				return TraceLogSources.GetSource("BPM_CoreWorker").Switch.Level != SourceLevels.Off;
			}
		}

		/// <summary>
		/// Checks whether user configured logging with the BPM  logger source is actually enabled
		/// </summary>
		/// <returns>true if logging is configured to be trace, warning, error</returns>
		public static bool IsUnityLogConfigured
		{
			get
			{
				return TraceLogSources.GetSource("BPM_Unity").Switch.Level != SourceLevels.Off;
			}
		}

		/// <summary>
		/// Checks whether user configured logging with the BPMUnityWithIO logger source is actually enabled
		/// </summary>
		/// <returns>true if logging is configured to be trace, warning, error</returns>
		public static bool IsUnityWithIOLogConfigured
        {
            get
            {
                return TraceLogSources.GetSource("BPM_UnityWithIO").Switch.Level != SourceLevels.Off;
			}
		}
		#endregion
		

		#region Methods

		/// <summary>
		/// Sets the trace switch level of the Logger.
		/// </summary>
		/// <param name="switchValue">One of the SourceLevel enumeration.</param>
		public static void SetSwitchLevel(SourceLevels switchValue)
		{
			// This affects only the category checks in CanWriteToLog. The trace source switches
			// that gate the Is*Configured properties are not changed.
			switchLevel = switchValue;
		}

		/// <summary>
		/// Writes the specific localized log message.
		/// </summary>
		/// <param name="logMessage">Message to log.</param>
		/// <param name="logCategory">Category of the message.</param>		
		/// <param name="customParameters">Parameters which will be used to search through error.resources</param>
		[SecuritySafeCritical]
		public static void Log(LogMessage logMessage, LogCategory logCategory, params Object[] customParameters)
		{
			// The message is formatted only when the BPM source is on. A resource that is missing
			// makes string.Format throw.
			if (IsLogConfigured)
			{
                string message = LogMessages.GetString(logMessage, customParameters);
                LogMessage(message, logCategory);
            }
        }

		/// <summary>
		/// Writes the specific localized log message.
		/// </summary>
		/// <param name="logMessage">Message to log.</param>
		/// <param name="logCategory">Category of the message.</param>		
		[SecuritySafeCritical]
		public static void Log(LogMessage logMessage, LogCategory logCategory)
		{
			if (IsLogConfigured)
			{
				string message = LogMessages.GetString(logMessage);
                LogMessage(message, logCategory);
			}
		}

		/// <summary>
		/// Writes an informational message to the core worker log.
		/// </summary>
		/// <param name="message">Message to log.</param>
		public static void CoreWorkerLogMessage(string message)
		{
			CoreWorkerLogMessage(message, LogCategory.Information);
		}

		/// <summary>
		/// Writes the specific log message.
		/// </summary>
		/// <param name="message">Message to log.</param>
		/// <param name="logCategory">Category of the message.</param>
		public static void CoreWorkerLogMessage(string message, LogCategory logCategory)
		{
			// Only the BPM_CoreWorker switch is checked. CanWriteToLog and switchLevel are not
			// applied to this source.
			if (IsCoreWorkerLogConfigured)
			{
				TraceEventType traceEventType = ConvertLogCategoryToTraceEventType(logCategory);

				LogMessage("BPM_CoreWorker", traceEventType, message);
			}
		}

		/// <summary>
		/// Writes the specific log message if logging is configured.
		/// </summary>
		/// <param name="message">Message to log.</param>
		/// <param name="logCategory">Category of the message.</param>
		/// <remarks>This method asserts full scripting permissions for the sole purpose of logging so that logging can be called from partially-trusted code.</remarks>
		[SecuritySafeCritical]
		public static void LogMessageSafe(string message, LogCategory logCategory, bool isLogConfigured)
		{						
			// The caller decides whether logging is on, but LogMessage below checks
			// IsLogConfigured and the category again.
			if (isLogConfigured)
			{
				// The assert lets logging work for partially trusted callers. RevertAssert in the
				// finally block ends it even when the write throws.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				try
				{
					LogMessage(message, logCategory);
				}
				finally
				{
					CodeAccessPermission.RevertAssert();
				}
			}
		}

		/// <summary>
		/// Writes the specific log message if logging is configured.
		/// </summary>
		/// <param name="message">Message to log.</param>
		/// <param name="logCategory">Category of the message.</param>
		[SecuritySafeCritical]
		public static void LogMessage(string message, LogCategory logCategory)
		{
			if (IsLogConfigured)
			{
				if (CanWriteToLog(logCategory))
				{
					TraceEventType traceEventType = ConvertLogCategoryToTraceEventType(logCategory);
					
					LogMessage("BPM", traceEventType, message);
				}
			}
		}

		/// <summary>
		/// Writes an information message if logging is configured.
		/// </summary>
		/// <param name="message">Message to log.</param>
		[SecuritySafeCritical]
		public static void LogMessage(string message)
		{
			LogMessage(message, LogCategory.Information);
		}

		/// <summary>
		/// Writes the specific log message for the user defined logger source.
		/// </summary>
		/// <param name="sourceName">Source of the messasge.</param>
		/// <param name="eventType">The event type.</param>
		/// <param name="message">Message to log.</param>
		public static void LogMessage(string sourceName, TraceEventType eventType, string message)
		{
			// This overload has no gate of its own. Callers check the configured properties first,
			// and the source switch still filters by event type.
			string actualMessage = message;
			TraceSource uniqueSource = TraceLogSources.GetSource(sourceName);

			uniqueSource.TraceEvent(eventType, Thread.CurrentThread.ManagedThreadId, actualMessage);
			// Flushing after every event keeps the entries current, at the cost of one flush per
			// message.
			uniqueSource.Flush();
		}

		/// <summary>
		/// Writes the specific log message if logging is configured.
		/// </summary>
		/// <param name="format">A composite format string.</param>
		/// <param name="arg0">An object to format.</param>		
		[SecuritySafeCritical]
		public static void LogMessage(string format, Object arg0)
		{
			// Both checks run before formatting, so a suppressed message never pays for
			// string.Format.
			if (IsLogConfigured && CanWriteToLog(LogCategory.Information))
			{
				LogMessage(string.Format(CultureInfo.InvariantCulture, format, arg0), LogCategory.Information);
			}
		}

		/// <summary>
		/// Writes the specific log message if logging is configured.
		/// </summary>
		/// <param name="format">A composite format string.</param>
		/// <param name="arg0">An object to format.</param>
		/// <param name="arg1">An object to format.</param>
		[SecuritySafeCritical]
		public static void LogMessage(string format, Object arg0, Object arg1)
		{
			if (IsLogConfigured && CanWriteToLog(LogCategory.Information))
			{
				LogMessage(string.Format(CultureInfo.InvariantCulture, format, arg0, arg1), LogCategory.Information);
			}
		}
		
		/// <summary>
		/// Writes the specific error log message if logging is configured.
		/// </summary>
		/// <param name="message">Error message to log.</param>
		/// <param name="ex">Exception which contains the inner exception information.</param>
		[SecuritySafeCritical]
		public static void LogErrorMessage(string message, Exception ex)
		{
			if (IsLogConfigured)
			{
				// ex is validated only when logging is on. A null ex with logging off passes
				// silently.
				ArgumentValidator.ValidateForNotNull("ex", ex);
				// The exception message is appended with no separator. For example, "Failed: "
				// plus "Timeout" gives "Failed: Timeout".
				message += ex.Message;
				LogMessage(message, LogCategory.Error);
			}
		}
		#endregion

		#region Private: Methods

		/// <summary>
		/// Determines if the log category can be written to the log or not
		/// </summary>
		/// <param name="logCategory">Current log category which needs to be logged </param>
		/// <returns>True if message is allowed to be logged, false if message is not allowed to be logged.</returns>
		/// <remarks>Log category is compared with the switch level of the Logger.
		/// </remarks>
		private static bool CanWriteToLog(LogCategory logCategory)
		{
			bool canWriteToLog = false;

			// Categories not listed here return false, so those messages are never written through
			// LogMessage.
			switch (logCategory)
			{
				case LogCategory.Information:
					// Information passes at Information, Verbose or All, since those levels
					// include the Information flags. Any other level blocks it.
					if ((switchLevel & SourceLevels.Information) == SourceLevels.Information)
					{
						canWriteToLog = true;
					}
					break;

				case LogCategory.Error:
					// Errors pass at Error, Warning, Information, Verbose or All. At any other
					// level, such as Critical or Off, they are blocked.
					if ((switchLevel & SourceLevels.Error) == SourceLevels.Error)
					{
						canWriteToLog = true;
					}
					break;

				case LogCategory.Warning:
					if ((switchLevel & SourceLevels.Warning) == SourceLevels.Warning)
					{
						canWriteToLog = true;
					}
					break;
			}

			return canWriteToLog;
		}

		/// <summary>
		/// Converts the LogCategory enum to TraceEventType
		/// </summary>
		/// <param name="logCategory">LogCategory enum value</param>
		/// <returns>Converted TraceEventType enum value</returns>		
		private static TraceEventType ConvertLogCategoryToTraceEventType(LogCategory logCategory)
		{
			switch (logCategory)
			{
				case LogCategory.Error:
					return TraceEventType.Error;
				case LogCategory.Warning:
					return TraceEventType.Warning;
				// Any category other than Error or Warning is traced as Information.
				default:
					return TraceEventType.Information;
			}
		}

		#endregion
	}
}
