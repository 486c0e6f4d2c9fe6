using System;
using System.Diagnostics;
using System.Globalization;
using Microsoft.ApplicationInsights.TraceListener;

namespace Galtarix.TA.Logging
{
    /// <summary>
    /// This class is inherited from TraceListener to write traces using the Application Insights trace listener
    /// </summary>
    public class AppInsightsTraceListener : TraceListener
    {
        #region members

        /// <summary>
        /// Application Insights trace listener
        /// </summary>
        private ApplicationInsightsTraceListener _traceListener;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AppInsightsTraceListener()
        {
            // The wrapped listener is created once here and reused for every write; this class
            // only reshapes TraceEvent text before passing it on.
            _traceListener = new ApplicationInsightsTraceListener();
        }

        #endregion

        #region overridden methods

        /// <summary>
        /// Overridden write method to write message
        /// </summary>
        /// <param name="message">Message to be written</param>
        public override void Write(string message)
        {
            _traceListener.Write(message);
        }

        /// <summary>
        /// Overridden write line method to write message
        /// </summary>
        /// <param name="message">Message to be written</param>
        public override void WriteLine(string message)
        {
            _traceListener.WriteLine(message);
        }

        /// <summary>
        /// Overridden TraceEvent method to write trace logs for specified event
        /// </summary>
        /// <param name="eventCache"></param>
        /// <param name="source"></param>
        /// <param name="eventType"></param>
        /// <param name="id"></param>
        /// <param name="message"></param>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            // Prefixes the message with source and event type name, e.g. source "BPM", Warning, id
            // 7, "x" gives "BPM Warning: threadId: 7 : x"; the id is labelled threadId, though it
            // is the event id passed in.
            _traceListener.TraceEvent(eventCache, source, eventType, id, string.Format(CultureInfo.InvariantCulture, "{0} {1}: threadId: {2} : {3}", 
                source, Enum.GetName(typeof(TraceEventType), eventType), id, message));
        }

        #endregion
    }
}
