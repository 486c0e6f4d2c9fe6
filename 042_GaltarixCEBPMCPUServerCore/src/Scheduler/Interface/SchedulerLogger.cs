using System.Diagnostics;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>Levels of the scheduler log.</summary>
    public enum LogLevel
    {
        logLevelError,
        logLevelWarn,
        logLevelInfo,
        logLevelDebug
    }

    /// <summary>
    /// The log of the scheduler and its extraction processes: the trace source "Scheduler" of the
    /// configuration file.
    /// </summary>
    public sealed class SchedulerLogger
    {
        private static readonly SchedulerLogger Instance = new SchedulerLogger();
        private readonly TraceSource _source = new TraceSource("Scheduler");

        private SchedulerLogger()
        {
        }

        public static SchedulerLogger GetInstance()
        {
            return Instance;
        }

        public void LogExtractionProcess(LogLevel level, int processId, string message)
        {
            var eventType = level == LogLevel.logLevelError ? TraceEventType.Error
                : level == LogLevel.logLevelWarn ? TraceEventType.Warning
                : level == LogLevel.logLevelInfo ? TraceEventType.Information
                : TraceEventType.Verbose;
            _source.TraceEvent(eventType, processId, "ExtractionProcess {0}: {1}", processId, message);
            _source.Flush();
        }
    }
}
