/*
 * Carries one live activity of a workflow job through its life: adding it with its resources,
 * worker task and triggers, saving partial work with elapsed time, cancelling it into history,
 * performing an automatic activity, and completing it. Completion goes through
 * CompleteActivityWithRetries, which rebuilds the input, passes it to
 * ActivityWriter.CompleteActivity, and repeats while the resource-stalled error comes back;
 * UpdateJobStatusForActivityComplete raises that error when another completion already made the
 * job ready for evaluation. CheckAndCreateEvaluationInputIfRequired and
 * EvaluateJobOnActivityComplete then decide whether to evaluate the job. The class has no fields;
 * every method builds its own readers and writers, and the only shared state is in the passed
 * objects, the store and static settings such as
 * TenantWorkerSettings.TreatDataObjectListAsComplex.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.JobEvaluation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Debug;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Synchronous;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.Activities
{
    /// <summary>
    /// Activity Manager
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for Port")]
    public class ActivityProcessor
    {
        #region Public Methods

        /// <summary>
        /// Save an activity.
        /// </summary>
        /// <param name="jobActivityIdentity"></param>
        /// <param name="inputOutputVariables"></param>
        /// <param name="activityCombinedType"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="actualCost"></param>
        public void SaveActivity(JobActivityIdentity jobActivityIdentity, InputOutputVariables inputOutputVariables, LiveActivityType activityCombinedType, ResourceIdentity resourceIdentity, double actualCost)
        {
            #region Parameter Validation
            // Records the progress of a taken activity without completing it. It checks the job's
            // status, measures the time since the activity was taken, adds the cost to the job's
            // spend, and stores the elapsed seconds and the passed variables with the live
            // activity row. Only the resource and the activity identity are checked for null;
            // inputOutputVariables is passed through as given, so a null value reaches
            // SavedActivity unchanged.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            #endregion

            JobReader jobReader = new JobReader();
            JobWriter jobWriter = new JobWriter();
            // The job identity is built from the activity identity, so the spend update and the
            // process lookup below target the same job, sub job and embedded process count as the
            // activity.
            JobIdentity jobIdentity = new JobIdentity(jobActivityIdentity.JobId, jobActivityIdentity.SubJobId, jobActivityIdentity.EmbeddedProcessCount);
            // The summary read here supplies the status tested next; its process fields may be
            // overwritten below when the activity belongs to an embedded process.
            JobSummary summary = jobWriter.GetJobInformation(jobActivityIdentity.JobId);

            // Saving is allowed only on jobs that are active, escalated or awaiting the evaluation
            // after another activity's completion. Any other status is reported as an abnormal
            // termination.
            if (summary.JobStatus != JobStatus.Active && summary.JobStatus != JobStatus.Escalated && summary.JobStatus != JobStatus.ReadyForEvaluation)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.JobTerminatedAbnormally);
            }

            //Get Active Activity Detail
            ActivityReader activityReader = new ActivityReader();

            LiveActivity activity = null;
            ProcessIdentity jobProcessIdentity = null;
            // For an activity inside an embedded process (a nonzero count), the process id, name
            // and version read for that embedded level replace the parent process fields on the
            // summary. With a count of zero, or when the read returns null, the summary keeps what
            // GetJobInformation returned.
            if (jobIdentity.EmbeddedProcessCount != 0)
            {
                jobProcessIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.NonTransactional);
                if (jobProcessIdentity != null)
                {
                    summary.ParentProcessId = jobProcessIdentity.Id;
                    summary.ProcessName = jobProcessIdentity.Name;
                    summary.ParentProcessVersion = jobProcessIdentity.Version;
                }
            }
            // The live activity details supply the taken time, the current status and any
            // previously saved variables, which the rest of the method reads.
            activity = activityReader.GetActivityDetails(jobActivityIdentity);

            // Both durations stay at zero when the activity was never taken, so a save on an
            // untaken activity records no time at all.
            int elapsed = 0;
            int elapsedForWorkflowCharging = 0;
            //Calculate Duration
            if (activity.TakenTime != null)
            {
                // The end of the interval is the local time now, and the full span between taking
                // and now becomes the elapsed time, whatever the calendar says.
                DateTime completedTime = DateTime.Now;
                DateTime takenTime = (DateTime)activity.TakenTime;
                TimeSpan totalduration = completedTime - takenTime;
                TimeSpan durationForWorkflowCharging = new TimeSpan(); //if it is unable to reach the time below, this gets used
                // Working time uses the business calendar only when one is configured and the
                // activity is not automatic. If, say, the calendar counted only 09:00 to 17:00 as
                // working time, an activity taken at 16:00 and saved at 10:00 the next day would
                // charge 7200 working seconds against 64800 elapsed. Automatic activities, or no
                // calendar, charge the full span.
                if (GlobalSettings.UseBusinessCalendar && !Enums.IsActivityAutomatic(activityCombinedType)) //calculate work period duration
                {
                    BusinessCalendar businessCalendar = new BusinessCalendar();
                    businessCalendar.ReadFromSharedProperties();
                    long totalseconds = 0;
                    businessCalendar.GetWorkingSecondsBetweenDates(takenTime, completedTime, ref totalseconds);
                    // The working seconds come back as a long and are cast to int before building
                    // the TimeSpan, so only whole seconds are kept.
                    durationForWorkflowCharging = new TimeSpan(0, 0, 0, (int)totalseconds);
                }
                else
                {
                    durationForWorkflowCharging = totalduration;
                }
                // Both values are truncated to whole seconds by the int casts; for instance a span
                // of 90.9 seconds is stored as 90.
                elapsed = (int)totalduration.TotalSeconds;
                elapsedForWorkflowCharging = (int)durationForWorkflowCharging.TotalSeconds;

            }
            //Update Spend
            jobWriter.UpdateSpend(jobIdentity, actualCost);
            

            ActivityWriter activityWriter = new ActivityWriter();

            if (summary.JobStatus == JobStatus.Cancelling)
            {
                if (jobActivityIdentity.SubNodeId == 0)
                {
                    activityWriter.DeleteJobActivity(jobActivityIdentity);
                }
                else
                {
                    activityWriter.DeleteActivityUsingSubNodeId(jobActivityIdentity);
                }
                return;
            }

            // A retasked activity is not saved: its row is removed, by node when SubNodeId is 0
            // and by sub node otherwise, and the method returns without storing the new variables
            // or durations.
            if (activity.ActivityStatus == LiveActivityStatus.Retasked)
            {
                if (jobActivityIdentity.SubNodeId == 0)
                {
                    activityWriter.DeleteJobActivity(jobActivityIdentity);
                }
                else
                {
                    activityWriter.DeleteActivityUsingSubNodeId(jobActivityIdentity);
                }
                return;
            }

            // The saved state carries the current status, the earlier saved variables, both
            // durations and the new variables. readSavedVariables tells the writer whether earlier
            // saved data existed; it is false for both a null and an empty string.
            SavedActivity savedActivity = new SavedActivity(activity.ActivityStatus, activity.SavedVariables, elapsed, elapsedForWorkflowCharging, inputOutputVariables);
            savedActivity.GetSavedActivityAsXml();

            bool readSavedVariables = !string.IsNullOrEmpty(activity.SavedVariables);
            activityWriter.SaveActiveActivity(jobActivityIdentity, resourceIdentity, savedActivity, readSavedVariables);
            
        }
       
        /// <summary>
        /// Completes an activity
        /// </summary>
        /// <param name="completeActivityInput">The input params to complete the activity</param>
        /// <param name="syncType ">SyncType</param>
        /// <returns>Returns true if the activity is complete else returns false</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "for future use")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        public ActivityEvaluationData CompleteActivity(CompleteActivityInput completeActivityInput, SyncType syncType)
        {
            #region Parameter Validation
            // Completes one live activity: it marks the job ready for evaluation, resolves the
            // process type, reads the node's milestone, event, default branching rule and run-time
            // settings, writes the output variables, may evaluate the score, adds history, then
            // either applies advanced resource rules or handles the milestone, event and deletion
            // of the row, and finally may raise business events. The input, its job, activity
            // identity and live summary must all be non-null, since every later step reads them.
            ArgumentValidator.ValidateForNotNull("completeActivityInput", completeActivityInput);
            ArgumentValidator.ValidateForNotNull("job", completeActivityInput.Job);
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", completeActivityInput.JobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("liveActivitySummary", completeActivityInput.LiveActivitySummary);
            #endregion

            JobStatus jobStatus = completeActivityInput.Job.Status;
            // Variables belong to VariableOwnerId when it is set and to the job id otherwise; this
            // owner is used for process variable lookups and for the milestone written below.
            string jobVariableOwnerId = string.IsNullOrEmpty(completeActivityInput.Job.VariableOwnerId) ? completeActivityInput.Job.JobIdentity.Id : completeActivityInput.Job.VariableOwnerId;

            // The job status is updated first. If another completion already made the job ready
            // for evaluation, this throws the resource-stalled error, and nothing below runs for
            // this attempt.
            UpdateJobStatusForActivityComplete(completeActivityInput.Job.JobIdentity, completeActivityInput.LiveActivitySummary.TotalCost, completeActivityInput.LiveActivitySummary.ActivityType, ref jobStatus);
            // The status left by the update, ReadyForEvaluation or whatever was read back, is
            // stored on the job, and CheckAndCreateEvaluationInputIfRequired later reads it to
            // decide whether evaluation runs.
            completeActivityInput.Job.Status = jobStatus;

            ProcessType processType = ProcessType.None;
            // A job with a sub job id takes its process type from the process mapping, and only an
            // adaptive case management process keeps its work queue definition id; every other
            // type has it cleared. Without a sub job id the type is derived from the job type and
            // the work queue id is left alone.
            if (!string.IsNullOrEmpty(completeActivityInput.Job.JobIdentity.SubJobId))
            {
                ProcessReader processReader = new ProcessReader();
                ProcessSummary processMapping = processReader.GetMapProcessTypeAndAssociatedCaseId(completeActivityInput.Job.ProcessIdentity);
                processType = processMapping.ProcessType;
                if (processMapping.ProcessType != ProcessType.AdaptiveCaseMangement)
                {
                    completeActivityInput.Job.WorkQueueDefinitionId = string.Empty;
                }
            }
            else
            {
                processType = Enums.GetProcessTypeFromJobType(completeActivityInput.Job.JobType);
            }

            #region Retrieve Extra Node Data

            ActivityReader activityReader = new ActivityReader();
            MilestoneSummary milestone = new MilestoneSummary();
            EventIdentity eventIdentity = new EventIdentity();

            // EventRaised starts false and becomes true only when a node event is added on the
            // simple workflow rules path below.
            ActivityEvaluationData evaluateData = new ActivityEvaluationData();
            evaluateData.EventRaised = false;
            // Both values stay zero for split activities, where no node data is read, so the score
            // and business event flags tested later are off for them and the default branching
            // rule node is 0.
            short defaultBranchingRuleNodeId = 0;
            short nodeRunTimeSettings = 0;
            // Here for End Node and Split Type Activity no Node will be found hence skipping
            if (completeActivityInput.LiveActivitySummary.ActivityType != LiveActivityType.SplitActivity
                && completeActivityInput.LiveActivitySummary.ActivityType != LiveActivityType.ParallelSplit){
                ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();
                processActivityIdentity.ProcessId = completeActivityInput.JobActivityIdentity.ProcessId;
                processActivityIdentity.Version = completeActivityInput.JobActivityIdentity.ProcessVersion;
                processActivityIdentity.ProcessName = completeActivityInput.JobActivityIdentity.ProcessName;
                processActivityIdentity.NodeId = completeActivityInput.JobActivityIdentity.NodeId;
                processActivityIdentity.ActivityName = completeActivityInput.JobActivityIdentity.NodeName;

                // GetNodeExtraData fills the passed milestone and event objects in place and
                // returns the default branching rule node and the run-time settings bit flags
                // through its out parameters.
                activityReader.GetNodeExtraData(processActivityIdentity, milestone, eventIdentity, out defaultBranchingRuleNodeId, out nodeRunTimeSettings);
                evaluateData.DefaultBranchingRuleNodeId = defaultBranchingRuleNodeId;
                evaluateData.ProcessID = completeActivityInput.JobActivityIdentity.ProcessId;
                evaluateData.Version = completeActivityInput.JobActivityIdentity.ProcessVersion;
                evaluateData.SkinId = completeActivityInput.SkinId;
                evaluateData.NodeRuntimeSettings = nodeRunTimeSettings;
              
            }

            #endregion

            VariableWriter variableWriter = new VariableWriter();
            ProcessIdentity processIdentity = new ProcessIdentity { Id = completeActivityInput.JobActivityIdentity.ProcessId, Name = completeActivityInput.JobActivityIdentity.ProcessName, Version = completeActivityInput.JobActivityIdentity.ProcessVersion };
           
            VariableCollection outputVariablesMapped = new VariableCollection();
            // Each output whose value equals the fixed marker string is replaced by the default
            // value for its type before the write. A data object field of object type is defaulted
            // as ObjectType rather than its declared variable type.
            if (completeActivityInput.JobActivityOutput != null && completeActivityInput.JobActivityOutput.OutputVariables != null)
            {
                foreach (var outVariable in completeActivityInput.JobActivityOutput.OutputVariables)
                {
                    if (outVariable.Value != null && outVariable.Value.ToString() == "__SYSTEM_SET_TO_DEFAULT_VALUE__F3BDDA272C3D42A49A995EE161C20607")
                    {
                        VariableType type = outVariable.IsDataObjectFieldOfTypeObject ? VariableType.ObjectType : outVariable.VariableType;
                        VariableConverter.SetDefaultValueForVariableBasedOnType(outVariable, type);
                    }
                }
                // UpdateJobVariables fills outputVariablesMapped, and UpdateProcessVariableValue
                // then writes those mapped variables whose ids are not among the outputs
                // themselves.
                variableWriter.UpdateJobVariables(completeActivityInput.Job, completeActivityInput.JobActivityOutput.OutputVariables, completeActivityInput.Job.ResourceIdentity, completeActivityInput.ActualVariables, outputVariablesMapped);
                UpdateProcessVariableValue(completeActivityInput, outputVariablesMapped, jobVariableOwnerId);
            }
            else
            {
                // With no output or no output variables, the job variables are still updated, but
                // with null collections and no mapping.
                variableWriter.UpdateJobVariables(completeActivityInput.Job, null, completeActivityInput.Job.ResourceIdentity, null, null);
            }

            // Bit test on the run-time settings: score evaluation runs only when the EvaluateScore
            // flag is set, against the sub process identity for a sub job and against the main
            // process otherwise, with a fresh empty output collection.
            if ((nodeRunTimeSettings & (short)NodeRuntimeSetting.EvaluateScore) == (short)NodeRuntimeSetting.EvaluateScore)
            {
                JobScoreEvaluator evaluator = new JobScoreEvaluator();
                VariableCollection outputVariables = new VariableCollection();
                if (!string.IsNullOrEmpty(completeActivityInput.Job.JobIdentity.SubJobId))
                {
                    evaluator.EvaluateScore(completeActivityInput.Job, completeActivityInput.Job.SubProcessIdentity, outputVariables);
                }
                else
                {
                    evaluator.EvaluateScore(completeActivityInput.Job, completeActivityInput.Job.ProcessIdentity, outputVariables);
                }
            }
            
            // History for the completion is added after the variables are written and before the
            // live row is deleted or updated below; the history status depends on the sync type
            // and activity type.
            InternalAddHistoryForActivityComplete(completeActivityInput.Job, completeActivityInput.JobActivityIdentity, completeActivityInput.LiveActivitySummary, syncType, completeActivityInput.JobActivityOutput, completeActivityInput.BusinessRuleLoggingData);
            
            bool milestoneHit = false;
            AdvancedWorkflowRules advancedWorkflowRules = new AdvancedWorkflowRules();
            // The advanced rules value on the live summary decides which completion path follows:
            // resource settings handled by HandleAdvancedActivityComplete, or the simple
            // milestone, event and deletion handling.
            advancedWorkflowRules.SetUseAdvWorkflowRules(completeActivityInput.LiveActivitySummary.UseAdvancedWorkflowRules);

            JobWriter jobWriter = new JobWriter();
            if (advancedWorkflowRules.UseResourceSettings)
            {
                // For a sub job the activity identity takes the job's sub job id before the
                // advanced handling, so the live rows it updates or deletes are those of the sub
                // job.
                if (!string.IsNullOrEmpty(completeActivityInput.Job.JobIdentity.SubJobId) && completeActivityInput.JobActivityIdentity != null)
                {
                    completeActivityInput.JobActivityIdentity.SubJobId = completeActivityInput.Job.JobIdentity.SubJobId;
                }

                this.HandleAdvancedActivityComplete(completeActivityInput.JobActivityIdentity, completeActivityInput.Job.ResourceIdentity, advancedWorkflowRules);
            }
            else
            {
                // A milestone is hit when the node data gave it a name; its actual date is set to
                // now under the variable owner, and its escalation is deleted after the live row
                // has been removed.
                if (!string.IsNullOrEmpty(milestone.Identity.Name))
                {
                    Model.Jobs.JobMilestone jobMilestone = new Model.Jobs.JobMilestone(jobVariableOwnerId, milestone);
                    jobMilestone.ActualDate = DateTime.Now;
                    jobWriter.ModifyMilestoneActualDate(jobMilestone, completeActivityInput.Job.ResourceIdentity, false);
                    milestoneHit = true;
                }

                // A named node event is added to the job with the associated case id and the
                // process type resolved above. This reads AssociatedCaseJob.CaseId, so on this
                // path the job needs an associated case object.
                if (!string.IsNullOrEmpty(eventIdentity.Name))
                {
                    JobEvent jobEvent = new JobEvent(completeActivityInput.Job.JobIdentity, completeActivityInput.Job.AssociatedCaseJob.CaseId, eventIdentity, "TaldeRo");
                    jobEvent.ProcessType = processType;
                    jobWriter.AddJobEvent(jobEvent);

                    evaluateData.EventRaised = true;
                }

                // Delete the activity
                ActivityWriter activityWriter = new ActivityWriter();
                // On the simple path the live row is deleted whether or not a milestone or event
                // was found.
                activityWriter.DeleteJobActivity(completeActivityInput.JobActivityIdentity);

                if (milestoneHit)
                {
                    JobIdentity identity = new JobIdentity();
                    identity.Id = jobVariableOwnerId;
                    jobWriter.DeleteEscalationForMilestone(identity, milestone.Identity.Name);
                }
            }

            // Business events receive the outputs that arrived, or an empty collection when there
            // was no output at all.
            VariableCollection outputVariablesReceived = new VariableCollection();
            if (completeActivityInput.JobActivityOutput != null)
            {
                outputVariablesReceived = completeActivityInput.JobActivityOutput.OutputVariables;
            }

            // Business events and their alerts are processed only when the RaiseBusinessEvent flag
            // is set in the node's run-time settings, which is never the case for split
            // activities.
            if ((nodeRunTimeSettings & (short)NodeRuntimeSetting.RaiseBusinessEvent) == (short)NodeRuntimeSetting.RaiseBusinessEvent)
            {
                this.ProcessBusinessEvents(completeActivityInput.JobActivityIdentity, completeActivityInput.Job.AssociatedCaseJob, outputVariablesReceived);
            }

            return evaluateData;
        }
       
        /// <summary>
        /// Cancels the active activity.
        /// </summary>
        /// <param name="jobSummary"></param>
        /// <param name="liveActivitySummary"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="actualCost"></param>
        /// <param name="businessRuleLoggingData"></param>
        public void CancelActivity(JobSummary jobSummary, LiveActivitySummary liveActivitySummary, ResourceIdentity resourceIdentity, double actualCost, BusinessRuleLoggingData businessRuleLoggingData)
        {
            #region parameter validation
            // Cancels a live activity: it reads the job's current status, measures elapsed and
            // working time, flags an overrun, adds the cost to the spend, adds time from an
            // earlier save, writes a Cancelled history entry, and then deletes the live row or
            // cancels it in place depending on the job and activity status.
            ArgumentValidator.ValidateForNotNull("liveActivitySummary", liveActivitySummary);
            ArgumentValidator.ValidateForNotNull("jobSummary", jobSummary);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            #endregion

            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = jobSummary.Id;

            //Get Job Details
            JobWriter jobWriter = new JobWriter();
            // The stored status and analytics flag replace those on the passed summary, so the
            // branches below act on the job's current state rather than on the caller's copy; the
            // change stays on the caller's object.
            JobData jobData = jobWriter.ReadJobDetails(jobSummary.Id, DatabaseConnectionType.NonTransactional);

            jobSummary.JobStatus = jobData.JobStatus;
            jobSummary.IncludeInAnalytics = jobData.IncludeInAnalytics;

            int elapsed = 0;
            int workingTimeInSeconds = 0;
            bool overRun = false;

            //Calculate Duration
            if (liveActivitySummary.TakenTime != null)
            {
                DateTime completedTime = DateTime.Now;
                TimeSpan totalduration = completedTime - (DateTime)liveActivitySummary.TakenTime;
                TimeSpan workingPeriodDuration = new TimeSpan();
                // Here the business calendar is applied only to automatic activities; every other
                // activity, or no calendar, takes the full span as working time.
                if (GlobalSettings.UseBusinessCalendar && Enums.IsActivityAutomatic(liveActivitySummary.ActivityType))
                {
                    BusinessCalendar businessCalendar = new BusinessCalendar();
                    businessCalendar.ReadFromSharedProperties();

                    long totalseconds = 0;
                    businessCalendar.GetWorkingSecondsBetweenDates((DateTime)liveActivitySummary.TakenTime, completedTime, ref totalseconds);
                    workingPeriodDuration = new TimeSpan(0, 0, 0, (int)totalseconds);
                }
                else
                {
                    workingPeriodDuration = totalduration;
                }
                elapsed = (int)totalduration.TotalSeconds;
                workingTimeInSeconds = (int)workingPeriodDuration.TotalSeconds;
            }

            //Check If Activity Has Run Over Its Expected Duration
            if (liveActivitySummary.ExpectedDurationInSeconds > 0 && elapsed > liveActivitySummary.ExpectedDurationInSeconds ||
                (liveActivitySummary.AutomaticType == AutomaticType.Capture && liveActivitySummary.ExpectedCost > 0 && actualCost > liveActivitySummary.ExpectedCost))
            {
                overRun = true;
            }

            //Update Spend
            jobWriter.UpdateSpend(jobIdentity, actualCost);

            // Time from an earlier save is added with checked arithmetic, so a total beyond the
            // int range throws OverflowException instead of wrapping.
            if (!string.IsNullOrEmpty(liveActivitySummary.SavedActivity))
            {
                SavedActivity savedActivity = new SavedActivity();
                savedActivity.SavedVariables = liveActivitySummary.SavedActivity;
                elapsed = checked(elapsed + savedActivity.ActualTimeSpentInSeconds);
                workingTimeInSeconds = checked(workingTimeInSeconds + savedActivity.WorkingTimeSpentInSeconds);
            }

            // Add to History
            ProcessIdentity process = new ProcessIdentity { Id = jobSummary.ProcessId, Name = jobSummary.ProcessName, Version = jobSummary.ProcessVersion };


            // Document and page counts default to zero and are fetched only for capture node
            // types.
            Tuple<int, int> documentPageTupleObj = new Tuple<int, int>(0, 0);

            if (Enums.IsCaptureActivity(liveActivitySummary.NodeType))
            {
                documentPageTupleObj = this.RetrieveDocsAndPageCount(jobSummary, liveActivitySummary.NodeId, process);
            }

            JobHistory jobHistory = new JobHistory(new JobNodeIdentity(jobSummary.Id, jobSummary.EmbeddedProcessCount, liveActivitySummary.NodeId, liveActivitySummary.NodeName), process, JobHistoryStatus.Cancelled, resourceIdentity);
            jobHistory.Overrun = overRun;
            // OverrunException is set only when an overrun happened and the process has no
            // exception mapped for it; see SetOverrunExceptionFlag.
            jobHistory.OverrunException = SetOverrunExceptionFlag(process, jobHistory.Overrun);

            jobHistory.Cost = actualCost;
            jobHistory.WorkingTimeSpentInSeconds = workingTimeInSeconds;
            // The total elapsed time, including saved time, is written to the history and to the
            // passed live summary alike.
            jobHistory.TimeSpentInSeconds = liveActivitySummary.TimeSpentInSeconds = elapsed;
            jobHistory.TimePendingInSeconds = liveActivitySummary.PendingTimeInSecs;
            jobHistory.SubJobId = jobSummary.SubJobId;
            jobHistory.ActivityType = liveActivitySummary.ActivityType;
            jobHistory.NodeType = liveActivitySummary.NodeType;
            jobHistory.DueDate = liveActivitySummary.ActivityDueDate;
            jobHistory.MachineId = liveActivitySummary.MachineId;
            jobHistory.MachineName = liveActivitySummary.MachineName;
            jobHistory.AutomaticType = liveActivitySummary.AutomaticType;

            if (Enums.IsCaptureActivity(liveActivitySummary.NodeType) && documentPageTupleObj != null)
            {
                jobHistory.DocumentCount = documentPageTupleObj.Item1;
                jobHistory.PageCount = documentPageTupleObj.Item2;
            }

            // ProcessActivityHistory adds the entry, or updates it with the failed logging status
            // when business rule logging failed.
            ProcessActivityHistory(businessRuleLoggingData, jobHistory);

            // The activity identity is built from the job and live summaries for the row
            // operations below.
            JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(jobSummary, liveActivitySummary);

            //Refresh Activity List Here
            ActivityWriter activityWriter = new ActivityWriter();
            // A cancelling job or a retasked activity has its row deleted, by node when SubNodeId
            // is 0 and by sub node otherwise; any other activity is cancelled in place with its
            // status and the job status.
            if (jobSummary.JobStatus == JobStatus.Cancelling)
            {    
                if (liveActivitySummary.SubNodeId == 0)
                {
                    activityWriter.DeleteJobActivity(jobActivityIdentity);
                }
                else
                {
                    activityWriter.DeleteActivityUsingSubNodeId(jobActivityIdentity);
                }
            }
            else if (liveActivitySummary.ActivityStatus == LiveActivityStatus.Retasked)
            {
                if (liveActivitySummary.SubNodeId == 0)
                {
                    activityWriter.DeleteJobActivity(jobActivityIdentity);
                }
                else
                {
                    activityWriter.DeleteActivityUsingSubNodeId(jobActivityIdentity);
                }
            }

        #region Opposite side

            else
            {
                LiveActivityStatus savedActivity = liveActivitySummary.ActivityStatus;

                // A not-accepted activity that has saved data is passed to CancelActiveActivity as
                // AcceptedTakenOffered; without saved data its status passes through unchanged.
                if (savedActivity == LiveActivityStatus.NotAccepted && !string.IsNullOrEmpty(liveActivitySummary.SavedActivity))
                {    
                    savedActivity = LiveActivityStatus.AcceptedTakenOffered;
                }

                // For capture activities the counts fetched above are carried on the identity, so
                // the cancelled row receives the same document and page counts as the history
                // entry.
                if (Enums.IsCaptureActivity(liveActivitySummary.NodeType) && documentPageTupleObj != null)
                {    
                    jobActivityIdentity.DocumentCount = documentPageTupleObj.Item1;
                    jobActivityIdentity.PageCount = documentPageTupleObj.Item2;
                }

                activityWriter.CancelActiveActivity(resourceIdentity, jobActivityIdentity, false,
                                                           jobSummary.JobStatus, savedActivity);
        #endregion
            }
        }
     
        /// <summary>
        /// Retrieves the document and page count for capture activities
        /// </summary>
        /// <param name="jobSummary">the job summary object</param>
        /// <param name="nodeId">the node id</param>
        /// <param name="process">Current process identity</param>
        /// <returns>tuple containing document count(item1) and page count(item2)</returns>
        public Tuple<int, int> RetrieveDocsAndPageCount(JobSummary jobSummary, short nodeId, ProcessIdentity process)
        {
            // Builds a minimal Job from the summary, with only id, type, case, sub job and
            // embedded count, for the JobProcessor lookup. The returned tuple holds the document
            // count first and the page count second.
            ArgumentValidator.ValidateForNotNull("jobSummary", jobSummary);

            Job job = new Job();
            job.Id = jobSummary.Id;
            job.JobType = jobSummary.JobType;
            job.AssociatedCaseJob = new CaseIdentity() { CaseId = jobSummary.AssociatedCaseId };
            job.SubJobId = jobSummary.SubJobId;
            job.EmbeddedProcessCount = jobSummary.EmbeddedProcessCount;

            // A job whose associated case id is set and differs from its own id, ignoring case, is
            // treated as a workflow job inside a case process; a job that is its own case, or has
            // no case, keeps its type.
            if (!string.IsNullOrEmpty(jobSummary.AssociatedCaseId) &&
                !string.Equals(jobSummary.Id, jobSummary.AssociatedCaseId, StringComparison.OrdinalIgnoreCase))
            {
                job.JobType = JobType.WorkflowJobInCaseProcess;
            }

            JobProcessor jobProcessor = new JobProcessor();
            return jobProcessor.GetDocumentAndPageCountForCaptureActivities(job, nodeId, process, null);
        }
       
        /// <summary>
        /// Adds the specified live activity as
        /// the first and only usable activity on the consuming job.
        /// </summary>
        /// <param name="creator">The resource identity that created the activity.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="sequentialActivityAlreadyExist">Identifies whether the same activity exists in a sequential set that's also pending on a different group user.</param>
        /// <param name="expandGroup">A group resource is present to indicate whether to expand the group or not</param>
        /// <param name="dataOwnerId">The data object owner identifier.</param>
        /// <param name="slaStatus">Sla RAG status.</param>
        /// <param name="liveActivity">The live activity.</param>
        /// <param name="lagTimeIsNegative">Identifies if the lag time is negative or not.</param>
        /// <param name="useDynamicDueDate">Identifies whether to use dynamic due date</param>
        /// <param name="dynamicDueDate">The dynamic due date</param>
        /// <param name="digitalAssistantRuleData">The digital assistant rule data</param>
        /// <param name="restartJob"> Identifies whether the job is restarted or not after design change</param> 
        /// <param name="processType">The process type of the process</param>
        /// <returns>True to indicate the addition was successful; otherwise false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public bool AddLiveActivity(ResourceIdentity creator, JobIdentity jobIdentity, bool sequentialActivityAlreadyExist, bool expandGroup, string dataOwnerId, RagStatus slaStatus, LiveActivity liveActivity, bool lagTimeIsNegative, bool useDynamicDueDate, DateTime? dynamicDueDate, DigitalAssistantRuleData digitalAssistantRuleData, bool restartJob, ProcessType processType = ProcessType.None)
        {
            #region Parameter Validation

            // Adds a live activity and its resources. It resolves usable users through advanced
            // rules or delegations, may set a pending delay status, writes the activity row (plus
            // one row per resource under concurrent access), queues a worker task, writes resource
            // entries and trigger mappings, and returns whether the main row write succeeded.
            ArgumentValidator.ValidateForNotNull("creator", creator);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobIdentity.Id", jobIdentity.Id);
            // Embedded count, expected and lag durations, skill and security must not be negative,
            // and the priority must pass ValidatePriority; all are checked before any write.
            ArgumentValidator.ValidateNumberForNegative("jobIdentity.EmbeddedProcessCount", jobIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("liveActivity.ExpectedDurationInSeconds", liveActivity.ExpectedDurationInSeconds);
            ArgumentValidator.ValidateNumberForNegative("liveActivity.LagDurationInSeconds", liveActivity.LagDurationInSeconds);
            ArgumentValidator.ValidateNumberForNegative("liveActivity.Skill", liveActivity.Skill);
            ArgumentValidator.ValidateNumberForNegative("liveActivity.Security", liveActivity.Security);
            ArgumentValidator.ValidatePriority("priority", liveActivity.Priority);
            ArgumentValidator.ValidateForNotNull("slaStatus", slaStatus);
            #endregion

            AdvancedWorkflowRules advancedWorkflowRules = new AdvancedWorkflowRules();
            advancedWorkflowRules.SetUseAdvWorkflowRules(liveActivity.UseAdvancedWorkflowRules);

            ActivityResourceCollection usableUsers = new ActivityResourceCollection();
            
            WorkflowRulesEvaluator workflowRulesEvaluator = new WorkflowRulesEvaluator();
            
            // With advanced rules, usable resources come from DetermineActualUsableResources with
            // group expansion and exclusions applied, and an activity other than an action
            // activity with no resources has a process stalled exception created for the job and
            // process. Without advanced rules, only delegations of the listed resources are added,
            // and nothing is added when there are none.
            if (liveActivity.UseAdvancedWorkflowRules != 0)
            {
                advancedWorkflowRules.ExpandGroupResources = expandGroup;
                advancedWorkflowRules.ExcludedResources = liveActivity.ExcludedResources;
                workflowRulesEvaluator.DetermineActualUsableResources(advancedWorkflowRules, liveActivity.ActivityResources, usableUsers);
                if ((liveActivity.ActivityResources == null || liveActivity.ActivityResources.Count == 0) && liveActivity.ActivityType != LiveActivityType.ActionActivity)
                {
                    CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = liveActivity.ProcessId;
                    processIdentity.Version = liveActivity.Version;
                    customExceptionProcessor.CreateProcessStalledException(ErrorCode.ActivityStalledActivityWillBeDeactivatedAsNoResourcesExist, jobIdentity, processIdentity); 
                }
            }
            else if (liveActivity.ActivityResources != null && liveActivity.ActivityResources.Count > 0)
            {
                workflowRulesEvaluator.GetDelegations(liveActivity.ActivityResources, usableUsers);
            }

            // A positive pending delay outside test and debug moves the activity to PendingPending
            // and keeps its old status as the previous one, except on a restarted job whose
            // previous status was AcceptedTaken; that case keeps both statuses as they are.
            if (liveActivity.PendingDelayDurationInSeconds > 0 && !liveActivity.TestDebugMode.IsTestDebugJob())
            {
                if (!restartJob || liveActivity.PreviousActivityStatus != LiveActivityStatus.AcceptedTaken)
                {
                    liveActivity.PreviousActivityStatus = liveActivity.ActivityStatus;
                    liveActivity.ActivityStatus = LiveActivityStatus.PendingPending;
                }
            }

            ActivityWriter activityWriter = new ActivityWriter();
            bool result = false;

            // When the activity already exists in a sequential set pending on another group user,
            // no new row is written and result stays false; the resource entries are still added
            // below.
            if (!sequentialActivityAlreadyExist)
            {
                // Due and SLA dates and the machine id are set before the write, so the row is
                // written with them; the SLA dates follow from the due date just set.
                liveActivity.SetDueDate(useDynamicDueDate, dynamicDueDate, lagTimeIsNegative);
                liveActivity.SetSlaDates(liveActivity.DueDate, slaStatus);
                liveActivity.MachineId = GlobalSettings.MachineId;
                
                result = activityWriter.AddLiveActivity(creator, liveActivity);
                
                liveActivity.PendingTime = DateTime.Now;

                // Under concurrent access a non-action, non-automatic activity whose main row was
                // written gets one more row per resource, numbered 1, 2, 3 and so on as SubNodeId,
                // and each resource takes its row's number. With three resources four rows are
                // written, the first with the SubNodeId the activity came in with; the last number
                // stays on the passed activity.
                short nodeSubId = 0;
                if (liveActivity.ActivityType != LiveActivityType.ActionActivity && !liveActivity.Automatic &&
                    (advancedWorkflowRules.ConcurrentActivityAccess && result))
                {
                    foreach (ActivityResource activityResource in liveActivity.ActivityResources)
                    {
                        nodeSubId += 1;
                        liveActivity.SubNodeId = nodeSubId;
                        activityWriter.AddLiveActivity(creator, liveActivity);
                        activityResource.SubNodeId = nodeSubId;
                    }
                }
            }

            // The worker task is queued whether or not the row write succeeded;
            // AddProcessActivityWorkerTask itself decides whether one is needed.
            AddProcessActivityWorkerTask(creator, liveActivity, digitalAssistantRuleData);

            // Resource entries combine the listed resources with the usable users found above, so
            // delegates and expanded members are stored together with them.
            if (result || sequentialActivityAlreadyExist)
            {
                ActivityResourceCollection resources = new ActivityResourceCollection();
                resources.AddRange(liveActivity.ActivityResources);
                if (usableUsers != null)
                {
                    resources.AddRange(usableUsers);
                }
                activityWriter.AddLiveActivityResourceEntries(liveActivity, resources, dataOwnerId, sequentialActivityAlreadyExist, processType);
            }

            // save the activity trigger mappings
            if (liveActivity.ActivityTriggers != null)
            {
                // Trigger mappings are stored with the activity's due date, which by now includes
                // any due date set above.
                activityWriter.AddLiveActivityTriggers(liveActivity.Identity, liveActivity.ActivityTriggers,
                                                       liveActivity.DueDate);
            }

            // The result reflects only the main row write, not the sub node rows, the worker task
            // or the resource entries.
            return result;
        }
        
        /// <summary>
        /// Sets the variable value to have the instance guid as its value if the output variable type is Folder or Document.
        /// </summary>
        /// <param name="existingVariables">the existing variables</param>
        /// <param name="outputVariables">the output variables that are saved with the live activity</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        public void UpdateCaptureVariables(VariableCollection existingVariables, VariableCollection outputVariables)
        {
            // Returns without change when either collection is null or empty. Otherwise each
            // Folder or Document output whose id matches an existing variable has its value, taken
            // as an instance id, merged into the existing variable's XML value, and the merged XML
            // replaces the output value in place.
            if (outputVariables == null || existingVariables == null || outputVariables.Count == 0 || existingVariables.Count == 0)
            {
                return;
            }

            foreach (Variable outputVariable in outputVariables)
            {
                if (outputVariable.VariableType == VariableType.Folder || outputVariable.VariableType == VariableType.Document)
                {
                    bool variableFound = false;

                    // The loop stops at the first existing variable with the same id, so a later
                    // duplicate id in existingVariables is never used.
                    for (int counter = 0; counter < existingVariables.Count && !variableFound; ++counter)
                    {
                        Variable existingVar = existingVariables[counter];

                        if (existingVar.Identity.Id == outputVariable.Identity.Id)
                        {
                            if (outputVariable.VariableType == VariableType.Folder)
                            {
                                FolderVariableValue folderVariableValue = new FolderVariableValue();
                                // The existing value is read as XML, its instance id is set to the
                                // output's value, and the whole is written back as XML; both
                                // values must be strings or null, since any other type makes the
                                // cast throw InvalidCastException.
                                folderVariableValue.SetValue((string)existingVar.Value, DataFormat.Xml);
                                folderVariableValue.InstanceId = (string)outputVariable.Value;
                                outputVariable.Value = folderVariableValue.GetValue(DataFormat.Xml);
                            }
                            else if (outputVariable.VariableType == VariableType.Document)
                            {
                                DocumentVariableValue docVariableValue = new DocumentVariableValue();
                                docVariableValue.SetValue((string)existingVar.Value, DataFormat.Xml);
                                docVariableValue.InstanceId = (string)outputVariable.Value;
                                outputVariable.Value = docVariableValue.GetValue(DataFormat.Xml);
                            }

                            variableFound = true;
                        }
                    }
                }
            }
        }
  
        /// <summary>
        /// Perform the activity automatically.
        /// </summary>
        /// <param name="job">Job running this process.</param>
        /// <param name="liveActivity">Live activity to be performed.</param>
        /// <param name="node">Node to be performed.</param>
        /// <param name="jobTestDebugInput">Job test input</param>
        /// <param name="dataFormat">Data Format</param>
        /// <param name="syncProcessingTimeoutTime">indicates the sync node timeout time in utc</param>
        /// <returns>PerformAutomaticActivityOutput.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "classes are required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ported code")]
        public PerformAutomaticActivityOutput PerformAutomaticActivity(Job job, LiveActivity liveActivity, Node node, JobTestDebugInput jobTestDebugInput, DataFormat dataFormat, DateTime syncProcessingTimeoutTime)
        {
            #region Parameter Validation
            // Performs an automatic activity end to end: applies test settings in test mode, takes
            // the pending activity, executes it, and completes it with retries, returning the
            // activity identity and the evaluation data. Job, node and live activity must be
            // non-null; the test input is required only in test mode.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);
            #endregion

            PerformAutomaticActivityOutput performAutomaticActivityOutput = new PerformAutomaticActivityOutput();
            // The activity type starts as -1 cast to the enum, so a failure before the activity is
            // taken reports -1 rather than the activity's type.
            ActivityType activityType = (ActivityType)(-1);
            // completeTheActivity becomes true only once the activity has been taken, and it tells
            // the failure handler whether to cancel the activity.
            bool completeTheActivity = false;

            JobActivity jobActivity = new JobActivity();
            // The job's resource is kept here and restored in the finally block, because in test
            // mode TakeActivityAndProgress replaces it with the performing resource.
            ResourceIdentity performedBy = job.ResourceIdentity;

            //If Run job in Test Mode
            TestActivitySettings testActivitySettings = null;

            try
            {
                ResourceIdentity performingResource = new ResourceIdentity();
                // In test mode the test input must be present and the configuration picks the
                // performing resource; otherwise the fixed resource id performs the activity.
                if (job.TestDebugMode.IsTestMode())
                {
                    ArgumentValidator.ValidateForNotNull("jobTestDebugInput", jobTestDebugInput);
                    testActivitySettings = ApplyTestActivityConfuguration(job, jobTestDebugInput, ref liveActivity);
                    performingResource = liveActivity.PerformingResource;
                }
                else
                {
                    performingResource.Id = "7DF43CCDF24611D2804B00104B71BD10";
                }

                // The activity identity is built from the job and node before the take, and the
                // take, execution and completion all use this same object.
                performAutomaticActivityOutput.JobActivityIdentity = new JobActivityIdentity(job.JobIdentity, node);

                jobActivity = TakeActivityAndProgress(job, liveActivity, node, performAutomaticActivityOutput, performingResource);
                jobActivity.CategoryId = job.CategoryId;

                if (node.NodeType == NodeType.BusinessRule)
                {
                    // Business rule nodes receive the sync timeout as an extra DateTime input
                    // variable named %Sync_Processing_Timeout_Time%.
                    jobActivity.InputOutputVariables.InputVariables.Add(new Variable() { Value = syncProcessingTimeoutTime, VariableType = VariableType.DateTime, Identity = new VariableIdentity() { Id = "%Sync_Processing_Timeout_Time%" } });
                }

                completeTheActivity = true;
                activityType = jobActivity.ActivityType;

                // Execution returns the expected output variables read for the activity, and
                // completion receives them as the actual outputs.
                InputOutputVariables actualOutputVariables = InternalExcuteActivityAndProgress(job, liveActivity, node, performAutomaticActivityOutput.JobActivityIdentity, testActivitySettings, ref jobActivity, dataFormat, syncProcessingTimeoutTime);

                SyncProcessingHelper.IsTimedOut(syncProcessingTimeoutTime, node);

                performAutomaticActivityOutput.ActivityEvaluationData = InternalCompleteActivityAndProgress(jobActivity, performingResource, actualOutputVariables, performAutomaticActivityOutput.JobActivityIdentity, ref job, ref jobTestDebugInput);
            }
            catch (System.Exception ex)
            {
                // RaiseException decides the path: when it returns true the failure is reported
                // with error info, logged, and rethrown; when it returns false the exception is
                // swallowed and ExecutionFailed is set on the returned output instead.
                if (ActivityExceptionProcessor.RaiseException(ex, false))
                {
                    ActivityExecutor activityExecuter = new ActivityExecutor();
                    AutomaticActivityErrorInfo errorInfo = new AutomaticActivityErrorInfo();

                    // report process counter error
                    errorInfo.ErrorMessage = ex.Message;
                    errorInfo.JobIdentity = job.JobIdentity;
                    errorInfo.NodeIdentity = node.Identity;
                    errorInfo.ActivityType = Enums.GetLiveActivityTypeFromActivityType(activityType, true, false, false, false, false, false, false, false);
                    errorInfo.EmbeddedProcessCount = jobActivity.EmbeddedProcessCount;
                    errorInfo.MethodNo = string.Empty;
                    errorInfo.CancelActivity = completeTheActivity;
                    errorInfo.ProgramId = string.Empty;
                    errorInfo.DesignTimeType = jobActivity.DesignTimeType;
                    
                    // The error code is taken from a UserException or from the error handling
                    // SystemException when the exception is one of them, and stays UnknownError
                    // for any other exception.
                    ErrorCode errorCode = ErrorCode.UnknownError;
                    UserException userException = ex as UserException;
                    if (userException != null)
                    {
                        errorCode = userException.ErrorCode;
                    }
                    else
                    {
                        DalsaTix.Common.ErrorHandling.SystemException systemException = ex as DalsaTix.Common.ErrorHandling.SystemException;
                        if (systemException != null)
                        {
                            errorCode = systemException.ErrorCode;
                        }
                    }

                    errorInfo.ErrorCode = errorCode;

                    activityExecuter.HandleAutomaticActivityFailure(errorInfo, activityType);
                    ExceptionHandler.LogException(ex);

                    // throw without an argument rethrows the original exception with its stack
                    // trace intact.
                    throw;
                }
                performAutomaticActivityOutput.ExecutionFailed = true;
            }
            finally
            {
                // The data object list flag set in TakeActivityAndProgress is cleared and the
                // job's resource restored on every exit, including a rethrow, so neither leaks
                // into later work.
                TenantWorkerSettings.TreatDataObjectListAsComplex = false;
                job.ResourceIdentity = performedBy;
            }

            return performAutomaticActivityOutput;
        }
       
        /// <summary>
        /// Add the job history information for the given live activity at time of completion.
        /// </summary>
        /// <param name="job">The job</param>
        /// <param name="totalCost">Accumulated cost</param>
        /// <param name="totalWorkingTimeSpent">Accumulated working time spent</param>
        /// <param name="startedSubJobId">parameter for new synchronous spec - Indicates the subno which was started as part of this activity, ex :- Start Sync Projects node</param>
        /// <param name="syncNode">Is a synchronous node?</param>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="liveActivitySummary">Live activity summary</param>
        /// <param name="jobActivityOutput">Job activity output</param>
        /// <param name="historyStatus">history status</param>
        /// <param name="businessRuleLoggingData">logging data corresponding to the business rule node</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Left for future use")]
        public void AddHistoryForActivityComplete(Job job, double totalCost, long totalWorkingTimeSpent, string startedSubJobId, bool syncNode, JobActivityIdentity jobActivityIdentity, LiveActivitySummary liveActivitySummary, JobActivityOutput jobActivityOutput, JobHistoryStatus historyStatus, BusinessRuleLoggingData businessRuleLoggingData)
        {
            #region Parameter Validation
            // Builds a history entry for a completed activity from the job, identity and live
            // summary, with cost, times, overrun flags and set time, and hands it to
            // ProcessActivityHistory to be added or updated.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("liveActivitySummary", liveActivitySummary);
            #endregion

            // When a digital assistant completed the activity, the job's resource becomes the
            // resource it acted for; the change stays on the passed job, so the history and later
            // callers see that resource.
            if (jobActivityOutput != null && jobActivityOutput.DigitalAssistantActivitySettings.CompletedByDigitalAssistant)
            {
                job.ResourceIdentity = jobActivityOutput.DigitalAssistantActivitySettings.OnBehalfOfResource;
            }

            JobHistory jobHistory = new JobHistory(new JobNodeIdentity(jobActivityIdentity.JobId, jobActivityIdentity.EmbeddedProcessCount, jobActivityIdentity.NodeId, liveActivitySummary.NodeName), job.ProcessIdentity, historyStatus, job.ResourceIdentity);
            jobHistory.SimulationId = jobActivityIdentity.SimulationId;

            // Only an activity inside an embedded process records its own process id as the target
            // process.
            if (jobActivityIdentity.EmbeddedProcessCount > 0)
            {
                jobHistory.TargetProcessId = jobActivityIdentity.ProcessId;
            }
            if (historyStatus == JobHistoryStatus.StartedJobPositiveStart || historyStatus == JobHistoryStatus.StartedJobNegativeStart)
            {
                // Entries for a started job, positive or negative start, carry zero cost and zero
                // time.
                jobHistory.Cost = 0;
                jobHistory.TimeSpentInSeconds = 0;
                jobHistory.WorkingTimeSpentInSeconds = 0;
            }
            else
            {
                // Cost adds the accumulated total to the activity's own cost; for example 12.5
                // plus 7.5 gives 20. Time spent is measured from the assistant's start time when a
                // digital assistant completed the activity, otherwise taken from the summary.
                jobHistory.Cost = totalCost + liveActivitySummary.TotalCost;
                if (jobActivityOutput != null && jobActivityOutput.DigitalAssistantActivitySettings.CompletedByDigitalAssistant)
                {
                    // The TotalSeconds value is truncated to whole seconds by the long cast inside
                    // checked, which throws OverflowException if it does not fit in a long.
                    jobHistory.TimeSpentInSeconds = checked((long)(DateTime.Now - jobActivityOutput.DigitalAssistantActivitySettings.StartTime).TotalSeconds);
                }
                else
                {
                    jobHistory.TimeSpentInSeconds = liveActivitySummary.TimeSpentInSeconds;
                }
                // Working time adds the accumulated working time to the summary's with checked
                // arithmetic, so a sum beyond the long range throws.
                jobHistory.WorkingTimeSpentInSeconds = checked(totalWorkingTimeSpent + liveActivitySummary.WorkingTimeSpentInSeconds);
            }
            jobHistory.TimePendingInSeconds = liveActivitySummary.PendingTimeInSecs;
            jobHistory.UseAdvWorkflowRules = liveActivitySummary.UseAdvancedWorkflowRules;
            jobHistory.ExpectedCost = liveActivitySummary.ExpectedCost;
            // Overrun follows the same rules as in CancelActivity, but compares the summary's time
            // spent and the entry's total cost; for example a capture activity with expected cost
            // 10 and total cost 12 is an overrun.
            jobHistory.Overrun = (liveActivitySummary.ExpectedDurationInSeconds > 0 && liveActivitySummary.TimeSpentInSeconds > liveActivitySummary.ExpectedDurationInSeconds) ||
                                    (liveActivitySummary.AutomaticType == AutomaticType.Capture && liveActivitySummary.ExpectedCost > 0 && jobHistory.Cost > liveActivitySummary.ExpectedCost);

            jobHistory.OverrunException = SetOverrunExceptionFlag(job.ProcessIdentity, jobHistory.Overrun);

            jobHistory.SubJobId = job.JobIdentity.SubJobId;
            jobHistory.StartedSubJobId = startedSubJobId;
            jobHistory.ActivityType = liveActivitySummary.ActivityType;
            jobHistory.DueDate = liveActivitySummary.ActivityDueDate;
            jobHistory.NodeType = liveActivitySummary.NodeType;
            // The expected duration is cast to int for the target time, and SetDependencyInclude
            // is called on the entry after the target time has been set.
            jobHistory.TargetTimeInSeconds = (int)liveActivitySummary.ExpectedDurationInSeconds;
            jobHistory.MonitoringDueDate = liveActivitySummary.MonitoringDueDate;
            jobHistory.SetDependencyInclude(); //to hold the value for full Target Time

            // Only a non-automatic activity takes a set time from the output, and only when the
            // output supplies one.
            if (!jobActivityIdentity.Automatic && jobActivityOutput != null)
            {
                if (jobActivityOutput.SetTime.HasValue)
                {
                    jobHistory.ChangeSetTime(jobActivityOutput.SetTime);
                }
            }

            // For non-sync nodes the entry's set time becomes the activity's completion time, and
            // it stays on the passed identity after return.
            if (!syncNode)
            {
                jobActivityIdentity.CompletionTime = jobHistory.SetTime;
            }

            // Job History Update
            jobHistory.MachineId = liveActivitySummary.MachineId;
            jobHistory.MachineName = liveActivitySummary.MachineName;
            jobHistory.AutomaticType = liveActivitySummary.AutomaticType;
            jobHistory.DocumentCount = liveActivitySummary.DocumentCount;
            jobHistory.PageCount = liveActivitySummary.PageCount;

            if (jobActivityOutput != null && jobActivityOutput.DigitalAssistantActivitySettings.CompletedByDigitalAssistant)
            {
                jobHistory.CompletedByDigitalAssistant = true;
            }

            this.ProcessActivityHistory(businessRuleLoggingData, jobHistory);
        }

        /// <summary>
        /// Records a node that a synchronous job has performed, as AddHistoryForActivityComplete does
        /// for an activity of a job: its history, with its cost (on the job's cost) and the time it
        /// took, goes into the job's history collection, which is saved with the job; under
        /// asynchronous rule logging the rule job's history is written as well.
        /// </summary>
        /// <param name="completeSyncActivityInput">The node's history and the synchronous job's data.</param>
        public void HandleArchivingCostingAndTiming(CompleteSyncActivityInput completeSyncActivityInput)
        {
            // The history and the collection must be present; a null sub job mapping is replaced
            // by an empty one, and the sub job id falls back to the history's own sub job id when
            // the mapping has none.
            ArgumentValidator.ValidateForNotNull("completeSyncActivityInput", completeSyncActivityInput);
            JobActivityHistory activityHistory = completeSyncActivityInput.JobActivityHistory;
            SubJobMapping subJobMapping = completeSyncActivityInput.SubJobMapping ?? new SubJobMapping();
            string startedSubJobId = subJobMapping.StartedSubJobId;
            string subJobId = string.IsNullOrEmpty(subJobMapping.SubJobId) ? activityHistory.SubJobId : subJobMapping.SubJobId;
            string targetProcessId = null;
            // UpdateLastExecutedItem may rewrite the history's embedded count and node id and fill
            // the started sub job, sub job and target process ids, so it must run before the entry
            // is built from them.
            this.UpdateLastExecutedItem(activityHistory, completeSyncActivityInput.HistoryCollection, ref startedSubJobId, ref subJobId, ref targetProcessId);

            // The entry is always attributed to the system resource id from global settings, not
            // to any user.
            JobHistory jobHistory = new JobHistory(new JobNodeIdentity(activityHistory.JobId, activityHistory.EmbeddedProcessCount, activityHistory.NodeIdentity.Id, activityHistory.NodeIdentity.Name), activityHistory.ProcessIdentity, activityHistory.JobHistoryStatus, new ResourceIdentity { Id = GlobalSettings.SystemResourceId });
            jobHistory.NodeType = (short)activityHistory.NodeIdentity.NodeType;
            // The activity type is derived from the node type with every flag of the conversion
            // off.
            jobHistory.ActivityType = Enums.GetLiveActivityTypeFromNodeType(jobHistory.NodeType, false, false, false, false, false, false, false, false);
            jobHistory.NodeIdAfterDecision = completeSyncActivityInput.NodeIdAfterDecision;
            // Cost adds the node's fixed cost to the job's cost; for instance a job cost of 40 and
            // a fixed cost of 2.5 give 42.5.
            jobHistory.Cost = completeSyncActivityInput.JobCost + activityHistory.FixedCost;
            jobHistory.ExpectedCost = activityHistory.ExpectedCost;
            jobHistory.TimeSpentInSeconds = activityHistory.TimeSpentInSeconds;
            jobHistory.WorkingTimeSpentInSeconds = activityHistory.WorkingTimeSpentInSeconds;
            jobHistory.TargetTimeInSeconds = activityHistory.ExpectedDurationInSeconds;
            jobHistory.AutomaticType = activityHistory.AutomaticType;
            jobHistory.SubJobId = subJobId;
            jobHistory.StartedSubJobId = startedSubJobId;
            jobHistory.TargetProcessId = targetProcessId;
            // The entry is only added to the collection here; apart from the rule logging call
            // below, this method writes nothing to the store.
            completeSyncActivityInput.HistoryCollection.AddItem(jobHistory);

            if (completeSyncActivityInput.BusinessRuleLoggingData != null && completeSyncActivityInput.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.AsynchronousLogging)
            {
                new BusinessRuleLoggingProcessor().AddRuleJobHistory(jobHistory, completeSyncActivityInput);
            }
        }
        
        /// <summary>
        /// Updates the due date of the live activity
        /// </summary>
        /// <param name="jobActivityIdentity">The JobActivityIdentity</param>
        /// <param name="dueDate">The due date to update</param>
        /// <param name="resetException">
        /// Indicates whether to reset the Exception Raised field or not.
        /// </param>
        /// <param name="liveActivityType">
        /// The live activity type of the live activity. 
        /// By default, it is Default(0) if not passed</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public void UpdateLiveActivityDueDate(JobActivityIdentity jobActivityIdentity, DateTime dueDate, bool resetException, LiveActivityType liveActivityType = LiveActivityType.Default)
        {
            #region Parameter Validation
            // Sets a live activity's due date and, when the job's process can be read and the
            // activity is not a split, its SLA dates computed from that due date; the identity and
            // its job id must be non-null.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("job id", jobActivityIdentity.JobId);
            #endregion

            JobWriter jobWriter = new JobWriter();
            // The job's process identity is read on a transactional connection; a null result
            // skips the SLA step and only the due date is written.
            JobProcessIdentity JobProcessIdentity = jobWriter.ReadJobProcessIdentity(new JobIdentity {Id = jobActivityIdentity.JobId, EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount}, DatabaseConnectionType.Transactional);
            LiveActivity liveActivity = new LiveActivity();

            if (JobProcessIdentity != null && liveActivityType != LiveActivityType.SplitActivity && liveActivityType != LiveActivityType.ParallelSplit)
            {
                ActivityReader activityReader = new ActivityReader();
                // The SLA RAG status comes from the node's SLA duration in that process and the
                // new due date, and SetSlaDates derives the SLA dates from both.
                RagStatus ragStatus = activityReader.GetActivitySlaDuration(JobProcessIdentity.RetrieveProcessIdentity(), jobActivityIdentity.NodeId, dueDate);

                //Set The SLA Dates
                liveActivity.SetSlaDates(dueDate, ragStatus);
            }

            // Only the type, due date, identity and any SLA dates are set on a fresh LiveActivity,
            // so the writer receives nothing else; resetException is passed through unchanged.
            liveActivity.ActivityType = liveActivityType;
            liveActivity.DueDate = dueDate;
            liveActivity.Identity = jobActivityIdentity;

            ActivityWriter activityWriter = new ActivityWriter();
            activityWriter.UpdateLiveActivityDueDate(liveActivity, resetException);
        }

        /// <summary>
        /// Set the cost and time on activity completion
        /// </summary>
        /// <param name="completeActivityInput">complete activity input</param>
        /// <param name="isLoggedOnUser">true if a user is assigned otherwise false</param>
        /// <param name="inputOutputVariables">The input and output variables associated to the activity</param>
        public void SetDurationAndCostOnActivityComplete(CompleteActivityInput completeActivityInput, bool isLoggedOnUser, InputOutputVariables inputOutputVariables)
        {
            #region parameter validation
            // Adds saved time to the live summary's time spent and working pending time, then sets
            // its total cost: the output's cost when one is supplied, otherwise the fixed cost
            // plus, for a logged-on user, the resource's cost over the time spent.
            ArgumentValidator.ValidateForNotNull("completeActivityInput", completeActivityInput);
            ArgumentValidator.ValidateForNotNull("completeActivityInput.LiveActivitySummary", completeActivityInput.LiveActivitySummary);
            
            #endregion

            // Add time spent in last life of the activity for the duration that activity was in saved state
            SavedActivity savedActivity = new SavedActivity(completeActivityInput.LiveActivitySummary.ActivityStatus, completeActivityInput.LiveActivitySummary.SavedActivity, 0, 0, inputOutputVariables);
            // The saved XML is parsed here so that the saved times reflect the earlier save; both
            // additions below are checked and throw on overflow.
            savedActivity.SetSavedActivityDataFromXml();
            completeActivityInput.LiveActivitySummary.TimeSpentInSeconds = checked(completeActivityInput.LiveActivitySummary.TimeSpentInSeconds + savedActivity.ActualTimeSpentInSeconds);

            completeActivityInput.LiveActivitySummary.WorkingPendingTimeInSecs = checked(completeActivityInput.LiveActivitySummary.WorkingPendingTimeInSecs + savedActivity.WorkingTimeSpentInSeconds);
            // Working pending time is floored at zero; for example -30 plus a saved 10 gives -20,
            // which becomes 0.
            if (completeActivityInput.LiveActivitySummary.WorkingPendingTimeInSecs < 0)
            {
                completeActivityInput.LiveActivitySummary.WorkingPendingTimeInSecs = 0;
            }

            double totalCost = 0;

            //Here check if cost is being overriden from API method then no need to calculate the cost
            if (completeActivityInput.JobActivityOutput != null && completeActivityInput.JobActivityOutput.Cost != null)
            {
                // A cost supplied on the output replaces the whole calculation, fixed cost
                // included.
                totalCost = (double)completeActivityInput.JobActivityOutput.Cost;
            }
            else
            {
                // Calculate the cost
                long duration = 0;
                // Get time spent
                // Already calculated above
                duration = completeActivityInput.LiveActivitySummary.TimeSpentInSeconds;

                totalCost = completeActivityInput.LiveActivitySummary.FixedCost;
                if (isLoggedOnUser)
                {
                    // Only a logged-on user adds resource cost, taken from the job's resource over
                    // the full duration as a completed activity.
                    totalCost = totalCost + GetCostOfUsableResource(completeActivityInput.Job.ResourceIdentity, true, duration);
                }
            }

            completeActivityInput.LiveActivitySummary.TotalCost = totalCost;
        }
     
        /// <summary>
        /// Update the values of Input Variables to the history in case of duplicate input variables
        /// </summary>
        /// <param name="completeActivityInput">complele activity input</param>
        /// <param name="processActivitySummary">process activity summary object if available</param>
        /// <param name="inputOutputVariables">input output variable</param>
        /// <returns>inputoutput variable with input variables after fetching from the database</returns>
        public InputOutputVariables UpdateDuplicateInputVariables(CompleteActivityInput completeActivityInput, ProcessActivitySummary processActivitySummary, InputOutputVariables inputOutputVariables)
        {
            #region parameter validation
            // Returns the passed variables unchanged unless the activity stores variable history
            // and is not a split. In that case it reads the activity's input variables again for
            // the job, process, case and server, with the resource's runtime groups, and returns
            // those instead.
            ArgumentValidator.ValidateForNotNull("completeActivityInput", completeActivityInput);
            #endregion

            // Check if the variable history is capture on the activity.
            if (processActivitySummary != null && processActivitySummary.StoreVariableHistory 
                && completeActivityInput.LiveActivitySummary.ActivityType != LiveActivityType.ParallelSplit 
                && completeActivityInput.LiveActivitySummary.ActivityType != LiveActivityType.SplitActivity)
            {
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                variableFilter.VariableIdentity.OwnerId = completeActivityInput.Job.JobIdentity.Id;
                variableFilter.ProcessIdentity = new ProcessIdentity();
                variableFilter.ProcessIdentity.Id = completeActivityInput.JobActivityIdentity.ProcessId;
                variableFilter.AssociatedCase = completeActivityInput.Job.AssociatedCaseJob;
                variableFilter.ServerId = GlobalSettings.ServerId;

                ResourceReader resourceReader = new ResourceReader();
                ResourceSummaryCollection associatedGroups = resourceReader.GetRuntimeAssociatedGroups(completeActivityInput.Job.ResourceIdentity);

                JobReader jobReader = new JobReader();
                ProcessIdentity processIdentity = new ProcessIdentity();
                // The reader gets the activity type from the process activity summary, not from
                // the live summary, and the data format from the completion input.
                inputOutputVariables = jobReader.GetInputOutputVariables(variableFilter, completeActivityInput.LiveActivitySummary.EmbeddedProcessCount, completeActivityInput.LiveActivitySummary.NodeId, processActivitySummary.ActivityType, VariableInputOutput.Input, completeActivityInput.DataFormat, completeActivityInput.Job.ResourceIdentity, associatedGroups, ref processIdentity);   
            }

            return inputOutputVariables;
        }
       
        /// <summary>
        /// Update variable history on activity complete
        /// </summary>
        /// <param name="completeActivityInput">complete activity input</param>
        /// <param name="processActivitySummary">processActivitySummary</param>
        public void UpdateVariableHistoryOnActivityComplete(CompleteActivityInput completeActivityInput, ProcessActivitySummary processActivitySummary)
        {
            #region parameter validation
            // Writes one history row per output variable when the activity stores variable
            // history, with the value after and, when the actual variables hold the same id, the
            // value before.
            ArgumentValidator.ValidateForNotNull("completeActivityInput", completeActivityInput);
            #endregion

            if (processActivitySummary != null && processActivitySummary.StoreVariableHistory)
            {
                JobWriter jobWriter = new JobWriter();

                JobVariableHistoryCollection jobVariableHistoryCollection = new JobVariableHistoryCollection();

                if (completeActivityInput.JobActivityOutput != null)
                {
                    int offSet = 0;
                    foreach (Variable var in completeActivityInput.JobActivityOutput.OutputVariables)
                    {
                        JobVariableHistory jobVariableHistory = new JobVariableHistory();
                        jobVariableHistory.JobIdentity = new JobIdentity();
                        jobVariableHistory.JobIdentity.Id = completeActivityInput.Job.JobIdentity.Id;
                        // FindVariable is called on ActualVariables for every output, so the
                        // actual variables must be non-null here.
                        Variable inputVariable = completeActivityInput.ActualVariables.FindVariable(var.Identity.Id);

                        jobVariableHistory.NodeIdentity = new NodeIdentity();
                        jobVariableHistory.NodeIdentity.Id = completeActivityInput.JobActivityIdentity.NodeId;
                        jobVariableHistory.EmbeddedProcessCount = completeActivityInput.LiveActivitySummary.EmbeddedProcessCount;
                        jobVariableHistory.VariableIdentity = var.Identity;
                        jobVariableHistory.VariableType = (short)var.VariableType;
                        jobVariableHistory.VariableValueAfter = var.Value;

                        // A complex input value is converted to XML before it becomes the value
                        // before, and the conversion is written back onto the input variable
                        // itself.
                        if (var.VariableType == VariableType.Complex && inputVariable != null && inputVariable.Value != null)
                        {
                            ComplexVariable complexVariable = new ComplexVariable();
                            inputVariable.Value = complexVariable.GenerateXMLFromComplexVariableMembers((object)inputVariable.Value);
                        }

                        if (inputVariable != null)
                        {
                            jobVariableHistory.VariableValueBefore = inputVariable.Value;
                        }

                        // Each row's set time is offset by one more millisecond than the last, so
                        // rows from one call get distinct, ordered times; for example three
                        // outputs get now, now plus 1 ms and now plus 2 ms. SetTimeSeconds then
                        // holds the millisecond part, 0 to 999.
                        jobVariableHistory.SetTime = DateTime.Now.AddMilliseconds(offSet++);
                        jobVariableHistory.SetTimeSeconds = (short)jobVariableHistory.SetTime.Millisecond;

                        jobVariableHistoryCollection.Add(jobVariableHistory);
                    }
                }

                // Nothing is written when there was no output or no output variables.
                if (jobVariableHistoryCollection.Count > 0)
                {
                    jobWriter.AddJobVariablesHistory(jobVariableHistoryCollection);
                }
            }
        }

        /// <summary>
        /// Checks if evaluation input is required, and recreates evaluation data input otherwise.
        /// </summary>
        /// <param name="completeActivityInput">complete activity input</param>
        /// <param name="activityEvaluationData">activity evaluation data returned from complete activity step</param>
        /// <returns>JobEvaluationInput object if evaluation required, otherwise null.</returns>
        public JobEvaluationInput CheckAndCreateEvaluationInputIfRequired(CompleteActivityInput completeActivityInput, ActivityEvaluationData activityEvaluationData)
        {
            #region Parameter Validation
            // Returns null when evaluation was not requested; otherwise the skin and previous job
            // status are copied onto the evaluation data before the status check, even if no input
            // is built.
            ArgumentValidator.ValidateForNotNull("completeActivityInput", completeActivityInput);
            ArgumentValidator.ValidateForNotNull("activityEvaluationData", activityEvaluationData);
            #endregion

            JobEvaluationInput jobEvaluationInput = null;
            if (completeActivityInput.Evaluate)
            {
                activityEvaluationData.SkinId = completeActivityInput.SkinId;
                activityEvaluationData.JobPreviousStatus = completeActivityInput.PreviousJobStatus;

                // An evaluation input is built only when evaluation is requested, the job reached
                // ReadyForEvaluation in this call, and the activity is not a split. Otherwise null
                // is returned and no evaluation runs.
                if (completeActivityInput.Job.Status == JobStatus.ReadyForEvaluation && completeActivityInput.LiveActivitySummary.ActivityType != LiveActivityType.ParallelSplit
                    && completeActivityInput.LiveActivitySummary.ActivityType != LiveActivityType.SplitActivity)
                {
                    // The activity identity takes the live status, and a missing node name is
                    // filled from the summary's trimmed name; both changes stay on the passed
                    // input.
                    completeActivityInput.JobActivityIdentity.ActivityStatus = completeActivityInput.LiveActivitySummary.ActivityStatus;
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = completeActivityInput.JobActivityIdentity.ProcessId;
                    processIdentity.Version = completeActivityInput.JobActivityIdentity.ProcessVersion;
                    processIdentity.Name = completeActivityInput.JobActivityIdentity.ProcessName;

                    //lets end the activity
                    if (string.IsNullOrEmpty(completeActivityInput.JobActivityIdentity.NodeName))
                    {
                        completeActivityInput.JobActivityIdentity.NodeName = completeActivityInput.LiveActivitySummary.NodeName.Trim();
                    }

                    // The input is built with the job's creator, both boolean flags false, the
                    // advanced rules value, the evaluation data and syncNode set to true.
                    jobEvaluationInput = new JobEvaluationInput(completeActivityInput.Job, processIdentity, completeActivityInput.JobActivityIdentity, completeActivityInput.Job.Creator, false, false, completeActivityInput.LiveActivitySummary.UseAdvancedWorkflowRules, activityEvaluationData, syncNode: true);
                }
            }

            return jobEvaluationInput;
        }

        
        /// <summary>
        /// Evaluates the job when an activity completes.
        /// </summary>
        /// <param name="completeActivityInput">CompleteActivityInput object</param>
        /// <param name="activityEvaluationData">ActivityEvaluationData object used to evaluate the job</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed")]
        public void EvaluateJobOnActivityComplete(CompleteActivityInput completeActivityInput, ActivityEvaluationData activityEvaluationData)
        {
            // Sends the evaluation input, when one is needed, to the job service; the nested map
            // count is reset to zero just before the call.
            JobEvaluationInput jobEvaluationInput = CheckAndCreateEvaluationInputIfRequired(completeActivityInput, activityEvaluationData);

            if (jobEvaluationInput != null)
            {
                try
                {
                    // The channel factory is disposed by the using block even when the service
                    // call throws.
                    using (CoreServiceChannelFactory<IJobService> serviceReference = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        JobEvaluationSettings.NestedMapCount = 0;
                        serviceReference.CreateChannel().EvaluateAndProcessJob(GlobalSettings.SystemSessionId, jobEvaluationInput);
                    }
                }
                catch (System.Exception e)
                {
                    // On failure RetryCount is 0 while ProcessEvaluationException handles the
                    // exception and 1 afterwards; the exception is not rethrown here.
                    jobEvaluationInput.RetryCount = 0;
                    JobEvaluator.ProcessEvaluationException(e, jobEvaluationInput, false);
                    jobEvaluationInput.RetryCount = 1;
                }
            }
        }
      
        /// <summary>
        /// Gets The Cost Of The Assigned Users
        /// </summary>
        /// <param name="resource">Resource Identity</param>
        /// <param name="activityCompleted">true if activity completed otherwise false if view all</param>
        /// <param name="duration">duration in Seconds</param>
        /// <returns>cost value</returns>
        public double GetCostOfUsableResource(ResourceIdentity resource, bool activityCompleted, long duration)
        {
            // For a completed activity the cost over the duration comes from GetCost; otherwise
            // only the variable cost over the duration is read.
            ResourceReader resourceReader = new ResourceReader();

            double totalCost = 0;
            if (activityCompleted)
            {
                totalCost = resourceReader.GetCost(resource, duration, activityCompleted);
            }
            else
            {
                totalCost = resourceReader.GetVariableCost(resource, duration);
            }
            return totalCost;
        }
       
        /// <summary>
        /// Gets the Cost of the Assigned Required Users
        /// </summary>
        /// <param name="resourceCollection">resource collection</param>
        /// <param name="activityCompleted">true if activity completed otherwise false if view all</param>
        /// <param name="duration">duration in Seconds</param>
        /// <returns>cost value</returns>
        public double GetCostOfRequiredResources(ResourceIdentityCollection resourceCollection, bool activityCompleted, long duration)
        {
            // Sums the cost of each resource with the same completed or variable cost choice; a
            // null collection gives 0, and a resource listed twice is counted twice.
            ResourceReader resourceReader = new ResourceReader();

            double resourceCost = 0;
            double totalCost = 0;

            if (resourceCollection != null)
            {
                foreach (ResourceIdentity resource in resourceCollection)
                {
                    if (activityCompleted)
                    {
                        resourceCost = resourceReader.GetCost(resource, duration, activityCompleted);
                    }
                    else
                    {
                        resourceCost = resourceReader.GetVariableCost(resource, duration);
                    }
                    totalCost = totalCost + resourceCost;
                }
            }

            return totalCost;
        }
  
        /// <summary>
        /// Add Sync embedded process to the collection to avoid a message queue entry
        /// </summary>
        /// <param name="job">job in consideration</param>
        /// <param name="nodeId">node Id of the embedded process anchoring the sync calls </param>
        /// <param name="parentJobId">Parent job Id</param>
        /// <param name="processIdentity">Process Id and Process version</param>
        /// <param name="initData">sunchronous init data object</param>
        public void AddSyncEmbeddedProcess(Job job, short nodeId, string parentJobId, ProcessIdentity processIdentity, SynchronousJobInitData initData)
        {
            #region Parameter Validation

            // Adds an embedded process entry for a synchronous call to the init data's collection,
            // plus a sub job mapping when the job is not its own parent; all three arguments
            // checked here must be non-null.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("initData", initData);
            #endregion

            //Cache the parent embeddedProcessCount before its incrmented in the constructor call
            short parentEmbProcessCount = initData.ParentEmbeddedProcessCount;

            //New sync embedded processentry
            EmbeddedProcess embProcess = new EmbeddedProcess(job.EmbeddedProcessCount, nodeId, processIdentity.Version, processIdentity.Id, processIdentity.Name, job.SkinId, EmbeddedProcessStatus.EmbeddedProcessActive, JobVariableChangeControl.Enable, job.SubJobId, job.Creator.Id, true);
            SubJobMapping subJobMapping = new SubJobMapping();

            //Populate the jobId if its not equal
            if (initData.RootJobId != parentJobId)
            {
                embProcess.JobId = parentJobId;
            }

            //If its not a root or immediate parent i.e the main parents immediate sync child has a sub job, populate subJobMapping object
            if (job.Id != parentJobId)
            {
                subJobMapping.SubJobId = parentJobId;
                subJobMapping.StartedSubJobId = job.Id;
                initData.SubJobMappings.Add(subJobMapping);
            }

            //Sub job id is the parents originalsubid
            embProcess.SubJobId = job.Id; 

            //Populate the item appr at its parent index in the embedded process collection
            if (parentEmbProcessCount != 0)
            {
                // With a nonzero parent embedded count the entry is passed to AddItem with that
                // count; with zero it is appended at the end.
                initData.EmbeddedProcessCollection.AddItem(embProcess, parentEmbProcessCount);
            }
            else
            {
                //Add to tthe collection
                initData.EmbeddedProcessCollection.Add(embProcess);
            }        
           
        }
       
        /// <summary>
        /// Completes an activity with retries based upon the CompleteActivityInput input object
        /// </summary>
        /// <param name="input">The complete activity input arguments</param>
        /// <param name="resource">The resource completing the activity.</param>
        /// <returns>the evaluation data</returns>
        public ActivityEvaluationData CompleteActivityWithRetries(CompleteActivityInput input, ResourceIdentity resource)
        {
            #region Method Body
            // Completes the activity, retrying database errors through RetryHandler and retrying
            // the whole completion on the resource-stalled error up to MaxActivityRetryCount
            // times, pausing between tries. Any other user error is rethrown.
            ActivityEvaluationData evaluationData = null;
            CompleteActivityInput completeActivInput = null;

            // With a retry count of 3 and every attempt stalled, three attempts run, the third
            // hands the failure to ProcessCompleteActivityFailure and the loop ends with
            // evaluationData still null. A count of 0 or less runs no attempt and returns null.
            long postingCount = ApplicationSettings.MaxActivityRetryCount;
            bool isResourceStalled = true;

            while (postingCount > 0 && isResourceStalled)
            {
                try
                {
                    RetryHandler.ExecuteAction(
                      () =>
                      {
                          //Using deep copy to solve shallow copy issue.
                          JobActivityOutput clonedJobActivityOutput = null;
                          if (input.JobActivityOutput != null)
                          {
                              // The output is deep-cloned for each attempt so that changes a
                              // failed attempt made to it do not carry into the next; job,
                              // identity, summary and actual variables are passed as they are.
                              clonedJobActivityOutput = (JobActivityOutput)CustomSerializer.CloneObject(input.JobActivityOutput);
                          }

                          ActivityWriter activityWriter = new ActivityWriter();
                          completeActivInput = new CompleteActivityInput(
                                                    input.Job,
                                                    input.JobActivityIdentity,
                                                    input.LiveActivitySummary,
                                                    clonedJobActivityOutput,
                                                    input.ActualVariables,
                                                    input.DataFormat);
                          // The live summary's sub node id is copied onto the identity, and the
                          // previous status, skin, evaluate flag and rule logging data are set
                          // separately from the constructor arguments.
                          completeActivInput.JobActivityIdentity.SubNodeId = input.LiveActivitySummary.SubNodeId;
                          completeActivInput.PreviousJobStatus = input.PreviousJobStatus;
                          completeActivInput.SkinId = input.SkinId;
                          completeActivInput.Evaluate = input.Evaluate;
                          completeActivInput.BusinessRuleLoggingData = input.BusinessRuleLoggingData;
                          evaluationData = activityWriter.CompleteActivity(completeActivInput);
                      }, RetryType.SqlErrorsWithAdditionalSpecialErrors, ApplicationSettings.DatabaseRetryCount);

                    isResourceStalled = false;

                    if (input.JobActivityOutput != null && input.JobActivityOutput.OutputVariables != null &&
                        completeActivInput.JobActivityOutput != null && completeActivInput.JobActivityOutput.OutputVariables != null)
                    {
                        // After success the caller's output variables are replaced with the
                        // clone's, so changes made during completion reach the caller.
                        input.JobActivityOutput.OutputVariables = completeActivInput.JobActivityOutput.OutputVariables;
                    }
                }
                catch (UserException userEx)
                {
                    if (userEx.ErrorCode == ErrorCode.ResourceStalled)
                    {
                        isResourceStalled = true;
                        // The pause is the configured retry interval cast to int milliseconds.
                        DalsaTix.Common.Threading.Thread.Sleep((int)ApplicationSettings.MaxActivityRetryIntervalInMilliseconds);
                        postingCount--;

                        //If we cannot post the activity then standard stalled processing
                        if (postingCount == 0)
                        {
                            JobEvaluator.ProcessCompleteActivityFailure(input.JobActivityIdentity, resource, userEx); 
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            #endregion Method Body
            return evaluationData;
        }
               
        /// <summary>
        /// Updates the Job Status for Activity Complete
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="cost">Total cost.</param>
        /// <param name="activityType">The activity type.</param>
        /// <param name="jobStatus">jobStatus</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Required for recurssive calls")]
        public void UpdateJobStatusForActivityComplete(JobIdentity jobIdentity, double cost, LiveActivityType activityType, ref JobStatus jobStatus)
        {
            // Returns the resulting status through jobStatus: the split path leaves the caller's
            // value as it is, and every other path overwrites it with ReadyForEvaluation or the
            // status read back.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            JobWriter jobWriter = new JobWriter();

            // Split activities always suspend the job without checking the row count. Every other
            // activity type tries to mark the job ready for evaluation (from Active or
            // PendingCompletion; the evaluation's commit moves it on from there).
            if (activityType == LiveActivityType.SplitActivity || activityType == LiveActivityType.ParallelSplit)
            {
                jobWriter.UpdateJobStatus(jobIdentity, JobStatus.Suspended, cost);
            }
            else
            {
                // A positive row count means this call moved the job to ReadyForEvaluation. Zero
                // means another writer had already changed the status, so the current status is
                // read back to decide what to do.
                if (jobWriter.UpdateJobStatus(jobIdentity, JobStatus.ReadyForEvaluation, cost) > 0)
                {
                    jobStatus = JobStatus.ReadyForEvaluation;
                }
                else
                {
                    JobReader jobReader = new JobReader();
                    JobSummary jobsummary = jobReader.GetJobInformation(jobIdentity.Id);
                    // A paused or cancelling job is suspended with the cost; an escalated job and
                    // any unlisted status throw distinct user errors.
                    jobStatus = jobsummary.JobStatus;
                    if (jobStatus == JobStatus.Paused || jobStatus == JobStatus.Cancelling)
                    {
                        jobWriter.UpdateJobStatus(jobIdentity, JobStatus.Suspended, cost);
                    }
                    else if (jobStatus == JobStatus.ReadyForEvaluation)
                    {
                        // The spend is still recorded before throwing, so the cost of this
                        // activity is kept even though another completion already awaits the
                        // job's evaluation. The thrown code is the one the retry loop in
                        // CompleteActivityWithRetries waits on.
                        jobWriter.UpdateSpend(jobIdentity, cost);
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceStalled);
                    }
                    else if (jobStatus == JobStatus.Escalated)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.JobEscalatedAbnormally);
                    }
                    else if (jobStatus == JobStatus.Active)
                    {
                        // When the read shows Active again, the whole update is attempted once
                        // more by recursion, and it recurses as long as each update changes no row
                        // and each read returns Active.
                        UpdateJobStatusForActivityComplete(jobIdentity, cost, activityType, ref jobStatus);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceInconsistentState);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the pending users using advanced workflow rules
        /// </summary>
        /// <param name="liveActivity">Live Activity</param>
        /// <returns>A valid resource list</returns>
        public ResourceIdentityCollection GetActivityRuntimeUsers(LiveActivity liveActivity)
        {
            #region Parameter Validation
            // Expands the excluded resources first, then the activity's resources minus those
            // users; for example a group of users A, B and C with B excluded yields A and C.
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);
            #endregion

            ResourceIdentityCollection usableUsers = new ResourceIdentityCollection();
            ResourceIdentityCollection excludedUsers = new ResourceIdentityCollection();
            if (liveActivity.ExcludedResources != null && liveActivity.ExcludedResources.Count > 0)
            {
                excludedUsers = ExpandActivityResources(liveActivity.ExcludedResources, null);
            }
            if (liveActivity.ActivityResources != null && liveActivity.ActivityResources.Count > 0)
            {
                // When the activity has resources, the fixed resource id is added after them with
                // Add rather than AddUnique; with no resources an empty collection is returned.
                usableUsers = ExpandActivityResources(liveActivity.ActivityResources, excludedUsers);

                // Add supervisor
                usableUsers.Add(new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" });
            }

            return usableUsers;
        }

        /// <summary>
        /// To Expand the activity resources to find the users
        /// </summary>
        /// <param name="activityResources">List of Activity resources</param>
        /// <param name="excludedUsers">The excluded users.</param>
        /// <returns>The unique required resources</returns>
        public ResourceIdentityCollection ExpandActivityResources(ActivityResourceCollection activityResources, ResourceIdentityCollection excludedUsers)
        {
            #region Parameter Validation
            // Users are added directly and any other resource type is expanded to its runtime
            // members; AddUnique keeps each user once even when reached through several groups,
            // excluded users are skipped, and a null exclusion list excludes nobody.
            ArgumentValidator.ValidateForNotNull("activityResources", activityResources);
            #endregion

            ResourceIdentityCollection usableUsers = new ResourceIdentityCollection();
            foreach (ActivityResource activeResource in activityResources)
            {
                ResourceIdentity resource = new ResourceIdentity { Id = activeResource.StaticResource.Id };
                if (activeResource.StaticResource.ResourceType == ResourceType.User)
                {
                    if (!FilterExcludedUser(resource, excludedUsers))
                    {
                        usableUsers.AddUnique(resource);
                    }
                }
                else
                {
                    ResourceReader resourceReader = new ResourceReader();
                    foreach (ResourceIdentity runtimeUser in resourceReader.GetRuntimeMembers(resource))
                    {
                        if (!FilterExcludedUser(runtimeUser, excludedUsers))
                        {
                            usableUsers.AddUnique(runtimeUser);
                        }
                    }
                }
            }
            return usableUsers;
        }

        /// <summary>
        /// Validate User Resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="throwError">The to throw the error.</param>
        /// <returns>Returns true if resource is valid otherwise returns false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public bool ValidateUsableUserResource(ResourceIdentity resourceIdentity, JobActivityIdentity jobActivityIdentity, bool throwError)
        {
            // With throwError true the first failed check throws its user error; with false the
            // checks return false. A missing user returns at once, while locked and inactive are
            // both checked; exclusion from the activity is checked only when throwError is false
            // and the user passed so far.
            bool validResource = true;
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            UserReader userReader = new UserReader();
            UserSummary userSummary = userReader.GetUserSummaryForResource(resourceIdentity);

            // Check if user exists
            if (userSummary == null)
            {
                if (throwError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserDoesNotExist);
                }
                return false;
            }

            // Check if user is locked
            if (userSummary.IsLockedOut)
            {
                if (throwError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserLocked);
                }
                validResource = false;
            }

            // Check if user is not active
            if (!userSummary.IsActive)
            {
                if (throwError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserIsNotActive);
                }
                validResource = false;
            }

            // Check if user is denied for an activity
            if (!throwError && validResource)
            {
                ActivityReader activityReader = new ActivityReader();
                // The resource id is formatted by GlobalSettings.FormatGuid before the exclusion
                // lookup for the activity.
                validResource = !activityReader.IsExcludedFromActivity(GlobalSettings.FormatGuid(resourceIdentity.Id),
                                                                                  jobActivityIdentity);
            }

            return validResource;
        }

        /// <summary>
        /// Adds the process activity worker task.
        /// </summary>
        /// <param name="creator">Creator Information</param>
        /// <param name="liveActivity">Live Activity Summary (using live activity instead of since we dont want to destabilize right before release</param>
        /// <param name="digitalAssistantRuleData">The digital assistant rule data</param>
        public void AddProcessActivityWorkerTask(ResourceIdentity creator, LiveActivity liveActivity, DigitalAssistantRuleData digitalAssistantRuleData)
        {
            #region parameter validation
            // Queues a web processing worker task for the activity when one is needed, carrying
            // the activity, the creator and the digital assistant rule data.
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);
            #endregion

            // A task is needed by default for an accepted-not-taken, non-action, non-automatic
            // activity; in test mode only for an accepted-not-taken manual one; and a delayed
            // PendingPending activity outside test and debug always needs one, overriding both.
            bool addWorkerTask = liveActivity.ActivityStatus == LiveActivityStatus.AcceptedNotTaken
                    && liveActivity.ActivityType != LiveActivityType.ActionActivity
                    && !liveActivity.Automatic;

            if (liveActivity.TestDebugMode.IsTestMode())
            {
                addWorkerTask = liveActivity.ActivityStatus == LiveActivityStatus.AcceptedNotTaken && liveActivity.ActivityType == LiveActivityType.Manual;
            }

            if (!liveActivity.TestDebugMode.IsTestDebugJob() && liveActivity.PendingDelayDurationInSeconds > 0 && liveActivity.ActivityStatus == LiveActivityStatus.PendingPending)
            {
                addWorkerTask = true;
            }

            if (addWorkerTask)
            {
                ProcessActivityTaskData processActivityData = new ProcessActivityTaskData();
                processActivityData.LiveActivity = liveActivity;
                processActivityData.Creator = creator;
                processActivityData.DigitalAssistantRuleData = digitalAssistantRuleData;

                ServerWriter serverWriter = new ServerWriter();
                WorkerTask workerTask = new WorkerTask(WorkerTaskType.WebProcessing, processActivityData);

                if (!liveActivity.TestDebugMode.IsTestDebugJob() && liveActivity.PendingDelayDurationInSeconds > 0 && liveActivity.ActivityStatus == LiveActivityStatus.PendingPending)
                {
                    // A delayed task is due after the delay; for example a delay of 300 seconds
                    // makes it due five minutes from now. Other tasks keep the worker task's own
                    // due time.
                    workerTask.DueDateTime = DateTime.Now.AddSeconds(liveActivity.PendingDelayDurationInSeconds);
                }

                // This should be sufficient to protect real time processing
                serverWriter.AddWorkerTask(workerTask, false, false);
            }
        }
     
        /// <summary>
        /// Record the tenant activity history
        /// </summary>
        /// <param name="results">Job evaluation results</param>
        /// <param name="liveActivities">Live Activities</param>
        /// <param name="activityStatus">status of the activity</param>
        public void RecordTenantActivityHistory(JobEvaluationResults results, LiveActivityCollection liveActivities, LiveActivityStatus activityStatus)
        {
            #region Parameter Validation
            // Collects the activities with the given status whose node and embedded count are
            // among the evaluation's next nodes, and records tenant activity history for them with
            // the tenant, machine, deployment and environment names.
            ArgumentValidator.ValidateForNotNull("LiveActivityCollection", liveActivities);
            ArgumentValidator.ValidateForNotNull("JobEvaluationResults", results);
            #endregion

            //Find the the live activities which are to pending. (activities which is being added as new pending activities.)
            LiveActivityCollection addedLiveActivities = new LiveActivityCollection();
            foreach (LiveActivity activity in liveActivities)
            {
                // A next node matches on both node id and embedded count, so the same node at
                // another embedded process level does not match.
                if (activity.ActivityStatus == activityStatus && 
                    results.EvaluationData.NextNodes.Find(x => x.Identity.Id == activity.Identity.NodeId 
                    && x.EmbeddedProcessCount == activity.Identity.EmbeddedProcessCount) != null)
                {
                    //Update with type of node. as it may be not synced for this node as it is a new pending activity.
                    activity.Identity.NodeName = activity.NodeName;
                    // The design-time type is cast to NodeType for the identity; these changes and
                    // the pending flag stay on the passed activities.
                    activity.Identity.NodeType = (NodeType)activity.DesignTimeType;

                    //pending time will be null when a new activity is added. so need to flag as it is being fetched as null in core.
                    activity.IsPendingDateTimeNull = true; 
                    addedLiveActivities.Add(activity);
                }
            }

            // The history processor is called only when at least one activity matched.
            if (addedLiveActivities.Count > 0)
            {
                TenantActivityHistoryProcessor tenantActivityHistoryProcessor = new TenantActivityHistoryProcessor();
                tenantActivityHistoryProcessor.AddTenantActHistoryForActivities(addedLiveActivities, ApplicationSettings.TenantCode, GlobalSettings.MachineName, ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
            }

        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Filters the excluded user
        /// </summary>
        /// <param name="runtimeUser">The runtime user.</param>
        /// <param name="excludedUsers">users who didnt meet the commotions and listed in excluded users</param>
        /// <returns>true if excluded exists for a user otherwise false</returns>
        private bool FilterExcludedUser(ResourceIdentity runtimeUser, ResourceIdentityCollection excludedUsers)
        {
            // Returns true when the exclusion list holds a resource with the same id, compared by
            // exact, case-sensitive string equality; a null list excludes nobody.
            bool excludedUser = false;
            if (excludedUsers != null && excludedUsers.Exists(x => x.Id == runtimeUser.Id))
            {
                excludedUser = true;
            }
            return excludedUser;
        }

        /// <summary>
        /// Handles the advanced activity complete processing.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="advancedWorkFlowRules">The advanced work flow rules.</param>
        private void HandleAdvancedActivityComplete(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity, AdvancedWorkflowRules advancedWorkFlowRules)
        {
            // Applies the resource settings when an advanced activity completes: the completing
            // row is reset or removed, the sequential group is cleared, and the resource's own
            // entry is removed for simple activities.
            ActivityWriter activityWriter = new ActivityWriter();

            // Update Activities For Which This User Was Active 
            if (!advancedWorkFlowRules.UseResourceSettings || !advancedWorkFlowRules.ConcurrentActivityAccess)
            {
                // Without concurrent access the row returns to AcceptedNotTaken; with resource
                // settings and concurrent access the completing sub node row is deleted instead.
                activityWriter.UpdateLiveActivityStatus(jobActivityIdentity, LiveActivityStatus.AcceptedNotTaken);
            }
            else
            {
                activityWriter.DeleteActivityUsingSubNodeId(jobActivityIdentity);
            }

            // Delete any other Live Activities For The Same Sequential Group
            if (advancedWorkFlowRules.UseResourceSettings && advancedWorkFlowRules.SequentialActivityAssignment)
            {
                // Under sequential assignment the resource rows still AcceptedNotTaken are
                // removed, and older sequence rows are deleted using the node's latest sequence
                // order, cast to short.
                activityWriter.DeleteLiveActivityResourcesUsingStatus(jobActivityIdentity, LiveActivityStatus.AcceptedNotTaken);
                ActivityReader activityReader = new ActivityReader();
                JobNodeIdentity nodeIdentity = new JobNodeIdentity(jobActivityIdentity.JobId, jobActivityIdentity.EmbeddedProcessCount, jobActivityIdentity.NodeId, jobActivityIdentity.NodeName);
                int latestJASequenceOrder = activityReader.GetLatestLiveNodeSequenceOrder(nodeIdentity);
                activityWriter.DeleteOldLASequenceUsingOrderNo(jobActivityIdentity, (short)latestJASequenceOrder);
            }

            // Delete Any Live Activity Resource Entries For This Resource If Simple Activity
            if (!advancedWorkFlowRules.UseResourceSettings ||
                (!advancedWorkFlowRules.SequentialActivityAssignment && !advancedWorkFlowRules.ConcurrentActivityAccess))
            {
                // The resource's own entry is removed when resource settings are off, or when
                // neither sequential nor concurrent access applies.
                activityWriter.DeleteLiveActivityResourceUsingResourceId(jobActivityIdentity, resourceIdentity);
            }
        }

        /// <summary>
        /// Process business event on activity complete processing.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="associatedJob">The associated case.</param>
        /// <param name="variables">The output variable.</param>
        private void ProcessBusinessEvents(JobActivityIdentity jobActivityIdentity, CaseIdentity associatedJob, VariableCollection variables)
        {
            // Processes the business events for the activity with its outputs, then each alert
            // definition returned; a null or empty result processes no alerts.
            BusinessEventReader eventReader = new BusinessEventReader();

            AlertDefinitionIdentityCollection alerts = eventReader.ProcessBusinessEvent(jobActivityIdentity, associatedJob, variables);

            if (alerts != null && alerts.Count > 0)
            {
                foreach (AlertDefinitionIdentity alert in alerts)
                {
                    eventReader.ProcessAlerts(alert);
                }
            }
        }

        /// <summary>
        /// Add the job history information for the given live activity at time of completion.
        /// </summary>
        /// <param name="job">job object</param>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="liveActivitySummary">Live activity summary</param>
        /// <param name="syncType">synchronous type</param>
        /// <param name="jobActivityOutput">Job activity output</param>
        /// <param name="businessRuleLoggingData">logging data corresponding to the business rule node</param>
        private void InternalAddHistoryForActivityComplete(Job job, JobActivityIdentity jobActivityIdentity, LiveActivitySummary liveActivitySummary, SyncType syncType, JobActivityOutput jobActivityOutput, BusinessRuleLoggingData businessRuleLoggingData)
        {
            //Default
            JobHistoryStatus jobHistoryStatus = JobHistoryStatus.ActivityNormalCompletion;

            // The status is ActivityNormalCompletion unless the sync type is SynchronousProcess,
            // which gives SynchEmbedProcExecFinish; split activities are set back to
            // ActivityNormalCompletion even then, and a retasked activity keeps
            // ActivityNormalCompletion.
            if (liveActivitySummary.ActivityStatus == LiveActivityStatus.Retasked)
            {
                jobHistoryStatus = JobHistoryStatus.ActivityNormalCompletion;
            }

            if (syncType == SyncType.SynchronousProcess)
            {
                jobHistoryStatus = JobHistoryStatus.SynchEmbedProcExecFinish;
            }

            string startedSubJobId = string.Empty;
            double retrievedAccumateCost = 0;
            long totalWorkingTimeSpent = 0;
            bool syncNodeHistory = false;

            if (liveActivitySummary.ActivityType == LiveActivityType.SplitActivity
                || liveActivitySummary.ActivityType == LiveActivityType.ParallelSplit)
            {
                jobHistoryStatus = JobHistoryStatus.ActivityNormalCompletion;
            }

            // History is added with no started sub job, zero accumulated cost and working time,
            // and not as a sync node, so the completion time is set on the identity.
            this.AddHistoryForActivityComplete(job, retrievedAccumateCost, totalWorkingTimeSpent, startedSubJobId, syncNodeHistory, jobActivityIdentity, liveActivitySummary, jobActivityOutput, jobHistoryStatus, businessRuleLoggingData);
        }

        /// <summary>
        /// Method to set up the endnode details of a job sub job which is to be associated in the job history
        /// </summary>
        /// <param name="lastExecutedItemHistory">The last executed item history</param>
        /// <param name="embeddedProcess">The EmbeddedProcess object fetched from the collection</param>
        /// <param name="startedSubJobId">Indicates the subno which was started as part of this activity, ex :- Start Sync Projects node</param>
        /// <param name="subJobId">The new no for the started embedded process</param>
        private void SetEndNodeDetailsForSubjob(JobActivityHistory lastExecutedItemHistory, EmbeddedProcess embeddedProcess, ref string startedSubJobId, ref string subJobId)
        {
            // Takes the started sub job and sub job ids from the embedded process and rewrites the
            // history's embedded count and node id to that process's values; all four changes are
            // visible to the caller.
            startedSubJobId = embeddedProcess.SubJobId;
            subJobId = embeddedProcess.JobId;
            lastExecutedItemHistory.EmbeddedProcessCount = embeddedProcess.EmbeddedProcessCount;
            lastExecutedItemHistory.NodeIdentity.Id = embeddedProcess.NodeId;
        }

        /// <summary>
        /// Updates the last executed item information in the job history with respect to embedded jobs in the CompleteActivityInput collection.
        /// </summary>
        /// <param name="lastExecutedItemHistory">The last executed item history.</param>
        /// <param name="historyCollection">The history collection.</param>
        /// <param name="startedSubJobId">Indicates the subno which was started as part of this activity, ex :- Start Sync Projects node.</param>
        /// <param name="subJobId">The new no for the started embedded process.</param>
        /// <param name="targetProcessId">The target process id of the job.</param>
        private void UpdateLastExecutedItem(JobActivityHistory lastExecutedItemHistory, JobHistoryCollection historyCollection, ref string startedSubJobId, ref string subJobId, ref string targetProcessId)
        {
            // For a history inside an embedded process with a non-empty collection, a sync
            // activity node is remapped to its main parent's entry and the target process id
            // becomes the history's process id. A sync activity node outside any embedded process
            // gets count 0 and node id -1, and the collection updates its parent process details
            // from it.
            if (lastExecutedItemHistory.EmbeddedProcessCount > 0)
            {
                //From the last history entry, we need to fetch out the main parent and update this history row with that values
                if (lastExecutedItemHistory.EmbeddedProcessCollection != null && lastExecutedItemHistory.EmbeddedProcessCollection.Count > 0)
                {
                    if (lastExecutedItemHistory.NodeIdentity.NodeType == NodeType.SyncActivity)
                    {
                        EmbeddedProcess embeddedProcess = lastExecutedItemHistory.EmbeddedProcessCollection.FindSyncParentEmbeddedProcess(lastExecutedItemHistory.EmbeddedProcessCount, EmbeddedProcessSearchOption.MainParent);
                        
                        SetEndNodeDetailsForSubjob(lastExecutedItemHistory, embeddedProcess, ref startedSubJobId, ref subJobId);
                        
                    }

                    //Fill up the ProcessId for the Last Executed Item in the parent Process
                    //If During Deployment the LastExecutedInfo was empty then this will be set
                    targetProcessId = lastExecutedItemHistory.ProcessIdentity.Id;
                }
            }
            else if (lastExecutedItemHistory.NodeIdentity.NodeType == NodeType.SyncActivity)
            {
                //Tread this as an undefined job call and update the history entry aprropriately
                lastExecutedItemHistory.EmbeddedProcessCount = 0;
                lastExecutedItemHistory.NodeIdentity.Id = -1;
                historyCollection.UpdateParentProcessDetails(lastExecutedItemHistory);
            }
        }

        /// <summary>
        /// Processes the activity history
        /// </summary>
        /// <param name="businessRuleLoggingData">logging data corresponding to the business rule node</param>
        /// <param name="jobHistory">The job history object</param>
        private void ProcessActivityHistory(BusinessRuleLoggingData businessRuleLoggingData, JobHistory jobHistory)
        {
            // For a business rule node with logging on, the rule job id becomes the started sub
            // job id; the entry is then updated with the BusinessRuleFailedLogging status when
            // logging failed, and added as new otherwise, including when no logging data is
            // passed.
            JobWriter jobWriter = new JobWriter();
            if (jobHistory.NodeType == (short)NodeType.BusinessRule && businessRuleLoggingData != null && businessRuleLoggingData.LoggingStatus != RuleLoggingStatus.None)
            {
                jobHistory.StartedSubJobId = businessRuleLoggingData.BusinessRuleJobId;
            }

            if (businessRuleLoggingData != null && businessRuleLoggingData.LoggingStatus == RuleLoggingStatus.FailedLogging)
            {
                jobWriter.UpdateJobHistory(jobHistory, true, JobHistoryStatus.BusinessRuleFailedLogging);
            }
            else
            {
                jobWriter.AddJobHistory(jobHistory);
            }
        }

        /// <summary>
        /// Determines if the overrun exception flag should be set.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="overrun">Indicates if there was an overrun in the activity.</param>
        /// <returns>Returns the OverrunException Flag indicating if it should be set or not.</returns>
        private OverrunExceptionIndicator SetOverrunExceptionFlag(ProcessIdentity processIdentity, bool overrun)
        {
            // Returns NoExceptionDefinedForOverrun only for an overrun whose process has no
            // exception map for the fixed exception code, or one with an empty or whitespace map
            // id; every other case, including no overrun, returns Normal.
            if (overrun)
            {
                ProcessReader processReader = new ProcessReader();
                CustomExceptionSummary customException = processReader.GetExceptionMapInfo(processIdentity, "EXP0006");

                if (customException == null || string.IsNullOrWhiteSpace(customException.MapId))
                {
                    return OverrunExceptionIndicator.NoExceptionDefinedForOverrun;
                }
            }
            return OverrunExceptionIndicator.Normal;
        }

        /// <summary>
        /// Apply test activity configuration
        /// </summary>
        /// <param name="job">job Instance</param>
        /// <param name="jobTestDebugInput">Test Configuration</param>
        /// <param name="liveActivity">Live Activity Object</param>
        /// <returns>Test activity settings</returns>
        private TestActivitySettings ApplyTestActivityConfuguration(Job job, JobTestDebugInput jobTestDebugInput, ref LiveActivity liveActivity)
        {
            // Reads the test configuration for the root job and node, returns its settings or
            // null, and sets the performing resource on the activity passed by ref.
            TestActivitySettings testActivitySettings = null;
            TestActivityConfiguration testActivityConfiguration = TestDebugUtility.GetActivityConfiguration(job.RootJobId, jobTestDebugInput, new ProcessNodeIdentity() { NodeId = liveActivity.Identity.NodeId, ProcessId = liveActivity.ProcessId });

            if (testActivityConfiguration != null)
            {
                testActivitySettings = testActivityConfiguration.TestActivitySettings;
            }

            // Complete, resume, suspend and cancel activity nodes, or settings asking to complete
            // as system, are performed by the fixed resource id, as are all automatic activities.
            bool completeSystemResource = liveActivity.DesignTimeType == (short)NodeType.CompleteActivity
                                            || liveActivity.DesignTimeType == (short)NodeType.ResumeOtherActivity
                                            || liveActivity.DesignTimeType == (short)NodeType.SuspendActivity
                                            || liveActivity.DesignTimeType == (short)NodeType.CancelActivity
                                            || (testActivityConfiguration != null && testActivityConfiguration.TestActivitySettings.CompleteAsSystemIfNeeded);

            if (!liveActivity.Automatic && !completeSystemResource)
            {
                //Determine Assigned Resource
                if (testActivityConfiguration != null && testActivityConfiguration.TestActivitySettings.AssignedResources.Count > 0)
                {
                    // Assigned resources in the test settings take precedence; otherwise the first
                    // usable worker resource found for the job is used.
                    liveActivity.PerformingResource = testActivityConfiguration.TestActivitySettings.GetNextPerformingResource(liveActivity.UseAdvancedWorkflowRules != 0);
                }
                else
                {
                    ResourceIdentityCollection matchedUsers = this.GetUsableResourcesForActivity(job.Id, liveActivity);
                    if (matchedUsers.Count > 0)
                    {
                        liveActivity.PerformingResource = matchedUsers[0];
                    }
                }

                // A non-automatic activity left with no performing resource, or one with an empty
                // id, throws NominatedUserNotFoundInTheProcess.
                if (liveActivity.PerformingResource == null || string.IsNullOrEmpty(liveActivity.PerformingResource.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NominatedUserNotFoundInTheProcess);
                }
            }
            else
            {
                liveActivity.PerformingResource = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" };
            }

            return testActivitySettings;
        }

        /// <summary>
        /// Get Usable Resources For Activity
        /// </summary>
        /// <param name="jobId">job identifier</param>
        /// <param name="liveActivity">Live Activity</param>
        /// <returns>Usable resources list</returns>
        private ResourceIdentityCollection GetUsableResourcesForActivity(string jobId, LiveActivity liveActivity)
        {
            // Reads usable resources by advanced workflow rules, sets the resource type on each
            // one that is found, and passes the collection to
            // TestDebugUtility.GetUsableWorkerResources.
            ActivityReader activityReader = new ActivityReader();

            ResourceIdentityCollection usableResources = activityReader.GetLiveUsableResourcesUsingAdvanceWorkflowRules(jobId, liveActivity, true);
            ResourceReader resourceReader = new ResourceReader();

            foreach (ResourceIdentity resourceId in usableResources)
            {
                ResourceTypeSearch resourceTypeInfo = resourceReader.GetResourceType(resourceId);
                if (resourceTypeInfo.Found)
                {
                    resourceId.ResourceType = resourceTypeInfo.ResourceType;
                }
                else
                {
                    ExceptionHandler.CreateUserException(ErrorCode.UserDoesNotExist, null, new object[] { resourceId.Id, "Unknown" });
                }
            }

            return TestDebugUtility.GetUsableWorkerResources(usableResources);
        }

        /// <summary>
        /// The internal complete activity and progress.
        /// </summary>
        /// <param name="jobActivity">
        /// The job activity.
        /// </param>
        /// <param name="performedBy">
        /// The performed by.
        /// </param>
        /// <param name="actualOutputVariables">
        /// The actual output variables.
        /// </param>
        /// <param name="jobActivityIdentity">
        /// The job activity identity.
        /// </param>
        /// <param name="job">
        /// The job.
        /// </param>
        /// <param name="jobTestDebugInput">
        /// The job test debug input.
        /// </param>
        /// <returns>
        /// the activity evaluation data
        /// </returns>
        private ActivityEvaluationData InternalCompleteActivityAndProgress(JobActivity jobActivity, ResourceIdentity performedBy, InputOutputVariables actualOutputVariables, JobActivityIdentity jobActivityIdentity, ref Job job, ref JobTestDebugInput jobTestDebugInput)
        {
            // Builds the completion input for an automatic activity from the taken activity's
            // outputs and the live summary read for the performing resource, completes it with
            // retries, and refreshes the job's in-memory variables.
            ActivityReader activityReader = new ActivityReader();
            ActivityExecutor activityExecutor = new ActivityExecutor();
            JobActivityOutput jobActivityOutput = new JobActivityOutput();

            // The completion output shares the activity's own output collection object, so values
            // written to one are seen through the other.
            jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;

            VariableCollection outputVariables = null;
            // Expected outputs with at least one entry become the actual variables; otherwise null
            // is passed to the completion input.
            if (actualOutputVariables != null && actualOutputVariables.OutputVariables.Count > 0)
            {
                outputVariables = actualOutputVariables.OutputVariables;
            }

            LiveActivitySummary liveActivitySummary = activityReader.GetLiveActivitySummaryForResource(jobActivityIdentity, performedBy);

            CompleteActivityInput completeActivityInput = new CompleteActivityInput(job, jobActivityIdentity, liveActivitySummary, jobActivityOutput, outputVariables, DataFormat.Xml);
            completeActivityInput.SkinId = job.SkinId;
            completeActivityInput.PreviousJobStatus = job.Status;

            // The job's process id, name and version are overwritten from the activity identity,
            // and the job keeps them after return.
            completeActivityInput.Job.ProcessId = completeActivityInput.JobActivityIdentity.ProcessId;
            completeActivityInput.Job.ProcessName = completeActivityInput.JobActivityIdentity.ProcessName;
            completeActivityInput.Job.ProcessVersion = completeActivityInput.JobActivityIdentity.ProcessVersion;

            // process the business rule result.
            if (jobActivity.DesignTimeType == (short)NodeType.BusinessRule)
            {
                // For a business rule node the rule logging data is derived from the outputs
                // before completion, so the history written during completion can use it.
                completeActivityInput.BusinessRuleLoggingData = activityExecutor.ProcessBusinessRuleOutputParameters(jobActivity.InputOutputVariables.OutputVariables);
            }

            if (jobActivity.DesignTimeType == (short)NodeType.RestfulService && jobTestDebugInput != null && jobTestDebugInput.IsDebugMode)
            {
                // In debug mode, RESTful service and generative AI nodes move their debug info
                // into the debug input, and the extraction removes that variable from the outputs
                // before completion.
                this.UpdateRestfulServiceNodeDebugInfo(jobActivity, jobTestDebugInput, job.SubJobId);
            }

            if (jobActivity.DesignTimeType == (short)NodeType.GenerativeAI && jobTestDebugInput != null && jobTestDebugInput.IsDebugMode)
            {
                this.UpdateGenerativeAINodeDebugInfo(jobActivity, jobTestDebugInput, job.SubJobId);
            }

            ActivityEvaluationData evaluationData = this.CompleteActivityWithRetries(completeActivityInput, performedBy);
         
            // Job variables held in memory take the output values under the variable owner only
            // when both collections have entries.
            if (job.JobVariables != null && job.JobVariables.Count > 0)
            {
                if(jobActivityOutput.OutputVariables != null && jobActivityOutput.OutputVariables.Count > 0)
                {
                    job.JobVariables.UpdateVariableValuesInMemory(jobActivityOutput.OutputVariables,
                        job.VariableOwnerId);
                }  
            }

            return evaluationData;
        }

        /// <summary>
        /// Perform the activity internally.
        /// </summary>
        /// <param name="job">Job running this process.</param>
        /// <param name="liveActivity">Live activity to be performed.</param>
        /// <param name="node">Node identity.</param>
        /// <param name="jobActivityIdentity">job activity identity</param>
        /// <param name="testActivitySettings"> test activity settings</param>
        /// <param name="jobActivity">The job activity.</param>
        /// <param name="dataFormat">Data Format</param>
        /// <param name="syncProcessingTimeoutTime">indicates the sync node timeout time in utc</param>
        /// <returns>Job activity output.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "classes are required")]
        private InputOutputVariables InternalExcuteActivityAndProgress(Job job, LiveActivity liveActivity, Node node, JobActivityIdentity jobActivityIdentity, TestActivitySettings testActivitySettings, ref JobActivity jobActivity, DataFormat dataFormat, DateTime syncProcessingTimeoutTime)
        {
            // Reads the activity's expected output variables, decides whether to execute the node,
            // executes it if so, and validates the produced outputs against the expected ones,
            // returning the expected set.
            InputOutputVariables actualOutputVariables = new InputOutputVariables();
            VariableReader variableReader = new VariableReader();

            // Custom serialization is used for reading the expected outputs only on complete job
            // nodes.
            bool useCustomSerialization = (node.NodeType == NodeType.CompleteJob);

            // Take output variables
            actualOutputVariables = variableReader.GetActivityInputOutputVariables(null, jobActivityIdentity, true, VariableInputOutput.Output, true, null, null, useCustomSerialization);
            ActivityExecutor activityExecutor = new ActivityExecutor();
            bool execute = false;
            // Debug jobs execute automatic nodes except suspend job; test jobs skip non-automatic
            // and control nodes, follow RunAutomation when settings exist, and otherwise execute
            // automatic nodes; all other jobs execute only automatic activities.
            if (job.TestDebugMode.IsDebugJob())
            {
                execute = liveActivity.Automatic && node.DesignTimeType != (short)NodeType.SuspendJob;
            }
            else if (job.TestDebugMode.IsTestMode())
            {
                if (!liveActivity.Automatic || node.DesignTimeType == (short)NodeType.SuspendJob || node.DesignTimeType == (short)NodeType.CompleteActivity || node.DesignTimeType == (short)NodeType.ResumeOtherActivity || node.DesignTimeType == (short)NodeType.SuspendActivity)
                {
                    execute = false;
                }
                else if (testActivitySettings != null)
                {
                    execute = testActivitySettings.ExecutionMode == TestActivityExecutionMode.RunAutomation;
                }
                else if (testActivitySettings == null && liveActivity.Automatic)
                {
                    execute = true;
                }

                // Apply Output variable configuration in case of test mode and if automatic 
                if (testActivitySettings != null && testActivitySettings.OutputVariables != null && jobActivity.InputOutputVariables.OutputVariables != null && jobActivity.InputOutputVariables.OutputVariables.Count > 0)
                {
                    // In test mode, values from the test settings overwrite the outputs, converted
                    // to their variable types, whether or not the node then executes.
                    foreach (VariableValue variableValue in testActivitySettings.OutputVariables)
                    {
                        object outputValue = VariableConverter.ConvertVariableValue(variableValue.Value, variableValue.VariableType, liveActivity.ProcessName, variableValue.DisplayName, isSoapResponseParameter: true);
                        jobActivity.InputOutputVariables.OutputVariables.UpdateVariableValue(variableValue.VarId, outputValue);
                    }
                }
            }
            else
            {
                execute = liveActivity.Automatic;
            }

            if (execute)
            {
                activityExecutor.Execute(job, jobActivity, node, liveActivity.ActivityType, jobActivity.InputOutputVariables.InputVariables, jobActivity.InputOutputVariables.OutputVariables, DataFormat.Xml, syncProcessingTimeoutTime);
            }

            // Validate the variables
            if (jobActivity.InputOutputVariables.OutputVariables != null && jobActivity.InputOutputVariables.OutputVariables.Count > 0 && actualOutputVariables != null && actualOutputVariables.OutputVariables != null && actualOutputVariables.OutputVariables.Count > 0)
            {
                // Validation runs only when both the produced and the expected outputs have
                // entries; for JSON, dynamic complex values are first converted to array form.
                VariableValidator variableValidator = new VariableValidator();
                string processName = jobActivity.Process != null ? jobActivity.Process.Name : string.Empty;

                if (dataFormat == DataFormat.Json)
                {
                    VariableConverter.ConvertJsonDynamicComplexValueToArrayFormat(jobActivity.InputOutputVariables.OutputVariables, actualOutputVariables.OutputVariables);
                }

                variableValidator.ValidateVariables(jobActivityIdentity.JobId, false, jobActivity.InputOutputVariables.OutputVariables, actualOutputVariables.OutputVariables, processName);
            }

            return actualOutputVariables;
        }

        /// <summary>
        /// Take An Activity If Single Request Has Arrived For This User
        /// </summary>
        /// <param name="job">job Identity</param>
        /// <param name="liveActivity">Live Activity</param>
        /// <param name="node">Node Identity</param>
        /// <param name="performAutomaticActivityOutput">Perform Automatic Activity Output</param>
        /// <param name="performedBy">Resource Performing The Automatic Activity</param>
        /// <returns>Job Activity Object</returns>
        private JobActivity TakeActivityAndProgress(Job job, LiveActivity liveActivity, Node node, PerformAutomaticActivityOutput performAutomaticActivityOutput, ResourceIdentity performedBy)
        {
            // In test mode the activity's performing resource replaces the passed one and also
            // becomes the job's resource, which PerformAutomaticActivity restores afterwards.
            ActivityWriter activityWriter = new ActivityWriter();

            if (job.TestDebugMode.IsTestMode())
            {
                performedBy = liveActivity.PerformingResource;
                job.ResourceIdentity = performedBy;
            }

            // Data object lists are treated as complex for automatic nodes other than RESTful
            // services; this static flag stays set until PerformAutomaticActivity clears it in its
            // finally block.
            TenantWorkerSettings.TreatDataObjectListAsComplex = (liveActivity.Automatic && node.DesignTimeType != (short)NodeType.RestfulService);

            // The pending activity is taken by the performing resource in XML format, and the
            // taken activity is returned as the job activity.
            return activityWriter.InternalTakePendingActivity(performedBy, performAutomaticActivityOutput.JobActivityIdentity, DataFormat.Xml);
        }

        /// <summary>
        /// Update Restful service debug info as part of debug input.
        /// </summary>
        /// <param name="jobActivity">The job activiry</param>
        /// <param name="jobTestDebugInput">The job test debug input</param>
        /// <param name="subJobId">The subjob id</param>
        private void UpdateRestfulServiceNodeDebugInfo(JobActivity jobActivity, JobTestDebugInput jobTestDebugInput, string subJobId)
        {
            // When the outputs carry RESTful debug info, a node entry keyed by node id, embedded
            // count, and the sub job id or else the activity's job id, is added or updated in the
            // debug input.
            RestfulServiceDebugInfo restfulServiceDebugInfo = this.ExtractRestfulServiceDebugInfo(jobActivity.InputOutputVariables.OutputVariables);
            if (restfulServiceDebugInfo != null)
            {
                RestfulServiceNodeDebugInfo nodeDebugInfo = new RestfulServiceNodeDebugInfo();
                nodeDebugInfo.JobNodeIdentity.NodeId = jobActivity.NodeId;
                nodeDebugInfo.JobNodeIdentity.EmbeddedProcessCount = jobActivity.EmbeddedProcessCount;
                nodeDebugInfo.JobNodeIdentity.JobId = !string.IsNullOrEmpty(subJobId) ? subJobId : jobActivity.JobId;
                nodeDebugInfo.RestfulServiceDebugInfo = restfulServiceDebugInfo;
                jobTestDebugInput.ProcessDebugInfo.AddOrUpdateNodeDebugInfo(nodeDebugInfo);
            }
        }

        /// <summary>
        /// Update Generative AI node debug info as part of debug input.
        /// </summary>
        /// <param name="jobActivity">The job activiry</param>
        /// <param name="jobTestDebugInput">The job test debug input</param>
        /// <param name="subJobId">The subjob id</param>
        private void UpdateGenerativeAINodeDebugInfo(JobActivity jobActivity, JobTestDebugInput jobTestDebugInput, string subJobId)
        {
            // Works like the RESTful case: generative AI debug info found in the outputs becomes a
            // node entry with the same key, added or updated in the debug input.
            GenerativeAIDebugInfo debugInfo = this.ExtractGenerativeAIDebugInfo(jobActivity.InputOutputVariables.OutputVariables);
            if (debugInfo != null)
            {
                GenerativeAINodeDebugInfo nodeDebugInfo = new GenerativeAINodeDebugInfo();
                nodeDebugInfo.JobNodeIdentity.NodeId = jobActivity.NodeId;
                nodeDebugInfo.JobNodeIdentity.EmbeddedProcessCount = jobActivity.EmbeddedProcessCount;
                nodeDebugInfo.JobNodeIdentity.JobId = !string.IsNullOrEmpty(subJobId) ? subJobId : jobActivity.JobId;
                nodeDebugInfo.GenerativeAIDebugInfo = debugInfo;
                jobTestDebugInput.ProcessDebugInfo.AddOrUpdateNodeDebugInfo(nodeDebugInfo);
            }
        }

        /// <summary>
        /// Retrieve and store process variables.
        /// </summary>
        /// <param name="completeActivityInput">Complete activity input.</param>
        /// <param name="mappedVariables">Variables retrieved.</param>
        /// <param name="variableOwnerId">variableOwnerId</param>
        private void UpdateProcessVariableValue(CompleteActivityInput completeActivityInput, VariableCollection mappedVariables, string variableOwnerId)
        {
            // For each mapped variable not among the outputs, the owner is set, the type read with
            // a fallback to the associated case when nothing is found under the owner, and the
            // value converted to that type; all such variables are written in one call.
            VariableCollection variables = new VariableCollection();
            VariableWriter writer = new VariableWriter();

            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();

            foreach (Variable variable in mappedVariables)
            {
                // Mapped variables with the same id as an output are left out of this write.
                if (completeActivityInput.JobActivityOutput.OutputVariables.FindIndex(item => item.Identity.Id == variable.Identity.Id) == -1)
                {
                    variable.Identity.OwnerId = variableOwnerId;
                    
                    VariableSummary variableSummary = variableRepository.GetVariableValueAndType(variable.Identity, false);

                    if (variableSummary == null && 
                        completeActivityInput.Job.AssociatedCaseJob != null && 
                        !string.IsNullOrEmpty(completeActivityInput.Job.AssociatedCaseJob.CaseId))
                    {
                        variable.Identity.OwnerId = completeActivityInput.Job.AssociatedCaseJob.CaseId;
                        variableSummary = variableRepository.GetVariableValueAndType(variable.Identity, false);
                    }

                    variable.VariableType = variableSummary.VariableType;

                    variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, string.Empty, variable.Identity.Name, false);

                    variables.Add(variable);
                }
            }

            // No write happens when every mapped variable was also an output.
            if (variables.Count > 0)
            {
                writer.UpdateJobVariables(completeActivityInput.Job, variables, completeActivityInput.Job.ResourceIdentity, completeActivityInput.ActualVariables, null);    
            }
        }

        /// <summary>
        /// Extracts the restful web service debug info from the output variables.
        /// </summary>
        /// <param name="outputVariables">The output variables</param>
        /// <returns>The restful service debug info</returns>
        private RestfulServiceDebugInfo ExtractRestfulServiceDebugInfo(VariableCollection outputVariables)
        {
            // Finds the first output with the RESTful debug id, removes it from the collection,
            // and converts its SDK value to the core model; returns null when the outputs are null
            // or hold no such variable.
            if (outputVariables != null)
            {
                Variable restfulServiceDebugInfoVariable = outputVariables.FirstOrDefault(i => i.Identity.Id == "%RestfulService_Debug_Info%");
                if (restfulServiceDebugInfoVariable != null)
                {
                    outputVariables.Remove(restfulServiceDebugInfoVariable);
                    Agility.Sdk.Model.References.WebServices.RestfulServiceDebugInfo restfulServiceDebugInfo = restfulServiceDebugInfoVariable.Value as Agility.Sdk.Model.References.WebServices.RestfulServiceDebugInfo;
                    return restfulServiceDebugInfo.ConvertToCoreModel();
                }
            }
            return null;
        }

        /// <summary>
        /// Extracts the generative AI debug info from the output variables.
        /// </summary>
        /// <param name="outputVariables">The output variables</param>
        /// <returns>The generative AI debug info</returns>
        private GenerativeAIDebugInfo ExtractGenerativeAIDebugInfo(VariableCollection outputVariables)
        {
            // Finds the first output with the generative AI debug id, removes it from the
            // collection, and converts its SDK value to the core model; returns null when the
            // outputs are null or hold no such variable.
            if (outputVariables != null)
            {
                Variable genAIVariable = outputVariables.FirstOrDefault(i => i.Identity.Id == "%GenerativeAI_Debug_Info%");
                if (genAIVariable != null)
                {
                    outputVariables.Remove(genAIVariable);
                    Agility.Sdk.Model.Integration.GenerativeAI.GenerativeAIDebugInfo debugInfo = genAIVariable.Value as Agility.Sdk.Model.Integration.GenerativeAI.GenerativeAIDebugInfo;
                    return debugInfo.ConvertToCoreModel();
                }
            }
            return null;
        }
        #endregion
    }
}
