/*
 * Four periodic workers for the core worker service. Two of them (process activities and capture
 * timeouts) take up to 50 pending tasks from the server service, turn each one into a thread-pool
 * entry and queue the batch. The other two (MFP file fetching and system cleanup) run local jobs,
 * and only outside integration server mode. Each DoWork catches and reports the exceptions its
 * work throws, then hands a wait time to base.DoWork, which is normally the SystemWorkerTask
 * interval.
 */
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.Logging;
using Galtarix.TaldeRo.Common.EnumStrings;
using Galtarix.TaldeRo.Common.Diagnostics;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Integration.Common;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Integration.Model;
using Galtarix.TaldeRo.DocumentServices;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// Moves pending process-activity tasks from the server service into
    /// ProcessActivitiesThreadPool, one pool entry per task.
    /// </summary>
    public class ProcessActivityWorker : TaskWorker
    {
        public ProcessActivityWorker( WorkerTask workerTask, CoreWorkerThreadPools threadPools )
            : base( workerTask, threadPools ) { }

        /// <summary>
        /// Takes tasks only while the pool's queue is below the configured limit. The caller's
        /// waitTime is ignored, because it is replaced by the interval before the base call.
        /// </summary>
        [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
        [SuppressMessage( "Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)" )]
        [SuppressMessage( "Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CoreWorkerMaxProcessActivitiesThreadPoolSize" )]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        public override void DoWork( TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null )
        {
            try
            {
                // Logs the configured limit on every pass, before the queue check and whether or
                // not any tasks are taken.
                Logger.LogMessage( "CoreWorkerMaxProcessActivitiesThreadPoolSize: " + ApplicationSettings.CoreWorkerMaxProcessActivitiesThreadPoolSize.ToString( CultureInfo.InvariantCulture ) );
                // The check only stops a pass once the queue reaches the limit. With limit 10 and
                // queue 9, up to 50 tasks can still be added, which leaves 59 queued.
                if( ThreadPools.ProcessActivitiesThreadPool.GetQueueSize < ApplicationSettings.CoreWorkerMaxProcessActivitiesThreadPoolSize )
                {
                    WorkerTaskFilter filter = new WorkerTaskFilter();
                    filter.SystemLevel = false;
                    filter.TaskType.Add( WorkerTaskType.ProcessActivityTask );
                    // Caps one pass at 50 tasks, however much room the pool has left.
                    filter.MaxNumberOfTasks = 50;

                    // The empty collection is replaced by the service result. A null result skips
                    // all queueing and leaves the counters unchanged.
                    WorkerTaskCollection workerTasks = new WorkerTaskCollection();
                    // The channel factory is disposed when the block ends, so the channel is used
                    // only for this one call.
                    using( var foo = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory() )
                    {
                        IServerService serverService = foo.CreateChannel();
                        workerTasks = serverService.TakeWorkerTasks( CoreWorker.SystemSessionId, filter );
                    }

                    if( workerTasks != null )
                    {
                        // Records the number of tasks taken, including any that fail XML
                        // conversion below.
                        SetPerformanceCounter( workerTasks );

                        ThreadPoolEntryCollection entries = new ThreadPoolEntryCollection();
                        foreach( WorkerTask workerTask in workerTasks )
                        {
                            ProcessActivityTaskData data = new ProcessActivityTaskData();
                            // The conversion result replaces the instance created on the line
                            // above. A task whose XML fails to convert is reported and skipped.
                            try
                            {
                                data = ( ProcessActivityTaskData )XmlConverter.ConvertFromXml( workerTask.DataXML, typeof( ProcessActivityTaskData ) );
                            }
                            catch( System.Exception ex )
                            {
                                ExceptionHandler.ProcessException( true, ex );
                                continue;
                            }

                            // The pool consumer receives the taken task alongside the three fields
                            // copied from the task data.
                            ProcessActivityInfo info = new ProcessActivityInfo();
                            info.LiveActivity = data.LiveActivity;
                            info.Creator = data.Creator;
                            info.DigitalAssistantRuleData = data.DigitalAssistantRuleData;
                            info.WorkerTask = workerTask;

                            // Each entry gets its own new lock object, so no lock is shared
                            // between entries.
                            object lockObject = new object();

                            ThreadPoolEntry entry = new ThreadPoolEntry();
                            entry.Data1 = info;
                            entry.Data2 = lockObject;
                            // The entry carries this worker's own SystemWorkerTask. The taken task
                            // travels in Data1 through info.WorkerTask.
                            entry.WorkerTask = SystemWorkerTask;
                            entry.Priority = 0;
                            entries.Add( entry );
                        }
                        // All entries are added in one call after the loop.
                        ThreadPools.ProcessActivitiesThreadPool.AddEntries( entries );
                    }
                }
            }
            catch( System.Exception ex )
            {
                // Catches failures from the service call, the counters or the pool add, so the
                // rescheduling below still runs. Tasks already taken in a failed pass are not
                // queued again by this code.
                ExceptionHandler.ProcessException(true, ex );
            }

            // The interval is read as seconds. For example, 30 gives 00:00:30, and 90 normalises
            // to 00:01:30.
            waitTime = new TimeSpan( 0, 0, SystemWorkerTask.IntervalPeriodInSeconds );
            base.DoWork( waitTime );
        }

        /// <summary>
        /// Sets the PendingWorkerProcessActivities gauge to the number of tasks just taken. Each
        /// counter is disposed after its single write.
        /// </summary>
        private void SetPerformanceCounter(WorkerTaskCollection workerTasks)
        {
            // The instance name joins the counter string with the all-tenant instance suffix for
            // this environment.
            using( Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter perfCounter = PerformanceCounters.CreateCounter( PerformanceCounterString.DataService, PerformanceCounterString.PerformanceCountersGauge,
                               PerformanceCounters.GetPerformanceString( PerformanceCounterString.PendingWorkerProcessActivities ) +
                               PerformanceCounters.GetAllTenantPerformanceCounterInstance( ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment ) ) )
            {
                perfCounter.Value = workerTasks.Count;
            }
            
            // When multi-tenant counters are enabled, the same count is also written under this
            // tenant's own instance, so both instances show the same value.
            if(DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
            {
                using( Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter perfCounter = PerformanceCounters.CreateCounter( PerformanceCounterString.DataService, PerformanceCounterString.PerformanceCountersGauge,
                               PerformanceCounters.GetPerformanceString( PerformanceCounterString.PendingWorkerProcessActivities ) +
                               PerformanceCounters.GetTenantSpecificPerformanceCounterInstance( ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true ) ) )
                {
                    perfCounter.Value = workerTasks.Count;
                }
            }
        }
    }

    /// <summary>
    /// Moves pending capture-timeout tasks from the server service into the custom job pool for
    /// that task type.
    /// </summary>
    public class ProcessCaptureTimeoutsWorker : TaskWorker
    {
        public ProcessCaptureTimeoutsWorker( WorkerTask workerTask, CoreWorkerThreadPools threadPools )
            : base( workerTask, threadPools ) { }

        [SuppressMessage( "Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        public override void DoWork( TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null )
        {
            try
            {
                // Measures the queue of the custom pool for this task type, but compares it with
                // the general CoreWorkerMaxJobThreadPoolSize rather than a setting of its own.
                if( ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize( WorkerTaskType.ProcessCaptureTimeoutsSystemTask ) < ApplicationSettings.CoreWorkerMaxJobThreadPoolSize )
                {
                    WorkerTaskFilter filter = new WorkerTaskFilter();
                    filter.SystemLevel = false;
                    filter.TaskType.Add( WorkerTaskType.ProcessCaptureTimeoutsSystemTask );
                    // As above, at most 50 tasks are taken in one pass.
                    filter.MaxNumberOfTasks = 50;

                    WorkerTaskCollection workerTasks = new WorkerTaskCollection();
                    using( var foo = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory() )
                    {
                        IServerService serverService = foo.CreateChannel();
                        workerTasks = serverService.TakeWorkerTasks( CoreWorker.SystemSessionId, filter );
                    }

                    if( workerTasks != null )
                    {
                        SetPerformanceCounter( workerTasks );

                        ThreadPoolEntryCollection entries = new ThreadPoolEntryCollection();
                        foreach( WorkerTask workerTask in workerTasks )
                        {
                            // Deserialize fills this instance in place. A task whose XML fails is
                            // reported and skipped.
                            CaptureBatchWorkerTaskData data = new CaptureBatchWorkerTaskData();
                            try
                            {
                                data.Deserialize( workerTask.DataXML );
                            }
                            catch( System.Exception ex )
                            {
                                ExceptionHandler.ProcessException( ex );
                                continue;
                            }

                            // ActivityType is the only field copied from the task data.
                            CaptureBatchInfo info = new CaptureBatchInfo();
                            info.ActivityType = data.ActivityType;
                            info.WorkerTask = workerTask;

                            object lockObject = new object();

                            ThreadPoolEntry entry = new ThreadPoolEntry();
                            entry.Data1 = info;
                            entry.Data2 = lockObject;
                            entry.WorkerTask = SystemWorkerTask;
                            entry.Priority = 0;
                            entries.Add( entry );
                        }
                        // The task type tells the manager which custom pool receives the entries.
                        // It must match the type used in the queue-size check above.
                        ThreadPools.CustomJobThreadPoolManager.AddEntries( entries, WorkerTaskType.ProcessCaptureTimeoutsSystemTask );
                    }
                }
            }
            catch( System.Exception ex )
            {
                ExceptionHandler.ProcessException( ex );
            }

            // Reschedules after the interval in seconds even when the pass failed or was skipped.
            waitTime = new TimeSpan( 0, 0, SystemWorkerTask.IntervalPeriodInSeconds );
            base.DoWork( waitTime );
        }

        /// <summary>
        /// Same two-instance gauge write as in ProcessActivityWorker, using the
        /// PendingWorkerProcessCaptureTimeouts counter.
        /// </summary>
        private void SetPerformanceCounter( WorkerTaskCollection workerTasks )
        {
            using(Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter perfCounter = PerformanceCounters.CreateCounter( PerformanceCounterString.DataService, PerformanceCounterString.PerformanceCountersGauge,
                               PerformanceCounters.GetPerformanceString( PerformanceCounterString.PendingWorkerProcessCaptureTimeouts ) +
                               PerformanceCounters.GetAllTenantPerformanceCounterInstance( ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment )) )
            {
                perfCounter.Value = workerTasks.Count;
            }
            
            if ( DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters() )
            {
                using( Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter perfCounter = PerformanceCounters.CreateCounter( PerformanceCounterString.DataService, PerformanceCounterString.PerformanceCountersGauge,
                               PerformanceCounters.GetPerformanceString( PerformanceCounterString.PendingWorkerProcessCaptureTimeouts ) +
                               PerformanceCounters.GetTenantSpecificPerformanceCounterInstance( ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true ) ) )
                {
                    perfCounter.Value = workerTasks.Count;
                }
            }
        }
    }

    /// <summary>
    /// Runs an MFP file fetch in-process on each pass, chosen by the type of the task it was
    /// constructed with.
    /// </summary>
    public class FtpFetchWorker : TaskWorker
    {
        /// <summary>
        /// Holds the task passed to the constructor. FetchMfpFiles reads its TaskType on every
        /// pass.
        /// </summary>
        private FtpFetchWorkerTaskInfo taskInfo = new FtpFetchWorkerTaskInfo();

        public FtpFetchWorker( WorkerTask workerTask, CoreWorkerThreadPools threadPools )
            : base( workerTask, threadPools )
        {
            taskInfo.WorkerTask = workerTask;
        }

        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        public override void DoWork( TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null )
        {
            try
            {
                // In integration server mode nothing is fetched, and the caller's waitTime is
                // passed on unchanged.
                if( !ApplicationSettings.IntegrationServerMode )
                {
                    FetchMfpFiles( ref waitTime );
                }
            }
            catch( System.Exception ex )
            {
                ExceptionHandler.ProcessException( ex );
            }
            // waitTime holds the interval only if FetchMfpFiles reached its assignment. Otherwise
            // it keeps the caller's value, which is a zero TimeSpan when the default is used.
            base.DoWork( waitTime );
        }

        /// <summary>
        /// Acts only for the batch-file and log-file task types. Any other type leaves waitTime
        /// untouched and fetches nothing.
        /// </summary>
        private void FetchMfpFiles( ref TimeSpan waitTime )
        {
            if( taskInfo.WorkerTask.TaskType == WorkerTaskType.FetchMfpBatchFiles || taskInfo.WorkerTask.TaskType == WorkerTaskType.FetchMfpLogFiles )
            {
                // The interval is assigned through ref before fetching, so it still reaches
                // base.DoWork if the fetch then throws.
                waitTime = new TimeSpan( 0, 0, SystemWorkerTask.IntervalPeriodInSeconds );

                FileRetrieveTask fileRetrieveTask = new FileRetrieveTask();
                // Batch-file tasks pass 0 to FetchMfpFiles, and log-file tasks pass 1.
                if( taskInfo.WorkerTask.TaskType == WorkerTaskType.FetchMfpBatchFiles )
                {
                    fileRetrieveTask.FetchMfpFiles( 0 );
                }
                else
                {
                    fileRetrieveTask.FetchMfpFiles( 1 );
                }
            }
        }
    }

    /// <summary>
    /// Runs the system cleanup on each interval, except in integration server mode.
    /// </summary>
    public class DeviceManagementCleanupWorker : TaskWorker
    {
        public DeviceManagementCleanupWorker( WorkerTask workerTask, CoreWorkerThreadPools threadPools )
            : base( workerTask, threadPools ) { }

        [SuppressMessage( "Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        public override void DoWork( TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null )
        {
            // DoWork has no try block of its own. It relies on PerformSystemCleanup swallowing
            // errors so that the rescheduling below is reached.
            if( !ApplicationSettings.IntegrationServerMode )
            {
                PerformSystemCleanup();
            }

            // The interval is applied in both modes, so an integration server still polls at the
            // same rate.
            waitTime = new TimeSpan( 0, 0, SystemWorkerTask.IntervalPeriodInSeconds );
            base.DoWork( waitTime );
        }

        /// <summary>
        /// Wraps WorkerCleanup so that any exception from construction or cleanup is reported and
        /// not passed to DoWork.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is" )]
        private void PerformSystemCleanup()
        {
            try
            {
                WorkerCleanup workerCleanup = new WorkerCleanup();
                workerCleanup.PerformSystemCleanup();
            }
            catch( System.Exception ex )
            {
                ExceptionHandler.ProcessException( ex );
            }
        }
    }
}
