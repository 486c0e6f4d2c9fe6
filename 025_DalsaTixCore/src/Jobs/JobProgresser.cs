/*
 * Defining CODE_ANALYSIS makes the SuppressMessage attributes below take effect, since that
 * attribute is conditional on the symbol. The code evaluates a job through the remote core job
 * service, runs the automatic activities that become pending, and evaluates again until nothing
 * more can run, with extra branches for test and debug runs that are driven by breakpoints.
 * EvaluateAndProgress drives the passes and hands each pass's candidates to ProcessNode, which
 * runs one activity and tells the loop whether another pass is needed. allLiveActivities is shared
 * by ref between the loop, ProcessNode and StopProcessing, and it is returned as
 * LiveActivitiesToBecomePending. ProgressJob then acts on those final results: it queues
 * close-event, archiving or exception-job work, or checks whether the job has stalled.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Core.Jobs
{
    using System;
    using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Exception;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Exception;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.JobEvaluation;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Synchronous;
    using Enums = DalsaTix.Core.Model.Enumerations.Enums;

    /// <summary>
    /// Evaluates jobs and progresses them through their activities.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    [SuppressMessage(
       "Microsoft.Naming",
       "CA1704:IdentifiersShouldBeSpelledCorrectly",
       MessageId = "Progresser",
       Justification = "for port")]
    public class JobProgresser
    {
        /// <summary>
        /// Checks whether the specified job has stalled.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        public void CheckWhetherJobHasStalled(JobIdentity jobIdentity)
        {
            // Throws before any read, so a null identity never reaches the readers.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobReader jobReader = new JobReader();
            // The summary is read only for its status, which is tested together with the activity
            // count below.
            JobSummary jobSummary = jobReader.GetJobInformation(jobIdentity.Id);
            ActivityReader activityReader = new ActivityReader();

            // A job counts as stalled only when both hold: it is still Running, and none of its
            // activities is in Processing status. A Running job with one Processing activity, or a
            // finished job with none, raises nothing.
            if (activityReader.GetNumberOfActivitiesInJobWithStatus(jobIdentity, (int)LiveActivityStatus.Processing) == 0 &&
                jobSummary.JobStatus == JobStatus.Running)
            {
                // The exception carries the job id as its only parameter under code EXP0010, and
                // the exception job is created against the stalled job itself.
                CustomExceptionSummary exceptionIdentifier = new CustomExceptionSummary();
                exceptionIdentifier.ExceptionParameters.AddVariable(string.Empty, jobIdentity.Id);
                exceptionIdentifier.ExceptionCode = "EXP0010";

                CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
                customExceptionProcessor.CreateExceptionJob(jobIdentity, exceptionIdentifier);
            }
        }

        /// <summary>
        /// Progress the job.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="evaluationResults">The results.</param>
        public void ProgressJob(Job job, JobEvaluationResults evaluationResults)
        {
            // Both arguments are validated before anything is queued, so a null argument leaves no
            // partial work behind.
            ArgumentValidator.ValidateForNotNull("evaluationResults", evaluationResults);
            ArgumentValidator.ValidateForNotNull("job", job);

            // Set only after the case-level archiving task has been queued. It then stops the
            // per-job archive and the early return below from running for the same job.
            bool isCaseCompleted = false;
            // One writer queues every worker task that this call produces.
            JobWriter jobWriter = new JobWriter();

            // First branch: a user job or sub job that ended Completed or Terminated, and whose
            // evaluation names a close-event map, gets a worker task that creates a job from that
            // map. Because the next branch is an else-if, a terminated sub job with a map never
            // reaches the case-completion logic.
            if (!string.IsNullOrEmpty(evaluationResults.JobCloseEventMapId) &&
                (job.JobType == JobType.UserJob || job.JobType == JobType.SubJob) &&
                (evaluationResults.JobStatus == JobStatus.Completed ||
                evaluationResults.JobStatus == JobStatus.Terminated))
            {
                // Only sub jobs look up a missing case reference here. A user job's reference is
                // passed on exactly as it is.
                if (job.JobType == JobType.SubJob)
                {
                    job.AssociatedCaseJob = this.GetAssociatedJobCaseReference(job.AssociatedCaseJob);
                }

                ProcessIdentity mapProcess = new ProcessIdentity { Id = evaluationResults.JobCloseEventMapId };
                VariableValueCollection variableCollectionToAdd = new VariableValueCollection();
                // The order of the parameters is job id first and case reference second. The same
                // order is used for the associated-job tasks further down.
                variableCollectionToAdd.AddVariable(string.Empty, job.Id);
                variableCollectionToAdd.AddVariable(string.Empty, job.AssociatedCaseJob.CaseReference);
                jobWriter.AddWorkerTaskToCreateJob(mapProcess, variableCollectionToAdd);
            }
            else if (job.JobType == JobType.AutomaticJob && evaluationResults.JobStatus == JobStatus.Completed ||
                     evaluationResults.CaseShouldBeCompletedNow)
            {
                // The case reference is resolved first because the exception parameters and the
                // associated-job tasks below both need it.
                job.AssociatedCaseJob = this.GetAssociatedJobCaseReference(job.AssociatedCaseJob);

                if (evaluationResults.CreateCloseCaseEvent)
                {
                    // The case-close exception job uses code EXP0034, takes the job id and the
                    // case reference as parameters, and is tied to the case close map and to this
                    // job's process as owner.
                    CustomExceptionSummary exceptionIdentifier = new CustomExceptionSummary();
                    exceptionIdentifier.ExceptionParameters.AddVariable(string.Empty, job.Id);
                    exceptionIdentifier.ExceptionParameters.AddVariable(string.Empty, job.AssociatedCaseJob.CaseReference);
                    exceptionIdentifier.ExceptionCode = "EXP0034";
                    exceptionIdentifier.MapId = evaluationResults.CaseCloseEventMapId;
                    exceptionIdentifier.ServerLevel = false;
                    exceptionIdentifier.MapId = evaluationResults.CaseCloseEventMapId;
                    exceptionIdentifier.OwnerProcessId = job.ProcessIdentity.Id;

                    CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
                    customExceptionProcessor.CreateExceptionJob(job.JobIdentity, exceptionIdentifier);
                }

                // This part runs only when the server archives finished jobs and the evaluation
                // asks to terminate associated jobs. Each associated job of the case whose process
                // has a job-completion map gets a worker task built from that map. Jobs whose
                // process returns no map, or a map with an empty id, are skipped.
                if(GlobalSettings.ServerSettings.ArchiveFinishedJobs && evaluationResults.EvaluationData.TerminateAssocJobs)
                {
                    JobReader jobReader = new JobReader();
                    List<JobSummary> subJobs = jobReader.GetAssociatedJobsOfCase(job.AssociatedCaseJob, false);
                    foreach (JobSummary subjob in subJobs)
                    {
                        ProcessReader processReader = new ProcessReader();
                        ProcessIdentity processIdentity = new ProcessIdentity { Id = subjob.ProcessId };
                        ProcessIdentity mapProcess = processReader.GetJobCompletionInformation(processIdentity);
                        if (mapProcess != null && !string.IsNullOrEmpty(mapProcess.Id))
                        {
                            VariableValueCollection variableCollectionToAdd = new VariableValueCollection();
                            variableCollectionToAdd.AddVariable(string.Empty, subjob.Id);
                            variableCollectionToAdd.AddVariable(string.Empty, job.AssociatedCaseJob.CaseReference);
                            jobWriter.AddWorkerTaskToCreateJob(mapProcess, variableCollectionToAdd);
                        }
                    }
                }

                // Test and debug jobs are never archived. In that case isCaseCompleted stays
                // false, and the per-job block below skips archiving for the same reason.
                if (!Enums.IsTestDebugJob(job.TestDebugMode))
                {
                    // The queueing is retried on SQL race failures, up to the configured database
                    // retry count.
                    RetryHandler.ExecuteAction(
                        () =>
                        {
                            // When this job is not the case's root job, the case job's own status
                            // and archive flag are read fresh from the store. Otherwise this job
                            // is the case job, so the evaluated status and the job's own flag are
                            // used. The second argument is true here and false in the per-job call
                            // below.
                            if (job.RootJobId != job.AssociatedCaseJob.CaseId)
                            {
                                JobReader jobReader = new JobReader();
                                var caseJobInfo = jobReader.GetJobStatusAndArchiveFinishedJobStatus(job.AssociatedCaseJob.CaseId);

                                jobWriter.AddArchivingWorkerTask(
                                    job.AssociatedCaseJob.CaseId,
                                    true,
                                    (short)caseJobInfo.JobStatus,
                                    caseJobInfo.ArchiveFinishedJob == (short)JobArchivedStatus.ShouldBeArchived);
                            }
                            else
                            {
                                jobWriter.AddArchivingWorkerTask(
                                    job.AssociatedCaseJob.CaseId,
                                    true,
                                    (short)evaluationResults.JobStatus,
                                    job.ArchiveFinishedJob == (short)JobArchivedStatus.ShouldBeArchived);
                            }
                        },
                        RetryType.SqlRetryRace,
                        ApplicationSettings.DatabaseRetryCount);

                    isCaseCompleted = true;
                }                
            }

            // Here no case archive was queued and the job ended Completed or Closed. For non-test
            // jobs a per-job archive is queued, and the method returns before the stall check. A
            // Terminated job does not match this condition and goes on to the stall check.
            if (!isCaseCompleted &&
                (evaluationResults.JobStatus == JobStatus.Completed ||
                evaluationResults.JobStatus == JobStatus.Closed))
            {
                if (!Enums.IsTestDebugJob(job.TestDebugMode))
                {
                    RetryHandler.ExecuteAction(
                        () => jobWriter.AddArchivingWorkerTask(
                            job.JobIdentity.Id,
                            false,
                            (short)evaluationResults.JobStatus,
                            job.ArchiveFinishedJob == (short)JobArchivedStatus.ShouldBeArchived),
                        RetryType.SqlRetryRace,
                        ApplicationSettings.DatabaseRetryCount);
                }

                return;
            }

            // The stall check runs only outside Test status, and only when the evaluation left
            // nothing to become pending. A null list and an empty list are treated the same way.
            if (evaluationResults.JobStatus != JobStatus.Test && 
                (evaluationResults.LiveActivitiesToBecomePending == null ||
                evaluationResults.LiveActivitiesToBecomePending.Count == 0))
            {
                this.CheckWhetherJobHasStalled(job.JobIdentity);
            }
        }

        /// <summary>
        /// Gets associated job case reference
        /// </summary>
        /// <param name="associatedCaseJob">Associated case job</param>
        /// <returns>Associated job case reference</returns>
        private CaseIdentity GetAssociatedJobCaseReference(CaseIdentity associatedCaseJob)
        {
            // The case store is queried only when the reference is null or empty. Otherwise the
            // same identity comes back unchanged. The lookup reads the live database over a shared
            // connection, and the caller must assign the result back for it to take effect.
            if (string.IsNullOrEmpty(associatedCaseJob.CaseReference))
            {
                DBFilter dbFilter = new DBFilter();
                CaseProcesses.CaseReader caseReader = new CaseProcesses.CaseReader();
                dbFilter.UseLiveDB = true;
                dbFilter.DatabaseConnectionType = DatabaseConnectionType.Shared;
                associatedCaseJob = caseReader.GetCaseReference(associatedCaseJob, dbFilter, false);
            }

            return associatedCaseJob;
        }

        /// <summary>
        /// Evaluates the use case tasks and progress.
        /// </summary>
        /// <param name="evaluationTaskData">The evaluation task data.</param>
        /// <param name="jobTestDebugInput">The job test debug input.</param>
        /// <param name="progressJob">if set to <c>true</c> [progress job].</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>The job evaluation results.</returns>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public JobEvaluationResults EvaluateAndProgress(
            JobEvaluationInput evaluationTaskData,
            JobTestDebugInput jobTestDebugInput,
            ref bool progressJob,
            DataFormat dataFormat)
        {
            // Only the input and its Job are validated. jobTestDebugInput may be null, and null
            // means a normal, non-test, non-debug run.
            ArgumentValidator.ValidateForNotNull("evaluationTaskData", evaluationTaskData);
            ArgumentValidator.ValidateForNotNull("evaluationTaskData.Job", evaluationTaskData.Job);

            // This stays null unless test or debug initialisation or a remote evaluation assigns
            // it, so the method can return null.
            JobEvaluationResults jobEvaluationResults = null;
            // A single deadline is computed once and passed to every ProcessNode call, so
            // synchronous actions in all passes share it rather than each getting a fresh timeout.
            DateTime syncProcessingTimeoutTime = SyncProcessingHelper.InitializeTimeout();

            bool retryProcessNode = true;
            // This collects the activities still waiting across passes. It is updated by
            // ProcessNode and StopProcessing and is finally returned as
            // LiveActivitiesToBecomePending.
            LiveActivityCollection allLiveActivities = new LiveActivityCollection();
            // When test or debug initialisation returns false, it has already supplied the pending
            // activities, so pass 0 skips the remote evaluation and works on those instead.
            bool evaluationSucceeded = true;
            int loopCountNumber = 0;
            // In test mode, a script action aimed at a real node (NodeId above 0) adds a
            // breakpoint on that node. The job and process ids are upper-cased, presumably to
            // match how breakpoints are compared later.
            if (jobTestDebugInput != null && jobTestDebugInput.IsTestMode)
            {
                if (jobTestDebugInput.TestInputs.ScriptAction.ScriptNodeIdentity.NodeId > 0)
                {
                    jobTestDebugInput.NextBreakpoints.Add(
                        new JobBreakpoint
                        {
                            JobBreakpointIdentity = new JobBreakpointIdentity
                                                    {
                                                        JobId = jobTestDebugInput.TestInputs.CurrentJobIdentity.Id.ToUpperInvariant(),
                                                        NodeId = jobTestDebugInput.TestInputs.ScriptAction.ScriptNodeIdentity.NodeId,
                                                        ProcessId = jobTestDebugInput.TestInputs.ScriptAction.ScriptNodeIdentity.DataOwnerId.ToUpperInvariant()
                                                    }
                        });

                    evaluationTaskData.JobTestDebugInput = jobTestDebugInput;
                }

                evaluationSucceeded = this.TestInit(evaluationTaskData, ref jobEvaluationResults);
            }

            JobBreakpointCollection removedBreakpoints = null;
            if (jobTestDebugInput != null && jobTestDebugInput.IsDebugMode)
            {
                // In debug mode the breakpoint list is replaced by the job's stored breakpoints
                // that are still pending.
                jobTestDebugInput.NextBreakpoints = this.GetBreakpoints(evaluationTaskData.Job.JobIdentity);

                // When debug initialisation returns false, it has already filled
                // jobEvaluationResults, so the pending activities can be read on the next line.
                evaluationSucceeded = this.DebugInit(evaluationTaskData, jobTestDebugInput.DebugOption, jobTestDebugInput.DebugNode, ref jobEvaluationResults);

                if (!evaluationSucceeded)
                {
                    // Breakpoints on nodes that are already pending are taken out, so the first
                    // ProcessNode call runs those nodes instead of stopping on them straight away.
                    removedBreakpoints = this.RemoveBreakPoint(jobTestDebugInput.NextBreakpoints, jobEvaluationResults.PendingActivities);
                }
            }

            while (retryProcessNode)
            {
                // The remote evaluation runs on every pass except pass 0 of a test or debug run
                // whose initialisation returned false. For example, debug NextActivity with two
                // pending activities uses the preloaded list on pass 0 and calls the service from
                // pass 1 onward.
                if ((jobTestDebugInput == null || loopCountNumber > 0) || evaluationSucceeded)
                {
                    // The channel factory is disposed after each single call, so a new one is
                    // created on every pass.
                    using (var serviceChannel = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        jobEvaluationResults = serviceChannel.CreateChannel().EvaluateJob(GlobalSettings.SystemSessionId, evaluationTaskData, true, false);
                    }

                    // The breakpoints removed before the first run are restored right after the
                    // evaluation on pass 1, so later passes can stop on those nodes again.
                    if ((loopCountNumber == 1) && (removedBreakpoints != null) && (removedBreakpoints.Count > 0) && (jobTestDebugInput != null))
                    {
                        jobTestDebugInput.NextBreakpoints.AddRange(removedBreakpoints);
                    }
                }

                // Checking the status of the evaluation
                if (this.StopProcessing(jobTestDebugInput, jobEvaluationResults, loopCountNumber, ref allLiveActivities))
                {
                    // StopProcessing may already have merged the pending activities into
                    // allLiveActivities before this break, so the caller still receives them.
                    break;
                }

                // A running test job for which the service reported nothing pending gets its
                // pending activities reloaded from the store, so ProcessNode still has candidates.
                if (jobTestDebugInput?.IsTestMode == true && jobEvaluationResults.JobStatus == JobStatus.Running)
                {
                    if (jobEvaluationResults.PendingActivities == null || jobEvaluationResults.PendingActivities.Count == 0)
                    {
                        jobEvaluationResults.PendingActivities = this.GetNextActivities(evaluationTaskData);
                    }
                }

               // ProcessNode marks a breakpoint as executed during the previous pass. This check
               // then flags the result and ends the loop before anything else runs.
               if (jobTestDebugInput?.IsTestMode == true && jobTestDebugInput.NextBreakpoints.IsBreakpointExecuted())
               {
                    jobEvaluationResults.IsBreakpointExecuted = true;
                    break;
                }

                // This clears every job variable before the next remote evaluation, whichever
                // owner the variables have.
                this.RemoveSubJobVariablesFromJobVariablesAfterEvaluation(evaluationTaskData.Job);

                // This pass's candidates are built from fresh copies: the service's pending
                // activities come first, followed by the accumulated ones. Removals therefore
                // change only this list, not the service result or allLiveActivities.
                JobActivitySummaryCollection jobActivitiesToRemove = new JobActivitySummaryCollection();
                LiveActivityCollection liveActivitiesToBecomePending = new LiveActivityCollection();

                if (jobEvaluationResults.JobActivitiesToRemove != null)
                {
                    jobActivitiesToRemove.AddRange(jobEvaluationResults.JobActivitiesToRemove);
                }

                if (jobEvaluationResults.PendingActivities != null)
                {
                    liveActivitiesToBecomePending.AddRange(jobEvaluationResults.PendingActivities);
                }

                liveActivitiesToBecomePending.AddUniqueRange(allLiveActivities);

                // A finished job has nothing left to run. Emptying both lists makes ProcessNode
                // return false, which ends the loop, and the returned pending list is then empty.
                if (jobEvaluationResults.JobStatus == JobStatus.Completed ||
                    jobEvaluationResults.JobStatus == JobStatus.Closed)
                {
                    liveActivitiesToBecomePending.Clear();
                    allLiveActivities.Clear();
                }

                this.RemoveActivitiesIfNecessary(liveActivitiesToBecomePending, jobActivitiesToRemove);

                // The ref parameters let ProcessNode update the evaluation input for the next
                // pass, clear progressJob on failure, and change both activity collections. Its
                // return value decides whether another pass runs.
                retryProcessNode = this.ProcessNode(
                    jobTestDebugInput, 
                    ref evaluationTaskData, 
                    ref progressJob, 
                    ref allLiveActivities, 
                    ref liveActivitiesToBecomePending, 
                    dataFormat, 
                    syncProcessingTimeoutTime);

                loopCountNumber++;
            }

            // The accumulated list replaces whatever pending list the last evaluation returned.
            // ProgressJob relies on this list for its stall check.
            if (jobEvaluationResults != null)
            {
                jobEvaluationResults.LiveActivitiesToBecomePending = allLiveActivities;
            }

            return jobEvaluationResults;
        }

        /// <summary>
        /// Process the activity. Returns the <code>false</code> if there are no yet activities which needs processing.
        /// </summary>
        /// <param name="jobTestDebugInput">The job test debug input.</param>
        /// <param name="evaluationTaskData">Evaluation task data.</param>
        /// <param name="progressJob">The progress job.</param>
        /// <param name="allLiveActivities">All live activities.</param>
        /// <param name="liveActivities">Live activities.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="syncProcessingTimeoutTime">The time when the synchronous processing of custom script actions and assign live activity actions must finish.</param>
        /// <returns>
        ///   <c>true</c> if the activity is executed and the next activity needs to be processed; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "these classes are needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "We should stop evaluation on valid exceptions.")]
        private bool ProcessNode(
            JobTestDebugInput jobTestDebugInput,
            ref JobEvaluationInput evaluationTaskData,
            ref bool progressJob,
            ref LiveActivityCollection allLiveActivities,
            ref LiveActivityCollection liveActivities,
            DataFormat dataFormat,
            DateTime syncProcessingTimeoutTime)
        {
            // Each path below sets this to false when nothing more should run. It stays true only
            // after an activity actually ran.
            bool retryProcessNode = true;

            // An empty candidate list ends the loop at once.
            if (liveActivities.Count > 0)
            {
                LiveActivity liveActivity = null; 
                if (jobTestDebugInput == null)
                {
                    // Script tasks are not picked here
                    liveActivity = liveActivities.Find(item => item.Automatic && item.ActivityStatus == LiveActivityStatus.Pending &&
                        item.DesignTimeType != (int)NodeType.ScriptTask);
                }
                else
                {
                    // In test mode with several candidates, an activity tied to the next
                    // breakpoint is preferred. This matters because parallel activities can become
                    // pending at the same time.
                    if (jobTestDebugInput.IsTestMode && liveActivities.Count > 1)
                    {
                        liveActivity = this.FindLiveActivity(jobTestDebugInput, liveActivities);
                    }

                    if (liveActivity == null)
                    {
                        // The fallback takes the first activity in Test status that either lacks
                        // the JobSimulationContent flag or has a non-zero sub node id. In debug
                        // mode this is the only way an activity is chosen.
                        liveActivity = liveActivities.Find(
                            item => item.ActivityStatus == LiveActivityStatus.Test
                            && ((item.UseAdvancedWorkflowRules & (int)AdvancedWorkflowSubNodeTypes.JobSimulationContent) != (int)AdvancedWorkflowSubNodeTypes.JobSimulationContent
                            || item.SubNodeId != 0));
                    }

                    // When the only candidate is flagged JobSimulationContent at sub node 0,
                    // nothing is run. Both lists are emptied, so no pending activities come back
                    // from this pass.
                    if (liveActivity == null && liveActivities.Count == 1)
                    {
                        if (liveActivities.Exists(item => (item.UseAdvancedWorkflowRules & (int)AdvancedWorkflowSubNodeTypes.JobSimulationContent) == (int)AdvancedWorkflowSubNodeTypes.JobSimulationContent && item.SubNodeId == 0))
                        {
                            liveActivities.Clear();
                            allLiveActivities.Clear();
                            retryProcessNode = false;
                            return retryProcessNode;
                        }
                    }

                    // In test and debug runs, a job that has a resource identity gets it replaced
                    // by the fixed identity below before the activity runs.
                    if (evaluationTaskData.Job != null && evaluationTaskData.Job.ResourceIdentity != null)
                    {
                        evaluationTaskData.Job.ResourceIdentity = new ResourceIdentity
                                                                      {
                                                                          Id = "7DF43CCDF24611D2804B00104B71BD10",
                                                                          Name = "TaldeRo"
                                                                      };
                    }
                }

                if (liveActivity != null)
                {
                    ActivityProcessor activityProcessor = new ActivityProcessor();
                    // This one identity serves two purposes: it is the process context for
                    // building the node, and it becomes the job's evaluation process in
                    // SetDataOwner.
                    ProcessIdentity currentProcessIdentity = new ProcessIdentity
                                                     {
                                                         Id = liveActivity.ProcessId,
                                                         Version = liveActivity.Version,
                                                         Name = liveActivity.ProcessName
                                                     };
                    ProcessSummary currentProcessSummary = new ProcessSummary(currentProcessIdentity);

                    // The node type is derived in two steps, from live activity type to activity
                    // type and then to node type. The node uses the job's skin.
                    Node currentNode = NodeFactory.CreateNode(
                        Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType(liveActivity.ActivityType)),
                        currentProcessSummary,
                        evaluationTaskData.Job.SkinIdentity);

                    // The node takes the activity's node id, name and embedded process count, so
                    // breakpoint matching and the activity processor see exactly this activity's
                    // node.
                    currentNode.EmbeddedProcessCount = liveActivity.Identity.EmbeddedProcessCount;
                    currentNode.Identity.Id = liveActivity.Identity.NodeId;
                    currentNode.Identity.Name = liveActivity.Identity.NodeName;
                    currentNode.DesignTimeType = liveActivity.DesignTimeType;
                    JobActivityIdentity lastExecutedActivity = null;
                    PerformAutomaticActivityOutput performAutomaticActivityOutput = null;
                    string jobId = evaluationTaskData.Job.Id;

                    // A debug breakpoint on this node stops the loop without running the activity.
                    // The activity is still removed from both lists below.
                    if (jobTestDebugInput != null && jobTestDebugInput.IsDebugMode && jobTestDebugInput.NextBreakpoints.IsBreakpoint(currentNode, jobId))
                    {
                        retryProcessNode = false;
                    }
                    else
                    {
                        try
                        {
                            // The data owner must be set before the activity runs, so it executes
                            // against its own process and variable owner.
                            this.SetDataOwner(liveActivity, currentProcessIdentity, ref evaluationTaskData);

                            performAutomaticActivityOutput = activityProcessor.PerformAutomaticActivity(
                                evaluationTaskData.Job,
                                liveActivity,
                                currentNode,
                                jobTestDebugInput,
                                dataFormat,
                                syncProcessingTimeoutTime);
                            // The last executed activity and the activity evaluation data are what
                            // the next remote evaluation receives.
                            lastExecutedActivity = performAutomaticActivityOutput.JobActivityIdentity;
                            evaluationTaskData.ActivityEvaluationData = performAutomaticActivityOutput.ActivityEvaluationData;
                            if (jobTestDebugInput != null && jobTestDebugInput.IsTestMode)
                            {
                                // A breakpoint is marked as executed only for activities without
                                // advanced workflow rules. That mark is what ends the loop in
                                // EvaluateAndProgress.
                                if (liveActivity.UseAdvancedWorkflowRules == (int)AdvancedWorkflowSubNodeTypes.None)
                                {
                                    jobTestDebugInput.NextBreakpoints.MarkBreakpointAsExecuted(currentNode, jobId);
                                }

                                evaluationTaskData.UseAdvancedWorkflowRules = liveActivity.UseAdvancedWorkflowRules;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception stops further processing and tells the caller not to
                            // progress the job. Outside test mode the exception is swallowed; in
                            // test mode it is rethrown with its original stack.
                            retryProcessNode = false;
                            progressJob = false;

                            // for testing throw the exception
                            if (jobTestDebugInput != null && jobTestDebugInput.IsTestMode)
                            {
                                throw;
                            }
                        }
                    }

                    // After a failure or a breakpoint, lastExecutedActivity is still null and is
                    // stored as null. NewJob is cleared after the first attempt in every case.
                    evaluationTaskData.LastExecutedActivity = lastExecutedActivity;
                    evaluationTaskData.NewJob = false;
                    // The chosen activity is dropped from both lists whether it ran, failed or hit
                    // a breakpoint, so it cannot be picked again.
                    liveActivities.RemoveActivity(liveActivity);
                    allLiveActivities.RemoveActivity(liveActivity);
                    // When the processor reports that execution failed, the next candidate is
                    // tried in the same pass, and the result of that inner call decides whether
                    // the loop continues.
                    if (performAutomaticActivityOutput != null && performAutomaticActivityOutput.ExecutionFailed)
                    {
                        retryProcessNode = this.ProcessNode(
                            jobTestDebugInput, 
                            ref evaluationTaskData, 
                            ref progressJob, 
                            ref allLiveActivities, 
                            ref liveActivities, 
                            dataFormat, 
                            syncProcessingTimeoutTime);
                    }
                }
                else
                {
                    retryProcessNode = false;
                }

                // Candidates that were not run are kept in the accumulated list, so the next pass
                // offers them again.
                allLiveActivities.AddUniqueRange(liveActivities);
            }
            else
            {
                retryProcessNode = false;
            }

            return retryProcessNode;
        }

        /// <summary>
        /// Removes the pending live activities that match the job activities to remove.
        /// </summary>
        /// <param name="liveActivitiesToBecomePending">The live activities that are pending for execution.</param>
        /// <param name="jobActivitiesToRemove">The job activities to remove.</param>
        private void RemoveActivitiesIfNecessary(
            LiveActivityCollection liveActivitiesToBecomePending,
            JobActivitySummaryCollection jobActivitiesToRemove)
        {
            // An activity matches a removal when both its node id and its embedded process count
            // are equal.
            for (int index = 0; index < liveActivitiesToBecomePending.Count; index++)
            {
                LiveActivity liveActivityToBecomePending = liveActivitiesToBecomePending[index];

                foreach (JobActivitySummary jobActivityToRemove in jobActivitiesToRemove)
                {
                    // index reaches -1 only after the element at position 0 has been removed. The
                    // inner loop then stops, and the outer loop restarts at 0.
                    if (index < 0)
                    {
                        break;
                    }

                    if ((jobActivityToRemove.NodeId == liveActivityToBecomePending.Identity.NodeId) &&
                        (jobActivityToRemove.EmbeddedProcessCount ==
                         liveActivityToBecomePending.Identity.EmbeddedProcessCount))
                    {
                        // Stepping index back means the element that shifts into this slot is not
                        // skipped. For example, removing B from [A, B, C] at index 1 sets index to
                        // 0, and the outer increment then moves to C at index 1.
                        liveActivitiesToBecomePending.RemoveAt(index);
                        index--;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the data owner for specified liveActivity.
        /// </summary>
        /// <param name="liveActivity">The live activity.</param>
        /// <param name="liveActivityProcessIdentity">The process identity of the live activity</param>
        /// <param name="evaluationTaskData">The evaluation task data.</param>
        private void SetDataOwner(LiveActivity liveActivity, ProcessIdentity liveActivityProcessIdentity, ref JobEvaluationInput evaluationTaskData)
        {
            // The job is evaluated in the activity's process, with the activity's owner id as
            // variable owner. SubJobId is set to that owner only when it differs from the root job
            // id; otherwise SubJobId is cleared to empty.
            evaluationTaskData.Job.EvaluationProcessIdentity = liveActivityProcessIdentity;
            evaluationTaskData.Job.VariableOwnerId = liveActivity.TaldeRoId;
            if (liveActivity.TaldeRoId != evaluationTaskData.Job.RootJobId)
            {
                evaluationTaskData.Job.SubJobId = liveActivity.TaldeRoId;
            }
            else
            {
                evaluationTaskData.Job.SubJobId = string.Empty;
            }
        }

        /// <summary>
        /// Removes the sub job variables from job variables after evaluation.
        /// </summary>
        /// <param name="job">The Job.</param>
        private void RemoveSubJobVariablesFromJobVariablesAfterEvaluation(Job job)
        {
            job.JobVariables.Clear();
        }

        /// <summary>
        /// Removes the break point from the collection.
        /// </summary>
        /// <param name="nextBreakpoints">The next breakpoints.</param>
        /// <param name="pendingActivities">The pending activities.</param>
        /// <returns>The removed breakpoints.</returns>
        private JobBreakpointCollection RemoveBreakPoint(JobBreakpointCollection nextBreakpoints, LiveActivityCollection pendingActivities)
        {
            JobBreakpointCollection removedBreakpoints = new JobBreakpointCollection();
            // A null breakpoint list gives an empty result. pendingActivities must not be null,
            // because its Count is read.
            if (nextBreakpoints != null && pendingActivities.Count > 0)
            {
                pendingActivities.ForEach(
                    x =>
                    {
                        // Every breakpoint matching the activity's node, job and process id is
                        // removed. Only one replacement built from the activity's ids is recorded,
                        // so duplicate breakpoints come back as a single one.
                        if (nextBreakpoints.RemoveAll(
                            y =>
                                y.JobBreakpointIdentity.NodeId == x.Identity.NodeId &&
                                y.JobBreakpointIdentity.JobId == x.Identity.JobId &&
                                x.ProcessId == y.JobBreakpointIdentity.ProcessId) > 0)
                        {
                            removedBreakpoints.Add(new JobBreakpoint { JobBreakpointIdentity = new JobBreakpointIdentity { JobId = x.Identity.JobId, NodeId = x.Identity.NodeId, ProcessId = x.ProcessId } });
                        }
                    });
            }

            return removedBreakpoints;
        }

        /// <summary>
        /// Retrieves next activity
        /// </summary>
        /// <param name="evaluationTaskData">The evaluation task data.</param>
        /// <returns>The  pending activity</returns>
        private LiveActivityCollection GetNextActivities(JobEvaluationInput evaluationTaskData)
        {
            LiveActivityCollection pendingActivities = new LiveActivityCollection();
            ActivityReader activityReader = new ActivityReader();

            // The reader's result replaces the initial empty collection, and the read is retried
            // on SQL race failures.
            RetryHandler.ExecuteAction(
                () => pendingActivities = activityReader.GetPendingActivities(evaluationTaskData.Job.JobIdentity.Id),
                RetryType.SqlRetryRace,
                ApplicationSettings.DatabaseRetryCount);

            return pendingActivities;
        }

        /// <summary>
        /// Retrieves next activity
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <returns>The  pending activity</returns>
        private LiveActivityCollection GetNextActivity(string jobId, short nodeId, short embeddedProcessCount)
        {
            LiveActivityCollection pendingActivities = new LiveActivityCollection();
            ActivityReader activityReader = new ActivityReader();

            RetryHandler.ExecuteAction(
                () =>
                {
                    // The exact next activity for the node and embedded process count is tried
                    // first. When there is none, the pending activities of the embedded process at
                    // that node are gathered instead: those with its embedded count or one found
                    // in its nested collection.
                    var activity = activityReader.GetNextActivity(jobId, nodeId, embeddedProcessCount);

                    if (activity != null)
                    {
                        pendingActivities.Add(activity);
                    }
                    else
                    {
                        LiveActivityCollection liveActivityCollection = activityReader.GetPendingActivities(jobId);

                        Model.EmbeddedProcesses.EmbeddedProcessCollection embeddedProcesscollection =
                            new Model.EmbeddedProcesses.EmbeddedProcessCollection { JobId = jobId, EmbeddedProcessCount = embeddedProcessCount };
                        embeddedProcesscollection.GetData();
                        var embeddedProcess = embeddedProcesscollection.Find(x => x.NodeId == nodeId);

                        // If no embedded process record exists for the node, the returned
                        // collection is empty.
                        if (embeddedProcess != null)
                        {
                            foreach (LiveActivity item in liveActivityCollection)
                            {
                                if (item.Identity.EmbeddedProcessCount == embeddedProcess.EmbeddedProcessCount ||
                                    (embeddedProcess.EmbeddedProcessCollection != null &&
                                     embeddedProcess.EmbeddedProcessCollection.FindUsingEmbeddedProcessCount(
                                         item.Identity.EmbeddedProcessCount) != null))
                                {
                                    pendingActivities.Add(item);
                                }
                            }
                        }
                    }
                },
                RetryType.SqlRetryRace,
                ApplicationSettings.DatabaseRetryCount);

            return pendingActivities;
        }

        /// <summary>
        /// Retrieves breakpoints
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>list of breakpoints</returns>
        private JobBreakpointCollection GetBreakpoints(JobIdentity jobIdentity)
        {
            JobBreakpointCollection breakpoints = new JobBreakpointCollection();

            JobReader jobReader = new JobReader();
            // Only breakpoints whose status is still pending are read, and the read is retried on
            // SQL race failures.
            RetryHandler.ExecuteAction(
                () =>
                breakpoints = jobReader.GetBreakpoints(jobIdentity, DebugBreakpointStatus.BreakpointPending),
                RetryType.SqlRetryRace,
                ApplicationSettings.DatabaseRetryCount);

            return breakpoints;
        }

        /// <summary>
        /// Checks whether processing has to be stopped
        /// </summary>
        /// <param name="jobTestDebugInput">The job test debug input.</param>
        /// <param name="jobEvaluationResults">The job evaluation results.</param>
        /// <param name="loopCount">The current loop count.</param>
        /// <param name="allLiveActivities">The remaining live activities.</param>
        /// <returns>true if the evaluation should stop, otherwise false</returns>
        private bool StopProcessing(JobTestDebugInput jobTestDebugInput, JobEvaluationResults jobEvaluationResults, int loopCount, ref LiveActivityCollection allLiveActivities)
        {
            // Stopping applies only to test or debug runs whose evaluation has a pending list. A
            // normal run never stops here.
            if (jobTestDebugInput != null && jobEvaluationResults != null && jobEvaluationResults.PendingActivities != null)
            {
                // For NextActivityInNewJob from pass 1 onward, pending activities are accumulated.
                // The run stops once any of them shares the debug node's embedded process count.
                if ((jobTestDebugInput.DebugOption == DebugOption.NextActivityInNewJob) && (loopCount > 0))
                {
                    allLiveActivities.AddUniqueRange(jobEvaluationResults.PendingActivities);
                    if ((jobTestDebugInput.DebugNode != null) && jobEvaluationResults.PendingActivities.Exists(x => x.Identity.EmbeddedProcessCount == jobTestDebugInput.DebugNode.EmbeddedProcessCount))
                    {
                        return true;
                    }
                }

                // For NextActivity, the run stops on pass 0 with that pass's pending activities.
                // No activity is run in that call.
                if (jobTestDebugInput.DebugOption == DebugOption.NextActivity && loopCount == 0)
                {
                    allLiveActivities.AddUniqueRange(jobEvaluationResults.PendingActivities);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inits the job evaluation.
        /// </summary>
        /// <param name="evaluationTaskData">The evaluation task data.</param>
        /// <param name="debugJob">The debug option of the job.</param>
        /// <param name="debugNode">The debug node.</param>
        /// <param name="jobEvaluationResults">The job evaluation results.</param>
        /// <returns>true if normal processing should continue</returns>
        private bool DebugInit(JobEvaluationInput evaluationTaskData, DebugOption debugJob, JobActivityIdentity debugNode, ref JobEvaluationResults jobEvaluationResults)
        {
            bool continueProcessing = true;
            // For NextActivity and SkipToActivity, the pending activities are loaded up front.
            // Normal processing is skipped when any exist.
            if (debugJob == DebugOption.NextActivity || debugJob == DebugOption.SkipToActivity)
            {
                jobEvaluationResults = new JobEvaluationResults();
                jobEvaluationResults.PendingActivities = this.GetNextActivities(evaluationTaskData);

                // If the job is closed without executing any activity, there should be no jump to the next job
                if (jobEvaluationResults.PendingActivities != null && jobEvaluationResults.PendingActivities.Count > 0)
                {
                    continueProcessing = false;
                }
            }
            else if (debugJob == DebugOption.NextActivityInNewJob || debugJob == DebugOption.SkipToActivityInNewJob)
            {
                // The new-job options preload only when a debug node is given, and they skip
                // normal processing even if the list comes back empty. Any other option returns
                // true and leaves the results as they were.
                if (debugNode != null)
                {
                    jobEvaluationResults = new JobEvaluationResults();
                    jobEvaluationResults.PendingActivities = this.GetNextActivity(evaluationTaskData.Job.Id, debugNode.NodeId, debugNode.EmbeddedProcessCount);
                    continueProcessing = false;
                }
            }

            return continueProcessing;
        }

        /// <summary>
        /// Inits the test.
        /// </summary>
        /// <param name="evaluationTaskData">The evaluation task data.</param>
        /// <param name="jobEvaluationResults">The job evaluation results.</param>
        /// <returns>true if normal processing should continue</returns>
        private bool TestInit(JobEvaluationInput evaluationTaskData, ref JobEvaluationResults jobEvaluationResults)
        {
            bool continueProcessing = true;
            // Test mode always replaces the results with the job's pending activities. It asks for
            // normal evaluation only when there are none.
            jobEvaluationResults = new JobEvaluationResults();
            jobEvaluationResults.PendingActivities = this.GetNextActivities(evaluationTaskData);

            // If the job is closed without executing any activity, there should be no jump to the next job
            if (jobEvaluationResults.PendingActivities != null && jobEvaluationResults.PendingActivities.Count > 0)
            {
                continueProcessing = false;
            }

            return continueProcessing;
        }

        /// <summary>
        /// Find live activity in collection
        /// </summary>
        /// <param name="jobTestDebugInput">The job test debug input.</param>
        /// <param name="liveActivities">The live activities.</param>
        /// <returns>the found live activity</returns>
        private LiveActivity FindLiveActivity(JobTestDebugInput jobTestDebugInput, LiveActivityCollection liveActivities)
        {
            LiveActivity currentActivity = null;

            // check if corresponding breakpoint was reached, some parallel activities may be evaluated while processing the current action
            currentActivity = jobTestDebugInput.NextBreakpoints.FindLiveActivity(liveActivities);

            if (currentActivity == null)
            {
                // check if is there embedded activity in the list of activities
                List<LiveActivity> embeddedActivities = liveActivities.FindAll(x => x.Identity.EmbeddedProcessCount > 0);
                // Only the first breakpoint in the queue is used. For each embedded activity in
                // turn, the stored embedded process count for that breakpoint's job and node in
                // the activity's process is read, and the first activity whose count matches is
                // returned.
                if (embeddedActivities.Count > 0 && jobTestDebugInput.NextBreakpoints.Count > 0)
                {
                    // Use the first breakpoint in the queue
                    JobBreakpoint breakpoint = jobTestDebugInput.NextBreakpoints[0];

                    foreach (LiveActivity embeddedActivity in embeddedActivities)
                    {
                        if (new JobReader().GetEmbeddedProcessCount(breakpoint.JobBreakpointIdentity.JobId, embeddedActivity.ProcessId, breakpoint.JobBreakpointIdentity.NodeId) == embeddedActivity.Identity.EmbeddedProcessCount)
                        {
                            return embeddedActivity;
                        }
                    }
                }
            }

            // Null tells ProcessNode to fall back to its Test-status search.
            return currentActivity;
        }
    }
}
