using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Galtarix.CEBPM.DataLayer.Common.Diagnostics
{
    /// <summary>
    /// The base of the loggers: writes messages and activities to one <see cref="TraceSource"/>,
    /// each only when the switch of the source lets its event type through.
    /// </summary>
    public abstract class LoggerBase
    {
        protected LoggerBase(TraceSource trace)
        {
            if (trace == null)
                throw new ArgumentNullException("trace");

            Source = trace;
        }

        /// <summary>The trace source the logger writes to.</summary>
        public TraceSource Source { get; private set; }

        /// <summary>Starts a new activity and returns its scope; dispose the scope to end it.</summary>
        public virtual ActivityScope StartNewActivity(string activityName)
        {
            if (!Source.Switch.ShouldTrace(TraceEventType.Start))
                return ActivityScope.NullScope;

            return new ActivityScope(Source, activityName);
        }

        /// <summary>Starts a new activity named by a composite format string.</summary>
        public ActivityScope StartNewActivity(string activityNameFormat, params object[] args)
        {
            return StartNewActivity(string.Format(CultureInfo.InvariantCulture, activityNameFormat, args));
        }

        #region Logging

        public void LogError(string message)
        {
            LogMessage(TraceEventType.Error, message);
        }

        public void LogError(string format, params object[] args)
        {
            LogMessage(TraceEventType.Error, format, args);
        }

        public void LogError(string message, Exception exception)
        {
            LogMessage(TraceEventType.Error, WithException(message, exception));
        }

        public void LogWarning(string message)
        {
            LogMessage(TraceEventType.Warning, message);
        }

        public void LogWarning(string format, params object[] args)
        {
            LogMessage(TraceEventType.Warning, format, args);
        }

        public void LogWarning(string message, Exception exception)
        {
            LogMessage(TraceEventType.Warning, WithException(message, exception));
        }

        public void LogInfo(string message)
        {
            LogMessage(TraceEventType.Information, message);
        }

        public void LogInfo(string format, params object[] args)
        {
            LogMessage(TraceEventType.Information, format, args);
        }

        public void LogInfo(string message, Exception exception)
        {
            LogMessage(TraceEventType.Information, WithException(message, exception));
        }

        public void LogVerbose(string message)
        {
            LogMessage(TraceEventType.Verbose, message);
        }

        public void LogVerbose(string format, params object[] args)
        {
            LogMessage(TraceEventType.Verbose, format, args);
        }

        public void LogVerbose(string message, Exception exception)
        {
            LogMessage(TraceEventType.Verbose, WithException(message, exception));
        }

        /// <summary>Logs the name, version and location of the calling assembly.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogAssemblyInformation()
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            LogInfo("Assembly {0} loaded from {1}", assembly.FullName, assembly.Location);
        }

        #endregion

        /// <summary>Writes the message when the switch lets <paramref name="eventType"/> through.</summary>
        protected virtual void LogMessage(TraceEventType eventType, string message)
        {
            if (Source.Switch.ShouldTrace(eventType))
                Source.TraceEvent(eventType, 0, message);
        }

        /// <summary>Formats and writes the message when the switch lets <paramref name="eventType"/> through.</summary>
        protected virtual void LogMessage(TraceEventType eventType, string format, params object[] args)
        {
            if (Source.Switch.ShouldTrace(eventType))
                Source.TraceEvent(eventType, 0, format, args);
        }

        /// <summary>
        /// Puts the exception in the place of {0} where the message has one, else after the message.
        /// </summary>
        private static string WithException(string message, Exception exception)
        {
            if (message != null && message.Contains("{0}"))
                return string.Format(CultureInfo.InvariantCulture, message, exception);

            return exception == null ? message : message + Environment.NewLine + exception;
        }
    }
}
