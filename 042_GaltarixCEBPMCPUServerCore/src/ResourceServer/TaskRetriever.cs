/*
 * Pulls work for this server instance: it claims system worker tasks, locks and takes pending
 * capture activities, and hands them to the activity processor. Initialize must run first, because
 * it reads the app settings used everywhere else and schedules periodic resets of timed-out worker
 * tasks, and of timed-out activities in single-tenant deployments. In multi-tenant mode,
 * MultipleTenantRetrieveWork takes a batch of system tasks and completes each one inside its
 * tenant scope, resetting that tenant's stale activities when due. It stops at the first task that
 * yields work, and in multi-tenant deployments the tasks it did not reach are cancelled.
 * SingleTenantRetrieveWork does the same for the single tenant without waiting. The pool name is
 * shared mutable state: once the server reports the pool missing, it is cleared and every later
 * lock call covers all pools.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Server;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using NoteInfo = Agility.Sdk.Model.Server.NoteInfo;
using WorkerTaskType = DalsaTix.Core.Model.Enumerations.WorkerTaskType;
using WorkerTaskTypeCollection = DalsaTix.Core.Model.WorkerTaskTypeCollection;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer
{
    public class TaskRetriever
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<TaskRetriever>();
        private static readonly Logger PerfLogger = Logger.GetAssemblyPerformanceLogger();

        /// <summary>
        /// Used as the action name when scheduling the single-tenant activity reset with
        /// TimedTasksDispatcher.
        /// </summary>
        private const string ResetActivities = "Reset activities";
        /// <summary>
        /// Used as the action name when scheduling the periodic worker task reset with
        /// TimedTasksDispatcher.
        /// </summary>
        private const string ResetSystemTasks = "Reset system tasks";
        /// <summary>
        /// Note type attached to every job note this class creates, both on suspension after a
        /// failed take and on duplicate detection.
        /// </summary>
        private const string DefaultNoteTypeId = "9E298F8BC47F49B3BAD91B852862B4D6";
        /// <summary>
        /// Activity type passed to both the lock filter and the reset filter, so only activities of
        /// this type are locked, taken or reset here.
        /// </summary>
        private const short CaptureActivities = 2;
        /// <summary>
        /// Compared with the numeric fault code parsed from a FaultException code name to detect
        /// that the configured server pool does not exist.
        /// </summary>
        private const int ServerPoolNotFoundErrorCode = -2147199341;

        private readonly ActivityAndTaskProcessor _activityProcessor;
        private readonly CPUServerOptions _options;
        private readonly IServerApiFactory _apiFactory;
        private readonly ActivityFactory _activityFactory;

        /// <summary>
        /// Starts at 10, but Initialize overwrites it from the settings and falls back to 10 when
        /// the value is missing or not numeric.
        /// </summary>
        private int _resetActivitiesIntervalMinutes = 10;
        private int _resetTasksIntervalMinutes = 10;
        /// <summary>
        /// Minutes an activity may stay taken before ResetTimedOutActivities releases it; it stays
        /// 0 until Initialize runs.
        /// </summary>
        private int _takenActivitiesResetTimeoutInMinutes;
        private bool _logTasksRetrievingEnabled;
        /// <summary>
        /// Batch size for LockActivities; SetupNumberActivitiesToTake keeps it at 1 or more.
        /// </summary>
        private int _maximumNumberOfActivitiesToTake;
        /// <summary>
        /// Starts as the configured pool name. TryRetrievePendingActivities sets it to empty,
        /// meaning all pools, when the server reports the pool missing, and nothing in this class
        /// sets it back.
        /// </summary>
        private string _pool;
        /// <summary>
        /// Becomes true only once SetupUpgradeSupport reports success, so the setup is retried on
        /// every retrieval until then.
        /// </summary>
        private bool _isUpgradeStampInitialized;

        public TaskRetriever(ActivityAndTaskProcessor activityProcessor, CPUServerOptions options, IServerApiFactory apiFactory,
            ActivityFactory activityFactory)
        {
            _activityProcessor = activityProcessor;
            _options = options;
            _apiFactory = apiFactory;
            _activityFactory = activityFactory;
        }

        /// <summary>
        /// Must be called before either retrieve method, since the reset timeout, intervals and
        /// batch size are only read here.
        /// </summary>
        public void Initialize()
        {
            _pool = _options.PoolName;
            // A missing or non-boolean value leaves the extra task logging disabled.
            if (!bool.TryParse(ConfigurationManager.AppSettings["EnableTasksRetrievingLog"], out _logTasksRetrievingEnabled))
            {
                _logTasksRetrievingEnabled = false;
            }

            Logger.LogInfo("Additional logging for tasks retrieving events is enabled - {0}", _logTasksRetrievingEnabled);

            // A missing or non-numeric value gives 120 minutes; zero or negative numbers parse and
            // are kept as they are.
            if (!int.TryParse(ConfigurationManager.AppSettings["TakenActivitiesResetTimeoutInMinutes"], out _takenActivitiesResetTimeoutInMinutes))
            {
                _takenActivitiesResetTimeoutInMinutes = 120;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings["ResetActivitiesIntervalMinutes"], out _resetActivitiesIntervalMinutes))
            {
                _resetActivitiesIntervalMinutes = 10;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings["ResetTasksIntervalMinutes"], out _resetTasksIntervalMinutes))
            {
                _resetTasksIntervalMinutes = 10;
            }

            // Runs before scheduling so the batch size is valid before any retrieval.
            SetupNumberActivitiesToTake();

            // reschedule system actions
            Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(ResetSystemTasks, ResetTaldeRoTasks,
                TimeSpan.FromMinutes(_resetTasksIntervalMinutes));
            // Multi-tenant deployments get no timer here; their activities are reset per tenant by
            // CheckAndResetActivities, driven by timestamps stored in the system tasks.
            if (!ApplicationSettings.IsMultitenantDeployment)
            {
                Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(ResetActivities,
                    ResetTaldeRoActivitiesSingleTenant, TimeSpan.FromMinutes(_resetActivitiesIntervalMinutes));
            }
        }

        /// <summary>
        /// Returns true as soon as one task yields work and returns immediately; otherwise it waits
        /// up to WaitForNewSystemTasksSec, or until stopWorkEvent is signalled, and returns false.
        /// Example: three tasks are taken, task 0 is an execution task with no activities and task
        /// 1 yields activities. The loop breaks at index 1, tasks 0 and 1 have been completed and
        /// removed, and task 2 is cancelled. Exceptions from TakeWorkerTasks are not caught here.
        /// </summary>
        public bool MultipleTenantRetrieveWork(WaitHandle stopWorkEvent)
        {
            var isWorkFound = false;
            var tasks = TakeWorkerTasks();
            // A separate copy, so removing handled tasks does not disturb iteration over the taken
            // collection.
            List<WorkerTask> taskForCancellation = tasks.ToList();
            LogTasksRetrievingEvent("Recieved {0} tasks.", tasks.Count);

            for (int index = 0; index < tasks.Count; index++)
            {
                WorkerTask task = tasks[index];
                // A new tenant scope is opened for each task and disposed before the next, so
                // every service call in the body runs for that task's tenant and deployment.
                using (var tenant = new TenantSpecificScope(new TenantInformation(task.TenantIdentity.Code, task.Deployment)))
                {
                    // Runs before completion so that CompleteWorkerTask can stamp the reset time
                    // into the task's DataXML.
                    bool didResetActivitiesForTenant = CheckAndResetActivities(task, tenant);

                    // the change in job state is committed, therefore the system task should be complete now
                    CompleteWorkerTask(task, didResetActivitiesForTenant);
                    taskForCancellation.Remove(task); // no reason to cancel the task we receive here

                    // Repeated on each task until the upgrade setup succeeds once.
                    SetupUpgradeStamp();

                    LogTasksRetrievingEvent("Task #{0} - for tenant '{1}' with deployment '{2}' of type {3} marked as completed.",
                        index, task.TenantIdentity.Code, task.Deployment, task.TaskType);

                    if (task.TaskType == WorkerTaskType.TransformationServerExecutionSystemTask)
                    {
                        var activities = TryRetrievePendingActivities(tenant);

                        // An empty result falls through to the next task instead of ending the
                        // loop.
                        if (activities.Count > 0)
                        {
                            LogTasksRetrievingEvent("{0} activities are recieved for tenant {1} - deployment {2}.",
                                activities.Count, task.TenantIdentity.Code, task.Deployment);

                            foreach (var jobActivityTask in activities.Select(activity => new JobActivityTask(activity)))
                            {
                                PutActivityForProcessing(jobActivityTask, tenant);
                            }

                            isWorkFound = true;
                            // Stops at the first productive task; tasks after it stay in the
                            // cancellation list.
                            break;
                        }

                        LogTasksRetrievingEvent("No activities for tenant {0} deployment {1} are recieved.", task.TenantIdentity.Code, task.Deployment);
                    }
                    else if (task.TaskType == WorkerTaskType.OnlineLearningSystemTask)
                    {
                        LogTasksRetrievingEvent("Received online learning task - start processing.");

                        // Counts as work found even when ProcessOnlineLearningTask skips the task
                        // or logs a failure.
                        ProcessOnlineLearningTask(task, tenant);
                        isWorkFound = true;
                        break;
                    }
                }
            }

            if (taskForCancellation.Count > 0)
            {
                LogTasksRetrievingEvent("Canceling {0} taken tasks", taskForCancellation.Count);
                CancelWorkerTasks(taskForCancellation);
            }

            if (!isWorkFound)
            {
                // WaitOne returns early when stopWorkEvent is signalled, so shutdown is not
                // delayed by the full wait.
                var waitPeriod = TimeSpan.FromSeconds(_options.WaitForNewSystemTasksSec);
                LogTasksRetrievingEvent("No work has been found, wait for {0} seconds and repeat.", _options.WaitForNewSystemTasksSec);
                stopWorkEvent.WaitOne(waitPeriod);
            }

            return isWorkFound;
        }

        /// <summary>
        /// DataXML holds the time of the tenant's last activity reset, written by
        /// CompleteWorkerTask. Example with a 10 minute interval and a last reset at 12:00: at
        /// 12:05, 12:10 is later than now, so nothing happens and false is returned. At 12:15 the
        /// reset runs and true is returned. Empty or unparsable DataXML also triggers the reset.
        /// Comparison uses local time on both sides.
        /// </summary>
        private bool CheckAndResetActivities(WorkerTask task, TenantSpecificScope tenant)
        {
            if (task.TaskType != WorkerTaskType.TransformationServerExecutionSystemTask)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(task.DataXML))
            {
                try
                {
                    var lastResetTime = XmlConverter.ConvertFromXml<DateTime>(task.DataXML);
                    lastResetTime += TimeSpan.FromMinutes(_resetActivitiesIntervalMinutes);
                    if (lastResetTime > DateTime.Now)
                    {
                        // the previous reset is still within the reset interval
                        return false;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogWarning("Exception trying to parse date time in system task: \n{0}", e.Message);
                    Logger.LogInfo("Bad date time xml: {0}", task.DataXML);
                }
            }

            Logger.LogInfo("Calling reset activities for tenant");
            // ResetTaldeRoActivityForTenant swallows its own errors, so true is returned and the
            // stamp is refreshed even when the reset failed.
            ResetTaldeRoActivityForTenant(tenant.CurrentTenantInformation);
            return true;
        }

        /// <summary>
        /// Retrieves pending activities and online learning tasks for the single tenant.
        /// </summary>
        /// <remarks>
        /// It does not wait for requested tasks to appear.
        /// </remarks>
        public void SingleTenantRetrieveWork()
        {
            TenantInformation tenantInfo = TenantInformation.SingleTenant;

            using (var tenant = new TenantSpecificScope(tenantInfo))
            {
                // Runs inside the tenant scope, ahead of taking activities, and is retried on each
                // call until it succeeds.
                SetupUpgradeStamp();

                var activities = TryRetrievePendingActivities(tenant);

                if (activities.Count > 0)
                {
                    foreach (JobActivityTask jobActivityTask in activities.Select(activity => new JobActivityTask(activity)))
                    {
                        PutActivityForProcessing(jobActivityTask, tenant);
                    }
                }

                if (_options.OnlineLearningExecutionEnabled)
                {
                    var onlineLearningTaskFilter = new WorkerTaskFilter
                    {
                        SystemLevel = true,
                        MaxNumberOfTasks = 1,
                        TaskType = new WorkerTaskTypeCollection
                        {
                            WorkerTaskType.OnlineLearningSystemTask
                        }
                    };

                    // Uses the server service with the single-tenant information, not the tenant
                    // service with the system session used on the multi-tenant path.
                    var onlinelearningWorkerTasks = _apiFactory.ServerService.TakeWorkerTasks(tenantInfo, onlineLearningTaskFilter);
                    foreach (WorkerTask workerTask in onlinelearningWorkerTasks)
                    {
                        if (workerTask.TaskType == WorkerTaskType.OnlineLearningSystemTask)
                        {
                            ProcessOnlineLearningTask(workerTask, tenant);
                            break;
                        }
                    }
                    
                    // Completes every taken task, including ones not processed, because
                    // ProcessOnlineLearningTask only logs its failures.
                    onlinelearningWorkerTasks.ForEach(wt => CompleteWorkerTask(wt, false));
                }
            }
        }

        /// <summary>
        /// Requests execution tasks, plus online learning tasks when enabled, up to
        /// SystemTasksToTake. It makes up to five immediate attempts with no delay, stops at the
        /// first non-empty result, and returns the last result, which is empty when all five
        /// attempts found nothing.
        /// </summary>
        private WorkerTaskCollection TakeWorkerTasks()
        {
            var workerTaskFilter = new WorkerTaskFilter
            {
                SystemLevel = true,
                MaxNumberOfTasks = _options.SystemTasksToTake,
                TaskType = new WorkerTaskTypeCollection
                {
                    WorkerTaskType.TransformationServerExecutionSystemTask
                }
            };

            if (_options.OnlineLearningExecutionEnabled)
            {
                workerTaskFilter.TaskType.Add(WorkerTaskType.OnlineLearningSystemTask);
            }

            var tasks = new WorkerTaskCollection();
            
            // Has to try multiple times, as genron talk to one db node with its config_property table,
            // but store the task in a db failover node with its worker_task table. If somtime fails to
            // switch to failover node in time, no tasks will be retrieved.
            // After login genron, the session is reused till timeout (default 2 hours).
            // Each time TS restarts, it logins genron.
            using (new PerformanceExecutor("Take system tasks call"))
                for (int i=0;i<5;i++)
                {
                    tasks = _apiFactory.TenantService.TakeWorkerTasks(GlobalSettings.TenantsSystemSessionId, workerTaskFilter);
                    if (tasks.Count > 0)
                    {
                        // i counts from zero, so i+1 is the number of calls made.
                        if (i>0)
                            LogTasksRetrievingEvent("Retrieved '{0}' tasks after {1} attempts",tasks.Count,i+1);
                        break;
                    }
                }
            return tasks;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be cought all.")]
        private void CancelWorkerTasks(List<WorkerTask> tasksToCancel)
        {
            try
            {
                if (ApplicationSettings.IsMultitenantDeployment && tasksToCancel.Count > 0)
                {
                    WorkerTaskIdentityCollection tasksColl = new WorkerTaskIdentityCollection();
                    // Only identities are sent, collected in list order.
                    tasksToCancel.ForEach(wt => tasksColl.Add(wt.Identity));
                    using (new PerformanceExecutor("CancelWorkerTasks call"))
                        _apiFactory.TenantService.CancelWorkerTasks(GlobalSettings.TenantsSystemSessionId, tasksColl);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to cancel worker tasks\n{0}", e);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all in order to handle errors manually.")]
        private void ResetTaldeRoActivitiesSingleTenant()
        {
            ResetTaldeRoActivityForTenant(TenantInformation.SingleTenant);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all in order to handle errors manually.")]
        private void ResetTaldeRoActivityForTenant(TenantInformation tenantInfo)
        {
            try
            {
                // This filter type comes from the Core model, while TryRetrievePendingActivities
                // uses the SDK filter type of the same name.
                var filter = new DalsaTix.Core.Model.Activities.LockActivitiesFilter { ActivityType = CaptureActivities };
                _apiFactory.CoreActivityService.ResetTimedOutActivities(
                    tenantInfo, filter, _takenActivitiesResetTimeoutInMinutes);
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to reset activities: {0}", e);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all in order to handle errors manually.")]
        private IList<JobActivity> TryRetrievePendingActivities(TenantSpecificScope tenant)
        {
            // Returns an empty list so nothing new is queued while the processor shuts down.
            if (_activityProcessor.IsStopping)
            {
                Logger.LogInfo("Activity processor is stopping.");
                return new List<JobActivity>();
            }

            // The argument only sets the initial capacity; the list still starts empty.
            var activities = new List<JobActivity>(_maximumNumberOfActivitiesToTake);

            IActivityServiceForTenant activityService = _apiFactory.ActivityService;

            bool needToRepeat;
            // The loop repeats only after a pool-not-found fault, and each pass reads the updated
            // pool name.
            do
            {
                // To handle the case the specified server pool does not exist
                needToRepeat = false;

                // Rebuilt on every pass so a cleared pool name takes effect on the retry.
                var lockActivitiesFilter = new Agility.Sdk.Model.Activities.LockActivitiesFilter
                {
                    ActivityType = CaptureActivities,
                    MaxNumberOfActivities = _maximumNumberOfActivitiesToTake,
                    PoolName = _pool,
                    Order = (short)_options.TransformationServerActivityOrder
                };

                // null tells SuspendJobOnFailedTakeActivity message came from there.
                string jobId = null;
                string activityName = null;

                try
                {
                    // lock activities (called with huge batch size rarely)
                    using (new PerformanceExecutor("Lock/Take activity calls"))
                    {
                        // One call locks up to the batch size; each locked activity is then taken
                        // one by one.
                        LockedActivityCollection lockedActivities = activityService.LockActivities(
                            tenant.CurrentTenantInformation,
                            lockActivitiesFilter);

                        // take activities (called for each locked activity)
                        if (lockedActivities != null && lockedActivities.Count > 0)
                        {
                            foreach (var activity in lockedActivities)
                            {
                                if (activity.JobActivityIdentity == null)
                                {
                                    // abort processing as dead lock exception is expected
                                    // re-throwing will result in database rollback (impossible as it is truncated by the time of exception!)
                                    jobId = null;
                                    activityName = null;
                                    throw new CPUServerException("LockActivity returned LockedActivity.JobActivityIdentity = null! Can't proceed");
                                }

                                // we have to capture jobId and activityName from the last successfully locked in case TakeActivity fails
                                jobId = activity.JobActivityIdentity.JobId;
                                activityName = activity.JobActivityIdentity.ActivityName;

                                JobActivity retrievedActivity = null;

                                // Retried through Retry.Execute with a count of 3. If it still
                                // throws, the catch below sees this activity's jobId and
                                // activityName, so this activity's job is suspended.
                                Retry.Execute(
                                    () => { retrievedActivity = activityService.TakeActivity(tenant.CurrentTenantInformation, activity.JobActivityIdentity); },
                                    3, Logger, "TakeActivity");

                                Logger.LogInfo("Taken activity {0} in job {1}", retrievedActivity.Identity.ActivityName, retrievedActivity.Identity.JobId);
                                PerfLogger.LogInfo("Taken activity {0} in job {1}", retrievedActivity.Identity.ActivityName, retrievedActivity.Identity.JobId);

                                // Added only after a successful take, so the result never holds an
                                // activity whose take failed.
                                activities.Add(retrievedActivity);
                            }
                        }
                    }
                }
                catch (FaultException ex)
                {
                    // The fault code name carries a numeric error code as text. It is parsed as a
                    // 64-bit value and cast to int so a signed code such as
                    // ServerPoolNotFoundErrorCode compares equal. A non-numeric name is handled
                    // as any other failure.
                    long faultCode;
                    if (long.TryParse(ex.Code.Name, NumberStyles.Integer, CultureInfo.InvariantCulture, out faultCode)
                        && (int)faultCode == ServerPoolNotFoundErrorCode)
                    {
                        Logger.LogWarning("Switching to processing all server pools because server pool '{0}' specified in settings does not exist: {1}", _pool, ex);

                        // By setting empty pool we allow to process all pools
                        _pool = string.Empty;
                        // Activities already added in this pass are kept, and the loop runs again
                        // with the empty pool.
                        needToRepeat = true;
                    }
                    else
                    {
                        Logger.LogError("Failed to lock/unlock activities: {0}", ex);
                        // jobId is still null when LockActivities itself fails or a null identity
                        // is found, and in that case no job is suspended.
                        SuspendJobOnFailedTakeActivity(tenant, jobId, activityName, ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to lock/unlock activities: {0}", ex);
                    SuspendJobOnFailedTakeActivity(tenant, jobId, activityName, ex.Message);
                }
            } while (needToRepeat);

            return activities;
        }

        /// <summary>
        /// Does nothing when jobId is null or empty. The note records the activity, job, this
        /// server instance and the error message. Exceptions from SuspendJob are not caught, so
        /// when called from a catch block they leave TryRetrievePendingActivities.
        /// </summary>
        private void SuspendJobOnFailedTakeActivity(TenantSpecificScope tenant, string jobId, string activityName, string message)
        {
            if (string.IsNullOrEmpty(jobId))
                return;

            var jobService = _apiFactory.JobService;

            var iJobNote = new JobNote
                {
                    NoteTypeId = DefaultNoteTypeId,
                    CreatedDateTime = DateTime.Now,
                    NoteText = string.Format(CultureInfo.InvariantCulture,
                        "TakeActivity {0} for job {1} on {2}\nfailed due to the following error(s): {3}\nSee Galtarix Transformation Server log for details.",
                        activityName, jobId, CPUServerOptions.ThisInstanceOfTs, message)
                };

            jobService.SuspendJob(tenant.CurrentTenantInformation, new JobIdentity { Id = jobId }, iJobNote);
            Logger.LogError("Job was suspended with note:\n{0}", iJobNote.NoteText);
        }

        /// <summary>
        /// Examples: "20" gives 20; a missing value, "abc", "0" or "-5" gives 1.
        /// </summary>
        private void SetupNumberActivitiesToTake()
        {
            bool isParsed = int.TryParse(ConfigurationManager.AppSettings["MaximumNumberOfActivitiesToLock"],
                out _maximumNumberOfActivitiesToTake);

            if (!isParsed)
            {
                _maximumNumberOfActivitiesToTake = 1;
            }

            if (_maximumNumberOfActivitiesToTake < 1)
            {
                _maximumNumberOfActivitiesToTake = 1;
            }

            Logger.LogInfo("TS is configured to take {0} maximum number of activities at once.", _maximumNumberOfActivitiesToTake);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be cought all in order to handle errors manually.")]
        private void PutActivityForProcessing(ITask task, TenantSpecificScope tenant)
        {
            Logger.LogVerbose("NodeIdentity = {0} - {1} - {2}", task.NodeIdentity.JobId, task.NodeIdentity.NodeId, task.NodeIdentity.EmbeddedProcessCount);
            
            try
            {
                using (new PerformanceExecutor("Put activity into processing"))
                {
                    // Paranoid mode = log as error and add a job note when activity already resides in the queue
                    if (_activityProcessor.CheckForIdenticalActivity(task, tenant))
                    {
                        Logger.LogError("PutActivityForProcessing: Activity \"{0}\" in job {1} is already being processed by this instance of the Transformation Server!",
                            task.Name, task.JobId);

                        IJobServiceForTenant jobService = _apiFactory.JobService;

                        var jobIdentity = new JobIdentity { Id = task.JobId };
                        string noteText = string.Format(CultureInfo.InvariantCulture, "Duplicate activity: {0} recieved by {1}", task.Name, CPUServerOptions.ThisInstanceOfTs);
                        var noteInfo = new NoteInfo { NoteText = noteText, TypeId = DefaultNoteTypeId };
                        jobService.AddJobNote(tenant.CurrentTenantInformation, jobIdentity, noteInfo);
                    }
                    else
                        _activityProcessor.PutActivityForProcessing(_activityFactory.CreateActivityExecution(task, tenant));
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to start execution of activity {0} in job {1} due to:\n {2}", task.Name, task.JobId, e);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all in order to handle errors manually.")]
        private void CompleteWorkerTask(WorkerTask workerTask, bool didResetActivitiesForTenant = false)
        {
            try
            {
                var updatedTask = new WorkerTask(workerTask.TaskType,
                    new TimeSpan(0, 0, workerTask.IntervalPeriodInSeconds), null)
                {
                    TenantIdentity = workerTask.TenantIdentity,
                    DeploymentType = workerTask.DeploymentType,
                    Deployment = workerTask.Deployment,
                    TakenTimeoutPeriodInSeconds = workerTask.TakenTimeoutPeriodInSeconds,
                    DataXML = workerTask.DataXML
                };
                if (didResetActivitiesForTenant)
                {
                    updatedTask.DataXML = XmlConverter.ConvertToXml(DateTime.Now);
                }

                // Single-tenant deployments complete through the server service; multi-tenant ones
                // use the tenant service with the system session.
                if (!ApplicationSettings.IsMultitenantDeployment)
                {
                    IServerServiceForTenant serverService = _apiFactory.ServerService;
                    serverService.CompleteWorkerTask(TenantInformation.SingleTenant, workerTask.Identity, updatedTask);
                }
                else
                {
                    ITenantService tenantService = _apiFactory.TenantService;
                    tenantService.CompleteWorkerTask(GlobalSettings.TenantsSystemSessionId, workerTask.Identity, updatedTask);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to complete worker task {0}: {1}", workerTask.Identity.Name, e);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all in order to handle errors manually.")]
        private void ProcessOnlineLearningTask(WorkerTask workerTask, TenantSpecificScope tenant)
        {
            try
            {
                if (!_activityProcessor.ContainsOnlineLearningTask(tenant))
                {
                    var onlineLearningExecution = _activityFactory.CreateOnlineLearningTask(workerTask, tenant);
                    if (onlineLearningExecution.OnlineLearningStepsCount != 0)
                    {
                        _activityProcessor.PutActivityForProcessing(onlineLearningExecution);
                    }
                    else
                    {
                        onlineLearningExecution.Dispose();
                    }
                }
                else
                {
                    Logger.LogWarning("Online learning system task was triggered while previous online learning was still working, system task skipped");
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to process online learning: {0}", e);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all in order to handle errors manually.")]
        private void ResetTaldeRoTasks()
        {
            try
            {
                if (!ApplicationSettings.IsMultitenantDeployment)
                {
                    IServerServiceForTenant serverService = _apiFactory.ServerService;
                    serverService.ResetTimedOutWorkerTasks(TenantInformation.SingleTenant);

                }
                else
                {
                    ITenantService tenantService = _apiFactory.TenantService;
                    tenantService.ResetTimedOutWorkerTasks(GlobalSettings.TenantsSystemSessionId);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to reset worker tasks: {0}", e);
            }
        }

        /// <summary>
        /// The marker prefix is added to the format string, and nothing is formatted or written
        /// unless the setting was enabled in Initialize.
        /// </summary>
        private void LogTasksRetrievingEvent(string format, params object[] args)
        {
            if (_logTasksRetrievingEnabled)
            {
                Logger.LogInfo("*TASKS* " + format, args);
            }
        }

        /// <summary>
        /// Uses the main database connection string, not the tenant's, and is retried on each call
        /// until SetupUpgradeSupport returns true.
        /// </summary>
        private void SetupUpgradeStamp()
        {
            if (!_isUpgradeStampInitialized)
            {
                _isUpgradeStampInitialized = LicensingUpgradeHelper.SetupUpgradeSupport(GlobalSettings.MainDBConnectionString);
            }
        }
    }
}
