/*
 * Logger that writes to a System.Diagnostics TraceSource named in the constructor. LogLevel is
 * converted to and from the source's switch level through DotNetLogger. Every Log method ends in
 * LogMessage, which writes only when the switch allows that event type. IsInformation and IsDebug
 * also return true when the base class sees the DebugAsError marker. Refresh does nothing.
 */
using System;
using System.Diagnostics;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    internal class TraceSourceLogger : BaseLogger
    {
        public const string DocumentServicesTrace = "Galtarix.CEBPM.ThinClient.DocumentServices";
        public const string ReportingTrace = "Galtarix.CEBPM.ThinClient.DocumentServices.Reporting";

        private readonly TraceSource _traceSource;

        public TraceSourceLogger(string traceSource)
        {
            try
            {
                _traceSource = new TraceSource(traceSource);
            }
            catch (Exception e)
            {
                // Writes only the stack trace to the default Trace output and then rethrows, so
                // the caller still receives the construction failure.
                System.Diagnostics.Trace.WriteLine("TraceSourceLogger[" + traceSource + "] constructor error: " + e.StackTrace);
                throw;
            }
        }
        
        public override LogLevel LogLevel
        {
            get
            {
                return DotNetLogger.FromDotNetLevel(_traceSource.Switch.Level);
            }
            set
            {
                _traceSource.Switch.Level = DotNetLogger.ToDotNetLevel(value);    
            }
        }

        public override bool IsInformation(string debugInfo = null)
        {
            // Can return true because of the DebugAsError marker while LogInfo still drops the
            // message, since LogMessage checks only the switch.
            return _traceSource.Switch.ShouldTrace(TraceEventType.Information) || base.IsInformation(debugInfo);
        }

        public override bool IsDebug(string debugInfo = null)
        {
            return _traceSource.Switch.ShouldTrace(TraceEventType.Verbose) || base.IsDebug(debugInfo);
        }

        public override void LogError(string message, Exception e = null)
        {
            // The exception, if any, is merged into the message text by LogUtils before it is
            // written.
            string msg = LogUtils.FormatMessage(message, e);
            LogMessage(TraceEventType.Error, msg);
        }

        public override void LogWarning(string message, Exception e = null)
        {
            string msg = LogUtils.FormatMessage(message, e);
            LogMessage(TraceEventType.Warning, msg);
        }

        public override void LogInfo(string message)
        {
            LogMessage(TraceEventType.Information, message);
        }

        public override void LogDebug(string message)
        {
            // Only debug messages get the DotNetLogger date prefix.
            LogMessage(TraceEventType.Verbose, DotNetLogger.GetDate() + message);
        }

        protected void LogMessage(TraceEventType eventType, string message)
        {
            if (_traceSource.Switch.ShouldTrace(eventType))
            {
                // Every event is written with id 0.
                _traceSource.TraceEvent(eventType, 0, message);
            }
        }

        public override void Refresh() {}
    }
}
