using System;
using System.Diagnostics;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Extensions.Diagnostics;
using Galtarix.TA.Logging;

namespace Galtarix.CEBPM.CPUServer.Common.Diagnostics
{
    /// <summary>
    /// The logger of the transformation (CPU) server: it writes to the trace sources of the trace
    /// logging configuration.
    /// </summary>
    public sealed class Logger : LoggerBase
    {
        /// <summary>
        /// Shared by every Logger; the default returns true, so logging failures are rethrown
        /// until a handler is installed.
        /// </summary>
        private static LoggerFailExceptionCallback _loggerFailExceptionHandler = exception => true;

        private Logger(TraceSource trace) : base(trace)
        {
        }

        /// <summary>Gets the logger of the assembly that defines <typeparamref name="T"/>.</summary>
        public static Logger GetAssemblyLogger<T>()
        {
            return GetTransServerLogger();
        }

        /// <summary>Gets the logger of the calling assembly.</summary>
        public static Logger GetCurrentAssemblyLogger()
        {
            return GetTransServerLogger();
        }

        /// <summary>Gets the logger of the transformation server.</summary>
        public static Logger GetTransServerLogger()
        {
            return new Logger(TraceLogSources.GetSource(TraceLogConstants.TransServerTraceSource));
        }

        /// <summary>Gets the performance logger of the transformation server.</summary>
        public static Logger GetAssemblyPerformanceLogger()
        {
            return new Logger(TraceLogSources.GetSource(TraceLogConstants.TransServerPerfTraceSource));
        }

        /// <summary>Replaces the handler that decides whether a logging failure is rethrown.</summary>
        /// <exception cref="ArgumentNullException"><paramref name="handler"/> is <see langword="null" />.</exception>
        public static void OverrideDefaultExceptionHandler(LoggerFailExceptionCallback handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            _loggerFailExceptionHandler = handler;
        }

        public override ActivityScope StartNewActivity(string activityName)
        {
            try
            {
                return base.StartNewActivity(activityName);
            }
            catch (Exception exception)
            {
                if (_loggerFailExceptionHandler(exception))
                    throw;

                return ActivityScope.NullScope;
            }
        }

        protected override void LogMessage(TraceEventType eventType, string message)
        {
            try
            {
                base.LogMessage(eventType, message);
            }
            catch (Exception exception)
            {
                if (_loggerFailExceptionHandler(exception))
                    throw;
            }
        }

        protected override void LogMessage(TraceEventType eventType, string format, params object[] args)
        {
            try
            {
                base.LogMessage(eventType, format, args);
            }
            catch (Exception exception)
            {
                if (_loggerFailExceptionHandler(exception))
                    throw;
            }
        }
    }
}
