/*
 * Reports processing gauges and error events to Application Insights. Initialize must succeed
 * first: it sets the instrumentation key, creates the TelemetryClient and registers FireMetrics
 * with the shared TimedTasksDispatcher. The two gauge methods only store the latest count.
 * FireMetrics later sends whatever values are stored at that moment, while each error method sends
 * its event at once. Telemetry exceptions are logged as warnings and never reach the caller.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.JALBEVIA.CPUServer.Core.Execution;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;

namespace Galtarix.JALBEVIA.CPUServer.ServiceHost
{
    internal class AppInsightsTracker : IEventTracker
    {
        private static readonly Logger Logger = Logger.GetTransServerLogger();

        private const string OutstandingDocumentsToProcessEvent = "OutstandingDocumentsToProcess";
        private const string AvailableSlotsForProcessingEvent = "AvailableSlotsForProcessing";
        private const string ImageProcessingErrorEvent = "ImageProcessingError";
        private const string UnrecognizedImageFormatErrorEvent = "UnrecognizedImageFormatError";
        private const string PdfCompressionFailureErrorEvent = "PdfCompressionFailureError";

        private TelemetryClient _telemetryClient;
        /// <summary>
        /// Starts at 0, and only the most recent value is kept, so when several updates arrive
        /// between two metric sends, only the final one is reported.
        /// </summary>
        private int _outstandingDocumentsToProcess;
        private int _availableSlotsForProcessing;

        public bool Initialize()
        {
            try
            {
                // Writes to the process-wide active configuration, so it affects every
                // TelemetryClient created from it; the key is an empty string when the setting is
                // absent.
                TelemetryConfiguration.Active.InstrumentationKey = Utilities.GetConfigItem("AppInsightsInstrumentationKey", string.Empty);
                _telemetryClient = new TelemetryClient(); 
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Error during TelemetryConfiguration: " + ex.Message);
                // On failure nothing is scheduled, and the caller should not install this tracker.
                return false;
            }

            // Seconds between metric sends, 300 when the AppInsightsRecordingIntervalInSecs
            // setting is absent.
            var fireMetricsIntervalInSecs = Utilities.GetConfigItem("AppInsightsRecordingIntervalInSecs", 300);
            Singleton<TimedTasksDispatcher>.Instance.ScheduleAction("Report metrics to Application Insights", FireMetrics, TimeSpan.FromSeconds(fireMetricsIntervalInSecs));
            return true;
        }

        public void OutstandingDocumentsToProcess(int documentsToProcess)
        {
            _outstandingDocumentsToProcess = documentsToProcess;
        }

        public void AvailableSlotsForProcessing(int availableSlots)
        {
            _availableSlotsForProcessing = availableSlots;
        }

        public void ImageProcessingError()
        {
            try
            {
                // Sent with no properties or measurements, so only the event name identifies the
                // error.
                _telemetryClient.TrackEvent(ImageProcessingErrorEvent, default(Dictionary<string, string>), default(Dictionary<string, double>));
            }
            catch (Exception ex)
            {
                Logger.LogWarning("TrackEvent error: " + ex.Message);
            }
        }

        public void UnrecognizedImageFormatError()
        {
            try
            {
                _telemetryClient.TrackEvent(UnrecognizedImageFormatErrorEvent, default(Dictionary<string, string>), default(Dictionary<string, double>));
            }
            catch (Exception ex)
            {
                Logger.LogWarning("TrackEvent error: " + ex.Message);
            }
        }

        public void PdfCompressionFailureError()
        {
            try
            {
                _telemetryClient.TrackEvent(PdfCompressionFailureErrorEvent, default(Dictionary<string, string>), default(Dictionary<string, double>));
            }
            catch (Exception ex)
            {
                Logger.LogWarning("TrackEvent error: " + ex.Message);
            }
        }

        private void FireMetrics()
        {
            try
            {
                // Sends both stored gauges under their metric names; if the first call throws, the
                // second is skipped for that round.
                _telemetryClient.TrackMetric(OutstandingDocumentsToProcessEvent, _outstandingDocumentsToProcess);
                _telemetryClient.TrackMetric(AvailableSlotsForProcessingEvent, _availableSlotsForProcessing);
            }
            catch (Exception ex)
            {
                Logger.LogWarning("TrackMetric error: " + ex.Message);
            }
        }
    }
}
