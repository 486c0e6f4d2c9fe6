namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using DalsaTix.Common.Logging;
    using Model;
    using Model.Interfaces.Services;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// UTILITY - ExchangeEvents Task Worker - executes the Sync Items code towards the end of the polling interval
    /// </summary>
    public class ExchangeEventsWorker : TaskWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeEventsWorker"/> class.
        /// </summary>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="threadPools">The thread pools.</param>
        public ExchangeEventsWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools)
            : base(workerTask, threadPools)
        {
        }

        /// <summary>
        /// Does the work.
        /// </summary>
        /// <param name="waitTime">Time interval before calling out again</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="takenTimeoutPeriodInSeconds">The taken timeout period in seconds.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            try
            {
                using (CoreServiceChannelFactory<IExchangeIntegrationService> channelFactory =
                    CoreServicesCommunicator.CreateExchangeIntegrationServiceChannelFactory())
                {
                    IExchangeIntegrationService serviceChannel = channelFactory.CreateChannel();
                    // The stored DataXML is sent to the service, and whatever it returns replaces
                    // it. The service owns the format of this state between calls.
                    this.SystemWorkerTask.DataXML = serviceChannel.ExecuteExchangeSyncItems(this.SystemWorkerTask.DataXML);
                    // waitTime is set only on success. After an exception, the value passed in is
                    // used, which is a zero TimeSpan when the caller relies on the default.
                    waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(true, ex);
            }

            // Only waitTime is passed on. currentTime and takenTimeoutPeriodInSeconds are not
            // forwarded to the base class.
            base.DoWork(waitTime);
        }
    }
}
