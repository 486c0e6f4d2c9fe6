/*
 * Process-wide logger facade that forwards every level check, write and level change to the
 * DotNetLogger singleton. Its nested MethodLogger pairs BEGIN and END lines for a block of work. A
 * Begin call logs BEGIN with the message and returns a handle, and LogEnd on that handle logs END
 * at the same level, with an elapsed time when timing was requested. A debugInfo value that
 * IsDebugAsError accepts raises either line to Error.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.Reflection;
using System.Text;
using BindingFlags = System.Reflection.BindingFlags;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    public class Logger : BaseLogger
    {
        /// <summary>
        /// Built when the class is initialized; a constructor failure is written to Trace and
        /// rethrown, so it surfaces as a TypeInitializationException on use of Logger.
        /// </summary>
        private static readonly Logger INSTANCE = new Logger();

        private readonly ILogger _logger;

        public static Logger GetInstance()
        {
            return INSTANCE;
        }

        /// <summary>
        /// Returns a new TraceSourceLogger for the reporting source on every call, separate from
        /// the singleton.
        /// </summary>
        public static ILogger GetReportingLogger()
        {
            return new TraceSourceLogger("Galtarix.CEBPM.ThinClient.DocumentServices.Reporting");
        }

        internal static MethodLogger LogBegin(LogLevel logLevel, String msg, Boolean includeTime = false, String debugInfo = null)
        {
            return MethodLogger.LogBegin(logLevel, msg, includeTime, debugInfo);
        }

        internal static MethodLogger LogInfoBegin(String msg, Boolean includeTime = false, String debugInfo = null)
        {
            return MethodLogger.LogInfoBegin(msg, includeTime, debugInfo);
        }

        internal static MethodLogger LogDebugBegin(String msg, Boolean includeTime = false, String debugInfo = null)
        {
            return MethodLogger.LogDebugBegin(msg, includeTime, debugInfo);
        }

        internal static void LogEnd(MethodLogger methodLogger, String debugInfo = null)
        {
            MethodLogger.LogEnd(methodLogger, debugInfo);
        }

        private Logger()
        {
            try
            {
                _logger = DotNetLogger.GetInstance();
                Refresh();
            }
            catch (Exception e)
            {
                Trace.WriteLine("Logger constructor error: " + e.StackTrace);
                throw;
            }
        }

        public override LogLevel LogLevel
        {
            get { return _logger.LogLevel; }
            set { _logger.LogLevel = value; }
        }

        public override bool IsInformation(String debugInfo = null)
        {
            return _logger.IsInformation(debugInfo);
        }

        public override bool IsDebug(String debugInfo = null)
        {
            return _logger.IsDebug(debugInfo);
        }

        public override void LogError(String message, Exception e = null)
        {
            _logger.LogError(message, e);
        }

        public override void LogWarning(String message, Exception e = null)
        {
            _logger.LogWarning(message, e);
        }

        public override void LogInfo(String message)
        {
            _logger.LogInfo(message);
        }

        public override void LogDebug(String message)
        {
            _logger.LogDebug(message);
        }

        /// <summary>
        /// Off and any level not listed are dropped without output.
        /// </summary>
        internal void Log(LogLevel level, String message)
        {
            switch (level)
            {
                case LogLevel.Info:
                    _logger.LogInfo(message);
                    break;
                case LogLevel.Error:
                    _logger.LogError(message);
                    break;
                case LogLevel.Warning:
                    _logger.LogWarning(message);
                    break;
                case LogLevel.Debug:
                    _logger.LogDebug(message);
                    break;
            }
        }

        public sealed override void Refresh()
        {
            _logger.Refresh();
        }

        /// <summary>
        /// Handle returned by the Begin methods and passed to LogEnd; it keeps the message, the
        /// level and an optional start time between the two calls.
        /// </summary>
        internal class MethodLogger
        {
            private readonly String Message;
            /// <summary>
            /// Set only when includeTime is true; a null value leaves the time out of the END line.
            /// </summary>
            private DateTime? StartTime;
            private Logger Logger;
            private LogLevel Level;
            
            private MethodLogger(String msg) 
            {
                Message = msg;
            }

            internal static MethodLogger LogInfoBegin(String msg, Boolean includeTime = false, String debugInfo = null)
            {
                return LogBegin(LogLevel.Info, msg, includeTime, debugInfo);
            }

            internal static MethodLogger LogDebugBegin(String msg, Boolean includeTime = false, String debugInfo = null)
            {
                return LogBegin(LogLevel.Debug, msg, includeTime, debugInfo);
            }

            internal static MethodLogger LogWarningBegin(String msg, Boolean includeTime = false, String debugInfo = null)
            {
                return LogBegin(LogLevel.Warning, msg, includeTime, debugInfo);
            }
           
            internal static MethodLogger LogBegin(LogLevel level, String msg, Boolean includeTime = false, String debugInfo = null)
            {
                MethodLogger logger = new MethodLogger(msg) { Level = level, Logger = GetInstance() };
                // The debugInfo check changes only the BEGIN line's level; the stored Level keeps
                // the requested one for END.
                LogLevel actualLevel = IsDebugAsError(debugInfo) ? LogLevel.Error : level;
                logger.Logger.Log(actualLevel, new StringBuilder().Append("BEGIN ").Append(msg).ToString());
                if (includeTime)
                {
                    logger.StartTime = DateTime.Now;
                }
                return logger;
            }

            /// <summary>
            /// A null handle is ignored. The END level is Error when this call's debugInfo passes
            /// the check and otherwise the level from Begin, so callers pass the same debugInfo to
            /// both calls to keep the pair at one level.
            /// </summary>
            internal static void LogEnd(MethodLogger logger, String debugInfo = null)
            {
                if (logger == null)
                {
                    return;
                }
                if (IsDebugAsError(debugInfo))
                {
                    logger.LogEnd(LogLevel.Error);
                    return;
                }
                logger.LogEnd();
            }

            internal void LogEnd(LogLevel level)
            {
                // For message "Save" with timing on, this gives "END Save : time=" followed by the
                // value from Utils.GetElapsedMillis.
                String message = new StringBuilder()
                .Append("END ").Append(Message)
                .Append(StartTime != null ? " : time=" + Utils.GetElapsedMillis(StartTime.Value) : "")
                .ToString();
                Logger.Log(level, message);
            }

            internal void LogEnd()
            {
                LogEnd(Level);
            }
        }
    }
}
