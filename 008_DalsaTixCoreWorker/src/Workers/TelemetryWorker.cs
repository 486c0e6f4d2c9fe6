/*
 * Posts telemetry for a time window to the core server service, unless the telemetry opt-out
 * setting is enabled. Task state, made up of the last run time and the tenant licenses, is kept as
 * XML in DataXML. It is read at the start of a pass, updated from the service call, and written
 * back at the end. Errors are logged and passed to the exception handler, and the next wait is the
 * configured interval in every case.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Worker.Workers
{
    public class TelemetryWorker : TaskWorker
    {
        public TelemetryWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) :
      base(workerTask, threadPools)
        {
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
            MessageId = "System.String.Format(System.String,System.Object)",
            Justification = "For interpolated strings, no need to pass culture.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to catch all the errors")]
        [SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId =
            "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "For logging, literal strings are passed")]
        public override void DoWork(TimeSpan waitTime, DateTime? currentTime, int? takenTimeoutPeriodInSeconds)
        {
            try
            {
                Logger
                    .LogMessage("Telemetry - collecting telemetry data...", LogCategory.Application);

                if (!GlobalSettings.IsTelemetryOptOutSettingEnabled())
                {

                    TelemetryTaskData data = this.GetTaskData(this.SystemWorkerTask.DataXML);

                    DateTime now = DateTime.Now;
                    using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        var client = factory.CreateChannel();

                        // The window starts at the previous run time, or one interval back on the
                        // first run. For example, with a 3600 second interval and no saved run at
                        // 10:00, the window is 09:00 to 10:00.
                        var start = data.LastRunDateTime != DateTime.MinValue ?
                                    data.LastRunDateTime : now.Subtract(TimeSpan.FromSeconds(this.SystemWorkerTask.IntervalPeriodInSeconds));

                        // This change only reaches DataXML after PostTelemetryData returns. If the
                        // post throws, the stored run time stays old and the next window still
                        // starts from it.
                        data.LastRunDateTime = now;
                        // The licenses go through a local variable because a property cannot be
                        // passed by ref. The value the service hands back is stored on the task
                        // data.
                        var tenantLicenses = data.TelemetryLicenses;
                        client.PostTelemetryData(start, now, GlobalSettings.GetTenantCode(), ref tenantLicenses);
                        data.TelemetryLicenses = tenantLicenses;
                        this.SystemWorkerTask.DataXML = XmlConverter.ConvertToXml(data);
                    }
                    Logger
                        .LogMessage("Telemetry - posted data to Telemetry service.", LogCategory.Application);
                }
                else
                {
                    Logger.LogMessage($"Telemetry is not enabled!", LogCategory.Application);
                }
            }
            catch (System.Exception exc)
            {
                Logger.LogMessage(string.Format("Error occurred while processing Telemetry data: {0}", exc), LogCategory.Error);
                ExceptionHandler.ProcessException(true, exc);
            }

            waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);

            base.DoWork(waitTime, currentTime, takenTimeoutPeriodInSeconds);
        }

        /// <summary>
        /// Returns a new TelemetryTaskData when the XML is null or empty, otherwise the object
        /// converted from it.
        /// </summary>
        private TelemetryTaskData GetTaskData(string xml)
        {
            TelemetryTaskData data = new TelemetryTaskData();
            if (!string.IsNullOrEmpty(xml))
            {
                data = (TelemetryTaskData)XmlConverter.ConvertFromXml(xml, typeof(TelemetryTaskData));

            }
            return data;
        }
    }
}
