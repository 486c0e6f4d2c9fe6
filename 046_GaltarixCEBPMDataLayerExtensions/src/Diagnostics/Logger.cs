using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Extensions.Diagnostics
{
    /// <summary>The delegate to be called when an exception occurs in the log.</summary>
    /// <returns>An indication whether the exception must be propagated. If <see langword="true" />
    /// than the exception will be propagated.</returns>
    /// <param name="occurredException">
    /// The exception. Must not be <see langword="null" />.
    /// </param>
    public delegate bool LoggerFailExceptionCallback(Exception occurredException);

    /// <summary>Provides a logging for logging the activity events of the database sources.</summary>
    public sealed class Logger : LoggerBase
    {
        #region Variables

        /// <summary>
        /// Static and shared by every Logger; the default returns true, so logging failures are
        /// rethrown until a handler is installed.
        /// </summary>
        private static LoggerFailExceptionCallback _loggerFailExceptionHandler = exception => true;
        private const string PerformanceEntry = "Performance";
        private const string ForTenant = " : ";
        private const string TenantDeploymentSeparator = "_";

        #endregion

        #region Constructor
        Logger(TraceSource trace) : base(trace)
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Gets the assembly logger.
        /// </summary>
        /// <returns>Assembly logger.</returns>
        public static Logger GetAssemblyLogger<T>()
        {
            // The trace source is named after the assembly that defines T, so its switches and
            // listeners are configured by that assembly name.
            return new Logger(new TraceSource(GetAssemblyName<T>()));
        }

        /// <summary>
        /// Gets the current assembly logger.
        /// </summary>
        /// <returns>Current assembly logger.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Uniformity of methods.")]
        public static Logger GetCurrentAssemblyLogger()
        {
            // GetCallingAssembly names the assembly of the caller of this method, not this one.
            return new Logger(new TraceSource(Assembly.GetCallingAssembly().GetName().Name));
        }

        /// <summary>
        /// Gets the type logger for current type.
        /// </summary>
        /// <typeparam name="T">The specified type.</typeparam>
        /// <returns>The type logger.</returns>
        public static Logger GetTypeLogger<T>()
        {
            // Uses the short type name, so types with the same name in different namespaces share
            // one trace source.
            return new Logger(new TraceSource(typeof (T).Name));
        }

        /// <summary>
        /// Gets the assembly performance logger.
        /// </summary>
        /// <returns>The performance logger.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Uniformity of methods.")]
        public static Logger GetAssemblyPerformanceLogger()
        {
            // All performance loggers share the single source named "Performance", whichever
            // assembly asks for them.
            return new Logger(new TraceSource(PerformanceEntry));
        }

        /// <summary>The default log exception handling delegate to override.</summary>
        /// <param name="handler">The log exception handling delegate.</param>
        /// <remarks>By default, the default handler returns always <see langword="true" />, which means
        /// that the logging exceptions will always be rethrown. This method allows to change the default behavior,
        /// so that the logging exceptions may be ignored.</remarks>
        /// <exception cref="System.ArgumentNullException"><paramref name="handler"/> is <see langword="null" />.</exception>
        public static void OverrideDefaultExceptionHandler(LoggerFailExceptionCallback handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            // Replace the existing handler.
            _loggerFailExceptionHandler = handler;
        }

        /// <summary>Starts a new activity and returns a scope for this activity.</summary>
        /// <param name="activityName">Name of the activity.</param>
        /// <returns>
        /// The activity scope. It is an <c>IDispose</c>-interface to support <c>using</c> statement.
        /// </returns>
        /// <remarks>
        /// The method always starts a new activity and returns a scope for this activity.
        /// This enables to log messages related to the activity separately from other activities.
        ///
        /// The method also may write a trace event to notify that a new activity is started.
        /// The content of this event may depend on trace switch level:
        /// - <see cref="SourceLevels"/>.<see cref="SourceLevels.Transfer"/> — a persistent activity ID will be generated and traced.
        ///
        /// Also the method sets <see cref="Trace.CorrelationManager.ActivityId"/> to notify the
        /// infrastructure about the new activity begins its execution.
        ///
        /// The dispose of the activity scope restore the activity state and writes a trace event
        /// that current activity is finished.
        /// </remarks>
        public override ActivityScope StartNewActivity(string activityName)
        {
            try
            {
                return base.StartNewActivity(activityName);
            }
            catch (Exception exception)
            {
                // The handler decides: true rethrows with the original stack trace, false swallows
                // the failure.
                if (_loggerFailExceptionHandler(exception))
                    throw;

                // Fallback: when the logger is not initialized, this should not make the entire application fail.
                return ActivityScope.NullScope;
            }
        }

        /// <summary>Write and trace a log message with the specified trace event type.</summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="message">The message.</param>
        protected override void LogMessage(TraceEventType eventType, string message)
        {
            try
            {
                base.LogMessage(eventType, message);
            }
            catch (Exception exception)
            {
                // When the handler returns false the message is dropped without a trace.
                if (_loggerFailExceptionHandler(exception))
                    throw;
            }
        }

        /// <summary>Write and trace a log message with the specified trace event type and with the arguments.</summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        protected override void LogMessage(TraceEventType eventType, string format, params object[] args)
        {
            try
            {
                base.LogMessage(eventType, format, args);
            }
            catch (Exception exception)
            {
                // Also covers failures while formatting, such as args not matching the
                // placeholders in format.
                if (_loggerFailExceptionHandler(exception))
                    throw;
            }
        }

        private static string GetAssemblyName<T>()
        {
            return typeof (T).Assembly.GetName().Name;
        }
        #endregion
    }
}
