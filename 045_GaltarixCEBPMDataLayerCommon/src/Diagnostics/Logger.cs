using System.Diagnostics;
using Galtarix.TA.Logging;

namespace Galtarix.CEBPM.DataLayer.Common.Diagnostics
{
    /// <summary>
    /// The logger of the data layer. Each area of the data layer writes to its own trace source of
    /// the trace logging configuration.
    /// </summary>
    public sealed class Logger : LoggerBase
    {
        private Logger(TraceSource trace) : base(trace)
        {
        }

        /// <summary>Gets the logger of the data layer assemblies.</summary>
        /// <typeparam name="T">A type of the assembly that logs.</typeparam>
        public static Logger GetAssemblyLogger<T>()
        {
            return new Logger(TraceLogSources.GetSource(TraceLogConstants.CaptureDLTraceSource));
        }

        /// <summary>Gets the logger of the data layer imaging.</summary>
        public static Logger GetDataLayerImagingLogger()
        {
            return new Logger(TraceLogSources.GetSource(TraceLogConstants.CaptureDLImagingTraceSource));
        }

        /// <summary>Gets the logger of the data layer extensions.</summary>
        public static Logger GetDataLayerExtensionsLogger()
        {
            return new Logger(TraceLogSources.GetSource(TraceLogConstants.CaptureDLExtTraceSource));
        }

        /// <summary>Gets the logger of the data layer logical extensions.</summary>
        public static Logger GetDataLayerLogicalExtensionsLogger()
        {
            return new Logger(TraceLogSources.GetSource(TraceLogConstants.CaptureDLLogExtTraceSource));
        }
    }
}
