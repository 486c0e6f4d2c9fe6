/*
 * Sends a named custom event with string properties to Application Insights through a new
 * TelemetryClient, passing any exception to ExceptionHandler.ProcessException rather than
 * rethrowing it here.
 */
using DalsaTix.Common.ErrorHandling;
using Microsoft.ApplicationInsights;
using System;
using System.Collections.Generic;

namespace DalsaTix.Azure.Common.Logging
{
    public static class ApplicationInsightsLogging
    {
        public static void TrackEvent(string eventName, IDictionary<string, string> metrics)
        {
            try
            {
                TelemetryClient telemetry = new TelemetryClient();
                telemetry.TrackEvent(eventName, metrics);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
            }
        }
    }
}
