using System;
using System.Diagnostics;
using System.Globalization;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Diagnostics
{
	/// <summary>
	/// Routes NHibernate's internal logging into a dedicated trace source, so its levels can be
	/// switched apart from the product's own logs.
	/// </summary>
	internal class NHibernateLoggerAdapter : NHibernate.IInternalLogger
	{
		#region Nested Types

		private class NHibernateLogger : LoggerBase
		{
			/// <summary>
			/// Trace source name to configure in the app config for NHibernate's output.
			/// </summary>
			private const string NHibernateTraceSourceName = "Galtarix.CEBPM.DataLayer.NHibernate";

			public NHibernateLogger() : base(new TraceSource(NHibernateTraceSourceName))
			{ }
		}
		#endregion

		/// <summary>
		/// One static logger shared by every adapter instance.
		/// </summary>
		private static readonly LoggerBase Logger = new NHibernateLogger();

		/// <summary>
		/// Each Is*Enabled flag reads the switch of the shared source, so NHibernate can skip
		/// building messages the switch would drop.
		/// </summary>
		public bool IsErrorEnabled => Logger.Source.Switch.ShouldTrace(TraceEventType.Error);

		/// <summary>
		/// Fatal checks Critical, yet Fatal messages are written through Error.
		/// </summary>
		public bool IsFatalEnabled => Logger.Source.Switch.ShouldTrace(TraceEventType.Critical);

		public bool IsDebugEnabled => Logger.Source.Switch.ShouldTrace(TraceEventType.Verbose);

		public bool IsInfoEnabled => Logger.Source.Switch.ShouldTrace(TraceEventType.Information);

		public bool IsWarnEnabled => Logger.Source.Switch.ShouldTrace(TraceEventType.Warning);
		
		#region Error methods

		/// <summary>
		/// Logs an error message.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		public void Error(Object message)
		{
			// Convert.ToString with the invariant culture keeps formatted values independent of
			// the thread culture and turns null into an empty string.
			Logger.LogError(Convert.ToString(message, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Logs an error message and exception.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		/// <param name="exception">The exception to log (<see langword="null"/> is permitted)</param>
		public void Error(Object message, Exception exception)
		{
			Logger.LogError(Convert.ToString(message, CultureInfo.InvariantCulture), exception);
		}

		/// <summary>
		/// Logs an error message.
		/// </summary>
		/// <param name="format">The format to use when logging the <paramref name="args">arguments.</paramref></param>
		/// <param name="args">An <see langword="object"/> array containing zero or more objects to format.</param>
		public void ErrorFormat(string format, params Object[] args)
		{
			// The format is passed on with its arguments unformatted; formatting is left to the
			// product logger.
			Logger.LogError(format, args);
		}

		#endregion
		#region Fatal methods

		/// <summary>
		/// Logs a fatal error message.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		public void Fatal(Object message)
		{
			// Fatal has no level of its own here and is logged as an error.
			Error(message);
		}

		/// <summary>
		/// Logs an fatal error message and exception.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		/// <param name="exception">The exception to log (<see langword="null"/> is permitted)</param>
		public void Fatal(Object message, Exception exception)
		{
			Error(message, exception);
		}

		#endregion
		#region Debug methods
		/// <summary>
		/// Logs a debug message.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		public void Debug(Object message)
		{
			// NHibernate Debug maps to Verbose, the lowest trace level.
			Logger.LogVerbose(Convert.ToString(message, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Logs a debug message and exception.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		/// <param name="exception">The exception to log (<see langword="null"/> is permitted)</param>
		public void Debug(Object message, Exception exception)
		{
			// we need use Verbose level, because some messages are really verbose and make Release version unusable because of exceptions (disk space, etc)
			Logger.LogVerbose(Convert.ToString(message, CultureInfo.InvariantCulture), exception);
		}

		/// <summary>
		/// Logs a debug message and exception.
		/// </summary>
		/// <param name="format">The format to use when logging the <paramref name="args">arguments.</paramref></param>
		/// <param name="args">An <see langword="object"/> array containing zero or more objects to format.</param>
		public void DebugFormat(string format, params Object[] args)
		{
			// we need use Verbose level, because some messages are really verbose and make Release version unusable because of exceptions (disk space, etc)
			Logger.LogVerbose(format, args);
		}

		#endregion
		#region Info methods
		/// <summary>
		/// Logs an info message.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		public void Info(Object message)
		{
			// Info maps to the Information trace level.
			Logger.LogInfo(Convert.ToString(message, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Logs an info message and exception.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		/// <param name="exception">The exception to log (<see langword="null"/> is permitted)</param>
		public void Info(Object message, Exception exception)
		{
			Logger.LogInfo(Convert.ToString(message, CultureInfo.InvariantCulture), exception);
		}

		/// <summary>
		/// Logs an info message and exception.
		/// </summary>
		/// <param name="format">The format to use when logging the <paramref name="args">arguments.</paramref></param>
		/// <param name="args">An <see langword="object"/> array containing zero or more objects to format.</param>
		public void InfoFormat(string format, params Object[] args)
		{
			Logger.LogInfo(format, args);
		}

		#endregion
		#region Warn methods
		/// <summary>
		/// Logs a warning message.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		public void Warn(Object message)
		{
			// Warn maps to the Warning trace level.
			Logger.LogWarning(Convert.ToString(message, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Logs a warning message and exception.
		/// </summary>
		/// <param name="message"><see cref="object.ToString"/> will be called on this object to get the loggable message.</param>
		/// <param name="exception">The exception to log (<see langword="null"/> is permitted)</param>
		public void Warn(Object message, Exception exception)
		{
			Logger.LogWarning(Convert.ToString(message, CultureInfo.InvariantCulture), exception);
		}

		/// <summary>
		/// Logs a warning message and exception.
		/// </summary>
		/// <param name="format">The format to use when logging the <paramref name="args">arguments.</paramref></param>
		/// <param name="args">An <see langword="object"/> array containing zero or more objects to format.</param>
		public void WarnFormat(string format, params Object[] args)
		{
			Logger.LogWarning(format, args);
		}

		#endregion
	}
}
