/*
 * Runs activities and system tasks as chains of execution steps, hands each running step's
 * documents to a DocumentDispatcher, and moves to the next step when a step reports completion. A
 * task enters through PutActivityForProcessing, which records it in _tasks and starts its first
 * step; OnExecutionStepCompleted then removes the finished step, ends it, and either starts the
 * following step or fails the task. Completion and failure both go through FinalizeTask, which
 * reports the outcome, removes the task from _tasks and queues it for DisposeProcessedActivities.
 * _activitiesAndStepsLock guards _tasks and _executionSteps, while _stopLock guards IsStopping so
 * that StopExecution cannot interleave with a step being scheduled.
 */
namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Server;

    using Common;
    using Common.Diagnostics;

    using CPUServer.Core.CEBPMServer;
    using CPUServer.Core.Licensing;
    using CPUServer.Core.Model;
    using CPUServer.Core.OnlineLearning;
    using CPUServer.Core.Projects;
    using CPUServer.Core.ResourceServer.ExecutionModel;
    using CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
    using CPUServer.Core.ResourceServer.Interfaces;
    using CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
    using CPUServer.Core.ResourceServer.ProcessPools;

    /// <summary>
    /// Handles activity and task execution.
    /// </summary>
    public class ActivityAndTaskProcessor : IDisposable
    {
        /// <summary>
        /// Type id put on every job note this class writes, both suspension notes and notes added
        /// after an activity is processed.
        /// </summary>
        private const string DefaultNoteTypeId = "9E298F8BC47F49B3BAD91B852862B4D6";

        /// <summary>
        /// General logger; the static PerfLogger below receives only the timing lines written when
        /// an activity completes.
        /// </summary>
        private readonly Logger _logger = Logger.GetAssemblyLogger<ActivityAndTaskProcessor>();
        /// <summary>
        /// Every task accepted by PutActivityForProcessing and not yet finalized, with its
        /// completion event and synchronous flag; read and written only under
        /// _activitiesAndStepsLock.
        /// </summary>
        private readonly List<ExecutionData> _tasks;
        /// <summary>
        /// Steps whose BeginExecution returned true and whose StepCompleted has not yet been
        /// handled; StopExecution aborts these and OnCanTakeActivity inspects them, both under
        /// _activitiesAndStepsLock.
        /// </summary>
        private readonly List<IExecutionStep> _executionSteps;

        /// <summary>
        /// Document dispatcher.
        /// </summary>
        private readonly DocumentDispatcher _documentDispatcher;

        /// <summary>
        /// Source of the JobService used to add notes, complete activities and suspend jobs.
        /// </summary>
        private readonly IServerApiFactory _apiFactory;
        /// <summary>
        /// Guards _tasks and _executionSteps; FinalizeTask also uses it to make the "list is now
        /// empty" signal on _executionFinishedEvent atomic with respect to the Reset calls in
        /// WaitUntilIdle and StopExecution.
        /// </summary>
        private readonly ReaderWriterLockSlim _activitiesAndStepsLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Guards IsStopping; step scheduling holds it for reading while StopExecution takes it for
        /// writing, so the flag cannot flip between a stop check and the start of a step.
        /// </summary>
        private readonly ReaderWriterLockSlim _stopLock = new ReaderWriterLockSlim();
        private readonly CPUServerOptions _options;

        /// <summary>
        /// Finalized tasks waiting for DisposeProcessedActivities; a concurrent queue lets
        /// FinalizeTask hand them off without taking another lock.
        /// </summary>
        private readonly ConcurrentQueue<ITaskExecution> _completedTasks = new ConcurrentQueue<ITaskExecution>();

        private bool _disposed;

        /// <summary>
        /// Created lazily by WaitUntilIdle or StopExecution and set by FinalizeTask when _tasks
        /// becomes empty; it stays null if neither of those methods has run.
        /// </summary>
        private ManualResetEvent _executionFinishedEvent;

        private static readonly Logger PerfLogger = Logger.GetAssemblyPerformanceLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityAndTaskProcessor"/> class.
        /// </summary>
        /// <param name="apiFactory">Instance of <see cref="IServerApiFactory"/> used to create server APIs</param>
        /// <param name="options">Instance of <see cref="CPUServerOptions"/>.</param>
        public ActivityAndTaskProcessor(IServerApiFactory apiFactory, CPUServerOptions options)
        {
            // Both dependencies are required because every completion and suspension path reads
            // them.
            if (apiFactory == null)
            {
                throw new ArgumentNullException("apiFactory");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            _apiFactory = apiFactory;
            _options = options;

            _tasks = new List<ExecutionData>();
            _executionSteps = new List<IExecutionStep>();
            // The dispatcher is created here but not started; StartDispatcher and
            // SubscribeDispatcher must be called separately.
            _documentDispatcher = new DocumentDispatcher(_options);
        }

        /// <summary>
        /// Represents an event for indication that activity processor can take new activity.
        /// </summary>
        public event EventHandler CanTakeActivity;

        /// <summary>
        /// Gets or sets a value indicating whether activity and task processor is in the process of stopping.
        /// </summary>
        public bool IsStopping { get; protected set; }

        /// <summary>
        /// Starts the document dispatcher.
        /// </summary>
        public void StartDispatcher()
        {
            // The dispatcher polls using the timeout from the options passed to the constructor.
            _documentDispatcher.Start(_options.PollingTimeout);
        }

        /// <summary>
        /// Used to instruct the DocumentDispatcher to begin pre-loading a project in background.
        /// </summary>
        /// <param name="project">The project to preload.</param>
        /// <param name="dskbData">The dynamic specific knowledgebase data.</param>
        /// <param name="tenant">The tenant the project belongs to.</param>
        public void PreloadProject(TransformationProjectData project, DynamicSpecificKnowledgebaseData dskbData, TenantInformation tenant)
        {
            _documentDispatcher.PreloadProject(project, dskbData, tenant);
        }

        /// <summary>
        /// Takes an extraction worker for work that is not a document of a step; the caller
        /// unlocks it when done.
        /// </summary>
        public ServiceProcess<Galtarix.Server.Scheduler.Interface.IExtractionProcess> GetTransformationProcess(TransformationProjectData project, TenantInformation tenant)
        {
            // The returned process comes straight from the dispatcher, and this class keeps no
            // record of it.
            return _documentDispatcher.GetTransformationProcess(project, tenant);
        }

        /// <summary>
        /// Subscribes for activity requests from the document dispatcher.
        /// </summary>
        public void SubscribeDispatcher()
        {
            // After this call, dispatcher capacity notifications go through OnCanTakeActivity,
            // which may suppress them before CanTakeActivity is raised.
            _documentDispatcher.CanTakeActivity += OnCanTakeActivity;
        }

        /// <summary>
        /// Puts activity for processing.
        /// </summary>
        /// <param name="activity">Instance of <see cref="IActivityExecution"/> object.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public void PutActivityForProcessing(ITaskExecution activity)
        {
            // This overload passes the server name from the global server settings and no
            // completion event, whereas the two-argument overload passes a null server name.
            PutActivityForProcessing(activity, null, DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerName);
        }

        /// <summary>
        /// Puts activity for processing.
        /// </summary>
        /// <param name="task">Instance of <see cref="IActivityExecution"/> or <see cref="ISystemTaskExecution"/> object.</param>
        /// <param name="taskProcessedEvent">Instance of <see cref="ManualResetEvent"/> event to trigger when the processing is over.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public void PutActivityForProcessing(ITaskExecution task, ManualResetEvent taskProcessedEvent)
        {
            this.PutActivityForProcessing(task, taskProcessedEvent, null);
        }

        /// <summary>
        /// Puts activity for processing.
        /// </summary>
        /// <param name="task">Instance of <see cref="IActivityExecution"/> or <see cref="ISystemTaskExecution"/> object.</param>
        /// <param name="activityProcessedEvent">Instance of <see cref="ManualResetEvent"/> event to trigger when the processing is over.</param>
        /// <param name="serverName">Name of a Galtarix Transformation Server instance that the activity should be processed on.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public void PutActivityForProcessing(ITaskExecution task, ManualResetEvent activityProcessedEvent, string serverName)
        {
            // Any task that is not an IActivityExecution is handled as a system task, with no job
            // to note, complete or suspend.
            var activityInfo = task as IActivityExecution;
            var isActivity = activityInfo != null;
            using (_logger.StartNewActivity("Put activity for processing"))
            {
                // If Initialize throws, the exception leaves this method before the task is added
                // to _tasks, so nothing is finalized and no job is suspended.
                if (isActivity)
                {
                    // can throw exception, so has to be inside of ago task execution context
                    activityInfo.Initialize(serverName);
                    _logger.LogInfo("Adding new activity {0} from job {1} into execution list", activityInfo.Task.Name, activityInfo.Task.JobId);
                }
                else
                {
                    _logger.LogInfo("Adding new system task into execution list");
                }

                using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
                {
                    locker.EnterWriteLock();
                    // The task is added before the stop check so that HandleFailedActivity can
                    // find it; FinalizeTask only logs a warning for a task missing from _tasks.
                    _tasks.Add(CreateExecutionDataObject(task, activityProcessedEvent));
                }

                using (var locker = new ReaderWriterLocker(_stopLock))
                {
                    // The read lock is held across scheduling the first step, so StopExecution's
                    // write lock waits until the step is running and then finds it in its snapshot
                    // of _executionSteps.
                    locker.EnterReadLock();
                    if (IsStopping)
                    {
                        var message = "Activity processor is stopping. System task aborted.";
                        if (isActivity)
                        {
                            message = string.Format(
                                CultureInfo.InvariantCulture,
                                "Activity processor is stopping. Activity {0} from job {1} will not be executed. Job will be suspended.",
                                activityInfo.Task.Name,
                                activityInfo.Task.JobId);
                        }

                        // For an asynchronous activity this suspends the job with a note; a
                        // synchronous caller instead gets the message of this exception in
                        // SuspendedCause.
                        HandleFailedActivity(
                            task,
                            new InvalidOperationException("Cannot process activity because activity processor is stopping"),
                            message);
                        return;
                    }

                    // A null current step makes GetNextStep return the task's first execution
                    // step.
                    PutNextStepIntoExecution(task, null, isActivity, activityInfo);
                }
            }
        }

        /// <summary>
        /// Checks if an identical activity execution exists for the specified node identity.
        /// </summary>
        /// <param name="task">ITask contains NodeIdentity - project ID and index of it in project's ActivityChain.</param>
        /// <param name="tenant">Instance of <see cref="TenantSpecificScope"/> which contains activity tenant.</param>
        /// <returns>True if identical activity execution exists, otherwise false.</returns>
        public bool CheckForIdenticalActivity(ITask task, TenantSpecificScope tenant)
        {
            using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
            {
                locker.EnterReadLock();
                // Matches entries whose activity has an equal NodeIdentity and whose tenant
                // compares equal with == to the current tenant of the given scope; system tasks
                // are never matched.
                return _tasks.Any(ed => (ed.TaskObject is IActivityExecution) && task.NodeIdentity.Equals(((IActivityExecution)ed.TaskObject).Task.NodeIdentity) && ed.TaskObject.Tenant == tenant.CurrentTenantInformation);
            }
        }

        /// <summary>
        /// Dispose completed activities.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all in order to handle errors manually.")]
        public void DisposeProcessedActivities()
        {
            try
            {
                ITaskExecution taskExecution;
                // Drains the queue; if one Dispose throws, the loop ends and the remaining tasks
                // stay queued for the next call.
                while (_completedTasks.TryDequeue(out taskExecution))
                {
                    _logger.LogVerbose("Disposing {0} task.", taskExecution.GetType().Name);
                    taskExecution.Dispose();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to dispose tasks and activities: {0}", ex);
            }
        }

        /// <summary>
        /// Checks if any online learning task is active for the specified tenant.
        /// </summary>
        /// <param name="tenant">Instance of <see cref="TenantSpecificScope"/> which contains the tenant.</param>
        /// <returns>True if there is any online learning task in execution process, otherwise false.</returns>
        public bool ContainsOnlineLearningTask(TenantSpecificScope tenant)
        {
            using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
            {
                locker.EnterReadLock();
                // Only OnlineLearningExecution tasks of the scope's current tenant count; the
                // check runs against tasks still in _tasks, not against finalized ones.
                return _tasks.Any(ed => (ed.TaskObject is OnlineLearningExecution) && ed.TaskObject.Tenant == tenant.CurrentTenantInformation);
            }
        }

        /// <summary>
        /// Waits until all tasks and activities are finished or timed out.
        /// </summary>
        /// <param name="waitTime">The amount of time to wait for the return</param>
        /// <returns>True if all tasks are completed, otherwise false.</returns>
        public bool WaitUntilIdle(int waitTime)
        {
            // A waitTime of -1 is logged as "forever", and WaitOne treats -1 as an infinite wait.
            using (_logger.StartNewActivity("WaitUntilIdle - waiting {0} for completion of activities", waitTime == -1 ? "forever" : waitTime.ToString()))
            {
                using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
                {
                    // The write lock keeps FinalizeTask, which sets the event under the same lock,
                    // from running between the count check and the Reset, so a signal for an empty
                    // list cannot be lost.
                    locker.EnterWriteLock();
                    if (_tasks.Count == 0)
                    {
                        return true;
                    }

                    _logger.LogVerbose("{0} tasks still active...", _tasks.Count);
                    // The event is reused, not replaced, so every waiter, here or in
                    // StopExecution, is released by FinalizeTask.
                    if (_executionFinishedEvent == null)
                    {
                        _executionFinishedEvent = new ManualResetEvent(false);
                    }

                    _executionFinishedEvent.Reset();
                }

                // The wait happens after the lock is released, because FinalizeTask needs the lock
                // to remove the last task and set the event.
                var executionFinished = _executionFinishedEvent.WaitOne(waitTime);

                if (!executionFinished)
                {
                    // This method only logs the warning; the tasks stay in _tasks.
                    _logger.LogWarning("Remaining unfinished tasks will be aborted.");
                }

                return executionFinished;
            }
        }

        /// <summary>
        /// Quits all document dispatcher processes which are marked for preload but are not busy.
        /// <remarks>Needed in order to ensure that app domains can be unloaded at all times.</remarks>
        /// </summary>
        public void QuitAllIdleProcesses()
        {
            // Delegates to the dispatcher; running tasks and steps in this class are not touched.
            _documentDispatcher.QuitAllIdleProcesses();
        }

        /// <summary>
        /// Stops activity processor.
        /// </summary>
        public void StopExecution()
        {
            using (_logger.StartNewActivity("Stop activity processor"))
            {
                using (var locker = new ReaderWriterLocker(_stopLock))
                {
                    locker.EnterWriteLock();
                    // Under the write lock this waits for any thread that is scheduling a step or
                    // handling a step completion, and every later check of IsStopping sees true.
                    IsStopping = true;
                }

                // This event is reused under the task lock, so no other thread meets a disposed
                // handle. FinalizeTask signals it when the list becomes empty, which ends the kill
                // loop below early.
                using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
                {
                    locker.EnterWriteLock();
                    if (_executionFinishedEvent == null)
                    {
                        _executionFinishedEvent = new ManualResetEvent(false);
                    }

                    if (_tasks.Count == 0)
                    {
                        // With no tasks left the event is set now, so a waiter on it, including
                        // the kill loop below, returns at once.
                        _executionFinishedEvent.Set();
                    }
                    else
                    {
                        _executionFinishedEvent.Reset();
                    }
                }

                var wasSomethingInExecution = false;

                List<IExecutionStep> stepsToAbort;
                using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
                {
                    locker.EnterReadLock();
                    // The steps are copied and the lock is released before aborting; if an abort
                    // completes a step on this thread, its handler needs the write lock to remove
                    // it from _executionSteps.
                    stepsToAbort = _executionSteps.ToList();
                }

                foreach (var executionStep in stepsToAbort)
                {
                    // Set only if at least one step was running; otherwise the process kill loop
                    // is skipped.
                    wasSomethingInExecution = true;
                    executionStep.AbortStep(new CPUServerException("Transformation server was stopped"));
                }

                if (_documentDispatcher.IsStarted)
                {
                    // The dispatcher is stopped after the aborts were requested, and only when it
                    // is running.
                    _documentDispatcher.Stop();
                }

                if (wasSomethingInExecution)
                {
                    //try to kill background processes
                    //if other processes are running, wait for 2 seconds until they obey the abort request.
                    for (var i = 0; i < 10; i++)
                    {
                        // Each round waits on the processing host and the extraction processes,
                        // then kills those still alive, and finally waits up to 1000 ms for the
                        // last task to finish; at most 10 rounds run.
                        ProcessKiller.WaitForBackgroundProcessesToDie("Galtarix.JALBEVIA.ProcessingService.Host", 2);
                        ProcessKiller.WaitForBackgroundProcessesToDie(TransformationProcess.ExtractionProcessName, 2);
                        ProcessKiller.KillBackgroundProcesses(TransformationProcess.ExtractionProcessName);
                        ProcessKiller.KillBackgroundProcesses("Galtarix.JALBEVIA.ProcessingService.Host");

                        if (_executionFinishedEvent.WaitOne(1000))
                        {
                            // everything is ended
                            break;
                        }
                    }
                }

                // Disposes tasks finalized by the aborts; tasks that are still finishing are left
                // queued.
                DisposeProcessedActivities();
            }
        }

        /// <summary>
        /// Releases any unmanaged resources used.
        /// </summary>
        public void Dispose()
        {
            // Disposes the dispatcher, both locks and the finish event, once only, because
            // _disposed guards repeated calls.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called on disposing.
        /// </summary>
        /// <param name="disposing">
        /// If true this call was through Dispose() method, otherwise this call was from destructor.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing; only the call with disposing true releases the
            // dispatcher, the locks and the event.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_documentDispatcher != null)
                    {
                        _documentDispatcher.Dispose();
                    }

                    if (_activitiesAndStepsLock != null)
                    {
                        _activitiesAndStepsLock.Dispose();
                    }

                    // The event may still be null if neither WaitUntilIdle nor StopExecution ran.
                    if (_executionFinishedEvent != null)
                    {
                        _executionFinishedEvent.Dispose();
                    }

                    if (_stopLock != null)
                    {
                        _stopLock.Dispose();
                    }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Builds the suspension note with the local time, the activity name, the job id, this
        /// server instance and the error text, followed by a pointer to the server log.
        /// </summary>
        private JobNote CreateJobNote(IActivityExecution activityInfo, string note)
        {
            return new JobNote
            {
                NoteTypeId = DefaultNoteTypeId,
                CreatedDateTime = DateTime.Now,
                NoteText = string.Format(
            CultureInfo.InvariantCulture,
            "Execution of activity {0} in job {1} on {2}\nwas aborted due to the following error(s): {3}\nSee Galtarix Transformation Server log for details.",
            activityInfo.Task.Name,
            activityInfo.Task.JobId,
            CPUServerOptions.ThisInstanceOfTs,
            note)
            };
        }

        /// <summary>
        /// The synchronous flag is copied when the task is accepted, and FinalizeTask uses the copy
        /// to decide how the result is reported.
        /// </summary>
        private static ExecutionData CreateExecutionDataObject(ITaskExecution taskExecution, ManualResetEvent completeEvent = null)
        {
            return new ExecutionData
            {
                IsFromSynchronousCall = taskExecution.IsFromSynchronousCall,
                ProcessingCompletedEvent = completeEvent,
                TaskObject = taskExecution
            };
        }

        /// <summary>
        /// Returns the first step when currentStep is null and otherwise the step after it; every
        /// returned step, null included, is handed to the task to be saved for disposal.
        /// </summary>
        private static IExecutionStep GetNextStep(ITaskExecution task, IExecutionStep currentStep)
        {
            var step = currentStep == null ? task.FirstExecutionStep : task.GetNextExecutionStep(currentStep);

            task.SaveExecutionStepForDisposing(step);

            return step;
        }

        /// <summary>
        /// Prefers the step's own error so that the reason reported on stop is the real failure
        /// when there was one.
        /// </summary>
        private static Exception GetStoppingException(ExecutionStepCompletedEventArgs eventArgs)
        {
            return eventArgs.Error ?? new CPUServerException("Transformation server is stopping");
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        private void OnExecutionStepCompleted(object sender, ExecutionStepCompletedEventArgs eventArgs)
        {
            var step = eventArgs.ExecutionStep;
            var task = step.ParentTask;
            var activityInfo = task as IActivityExecution;
            var isActivity = activityInfo != null;

            if (isActivity)
            {
                _logger.LogInfo(
                    "Step {0} of activity {1} from job {2} completed with result {3}", step.GetType().Name, activityInfo.Task.Name, activityInfo.Task.JobId, eventArgs.Succeeded ? "success" : "failure");
            }
            else
            {
                _logger.LogInfo("Step {0} of system task completed with result {1}", step.GetType().Name, eventArgs.Succeeded ? "success" : "failure");
            }

            // Detaching first means a later StepCompleted from the same step object is not handled
            // again.
            step.StepCompleted -= OnExecutionStepCompleted;
            _logger.LogInfo("Remove step from steps execution list");

            using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
            {
                locker.EnterWriteLock();
                // The step leaves the running list before EndExecution, so a failure there cannot
                // leave it listed as running.
                _executionSteps.Remove(step);
            }

            try
            {
                // A throwing EndExecution fails the task with a logged message, and no further
                // step is started.
                step.EndExecution(eventArgs.Succeeded);
            }
            catch (Exception e)
            {
                string message;
                if (isActivity)
                {
                    message = string.Format(
                        CultureInfo.InvariantCulture,
                        "Failed to end execution of step {0} for activity {1} from job {2}: {3}",
                        step.GetType().Name,
                        activityInfo.Task.Name,
                        activityInfo.Task.JobId,
                        e);
                }
                else
                {
                    message = string.Format(CultureInfo.InvariantCulture, "Failed to end execution of step {0} for system task: {1}", step.GetType().Name, e);
                }

                HandleFailedActivity(task, e, message);
                return;
            }

            using (var locker = new ReaderWriterLocker(_stopLock))
            {
                locker.EnterReadLock();
                // The stop check comes after EndExecution, so even a successful step fails its
                // task once stopping has begun, with the step's error or a generic stopping
                // exception.
                if (IsStopping)
                {
                    HandleFailedActivity(task, GetStoppingException(eventArgs), null);
                    return;
                }

                // A failed step stops only an activity; a system task continues with its next step
                // after a failure, and an activity continues only after a success.
                if (eventArgs.Succeeded || !isActivity)
                {
                    if (isActivity)
                    {
                        _logger.LogInfo("Getting the next step for activity {0} from job {1}", activityInfo.Task.Name, activityInfo.Task.JobId);
                    }
                    else
                    {
                        _logger.LogInfo("Getting the next step for system task");
                    }
                    PutNextStepIntoExecution(task, step, isActivity, activityInfo);
                }
                else
                {
                    HandleFailedActivity(task, eventArgs.Error, null);
                }

                // When no step is running any more, capacity is offered through OnCanTakeActivity,
                // which may still hold it back.
                if (_executionSteps.Count == 0)
                {
                    OnCanTakeActivity(this, EventArgs.Empty);
                }
            }
        }

        private void PutNextStepIntoExecution(ITaskExecution parentTask, IExecutionStep currentStep, bool isActivity, IActivityExecution parentActivity)
        {
            var loopControl = true;

            IExecutionStep nextStep;

            do
            {
                try
                {
                    nextStep = GetNextStep(parentTask, currentStep);
                }
                catch (EmptyFolderException ex)
                {
                    if (isActivity)
                    {
                        _logger.LogWarning(
                            "Activity for job '{0}' is going to be completed: {1}",
                            parentActivity.Task.JobId,
                            ex.Message);
                    }
                    else
                    {
                        _logger.LogWarning("Task is going to be completed: {0}", ex.Message);
                    }

                    HandleCompletedActivity(parentTask);
                    return;
                }
                catch (Exception ex)
                {
                    string message;
                    if (isActivity)
                    {
                        message = string.Format(
                            CultureInfo.InvariantCulture,
                            "Failed to get next execution step for activity {0} from job {1}: {2}",
                            parentActivity.Task.Name,
                            parentActivity.Task.JobId,
                            ex);
                    }
                    else
                    {
                        message = string.Format(CultureInfo.InvariantCulture, "Failed to get next execution step for system task: {0}", ex);
                    }

                    HandleFailedActivity(parentTask, ex, message);
                    return;
                }

                if (nextStep != null)
                {
                    if (isActivity)
                    {
                        _logger.LogInfo(
                            "The next step for activity {0} from job {1} is {2}", parentActivity.Task.Name, parentActivity.Task.JobId, nextStep.GetType().Name);

                        _logger.LogInfo(
                            "Begin execution of step {0} for activity {1} from job {2}", nextStep.GetType().Name, parentActivity.Task.Name, parentActivity.Task.JobId);
                    }
                    else
                    {
                        _logger.LogInfo("The next step for system task is {0}", nextStep.GetType().Name);
                        _logger.LogInfo("Begin execution of step {0} for system task", nextStep.GetType().Name);
                    }

                    bool stepStartedExecution;
                    try
                    {
                        // A false result means the step found nothing to do; for example, with
                        // steps A and B where A has no documents, A is skipped, currentStep
                        // becomes A, and the next pass starts B.
                        stepStartedExecution = nextStep.BeginExecution();
                    }
                    catch (Exception ex)
                    {
                        string message;
                        if (isActivity)
                        {
                            message = string.Format(
                                CultureInfo.InvariantCulture,
                                "Failed to begin execution of the next step {0} of activity {1} from job {2}: {3}",
                                nextStep.GetType().Name,
                                parentActivity.Task.Name,
                                parentActivity.Task.JobId,
                                ex);
                        }
                        else
                        {
                            message = string.Format(
                                CultureInfo.InvariantCulture,
                                "Failed to begin execution of the next step {0} of system task: {1}",
                                nextStep.GetType().Name,
                                ex);
                        }

                        HandleFailedActivity(parentTask, ex, message);
                        return;
                    }

                    if (stepStartedExecution)
                    {
                        // The handler is attached, and the step listed as running, before its
                        // documents reach the dispatcher.
                        nextStep.StepCompleted += OnExecutionStepCompleted;

                        using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
                        {
                            locker.EnterWriteLock();
                            _executionSteps.Add(nextStep);
                        }

                        _documentDispatcher.PutAllDocuments(nextStep);

                        // loopControl is cleared only here, so the task is completed below only
                        // when the loop ended because no next step exists.
                        loopControl = false;
                        break;
                    }

                    _logger.LogInfo("No documents for processing by {0} are found. Skip the step.", nextStep.GetType().Name);
                }

                currentStep = nextStep;
            }
            while (nextStep != null);

            if (loopControl)
            {
                HandleCompletedActivity(parentTask);
            }
        }

        /// <summary>
        /// Filters capacity notifications, whether raised by the dispatcher or after the last
        /// running step finished, before they reach CanTakeActivity.
        /// </summary>
        private void OnCanTakeActivity(object sender, EventArgs e)
        {
            if (CanTakeActivity == null)
            {
                return;
            }

            // check if processor should actually take new activity. It is possible that it shouldnt take anything, but
            // the event was invoked from document dispatcher thread anyway due to timing problems.
            bool forbidTaking = false;
            using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
            {
                locker.EnterReadLock();
                foreach (var executionStep in _executionSteps)
                {
                    var actExecution = executionStep.ParentTask as IActivityExecution;
                    // Taking is refused while an activity step that is not its last has more
                    // queued documents than twice the dispatcher's target process number; with a
                    // target of 4, nine or more documents block it.
                    if (actExecution != null && !actExecution.IsLastExecutionStep(executionStep) && actExecution.FolderCache.Documents.Count > _documentDispatcher.TargetProcessNumber * 2)
                    {
                        _logger.LogVerbose("Cancel CanTakeActivity because further work is queued for step '{0}'", executionStep.GetType().Name);
                        forbidTaking = true;
                        break;
                    }
                }
            }

            // check if we are still allowed to take new activity.
            if (!forbidTaking && CanTakeActivity != null)
            {
                CanTakeActivity(this, e);
            }
        }

        private void HandleCompletedActivity(ITaskExecution activity)
        {
            // Licenses are charged before finalizing, for synchronous and asynchronous activities
            // alike.
            DecrementVolumeLicenses(activity);
            FinalizeTask(activity, null, () => CompleteActivity(activity));
        }

        private void HandleFailedActivity(ITaskExecution activity, Exception ex, string logMessage)
        {
            // The message is logged here only when a caller built one; stop and step-failure paths
            // pass null.
            if (!string.IsNullOrEmpty(logMessage))
            {
                _logger.LogError(logMessage);
            }

            // ex may be null. SuspendJob then writes its note with "Unknown error" as the error.
            FinalizeTask(activity, ex, () => SuspendJob(activity, ex));
        }

        /// <summary>
        /// Completion and failure both end here: the task is found, its repository is cleaned, the
        /// outcome is reported, the caller's event is set, and the task is removed and queued for
        /// disposal.
        /// </summary>
        private void FinalizeTask(ITaskExecution task, Exception error, Action notifyAgility)
        {
            // The upgradeable read lock lets one finalization run at a time alongside readers, and
            // writers are kept out, so the count read at the end still reflects this removal.
            _activitiesAndStepsLock.EnterUpgradeableReadLock();
            try
            {
                // The lookup is by reference; because a finalized task is removed, a second call
                // for the same task only logs the warning.
                int index = _tasks.FindIndex(ed => ed.TaskObject == task);
                if (index == -1)
                {
                    _logger.LogWarning("FinalizeTask called with task missing from task list! {0}", task.ToString());
                    return;
                }

                var executionData = _tasks[index];

                task.CleanupAndDisposeRepository();

                // Synchronous callers get the outcome on the task object itself: SuspendedCause on
                // failure, job notes on success (a generic task has no job to note). The
                // notifyAgility callback (complete or suspend the job) runs only for asynchronous
                // tasks.
                if (executionData.IsFromSynchronousCall)
                {
                    if (error != null)
                    {
                        task.SuspendedCause = error.Message;
                    }
                    else
                    {
                        var activity = task as IActivityExecution;
                        // The generic task is recognized by reference to its shared node identity
                        // and gets no job notes.
                        if (activity != null && !ReferenceEquals(activity.Task.NodeIdentity, GenericTask.GenericNodeIdentity))
                        {
                            try
                            {
                                AddJobNotes(activity);
                            }
                            catch (Exception e)
                            {
                                _logger.LogError("Failed to add job notes for activity {0} in job {1}: {2}", activity.Task.Name, activity.Task.JobId, e.ToString());
                            }
                        }
                    }
                }
                else if (notifyAgility != null)
                {
                    // This is CompleteActivity or SuspendJob; both return early for system tasks
                    // and log their own failures.
                    notifyAgility();
                }

                if (executionData.ProcessingCompletedEvent != null)
                {
                    // A failure to set the caller's event is ignored, so for example an event the
                    // caller has already disposed cannot stop the removal below.
                    try
                    {
                        executionData.ProcessingCompletedEvent.Set();
                    }
                    catch (Exception)
                    {
                    }
                }

                using (var locker = new ReaderWriterLocker(_activitiesAndStepsLock))
                {
                    // Entering the write lock while holding the upgradeable lock upgrades it; no
                    // other thread can change _tasks in between, so index is still valid.
                    locker.EnterWriteLock();
                    _tasks.RemoveAt(index);
                }

                // Tasks are disposed later by DisposeProcessedActivities rather than while the
                // lock is held.
                _completedTasks.Enqueue(task);

                if (_tasks.Count == 0 && _executionFinishedEvent != null)
                {
                    // This releases WaitUntilIdle and the kill loop in StopExecution; nothing is
                    // signalled when neither method has created the event yet.
                    _executionFinishedEvent.Set();
                }
            }
            finally
            {
                _activitiesAndStepsLock.ExitUpgradeableReadLock();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        private void CompleteActivity(ITaskExecution taskExecution)
        {
            // handle only activities. System tasks dont need additional handling here
            var activityExecution = taskExecution as IActivityExecution;

            if (activityExecution == null)
            {
                return;
            }

            using (var pef = new Common.Diagnostics.PerformanceExecutor("Complete activity logic"))
            {
                using (_logger.StartNewActivity("Complete activity"))
                {
                    using (var tenantScope = new TenantSpecificScope(activityExecution.Tenant))
                    {
                        try
                        {
                            AddJobNotes(activityExecution);
                            activityExecution.Task.Complete(_apiFactory, activityExecution.Tenant, _logger);
                            _logger.LogInfo("Activity {0} in job {1} is completed.", activityExecution.Task.Name, activityExecution.Task.JobId);
                            // The first time runs from when the activity was taken, the second
                            // from when processing started, and both end now.
                            PerfLogger.LogInfo("Activity taken state time: {0}", DateTime.Now - activityExecution.ActivityTakenTime);
                            PerfLogger.LogInfo("Activity processing time: {0}", DateTime.Now - activityExecution.ProcessingStartTime);
                        }
                        catch (Exception e)
                        {
                            _logger.LogError("Failed to complete activity {0} in job {1}: {2}", activityExecution.Task.Name, activityExecution.Task.JobId, e.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only activities are charged, inside their tenant scope; an activity without volume
        /// licensing support is not charged.
        /// </summary>
        private static void DecrementVolumeLicenses(ITaskExecution taskExecution)
        {
            var actTask = taskExecution as IActivityExecution;
            if (actTask == null)
            {
                return;
            }

            using (new TenantSpecificScope(actTask.Tenant))
            {
                IVolumeLicensingSupport volumeLicensingSupport = actTask.VolumeLicensingSupport;
                if (volumeLicensingSupport != null)
                {
                    volumeLicensingSupport.Charge(actTask.Tenant);
                }
            }
        }

        /// <summary>
        /// Adds each note the activity collected, then one note naming the activity and this server
        /// instance; exceptions propagate, and both callers catch them.
        /// </summary>
        private void AddJobNotes(IActivityExecution activityExecution)
        {
            var jobService = _apiFactory.JobService;
            var jobId = new JobIdentity { Id = activityExecution.Task.JobId };

            foreach (var noteText in activityExecution.JobNotesToAdd)
            {
                var jobNote = new NoteInfo { NoteText = noteText, TypeId = DefaultNoteTypeId };
                jobService.AddJobNote(activityExecution.Tenant, jobId, jobNote);
            }

            var afterNote = new NoteInfo
            {
                TypeId = DefaultNoteTypeId,
                NoteText = string.Format(CultureInfo.InvariantCulture, "Activity {0} was processed by {1}.", activityExecution.Task.Name, CPUServerOptions.ThisInstanceOfTs)
            };

            jobService.AddJobNote(activityExecution.Tenant, jobId, afterNote);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        private void SuspendJob(ITaskExecution taskExecution, Exception exception)
        {
            // handle only activities. System Tasks dont need this.
            var activityExecution = taskExecution as IActivityExecution;

            if (activityExecution == null)
            {
                return;
            }

            using (_logger.StartNewActivity("Suspend the job"))
            {
                using (var tenantScope = new TenantSpecificScope(activityExecution.Tenant))
                {
                    try
                    {
                        var jobService = _apiFactory.JobService;
                        // With a null exception the note gives "Unknown error" as the error text.
                        var jobNote = CreateJobNote(activityExecution, exception != null ? exception.Message : "Unknown error");
                        var jobId = new JobIdentity { Id = activityExecution.Task.JobId };

                        jobService.SuspendJob(activityExecution.Tenant, jobId, jobNote);

                        _logger.LogError(
                            "Failed to process activity {0} in job {1}. Job was suspended with note:\n{2}",
                            activityExecution.Task.Name,
                            activityExecution.Task.JobId,
                            jobNote.NoteText);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(
                            "Failed to suspend job {1} with failed activity {0}: {2}.",
                            activityExecution.Task.Name,
                            activityExecution.Task.JobId,
                            e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Per-task record kept in _tasks: the task itself, whether it came from a synchronous
        /// call, and the optional event FinalizeTask sets when processing is over.
        /// </summary>
        private class ExecutionData
        {
            public ITaskExecution TaskObject { get; set; }

            public bool IsFromSynchronousCall { get; set; }

            public ManualResetEvent ProcessingCompletedEvent { get; set; }
        }
    }
}
