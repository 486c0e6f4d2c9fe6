using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Galtarix.TA.Logging
{
    using Galtarix.TA.Logging.Utilities;

    /// <summary>
    /// Custom Text Writer Trace Listener which inherits TextWriterTraceListener and overrides TraceEvent method
    /// </summary>
    public class CustomTextWriterTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// Per instance, so Dispose on an instance disposes only the stream that instance created.
        /// </summary>
        private LogFileStream _logFileStream;
        
        private RolloverLogFileStream _rolloverLogFileStream;

        /// <summary>
        /// Property to fetch the tenant information
        /// </summary>

        public static ITenantDetailsRetriever TenantDetailsRetriever { get; set; }

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomTextWriterTraceListener()
        {
        }

        /// <summary>
        /// Constructor with fileName
        /// </summary>
        /// <param name="fileName">File name</param>
        public CustomTextWriterTraceListener(string fileName) :
            this(new LogFileStream(fileName))
        {
        }

        private CustomTextWriterTraceListener(LogFileStream logFileStream) :
            base(logFileStream)
        {
            _logFileStream = logFileStream;
        }

        private CustomTextWriterTraceListener(RolloverLogFileStream rolloverLogFileStream) :
            base(rolloverLogFileStream)
        {
            _rolloverLogFileStream = rolloverLogFileStream;
        }

        /// <summary>
        /// Constructor with fileName, maxfile size, max number of files
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="maxFileSize">Max file Size</param>
        /// <param name="maxNoOfFiles">Max Number of files</param>
        public CustomTextWriterTraceListener(string fileName, long maxFileSize, long maxNoOfFiles) :
            this(new RolloverLogFileStream(fileName, maxFileSize, maxNoOfFiles))
        {
        }

        #endregion

        #region overridden methods

        /// <summary>
        /// Traces event for specified event cache, source,trace Event type, id, and message
        /// </summary>
        /// <param name="eventCache">Event cache</param>
        /// <param name="source">source</param>
        /// <param name="eventType">Event type</param>
        /// <param name="id">Id</param>
        /// <param name="message">Message</param>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            // With no retriever set, both values fall back to empty and the tenant and environment
            // block below is skipped.
            var tenantCode = TenantDetailsRetriever?.GetTenantCode() ?? string.Empty;
            var environmentName = TenantDetailsRetriever?.GetEnvironmentName() ?? string.Empty;

            StringBuilder buffer = new StringBuilder();
            buffer.Append(source);
            buffer.Append(' ');
            buffer.Append(eventType);
            buffer.Append(TraceLogConstants.ColonWithSpace);
            buffer.Append(TraceLogConstants.Time);
            // Format "H:m:ss.fff" does not pad hours or minutes, so 9:05 becomes "9:5:00.000"; log
            // parsers must not assume fixed width.
            buffer.Append(eventCache.DateTime.ToLocalTime().ToString("yyyy-MM-dd H:m:ss.fff", CultureInfo.InvariantCulture));
            buffer.Append(TraceLogConstants.Hyphen);
            buffer.Append(TraceLogConstants.ThreadId);
            buffer.Append(eventCache.ThreadId);
            buffer.Append(TraceLogConstants.Hyphen);

            // Environment is written only when a tenant code exists; an environment without a
            // tenant is never shown.
            if (!string.IsNullOrEmpty(tenantCode))
            {
                buffer.Append(TraceLogConstants.TenantCode);
                buffer.Append(tenantCode);
                buffer.Append(TraceLogConstants.Hyphen);
                buffer.Append(TraceLogConstants.Environment);

                // Exact, case-sensitive match: only "live" is shown as "Production", while "Live"
                // stays as given.
                if (environmentName == TraceLogConstants.ProductionEnvironment)
                {
                    environmentName = TraceLogConstants.ProductionEnvironmentName;
                }

                buffer.Append(environmentName);
                buffer.Append(TraceLogConstants.Hyphen);
            }

            buffer.Append(message);
            // The whole line goes through a single WriteLine, so the rollover stream receives one
            // entry per event rather than fragments.
            WriteLine(buffer.ToString());
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">To dispose the object</param>
        protected override void Dispose(bool disposing)
        {
            // base.Dispose flushes and closes the writer first; the streams are disposed after it.
            // The wrappers swallow exceptions from writes after close.
            base.Dispose(disposing);

            if (disposing)
            {
                //Dispose file log streams
                _logFileStream?.Dispose();
                _rolloverLogFileStream?.Dispose();
            }
        }

        #endregion
    }
}
