using System;
using System.Globalization;
using System.Diagnostics;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.TA.Logging;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics
{
    /// <summary>
    /// Common logger to be used in all modules
    /// </summary>
    internal class Logger
    {
        #region Factory Methods

        private Logger(TraceSource trace)
        {
            Source = trace;
        }

        public TraceSource Source { get; }

        /// <summary>
        /// A new Logger is created on every call, but each one wraps the source that
        /// TraceLogSources returns for "TransConfig".
        /// </summary>
        public static Logger GetTransConfLogger()
        {
            var logger = new Logger(TraceLogSources.GetSource("TransConfig"));
            return logger;
        }

        /// <summary>
        /// The modules of the project manager all write to the "TransConfig" source.
        /// </summary>
        public static Logger GetAssemblyLogger<T>()
        {
            return GetTransConfLogger();
        }
        #endregion
        /// <summary>
        /// Returns ActivityScope.NullScope when the switch rejects Start events, so callers can
        /// always dispose the result without a null check and no scope object is created.
        /// </summary>
        public ActivityScope StartNewActivity(string activityName)
        {
            if (!Source.Switch.ShouldTrace(TraceEventType.Start))
            {
                return ActivityScope.NullScope;
            }

            return new ActivityScope(Source, activityName);
        }

        /// <summary>
        /// Create an activity scope that can be used to emulate code blocks
        /// sigificance by trace information. This method accepts a composite format
        /// string and is resource-based for localization purposes.
        /// </summary>
        /// <param name="activityNameFormat">Format of activity name string.</param>
        /// <param name="args">Compositve formatting parameters.</param>
        public ActivityScope StartNewActivity(string activityNameFormat, params object[] args)
        {
            // The name is formatted with the invariant culture, so numbers and dates in activity
            // names look the same on every server locale.
            return StartNewActivity(
                string.Format(
                    CultureInfo.InvariantCulture,
                    activityNameFormat,
                    args));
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

        public void LogWarning(string message)
        {
            LogMessage(TraceEventType.Warning, message);
        }

        public void LogWarning(string format, params object[] args)
        {
            LogMessage(TraceEventType.Warning, format, args);
        }

        public void LogInfo(string message)
        {
            LogMessage(TraceEventType.Information, message);
        }

        public void LogInfo(string format, params object[] args)
        {
            LogMessage(TraceEventType.Information, format, args);
        }

        public void LogVerbose(string message)
        {
            LogMessage(TraceEventType.Verbose, message);
        }

        public void LogVerbose(string format, params object[] args)
        {
            LogMessage(TraceEventType.Verbose, format, args);
        }

        /// <summary>
        /// Logs message specified by function call only in case of verbose is
        /// passed to log. Eliminates unnecessary string concatenation if user
        /// does not intend to log verbose.
        /// </summary>
        /// <param name="message">Message to be logged as body of a function.</param>
        public void LogVerboseFunc(Func<string> message)
        {
            // Note: Since LogMessage() does not have access to message's body,
            // the following check has to be done here unlike of other LogX()
            // methods that act as an argument check method.

            if (Source.Switch.ShouldTrace(TraceEventType.Verbose))
            {
                // The delegate is invoked only when Verbose passes, so building an expensive
                // message costs nothing otherwise.
                Source.TraceEvent(TraceEventType.Verbose, 0, message());
            }
        }

        /// <summary>
        /// Similar to other LogVerboseFunc() methods but with given template
        /// format to format all arguments by invoking each function.
        /// </summary>
        /// <param name="format">Template to compose message from arguments</param>
        /// <param name="messageFuncArguments">
        /// Array of functions where every function call returns a value to become
        /// one of the arguments to the format string.
        /// </param>
        public void LogVerboseFunc(string format, params Func<string>[] messageFuncArguments)
        {
            // Note: Since LogMessage() does not have access to message's body,
            // the following check has to be done here unlike of other LogX()
            // methods that act as an argument check method.

            if (Source.Switch.ShouldTrace(TraceEventType.Verbose))
            {
                // Each function runs only after the Verbose check has passed, and it runs once, in
                // array order, so side effects in the arguments also happen only when verbose
                // tracing is on.
                object[] paramVals = messageFuncArguments.Select(x => (object)x()).ToArray();
                Source.TraceEvent(TraceEventType.Verbose, 0, format, paramVals);
            }
        }
        #endregion

        /// <summary>
        /// No try block here: without args the message is passed through as is rather than parsed
        /// as a format.
        /// </summary>
        protected void LogMessage(TraceEventType eventType, string message)
        {
            if (Source.Switch.ShouldTrace(eventType))
            {
                Source.TraceEvent(eventType, 0, message);
            }
        }

        protected void LogMessage(TraceEventType eventType, string format, params object[] args)
        {
            if (Source.Switch.ShouldTrace(eventType))
            {
                // A format string whose placeholders do not match args throws FormatException
                // here; it is caught so that a bad log call never breaks the caller.
                try
                {
                    Source.TraceEvent(eventType, 0, format, args);
                }
                catch (Exception ex)
                {
                    // Index {3} carries the original format string, so the faulty call can be
                    // found; {0} inserts line breaks between the parts.
                    Source.TraceEvent(
                        TraceEventType.Critical,
                        0,
                        "The logging framework encountered an exception while logging message '{3}':{0}Message: {1}{0}StackTrace: {2}",
                        Environment.NewLine,
                        ex.Message,
                        ex.StackTrace,
                        format);
                }
            }
        }
    }
}
