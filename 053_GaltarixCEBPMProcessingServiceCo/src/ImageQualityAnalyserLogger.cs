using System;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.Windows.ImageQualityAnalyzer;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// ImageQualityAnalyserLogger.
    /// </summary>
    public class ImageQualityAnalyserLogger : ILogger
    {
        private static readonly OldLogger Logger = OldLogger.GetCurrentAssemblyLogger();

        /// <summary>
        /// Writes an exception into log.
        /// </summary>
        /// <param name="exception">Given exception.</param>
        /// <param name="args">log arguments.</param>
        public void Error(Exception exception, object[] args)
        {
            // Only the message is logged; the stack trace and the arguments are dropped.
            Logger.LogError("Exception from image quality analyzer: {0}", exception.Message);
        }

        /// <summary>
        /// Writes debug message into log.
        /// </summary>
        /// <param name="message">given message.</param>
        public void Debug(string message)
        {
            Logger.LogVerbose("Debug from image quality analyzer: {0}", message);
        }
    }
}
