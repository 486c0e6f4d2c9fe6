/*
 * Locks automatic activities on the server and queues them on the auto-activities thread pool.
 * Each turn builds a lock filter from worker and application settings, including tenant limits in
 * multi-tenant deployments. It then periodically asks the server to reset timed-out activities,
 * keeping the time of the last reset in the system task's XML data between turns. If the target
 * pool's queue has room, it locks activities through an SDK activity service with retries,
 * converts them to the core model and adds one pool entry per activity. Connection errors are
 * reported as user exceptions, and the wait before the next turn can grow by a back-off or idle
 * interval.
 */
using System;
using System.Globalization;
using System.Net;
using System.Linq;
using System.Threading;

using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;

using Galtarix.TaldeRo.Common.Diagnostics;
using Galtarix.TaldeRo.Common.EnumStrings;

using Agility.Sdk.Model.Factories;
using Sdk = Agility.Sdk;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Core.Model;
using DalsaTix.Common.Utilities;
using System.Net.Sockets;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// Each DoWork call is one polling turn; the only state carried between turns is the system
    /// worker task passed to the base, including its XML data.
    /// </summary>
    public class PerformAutoActivitiesWorker : TaskWorker
    {
        public PerformAutoActivitiesWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools) { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="Agility.Sdk.Model.Activities.LockedActivityCollection", Justification="required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Int32.ToString", Justification="required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "all classes are required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="CoreWorkerMaxAutoActivityThreadPoolSize")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public override void DoWork(TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
        {
            // This collection is filled inside the retry action and read after the service block,
            // so it is declared outside both.
            LockedActivityCollection lockedActivityCollection = new LockedActivityCollection();

            // The wait starts as the system task's interval and is only ever extended below, by
            // the tenant back-off or by the idle interval in integration server mode.
            waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);

            try
            {
                int maximumNumberOfActivitiesToLock = CoreWorkerSettings.MaximumNumberOfActivitiesToLock;
                Logger.LogMessage("MaximumNumberOfActivitiesToLock: " + maximumNumberOfActivitiesToLock.ToString(CultureInfo.InvariantCulture));

                int coreWorkerResetActivityIntervalInSeconds = CoreWorkerSettings.CoreWorkerResetActivityIntervalInSeconds;

                LockActivitiesFilter activitiesFilter = new LockActivitiesFilter();

                // Must run before locking, because it puts the tenant activity cap on the filter
                // and returns the back-off used in the fault branch. Outside multi-tenant
                // deployments it returns 0 and leaves the cap unset.
                int maxTenantActiveAutoActivitiesBackoffInSecs = ReadTenantActiveActivitiesSettings(ref activitiesFilter);

                // Export mode locks only export-type automatic activities; otherwise only
                // activities whose automatic type is On are locked.
                if (ApplicationSettings.ExportMode)
                    activitiesFilter.ActivityType = (short)AutomaticType.Export;
                else
                    activitiesFilter.ActivityType = (short)AutomaticType.On;

                activitiesFilter.MaxNumberOfActivities = maximumNumberOfActivitiesToLock;
                activitiesFilter.Order = (LockActivitiesOrder)CoreWorkerSettings.CoreWorkerActivityOrder;

                if (!String.IsNullOrEmpty(CoreWorkerSettings.AutoActivitiesPoolName))
                {
                    activitiesFilter.PoolName = CoreWorkerSettings.AutoActivitiesPoolName;
                }

                // Any configured pool id of -1 or above is applied, while values below -1 leave
                // the filter's pool id as it was.
                if (CoreWorkerSettings.AutoActivitiesPoolId >= -1)
                {
                    activitiesFilter.PoolId = CoreWorkerSettings.AutoActivitiesPoolId;
                }

                // On a first turn with no stored data, the last-reset time is now, so no reset is
                // due until a full reset interval has passed.
                currentTime = DateTime.Now;
                if (SystemWorkerTask.DataXML != null && SystemWorkerTask.DataXML != string.Empty)
                {
                    currentTime = (DateTime?)XmlConverter.ConvertFromXml(SystemWorkerTask.DataXML, typeof(DateTime));
                }

                WorkerTaskCollection workerTasks = new WorkerTaskCollection { SystemWorkerTask };
                WorkerTask.LogWorkerTasks(workerTasks, @"PA1");
                // The returned time is either unchanged or the moment of the latest reset. Storing
                // it back in the system task's XML is what lets the next turn read it in the check
                // above.
                currentTime = ResetTimedOutActivities(activitiesFilter, coreWorkerResetActivityIntervalInSeconds, currentTime);
                SystemWorkerTask.DataXML = XmlConverter.ConvertToXml(currentTime);
                
                if (!ApplicationSettings.IntegrationServerMode)
                {
                    //Core services should not process Integration Server Activities
                    activitiesFilter.ExcludedPoolId = (short)-1;
                }

                // A negative size means the pool id was not found, so the capacity check falls
                // back to pool 0's queue size.
                int threadPoolQueueSize = (this.ThreadPools.AutoActivitiesThreadPoolManager.GetThreadpoolQueueSize(activitiesFilter.PoolId));
                if (threadPoolQueueSize < 0) //Error - Invalid or Removed Pool ID
                {
                    threadPoolQueueSize = this.ThreadPools.AutoActivitiesThreadPoolManager.GetThreadpoolQueueSize(0);
                    WorkerTask.LogWorkerTasks(workerTasks, @"Queue size Error=" + threadPoolQueueSize);
                }
                Logger.LogMessage("CoreWorkerMaxAutoActivityThreadPoolSize: " + ApplicationSettings.CoreWorkerMaxAutoActivityThreadPoolSize.ToString(CultureInfo.InvariantCulture));
                // With a maximum of 20, a queue of 19 lets this turn lock activities and a queue
                // of 20 skips locking; a maximum of 0 never blocks.
                if (threadPoolQueueSize < ApplicationSettings.CoreWorkerMaxAutoActivityThreadPoolSize 
                    || ApplicationSettings.CoreWorkerMaxAutoActivityThreadPoolSize == 0) //Threadpool Unlimited
                {
                    WorkerTask.LogWorkerTasks(workerTasks, @"PA2");
                    using (SdkServiceChannelFactory<Sdk.Model.Interfaces.Services.IActivityService> serviceChannelFactory = Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                    {
                        Sdk.Model.Interfaces.Services.IActivityService activityServiceSdkClientProxy = serviceChannelFactory.CreateChannel();

                        // The filter conversion and the lock call run inside the retry action, so
                        // each attempt starts from a fresh SDK filter and result collection.
                        RetryHandler.ExecuteAction(() => {
                            Sdk.Model.Activities.LockActivitiesFilter sdkActivitiesFilter = new Sdk.Model.Activities.LockActivitiesFilter();
                            sdkActivitiesFilter.ConvertFromCoreModel(activitiesFilter);

                            Sdk.Model.Activities.LockedActivityCollection lockedActivities = new Sdk.Model.Activities.LockedActivityCollection();
                            try
                            {
                                lockedActivities = activityServiceSdkClientProxy.LockActivities(CoreWorker.SystemSessionId, sdkActivitiesFilter);
                            }
                            catch (System.ServiceModel.FaultException ex)
                            {
                                // Tracking Work Items log
                                WorkerTask.LogWorkerTasks(workerTasks, ex.Message);
                                // Only a fault with this code name is absorbed. In that case the
                                // turn's wait grows by the tenant back-off, and the still-empty
                                // result converts to no activities. Any other fault is rethrown to
                                // the retry handler.
                                if (ex.Code.Name == "-2147197617")
                                {
                                    waitTime = waitTime + new TimeSpan(0, 0, maxTenantActiveAutoActivitiesBackoffInSecs);
                                }
                                else
                                {
                                    throw;
                                }                                
                            }

                            lockedActivities.ConvertCollectionToCoreModel(lockedActivityCollection);

                        }, RetryType.WcfService, ApplicationSettings.WcfServiceRetryCount);
                        WorkerTask.LogWorkerTasks(workerTasks, @"Activity Count=" + lockedActivityCollection.Count);
                    }

                    // Each locked activity becomes one entry in the pool it was locked from, with
                    // priority 0 and its own lock object.
                    foreach (LockedActivity lockedActivity in lockedActivityCollection)
                    {
                        AutoActivityInfo autoActivityInfo = new AutoActivityInfo(lockedActivity);
                        object queueInfoLock = new object();
                        bool addResult = this.ThreadPools.AutoActivitiesThreadPoolManager.AddEntryToThreadPool(autoActivityInfo, queueInfoLock, SystemWorkerTask, 0, lockedActivity.PoolId);

                        if (!ApplicationSettings.IntegrationServerMode)
                        {
                            if (addResult)
                            {
                                UserException userException = ExceptionHandler.CreateUserException(ErrorCode.FailedToAddCoreWorkerEntry, null, new object[] { lockedActivity.PoolId.ToString(CultureInfo.InvariantCulture), autoActivityInfo.JobActivityIdentity.JobId.ToString(CultureInfo.InvariantCulture), autoActivityInfo.JobActivityIdentity.NodeId.ToString(CultureInfo.InvariantCulture), autoActivityInfo.JobActivityIdentity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture) });
                                ExceptionHandler.ProcessException(true, userException);
                            }
                        }
                    }

                    //extend the interval time, if there are no activities for the core worker to perform.
                    if (lockedActivityCollection.Count == 0 && ApplicationSettings.IntegrationServerMode)
                    {
                        // With an interval of 10 seconds and an idle interval of 50, an empty turn
                        // waits 60 seconds; outside integration server mode, an empty result
                        // leaves the wait unchanged.
                        waitTime = waitTime + new TimeSpan(0, 0, ApplicationSettings.NoAutoActivitiesFoundIntervalInSeconds);
                    }
                }
                else
                {
                    // When the queue is full nothing is locked, and the wait stays at the base
                    // interval.
                    WorkerTask.LogWorkerTasks(workerTasks, @"Queue size full=" + threadPoolQueueSize);
                }
            }
            catch (WebException webException)
            {
                // Connect failures, closed connections, name resolution failures and timeouts are
                // wrapped as a service connection user exception; other web errors go through the
                // single-argument handler.
                if (IsConnectionException(webException))
                {
                    UserException userException = ExceptionHandler.CreateUserException(ErrorCode.ServiceConnectionCoreWorkerFailure, webException);
                    ExceptionHandler.ProcessException(true, userException);
                }
                else
                {
                    ExceptionHandler.ProcessException(webException);
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
            }

            // Every path, including failures caught above, ends by passing the computed wait to
            // the base worker.
            base.DoWork(waitTime);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private DateTime? ResetTimedOutActivities(LockActivitiesFilter activitiesFilter, int coreWorkerResetActivityIntervalInSeconds, DateTime? resetTimoutCheck)
        {
            DateTime? currentTimeCheck = resetTimoutCheck;
            try
            {
                TimeSpan resetTimeout = new TimeSpan(0, 0, coreWorkerResetActivityIntervalInSeconds);
                DateTime? currentTime = DateTime.Now;

                if (currentTime >= resetTimoutCheck + resetTimeout)
                {
                    int coreWorkerActivityTimeoutIntervalInMinutes = CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes;

                    using (SdkServiceChannelFactory<Sdk.Model.Interfaces.Services.IActivityService> serviceChannelFactory = Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                    {
                        Sdk.Model.Interfaces.Services.IActivityService activityServiceSdkClientProxy = serviceChannelFactory.CreateChannel();
                        Sdk.Model.Activities.LockActivitiesFilter activityFilter = new Sdk.Model.Activities.LockActivitiesFilter();
                        // The reset reuses the lock filter, so it targets the same activity type,
                        // pool and tenant settings; the integration pool exclusion is applied to
                        // that filter only after this call.
                        activityFilter.ConvertFromCoreModel(activitiesFilter);

                        RetryHandler.ExecuteAction(() =>
                            activityServiceSdkClientProxy.ResetTimedOutActivities(CoreWorker.SystemSessionId, activityFilter, coreWorkerActivityTimeoutIntervalInMinutes),
                            RetryType.WcfService,
                            ApplicationSettings.WcfServiceRetryCount);
                    }

                    // The marker moves forward only after the reset call has returned without
                    // throwing.
                    currentTimeCheck = currentTime;
                }
            }
            catch (WebException webException)
            {
                if (IsConnectionException(webException))
                {
                    UserException userException = ExceptionHandler.CreateUserException(ErrorCode.ServiceConnectionClassBFailure, webException);
                    ExceptionHandler.ProcessException(true, userException);
                }
                else
                {
                    ExceptionHandler.ProcessException(webException);
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
            }

            return currentTimeCheck;
        }

        /// <summary>
        /// Only the four connection-level statuses listed count as connection failures; every other
        /// status returns false.
        /// </summary>
        private bool IsConnectionException(WebException ex)
        {
            switch (ex.Status)
            {
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.Timeout:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads tenant limits only in multi-tenant deployments, preferring the service profile and
        /// falling back to application settings when no profile is loaded. The activity cap goes
        /// onto the filter, and the back-off in seconds is returned for DoWork's fault branch.
        /// Otherwise 0 is returned, so that branch adds no extra wait.
        /// </summary>
        private int ReadTenantActiveActivitiesSettings(ref LockActivitiesFilter activitiesFilter)
        {
            int maxTenantActiveAutoActivitiesBackoffInSecs = 0;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                if (CoreWorkerSettings.ServiceProfile != null)
                {
                    maxTenantActiveAutoActivitiesBackoffInSecs = CoreWorkerSettings.ServiceProfile.MaxTenantActiveAutoActivitiesBackOffInSecs;
                    activitiesFilter.MaxTenantActiveAutoActivities = CoreWorkerSettings.ServiceProfile.MaxTenantActiveAutoActivities;
                }
                else // Fall back to AppSettings.
                {
                    maxTenantActiveAutoActivitiesBackoffInSecs = ApplicationSettings.MaxTenantActiveAutoActivitiesBackoffInSecs;
                    activitiesFilter.MaxTenantActiveAutoActivities = ApplicationSettings.MaxTenantActiveAutoActivities;
                }                
            }
            return maxTenantActiveAutoActivitiesBackoffInSecs;
        }
    }
}
