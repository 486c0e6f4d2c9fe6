/*
 * Runs one dispatched worker task at a time on a pool thread. SetData stores the task payload in
 * data1, and Run then picks a handler from the runtime type of that payload. Each handler calls
 * one or more core services through a channel factory that is disposed after use, and reports 0 or
 * -1, or a bool for job evaluation. Run then reports the task as complete to the server service
 * unless the branch or a -1 result cleared canCompleteTask. Identify compares an incoming payload
 * with the held one to spot the same work, so SetData must come before Run or Identify. Deletion
 * handlers record their failures with a retention-policy failure writer instead of rethrowing.
 */
namespace DalsaTix.Core.Worker.WorkerThreads
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using DalsaTix.Common;
    using DalsaTix.Common.CaptureContext;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Exception;
    using DalsaTix.Core.Integration.Factories;
    using DalsaTix.Core.Integration.GenerativeAI;
    using DalsaTix.Core.JobEvaluation;
    using DalsaTix.Core.MessageConnector;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Exception;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.MessageConnector;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.RetentionPolicy;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Worker.ThreadPools;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
    using Model.Capture;
    using Model.Capture.Variant;
    using Model.Integration.GenerativeAI;
    using Model.Processes.Test;
    using Model.QuickApps;
    using Model.Skins;
    using Model.SpaPackages;

    using BusinessRuleSummary = Model.BusinessRules.BusinessRuleSummary;
    using CaseIdentity = Model.CaseProcesses.CaseIdentity;
    using CreateJobType = Model.Enumerations.CreateJobType;
    using DataModelIdentity = Model.Server.DataModelIdentity;
    using ErrorCode = Common.ErrorHandling.ErrorCode;
    using FolderTypeIdentity = Model.Capture.FolderTypeIdentity;
    using FormIdentity = Model.Forms.FormIdentity;
    using PackageIdentity = Model.SpaPackages.SpaPackageIdentity;
    using QuickAppIdentity = Model.QuickApps.QuickAppIdentity;
    using ResourceIdentity = Model.Resources.ResourceIdentity;
    using SkinIdentity = Model.Skins.SkinIdentity;
    using State = Model.States.State;
    using TestSuiteIdentity = Model.Processes.Test.TestSuiteIdentity;
    using UserException = Common.ErrorHandling.UserException;
    using VariableIdentity = Model.Variables.VariableIdentity;
    using WorkerTask = Model.Server.WorkerTask;
    using WorkerTaskIdentity = Model.Server.WorkerTaskIdentity;

    /// <summary>
    /// Threads are created as per JobThreadCount in configuration as soon as service is started.
    /// Job Thread components are low and medium priority components. Those components are deal with import, create jobs, delete items and fecth FTP
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
    [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
    public class JobThread : CriticalSectionThread
    {
        /// <summary>
        /// Contains Update data method 1 parameter value
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        private object data1;

        /// <summary>
        ///  Contains Update data method 2 parameter value
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        private object threadData2;

        /// <summary>
        /// Initializes a new instance of the JobThread class.
        /// </summary>
        /// <param name="threadPoolName">Thread Pool Name on which this thread is running.</param>
        public JobThread(string threadPoolName)
        {
            // CheckIsLogEnabledAndlogInfoForWorkerTask reads this name later: it splits it on
            // spaces and logs the second token as the thread number.
            this.ThreadPoolName = threadPoolName;
        }

        /// <summary>
        /// This is main method of Job Thread, It process request on the basis of worker task type.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all exceptions")]
        public override void Run()
        {
            // Run works in two phases: dispatch on the type of data1, then completion. This empty
            // WorkerTask lets the completion phase always have an object to send. The FTP branch
            // only fills its Identity, and when data1 matches no branch this empty task is the one
            // sent.
            WorkerTask workerTasktoBeComplete = new WorkerTask();

            // This flag alone decides whether the second try block reports completion. The import
            // and capture-batch branches clear it and report nothing here. The activate-suspended
            // branch clears it because ActivateJobsWithSuspendReason completes its own task. A -1
            // exit status or a false result from EvaluateJob also clears it.
            bool canCompleteTask = true;
            try
            {
                // Holds the 0 or -1 from handlers that return int. It stays 0 for branches whose
                // handler returns nothing, so those never block completion through this value.
                int exitStatus = 0;

                // TenantWorkerSettings is set before dispatch, so every handler runs with this
                // task's tenant code and environment. With no tenant identity the values stay as
                // the previous task left them.
                if (this.SystemWorkerTask != null && this.SystemWorkerTask.TenantIdentity != null)
                {
                    TenantWorkerSettings.TenantCode = this.SystemWorkerTask.TenantIdentity.Code;
                    TenantWorkerSettings.EnvironmentName = this.SystemWorkerTask.EnvironmentName;
                }

                // Only the first matching type test runs. The order of these tests matters only
                // where one payload type derives from another.
                if (this.data1 is ArchiveJobInfo)
                {
                    // The setting is in minutes and is turned into seconds. For example, 5 gives 5
                    // × 60 = 300 seconds, so the deadline is five minutes from now. Only the
                    // archive and de-archive branches set a deadline here.
                    this.TimeoutTime = DateTime.Now.AddSeconds(ApplicationSettings.ArchiveJobTaskTimeoutIntervalInMins * 60);

                    ArchiveJobInfo jobInfo = (ArchiveJobInfo)this.data1;
                    // Start and completion log lines bracket every handler call, both at Debug
                    // level, and both carry the worker task id and type.
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(jobInfo.WorkerTask.Identity.Id, jobInfo.WorkerTask.TaskType, true);
                    if (jobInfo != null)
                    {
                        // MoveJobToHistoricalDB reads its payload from data1 itself rather than
                        // from jobInfo. Its -1 on failure clears canCompleteTask further down.
                        exitStatus = this.MoveJobToHistoricalDB();
                        workerTasktoBeComplete = jobInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(jobInfo.WorkerTask.Identity.Id, jobInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is DeArchiveJobInfo)
                {
                    this.TimeoutTime = DateTime.Now.AddSeconds(ApplicationSettings.ArchiveJobTaskTimeoutIntervalInMins * 60);

                    DeArchiveJobInfo jobInfo = (DeArchiveJobInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(jobInfo.WorkerTask.Identity.Id, jobInfo.WorkerTask.TaskType, true);
                    if (jobInfo != null)
                    {
                        // The de-archive handler also reads data1 directly. A -1 from it keeps the
                        // task from being completed.
                        exitStatus = this.MoveFinishedJobToLiveDB();
                        workerTasktoBeComplete = jobInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(jobInfo.WorkerTask.Identity.Id, jobInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is CreateNewJobInfo)
                {
                    CreateNewJobInfo createJobInfo = (CreateNewJobInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(createJobInfo.WorkerTask.Identity.Id, createJobInfo.WorkerTask.TaskType, true);
                    if (createJobInfo != null)
                    {
                        // On failure, this handler may also try a fallback exception job before it
                        // returns -1.
                        exitStatus = this.CreateNewJobForException();
                        workerTasktoBeComplete = createJobInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(createJobInfo.WorkerTask.Identity.Id, createJobInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is CreateJobInfo)
                {
                    CreateJobInfo createJobInfo = (CreateJobInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(createJobInfo.WorkerTask.Identity.Id, createJobInfo.WorkerTask.TaskType, true);
                    if (createJobInfo != null)
                    {
                        // Creates a job for the payload's process through the job service. A
                        // failure that is not caused by cancellation returns -1.
                        exitStatus = this.CreateNewJob();
                        workerTasktoBeComplete = createJobInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(createJobInfo.WorkerTask.Identity.Id, createJobInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is ProcessStateActionsInfo)
                {
                    ProcessStateActionsInfo processJobInfo = (ProcessStateActionsInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(processJobInfo.WorkerTask.Identity.Id, processJobInfo.WorkerTask.TaskType, true);
                    if (processJobInfo != null)
                    {
                        // Runs whatever create-job and event actions are configured for the job's
                        // state. A failure in either action returns -1.
                        exitStatus = this.ProcessStateActions();
                        workerTasktoBeComplete = processJobInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(processJobInfo.WorkerTask.Identity.Id, processJobInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is FtpFetchWorkerTaskInfo)
                {
                    // In integration server mode the FTP payload is skipped entirely: no fetch and
                    // no log lines. canCompleteTask stays true, so the empty
                    // workerTasktoBeComplete is still sent for completion.
                    if (!ApplicationSettings.IntegrationServerMode)
                    {
                        FtpFetchWorkerTaskInfo fetchWorkerTaskInfo = (FtpFetchWorkerTaskInfo)this.data1;
                        this.CheckIsLogEnabledAndlogInfoForWorkerTask(fetchWorkerTaskInfo.WorkerTask.Identity.Id, fetchWorkerTaskInfo.WorkerTask.TaskType, true);
                        WorkerTaskIdentity workerIdentity = new WorkerTaskIdentity();
                        // The identity comes back through the ref parameter. Only Identity is
                        // copied onto the task to complete, and its other fields keep their
                        // defaults.
                        this.FetchMFPFiles(fetchWorkerTaskInfo, ref workerIdentity);

                        workerTasktoBeComplete.Identity = workerIdentity;

                        this.CheckIsLogEnabledAndlogInfoForWorkerTask(fetchWorkerTaskInfo.WorkerTask.Identity.Id, fetchWorkerTaskInfo.WorkerTask.TaskType, false);
                    }
                }
                else if (this.data1 is ImportInfo)
                {
                    ImportInfo messageConnectorInfo = (ImportInfo)this.data1;
                    // Cleared before processing, so an import task is never completed by this
                    // method, whether or not the import succeeds.
                    canCompleteTask = false;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(messageConnectorInfo.WorkerTask.Identity.Id, messageConnectorInfo.WorkerTask.TaskType, true);
                    if (messageConnectorInfo != null)
                    {
                        // The handler's return value is not used, so an import result can never
                        // change exitStatus.
                        this.ProcessMessageConnector();
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(messageConnectorInfo.WorkerTask.Identity.Id, messageConnectorInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is CaptureBatchInfo)
                {
                    // A capture-batch task is also never completed here. The flag is cleared
                    // before the batch is unloaded.
                    canCompleteTask = false;
                    CaptureBatchInfo captureBatchInfo = (CaptureBatchInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(captureBatchInfo.WorkerTask.Identity.Id, captureBatchInfo.WorkerTask.TaskType, true);
                    if (captureBatchInfo != null)
                    {
                        // Expires the batch whose id is the worker task id, using a timed-out
                        // session state.
                        this.UnloadBatch();
                        workerTasktoBeComplete = captureBatchInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(captureBatchInfo.WorkerTask.Identity.Id, captureBatchInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is ActivateSuspendedJobsInfo)
                {
                    // Cleared because ActivateJobsWithSuspendReason calls UpdateWorkerTask itself.
                    // Completing the task again below would report it twice.
                    canCompleteTask = false;
                    ActivateSuspendedJobsInfo inboundInfo = (ActivateSuspendedJobsInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(inboundInfo.WorkerTask.Identity.Id, inboundInfo.WorkerTask.TaskType, true);

                    workerTasktoBeComplete = inboundInfo.WorkerTask;
                    // The same WorkerTask object is passed on, so the handler completes exactly
                    // the task this thread was given and can attach a follow-on task.
                    this.ActivateJobsWithSuspendReason(inboundInfo.SuspendReason, workerTasktoBeComplete);

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(inboundInfo.WorkerTask.Identity.Id, inboundInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is EvaluateJobsWorkerTaskInfo)
                {
                    EvaluateJobsWorkerTaskInfo inboundInfo = (EvaluateJobsWorkerTaskInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(inboundInfo.WorkerTask.Identity.Id, inboundInfo.WorkerTask.TaskType, true);
                    if (inboundInfo != null)
                    {
                        // EvaluateJob's result replaces canCompleteTask directly. It is false when
                        // the evaluation exception handler asks for the task to stay incomplete.
                        canCompleteTask = this.EvaluateJob();
                        workerTasktoBeComplete = inboundInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(inboundInfo.WorkerTask.Identity.Id, inboundInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is DeleteItemInfo)
                {
                    DeleteItemInfo deleteItemInfo = (DeleteItemInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(deleteItemInfo.WorkerTask.Identity.Id, deleteItemInfo.WorkerTask.TaskType, true);
                    if (deleteItemInfo != null)
                    {
                        // DeleteItem routes on DeleteItemType. It returns -1 only when an
                        // exception escapes the per-type handlers.
                        exitStatus = this.DeleteItem();
                        workerTasktoBeComplete = deleteItemInfo.WorkerTask;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(deleteItemInfo.WorkerTask.Identity.Id, deleteItemInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is TerminateJobInfo)
                {
                    TerminateJobInfo terminateJobInfo = (TerminateJobInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(terminateJobInfo.WorkerTask.Identity.Id, terminateJobInfo.WorkerTask.TaskType, true);
                    // Termination parameters all come from the TerminateJobInfo payload.
                    exitStatus = this.TerminateJob();
                    workerTasktoBeComplete = terminateJobInfo.WorkerTask;

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(terminateJobInfo.WorkerTask.Identity.Id, terminateJobInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is DeleteCaptureBinaryInfo)
                {
                    DeleteCaptureBinaryInfo deleteCaptureBinaryInfo = (DeleteCaptureBinaryInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(deleteCaptureBinaryInfo.WorkerTask.Identity.Id, deleteCaptureBinaryInfo.WorkerTask.TaskType, true);
                    // This handler takes the payload as an argument instead of reading data1.
                    exitStatus = this.CleanUpPendingBinaries(deleteCaptureBinaryInfo);
                    workerTasktoBeComplete = deleteCaptureBinaryInfo.WorkerTask;

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(deleteCaptureBinaryInfo.WorkerTask.Identity.Id, deleteCaptureBinaryInfo.WorkerTask.TaskType, false);
                }
                else if (this.data1 is GenerativeAIItemInfo)
                {
                    var llmGenerateItemInfo = (GenerativeAIItemInfo)this.data1;
                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(llmGenerateItemInfo.WorkerTask.Identity.Id, llmGenerateItemInfo.WorkerTask.TaskType, true);
                    // The handler writes the generated item, as XML, into
                    // llmGenerateItemInfo.WorkerTask.DataXML. That same WorkerTask object is the
                    // one completed below, so the result travels with the completion call.
                    exitStatus = this.ProcessGenerativeAIItemTask(llmGenerateItemInfo);
                    workerTasktoBeComplete = llmGenerateItemInfo.WorkerTask;
                    // On -1 the status is left unchanged. The check below then clears
                    // canCompleteTask, so nothing is sent.
                    if (exitStatus == 0)
                    {
                        // set status to complete to send it to state so that state can work on item
                        workerTasktoBeComplete.Status = Model.Enumerations.WorkerTaskStatus.Completed;
                    }

                    this.CheckIsLogEnabledAndlogInfoForWorkerTask(llmGenerateItemInfo.WorkerTask.Identity.Id, llmGenerateItemInfo.WorkerTask.TaskType, false);
                }

                // Any -1 blocks completion. A handler that swallowed an error because the thread
                // was cancelled returns 0, so such a task still completes.
                if (exitStatus == -1)
                {
                    canCompleteTask = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from dispatch are passed to ExceptionHandler and go no further. The
                // completion step still runs with canCompleteTask as it stood when the exception
                // was raised.
                ExceptionHandler.ProcessException(true, ex);
            }

            // Completion has its own try, so a failed server call is handled the same way and
            // never leaves Run.
            try
            {
                if (canCompleteTask)
                {
                    // One channel factory per completion call. It is disposed as the using block
                    // ends.
                    using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        IServerService serverService = factory.CreateChannel();
                        // Generative AI tasks go through CompleteWorkerTask with a new identity
                        // that carries only the Id, plus the task holding the generated DataXML.
                        // Every other task goes through CompleteWorkerTaskWithHistory with a null
                        // follow-on task.
                        if (this.data1 is GenerativeAIItemInfo)
                        {
                            // This will complete task only, no other things like, mark server state etc.
                            serverService.CompleteWorkerTask(CoreWorker.SystemSessionId, new WorkerTaskIdentity { Id = workerTasktoBeComplete.Identity.Id }, workerTasktoBeComplete);
                        }
                        else
                        {
                            serverService.CompleteWorkerTaskWithHistory(CoreWorker.SystemSessionId, workerTasktoBeComplete, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while reporting completion are only passed to ExceptionHandler. The task
                // then stays uncompleted on the server side.
                ExceptionHandler.ProcessException(true, ex);
            }
        }

        /// <summary>
        /// Update Thread data
        /// </summary>
        /// <param name="data1">Data1 contains any data that update it-self.</param>
        /// <param name="data2">Data2 contains any data that update it-self.</param>
        /// <param name="currentWorkerTask">Worker Task which is running</param>
        [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        public override void SetData(object data1, object data2, WorkerTask currentWorkerTask)
        {
            // The thread is marked unavailable before its payload fields are overwritten. The
            // assignments below then describe the task now held.
            this.MakeThreadUnavailable();
            // data1 is the field that Run, Identify and every handler read. Its runtime type
            // decides which handler runs.
            this.data1 = data1;
            this.threadData2 = data2;
            this.SystemWorkerTask = currentWorkerTask;

            // TenantCode changes only when the new task has a tenant identity. Otherwise it keeps
            // the previous task's code.
            if (currentWorkerTask != null && currentWorkerTask.TenantIdentity != null)
            {
                this.TenantCode = currentWorkerTask.TenantIdentity.Code;
            }
        }

        /// <summary>
        /// To Identify Job Worker Tasks
        /// </summary>
        /// <param name="threadInfo"> Contains worker information object</param>
        /// <returns>Identify Job work task on basis of cases and files transfer</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public override bool Identify(object threadInfo)
        {
            // Identify returns true when threadInfo describes the same work as the payload this
            // thread holds, comparing key fields for that payload type. Precondition: threadInfo
            // must be of the same type as data1, because the direct casts below throw
            // InvalidCastException otherwise.
            bool result = false;
            // A null argument, or a thread that has not been given a payload, always yields false.
            if (threadInfo != null && this.data1 != null)
            {
                // These are separate if blocks rather than else-if. Each tests the held payload's
                // type, and result only ever moves from false to true.
                if (this.data1 is ArchiveJobInfo)
                {
                    ArchiveJobInfo taskThreadValue = (ArchiveJobInfo)threadInfo;
                    ArchiveJobInfo currentThreadValue = (ArchiveJobInfo)this.data1;
                    // Archive payloads match only when the Id, SubJobId and EmbeddedProcessCount
                    // of the job all agree.
                    if (currentThreadValue.JobId.Id == taskThreadValue.JobId.Id && currentThreadValue.JobId.SubJobId == taskThreadValue.JobId.SubJobId && currentThreadValue.JobId.EmbeddedProcessCount == taskThreadValue.JobId.EmbeddedProcessCount)
                    {
                        result = true;
                    }
                }

                if (this.data1 is CreateNewJobInfo)
                {
                    CreateNewJobInfo taskThreadValue = (CreateNewJobInfo)threadInfo;
                    CreateNewJobInfo currentThreadValue = (CreateNewJobInfo)this.data1;
                    // Matches when the exception code, the owner process Id and the target process
                    // Id and Version are all equal. Two requests that differ only in
                    // initialization parameters count as the same work.
                    if (currentThreadValue.ExceptionCode == taskThreadValue.ExceptionCode && currentThreadValue.OwnerProcessId.Id == taskThreadValue.OwnerProcessId.Id && currentThreadValue.ProcessId.Id == taskThreadValue.ProcessId.Id && currentThreadValue.ProcessId.Version == taskThreadValue.ProcessId.Version)
                    {
                        result = true;
                    }
                }

                if (this.data1 is CreateJobInfo)
                {
                    CreateJobInfo createJobInfo = (CreateJobInfo)threadInfo;
                    CreateJobInfo currentThreadValue = (CreateJobInfo)this.data1;
                    // Only the process Id is compared. Any two create-job requests for the same
                    // process match, whatever their version or parameters.
                    if (currentThreadValue.ProcessId.Id == createJobInfo.ProcessId.Id)
                    {
                        result = true;
                    }
                }

                if (this.data1 is ProcessStateActionsInfo)
                {
                    ProcessStateActionsInfo taskThreadValue = (ProcessStateActionsInfo)threadInfo;
                    ProcessStateActionsInfo currentThreadValue = (ProcessStateActionsInfo)this.data1;
                    // A state-action payload matches on job Id, state name, and process Id and
                    // Version. The same job in a different state is a different task.
                    if (currentThreadValue.JobId.Id == taskThreadValue.JobId.Id && currentThreadValue.JobState == taskThreadValue.JobState && currentThreadValue.ProcessId.Id == taskThreadValue.ProcessId.Id && currentThreadValue.ProcessId.Version == taskThreadValue.ProcessId.Version)
                    {
                        result = true;
                    }
                }

                if (this.data1 is ImportInfo)
                {
                    ImportInfo messageInfo = (ImportInfo)threadInfo;
                    ImportInfo currentThreadValue = (ImportInfo)this.data1;
                    // With a null interior collection on the held import nothing matches. With a
                    // direct-mode held import, every incoming import matches, whatever its
                    // contents.
                    if (currentThreadValue != null && currentThreadValue.ImportInfoInteriorCollection != null)
                    {
                        // Block import request if its direct mode import and already direct mode  worker running
                        if (currentThreadValue.DirectModeWorker)
                        {
                            result = true;
                        }
                        else if (!currentThreadValue.DirectModeWorker && currentThreadValue.ImportInfoInteriorCollection.Count > 0
                            && currentThreadValue.ImportInfoInteriorCollection[0].Correlation == messageInfo.ImportInfoInteriorCollection[0].Correlation
                            && currentThreadValue.ImportInfoInteriorCollection[0].MessageConnectorId == messageInfo.ImportInfoInteriorCollection[0].MessageConnectorId)
                        {
                            // Reached for non-direct imports when the first entries agree on
                            // Correlation and MessageConnectorId. Only index 0 of each collection
                            // is compared, and the incoming collection must have at least one
                            // entry.
                            result = true;
                        }
                    }
                }

                if (this.data1 is DeleteItemInfo)
                {
                    DeleteItemInfo deleteItemInfo = (DeleteItemInfo)threadInfo;
                    DeleteItemInfo currentThreadValue = (DeleteItemInfo)this.data1;
                    // Delete payloads match on item Id together with DeleteItemType, so the same
                    // Id under another item type is separate work.
                    if (currentThreadValue.Id == deleteItemInfo.Id && currentThreadValue.DeleteItemType == deleteItemInfo.DeleteItemType)
                    {
                        result = true;
                    }
                }

                if (this.data1 is GenerativeAIItemInfo)
                {
                    // Generative AI payloads match on the worker task id alone.
                    var taskThreadValue = threadInfo as GenerativeAIItemInfo;
                    var currentThreadValue = this.data1 as GenerativeAIItemInfo;
                    if (taskThreadValue.WorkerTask.Identity.Id == currentThreadValue.WorkerTask.Identity.Id)
                    {
                        result = true;
                    }
                }
            }

            // If the held payload is of a type not listed above, for example a TerminateJobInfo,
            // nothing matches and the result stays false.
            return result;
        }

        /// <summary>
        /// To Process Job Related Checks
        /// </summary>
        /// <param name="data">data contains current object information</param>
        /// <returns>Returns Required Jobs resource availability</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:Parameter not used", Justification = "Need code as is")]
        private bool RequiredResourceUnavailable(object data)
        {
            // Returns false for any input, so no resource is ever reported as unavailable.
            return false;
        }

        /// <summary>
        /// To Process Message Connector
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ProcessMessageConnector()
        {
            string sessionId = CoreWorker.SystemSessionId;

            // ProcessMessageConnector turns the import payload into a MessageImport and passes it
            // to MessageConnectorImporter.
            ImportInfo messageConnectorInfo = (ImportInfo)this.data1;

            try
            {
                MessageImport messageImport = new MessageImport();

                // Each payload entry becomes one MessageImportInterior, in order, with its
                // connector settings, mappings and password copied field by field. An empty
                // collection yields an empty import that is still processed.
                foreach (var item in messageConnectorInfo.ImportInfoInteriorCollection)
                {
                    MessageImportInterior strongTypeMessageImportInterior = new MessageImportInterior();
                    strongTypeMessageImportInterior.Correlation = item.Correlation;
                    strongTypeMessageImportInterior.MessageId = item.MessageId;
                    strongTypeMessageImportInterior.OpenRetries = item.OpenRetries;
                    strongTypeMessageImportInterior.MessageConnectorId = item.MessageConnectorId;
                    strongTypeMessageImportInterior.ImportDestinationMappings = item.ImportDestinationMappings;
                    strongTypeMessageImportInterior.ImportSourceSettings = item.ImportSourceSettings;
                    strongTypeMessageImportInterior.ImportSourceType = item.ImportSourceType;
                    strongTypeMessageImportInterior.MessageConnectorPassword = item.MessageConnectorPassword;
                    messageImport.MessageImportInteriorCollection.Add(strongTypeMessageImportInterior);
                }

                // The direct-mode flag travels with the import, next to the separate direct-mode
                // configuration passed to ProcessMessage.
                messageImport.DirectModeWorker = messageConnectorInfo.DirectModeWorker;

                // Set a callback for timeout time.
                messageImport.SetWorkerThreadTimeoutCallback = (timeout) =>
                {
                    // The importer calls this with a new deadline. The call goes to this thread's
                    // SetTimeoutTime, so the importer can move the thread's timeout while it
                    // processes.
                    this.SetTimeoutTime(timeout);
                };

                // The import runs synchronously on this thread until ProcessMessage returns or
                // throws.
                MessageConnectorImporter.ProcessMessage(messageImport, messageConnectorInfo.DirectModeConfiguration);
            }
            catch (UserException userException)
            {
                // If the thread has been cancelled, the error is treated as a result of the
                // cancellation and is not reported.
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(userException);
            }
            catch (Exception eUnknown)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(eUnknown);
            }

            // The method returns 0 both on success and after a reported failure.
            return 0;
        }

        /// <summary>
        /// To Create New Job
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int CreateNewJob()
        {
            string sessionId = CoreWorker.SystemSessionId;

            // CreateNewJob reads its payload from data1. A null payload returns 0 without any
            // service call.
            CreateJobInfo createJobInfo = (CreateJobInfo)this.data1;

            try
            {
                if (createJobInfo != null)
                {
                    using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        IJobService jobService = channelFactory.CreateChannel();
                        // The job is created with XML data format and the EvaluateAsynchronously
                        // evaluation type, using the payload's process and initialization
                        // parameters.
                        jobService.CreateJob(CoreWorker.SystemSessionId, createJobInfo.ProcessId, createJobInfo.InitializationParameters, DataFormat.Xml, JobEvaluationType.EvaluateAsynchronously);
                    }
                }
            }
            catch (UserException userException)
            {
                // Cancellation turns a failure into 0. Any other failure is reported and returns
                // -1, which stops Run from completing the task.
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(userException);
                return -1;
            }
            catch (Exception eUnknown)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(eUnknown);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// To Create New Job For Exception
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int CreateNewJobForException()
        {
            string sessionId = CoreWorker.SystemSessionId;
            // CreateNewJobForException reads the exception-job payload from data1 and asks the job
            // service to start the mapped exception process.
            CreateNewJobInfo createJobInfo = (CreateNewJobInfo)this.data1;
            try
            {
                if (createJobInfo != null)
                {
                    using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        IJobService jobService = channelFactory.CreateChannel();
                        // The empty string argument is passed as is. The other values are the
                        // target process, the owner process, the server-exception flag, the
                        // exception code, the initialization parameters and who raised the
                        // exception.
                        jobService.CreateNewJobForException(CoreWorker.SystemSessionId, createJobInfo.ProcessId, createJobInfo.OwnerProcessId, createJobInfo.ServerException, createJobInfo.ExceptionCode, createJobInfo.InitializationParameters, string.Empty, createJobInfo.RaisedBy);
                    }
                }
            }
            catch (UserException userException)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                // When the failed request carried this exact exception code, a fallback attempt
                // through CreateNewJobForReleaseException runs before the original error is
                // reported. The method still returns -1 afterwards.
                if (createJobInfo.ExceptionCode == "EXP0024")
                {
                    this.CreateNewJobForReleaseException(createJobInfo);
                }

                ExceptionHandler.ProcessException(userException);
                return -1;
            }
            catch (Exception eUnknown)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                // The same fallback is tried for non-user exceptions, under the same code check,
                // before -1 is returned.
                if (createJobInfo.ExceptionCode == "EXP0024")
                {
                    this.CreateNewJobForReleaseException(createJobInfo);
                }

                ExceptionHandler.ProcessException(eUnknown);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// To Create New Job For Release Exception
        /// </summary>
        /// <param name="createNewJobInfo">createNewJobInfo contains information related to exception.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private void CreateNewJobForReleaseException(CreateNewJobInfo createNewJobInfo)
        {
            // CreateNewJobForReleaseException finds the process mapped to a fixed exception code
            // and creates a job for it. A process-level mapping for the owner process takes
            // priority over the server-level one.
            string sessionId = CoreWorker.SystemSessionId;

            try
            {
                if (createNewJobInfo != null)
                {
                    using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        CustomExceptionProcessor cep = new CustomExceptionProcessor();
                        // The server-level mapping is looked up first. Without it the whole
                        // attempt is skipped, even if a process-level mapping exists, because that
                        // lookup happens only inside the block below.
                        CustomExceptionSummary serverLevelException = cep.GetServerLevelExceptionMapDetails("EXP0024");

                        if (serverLevelException != null)
                        {
                            // The code is written onto the server-level summary because its
                            // ExceptionCode is the one passed to the service below, whichever
                            // mapping wins.
                            serverLevelException.ExceptionCode = "EXP0024";

                            // A new identity carrying only the owner's Id and Version is built for
                            // the process-level lookup.
                            Model.Processes.ProcessIdentity ownerProcessId = new Model.Processes.ProcessIdentity();
                            ownerProcessId.Id = createNewJobInfo.OwnerProcessId.Id;
                            ownerProcessId.Version = createNewJobInfo.OwnerProcessId.Version;

                            CustomExceptionSummary customerException = cep.GetProcessLevelExceptionMapId(ownerProcessId, "EXP0024");
                            // Falls back to the server-level mapping when the owner process has no
                            // mapping of its own.
                            if (customerException == null)
                            {
                                customerException = serverLevelException;
                            }

                            if (customerException != null)
                            {
                                // ServerLevel is set to false on whichever summary is used,
                                // including the server-level one. This false is what goes to the
                                // service as the server-exception flag.
                                customerException.ServerLevel = false;

                                // A mapping with an empty MapId creates no job and raises no
                                // error.
                                if (!string.IsNullOrEmpty(customerException.MapId))
                                {
                                    IJobService jobService = channelFactory.CreateChannel();
                                    Model.Processes.ProcessIdentity processId = new Model.Processes.ProcessIdentity();
                                    // The mapped process is identified by MapId and MapVersion
                                    // from the chosen summary.
                                    processId.Id = customerException.MapId;
                                    processId.Version = customerException.MapVersion;
                                    jobService.CreateNewJobForException(CoreWorker.SystemSessionId, processId, createNewJobInfo.OwnerProcessId, customerException.ServerLevel, serverLevelException.ExceptionCode, createNewJobInfo.InitializationParameters, string.Empty, createNewJobInfo.RaisedBy);
                                }
                            }
                        }
                    }
                }
            }
            catch (UserException userException)
            {
                // Errors in the fallback are handled and not rethrown. The caller still reports
                // its own error and returns -1.
                if (this.GetCancelFlag())
                {
                    return;
                }

                ExceptionHandler.ProcessException(userException);
            }
            catch (Exception eUnknown)
            {
                if (this.GetCancelFlag())
                {
                    return;
                }

                ExceptionHandler.ProcessException(eUnknown);
            }

            return;
        }

        /// <summary>
        /// To Process State Actions
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ProcessStateActions()
        {
            // ProcessStateActions runs the actions configured for a job's state. All jobs and
            // cases it creates use XML data format.
            DataFormat dataFormat = DataFormat.Xml;
            string sessionId = CoreWorker.SystemSessionId;
            ProcessStateActionsInfo processStateInfo = (ProcessStateActionsInfo)this.data1;
            State state = new State();

            try
            {
                if (processStateInfo != null)
                {
                    using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {
                        IProcessService processService = channelFactory.CreateChannel();
                        // The state's ActionType is a flag set. CreateJob and Event can both be
                        // present, and when they are, the create-job action runs first.
                        state = processService.GetProcessStateActionInfo(sessionId, processStateInfo.ProcessId, processStateInfo.JobState);
                        if (state.Action.ActionType.HasFlag(StateActionType.CreateJob))
                        {
                            // This inner try catches only UserException, and those become a job
                            // note. Any other exception reaches the outer catch, is reported
                            // through ExceptionHandler and returns -1.
                            try
                            {
                                // The action's initialization parameters are fetched separately
                                // and attached to the state before the variable mapping is set up.
                                state.Action.CreateJobInitParameters = processService.GetStateActionCreateNewJobInitInfo(sessionId, processStateInfo.ProcessId, processStateInfo.JobState);
                                ActivityExecutor activityExecutor = new ActivityExecutor();

                                // Create mock variables with values used to evalute variable mapping.
                                VariableCollection mockVariables = new VariableCollection();

                                // Create mock job with values used to evalute variable mapping.
                                Model.Jobs.Job mockJob = new Model.Jobs.Job(processStateInfo.JobId.Id);
                                // The mock job carries the real job's Id, SubJobId,
                                // EmbeddedProcessCount and process, so the mapping is evaluated
                                // against this job's identity.
                                mockJob.JobIdentity.EmbeddedProcessCount = processStateInfo.JobId.EmbeddedProcessCount;
                                mockJob.JobIdentity.SubJobId = processStateInfo.JobId.SubJobId;
                                mockJob.ProcessIdentity = processStateInfo.ProcessId;

                                // Setup Create New Job Information
                                CreateNewJobActivity createNewJobActivity = new CreateNewJobActivity();
                                createNewJobActivity.CreateJobProcess = state.Action.CreateJobProcess;
                                createNewJobActivity.InputMappedVariables = new VariableMappingCollection();
                                createNewJobActivity.InputMappedVariables.AddRange(state.Action.CreateJobInitParameters);
                                createNewJobActivity.ReferenceType = state.Action.ReferenceType;
                                bool hasAssociationEditPlugin = false;

                                // The mockVariables passed here are later copied into each new
                                // job's input variables. mockJob.AssociatedCaseJob is the case
                                // association the case branches use.
                                activityExecutor.SetupCreateNewJobInformation(mockJob, createNewJobActivity, ref hasAssociationEditPlugin, mockVariables, false);

                                // Both case-based types need a case reference. The CaseId is
                                // looked up only when the mapping left it empty, and the reference
                                // is then read from the action's selected variable.
                                if (state.Action.CreateJobType == CreateJobType.CreateJobInCase || state.Action.CreateJobType == CreateJobType.PartOfCaseWithReference)
                                {
                                    // If a job is not part of a case yet, look up for a case Id.
                                    if (string.IsNullOrEmpty(mockJob.AssociatedCaseJob.CaseId))
                                    {
                                        using (CoreServiceChannelFactory<IJobService> jobChannelFactory1 = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                                        {
                                            // The case found for the current job supplies the
                                            // CaseId of the association.
                                            CaseIdentity identity = jobChannelFactory1.CreateChannel().GetCaseIdForJob(sessionId, processStateInfo.JobId);

                                            mockJob.AssociatedCaseJob.CaseId = identity.CaseId;
                                        }
                                    }

                                    // A separate channel factory is opened for the variable lookup
                                    // and disposed straight after.
                                    using (CoreServiceChannelFactory<IJobService> jobChannelFactory1 = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                                    {
                                        IJobService jobService1 = jobChannelFactory1.CreateChannel();
                                        VariableIdentity variableIdentity = new VariableIdentity();
                                        variableIdentity.Id = state.Action.SelectedVariable.Id;

                                        // The selected variable's value becomes the case reference
                                        // as a string. Precondition: the search must return a
                                        // variable with a value, or ToString throws and the outer
                                        // catch returns -1.
                                        VariableSearchResult searchResult = jobService1.GetJobVariableValue(CoreWorker.SystemSessionId, processStateInfo.JobId, variableIdentity);

                                        mockJob.AssociatedCaseJob.CaseReference = searchResult.Variable.Value.ToString();
                                    }
                                }

                                // Exactly one creation call runs, chosen by CreateJobType. Any
                                // other type creates nothing, though the case lookups above may
                                // still have run.
                                if (state.Action.CreateJobType == CreateJobType.CreateNewJob)
                                {
                                    using (CoreServiceChannelFactory<IJobService> jobChannelFactory2 = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                                    {
                                        // Add new job to system
                                        Model.Processes.ProcessInitialization initializationParameters = new Model.Processes.ProcessInitialization();
                                        initializationParameters.InputVariables = new JobVariableCollection();
                                        // The new job's input variables are filled from the mock
                                        // variables set up by the mapping.
                                        initializationParameters.InputVariables.UpdateFromVariableCollection(mockVariables);

                                        IJobService jobService2 = jobChannelFactory2.CreateChannel();
                                        // Creates a standalone job for the action's process with
                                        // asynchronous evaluation.
                                        jobService2.CreateJob(CoreWorker.SystemSessionId, createNewJobActivity.CreateJobProcess, initializationParameters, dataFormat, JobEvaluationType.EvaluateAsynchronously);
                                    }
                                }
                                else if (state.Action.CreateJobType == CreateJobType.CreateJobInCase)
                                {
                                    using (CoreServiceChannelFactory<IJobService> jobChannelFactory3 = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                                    {
                                        // Create a case if does not exists already otherwise it runs another case process.

                                        Model.Processes.ProcessInitialization initializationParameters = new Model.Processes.ProcessInitialization();
                                        initializationParameters.InputVariables = new JobVariableCollection();
                                        initializationParameters.InputVariables.UpdateFromVariableCollection(mockVariables);

                                        IJobService jobService3 = jobChannelFactory3.CreateChannel();
                                        // Starts a new case for the action's process, keyed by the
                                        // case reference read from the selected variable.
                                        jobService3.CreateNewCase(CoreWorker.SystemSessionId, createNewJobActivity.CreateJobProcess, mockJob.AssociatedCaseJob.CaseReference, initializationParameters, dataFormat);
                                    }
                                }
                                else if (state.Action.CreateJobType == CreateJobType.PartOfCaseWithReference)
                                {
                                    using (CoreServiceChannelFactory<IJobService> jobChannelFactory4 = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                                    {
                                        Model.Processes.ProcessInitialization initializationParameters = new Model.Processes.ProcessInitialization();
                                        initializationParameters.InputVariables = new JobVariableCollection();
                                        initializationParameters.InputVariables.UpdateFromVariableCollection(mockVariables);

                                        IJobService jobService4 = jobChannelFactory4.CreateChannel();
                                        // ReferenceType.CaseId selects the call that locates the case
                                        // by reference. Any other value uses the plain case call.
                                        if (createNewJobActivity.ReferenceType == (short)ReferenceType.CaseId)
                                        {
                                            jobService4.CreateJobInCaseUsingRef(CoreWorker.SystemSessionId, createNewJobActivity.CreateJobProcess, mockJob.AssociatedCaseJob, initializationParameters, dataFormat);
                                        }
                                        else
                                        {
                                            jobService4.CreateJobInCase(CoreWorker.SystemSessionId, createNewJobActivity.CreateJobProcess, mockJob.AssociatedCaseJob, initializationParameters, dataFormat);
                                        }
                                    }
                                }
                            }
                            catch (UserException userException)
                            {
                                // A user error in the create-job action is written as a note on
                                // the job, and the method returns -1 before any Event action runs.
                                if (this.GetCancelFlag())
                                {
                                    return 0;
                                }

                                ErrorCode errorCode = ErrorCode.Success;
                                errorCode = userException.ErrorCode;
                                string errorMessage = ErrorStrings.GetErrorString(errorCode);
                                // The note text fills the JobProcessingError template with the job
                                // Id, the embedded process count in invariant culture (2 becomes
                                // "2"), the SubJobId, the error code name and its message.
                                string jobProcessingError = ErrorStrings.GetErrorString(ErrorCode.JobProcessingError, processStateInfo.JobId.Id, processStateInfo.JobId.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture), processStateInfo.JobId.SubJobId, errorCode.ToString(), errorMessage);
                                // If adding the note throws, the outer catch reports that
                                // exception and also returns -1.
                                this.AddJobNote(sessionId, processStateInfo.JobId, jobProcessingError);
                                return -1;
                            }
                        }

                        if (state.Action.ActionType.HasFlag(StateActionType.Event))
                        {
                            try
                            {
                                // An Event flag with no BusinessEvent on the action does nothing.
                                if (state.Action.BusinessEvent != null)
                                {
                                    Model.Variables.VariableCollection mockVariables = new Model.Variables.VariableCollection();

                                    // The variables given to the business event are fetched for
                                    // the process identity, in XML data format.
                                    mockVariables = processService.GetProcessVariables(sessionId, processStateInfo.ProcessId, Model.Enumerations.DataFormat.Xml);

                                    using (CoreServiceChannelFactory<IBusinessEventService> businessEventChannelFactory = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                                    {
                                        IBusinessEventService businessEventService = businessEventChannelFactory.CreateChannel();
                                        // The job state summary passed to the event service
                                        // carries the job Id, the process Id and Version, and the
                                        // state name.
                                        JobStateSummary jobState = new JobStateSummary();
                                        jobState.JobIdentity.Id = processStateInfo.JobId.Id;
                                        jobState.ProcessIdentity.Id = processStateInfo.ProcessId.Id;
                                        jobState.ProcessIdentity.Version = processStateInfo.ProcessId.Version;
                                        jobState.StateIdentity.Name = processStateInfo.JobState;

                                        // Each alert definition returned for the state is
                                        // processed in order. A null or empty result processes no
                                        // alerts.
                                        Model.BusinessEvents.AlertDefinitionIdentityCollection alertDefinitionIdentities = businessEventService.ProcessBusinessEventForState(sessionId, jobState, mockVariables);
                                        if (alertDefinitionIdentities != null && alertDefinitionIdentities.Count > 0)
                                        {
                                            foreach (Model.BusinessEvents.AlertDefinitionIdentity alertDefinitionIdentity in alertDefinitionIdentities)
                                            {
                                                businessEventService.ProcessAlerts(sessionId, alertDefinitionIdentity);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (UserException userException)
                            {
                                if (this.GetCancelFlag())
                                {
                                    return 0;
                                }

                                ErrorCode errorCode = ErrorCode.Success;
                                errorCode = userException.ErrorCode;
                                string errorMessage = ErrorStrings.GetErrorString(errorCode);
                                string jobProcessingError = ErrorStrings.GetErrorString(ErrorCode.JobProcessingError, processStateInfo.JobId.Id, processStateInfo.JobId.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture), processStateInfo.JobId.SubJobId, errorCode.ToString(), errorMessage);
                                this.AddJobNote(sessionId, processStateInfo.JobId, jobProcessingError);
                                return -1;
                            }
                        }
                    }
                }
            }
            catch (Exception eUnknown)
            {
                // Catches non-user errors from both actions, and user errors outside the two inner
                // blocks, such as those from the state lookup.
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(eUnknown);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// To Move Finished Job to Live Database
        /// </summary>
        /// <returns>returns flag indicating success.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need to catch any exception")]
        private int MoveFinishedJobToLiveDB()
        {
            // MoveFinishedJobToLiveDB hands the whole de-archive payload to the job service,
            // without a session id.
            ErrorCode errorCode = ErrorCode.Success;

            DeArchiveJobInfo jobInfo = (DeArchiveJobInfo)this.data1;
            try
            {
                if (jobInfo != null)
                {
                    using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        IJobService jobService = channelFactory.CreateChannel();
                        jobService.DeArchiveJob(jobInfo);
                    }
                }
            }
            catch (UserException userException)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                errorCode = userException.ErrorCode;
                string errorMessage = ErrorStrings.GetErrorString(errorCode);
                // For the note, the job identity is rebuilt from the payload's JobSummary fields.
                string jobProcessingError = ErrorStrings.GetErrorString(ErrorCode.JobProcessingError, jobInfo.JobSummary.Id, jobInfo.JobSummary.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture), jobInfo.JobSummary.SubJobId, errorCode.ToString(), errorMessage);
                var jobId = new Model.Jobs.JobIdentity(jobInfo.JobSummary.Id, jobInfo.JobSummary.SubJobId, jobInfo.JobSummary.EmbeddedProcessCount);
                this.AddJobNote(CoreWorker.SystemSessionId, jobId, jobProcessingError);
                return -1;
            }
            catch (Exception eUnknown)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(eUnknown);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// To Move Job to Historical Database
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int MoveJobToHistoricalDB()
        {
            string sessionId = CoreWorker.SystemSessionId;
            ErrorCode errorCode = ErrorCode.Success;
            // MoveJobToHistoricalDB has three outcomes: archive a case, archive a single job, or
            // delete the job or case when ArchiveFinishedJob is false.
            ArchiveJobInfo jobInfo = (ArchiveJobInfo)this.data1;

            try
            {
                if (jobInfo != null)
                {
                    if (jobInfo.ArchiveFinishedJob)
                    {
                        if (jobInfo.IsCase)
                        {
                            // The case is archived through MoveCaseToHistoricalDB, which collects
                            // its associated jobs itself.
                            this.MoveCaseToHistoricalDB(jobInfo.JobId.Id, jobInfo.JobStatus, jobInfo.FinishedJobsDSN, jobInfo.PreArchivingJobStatus);
                        }
                        else
                        {
                            using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                            {
                                IJobService jobService = channelFactory.CreateChannel();
                                // A single job is archived with its pre-archiving status.
                                jobService.ArchiveJob(sessionId, jobInfo.JobId, jobInfo.PreArchivingJobStatus);
                            }
                        }
                    }
                    else
                    {
                        // When archiving is not requested, the job or case is deleted instead,
                        // chosen by IsCase.
                        this.DeleteJob(jobInfo.JobId, jobInfo.IsCase);
                    }
                }
            }
            catch (UserException userException)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                errorCode = userException.ErrorCode;
                string errorMessage = ErrorStrings.GetErrorString(errorCode);
                string jobProcessingError = ErrorStrings.GetErrorString(ErrorCode.JobProcessingError, jobInfo.JobId.Id, jobInfo.JobId.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture), jobInfo.JobId.SubJobId, errorCode.ToString(), errorMessage);
                // The job note is added only for user errors. Other errors are reported through
                // ExceptionHandler, and both paths return -1.
                this.AddJobNote(sessionId, jobInfo.JobId, jobProcessingError);
                return -1;
            }
            catch (Exception eUnknown)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(eUnknown);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// To Terminate Job
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        private int TerminateJob()
        {
            string sessionId = CoreWorker.SystemSessionId;
            TerminateJobInfo terminateJobInfo = (TerminateJobInfo)this.data1;
            try
            {
                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = channelFactory.CreateChannel();
                    // The job type and case closure option enums go to the service as short
                    // values, together with the previous job status.
                    jobService.TerminateJob(sessionId, terminateJobInfo.WorkerTask, terminateJobInfo.JobIdentity, terminateJobInfo.ResourceIdentity, terminateJobInfo.ServerIdentity, (short)terminateJobInfo.JobType, (short)terminateJobInfo.CaseClosureOption, terminateJobInfo.PreviousJobStatus);
                }
            }
            catch (UserException userException)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(userException);
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// To Evaluate Job
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private bool EvaluateJob()
        {
            // Defaults to true, so an evaluation that succeeds, or is skipped, lets Run complete
            // the task.
            bool canCompleteTask = true;
            EvaluateJobsWorkerTaskInfo evaluateJobsWorkerTaskInfo = (EvaluateJobsWorkerTaskInfo)this.data1;

            // The shared nested-map counter is reset before each evaluation, so a count left by an
            // earlier task does not carry over.
            JobEvaluationSettings.NestedMapCount = 0;
            try
            {
                // Evaluation runs only while the payload's RetryCount is above zero. At zero or
                // below nothing runs and the task completes.
                if (evaluateJobsWorkerTaskInfo != null && evaluateJobsWorkerTaskInfo.EvaluationTaskData.RetryCount > 0)
                {
                    using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        IJobService jobService = channelFactory.CreateChannel();

                        Logger.LogMessage("Evaluation Start - " + evaluateJobsWorkerTaskInfo.WorkerTask.Identity.Id, LogCategory.Debug);
                        // The evaluation is bracketed by two Debug log lines carrying the worker
                        // task id, so the time spent can be read from the log.
                        jobService.EvaluateAndProcessJob(CoreWorker.SystemSessionId, evaluateJobsWorkerTaskInfo.EvaluationTaskData);
                        Logger.LogMessage("Evaluation Stop - " + evaluateJobsWorkerTaskInfo.WorkerTask.Identity.Id, LogCategory.Debug);
                    }
                }
            }
            catch (Exception e)
            {
                if (this.GetCancelFlag())
                {
                    return canCompleteTask;
                }

                // ProcessEvaluationException decides the outcome, and its result is inverted. When
                // it returns true the task is left uncompleted. A cancelled thread skips this and
                // returns true.
                canCompleteTask = !JobEvaluator.ProcessEvaluationException(e, evaluateJobsWorkerTaskInfo.EvaluationTaskData, true);
            }

            return canCompleteTask;
        }

        /// <summary>
        /// To Add Job Note.
        /// </summary>
        /// <param name="sessionId">SessionId for validating user.</param>
        /// <param name="jobIdentity">jobIdentity</param>
        /// <param name="jobNote">jobNote contains string for adding job notes</param>
        private void AddJobNote(string sessionId, Model.Jobs.JobIdentity jobIdentity, string jobNote)
        {
            // AddJobNote adds one note through the job service. Every note from this class carries
            // the same fixed TypeId and passes false as the last argument.
            using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobService = channelFactory.CreateChannel();
                NoteInfo noteInfo = new NoteInfo();
                noteInfo.NoteText = jobNote;
                noteInfo.TypeId = "BFA2271830084C368E1DFB83418D464E";

                jobService.AddJobNote(sessionId, jobIdentity, noteInfo, false);
            }
        }

        /// <summary>
        /// To Move Case To Historical Database
        /// </summary>
        /// <param name="jobId">JobId to be shifted</param>
        /// <param name="jobStatus">Job current Status</param>
        /// <param name="finishedJobsDsn">Finished Jobs Data Source Name</param>
        /// <param name="preArchivingJobStatus">Pre Archived Job Status.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private void MoveCaseToHistoricalDB(string jobId, short jobStatus, string finishedJobsDsn, short preArchivingJobStatus)
        {
            // MoveCaseToHistoricalDB uses the job Id as the case Id for both the lookup and the
            // archive call.
            string sessionId = CoreWorker.SystemSessionId;
            using (CoreServiceChannelFactory<ICaseService> channelFactory = CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
            {
                ICaseService caseService = channelFactory.CreateChannel();
                CaseIdentity caseIdentity = new CaseIdentity();
                caseIdentity.CaseId = jobId;

                Model.Jobs.JobSummaryCollection jobSummaryCollection = new Model.Jobs.JobSummaryCollection();

                // Jobs of the case that are already ArchiveReady are left out. Only the remaining
                // jobs are passed to ArchiveCase.
                jobSummaryCollection.AddRange(caseService.GetAssociatedJobsOfCase(CoreWorker.SystemSessionId, caseIdentity, false).Where(x => x.JobStatus != JobStatus.ArchiveReady));

                using (CoreServiceChannelFactory<IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = jobChannelFactory.CreateChannel();
                    Model.Jobs.JobIdentity jobIdentity = new Model.Jobs.JobIdentity();
                    jobIdentity.Id = jobId;

                    // The whole case is archived with its pre-archiving status, together with the
                    // filtered job list.
                    jobService.ArchiveCase(sessionId, jobIdentity, preArchivingJobStatus, jobSummaryCollection);
                }
            }
        }

        /// <summary>
        /// To UnLoad Batch
        /// </summary>
        private void UnloadBatch()
        {
            // The batch to unload is identified by the worker task id, not by a field of the
            // payload.
            CaptureBatchInfo captureBatchInfo = (CaptureBatchInfo)this.data1;
            string batchId = captureBatchInfo.WorkerTask.Identity.Id;

            var captureProcessor = new CaptureProcessor();
            // The batch is unloaded with SessionState.TimedOut, an empty string argument and the
            // activity type from the payload.
            captureProcessor.UnloadExpiredBatch(batchId, SessionState.TimedOut, string.Empty, captureBatchInfo.ActivityType);
        }

        /// <summary>
        /// Activate job with provided suspend reason.
        /// </summary>
        /// <param name="suspendReason">suspend reason</param>
        /// <param name="workerTask">Server worker task</param>
        private void ActivateJobsWithSuspendReason(string suspendReason, WorkerTask workerTask)
        {
            // ActivateJobsWithSuspendReason works in pages. It fetches up to
            // MaximumSuspendedJobsToRetrieve jobs with the given suspend reason, runs the Execute
            // action on them, then completes its task. If the page was full, it queues a follow-on
            // task with the same reason.
            using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobSvc = channelFactory.CreateChannel();
                JobFilter jobFilter = new JobFilter();
                jobFilter.SuspendReason = suspendReason;
                jobFilter.MaxNumberToRetrieve = ApplicationSettings.MaximumSuspendedJobsToRetrieve;

                JobList jobList = jobSvc.GetJobs(CoreWorker.SystemSessionId, jobFilter);

                // With no matching jobs, PerformActions is skipped, but the task is still
                // completed below.
                if (jobList.JobCount > 0)
                {
                    JobIdentityCollection jobIdentities = new JobIdentityCollection();
                    foreach (var jobSummary in jobList.JobDetails)
                    {
                        // Only the job Id is copied into each identity sent to PerformActions.
                        JobIdentity identity = new JobIdentity { Id = jobSummary.Id };
                        jobIdentities.Add(identity);
                    }

                    jobSvc.PerformActions(CoreWorker.SystemSessionId, jobIdentities, Model.Enumerations.AccessType.Execute);
                }

                // if count reaches the max then create new task
                WorkerTask newWorkerTask = null;
                // A full page triggers a follow-on task. With a limit of 100, a run that gets
                // exactly 100 jobs queues another task, and a run that gets 40 completes without
                // one.
                if (jobList.JobCount == ApplicationSettings.MaximumSuspendedJobsToRetrieve)
                {
                    newWorkerTask = new WorkerTask { SystemLevel = false, TaskType = Model.Enumerations.WorkerTaskType.ActivateSuspendedJobsTask };
                    ActivateSuspendedJobsTaskData jobInfo = new ActivateSuspendedJobsTaskData { SuspendReason = suspendReason };
                    // The follow-on task carries the suspend reason in its serialized DataXML and
                    // is not system-level.
                    newWorkerTask.DataXML = jobInfo.Serialize();
                    this.UpdateWorkerTask(workerTask, newWorkerTask);
                }
                else
                {
                    // newWorkerTask is still null here, so the task is completed with no
                    // follow-on.
                    this.UpdateWorkerTask(workerTask, newWorkerTask);
                }
            }
        }

        /// <summary>
        /// Update worker task of completed and inserted new worker task
        /// </summary>
        /// <param name="workerTask">Completed task</param>
        /// <param name="newWorkerTask">New worker task</param>
        private void UpdateWorkerTask(WorkerTask workerTask, WorkerTask newWorkerTask)
        {
            // UpdateWorkerTask completes the current task and passes the follow-on task, which may
            // be null, in the same server call.
            using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService server = channelFactory.CreateChannel();
                server.CompleteWorkerTaskWithHistory(CoreWorker.SystemSessionId, workerTask, newWorkerTask);
            }
        }

        /// <summary>
        /// To Delete Item
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private int DeleteItem()
        {
            // Each per-type handler catches its own exceptions and records them with
            // RetentionPolicyFailureWriter, so a failed deletion still returns 0 here. Only errors
            // raised outside those handlers' try blocks reach the outer catch.
            DeleteItemInfo deleteItemInfo = (DeleteItemInfo)this.data1;
            try
            {
                if (deleteItemInfo != null)
                {
                    switch (deleteItemInfo.DeleteItemType)
                    {
                        case DeleteItemType.Job:
                            this.DeleteJobWithRetentionItemTask(deleteItemInfo);
                            break;
                        case DeleteItemType.BusinessProcess:
                            this.DeleteBusinessProcess(deleteItemInfo);
                            break;
                        case DeleteItemType.BusinessRule:
                            this.DeleteBusinessRule(deleteItemInfo);
                            break;
                        case DeleteItemType.Form:
                            this.DeleteForm(deleteItemInfo);
                            break;
                        case DeleteItemType.InternalUser:
                            this.DeleteResource(deleteItemInfo, DeleteItemType.InternalUser);
                            break;
                        case DeleteItemType.ExternalUser:
                            this.DeleteResource(deleteItemInfo, DeleteItemType.ExternalUser);
                            break;
                        case DeleteItemType.ClassificationGroup:
                            this.DeleteClassificationGroup(deleteItemInfo);
                            break;
                        case DeleteItemType.ExtractionGroup:
                            this.DeleteExtractionGroup(deleteItemInfo);
                            break;
                        case DeleteItemType.FolderType:
                            this.DeleteFolderType(deleteItemInfo);
                            break;
                        case DeleteItemType.Document:
                            this.DeleteDocument(deleteItemInfo);
                            break;
                        case DeleteItemType.Skin:
                            this.DeleteSkin(deleteItemInfo);
                            break;
                        case DeleteItemType.EmptyFolders:
                            this.DeleteEmptyFolders(deleteItemInfo);
                            break;
                        case DeleteItemType.DocumentActivityVariant:
                            this.DeleteDocumentVariant(deleteItemInfo);
                            break;
                        case DeleteItemType.DataModel:
                            this.DeleteDataModel(deleteItemInfo);
                            break;
                        case DeleteItemType.Package:
                            this.DeletePackage(deleteItemInfo);
                            break;
                        case DeleteItemType.TestSuite:
                            this.DeleteTestSuite(deleteItemInfo);
                            break;
                        case DeleteItemType.QuickApp:
                            this.DeleteQuickApp(deleteItemInfo);
                            break;
                        // Unknown delete types do nothing and return 0, so Run completes the task.
                        default:
                            break;
                    }
                }
            }
            catch (Exception eUnknown)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(eUnknown);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// To Delete Job With Retention Item Task
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteJobWithRetentionItemTask(DeleteItemInfo deleteItemInfo)
        {
            // The job identity holds only the Id. It is built before the try, so the failure
            // record always has it.
            JobIdentity jobIdentity = new JobIdentity { Id = deleteItemInfo.Id };
            try
            {
                // Business-rule jobs are removed through their own service call. Case instances go
                // to DeleteCase, and every other job type goes to DeleteJob.
                if (deleteItemInfo.JobType == JobType.BusinessRule)
                {
                    using (CoreServiceChannelFactory<IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        IJobService jobService = jobChannelFactory.CreateChannel();
                        jobService.DeleteBusinessRuleJob(CoreWorker.SystemSessionId, jobIdentity);
                    }
                }
                else
                {
                    bool isCaseJob = false;
                    if (deleteItemInfo.JobType == JobType.CaseInstance)
                    {
                        isCaseJob = true;
                    }

                    this.DeleteJob(jobIdentity, isCaseJob);
                }
            }
            catch (Exception exp)
            {
                // Failures are recorded with the job identity and message and are not rethrown.
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddJobFailure(jobIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Business Process
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteBusinessProcess(DeleteItemInfo deleteItemInfo)
        {
            // Stays null until the lookup succeeds, so a failed lookup is recorded with a null
            // identity.
            ProcessIdentity processIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DeleteArtefactOptions deleteArtefactOptions = new DeleteArtefactOptions();
                    // The process is deleted without removing capture solution associations, and
                    // with the force flag set to true.
                    deleteArtefactOptions.RemoveCaptureSolutionAssociation = false;
                    IProcessService processSvc = channelFactory.CreateChannel();
                    processIdentity = processSvc.GetProcessToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);

                    // Delete Process job with force
                    processSvc.DeleteMap(CoreWorker.SystemSessionId, processIdentity, true, deleteArtefactOptions);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddBusinessProcessFailure(processIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Business Rule
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteBusinessRule(DeleteItemInfo deleteItemInfo)
        {
            BusinessRuleSummary businessRule = null;
            try
            {
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serverService = channelFactory.CreateChannel();
                    // The rule is resolved first, then deleted by its RuleIdentity. The
                    // null-conditional in the catch records a null identity when the lookup itself
                    // failed.
                    businessRule = serverService.GetBusinessRuleToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    serverService.DeleteBusinessRule(CoreWorker.SystemSessionId, businessRule.RuleIdentity);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddBusinessRuleFailure(businessRule?.RuleIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Form
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteForm(DeleteItemInfo deleteItemInfo)
        {
            FormIdentity formIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IFormService> channelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    DeleteArtefactOptions deleteArtefactOptions = new DeleteArtefactOptions();
                    deleteArtefactOptions.RemoveCaptureSolutionAssociation = false;
                    IFormService formService = channelFactory.CreateChannel();
                    // The form is resolved from the item Id, then deleted with true and without
                    // removing capture solution associations.
                    formIdentity = formService.GetFormToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    formService.DeleteForm(CoreWorker.SystemSessionId, formIdentity, true, deleteArtefactOptions);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddFormFailure(formIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Resource
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        /// <param name="itemType">itemType Describe Item Type.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteResource(DeleteItemInfo deleteItemInfo, DeleteItemType itemType)
        {
            ResourceIdentity resourceIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    IResourceService resourceService = channelFactory.CreateChannel();
                    // The resource identity is built directly from the item Id, with no lookup,
                    // and deleted with both flags false.
                    resourceIdentity = new ResourceIdentity { Id = deleteItemInfo.Id };
                    resourceService.DeleteResource(CoreWorker.SystemSessionId, resourceIdentity, false, false);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                // The failure category follows itemType. DeleteItem calls this method only for
                // internal and external users.
                if (itemType == DeleteItemType.ExternalUser)
                {
                    retentionPolicyFailureWriter.AddExternalUserFailure(resourceIdentity, exp.Message);
                }
                else if (itemType == DeleteItemType.InternalUser)
                {
                    retentionPolicyFailureWriter.AddInternalUserFailure(resourceIdentity, exp.Message);
                }
            }
        }

        /// <summary>
        /// To Delete Classification Group
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteClassificationGroup(DeleteItemInfo deleteItemInfo)
        {
            ClassificationGroupIdentity classificationGroupIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService captureConfigurationSvc = channelFactory.CreateChannel();
                    classificationGroupIdentity = new ClassificationGroupIdentity { Id = deleteItemInfo.Id };
                    // The identity built from the Id is replaced by the service's lookup result
                    // before the forced delete.
                    classificationGroupIdentity = captureConfigurationSvc.GetClassificationGroupToDelete(CoreWorker.SystemSessionId, classificationGroupIdentity);
                    captureConfigurationSvc.ForceDeleteClassificationGroup(CoreWorker.SystemSessionId, classificationGroupIdentity);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddClassificationGroupFailure(classificationGroupIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Check document type existence
        /// </summary>
        /// <param name="documentTypeIdentities">documentTypeIdentities that contains Document Group Types</param>
        /// <returns>true if document type exists</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Avoiding build dependency problem.")]
        private bool CheckDocumentTypeExistence(DocumentTypeIdentityCollection documentTypeIdentities)
        {
            // CheckDocumentTypeExistence returns the capture document service's answer for the
            // given document type identities.
            using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
                return captureDocumentService.CheckDocumentTypeExistence(CoreWorker.SystemSessionId, documentTypeIdentities);
            }
        }

        /// <summary>
        /// To Delete Extraction Group
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteExtractionGroup(DeleteItemInfo deleteItemInfo)
        {
            // Documents Group
            DocumentGroupIdentity documentGroupIdentity = new DocumentGroupIdentity { Id = deleteItemInfo.Id };
            try
            {
                // Check if the document type can be deleted. If there are other document types built
                // on it, it can not be deleted till dependency is removed.
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService captureConfigurationService = channelFactory.CreateChannel();
                    // The loop asks the service for the next document group to delete, starting
                    // from the requested Id, and force-deletes one group per pass until the lookup
                    // returns null. It depends on the service eventually returning null.
                    while (true)
                    {
                        documentGroupIdentity = captureConfigurationService.GetDocumentGroupToDelete(CoreWorker.SystemSessionId, documentGroupIdentity);

                        // This means all records are deleted.
                        if (documentGroupIdentity == null)
                        {
                            break;
                        }

                        // Throw an exception if there is no document group required to delete
                        if (string.IsNullOrEmpty(documentGroupIdentity.Id))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.DocumentGroupInvalidForRemove, null);
                        }

                        // Check for reference. There might be other document type built on it.
                        DocumentTypeIdentityCollection documentTypeIdentities = captureConfigurationService.GetDocumentTypeIdentities(CoreWorker.SystemSessionId, documentGroupIdentity);
                        // A group with dependent document types that still exist stops the loop
                        // with a user error. Groups deleted in earlier passes stay deleted.
                        if (documentTypeIdentities != null && documentTypeIdentities.Count > 0)
                        {
                            if (this.CheckDocumentTypeExistence(documentTypeIdentities))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeExistsForGroup, null);
                            }
                        }

                        // Force delete 
                        captureConfigurationService.ForceDeleteDocumentGroup(CoreWorker.SystemSessionId, documentGroupIdentity);
                    }
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                // The recorded identity is the group being processed when the error arose, or the
                // requested Id if the first lookup failed.
                retentionPolicyFailureWriter.AddExtractionGroupFailure(documentGroupIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Folder Type
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is for logging")]
        private void DeleteFolderType(DeleteItemInfo deleteItemInfo)
        {
            FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity { Id = deleteItemInfo.Id };
            try
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    ICaptureConfigurationService captureConfiguration = channelFactory.CreateChannel();
                    // The folder type is resolved, then deleted with true as the last argument.
                    folderTypeIdentity = captureConfiguration.GetFolderTypeToDelete(CoreWorker.SystemSessionId, folderTypeIdentity);
                    captureConfiguration.DeleteFolderType(CoreWorker.SystemSessionId, folderTypeIdentity, true);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddFolderTypeFailure(folderTypeIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Document
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "JobThread", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "FolderRetentionDataCollection", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DeleteDocument", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteDocument(DeleteItemInfo deleteItemInfo)
        {
            try
            {
                // The current capture context is switched into ReportingSystemChangeMode before
                // any deletion runs.
                CaptureContextData.Current.ReportingSystemChangeMode = true;

                // Payloads in the older format return before any service call and record no
                // failure, so DeleteItem reports 0 and the task completes.
                if (deleteItemInfo.DocumentsCollection != null && deleteItemInfo.DocumentsCollection.Count > 0)
                {
                    Logger.LogMessage("JobThread.DeleteDocument(): Worker task contains data in old format (documents collection instead of FolderRetentionDataCollection). Do nothing and let retention worker to re-schedule task in new format.", LogCategory.Trace);
                    return;
                }

                using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService captureDocumentSvc = channelFactory.CreateChannel();
                    // Deletion is driven by the payload's FolderRetentionData.
                    captureDocumentSvc.DeleteFolderDocuments(CoreWorker.SystemSessionId, deleteItemInfo.FolderRetentionData);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                // The failure is recorded against the item Id from the payload.
                retentionPolicyFailureWriter.AddDocumentFailure(deleteItemInfo.Id, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Document Variant
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteDocumentVariant(DeleteItemInfo deleteItemInfo)
        {
            VariantIdentity activityVariantIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IDocumentTypeVariantService> channelFactory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    IDocumentTypeVariantService documentTypeVariantSvc = channelFactory.CreateChannel();
                    // The variant is resolved from the item Id, then deleted by identity with true
                    // as the last argument.
                    activityVariantIdentity = documentTypeVariantSvc.GetDocumentVariantToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    documentTypeVariantSvc.DeleteDocumentTypeVariantUsingIdentity(CoreWorker.SystemSessionId, activityVariantIdentity, true);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddActivityVariantFailure(activityVariantIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Data Model
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteDataModel(DeleteItemInfo deleteItemInfo)
        {
            DataModelIdentity dataModelIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IDataModelService> channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
                {
                    IDataModelService dataModelSvc = channelFactory.CreateChannel();
                    // The data model is resolved from the item Id and then deleted. A failed
                    // lookup leaves the recorded identity null.
                    dataModelIdentity = dataModelSvc.GetDataModelToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    dataModelSvc.DeleteDataModel(CoreWorker.SystemSessionId, dataModelIdentity);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddDataModelFailure(dataModelIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Package
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeletePackage(DeleteItemInfo deleteItemInfo)
        {
            PackageIdentity packageIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IPackageService> channelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService packageSvc = channelFactory.CreateChannel();
                    // The package is resolved from the item Id and then deleted. A failed lookup
                    // leaves the recorded identity null.
                    packageIdentity = packageSvc.GetPackageToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    packageSvc.DeletePackage(CoreWorker.SystemSessionId, packageIdentity);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddPackageFailure(packageIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Test Suite.
        /// </summary>
        /// <param name="deleteItemInfo">Contains Id and delete task type information.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteTestSuite(DeleteItemInfo deleteItemInfo)
        {
            TestSuiteIdentity testSuiteIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IProcessTestService> channelFactory = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    IProcessTestService processTestSvc = channelFactory.CreateChannel();
                    // The test suite is resolved from the item Id and then deleted. A failed
                    // lookup leaves the recorded identity null.
                    testSuiteIdentity = processTestSvc.GetTestSuiteToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    processTestSvc.DeleteTestSuite(CoreWorker.SystemSessionId, testSuiteIdentity);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddTestSuiteFailure(testSuiteIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Quick App
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteQuickApp(DeleteItemInfo deleteItemInfo)
        {
            QuickAppIdentity quickAppIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IQuickAppService> channelFactory = CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    IQuickAppService quickAppSvc = channelFactory.CreateChannel();
                    // The quick app is resolved from the item Id and deleted with the flags false,
                    // false and true.
                    quickAppIdentity = quickAppSvc.GetQuickAppToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    quickAppSvc.DeleteQuickApp(CoreWorker.SystemSessionId, quickAppIdentity, false, false, true);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddQuickAppFailure(quickAppIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Empty Folders
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteEmptyFolders(DeleteItemInfo deleteItemInfo)
        {
            try
            {
                // A null or empty folder list makes no service call and records nothing.
                if (deleteItemInfo.EmptyFolderIds != null && deleteItemInfo.EmptyFolderIds.Count > 0)
                {
                    using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                    {
                        // The capture context flag is set only when there are folders to delete,
                        // unlike DeleteDocument, which sets it first.
                        CaptureContextData.Current.ReportingSystemChangeMode = true;

                        ICaptureDocumentService captureDocumentSvc = channelFactory.CreateChannel();
                        captureDocumentSvc.DeleteEmptyFolders(CoreWorker.SystemSessionId, deleteItemInfo.EmptyFolderIds);
                    }
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                // The failure is recorded against the payload's item Id, not against individual
                // folder ids.
                retentionPolicyFailureWriter.AddFolderFailure(deleteItemInfo.Id, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Skin
        /// </summary>
        /// <param name="deleteItemInfo">deleteItem Contains Id and delete task type information</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void DeleteSkin(DeleteItemInfo deleteItemInfo)
        {
            SkinIdentity skinIdentity = null;
            try
            {
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processSvc = channelFactory.CreateChannel();
                    // The skin is resolved through the process service, then deleted with true as
                    // the last argument.
                    skinIdentity = processSvc.GetSkinToDelete(CoreWorker.SystemSessionId, deleteItemInfo.Id);
                    processSvc.DeleteSkin(CoreWorker.SystemSessionId, skinIdentity, true);
                }
            }
            catch (Exception exp)
            {
                var retentionPolicyFailureWriter = new RetentionPolicyFailureWriter();
                retentionPolicyFailureWriter.AddSkinFailure(skinIdentity, exp.Message);
            }
        }

        /// <summary>
        /// To Delete Job
        /// </summary>
        /// <param name="jobIdentity">Contain job identity information</param>
        /// <param name="isCaseJob">Is Case Job?</param>
        private void DeleteJob(JobIdentity jobIdentity, bool isCaseJob)
        {
            // DeleteJob picks DeleteCase or DeleteJob by the flag. Exceptions are not caught here;
            // they reach the caller's catch in MoveJobToHistoricalDB or
            // DeleteJobWithRetentionItemTask.
            if (isCaseJob)
            {
                using (CoreServiceChannelFactory<IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = jobChannelFactory.CreateChannel();
                    jobService.DeleteCase(CoreWorker.SystemSessionId, jobIdentity);
                }
            }
            else
            {
                using (CoreServiceChannelFactory<IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = jobChannelFactory.CreateChannel();
                    jobService.DeleteJob(CoreWorker.SystemSessionId, jobIdentity);
                }
            }
        }

        /// <summary>
        /// Check if logging for worker task enabled and log info for worker tasks.
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="taskType">Task type</param>
        /// <param name="logStartInfo">log Info</param>
        private void CheckIsLogEnabledAndlogInfoForWorkerTask(string taskId, WorkerTaskType taskType, bool logStartInfo)
        {
            // The thread number is the second space-separated token of the pool name. For example,
            // "JobPool 2" gives "2", while a name with no space gives an empty number.
            string threadNumber = string.Empty;

            // Add thread number
            if (!string.IsNullOrEmpty(this.ThreadPoolName))
            {
                string[] strName = this.ThreadPoolName.Split(' ');
                if (strName.Length > 1)
                {
                    threadNumber = strName[1];
                }
            }

            if (logStartInfo)
            {
                // Both messages log at Debug level and differ only in "started" and "completed".
                Logger.LogMessage($"{taskType.ToString()} with {taskId} has been started on Job Thread Pool with Id:{threadNumber}", LogCategory.Debug);
            }
            else
            {
                Logger.LogMessage($"{taskType.ToString()} with {taskId} has been completed on Job Thread Pool with Id:{threadNumber}", LogCategory.Debug);
            }
        }

        /// <summary>
        /// To Fetch MFP Files
        /// </summary>
        /// <param name="ftpFetchWorkerTaskInfo">FTP Fetch Worker Task Info</param>
        /// <param name="workerIdentity">Worker Task Identity</param>
        private void FetchMFPFiles(FtpFetchWorkerTaskInfo ftpFetchWorkerTaskInfo, ref WorkerTaskIdentity workerIdentity)
        {
            // With a null payload, the caller's empty identity is left unchanged.
            if (ftpFetchWorkerTaskInfo != null)
            {
                workerIdentity = ftpFetchWorkerTaskInfo.WorkerTask.Identity;
                // The FTP task type goes to the file retriever as an int.
                new FileRetrieveTask().FetchMfpFiles((int)ftpFetchWorkerTaskInfo.FtpTaskType);
            }
        }

        /// <summary>
        /// Delete capture binaries if they failed previously and not deleted.
        /// </summary>
        /// <param name="deleteCaptureBinaryInfo">Delete capture binary worker task info.</param>
        /// <returns>Returns status.</returns>
        private int CleanUpPendingBinaries(DeleteCaptureBinaryInfo deleteCaptureBinaryInfo)
        {
            try
            {
                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    // Only the hours, minutes and seconds of the setting are kept. For example,
                    // 02:30:15 becomes a 2 h 30 min 15 s span, and larger or finer units are
                    // dropped.
                    var timeLimit = GlobalSettings.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerTimeLimit;
                    var clearTimeLimit = new TimeSpan(timeLimit.Hours, timeLimit.Minutes, timeLimit.Seconds);
                    // The payload's pending binaries and the time limit are passed together.
                    // Cancellation turns a failure into 0, and any other failure returns -1.
                    service.CleanUpPendingDeleteBinaries(CoreWorker.SystemSessionId, deleteCaptureBinaryInfo.PendingBinaries, clearTimeLimit);
                }
            }
            catch (Exception e)
            {
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(e);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// GetAIProvider fetches the provider from the AI service. It throws a UserException
        /// carrying the AIProviderNotFound message when none comes back, and
        /// ProcessGenerativeAIItemTask turns that into a failed item.
        /// </summary>
        private AIProvider GetAIProvider()
        {
            // Use preferred AI Provider from settings/primary AI provider
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService svc = channelFactory.CreateChannel();
                AIProvider provider = svc.GetAIProviderForCoPilot(CoreWorker.SystemSessionId);

                // This should not be here as service already handling this but for safety we have
                if (provider == null)
                {
                    throw new UserException(ErrorStrings.GetErrorString(ErrorCode.AIProviderNotFound));
                }

                return provider;
            }
        }

        /// <summary>
        /// To Process remote get items task
        /// </summary>
        /// <returns>returns flag indicating success</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        private int ProcessGenerativeAIItemTask(GenerativeAIItemInfo info)
        {
            try
            {
                // ProcessGenerativeAIItemTask always tries to serialize a result, successful or
                // failed, into the task's DataXML. It returns -1 only when an error escapes to the
                // outer catches.
                Logger.LogMessage("ProcessGenerativeAIItemTask :: retrieving provider details...", LogCategory.Debug);
                AIProvider provider = null;
                ItemToGenerate itemGenerated = null;
                try
                {
                    // Provider details in the payload take priority. The service lookup runs only
                    // when they are null.
                    provider = info.ProviderDetails ?? this.GetAIProvider();
                }
                catch (UserException ex)
                {
                    // A failed provider lookup becomes a failed item with the error code and
                    // message, and generation is skipped. The method still returns 0, so Run marks
                    // the task Completed and sends this failure.
                    itemGenerated = new ItemToGenerate();
                    itemGenerated.Status = GeneratedItemStatus.Failed;
                    itemGenerated.ErrorCode = ex.ErrorCode;
                    itemGenerated.ErrorMessage = ex.Message;
                }

                if (itemGenerated == null)
                {
                    // AI settings are chosen by the provider's type, and so is the communicator
                    // created next.
                    var settings = GlobalSettings.GetAISettings(provider.Summary.AIProviderType);

                    Logger.LogMessage("ProcessGenerativeAIItemTask :: creating correct communicator...", LogCategory.Debug);
                    IAICommunicator svc = AICommunicatorFactory.CreateAICommunicator(provider.Summary.AIProviderType);

                    Logger.LogMessage("ProcessGenerativeAIItemTask :: Generating item...", LogCategory.Debug);
                    try
                    {
                        // The item is generated from the payload's input prompts, item JSON and
                        // grouping type.
                        itemGenerated = svc.GetItemToGenerate(provider, settings, info.ItemToGenerate.InputPrompts, info.ItemToGenerate.ItemJson, info.ItemToGenerate.AIGroupingType);
                        Logger.LogMessage("ProcessGenerativeAIItemTask :: Item generated...", LogCategory.Debug);
                    }
                    catch (UserException ex)
                    {
                        // Only an invalid-input-token error becomes a failed item. Every other
                        // UserException is rethrown and reaches the outer catch.
                        if ((int)ex.ErrorCode == (int)ErrorCode.InvalidInputAIToken)
                        {
                            itemGenerated = new ItemToGenerate();
                            itemGenerated.Status = GeneratedItemStatus.Failed;
                            itemGenerated.ErrorCode = ex.ErrorCode;
                            itemGenerated.ErrorMessage = ex.Message;
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // The fallback is chosen by comparing the error message text with the
                    // AINoResponse string, so it runs only when the communicator used exactly that
                    // text.
                    if (itemGenerated.ErrorMessage == ErrorStrings.GetErrorString(ErrorCode.AINoResponse))
                    {
                        // With no secondary provider name configured, the first attempt's item is
                        // kept.
                        string secondaryAIProvider = GetSecondaryAIProvider();

                        if (!string.IsNullOrEmpty(secondaryAIProvider))
                        {
                            // Use secondary AI providers for operation
                            var aiReader = new AIReader();

                            // The secondary provider is looked up by name only.
                            var aiProvider = new Model.Integration.GenerativeAI.AIProviderIdentity();
                            aiProvider.Name = secondaryAIProvider;

                            provider = aiReader.GetAIProvider(aiProvider);
                            settings = GlobalSettings.GetAISettings(provider.Summary.AIProviderType);

                            if (provider != null)
                            {
                                // The second attempt's result replaces the item. Its exceptions
                                // are not caught locally and go to the outer catches.
                                itemGenerated = AICommunicatorFactory.CreateAICommunicator(provider.Summary.AIProviderType).GetItemToGenerate(provider, settings, info.ItemToGenerate.InputPrompts, info.ItemToGenerate.ItemJson, info.ItemToGenerate.AIGroupingType);
                            }
                        }
                    }
                }

                // Whatever item was reached — generated, failed or from the secondary provider —
                // is stored as XML on the task that Run completes.
                info.WorkerTask.DataXML = Common.Xml.XmlConverter.ConvertToXml(itemGenerated);
            }
            catch (UserException ex)
            {
                // Cancellation turns a user error into 0. The generic catch below has no
                // cancellation check and always returns -1.
                if (this.GetCancelFlag())
                {
                    return 0;
                }

                ExceptionHandler.ProcessException(ex);
                return -1;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                return -1;
            }

            return 0;
        }

        private string GetSecondaryAIProvider()
        {
            // GetSecondaryAIProvider reads only the AI proxy service section of the server
            // settings.
            var reader = new ServerReader();
            // Reads the AI proxy service section of the server settings, which holds the secondary provider.
            var settings = reader.GetServerSettings3((short)ServerSettingsSection.AIProxyServiceRegion);
            // An empty name here means no secondary provider, and the caller then skips the
            // fallback.
            return settings.ServerSettings.ServerEntity.SecondaryAIProvider.Name;
        }
    }
}
