/*
 * Runs one monitoring pass and records when it happened on the server. Runtime settings are built
 * from the system task's interval and the server's monitor settings. The last recorded monitor
 * runtime is then read through the server service and stored as PreviousMonitorTime before
 * Monitor.Run uses the settings. Afterwards this pass's CurrentMonitorTime is written back as the
 * last runtime, so the next pass receives it as its previous time.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Monitor;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Monitor;

    using Factories = DalsaTix.Core.Model.Factories;
    using Interfaces = DalsaTix.Core.Model.Interfaces;

    /// <summary>
    /// Monitor worker.
    /// </summary>
    public class MonitoringWorker : TaskWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoringWorker"/> class.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="threadPools">The thread pools.</param>
        public MonitoringWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Do work.
        /// </summary>
        /// <param name="waitTime">The wait time.</param>
        /// <param name="currentTime">The current time.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            // If building the settings throws, waitTime keeps the caller's value, which is zero
            // when none was passed. Otherwise it is the system task's interval.
            try
            {
                // create monitoring runtime settings object
                MonitorRuntimeSettings monitorRuntimeSettings = this.GetMonitorRuntimeSettings();

                // Set next run time from the worker task
                waitTime = monitorRuntimeSettings.WaitTime;

                // The last-runtime read and update go through the same channel, and the factory is
                // disposed when the block ends.
                using (Factories.CoreServiceChannelFactory<Interfaces.Services.IServerService> scFactory = Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    Interfaces.Services.IServerService sc = scFactory.CreateChannel();

                    // Read the last monitor runtime value.
                    DateTime previousMonitorTime = sc.GetLastMonitorRuntime(CoreWorker.SystemSessionId);

                    // Set the previous monitor time value in the runtime settings object.
                    monitorRuntimeSettings.PreviousMonitorTime = previousMonitorTime;

                    // If Run throws, the update below is skipped, so the next pass receives the
                    // same previous time again.
                    new Monitor().Run(monitorRuntimeSettings);

                    // Update the last monitor runtime value.
                    sc.UpdateLastMonitorRuntime(CoreWorker.SystemSessionId, monitorRuntimeSettings.CurrentMonitorTime);
                }
            }
            catch (Exception ePent)
            {
                // Reported and swallowed so the worker still reaches base.DoWork.
                ExceptionHandler.ProcessException(true, ePent);
            }

            base.DoWork(waitTime);
        }

        /// <summary>
        /// Get monitor runtime settings.
        /// </summary>
        /// <returns>Monitor runtime settings object.</returns>
        private MonitorRuntimeSettings GetMonitorRuntimeSettings()
        {
            // The settings for a live pass: the wait interval, the start time, idle limits and
            // calendar flags.
            MonitorRuntimeSettings monitorRuntimeSettings = new MonitorRuntimeSettings();
            MonitorSettings monitorSetting = GlobalSettings.ServerSettings.MonitorSetting;

            monitorRuntimeSettings.WaitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);
            // Taken before the previous time is read and the monitor runs, and this start time,
            // not the finish time, is what gets stored as the last runtime.
            monitorRuntimeSettings.CurrentMonitorTime = DateTime.Now;
            monitorRuntimeSettings.RaisePriorityTimeInHours = monitorSetting.RaisePriorityTimeInHours;
            monitorRuntimeSettings.MonitorTimeInSecs = this.SystemWorkerTask.IntervalPeriodInSeconds;
            // ResourceIdlePeriod picks the unit of ResourceIdleTime: 1 means hours and 2 means
            // minutes. Any other value leaves ResourceIdleTimeInSecs unset.
            if (monitorSetting.ResourceIdlePeriod == 1 || monitorSetting.ResourceIdlePeriod == 2)
            {
                if (monitorSetting.ResourceIdlePeriod == 1)
                {
                    // Hours to seconds: an idle time of 3 gives 3 × 3600 = 10800.
                    TimeSpan ts = new TimeSpan((int)monitorSetting.ResourceIdleTime, 0, 0);
                   monitorRuntimeSettings.ResourceIdleTimeInSecs = (int)ts.TotalSeconds;
                }
                else
                {
                    // Minutes to seconds: an idle time of 3 gives 180.
                    TimeSpan ts = new TimeSpan(0, (int)monitorSetting.ResourceIdleTime, 0);
                    monitorRuntimeSettings.ResourceIdleTimeInSecs = (int)ts.TotalSeconds;
                }
            }

            // A live run, not a simulation: no simulation id, and the simulation calendar flag is
            // off.
            monitorRuntimeSettings.SimulationId = null;
            monitorRuntimeSettings.SimulationStartTime = DateTime.Now;
            monitorRuntimeSettings.UseBusinessCalendarForSimulation = false;
            // The business calendar flag follows the server settings, while the BusinessCalendar
            // object itself is left null here.
            monitorRuntimeSettings.UseBusinessCalendar = GlobalSettings.ServerSettings.UseBusinessCalendar;
            monitorRuntimeSettings.BusinessCalendar = null;
            return monitorRuntimeSettings;
        }
    }
}
