/*
 * Singleton logger that writes each message both to System.Diagnostics.Trace and to a
 * TraceSourceLogger for this library's source, and works out its level from trace configuration.
 * Refresh runs at construction and can run again to reread the level. The LogLevel setter passes
 * every new level on to the trace source logger, so the two stay in step.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using BindingFlags = System.Reflection.BindingFlags;


namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    class DotNetLogger : BaseLogger
    {
        private readonly TraceSourceLogger _traceSourceLogger = new TraceSourceLogger("Galtarix.CEBPM.ThinClient.DocumentServices");

        private static readonly DotNetLogger INSTANCE = new DotNetLogger();

        /// <summary>
        /// Backing field for LogLevel; it is set through the property so the trace source logger
        /// gets the same value.
        /// </summary>
        private LogLevel _logLevel;

        public static ILogger GetInstance()
        {
            return INSTANCE;
        }

        private DotNetLogger()
        {
            Refresh();
        }

        /// <summary>
        /// A listener named "ThinClientServer" takes priority: its EventTypeFilter gives the level,
        /// and a missing filter or a different filter type gives Off. The trace source's level is
        /// used only when that listener is absent. The last line then keeps whichever of the two
        /// locals has the greater numeric value.
        /// </summary>
        public override sealed void Refresh()
        {
            LogLevel traceListenerLevel = LogLevel.Off;
            LogLevel traceSourceLevel = LogLevel.Off;
            
            TraceListener myTraceListener = Trace.Listeners["ThinClientServer"];
            if (myTraceListener != null)
            {
                EventTypeFilter filter = myTraceListener.Filter as EventTypeFilter;
                if (filter != null)
                {
                    traceListenerLevel = FromDotNetLevel(filter.EventType);
                }
            }
            else
            {
                traceSourceLevel = _traceSourceLogger.LogLevel;
            }
            
            LogLevel = (int)traceListenerLevel > (int)traceSourceLevel ? traceListenerLevel : traceSourceLevel;
        }

        public override LogLevel LogLevel
        {
            get { return _logLevel; }
            set
            {
                _logLevel = value;
                _traceSourceLogger.LogLevel = value;
            }
        }

        public override Boolean IsDebug(String debugInfo = null)
        {
            // True when the level is Debug or higher in the enum's order, or when the base check
            // accepts debugInfo.
            return LogLevel >= LogLevel.Debug || base.IsDebug(debugInfo);
        }

        public override Boolean IsInformation(String debugInfo = null)
        {
            return LogLevel >= LogLevel.Info || base.IsInformation(debugInfo);
        }

        public override void LogDebug(String message)
        {
            // Only this Trace line is gated by the level and carries the date prefix; the trace
            // source logger gets the bare message.
            Trace.WriteLineIf(LogLevel >= LogLevel.Debug, GetDate() + message);
            _traceSourceLogger.LogDebug(message);
        }

        public override void LogInfo(String message)
        {
            // This Trace output is not gated by LogLevel; whether listeners record it depends on
            // their own filters.
            Trace.TraceInformation(message);
            _traceSourceLogger.LogInfo(message);
        }

        public override void LogWarning(String message, Exception e = null)
        {
            var fullMessage = LogUtils.FormatMessage(message, e);
            Trace.TraceWarning(fullMessage);
            _traceSourceLogger.LogWarning(fullMessage);
        }

        public override void LogError(String message, Exception e = null)
        {
            var fullMessage = LogUtils.FormatMessage(message, e);
            Trace.TraceError(fullMessage);
            _traceSourceLogger.LogError(fullMessage);
        }

        /// <summary>
        /// Month/day/year with four fractional-second digits, ending in a space so the message
        /// follows directly.
        /// </summary>
        public static String GetDate()
        {
            // Uses a 24-hour clock, so morning and afternoon times are distinct.
            return DateTime.Now.ToString("[MM/dd/yyyy HH:mm:ss.ffff] ");
        }

        /// <summary>
        /// Only the listed exact SourceLevels values are mapped; combined flag values, such as
        /// Information together with ActivityTracing, fall to Off.
        /// </summary>
        public static LogLevel FromDotNetLevel(SourceLevels level)
        {
        switch (level) {
            case SourceLevels.ActivityTracing:
            case SourceLevels.Information:
                return LogLevel.Info;
            case SourceLevels.Critical:
            case SourceLevels.Error:
                return LogLevel.Error;
            case SourceLevels.Warning:
                return LogLevel.Warning;
            case SourceLevels.Verbose:
            case SourceLevels.All:
                return LogLevel.Debug;
            case SourceLevels.Off:
            default:
                return LogLevel.Off;
            }
        }
        
        /// <summary>
        /// Inverse mapping for the five levels; Debug maps to Verbose, which FromDotNetLevel maps
        /// back to Debug.
        /// </summary>
        public static SourceLevels ToDotNetLevel(LogLevel level)
        {
            switch (level) {
            case LogLevel.Off:
                return SourceLevels.Off;
            case LogLevel.Error:
                return SourceLevels.Error;
            case LogLevel.Warning:
                return SourceLevels.Warning;
            case LogLevel.Info:
                return SourceLevels.Information;
            case LogLevel.Debug:
                return SourceLevels.Verbose;
            default:
                return SourceLevels.Off;
            }
        }
    }
}
