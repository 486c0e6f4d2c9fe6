// Stands in for Microsoft.ApplicationInsights.TraceListener (not served): a trace listener that
// sends what it is given to Application Insights as trace telemetry, through the served
// Microsoft.ApplicationInsights client (which sends nothing while no instrumentation key is set).
using System.Diagnostics;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace Microsoft.ApplicationInsights.TraceListener
{
    /// <summary>
    /// Sends each message given to Write or WriteLine, and each trace event that passes the
    /// listener's filter, as Application Insights trace telemetry, with critical, error, warning
    /// and verbose events keeping their severity and all others sent as information.
    /// </summary>
    public class ApplicationInsightsTraceListener : System.Diagnostics.TraceListener
    {
        private readonly TelemetryClient telemetryClient = new TelemetryClient(TelemetryConfiguration.CreateDefault());

        public override void Write(string message)
        {
            this.telemetryClient.TrackTrace(message);
        }

        public override void WriteLine(string message)
        {
            this.telemetryClient.TrackTrace(message);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            if (this.Filter == null || this.Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
            {
                this.telemetryClient.TrackTrace(message, ToSeverity(eventType));
            }
        }

        public override void Flush()
        {
            this.telemetryClient.Flush();
        }

        private static SeverityLevel ToSeverity(TraceEventType eventType)
        {
            switch (eventType)
            {
                case TraceEventType.Critical:
                    return SeverityLevel.Critical;
                case TraceEventType.Error:
                    return SeverityLevel.Error;
                case TraceEventType.Warning:
                    return SeverityLevel.Warning;
                case TraceEventType.Verbose:
                    return SeverityLevel.Verbose;
                default:
                    return SeverityLevel.Information;
            }
        }
    }
}
