using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Resources;
using System;
using System.Globalization;
using DalsaTix.Common.Configuration;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Users;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Model.WorkAllocation;
using System.Collections.Generic;
using System.Linq;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// The activity operations' shared steps: completing and saving an activity for a resource,
    /// the output variable check, the filter dates, the job's activities for a resource, and the
    /// log of a failed automatic activity.
    /// </summary>
    public partial class ActivityService
    {
        /// <summary>
        /// Completes the activity for the session's resource and evaluates the job.
        /// </summary>
        private void InternalCompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // A simulation completes the activity as the simulated resource that took it, on the system session (SimulationService.SysActivityComplete); any other session as its own resource.
                if (SessionValidator.IsSystemSession(sessionId) && !string.IsNullOrEmpty(jobActivityIdentity.PerformingResourceId)) resourceIdentity = new ResourceIdentity { Id = jobActivityIdentity.PerformingResourceId };
                this.InternalCompleteActivityAndProgress(resourceIdentity, jobActivityIdentity, jobActivityOutput, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Completes the activity as the resource (its outputs become the job's variables),
        /// evaluates the job, and returns the job's status with the activities of the job
        /// still pending.
        /// </summary>
        private JobProgressOutput InternalCompleteActivityAndProgress(ResourceIdentity resourceIdentity, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            JobIdentity jobIdentity = new JobIdentity { Id = jobActivityIdentity.JobId, EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount };
            JobReader jobReader = new JobReader();
            ActivityReader activityReader = new ActivityReader();

            // The worker completes the identity it locked, and an SDK client's identity has no
            // process either: the process is the live activity's.
            if (string.IsNullOrEmpty(jobActivityIdentity.ProcessId))
            {
                LiveActivity liveActivity = activityReader.GetLiveActivity(jobActivityIdentity);
                jobActivityIdentity.ProcessId = liveActivity.ProcessId;
                jobActivityIdentity.ProcessVersion = liveActivity.Version;
            }

            JobSummary jobSummary = jobReader.GetProcessDetails(jobIdentity, false);
            LiveActivitySummary liveActivitySummary = activityReader.GetLiveActivitySummaryForResource(jobActivityIdentity, resourceIdentity);

            Job job = new Job(jobSummary);
            // A simulated job's next activities name its simulation, as its first ones do (JobProcessor.SetupLiveActivities).
            if (!string.IsNullOrEmpty(jobActivityIdentity.SimulationId)) job.SimInfo = new Model.Simulation.SimulationData { SimulationId = jobActivityIdentity.SimulationId, SimulationTime = jobActivityIdentity.SimulationTime, SimulationUseBusCal = jobActivityIdentity.SimulationUseBusCal };
            job.Creator = resourceIdentity;
            job.ResourceIdentity = new ResourceIdentity();
            job.ResourceIdentity.Id = resourceIdentity.Id;
            job.ResourceIdentity.Name = resourceIdentity.Name;

            JobActivityOutput output = jobActivityOutput ?? new JobActivityOutput();
            VariableCollection actualVariables = (output.OutputVariables != null && output.OutputVariables.Count > 0) ? output.OutputVariables : null;

            CompleteActivityInput completeActivityInput = new CompleteActivityInput(job, jobActivityIdentity, liveActivitySummary, output, actualVariables, dataFormat);
            completeActivityInput.SkinId = job.SkinId;
            completeActivityInput.PreviousJobStatus = job.Status;
            completeActivityInput.Evaluate = true;

            ActivityEvaluationData activityEvaluationData = RetryHandler.ExecuteFunction(() => new ActivityWriter().CompleteActivity(completeActivityInput), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            new ActivityProcessor().EvaluateJobOnActivityComplete(completeActivityInput, activityEvaluationData);

            JobProgressOutput progressOutput = new JobProgressOutput();
            progressOutput.JobIdentity = jobIdentity;
            // The job's status, read at its top level: the evaluation may have ended the embedded process.
            progressOutput.JobStatus = jobReader.GetProcessDetails(new JobIdentity { Id = jobIdentity.Id }, false).JobStatus;
            progressOutput.ManualPendingActivities = activityReader.GetPendingActivitiesForJob(jobIdentity, ActivityTypeFilters.None);
            return progressOutput;
        }

        /// <summary>
        /// Saves the values the resource entered for the activity's outputs without completing
        /// it. Each value is converted to the type of the activity's output variable of that id;
        /// a value for a variable the activity does not output is refused.
        /// </summary>
        private void InternalSaveActivity(JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, VariableCollection outputVariableProperties, ResourceIdentity resourceIdentity, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            InputOutputVariables inputOutputVariables = new InputOutputVariables();
            inputOutputVariables.OutputVariables = this.ConvertToOutputVariables(
                jobActivityOutput == null ? null : jobActivityOutput.OutputVariables, outputVariableProperties ?? new VariableCollection());

            ServerIdentity serverIdentity = new ServerIdentity();
            serverIdentity.Id = GlobalSettings.MachineName;

            RetryHandler.ExecuteAction(() => new ActivityWriter().SaveActivity(jobActivityIdentity, inputOutputVariables, resourceIdentity, serverIdentity), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        }

        /// <summary>
        /// Checks the output values sent for the activity against the activity's output variables
        /// and returns them converted to those variables' types.
        /// </summary>
        private VariableCollection ValidateOutputVariables(JobSummary jobSummary, JobActivityIdentity jobActivityIdentity, VariableCollection outputVariables, DataFormat dataFormat, ResourceIdentity resource, LiveActivityType activityType, NodeType nodeType)
        {
            ArgumentValidator.ValidateForNotNull("jobSummary", jobSummary);

            InputOutputVariables declared = new VariableReader().GetActivityInputOutputVariables(jobSummary, jobActivityIdentity, false, VariableInputOutput.Output, false, resource);
            return this.ConvertToOutputVariables(outputVariables, declared == null || declared.OutputVariables == null ? new VariableCollection() : declared.OutputVariables);
        }

        /// <summary>
        /// The sent values, each converted to the type of the declared output variable of the same
        /// id. A sent variable that is not declared fails with OutputVariableNotFound.
        /// </summary>
        private VariableCollection ConvertToOutputVariables(VariableCollection sentVariables, VariableCollection declaredVariables)
        {
            VariableCollection result = new VariableCollection();
            if (sentVariables == null)
            {
                return result;
            }

            foreach (Variable sent in sentVariables)
            {
                string sentId = sent.Identity == null ? null : sent.Identity.Id;
                Variable declared = null;
                foreach (Variable candidate in declaredVariables)
                {
                    if (candidate.Identity != null && string.Equals(candidate.Identity.Id, sentId, StringComparison.OrdinalIgnoreCase))
                    {
                        declared = candidate;
                        break;
                    }
                }

                if (declared == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OutputVariableNotFound, null, sentId);
                }

                sent.VariableType = declared.VariableType;
                sent.Value = VariableConverter.ConvertVariableValue(sent.Value, declared.VariableType);
                result.Add(sent);
            }

            return result;
        }

        /// <summary>
        /// Puts the filter's start and end dates in universal time, as the work queue stores its
        /// dates; dates without a kind are taken as given.
        /// </summary>
        private static void UpdateDatesForJobActivityFilter(JobActivityFilter jobActivityFilter)
        {
            if (jobActivityFilter == null)
            {
                return;
            }

            if (jobActivityFilter.StartDateTime.HasValue && jobActivityFilter.StartDateTime.Value.Kind == DateTimeKind.Local)
            {
                jobActivityFilter.StartDateTime = jobActivityFilter.StartDateTime.Value.ToUniversalTime();
            }

            if (jobActivityFilter.EndDateTime.HasValue && jobActivityFilter.EndDateTime.Value.Kind == DateTimeKind.Local)
            {
                jobActivityFilter.EndDateTime = jobActivityFilter.EndDateTime.Value.ToUniversalTime();
            }
        }

        /// <summary>
        /// The activities of the job in the status that the resource may work on.
        /// </summary>
        private JobActivityIdentityCollection GetActivitiesForJob(string sessionId, JobIdentity jobIdentity, ResourceIdentity resourceIdentity, LiveActivityStatus status)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            return new ActivityReader().GetActivitiesForUserForJobWithStatus(resourceIdentity, jobIdentity, status) ?? new JobActivityIdentityCollection();
        }

        /// <summary>
        /// Logs why handling a failed automatic activity failed in turn: the job, node and error
        /// of the activity, with the exception.
        /// </summary>
        private static void AddDataAccessAuditLog(Exception exception, AutomaticActivityErrorInfo automaticActivityErrorInfo)
        {
            if (automaticActivityErrorInfo != null)
            {
                Logger.LogMessage(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Handling the failure of automatic activity {0} (node {1}, embedded process {2}) of job {3} failed: {4}",
                        automaticActivityErrorInfo.NodeIdentity == null ? string.Empty : automaticActivityErrorInfo.NodeIdentity.Name,
                        automaticActivityErrorInfo.NodeIdentity == null ? string.Empty : Convert.ToString(automaticActivityErrorInfo.NodeIdentity.Id, CultureInfo.InvariantCulture),
                        automaticActivityErrorInfo.EmbeddedProcessCount,
                        automaticActivityErrorInfo.JobIdentity == null ? string.Empty : automaticActivityErrorInfo.JobIdentity.Id,
                        automaticActivityErrorInfo.ErrorMessage),
                    LogCategory.Information);
            }

            if (exception != null)
            {
                ExceptionHandler.LogException(exception);
            }
        }

        /// <summary>
        /// Allocates the caller's activities awaiting allocation (the only state AllocateActivity
        /// takes an activity from) to the caller's team: the team members able to take them (by
        /// skill, with their working time between the filter's dates) take them in turn, the
        /// member with the most time available first. Presence (Lync) is not consulted.
        /// </summary>
        private void InternalPerformAutoWorkAllocation(string sessionId, AutoWorkAllocationFilter filter)
        {
            ArgumentValidator.ValidateForNotNull("filter", filter);

            try
            {
                ResourceIdentity caller = SessionValidator.Validate(ref sessionId);

                ActivityDataCollection activities = new ActivityDataCollection();
                activities.ConvertToActivityData(new ActivityReader().GetAllActivitiesWithStatusForUser(caller, LiveActivityStatus.AwaitingAllocation));
                if (activities.Count == 0)
                {
                    return;
                }

                AvailableResources available = new ResourceReader().GetAvailableResourcesWithSkillLevelForActivities(caller, activities, filter.StartDate, filter.EndDate);
                List<ResourceAvailability> team = available == null || available.AvailableTeamResources == null
                    ? new List<ResourceAvailability>()
                    : available.AvailableTeamResources.Where(member => member.ResourceIdentity != null).OrderByDescending(member => member.TimeAvailableTotalSeconds).ToList();
                if (team.Count == 0)
                {
                    return;
                }

                int turn = 0;
                foreach (ActivityData activity in activities)
                {
                    ResourceIdentity member = team[turn % team.Count].ResourceIdentity;
                    JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                    jobActivityIdentity.JobId = activity.JobId;
                    jobActivityIdentity.NodeId = activity.NodeId;
                    jobActivityIdentity.EmbeddedProcessCount = activity.EmbeddedProcessCount;
                    RetryHandler.ExecuteAction(() => new ActivityWriter().AllocateActivity(member, jobActivityIdentity, caller), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                    turn++;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
