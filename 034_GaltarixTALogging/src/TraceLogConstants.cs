using System;
using System.Collections.Concurrent;

namespace Galtarix.TA.Logging
{
    /// <summary>
    /// Names of trace sources, output formats and defaults shared by all listeners.
    /// </summary>
    public static class TraceLogConstants
    {
        /// <summary>
        /// Default log file
        /// </summary>
        public const string DefaultLoggingFile = "Trace_Logging.log";

        /// <summary>
        /// Application insights type
        /// </summary>
        public const string ApplicationInsights = "app-insights";

        /// <summary>
        /// File type
        /// </summary>
        public const string File = "file";

        /// <summary>
        /// Constant for colon
        /// </summary>
        public const char Colon = ':';

        /// <summary>
        /// BPM trace source
        /// </summary>
        public const string BPMTraceSource = "BPM";

        /// <summary>
        /// BPM Unity trace source
        /// </summary>
        public const string BPMUnityTraceSource = "BPM_Unity";

        /// <summary>
        /// BPM Unity With IO trace source
        /// </summary>
        public const string BPMUnityWithIOTraceSource = "BPM_UnityWithIO";

        /// <summary>
        /// BPM Core Worker trace source
        /// </summary>
        public const string BPMCoreWorkerTraceSource = "BPM_CoreWorker";

        /// <summary>
        /// TransServer trace source
        /// </summary>
        public const string TransServerTraceSource = "TransServer";

        /// <summary>
        /// TransServerPerf trace source
        /// </summary>
        public const string TransServerPerfTraceSource = "TransServer_Perf";

        /// <summary>
        /// TransConfig trace source
        /// </summary>
        public const string TransConfigTraceSource = "TransConfig";

        /// <summary>
        /// CaptureDL trace source
        /// </summary>
        public const string CaptureDLTraceSource = "CaptureDL";

        /// <summary>
        /// CaptureDLImaging trace source
        /// </summary>
        public const string CaptureDLImagingTraceSource = "CaptureDL_Imaging";

        /// <summary>
        /// CaptureDLExt trace source
        /// </summary>
        public const string CaptureDLExtTraceSource = "CaptureDL_Ext";

        /// <summary>
        /// CaptureDLLogExt trace source
        /// </summary>
        public const string CaptureDLLogExtTraceSource = "CaptureDL_LogExt";

        /// <summary>
        /// CaptureDS trace source
        /// </summary>
        public const string CaptureDSTraceSource = "CaptureDS";

        /// <summary>
        /// Reporting trace source
        /// </summary>
        public const string ReportingTraceSource = "Reporting";

        /// <summary>
        /// Text type
        /// </summary>
        public const string TextFileType = "text";

        /// <summary>
        /// Xml Type
        /// </summary>
        public const string XmlFileType = "xml";

        /// <summary>
        /// Dot
        /// </summary>
        public const char Dot = '.';

        /// <summary>
        /// Colon followed by space
        /// </summary>
        public const string ColonWithSpace = ": ";

        /// <summary>
        /// Hyphen
        /// </summary>
        public const string Hyphen = " - ";

        /// <summary>
        /// Time
        /// </summary>
        public const string Time = "Time: ";

        /// <summary>
        /// Thread Id
        /// </summary>
        public const string ThreadId = "ThreadID: ";

        /// <summary>
        /// Tenant Code
        /// </summary>
        public const string TenantCode = "Tenant: ";

        /// <summary>
        /// Environment Name
        /// </summary>
        public const string Environment = "Env: ";

        /// <summary>
        /// Production Environment Name
        /// </summary>
        public const string ProductionEnvironment = "live";

        /// <summary>
        /// Production Environment
        /// </summary>
        public const string ProductionEnvironmentName = "Production";

        /// <summary>
        /// Space text
        /// </summary>
        public const char Space = ' ';

        /// <summary>
        /// Default max file size in KB
        /// </summary>
        public const long MaxFileSizeKB = 5120;

        /// <summary>
        /// Default max no. of files
        /// </summary>
        public const long MaxNoOfFiles = 10;
        
        /// <summary>
        /// Collection of supported trace sources
        /// </summary>
        public static string[] LoggingSources
        {
            get
            {
                // A new array is built on each read, so callers cannot change the list of
                // supported sources.
                return new string[] { BPMTraceSource, BPMCoreWorkerTraceSource, BPMUnityTraceSource, BPMUnityWithIOTraceSource, TransServerTraceSource, TransServerPerfTraceSource, TransConfigTraceSource,
                CaptureDLTraceSource, CaptureDLImagingTraceSource, CaptureDLExtTraceSource, CaptureDLLogExtTraceSource, CaptureDSTraceSource, ReportingTraceSource};
            }
        }
    }
}
