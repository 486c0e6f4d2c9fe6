using System;
using System.ServiceProcess;
using System.Threading;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker
{
    /// <summary>
    /// The core worker service: every CoreWorkerIntervalInSeconds it takes the due worker tasks
    /// from the core server service and hands each to the process worker task thread pool, whose
    /// threads run it through the worker the WorkerFactory creates for its task type.
    /// </summary>
    public class CoreWorker : ServiceBase
    {
        private readonly object mutex = new object();

        private CoreWorkerThreadPools threadPools;

        private Timer timer;

        private DateTime lastResetTime = DateTime.MinValue;

        public CoreWorker()
        {
            this.ServiceName = "DalsaTix Core Worker";
        }

        /// <summary>
        /// Gets the system session the worker calls the core services under.
        /// </summary>
        public static string SystemSessionId
        {
            get { return GlobalSettings.SystemSessionId; }
        }

        /// <summary>
        /// Gets or sets the call that stops the passive import inputs when the service stops.
        /// </summary>
        public static Action ShutdownPassiveInputsCallback { get; set; }

        public void StartWorker()
        {
            Logger.LogMessage("Core worker starting", LogCategory.Information);
            this.threadPools = new CoreWorkerThreadPools();
            this.timer = new Timer(state => this.ProcessWorkerTasks(), null, TimeSpan.Zero, TimeSpan.FromSeconds(ApplicationSettings.CoreWorkerIntervalInSeconds));
        }

        public void StopWorker()
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }

            if (ShutdownPassiveInputsCallback != null)
            {
                ShutdownPassiveInputsCallback();
            }

            if (this.threadPools != null)
            {
                this.threadPools.Dispose();
                this.threadPools = null;
            }

            Logger.LogMessage("Core worker stopped", LogCategory.Information);
        }

        /// <summary>
        /// Takes the due worker tasks and queues them on the process worker task thread pool;
        /// every CoreWorkerResetTaskIntervalInSeconds it first frees the tasks whose taken time ran out.
        /// </summary>
        public void ProcessWorkerTasks()
        {
            if (ApplicationSettings.IgnoreWorkerTasks || !System.Threading.Monitor.TryEnter(this.mutex))
            {
                return;
            }

            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serverService = factory.CreateChannel();
                    if ((DateTime.Now - this.lastResetTime).TotalSeconds >= ApplicationSettings.CoreWorkerResetTaskIntervalInSeconds)
                    {
                        serverService.ResetTimedOutWorkerTasks(SystemSessionId);
                        this.lastResetTime = DateTime.Now;
                    }

                    WorkerTaskFilter filter = new WorkerTaskFilter();
                    filter.SystemLevel = true;
                    filter.MaxNumberOfTasks = ApplicationSettings.CoreWorkerWorkQueueSize;
                    foreach (WorkerTask workerTask in serverService.TakeWorkerTasks(SystemSessionId, filter))
                    {
                        this.threadPools.ProcessWorkerTaskThreadPool.AddEntry(workerTask, this.threadPools, workerTask, 0);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(true, ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(this.mutex);
            }
        }

        protected override void OnStart(string[] args)
        {
            this.StartWorker();
        }

        protected override void OnStop()
        {
            this.StopWorker();
        }
    }
}
