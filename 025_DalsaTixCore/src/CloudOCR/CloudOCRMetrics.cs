/*
 * Sends three usage metrics as named Application Insights events, each carrying string properties
 * formatted with the invariant culture.
 */
using System;

namespace DalsaTix.Core.CloudOCR
{
    public static class CloudOCRMetrics
    {
        /// <summary>
        /// Logs the document size for a given API Key which passed through OCR service.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="fileLength"></param>
        public static void TrackDocumentSizeMetric(string apiKey, long fileLength)
        {
            // 1048576 is 1024 × 1024, so bytes become mebibytes; for example 2,500,000 bytes gives
            // 2.384185…, which rounds to 2.384, and exact midpoints round to even.
            double documentSize = fileLength / 1048576d;
            documentSize = Math.Round(documentSize, 3);
            var eventArgsDictionary = new System.Collections.Generic.Dictionary<string, string>();
            eventArgsDictionary.Add("ApiKey", apiKey);
            // The invariant culture keeps a dot as decimal separator, so the value reads 2.384
            // rather than 2,384 on any server culture.
            eventArgsDictionary.Add("SizeInMB", Convert.ToString(documentSize, System.Globalization.CultureInfo.InvariantCulture));
            DalsaTix.Azure.Common.Logging.ApplicationInsightsLogging.TrackEvent("Input document size", eventArgsDictionary);
        }

        /// <summary>
        /// Logs the overused volume for a given API Key.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="overusedVolume"></param>
        public static void TrackPageVolumeAllocationUsedMetric(string apiKey, long overusedVolume)
        {
            // Zero and negative values send nothing, so the event appears only when the allocation
            // was exceeded.
            if (overusedVolume > 0)
            {
                var eventArgsDictionary = new System.Collections.Generic.Dictionary<string, string>();
                eventArgsDictionary.Add("ApiKey", apiKey);
                eventArgsDictionary.Add("VolumeOverused", Convert.ToString(overusedVolume, System.Globalization.CultureInfo.InvariantCulture));
                DalsaTix.Azure.Common.Logging.ApplicationInsightsLogging.TrackEvent("Overused page volume allocation", eventArgsDictionary);
            }
        }

        /// <summary>
        /// Logs the outstanding ocr tasks to be processed.
        /// </summary>
        /// <param name="outstandingWorkerTasks"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        public static void TrackOutstandingWorkerTasksMetric(int outstandingWorkerTasks)
        {
            // Every call writes a log line and then sends the event, even when the count is zero.
            DalsaTix.Common.Logging.Logger.LogMessage("TrackOutstandingWorkerTasksMetric >> tracking metric {0} with value {1}", "OutstandingOcrTasksToProcess", outstandingWorkerTasks);
            var eventArgsDictionary = new System.Collections.Generic.Dictionary<string, string>();
            eventArgsDictionary.Add("OutstandingOcrTasksToProcess", System.Convert.ToString(outstandingWorkerTasks, System.Globalization.CultureInfo.InvariantCulture));
            Azure.Common.Logging.ApplicationInsightsLogging.TrackEvent("Outstanding ocr tasks to be processed", eventArgsDictionary);
        }
    }
}
