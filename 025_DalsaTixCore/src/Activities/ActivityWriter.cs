/*
 * Writes live activity state to the database: adding, taking, saving, completing, cancelling,
 * allocating and reassigning activities, editing their resource lists, sequences and triggers, and
 * turning stored capture settings into runtime settings. Most public methods validate their
 * arguments, open a TransactionScope with TransactionScopeOption.Required, so they join any
 * ambient transaction a caller already holds, then call a repository or a reader, writer or
 * processor, and complete the scope only if nothing throws. Tenant activity history for automatic
 * activities is recorded after the scope closes, and only when GlobalSettings allows it. The take
 * methods share InternalTakeActivity, and SetRuntimeSettingXml hands each capture node type to a
 * private Process*Activity helper that rewrites SettingsXml.
 */
using System;
using System.Collections.Generic;
using System.Transactions;

using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;


using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.JobEvaluation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Server;
using System.Linq;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Core.Processes;
using System.Globalization;

/// <summary>
/// Contains activity methods that will alter Dalsatix database. This class will ensure that the
/// input is validated and Audit History is maintained in the server. This class should be used when running Dalsatix samples and
/// adapters.
/// </summary>
/// <remarks>Thread-safety: This type is immutable.</remarks>
namespace DalsaTix.Core.Activities
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class ActivityWriter
    {
        /// <summary>
        /// Stores a new live activity and returns the repository's flag for whether events should
        /// be generated for it. Tenant history is written only after the insert's scope has been
        /// completed and disposed, and only for an automatic activity whose status is Ready.
        /// </summary>
        public bool AddLiveActivity(ResourceIdentity creator, LiveActivity liveActivity)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("creator", creator);
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

            #endregion

            bool generateEvents = true;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The repository both stores the row and decides the returned flag. If it throws,
                // the scope is disposed without Complete, so this work is rolled back, or the
                // caller's ambient transaction is aborted.
                generateEvents = RepositoryFactory.CreateActivityRepository().AddLiveActivity(liveActivity);
                transactionScope.Complete();
            }

            // The history call sits outside the using block, so it is not part of this method's
            // scope. It takes the tenant code, deployment and environment names from
            // ApplicationSettings and the machine name from GlobalSettings.
            if (GlobalSettings.ShouldRecordActivityHistory() && liveActivity.Automatic && liveActivity.ActivityStatus == LiveActivityStatus.Ready)
            {
                TenantActivityHistoryProcessor activityHistoryProcessor = new TenantActivityHistoryProcessor();
                activityHistoryProcessor.AddTenantActHistoryForLiveAct(liveActivity, ApplicationSettings.TenantCode, GlobalSettings.MachineName,
                    ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
            }

            return generateEvents;
        }

        /// <summary>
        /// Completes the activity.
        /// </summary>
        /// <param name="completeActivityInput">CompleteActivityInput object.</param>
        /// <returns>ActivityEvaluationData.</returns>
        public ActivityEvaluationData CompleteActivity(CompleteActivityInput completeActivityInput)
        {
            #region Validate Input

            // The input object is checked first because every later check dereferences it or its
            // Job.
            ArgumentValidator.ValidateForNotNull("completeActivityInput", completeActivityInput);
            ArgumentValidator.ValidateForNotNull("job", completeActivityInput.Job);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", completeActivityInput.Job.ResourceIdentity);
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", completeActivityInput.JobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("liveActivitySummary", completeActivityInput.LiveActivitySummary);
            ArgumentValidator.ValidateForNotNull("procesjobwritersIdentity", completeActivityInput.Job.ProcessIdentity);
            #endregion

            ResourceValidator resourceValidator = new ResourceValidator();
            bool isLoggedOnUser = false;
            ActivityEvaluationData activityEvaluationData = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                Model.Variables.InputOutputVariables outputVariables = new Model.Variables.InputOutputVariables();
                ProcessActivitySummary processActivitySummary = new ProcessActivitySummary();

                // Whether the performing resource is a logged-on user decides three things below:
                // whether advanced workflow rules block completion, how duration and cost are set,
                // and whether resource performance is updated.
                isLoggedOnUser = resourceValidator.IsLoggedOnUser(completeActivityInput.Job.ResourceIdentity.Id);

                // A job not in test mode, completed by a resource that is not a logged-on user, is
                // rejected when the activity uses any advanced workflow rule setting other than
                // None. Test-mode jobs and logged-on users pass this check.
                if (((!completeActivityInput.Job.TestDebugMode.IsTestMode()) && (!isLoggedOnUser)) && completeActivityInput.LiveActivitySummary.UseAdvancedWorkflowRules != (short)AdvancedWorkflowRuleSettings.None)
                    throw (ExceptionHandler.CreateUserException(ErrorCode.InvalidInputCanCompleteLiveActivity));

                // Branch and milestone activities get a default summary with variable history off
                // and ActivityType None. Every other type reads the process activity summary by
                // the process id, name and version and the node id held in the activity identity.
                if ((!((EvaluationActivityType)completeActivityInput.LiveActivitySummary.ActivityType == EvaluationActivityType.Branch)) && ((EvaluationActivityType)completeActivityInput.LiveActivitySummary.ActivityType != EvaluationActivityType.Milestone))
                {
                    ActivityReader activityReader = new ActivityReader();
                    ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();
                    processActivityIdentity.ProcessId = completeActivityInput.JobActivityIdentity.ProcessId;
                    processActivityIdentity.ProcessName = completeActivityInput.JobActivityIdentity.ProcessName;
                    processActivityIdentity.Version = completeActivityInput.JobActivityIdentity.ProcessVersion;
                    processActivityIdentity.NodeId = completeActivityInput.JobActivityIdentity.NodeId;
                    processActivitySummary = activityReader.GetProcessActivitySummary(processActivityIdentity);
                }
                else
                {
                    processActivitySummary.StoreVariableHistory = false;
                    processActivitySummary.ActivityType = ActivityType.None;
                }

                ActivityProcessor activityProcessor = new ActivityProcessor();

                // Duration and cost values are written into outputVariables before the
                // duplicate-variable step. That step receives the same collection and returns the
                // one used from then on.
                activityProcessor.SetDurationAndCostOnActivityComplete(completeActivityInput, isLoggedOnUser, outputVariables);

                outputVariables = activityProcessor.UpdateDuplicateInputVariables(completeActivityInput, processActivitySummary, outputVariables);
                // The job's process id and version are overwritten with those in the activity
                // identity before ActivityProcessor.CompleteActivity runs. The completion
                // therefore uses the process the activity identity names, and the caller's
                // CompleteActivityInput is changed as a side effect.
                completeActivityInput.Job.ProcessIdentity.Id = completeActivityInput.JobActivityIdentity.ProcessId;
                completeActivityInput.Job.ProcessIdentity.Version = completeActivityInput.JobActivityIdentity.ProcessVersion;
                // Completion runs with SyncType.Nosync, and its result is what the method returns.
                // Variable history is updated only after it, using the summary chosen above.
                activityEvaluationData = activityProcessor.CompleteActivity(completeActivityInput, SyncType.Nosync);
                activityProcessor.UpdateVariableHistoryOnActivityComplete(completeActivityInput, processActivitySummary);

                // Update the resource performance
                if (isLoggedOnUser && (completeActivityInput.LiveActivitySummary.ExpectedDurationInSeconds != 0))
                {
                    // Performance is updated only for a logged-on user and a non-zero expected
                    // duration. The expected seconds are cast to long and passed along with the
                    // seconds actually spent.
                    ResourceWriter resourceWriter = new ResourceWriter();
                    resourceWriter.UpdatePerformanceValues(completeActivityInput.Job.ResourceIdentity, (long)completeActivityInput.LiveActivitySummary.ExpectedDurationInSeconds,
                                                        completeActivityInput.LiveActivitySummary.TimeSpentInSeconds);
                }

                //Update Spend on associated job
                if (IsAssociatedJob(completeActivityInput.Job.JobIdentity.Id, completeActivityInput.Job.AssociatedCaseJob.CaseId) && !string.IsNullOrEmpty(completeActivityInput.Job.AssociatedCaseJob.CaseId))
                {
                    // IsAssociatedJob is true when the job id and case id differ, ignoring case.
                    // The empty check keeps a job with no case from reaching here. The case job's
                    // cost is then updated with the activity's TotalCost, passing false as the
                    // last argument.
                    JobWriter jobWriter = new JobWriter();

                    JobIdentity caseJobIdentity = new JobIdentity();
                    caseJobIdentity.Id = completeActivityInput.Job.AssociatedCaseJob.CaseId;
                    jobWriter.UpdateJobCost(caseJobIdentity, completeActivityInput.LiveActivitySummary.TotalCost, false);
                }

                // When a digital assistant completed the activity, the audit entry is written
                // against the resource it acted on behalf of, using only that resource's id.
                // Otherwise the job's performing resource is audited.
                if (completeActivityInput.JobActivityOutput is not null &&
                    completeActivityInput.JobActivityOutput.DigitalAssistantActivitySettings.CompletedByDigitalAssistant)
                {
                    Model.Resources.ResourceIdentity digitalAssistantResource = new Model.Resources.ResourceIdentity
                    {
                        Id = completeActivityInput.JobActivityOutput.DigitalAssistantActivitySettings.OnBehalfOfResource.Id
                    };

                    AuditExecutor.AddDigitalAssistantActivityAuditLog(AuditEntryType.ActivityComplete, completeActivityInput.JobActivityIdentity.JobId, digitalAssistantResource);
                }
                else
                {
                    AuditExecutor.AddActivityAuditLog(AuditEntryType.ActivityComplete, completeActivityInput.JobActivityIdentity.JobId, completeActivityInput.Job.ResourceIdentity);
                }

                // A null result means no evaluation is queued and EvaluationTaskId stays unset.
                // Otherwise a minimal evaluation input is built from the job, the completed
                // activity and the evaluation data, with the job's Creator as the resource and
                // RetryCount starting at 1.
                JobEvaluationInput jobEvaluationInputMin = activityProcessor.CheckAndCreateEvaluationInputIfRequired(completeActivityInput, activityEvaluationData);
                if (jobEvaluationInputMin is not null)
                {
                    JobEvaluationInputMin jobEvaluationInput = new JobEvaluationInputMin
                    {
                        JobIdentity = completeActivityInput.Job.JobIdentity,
                        ActivityEvaluationData = activityEvaluationData,
                        LastExecutedActivity = completeActivityInput.JobActivityIdentity,
                        ResourceIdentity = completeActivityInput.Job.Creator,
                        RetryCount = 1,
                        UseAdvancedWorkflowRules = completeActivityInput.LiveActivitySummary.UseAdvancedWorkflowRules
                    };

                    JobProcessor jobProcessor = new JobProcessor();
                    // The task identity from AddEvaluationTask, called with true, is stored on the
                    // evaluation data so the caller receives it in the returned object.
                    WorkerTaskIdentity evaluationTaskIdentity = jobProcessor.AddEvaluationTask(jobEvaluationInput, true);
                    activityEvaluationData.EvaluationTaskId = evaluationTaskIdentity;
                }

                transactionScope.Complete();
            }

            // History is recorded after the scope is disposed, and only for automatic activity
            // types. The test uses the live summary's ActivityType, not the process summary read
            // inside the scope.
            if (GlobalSettings.ShouldRecordActivityHistory() && completeActivityInput.LiveActivitySummary.ActivityType.IsActivityAutomatic())
            {
                TenantActivityHistoryProcessor activityHistoryProcessor = new TenantActivityHistoryProcessor();
                activityHistoryProcessor.AddTenantActHistoryForCompleteAct(completeActivityInput, ApplicationSettings.TenantCode, GlobalSettings.MachineName,
                    ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
            }

            return activityEvaluationData;
        }

        /// <summary>
        /// Cancels the activity.
        /// </summary>
        /// <param name="jobActivityIdentity">JobActivityIdentity object.</param>
        /// <param name="resourceIdentity">ResourceIdentity object.</param>
        /// <param name="resourceCollection">ResourceIdentityCollection object.</param>
        /// <param name="businessRuleLoggingData">BusinessRuleLoggingData to define what details show in advance rule logging.</param>
        /// <returns> CancelActivityResult object. </returns>
        public CancelActivityResult CancelActivity(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity, ResourceIdentityCollection resourceCollection, BusinessRuleLoggingData businessRuleLoggingData)
        {
            #region Validate Input

            // Only these three arguments are checked; businessRuleLoggingData is passed on as
            // given.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceCollection);
            #endregion

            CancelActivityResult cancelActivityResult = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // All cancel work, including audit and spend updates, happens in
                // InternalCancelActivity inside this scope. The scope is completed only if that
                // call returns without throwing.
                cancelActivityResult = InternalCancelActivity(jobActivityIdentity, resourceIdentity, resourceCollection, businessRuleLoggingData);

                transactionScope.Complete();
            }

            return cancelActivityResult;
        }

        /// <summary>
        /// Cancels a live activity in the repository with the given activity status. The job status
        /// passed on is either the jobStatus argument or, when retrieveJobStatus is true, the
        /// status read from the database, in which case the jobStatus argument is ignored.
        /// </summary>
        public void CancelActiveActivity(ResourceIdentity resource, JobActivityIdentity jobActivityIdentity, bool retrieveJobStatus, JobStatus jobStatus,
                                            LiveActivityStatus activityStatus)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            #endregion

            JobStatus jobStatusRetrieved = jobStatus;
            if (retrieveJobStatus)
            {
                // The status is read before the transaction scope opens, so the read is not part
                // of this method's own scope.
                JobReader jobReader = new JobReader();
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobActivityIdentity.JobId;
                jobStatusRetrieved = (JobStatus)jobReader.GetJobStatus(jobIdentity);
            }

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The resource, the activity identity, the chosen job status and the new activity
                // status are all handed to the repository in one call.
                RepositoryFactory.CreateActivityRepository().CancelActivity(resource, jobActivityIdentity, jobStatusRetrieved, activityStatus);
                transactionScope.Complete();
            }
        }
        /// <summary>
        /// Saves the activity.
        /// </summary>
        public void SaveActivity(JobActivityIdentity jobActivityIdentity, Model.Variables.InputOutputVariables inputOutputVariables, Model.Resources.ResourceIdentity resource, Model.Server.ServerIdentity serverIdentity)
        {
            #region Validate Input

            // JobId is checked for null only; an empty id is not rejected here.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateForNotNull("jobId", jobActivityIdentity.JobId);

            ArgumentValidator.ValidateForNotNull("inputOutputVariables", inputOutputVariables);

            ArgumentValidator.ValidateForNotNull("resource", resource);

            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
            #endregion

            // Cost starts at zero and grows only for a logged-on user. The same value is then used
            // for the saved activity and for the spend update below.
            double currentActivityCost = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                JobReader jobReader = new JobReader();
                JobWriter jobWriter = new JobWriter();
                ActivityReader activityReader = new ActivityReader();
                ResourceWriter resourceWriter = new ResourceWriter();
                ActivityProcessor activityProcessor = new ActivityProcessor();
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobActivityIdentity.JobId;
                // The job summary supplies the associated case id used by the spend check. The
                // live summary for this resource supplies the expected duration, the activity type
                // and the sub-node id.
                JobSummary jobSummary = jobReader.GetProcessIdVersionAndArchiveStatus(jobIdentity);
                LiveActivitySummary liveActivitySummary = activityReader.GetLiveActivitySummaryForResource(jobActivityIdentity, resource);
                long expectedDuration = 0;
                expectedDuration = (long)liveActivitySummary.ExpectedDurationInSeconds;
                ResourceValidator resourceValidator = new ResourceValidator();
                bool isLoggedOnUser = resourceValidator.IsLoggedOnUser(resource.Id);
                if (isLoggedOnUser)
                {
                    // Adds the usable resource's cost for the expected duration, passing false as
                    // the second argument. For a resource that is not a logged-on user, the cost
                    // stays 0.
                    currentActivityCost = currentActivityCost + activityProcessor.GetCostOfUsableResource(resource, false, expectedDuration);
                }

                // Update the job state to be executing.
                if (jobActivityIdentity.ActivityStatus != LiveActivityStatus.Executing)
                {
                    // The 0 is the cost passed with the status change. An activity already
                    // Executing leaves the job status untouched.
                    jobWriter.UpdateJobStatus(jobIdentity, JobStatus.Executing, 0);
                }

                // The caller's identity receives the sub-node id from the database before saving,
                // so the object the caller holds also changes.
                jobActivityIdentity.SubNodeId = liveActivitySummary.SubNodeId;
                activityProcessor.SaveActivity(jobActivityIdentity, inputOutputVariables, liveActivitySummary.ActivityType, resource, currentActivityCost);

                // Update the resource last active time
                if (isLoggedOnUser)
                {
                    // DateTime.Now gives the server's local time.
                    resourceWriter.UpdateResourceLastActiveTime(DateTime.Now, resource.Id);
                }


                //Update Spend on associated job
                if (IsAssociatedJob(jobActivityIdentity.JobId, jobSummary.AssociatedCaseId))
                {
                    // There is no empty-case-id check here, so a null or empty case id also counts
                    // as different from the job id, and spend is added.
                    jobWriter.UpdateSpend(jobIdentity, currentActivityCost);


                }

                transactionScope.Complete();
            }

            // The audit entry is written after the scope is disposed. Its details hold job id,
            // node id, embedded process count, resource id and server id, in that order. The audit
            // resource is a new identity carrying only the resource id.
            object[] activityDetails = { jobActivityIdentity.JobId, jobActivityIdentity.NodeId, jobActivityIdentity.EmbeddedProcessCount, resource.Id, serverIdentity.Id };
            Model.Resources.ResourceIdentity auditResource = new Model.Resources.ResourceIdentity();
            auditResource.Id = resource.Id;
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.ResourceSavedActivity, auditResource);
            new AuditWriter().AddAuditEntry(auditEntry, activityDetails);
        }

        /// <summary>
        /// Resets the taken activities for resource.
        /// </summary>
        public void ResetTakenActivitiesForResource(Session session)
        {
            #region Validate Input

            // Finds every activity the session's resource is executing and returns each one to
            // Ready. This method opens no scope of its own, so each cancel runs in its own scope;
            // with no ambient transaction, resets already done stay committed if a later one
            // fails.
            ArgumentValidator.ValidateForNotNull("session", session);
            #endregion

            ActivityReader activityReader = new ActivityReader();

            JobActivityUserFilter jobActivityUserFilter = new JobActivityUserFilter();
            jobActivityUserFilter.StatusFilter = ActivityStatusFilters.ExecutingActivities;
            jobActivityUserFilter.ResourceIdentity.Id = session.ResourceId;

            JobActivityIdentityCollection jobActivityIdentityCollection = activityReader.GetJobActivitiesForUser(jobActivityUserFilter);
            if (jobActivityIdentityCollection is not null)
            {
                foreach (JobActivityIdentity jobActivityIdentity in jobActivityIdentityCollection)
                {
                    // retrieveJobStatus is true, so the JobStatus.Ready argument is ignored and
                    // each job's current status is read and passed on. Only the activity status is
                    // forced to Ready.
                    CancelActiveActivity(jobActivityUserFilter.ResourceIdentity, jobActivityIdentity, true, JobStatus.Ready, LiveActivityStatus.Ready);
                    // The reset audit names the session's resource by both id and name.
                    AuditExecutor.AddActivityResetAuditLog(jobActivityIdentity, new ResourceIdentity { Id = session.ResourceId, Name = session.ResourceName });
                }
            }
        }

        /// <summary>
        /// Updates the live activity.
        /// </summary>
        public bool UpdateLiveActivity(ProcessIdentity processIdentity, ResourceSummary resource, JobActivityIdentity jobActivityIdentity, bool isLoggedOnUser)
        {
            // Takes no argument checks; the repository call and its returned flag are passed
            // straight through.
            bool generateEvents;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                generateEvents = RepositoryFactory.CreateActivityRepository().UpdateLiveActivity(processIdentity, resource, jobActivityIdentity, isLoggedOnUser);
                transactionScope.Complete();
            }

            return generateEvents;
        }

        /// <summary>
        /// Adds a resource to the list of live activity resources.
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="resourceIdentityCollection">Collection of resource identities.</param>
        public void AddLiveActivityResources(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);

            #endregion

            string jobId = jobActivityIdentity.JobId;
            short nodeId = jobActivityIdentity.NodeId;
            short embeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;

            JobWriter jobWriter = new JobWriter();

            // A live activity that uses advanced workflow rules is refused with
            // InvalidInputCannotBeAddedToAdvancedRuleActivity before anything is written. The
            // check runs outside the scope.
            if (jobWriter.DoesLiveActivityUseAdvancedRules(jobActivityIdentity))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputCannotBeAddedToAdvancedRuleActivity);
            }

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateJobRepository().AddLiveActivityResources(jobId, nodeId, embeddedProcessCount, resourceIdentityCollection);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Builds the live resource rows for a live activity. Role entries in usableResources are
        /// expanded into members in a working copy, which is de-duplicated and written as Assigned
        /// for manual activities. Excluded resources are written as Excluded for manual activities.
        /// When advanced rules use sequential assignment and alreadyExist is false, sequence
        /// entries are written from the original usableResources.
        /// </summary>
        public void AddLiveActivityResourceEntries(LiveActivity liveActivity, ActivityResourceCollection usableResources, string variableOwnerId, bool alreadyExist, ProcessType processType)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

            ArgumentValidator.ValidateForNotNull("usableResources", usableResources);

            #endregion

            AdvancedWorkflowRules advancedWorkflowRules = new AdvancedWorkflowRules();
            // Unpacks the activity's advanced rule value into the UseResourceSettings and
            // SequentialActivityAssignment flags, which are read twice below.
            advancedWorkflowRules.SetUseAdvWorkflowRules(liveActivity.UseAdvancedWorkflowRules);

            if (usableResources.Count > 0)
            {
                // The working copy starts as every usable resource. Role entries are removed from
                // it and replaced by members as each resource is processed, while usableResources
                // itself is only iterated.
                ActivityResourceCollection seqActivityResourceCollection = new ActivityResourceCollection();
                seqActivityResourceCollection.AddRange(usableResources);
                if (advancedWorkflowRules.UseResourceSettings && advancedWorkflowRules.SequentialActivityAssignment && (!alreadyExist))
                {
                    WorkflowRulesEvaluator workflowRulesEvaluator = new WorkflowRulesEvaluator();
                    // For an activity not yet existing with sequential assignment, the evaluator
                    // adjusts the working copy from usableResources before roles are expanded.
                    workflowRulesEvaluator.GetLatestSeqResources(usableResources, seqActivityResourceCollection);
                }
                foreach (ActivityResource usableResource in usableResources)
                {
                    ActivityResource activityResource = new ActivityResource();
                    activityResource = usableResource;
                    // Non-role entries stay in the working copy as they are;
                    // ProcessRolesInActivityResource replaces each role entry.
                    ProcessRolesInActivityResource(activityResource, variableOwnerId, seqActivityResourceCollection, processType);
                }

                if (seqActivityResourceCollection is not null && !liveActivity.Automatic)
                {
                    ActivityResourceCollection distinctSeqResources = new ActivityResourceCollection();
                    // DistinctActivityResourceComparer drops entries it treats as equal. A
                    // resource reached twice, directly and through a role, can then be written
                    // once.
                    distinctSeqResources.AddRange(seqActivityResourceCollection.Distinct(new DistinctActivityResourceComparer()));

                    AddLiveActivityResources(liveActivity.Identity, distinctSeqResources, ResourceStatus.Assigned);
                }
            }

            // Excluded resources are written even when usableResources is empty, but, like
            // assigned ones, only for manual activities.
            if (liveActivity.ExcludedResources is not null && liveActivity.ExcludedResources.Count > 0 && !liveActivity.Automatic)
            {
                AddLiveActivityResources(liveActivity.Identity, liveActivity.ExcludedResources, ResourceStatus.Excluded);
            }

            // Sequence entries use the original usableResources, not the role-expanded copy, keyed
            // by job id, node id and embedded process count.
            if (advancedWorkflowRules.UseResourceSettings && advancedWorkflowRules.SequentialActivityAssignment && (!alreadyExist))
            {
                JobProcessor jobProcessor = new JobProcessor();
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = liveActivity.Identity.JobId;
                // Write to jobsequentialresources table
                jobProcessor.WriteLiveNodeResourceSequenceEntries(jobIdentity,
                                                                    liveActivity.Identity.NodeId,
                                                                    liveActivity.Identity.EmbeddedProcessCount, usableResources);
            }
        }

        /// <summary>
        /// Adds a resource with ServerId to the list of live activity resources
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="resourceIdentityCollectionWithServerIds">Collection of resource identities With Server IDs.</param>
        public void AddLiveActivityResourcesWithServerIds(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollectionWithServerIds)
        {
            #region Validate Input

            // Uses the same checks and the same advanced-rules refusal as
            // AddLiveActivityResources; only the repository call differs, passing identities that
            // carry server ids.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);

            #endregion

            string jobId = jobActivityIdentity.JobId;
            short nodeId = jobActivityIdentity.NodeId;
            short embeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;

            JobWriter jobWriter = new JobWriter();

            if (jobWriter.DoesLiveActivityUseAdvancedRules(jobActivityIdentity))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputCannotBeAddedToAdvancedRuleActivity);
            }

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateJobRepository().AddLiveActivityResourcesWithServerIds(jobId, nodeId, embeddedProcessCount, resourceIdentityCollectionWithServerIds);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes a resource from the list of live activity resources
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="resourceIdentityCollection">Collection of resource identities.</param>
        public void DeleteLiveActivityResources(JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);

            #endregion

            JobWriter jobWriter = new JobWriter();
            string jobId = jobActivityIdentity.JobId;
            short nodeId = jobActivityIdentity.NodeId;
            short embeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;

            // Deleting is refused for advanced-rule activities with the same error code that
            // adding uses.
            if (jobWriter.DoesLiveActivityUseAdvancedRules(jobActivityIdentity))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputCannotBeAddedToAdvancedRuleActivity);
            }

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {

                RepositoryFactory.CreateJobRepository().DeleteLiveActivityResources(jobId, nodeId, embeddedProcessCount, resourceIdentityCollection);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes a resource from the list of live activity resources using resourceId
        /// This is used to delete invalid resources using their Id
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="resourceIdentity">Resources's identity.</param>
        public void DeleteLiveActivityResourceUsingResourceId(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            #region Validate Input

            // Unlike the collection-based delete, this one makes no advanced-rules check, and
            // resourceIdentity is passed on unchecked.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);

            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().DeleteLiveActivityResourceUsingResourceId(jobActivityIdentity, resourceIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Changes the status of live activity using original status to a new status using sub nodeId.
        /// </summary>
        public void ChangeStatusFromToUsingSubNodeId(string jobId, short embeddedProcessCount, short nodeId, short subNodeId, LiveActivityStatus originalStatus, LiveActivityStatus newStatus)
        {
            // No argument is validated here; all six values go straight to the repository.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().ChangeStatusFromToUsingSubNodeId(jobId, embeddedProcessCount, nodeId, subNodeId, originalStatus, newStatus);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update IntegrationMetaDataId for .NET activity for IntegrationNode
        /// </summary>
        public void UpdateDotNetActivityForIntegrationNode(IntegrationActivityDetails integrationActivityDetails, IntegrationSiteIdDetailsCollection siteIdDetails)
        {
            #region Validate Input

            // Both arguments are required; the integration details and site id details are passed
            // together to the repository.
            ArgumentValidator.ValidateForNotNull("integrationActivityDetails", integrationActivityDetails);
            ArgumentValidator.ValidateForNotNull("siteIdDetails", siteIdDetails);

            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdateDotNetActivityForIntegrationNode(integrationActivityDetails, siteIdDetails);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Update ActivityStatus for .NET activity for ReadyForReview
        /// </summary>
        public void UpdateDotNetActivityForReadyForReviewNodes()
        {
            // Takes no arguments; the repository selects the activities to update.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdateDotNetActivityForReadyForReviewNodes();

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Changes a process node's design-time priority, then deletes the process's cached map
        /// data in the same scope, so a cached map does not keep the old value.
        /// </summary>
        public void UpdatePriorityForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, short priority)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("priority", priority);
            ArgumentValidator.ValidateForNotNull("NodeId", nodeIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdatePriorityForActivity(processIdentity, nodeIdentity, priority);
                // Runs inside the same scope as the priority update, so both writes belong to one
                // transaction.
                RepositoryFactory.CreateProcessRepository().DeleteCachedMapData(processIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Same pattern as UpdatePriorityForActivity, for the node's target due date: update, then
        /// delete the process's cached map data.
        /// </summary>
        public void UpdateTargetDueDateForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("duration", duration);
            ArgumentValidator.ValidateForNotNull("NodeId", nodeIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdateTargetDueDateForActivity(processIdentity, nodeIdentity, duration);
                RepositoryFactory.CreateProcessRepository().DeleteCachedMapData(processIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Same pattern for the node's target duration: update, then delete the process's cached
        /// map data in the same scope.
        /// </summary>
        public void UpdateTargetDurationForActivity(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration)
        {

            #region Validate Input

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("duration", duration);
            ArgumentValidator.ValidateForNotNull("NodeId", nodeIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdateTargetDurationForActivity(processIdentity, nodeIdentity, duration);
                RepositoryFactory.CreateProcessRepository().DeleteCachedMapData(processIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the status of the live activity.
        /// </summary>
        public void UpdateLiveActivityStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus newStatus)
        {
            #region Validate Input

            // Sets the live activity's status directly, without comparing it with the current
            // status.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdateLiveActivityStatus(jobActivityIdentity, newStatus);
                transactionScope.Complete();
            }
        }
        /// <summary>
        /// Updates the previous status of the live activity.
        /// </summary>
        public void UpdateLiveActivityPreviousStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus newStatus)
        {
            #region Validate Input

            // Writes the given status as the live activity's previous status, not its current one.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdateLiveActivityPreviousStatus(jobActivityIdentity, newStatus);
                transactionScope.Complete();
            }
        }
        /// <summary>
        ///Updates the live activity priority on the fly.
        /// </summary>
        public void UpdateActivityPriority(JobActivityIdentity jobActivityIdentity, short activityPriority)
        {
            #region Validate Input

            // ValidatePriority applies the priority range rule to activityPriority before the job
            // repository is called.
            ArgumentValidator.ValidateForNotNull("liveActivity", jobActivityIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

            ArgumentValidator.ValidatePriority("Priority", activityPriority);

            ArgumentValidator.ValidateForNotNull("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);

            ArgumentValidator.ValidateForNotNull("NodeId", jobActivityIdentity.NodeId);
            #endregion


            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateJobRepository().UpdateActivityPriority(jobActivityIdentity, activityPriority);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Allocates the activity to the resource.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity object.</param>
        /// <param name="callerResourceIdentity">Resource identity of the caller.</param>
        public void AllocateActivity(ResourceIdentity resourceIdentity, JobActivityIdentity jobActivityIdentity, ResourceIdentity callerResourceIdentity)
        {
            #region Validate Input

            // NodeId and EmbeddedProcessCount must not be negative; 0 is allowed.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);

            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            ArgumentValidator.ValidateForNotNull("callerResourceIdentity", callerResourceIdentity);

            #endregion

            // if resourceIdentity.Id is not null or empty, replace the existing live activity resources with it.
            if (!string.IsNullOrEmpty(resourceIdentity.Id))
            {
                // With a non-empty id, the resource must exist, and the activity's live resources
                // are then replaced by that single resource. This replacement runs before this
                // method's scope opens, so only a caller's ambient transaction, if any, covers it.
                if (!RepositoryFactory.CreateResourceRepository().ValidateResourceId(resourceIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputResourceDoesNotExist);
                }

                //Add the assignee as well to resources list
                ResourceIdentityCollection replacementLiveActivityResources = new ResourceIdentityCollection();
                replacementLiveActivityResources.Add(resourceIdentity);

                JobWriter jobWriter = new JobWriter();
                jobWriter.ReplaceLiveActivityResources(jobActivityIdentity, replacementLiveActivityResources);
            }

            //As this method will be called very heavily, avoid calling this method via property Resource.ActivityRepository.
            //Get ActivityRepository object once and store the reference locally
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            // Update live_activity_table
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Assigned and Ready are passed as the from and to statuses. A result of zero or
                // less means no row changed, and the call fails with
                // DBFailureReAssignedActivityInWrongState before any audit entry is written.
                if (activityRepository.ChangeStatusOfActivityFromTo(jobActivityIdentity, LiveActivityStatus.Assigned, LiveActivityStatus.Ready, false) <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DBFailureReAssignedActivityInWrongState);
                }
                AuditWriter auditWriter = new AuditWriter();
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.ActivityReAssigned, resourceIdentity);
                // Audit details are job id, node id, embedded process count and the new resource
                // id. The entry is attributed to resourceIdentity, not to the caller.
                object[] activityDetails = { jobActivityIdentity.JobId, jobActivityIdentity.NodeId, jobActivityIdentity.EmbeddedProcessCount, resourceIdentity.Id };

                auditWriter.AddAuditEntry(auditEntry, activityDetails);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Allocates the activities.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object.</param>
        /// <param name="jobActivityIdentityCollection">JobActivityIdentityCollection object.</param>
        public void AllocateActivities(ResourceIdentity resourceIdentity, JobActivityIdentityCollection jobActivityIdentityCollection, ResourceIdentity callerResourceIdentity)
        {
            #region Validate Input
            // Only the collection is checked here; each AllocateActivity call checks its own
            // arguments.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentityCollection", jobActivityIdentityCollection);
            #endregion

            // One outer scope wraps every allocation, so each inner Required scope joins it. A
            // failing activity rolls back the whole batch, including activities allocated earlier
            // in the loop.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                foreach (JobActivityIdentity jobActivityIdentity in jobActivityIdentityCollection)
                {
                    AllocateActivity(resourceIdentity, jobActivityIdentity, callerResourceIdentity);
                }
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes live activities from associated jobs collection
        /// </summary>
        /// <param name="jobIdentity">A single case JobIdentity.</param>
        /// <param name="associatedJobs">A collection of case JobIdentities.</param>
        public void DeleteAllActivitiesFromAssociatedJobs(JobIdentity jobIdentity, JobIdentityCollection associatedJobs)
        {
            #region Validate Input
            // The case job id must be non-empty; the associated jobs collection is passed on as
            // given.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobIdentityCollection", associatedJobs);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            #endregion

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            string jobId = jobIdentity.Id;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activityRepository.DeleteAllActivitiesFromAssociatedJobs(jobId, associatedJobs);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Reassigns the activity to another resource.
        /// </summary>
        ///<param name="originalResource">Reassign from original resource.</param>
        /// <param name="newResource">New resource.</param>
        /// <param name="jobActivityIdentity">Job activity identity of the activity to reassign.</param>
        /// <param name="loggedOnResource">Logged on Resource Identity.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ReAssignActivity(ResourceIdentity originalResource,
            ResourceIdentity newResource,
            JobActivityIdentity jobActivityIdentity,
            ResourceIdentity loggedOnResource)
        {
            #region Validate Input

            // Moves one live activity from one resource to another, expanding the new resource
            // into role members when it is a role, and audits under the logged-on resource.
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);

            ArgumentValidator.ValidateForNotNull("newResource", newResource);

            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            #endregion

            //Cannot reassign activities to same person.
            if (string.Compare(originalResource.Id, newResource.Id, StringComparison.Ordinal) == 0)
            {
                // Ids are compared ordinally, so ids that differ only in letter case count as
                // different resources.
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.InvalidInputCannotAllocateSamePerson));
            }

            ResourceReader resourceAccessor = new ResourceReader();

            ResourceIdentityCollection roleMembers = new ResourceIdentityCollection();
            // When the new resource is a role, its members are passed to the repository; otherwise
            // an empty collection is passed.
            if (resourceAccessor.GetResourceType(newResource).ResourceType == ResourceType.Role)
            {
                roleMembers = resourceAccessor.GetMembersOfRole(new RoleIdentity { Id = newResource.Id });
            }

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The repository returns the audit detail values for the reassignment. They are
                // logged under the logged-on resource rather than either of the two resources
                // involved.
                object[] activities = RepositoryFactory.CreateJobRepository().ReAssignActivityToResource(originalResource, newResource, roleMembers, jobActivityIdentity);

                AuditEntry auditEntry = new AuditEntry(AuditEntryType.ManagerReAssignedActivity, loggedOnResource);

                AuditWriter auditWriter = new AuditWriter();

                auditWriter.AddAuditEntry(auditEntry, activities);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the activity for a given activity Id
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity.</param>
        public void DeleteJobActivity(JobActivityIdentity jobActivityIdentity)
        {
            #region Validate Input

            // Deletes the live activity named by the identity inside a Required scope.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            #endregion

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activityRepository.DeleteJobActivity(jobActivityIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes the activity for a given activity SubNodeiD
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity.</param>
        public void DeleteActivityUsingSubNodeId(JobActivityIdentity jobActivityIdentity)
        {
            #region Validate Input

            // Same as DeleteJobActivity, but the repository picks the row by the identity's
            // sub-node id.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            #endregion

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activityRepository.DeleteActivityUsingSubNodeId(jobActivityIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Save the activity DO.
        /// </summary>
        /// <param name="jobActivityIdentity">Jobactivity identity.</param>
        /// <param name="resource">Resource Identity.</param>
        /// <param name="savedActivity">Saved Activity.</param>
        /// <param name="alreadySaved">Already activity saved.</param>
        public void SaveActiveActivity(JobActivityIdentity jobActivityIdentity, ResourceIdentity resource, SavedActivity savedActivity, bool alreadySaved)
        {
            #region Validate Input
            // Validates the identity, resource and saved activity, then passes alreadySaved
            // through unchanged.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateForNotNull("resource", resource);

            ArgumentValidator.ValidateForNotNull("savedActivity", savedActivity);

            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            #endregion

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The repository receives identity, resource, saved activity and the alreadySaved
                // flag in one call.
                activityRepository.SaveActivity(jobActivityIdentity, resource, savedActivity, alreadySaved);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes Live activities using status.
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity.</param>
        /// <param name="status">Activity status.</param>
        public void DeleteLiveActivityResourcesUsingStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status)
        {
            // The identity is split into job id, embedded process count and node id for the
            // repository call.
            ArgumentValidator.ValidateForNotNull("job activity idnetity", jobActivityIdentity);
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activityRepository.DeleteLiveActivityResourcesUsingStatus(jobActivityIdentity.JobId, jobActivityIdentity.EmbeddedProcessCount, jobActivityIdentity.NodeId, status);
                transactionScope.Complete();
            }
        }
        /// <summary>
        /// Deletes live activity sequence entries for the activity using resourceOrder, which is
        /// passed without a range check.
        /// </summary>
        public void DeleteOldLASequenceUsingOrderNo(JobActivityIdentity jobActivityIdentity, short resourceOrder)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activityRepository.DeleteOldLASequenceUsingOrderNo(jobActivityIdentity, resourceOrder);
                transactionScope.Complete();
            }
        }
        /// <summary>
        /// Gets the take from job.
        /// </summary>
        /// <returns>JobActivity object.</returns>
        public JobActivity TakeActivityFromJob(ResourceIdentity resource, JobActivityIdentity jobActivityIdentity)
        {
            #region Validate Input

            // Takes the activity for the resource, reading variables as a data dictionary, and
            // audits the take against a fixed resource id.
            ArgumentValidator.ValidateForNotNull("resource", resource);

            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            #endregion

            JobActivity jobActivity = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                bool jobTaken = false;
                try
                {
                    // DataFormat.DataDictionary means InternalTakeActivity does not convert
                    // complex input values to arrays.
                    jobActivity = InternalTakeActivity(resource, jobActivityIdentity, DataFormat.DataDictionary);
                    jobTaken = true;
                }
                catch (UserException ex)
                {
                    // A failure with DBFailureReAssignedActivityInWrongState is swallowed. The
                    // method then returns null, writes no audit entry and still completes the
                    // scope. Every other UserException propagates.
                    if (ex.ErrorCode != ErrorCode.DBFailureReAssignedActivityInWrongState)
                    {
                        throw;
                    }
                }
                finally
                {

                    // These two shared flags are reset to these values on every path, whether the
                    // take succeeded or failed.
                    TenantWorkerSettings.TreatDataObjectListAsComplex = false;
                    TenantWorkerSettings.AddHeaderToDataObjectListField = true;
                }

                if (jobTaken)
                {
                    // The audit entry is attributed to a fixed resource id, not to the resource
                    // that took the activity.
                    AuditExecutor.AddJobActivityNameAuditLog(AuditEntryType.JobTakenFromQueue, jobActivity.ActivityName,
                                    jobActivity.JobId, new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" });
                }

                transactionScope.Complete();
            }
            return jobActivity;
        }

        /// <summary>
        /// Takes the pending activity.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns></returns>
        public JobActivity TakePendingActivity(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity, DataFormat dataFormat)
        {
            #region Validate Input

            // Takes the activity for the resource in the requested data format. A wrong-state
            // failure is turned into a different user error, and tenant history is recorded for
            // automatic activities.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);

            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);

            #endregion

            JobActivity jobActivity = null;
            bool jobTaken = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                try
                {
                    // The caller's dataFormat decides whether complex input values are converted
                    // for Xml or Json.
                    jobActivity = InternalTakeActivity(resourceIdentity, jobActivityIdentity, dataFormat);
                    jobTaken = true;
                }
                catch (UserException ex)
                {
                    // A wrong-state failure is rethrown as InvalidInputActivityAvailable with the
                    // original as its inner exception; any other UserException propagates
                    // unchanged.
                    if (ex.ErrorCode == ErrorCode.DBFailureReAssignedActivityInWrongState)
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputActivityAvailable, ex);
                    throw;
                }
                finally
                {

                    TenantWorkerSettings.TreatDataObjectListAsComplex = false;
                    TenantWorkerSettings.AddHeaderToDataObjectListField = true;
                }

                // jobActivity is non-null here, because every failed take has already thrown. An
                // activity with an empty name gets no JobTakenFromQueue entry.
                if (jobTaken && !string.IsNullOrEmpty(jobActivity.ActivityName))
                {
                    // Only create the audit entry when the XQE server is taking a Submit DO / Task.
                    AuditExecutor.AddJobActivityNameAuditLog(AuditEntryType.JobTakenFromQueue, jobActivity.ActivityName,
                                    jobActivity.JobId, resourceIdentity);
                }

                transactionScope.Complete();
            }

            // After the commit, the caller's identity is marked automatic or not from the taken
            // activity's live type, and that flag gates the history record.
            jobActivityIdentity.Automatic = Enums.IsActivityAutomatic(jobActivity.LiveActivityType);

            if (GlobalSettings.ShouldRecordActivityHistory() && jobActivityIdentity.Automatic)
            {
                TenantActivityHistoryProcessor activityHistoryProcessor = new TenantActivityHistoryProcessor();
                activityHistoryProcessor.AddTenantActHistoryForTakenAct(jobActivity, ApplicationSettings.TenantCode, GlobalSettings.MachineName,
                    ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
            }

            return jobActivity;
        }

        /// <summary>
        /// Takes an activity from job for the resource given and the job activity identity
        /// </summary>
        /// <param name="jobActivityIdentity">the job activity identity</param>
        /// <param name="resourceIdentity">the resource that is trying to take the activity</param>
        /// <returns>the activity being taken</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reofferBefore", Justification = "This is Ok as part of port.")]
        public JobActivity TakeAnyActivity(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            #region Validate Input

            // Takes the activity for the resource as a data dictionary and audits the take against
            // the same fixed resource id as TakeActivityFromJob.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

            #endregion

            JobActivity jobActivity = null;
            bool jobTaken = false;
            bool noActivitiesTakeable = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                try
                {
                    if (!noActivitiesTakeable)
                    {
                        jobActivity = InternalTakeActivity(resourceIdentity, jobActivityIdentity, DataFormat.DataDictionary);
                        jobTaken = true;
                    }
                }
                catch (UserException ex)
                {
                    // Only these two error codes are rethrown. When the catch does not rethrow,
                    // jobTaken stays false, so no audit entry is written and null is returned.
                    if (ex.ErrorCode == ErrorCode.DBFailureNoAvailableActivities ||
                        ex.ErrorCode == ErrorCode.DBFailureReAssignedActivityInWrongState)
                    {
                        throw;
                    }
                }
                finally
                {
                    TenantWorkerSettings.TreatDataObjectListAsComplex = false;
                    TenantWorkerSettings.AddHeaderToDataObjectListField = true;
                }

                if (jobTaken)
                {
                    // Same fixed resource id as in TakeActivityFromJob.
                    AuditExecutor.AddJobActivityNameAuditLog(AuditEntryType.JobTakenFromQueue, jobActivity.ActivityName,
                                    jobActivity.JobId, new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" });
                }
                transactionScope.Complete();
            }

            return jobActivity;
        }

        /// <summary>
        /// Locks the next available activities matching the filter for the resource, resolving a
        /// thread pool by name first when needed. Afterwards, history is recorded for the automatic
        /// ones.
        /// </summary>
        public LockedActivityCollection LockActivities(ResourceIdentity resourceIdentity, LockActivitiesFilter activityFilter)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            #endregion

            LockedActivityCollection lockedActivities = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Get next available activities and lock them
                if (activityFilter.PoolId < -1 &&
                    !string.IsNullOrEmpty(activityFilter.PoolName))
                {
                    ServerReader serverReader = new ServerReader();
                    // A PoolId below -1 together with a pool name means the pool is found by name.
                    // For example, PoolId -2 with a name set triggers the lookup, while -1 or
                    // higher is used as given. A lookup that still yields below -1 throws
                    // DBInvalidThreadPoolId. The resolved id is written back into the caller's
                    // filter.
                    activityFilter.PoolId = serverReader.GetThreadPoolIdFromName(activityFilter.PoolName);

                    if (activityFilter.PoolId < -1)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DBInvalidThreadPoolId);
                    }
                }

                // The repository both selects and locks the activities inside this scope.
                lockedActivities = RepositoryFactory.CreateActivityRepository().LockActivities(resourceIdentity, activityFilter);

                transactionScope.Complete();
            }

            // History is limited to the automatic activities in the locked set. If none are
            // automatic, no history call is made.
            if (GlobalSettings.ShouldRecordActivityHistory() && lockedActivities.Count > 0)
            {
                LockedActivityCollection filteredActivities = new LockedActivityCollection();
                filteredActivities.AddRange(lockedActivities.FindAll(i => i.Automatic));

                if (filteredActivities.Count > 0)
                {
                    TenantActivityHistoryProcessor activityHistoryProcessor = new TenantActivityHistoryProcessor();
                    activityHistoryProcessor.AddTenantActHistoryForLockedAct(filteredActivities, ApplicationSettings.TenantCode, GlobalSettings.MachineName,
                        ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
                }
            }

            return lockedActivities;
        }

        /// <summary>
        /// Passes the filter and the timeout in minutes to the repository unchecked, and returns
        /// the activities it reset.
        /// </summary>
        public LiveActivityCollection ResetTimedOutActivities(LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes)
        {
            LiveActivityCollection activitiesReset = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activitiesReset = RepositoryFactory.CreateActivityRepository().
                        ResetTimedOutActivities(activityFilter, activityTimeoutIntervalInMinutes);
                transactionScope.Complete();
            }

            return activitiesReset;
        }

        /// <summary>
        /// Creates the activity.
        /// </summary>
        /// <param name="activityOfType">ActivityOfType object.</param>
        public void CreateActivityOfType(ActivityOfType activityOfType)
        {
            #region Validate Input

            // Adds a system live activity of the requested type to a job that is Ready, using the
            // job's parent process for data binding.
            ArgumentValidator.ValidateForNotNull("activityOfType", activityOfType);

            ArgumentValidator.ValidateForNotNull("JobIdentity", activityOfType.JobIdentity);

            ArgumentValidator.ValidateForNotNull("UsableResources", activityOfType.UsableResources);

            #endregion

            JobWriter jobWriter = new JobWriter();
            // The job is set to Executing with zero cost before its information is read.
            jobWriter.UpdateJobStatus(activityOfType.JobIdentity, JobStatus.Executing, 0);

            JobSummary job = jobWriter.GetJobInformation(activityOfType.JobIdentity.Id);
            // Throws InvalidInputCannotBeAdded when the job cannot be read or the status read back
            // is not Ready.
            if (job is null || (job.JobStatus != JobStatus.Ready))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputCannotBeAdded);
            }

            //for adding live activity for system activity we need process identity for the data binding
            ProcessIdentity processIdentity = new ProcessIdentity();
            // Id and version come from the job's parent process fields, while the name comes from
            // the job's ProcessName.
            processIdentity.Id = job.ParentProcessId;
            processIdentity.Version = job.ParentProcessVersion;
            processIdentity.Name = job.ProcessName;

            //gets the liveResources from the Activity of type
            ResourceReader resourceReader = new ResourceReader();
            // The usable resources are turned into live resource entries before the scope opens.
            ActivityResourceCollection activityOfTypeLiveResources = resourceReader.SetupLiveActivityResources(activityOfType.UsableResources);

            //addlive activity
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The repository's result is narrowed with Convert.ToInt16, which throws
                // OverflowException above 32767, before it goes to the LiveActivity constructor.
                int maxNodeId = RepositoryFactory.CreateActivityRepository().RetrieveMaxNodeId(processIdentity, activityOfType.JobIdentity, activityOfType.LiveActivityType);

                ResourceIdentity genericResourceIdentity = new ResourceIdentity();
                // The creator passed to AddLiveActivity is a fixed resource id, not a
                // caller-supplied resource.
                genericResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD10";

                RagStatus ragStatus = new RagStatus();
                // All four SLA thresholds are zero-length durations.
                ragStatus.SlaStatus2Threshold = Duration.ConvertFromSeconds(0);
                ragStatus.SlaStatus3Threshold = Duration.ConvertFromSeconds(0);
                ragStatus.SlaStatus4Threshold = Duration.ConvertFromSeconds(0);
                ragStatus.SlaStatus5Threshold = Duration.ConvertFromSeconds(0);
                LiveActivity liveActivity = new LiveActivity(activityOfType, Convert.ToInt16(maxNodeId), processIdentity, activityOfTypeLiveResources);
                // A non-empty SkinId replaces the activity's DataProcessId; otherwise the value
                // set by the constructor stays.
                if (job.SkinId is not null && job.SkinId.Length > 0)
                {
                    liveActivity.DataProcessId = job.SkinId;
                }
                // TaldeRoId is set to the job id and is also passed separately to AddLiveActivity
                // below.
                liveActivity.TaldeRoId = activityOfType.JobIdentity.Id;
                liveActivity.JobExpectedFinishTime = job.DueDate;
                ActivityProcessor activityProcessor = new ActivityProcessor();

                activityProcessor.AddLiveActivity(genericResourceIdentity,
                                                    activityOfType.JobIdentity,
                                                    false, false, liveActivity.TaldeRoId, ragStatus, liveActivity, false, true, activityOfType.DueDate, null, false, ProcessType.Default);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add a sequential resource to a live activity.
        /// </summary>
        /// <param name="jobActivity">Natural key of the activity that has sequential resource assignment.</param>
        /// <param name="resource">Resource to be added</param>
        public void AddLiveActivitySequentialResource(JobActivityIdentity jobActivity, ActivityResource resource)
        {
            // No argument checks; the activity identity and the resource go straight to the
            // repository.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().AddLiveActivitySequentialResource(jobActivity, resource);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes all the LiveActivity sequence entries.
        /// </summary>
        /// <param name="jobId">Job id.</param>
        /// <param name="embeddedProcessCount">Embedded Process count.</param>
        /// <param name="nodeId">Node id.</param>
        public void DeleteAllLASequenceEntries(string jobId, short embeddedProcessCount, short nodeId)
        {
            // Deletes every sequence entry for the node given by job id, embedded process count
            // and node id.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().DeleteAllLASequenceEntries(jobId, embeddedProcessCount, nodeId);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Takes the live activity for the resource and reads what is needed to perform it: its
        /// input and output variables and, for the automatic types, the node settings. Runs in the
        /// caller's transaction.
        /// </summary>
        /// <param name="resourceIdentity">The resource taking the activity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="dataFormat">The format complex variable values are returned in.</param>
        /// <returns>The taken activity.</returns>
        private JobActivity InternalTakeActivity(ResourceIdentity resourceIdentity, JobActivityIdentity jobActivityIdentity, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            // A missing live row is reported as DBFailureNoAvailableActivities, one of the codes
            // TakeAnyActivity rethrows.
            LiveActivity liveActivity = RepositoryFactory.CreateActivityRepository().GetLiveActivity(jobActivityIdentity);
            if (liveActivity == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DBFailureNoAvailableActivities);
            }

            // The live row's design-time type, which GetLiveActivity does not read.
            liveActivity.DesignTimeType = RepositoryFactory.CreateActivityRepository().GetActivityDetails(jobActivityIdentity, false).DesignTimeType;

            // The repository claims the row for the resource; it throws when another resource
            // holds it or the resource's security level does not reach it.
            liveActivity.PerformingResource = resourceIdentity;
            RepositoryFactory.CreateActivityRepository().TakePendingActivity(liveActivity, new ResourceSummaryCollection());

            // The returned JobActivity is marked Active locally; its live type, design-time type
            // and sub-node id are copied from the live row.
            JobActivity jobActivity = new JobActivity(liveActivity);
            jobActivity.Status = LiveActivityStatus.Active;
            jobActivity.LiveActivityType = liveActivity.ActivityType;
            jobActivity.DesignTimeType = liveActivity.DesignTimeType;
            jobActivity.SubNodeId = liveActivity.SubNodeId;
            // Variables belong to the sub-job when the identity names one, and otherwise to the
            // live activity's job.
            jobActivity.VariableOwnerId = string.IsNullOrEmpty(jobActivityIdentity.SubJobId) ? liveActivity.Identity.JobId : jobActivityIdentity.SubJobId;
            jobActivity.InputOutputVariables = new VariableReader().GetActivityInputOutputVariables(null, jobActivityIdentity, true, VariableInputOutput.InputOutput, true, resourceIdentity);
            // Only Xml and Json requests convert complex input values to arrays. Other formats
            // keep the values as read, and output variables are never converted here.
            if (dataFormat == DataFormat.Xml || dataFormat == DataFormat.Json)
            {
                VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobActivity.InputOutputVariables.InputVariables, dataFormat);
            }

            // The job's own process (the parent of an embedded one) and its case: a job in no case
            // is its own (JOB.ASSOCIATED_CASE_ID).
            JobSummary jobSummary = new JobReader().GetProcessDetails(new JobIdentity { Id = liveActivity.Identity.JobId, EmbeddedProcessCount = liveActivity.Identity.EmbeddedProcessCount }, false);
            // When the job has no separate parent process name, the parent identity reuses the
            // job's own process name.
            jobActivity.ParentProcess = new ProcessIdentity { Id = jobSummary.ParentProcessId, Version = jobSummary.ParentProcessVersion, Name = string.IsNullOrEmpty(jobSummary.ParentProcessName) ? jobSummary.ProcessName : jobSummary.ParentProcessName };
            jobActivity.Process.Name = jobSummary.ProcessName;
            jobActivity.AssociatedCaseId = jobSummary.AssociatedCaseId;

            ProcessReader processReader = new ProcessReader();
            ProcessIdentity process = jobActivity.Process;
            short nodeId = jobActivity.NodeId;
            ProcessSummary processSummary = new ProcessSummary(process);
            // An activity's settings are read by its node id and name.
            T OfNode<T>(T node) where T : Node
            {
                // Sets the captured nodeId and the activity's name on the node and returns the
                // same node, so each case below can build, stamp and assign it in one expression.
                node.Identity.Id = nodeId;
                node.Identity.Name = jobActivity.ActivityName;
                return node;
            }

            // Activity types with no case here get no type-specific settings, only the variables
            // and process details set above.
            switch (liveActivity.ActivityType)
            {
                case LiveActivityType.AutoDotNet:
                case LiveActivityType.ManualDotNet:
                    jobActivity.DotNetActivity = processReader.GetDotNetInfo(process.Id, process.Version, nodeId);
                    // A .NET activity's variables are all stored as outputs (017
                    // AddNonStandardActivityVariables); its method reads them as inputs too.
                    jobActivity.InputOutputVariables.InputVariables.AddRange(jobActivity.InputOutputVariables.OutputVariables.Where(v => jobActivity.InputOutputVariables.InputVariables.FindVariable(v.Identity.Id) == null).ToList());
                    break;
                case LiveActivityType.AutoScript:
                case LiveActivityType.ManualScript:
                    jobActivity.ScriptActivity = OfNode(new ScriptActivity(processSummary));
                    RepositoryFactory.CreateActivityRepository().GetScriptActivity(jobActivity.ScriptActivity);
                    break;
                case LiveActivityType.AutoCSharp:
                case LiveActivityType.ManualCSharp:
                    jobActivity.CSharpScriptActivity = OfNode(new CSharpScriptActivity(processSummary));
                    RepositoryFactory.CreateActivityRepository().GetCSharpScriptActivity(jobActivity.CSharpScriptActivity);
                    break;
                case LiveActivityType.AutoVBNet:
                case LiveActivityType.ManualVBNet:
                    jobActivity.VBDotNetScriptActivity = OfNode(new VBDotNetScriptActivity(processSummary));
                    RepositoryFactory.CreateActivityRepository().GetVBDotNetScriptActivity(jobActivity.VBDotNetScriptActivity);
                    break;
                case LiveActivityType.AutoXml:
                case LiveActivityType.ManualXml:
                    // The Xml activity also receives the job's case id before GetXmlActivity fills
                    // it, called with true.
                    jobActivity.XmlActivity = OfNode(new DalsaTix.Core.Model.Activities.XmlActivity(processSummary));
                    jobActivity.XmlActivity.AssociatedCaseId = jobActivity.AssociatedCaseId;
                    processReader.GetXmlActivity(jobActivity.XmlActivity, true);
                    break;
                case LiveActivityType.AutoWebService:
                case LiveActivityType.ManualWebService:
                    jobActivity.WebServiceActivity = processReader.GetWebServiceInfo(process, nodeId);
                    break;
                // All three create-job types share one reader call, made with two true flags.
                case LiveActivityType.AutoCreateNewJob:
                case LiveActivityType.ManualCreateNewJob:
                case LiveActivityType.AutoCreateNewSubJob:
                    jobActivity.CreateNewJobActivity = processReader.GetCreateNewJobInfo(process, nodeId, true, true);
                    break;
                case LiveActivityType.AutoSleep:
                    jobActivity.SleepPeriodInSeconds = processReader.GetSleepInfo(process, nodeId);
                    break;
                case LiveActivityType.AutoGetJobVariableNode:
                    jobActivity.JobVariableActivity = processReader.GetJobVariableNodeInfo(process, nodeId);
                    break;
            }

            return jobActivity;
        }

        /// <summary>
        /// Internals the take pending activity.
        /// </summary>
        /// <param name="logOnUser">The log on user.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        public JobActivity InternalTakePendingActivity(ResourceIdentity logOnUser, JobActivityIdentity jobActivityIdentity, DataFormat dataFormat)
        {
            #region Validate Input

            // Takes a pending activity through TakePendingActivity on a new ActivityWriter,
            // retrying when the database reports a serialization error.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ArgumentValidator.ValidateForNotNull("logOnUser", logOnUser);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", logOnUser.Id);

            #endregion

            #region Get activity for job (retry X number of times if DB locked)

            JobActivity jobActivity = null;

            // MaxActivityRetryCount bounds the attempts. With 3, a serialization error on each try
            // counts down 2, 1, 0, and the third failure throws DBObjectLocked wrapping it. A
            // count of 0 or less skips the loop and returns null.
            long maxRetryCount = ApplicationSettings.MaxActivityRetryCount;

            bool retryActivity = true;
            // Each TakePendingActivity call opens its own Required scope, so every retry starts a
            // fresh scope unless a caller holds an ambient transaction.
            ActivityWriter jobAccessor = new ActivityWriter();
            while ((maxRetryCount > 0) && (retryActivity))
            {
                // Try to get activity
                try
                {
                    // Cleared before each try, so only a serialization error keeps the loop going;
                    // any other UserException is rethrown at once.
                    retryActivity = false;

                    jobActivity = jobAccessor.TakePendingActivity(jobActivityIdentity, logOnUser, dataFormat);
                }
                catch (UserException exception)
                {
                    if (exception.ErrorCode == ErrorCode.DBFailureSerializationError)
                    {
                        // an XQuisite object is already being worked on, retry taking the activity
                        retryActivity = true;

                        // The pause, cast to int, happens before the count is decremented, so the
                        // last failure also waits before it throws.
                        DalsaTix.Common.Threading.Thread.Sleep((int)ApplicationSettings.MaxActivityRetryIntervalInMilliseconds);

                        maxRetryCount--;

                        if (maxRetryCount == 0L)
                        {
                            // object still locked after retry count attempts, let the client handle the retry
                            throw ExceptionHandler.CreateUserException(ErrorCode.DBObjectLocked, exception);
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            #endregion

            return jobActivity;
        }


        public void DeleteActivitiesFromProcess(string jobId, short embeddedProcessCount)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Deletes the activities of the process instance given by job id and embedded
                // process count.
                RepositoryFactory.CreateActivityRepository().DeleteActivitiesFromProcess(jobId, embeddedProcessCount);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This will give the list of the all live activities for processes in the job
        /// </summary>
        /// <param name="jobIdentity">the job identity to get the activities for</param>
        /// <returns></returns>
        public LiveActivitySummaryCollection GetActivitiesForProcessMinInfo(JobIdentity jobIdentity)
        {
            // The empty collection is replaced by the repository's result; the read runs in a
            // Required scope and joins any ambient transaction.
            LiveActivitySummaryCollection liveActivitySummaryCollection = new LiveActivitySummaryCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                liveActivitySummaryCollection = RepositoryFactory.CreateActivityRepository().GetActivitiesForProcessMinInfo(jobIdentity);

                transactionScope.Complete();
            }

            return liveActivitySummaryCollection;
        }

        /// <summary>
        /// Adds every trigger in one scope, each with false and the same due date.
        /// </summary>
        public void AddLiveActivityTriggers(JobActivityIdentity jobActivity, TriggerCollection triggers, DateTime dueDate)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);

            ArgumentValidator.ValidateForNotNull("triggers", triggers);

            #endregion

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

                foreach (Trigger trigger in triggers)
                {
                    activityRepository.AddLiveActivityTrigger(jobActivity, trigger, false, dueDate);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Reads the latest sequence order for the node given by job id, embedded process count and
        /// node id.
        /// </summary>
        public int GetLatestLiveNodeSequenceOrder(JobNodeIdentity jobNodeIdentity)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            #endregion

            int latestOrder = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                latestOrder = RepositoryFactory.CreateActivityRepository().GetLatestLiveNodeSequenceOrder(jobNodeIdentity.JobId, jobNodeIdentity.EmbeddedProcessCount, jobNodeIdentity.NodeId);

                transactionScope.Complete();
            }

            return latestOrder;
        }

        /// <summary>
        /// Requires a non-empty job id, then returns the repository's activities for the job with
        /// the given status.
        /// </summary>
        public LiveActivityCollection GetActivitiesForJobWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus)
        {
            #region validate input

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            #endregion

            LiveActivityCollection activities = new LiveActivityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activities = RepositoryFactory.CreateActivityRepository().GetActivitiesForJobWithStatus(jobIdentity, liveActivityStatus);

                transactionScope.Complete();
            }

            return activities;
        }

        /// <summary>
        /// Same checks as GetActivitiesForJobWithStatus, but calls the repository's
        /// GetActivitiesWithStatus instead.
        /// </summary>
        public LiveActivityCollection GetActivitiesWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            #endregion

            LiveActivityCollection activities = new LiveActivityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                activities = RepositoryFactory.CreateActivityRepository().GetActivitiesWithStatus(jobIdentity, liveActivityStatus);

                transactionScope.Complete();
            }

            return activities;
        }

        /// <summary>
        /// Requires a non-empty job id and returns the live activities the repository reports as
        /// updated.
        /// </summary>
        public LiveActivityCollection UpdateActivitiesOfJob(JobIdentity jobIdentity)
        {
            #region Validate Input

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            #endregion

            LiveActivityCollection updatedActivities = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                updatedActivities = RepositoryFactory.CreateActivityRepository().UpdateActivitiesOfJob(jobIdentity);

                transactionScope.Complete();
            }

            return updatedActivities;
        }

        /// <summary>
        /// No checks; the live activity and the resetException flag go straight to the repository.
        /// </summary>
        public void UpdateLiveActivityDueDate(LiveActivity liveActivity, bool resetException)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateActivityRepository().UpdateLiveActivityDueDate(liveActivity, resetException);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Set the settings xml with actual values ready for processing during execution.
        /// </summary>
        /// <param name="nodeType">The node type to be processed.</param>
        /// <param name="jobActivity">The job activity.</param>
        /// <param name="inputOutputVariables">The input / output variables.</param>
        /// <param name="serverReader">Server reader object.</param>
        /// <param name="overrideClassificationGroup">Classification group to be used for separation activity. Will be null if there is no process level override.</param>
        public void SetRuntimeSettingXml(NodeType nodeType, JobActivity jobActivity, InputOutputVariables inputOutputVariables, ServerReader serverReader, ClassificationGroupIdentity overrideClassificationGroup)
        {
            #region Validate Input

            // Rewrites jobActivity.SettingsXml from design-time settings into runtime settings for
            // the node type; node types with no case leave it untouched. Cases that call a private
            // helper first point jobActivity.InputOutputVariables at the given variables, because
            // the helpers read variables from the activity. The Pdf, SignDocuments and CCM cases
            // use the argument directly.
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
            ArgumentValidator.ValidateForNotNull("serverReader", serverReader);

            #endregion
            switch (nodeType)
            {
                case NodeType.ExtractionActivity:
                    ExtractionCaptureActivitySettings extractionActivitySettings;
                    // An empty settings string falls back to default extraction settings. The
                    // other cases pass SettingsXml to ConvertFromXml as it is.
                    if (!string.IsNullOrEmpty(jobActivity.SettingsXml))
                    {
                        extractionActivitySettings = (ExtractionCaptureActivitySettings)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(ExtractionCaptureActivitySettings));
                    }
                    else
                    {
                        extractionActivitySettings = new ExtractionCaptureActivitySettings();
                    }
                    ExtractionActivityRuntimeSettings extractionActivityRuntimeSettings = new ExtractionActivityRuntimeSettings()
                    {
                        PartialCompletion = jobActivity.PartialCompletion,
                        RejectDocumentsOnExceptions = extractionActivitySettings.RejectDocumentsOnExceptions
                    };

                    // PDF text extraction values come from the process capture settings, which
                    // GetMinProcessCaptureSettings takes from the parent process for an activity
                    // inside an embedded process.
                    ProcessTextExtractionSettings processTextExtractionSettings = this.GetMinProcessCaptureSettings(jobActivity).ExtractionSettings;
                    extractionActivityRuntimeSettings.PdfTextExtractionMode = processTextExtractionSettings.PdfTextExtractionMode;
                    extractionActivityRuntimeSettings.PdfTextWordSeparationChars = processTextExtractionSettings.PdfTextWordSeparationChars;
                    extractionActivityRuntimeSettings.PdfTextExtractionMaxNumberOfPages = processTextExtractionSettings.PdfTextExtractionMaxNumberOfPages;

                    jobActivity.SettingsXml = XmlConverter.ConvertToXml(extractionActivityRuntimeSettings);
                    break;

                case NodeType.Pdf:
                    PdfActivitySettings pdfActivitySettings = (PdfActivitySettings)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(PdfActivitySettings));
                    // If the settings or the PDF profile cannot be read, SettingsXml keeps its
                    // design-time XML.
                    if (pdfActivitySettings is not null)
                    {
                        PdfGenerationProfile pdfGenerationProfile = serverReader.GetPdfGenerationProfile(pdfActivitySettings.PdfProfileId);
                        if (pdfGenerationProfile is not null)
                        {
                            PdfActivityRuntimeSettings pdfActivityRuntimeSettings = new PdfActivityRuntimeSettings(pdfActivitySettings, pdfGenerationProfile);
                            // Profile values are resolved against the variables first; the
                            // activity-level flags are then copied over them.
                            pdfActivityRuntimeSettings.UpdateSettingsWithActualValues(inputOutputVariables);
                            pdfActivityRuntimeSettings.PartialCompletion = jobActivity.PartialCompletion;
                            pdfActivityRuntimeSettings.MergePagePdfData = pdfActivitySettings.MergePagePdfData;
                            pdfActivityRuntimeSettings.DeletePagePdfDataOnSuccess = pdfActivitySettings.DeletePagePdfDataOnSuccess;
                            pdfActivityRuntimeSettings.RetainOriginalPdfMetadata = pdfActivitySettings.RetainOriginalPdfMetadata;
                            pdfActivityRuntimeSettings.RejectDocumentsOnExceptions = pdfActivitySettings.RejectDocumentsOnExceptions;
                            jobActivity.SettingsXml = XmlConverter.ConvertToXml(pdfActivityRuntimeSettings);
                        }
                    }
                    break;

                case NodeType.DocumentSeparationClassification:
                    jobActivity.InputOutputVariables = inputOutputVariables;
                    ProcessSeparationClassificationCaptureActivity(serverReader, jobActivity, overrideClassificationGroup);
                    break;

                case NodeType.ImageProcessing:
                    jobActivity.InputOutputVariables = inputOutputVariables;
                    ProcessImageProcessingActivity(serverReader, jobActivity);
                    break;

                case NodeType.ImageQualityAnalysis:
                    jobActivity.InputOutputVariables = inputOutputVariables;
                    ProcessImageQualityAnalysisActivity(jobActivity);
                    break;

                case NodeType.CompositeCapture:
                    jobActivity.InputOutputVariables = inputOutputVariables;
                    ProcessCompositeActivity(serverReader, jobActivity);
                    break;

                case NodeType.SignDocuments:
                    SignDocumentsActivitySettings signDocsActivitySettings = (SignDocumentsActivitySettings)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(SignDocumentsActivitySettings));
                    if (signDocsActivitySettings is not null)
                    {
                        // Variable references in the signing settings are replaced by actual
                        // values before the settings are serialised back.
                        signDocsActivitySettings.UpdateSettingsWithActualValues(inputOutputVariables);
                        jobActivity.SettingsXml = XmlConverter.ConvertToXml(signDocsActivitySettings);
                    }
                    break;

                case NodeType.CCMCompose:
                    CCMComposeActivityConfiguration CCMcomposeActivitySettings = (CCMComposeActivityConfiguration)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(CCMComposeActivityConfiguration));
                    if (CCMcomposeActivitySettings is not null)
                    {
                        CCMcomposeActivitySettings.UpdateSettingsWithActualValues(inputOutputVariables);
                        jobActivity.SettingsXml = XmlConverter.ConvertToXml(CCMcomposeActivitySettings);
                    }
                    break;
                case NodeType.CCMDistribute:
                    CCMDistributeActivityConfiguration CCMdistributeActivitySettings = (CCMDistributeActivityConfiguration)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(CCMDistributeActivityConfiguration));
                    if (CCMdistributeActivitySettings is not null)
                    {
                        CCMdistributeActivitySettings.UpdateSettingsWithActualValues(inputOutputVariables);
                        jobActivity.SettingsXml = XmlConverter.ConvertToXml(CCMdistributeActivitySettings);
                    }
                    break;
                case NodeType.DocumentConversion:
                    jobActivity.InputOutputVariables = inputOutputVariables;
                    ProcessDocumentConversionActivity(serverReader, jobActivity);
                    break;

                case NodeType.BarcodeDetection:
                    jobActivity.InputOutputVariables = inputOutputVariables;
                    ProcessBarcodePatchcodeActivity(serverReader, jobActivity);

                    break;

                case NodeType.OCR:
                    jobActivity.InputOutputVariables = inputOutputVariables;
                    ProcessOCRActivity(jobActivity);
                    break;
            }
        }

        /// <summary>
        /// Wraps the variable id in a one-item collection, the form
        /// RetrieveClassificationGroupVariableValues takes, and returns the value it reads for the
        /// activity.
        /// </summary>
        private string GetClassificationGroupId(JobActivity jobActivity, string classificationGroupVarId)
        {
            VariableCollection variableCollection = new VariableCollection();
            Variable variable = new Variable();
            variable.Identity = new VariableIdentity() { Id = classificationGroupVarId };
            variableCollection.Add(variable);
            VariableReader variableReader = new VariableReader();
            return variableReader.RetrieveClassificationGroupVariableValues(jobActivity, variableCollection);
        }

        /// <summary>
        /// Begins activity execution on the current capture context with the activity's reporting
        /// type, job id, node id and embedded process count, then sets ReportingSystemChangeMode to
        /// true.
        /// </summary>
        private void CreateContextData(JobActivity jobActivity)
        {
            CaptureContextData captureContext = CaptureContextData.Current;
            ReportingActivityType reportingActivityType = CaptureDsUtility.ConvertTaldeRoActivityTypeToReporting(jobActivity.ActivityType);
            captureContext.BeginActivityExecution(new TaldeRoActivityContextBase { ActivityType = reportingActivityType, EmbeddedProcessCount = jobActivity.EmbeddedProcessCount, JobId = jobActivity.JobId, NodeId = jobActivity.NodeId });

            captureContext.ReportingSystemChangeMode = true;
        }

        /// <summary>
        /// Never returns. It throws DBFailureJobIsCancelled when the job's current status is
        /// Cancelled, and DBFailureJobInWrongState otherwise, so callers can tell a cancelled job
        /// from one in any other state.
        /// </summary>
        private void HandleJobStatusUpdateFailure(string jobId)
        {
            JobReader jobAccessor = new JobReader();
            if (jobAccessor.GetJobInformation(jobId).JobStatus == JobStatus.Cancelled)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DBFailureJobIsCancelled);
            }

            throw ExceptionHandler.CreateUserException(ErrorCode.DBFailureJobInWrongState);
        }

        /// <summary>
        /// True when the two ids differ under a case-insensitive current-culture comparison. For
        /// example, job J1 with case j1 gives false, and job J1 with case C7 gives true. A null
        /// case id also differs from any non-null job id.
        /// </summary>
        private bool IsAssociatedJob(string jobId, string associatedCaseId)
        {
            bool isAssociatedJob = false;
            if (string.Compare(jobId, associatedCaseId, true, CultureInfo.CurrentCulture) != 0)
            {
                isAssociatedJob = true;
            }
            return isAssociatedJob;
        }

        /// <summary>
        /// Cancels the live activity and updates the job state.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        private CancelActivityResult InternalCancelActivity(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity, ResourceIdentityCollection resourceCollection, BusinessRuleLoggingData businessRuleLoggingData)
        {
            // Does the cancel work for CancelActivity inside the caller's scope: reads job and
            // live activity details, sets the job status, cancels through ActivityProcessor,
            // updates last active time and spend, and writes the audit entry.
            CancelActivityResult cancelActivityResult = new CancelActivityResult();
            try
            {

                JobReader jobReader = new JobReader();
                JobWriter jobWriter = new JobWriter();
                ResourceWriter resourceWriter = new ResourceWriter();
                ActivityProcessor activityProcessor = new ActivityProcessor();
                JobIdentity jobIdentity = new JobIdentity();

                jobIdentity.Id = jobActivityIdentity.JobId;
                jobIdentity.EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;
                // The summary is read by job id and embedded process count; its id and count are
                // then set again from the activity identity before it goes to the processor.
                JobSummary processSummary = jobReader.GetProcessIdVersionAndArchiveStatus(jobIdentity);
                processSummary.Id = jobActivityIdentity.JobId;
                processSummary.EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;

                //Check to see if it is a subJob. Send along subJobId if it is
                if (!string.IsNullOrEmpty(jobActivityIdentity.SubJobId))
                {
                    processSummary.SubJobId = jobActivityIdentity.SubJobId;
                }

                ActivityReader activityAccessor = new ActivityReader();
                // The live summary is the row for this resource, and its node id is overwritten
                // from the identity.
                LiveActivitySummary liveActivitySummary = activityAccessor.GetLiveActivitySummaryForResource(jobActivityIdentity, resourceIdentity);
                liveActivitySummary.NodeId = jobActivityIdentity.NodeId;

                // The result records the activity status and the job status as they were before
                // the cancel, along with archive and process details.
                cancelActivityResult.ActivityStatus = liveActivitySummary.ActivityStatus;
                cancelActivityResult.ArchiveFinishedJob = processSummary.ArchiveFinishedJob;
                cancelActivityResult.PrimaryProcessId = processSummary.ParentProcessId;
                cancelActivityResult.PrimaryProcessVersion = processSummary.ParentProcessVersion;
                cancelActivityResult.ProcessId = processSummary.ProcessId;
                cancelActivityResult.Version = processSummary.ProcessVersion;
                cancelActivityResult.JobPreviousStatus = processSummary.JobStatus;

                // Cost covers every required resource for the expected duration, and a logged-on
                // user's own cost is added on top. This test uses ResourceConstants.IsLoggedOnUser
                // on the id, where SaveActivity uses ResourceValidator.
                double currentActivityCost = activityProcessor.GetCostOfRequiredResources(resourceCollection, false, (long)liveActivitySummary.ExpectedDurationInSeconds);
                bool isLoggedOnUser = true;

                if (!ResourceConstants.IsLoggedOnUser(resourceIdentity.Id))
                {
                    isLoggedOnUser = false;
                }

                if (isLoggedOnUser)
                {
                    currentActivityCost = currentActivityCost + activityProcessor.GetCostOfUsableResource(resourceIdentity, false, (long)liveActivitySummary.ExpectedDurationInSeconds);
                }

                // activityCost stays 0, so the status updates below pass no cost.
                double activityCost = 0;

                // Update the job state to be executing
                if (liveActivitySummary.ActivityStatus != LiveActivityStatus.Suspended)
                {
                    // For any status other than Suspended, the job is set to Executing and the
                    // updated row count is not checked.
                    jobWriter.UpdateJobStatus(jobIdentity, JobStatus.Executing, activityCost);
                }
                else
                {
                    // Cancelling a suspended activity returns the job to Ready. Zero rows updated
                    // leads to HandleJobStatusUpdateFailure, which always throws, so
                    // JobStatusChanged is set only after a real change.
                    if (jobWriter.UpdateJobStatus(jobIdentity, JobStatus.Ready, activityCost) == 0)
                    {
                        HandleJobStatusUpdateFailure(jobIdentity.Id);
                    }
                    else
                    {
                        cancelActivityResult.JobStatusChanged = true;
                    }
                }

                activityProcessor.CancelActivity(processSummary, liveActivitySummary, resourceIdentity, currentActivityCost, businessRuleLoggingData);
                // Status is read from the same summary after the processor's cancel, while
                // JobPreviousStatus was taken before it.
                cancelActivityResult.Status = processSummary.JobStatus;

                // Update the resource last active time
                if (isLoggedOnUser)
                {
                    resourceWriter.UpdateLastActiveTime(resourceIdentity, DateTime.Now);
                }

                //Update Spend on associated job
                if (IsAssociatedJob(jobActivityIdentity.JobId, processSummary.AssociatedCaseId))
                {
                    // As in SaveActivity, a null or empty case id counts as different from the job
                    // id, so spend is added.
                    jobWriter.UpdateSpend(jobIdentity, currentActivityCost);

                }

                AuditExecutor.AddActivityAuditLog(AuditEntryType.CancelActivity, jobIdentity.Id, resourceIdentity);
            }
            catch (System.Exception)
            {
                // Any exception, including one from the audit call above, writes a
                // CancelActivityFail entry and is then rethrown unchanged.
                AuditExecutor.AddActivityAuditLog(AuditEntryType.CancelActivityFail, jobActivityIdentity.JobId, resourceIdentity);
                throw;
            }

            return cancelActivityResult;
        }



        /// <summary>
        /// Replaces a role entry in the working collection. A static role type is put back as
        /// itself. Other roles are resolved to the job's floating role and replaced by its members,
        /// or by the floating role itself when it has no members. Non-role resources, and roles not
        /// found in the working collection, are left alone.
        /// </summary>
        private void ProcessRolesInActivityResource(ActivityResource activityResource, string variableOwnerId, ActivityResourceCollection workingUsableResources, ProcessType processType)
        {
            if (activityResource.StaticResource is null || activityResource.StaticResource.ResourceType != ResourceType.Role)
            {
                return;
            }

            //remove the original static role from the resource collection
            if (!workingUsableResources.RemoveResource(activityResource.StaticResource.Id))
            {
                // A role that cannot be removed, for example a second entry for a role already
                // expanded earlier in the loop, is skipped without any lookup.
                return;
            }

            ResourceReader resourceReader = new ResourceReader();
            RoleSummary roleSummary;

            // Check if exists
            roleSummary = resourceReader.GetProcessAndRoleType(activityResource.StaticResource.Id);
            // A role that cannot be found stops the whole entry build with
            // InvalidInputRoleNotFound.
            if (roleSummary is null || !roleSummary.FoundRole)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputRoleNotFound);
            }
            if (roleSummary.RoleType == RoleType.Static)
            {
                // A static role type is added back as the original entry, so it stays a single
                // role resource.
                workingUsableResources.Add(activityResource);
                return;
            }

            // For a role defined on a case instance process and used from a shared instance
            // process, the variable owner becomes the job's case id, so the floating role is
            // looked up on the case.
            if ((roleSummary.ProcessType == ProcessType.CaseInstance) && (processType == ProcessType.SharedInstance))
            {
                JobReader jobReader = new JobReader();
                variableOwnerId = jobReader.GetCaseIdForJob(new JobIdentity { Id = variableOwnerId }).CaseId;
            }
            JobIdentity jobId = new JobIdentity();
            jobId.Id = variableOwnerId;
            RoleIdentity roleIdentity = new RoleIdentity();
            roleIdentity.Id = activityResource.StaticResource.Id;
            roleIdentity.Name = activityResource.StaticResource.Name;
            
            JobWriter jobWriter = new JobWriter();
            // Null means no floating role exists for this static role on that job, which is also
            // reported as InvalidInputRoleNotFound.
            roleIdentity = jobWriter.GetFloatingRoleIdForStaticRole(jobId, roleIdentity);
            if (roleIdentity is null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputRoleNotFound);
            }
            ResourceWriter resourceWriter = new ResourceWriter();
            ResourceIdentityCollection roleMembers = resourceWriter.GetMembersOfRole(roleIdentity);
            // Each member is added with the activity's sub-node and sequence order and the
            // floating role's id and name. A role with no members adds the role id as the
            // resource, so the activity still has an entry for it.
            if (roleMembers.Count > 0)
            {
                foreach (ResourceIdentity roleMember in roleMembers)
                {

                    workingUsableResources.AddRoleResource(roleMember.Id, activityResource.SubNodeId, roleIdentity.Id, roleIdentity.Name, activityResource.SequentialOrder);
                }
            }
            else
            {
                workingUsableResources.AddRoleResource(roleIdentity.Id, activityResource.SubNodeId, roleIdentity.Id, roleIdentity.Name, activityResource.SequentialOrder);
            }
        }

        /// <summary>
        /// Adds each resource with the same status in one scope. This overload skips the
        /// advanced-rules check made by the public AddLiveActivityResources.
        /// </summary>
        private void AddLiveActivityResources(JobActivityIdentity jobActivity, ActivityResourceCollection resources, ResourceStatus resStatus)
        {
            #region Validate Input
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);

            ArgumentValidator.ValidateForNotNull("resources", resources);

            #endregion

            // Start the transaction
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

                foreach (ActivityResource resource in resources)
                {
                    activityRepository.AddLiveActivityResource(jobActivity, resource, resStatus);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Internal process separation classification activity.
        /// </summary>
        /// <param name="serverReader">The Server Reader.</param>
        /// <param name="jobActivity">The job activity.</param>
        private void ProcessSeparationClassificationCaptureActivity(ServerReader serverReader, JobActivity jobActivity, ClassificationGroupIdentity overrideClassificationGroup)
        {
            // Builds separation and classification runtime settings: resolves the classification
            // group, reads the separation profile, adds process text extraction values, and
            // replaces SettingsXml. Settings that fail to deserialise to null leave SettingsXml
            // unchanged.
            SeparationClassificationCaptureActivitySettings separationClassificationActivitySettings = (SeparationClassificationCaptureActivitySettings)
                XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(SeparationClassificationCaptureActivitySettings));
            if (separationClassificationActivitySettings is not null)
            {
                ProcessReader processReader = new ProcessReader();

                // The embedded process base classification group will be used if settings for activity are to be inherited from embedded process
                if (separationClassificationActivitySettings.ClassificationGroupLevel == ClassificationGroupLevel.EmbeddedProcess && jobActivity.EmbeddedProcessCount > 0 && jobActivity.ParentProcess.Id != jobActivity.Process.Id)
                {
                    // The parent's group is inherited only for the EmbeddedProcess level, a count
                    // above 0 and a parent id different from the process id, and only when the
                    // parent has capture settings.
                    BusinessProcessSettings parentProcessSettings = processReader.GetProcessSettings(jobActivity.ParentProcess);
                    if (parentProcessSettings is not null && parentProcessSettings.CaptureProcessSettings is not null)
                    {
                        // The embedded activity is setup to inherit settings from the parent process, use the classification group from the parent process
                        separationClassificationActivitySettings.ClassificationGroup = parentProcessSettings.CaptureProcessSettings.ClassificationGroup;
                    }
                }

                SeparationProfile separationProfile = serverReader.GetSeparationProfile(separationClassificationActivitySettings.SeparationProfile);
                // The runtime settings start from the configured or inherited group, the
                // separation profile read by the configured profile, and the group variable id.
                SeparationClassificationRuntimeActivitySettings separationClassificationRuntimeActivitySettings = new SeparationClassificationRuntimeActivitySettings(separationClassificationActivitySettings.ClassificationGroup, separationProfile, separationClassificationActivitySettings.ClassificationGroupVarId);
                // Job level
                if(overrideClassificationGroup is not null)
                {
                    // Order of precedence: the configured group, then the inherited parent group,
                    // then this job-level override, then a group id read from a variable, which
                    // overwrites only the Id of whatever group is set by then.
                    separationClassificationRuntimeActivitySettings.ClassificationGroup = overrideClassificationGroup;
                }
                if (!string.IsNullOrEmpty(separationClassificationActivitySettings.ClassificationGroupVarId))
                {
                    // The classification group id is based on a classification group variable, determine the classification group id at runtime
                    if (separationClassificationRuntimeActivitySettings.ClassificationGroup is null)
                    {
                        // An empty identity is created so the variable's value has a group to be
                        // stored in.
                        separationClassificationRuntimeActivitySettings.ClassificationGroup = new ClassificationGroupIdentity();
                    }
                    if (separationClassificationActivitySettings.ClassificationGroupLevel == ClassificationGroupLevel.EmbeddedProcess)
                    {
                        // Retrieve a classification group which is based on an embedded process variable value at runtime
                        VariableCollection variableList = new VariableCollection();
                        Variable variable = new Variable();
                        variable.Identity = new VariableIdentity() { Id = separationClassificationActivitySettings.ClassificationGroupVarId };
                        variableList.Add(variable);
                        VariableReader variableReader = new VariableReader();
                        // For the embedded-process level, the value is read through VariableReader
                        // rather than from the activity's input variables.
                        separationClassificationRuntimeActivitySettings.ClassificationGroup.Id = variableReader.RetrieveClassificationGroupVariableValues(jobActivity, variableList);
                    }
                    else
                    {
                        // A classification group variable exists for use with a separation/classification activity
                        Variable variable = jobActivity.InputOutputVariables.InputVariables.FirstOrDefault(x => x.Identity.Id == separationClassificationActivitySettings.ClassificationGroupVarId);

                        // A missing variable, or a value that is not a string, leaves the group Id
                        // unchanged.
                        if (variable is not null && variable.Value is not null && variable.Value is string)
                        {
                            // The classification group is set on the variable, retrieve it
                            separationClassificationRuntimeActivitySettings.ClassificationGroup.Id = variable.Value as string;
                        }
                    }
                }

                // Text extraction settings
                ProcessTextExtractionSettings processTextExtractionSettings = this.GetMinProcessCaptureSettings(jobActivity).ExtractionSettings;
                separationClassificationRuntimeActivitySettings.PdfTextExtractionMode = processTextExtractionSettings.PdfTextExtractionMode;
                separationClassificationRuntimeActivitySettings.PdfTextWordSeparationChars = processTextExtractionSettings.PdfTextWordSeparationChars;
                separationClassificationRuntimeActivitySettings.PdfTextExtractionMaxNumberOfPages = processTextExtractionSettings.PdfTextExtractionMaxNumberOfPages;

                separationClassificationRuntimeActivitySettings.PartialCompletion = jobActivity.PartialCompletion;
                separationClassificationRuntimeActivitySettings.RejectDocumentsOnExceptions = separationClassificationActivitySettings.RejectDocumentsOnExceptions;
                jobActivity.SettingsXml = XmlConverter.ConvertToXml(separationClassificationRuntimeActivitySettings);
            }
        }

        /// <summary>
        /// Internal process image processing activity.
        /// </summary>
        /// <param name="serverReader">The Server Reader.</param>
        /// <param name="jobActivity">The job activity.</param>
        private void ProcessImageProcessingActivity(ServerReader serverReader, JobActivity jobActivity)
        {
            // Builds image processing runtime settings from the stored settings, with the scan
            // profile resolved by fixed identity or by a variable's value, then replaces
            // SettingsXml.
            ImageProcessingActivitySettings imageProcessingActivitySettings = (ImageProcessingActivitySettings)
                XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(ImageProcessingActivitySettings));
            if (imageProcessingActivitySettings is not null)
            {
                // Profile choice: a fixed profile wins. Otherwise a non-empty profile variable
                // gives an identity named by the variable's string value, or one with no name when
                // the variable is missing or not a string. With neither, a null identity is passed
                // to GetScanVrsProfile.
                ScanVrsProfileIdentity scanVrsProfileIdentity = null;
                if (imageProcessingActivitySettings.ScanVrsProfile is not null)
                {
                    scanVrsProfileIdentity = imageProcessingActivitySettings.ScanVrsProfile;
                }
                else if (!string.IsNullOrEmpty(imageProcessingActivitySettings.ScanVrsProfileVariable.Id))
                {
                    scanVrsProfileIdentity = new ScanVrsProfileIdentity();
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.FirstOrDefault(x => x.Identity.Id == imageProcessingActivitySettings.ScanVrsProfileVariable.Id);

                    if (variable is not null && variable.Value is not null && variable.Value is string)
                    {
                        scanVrsProfileIdentity.Name = variable.Value as string;
                    }
                }
                ScanVrsProfile scanVrsProfile = serverReader.GetScanVrsProfile(scanVrsProfileIdentity);

                ImageProcessingRuntimeActivitySettings runtimeActivitySettings = new ImageProcessingRuntimeActivitySettings() { ScanVrsProfile = scanVrsProfile };

                runtimeActivitySettings.ConvertPageImagesToTiff = imageProcessingActivitySettings.ConvertPageImagesToTiff;
                runtimeActivitySettings.GenerateImageThumbnails = imageProcessingActivitySettings.GenerateImageThumbnails;
                runtimeActivitySettings.SavePagePdfData = imageProcessingActivitySettings.SavePagePdfData;
                runtimeActivitySettings.RejectDocumentsOnExceptions = imageProcessingActivitySettings.RejectDocumentsOnExceptions;
                // Text extraction and rendition values are filled in by the ref call before the
                // settings are serialised.
                UpdateProcessCaptureSettings(jobActivity, imageProcessingActivitySettings, ref runtimeActivitySettings);

                jobActivity.SettingsXml = XmlConverter.ConvertToXml(runtimeActivitySettings);
            }
        }

        /// <summary>
        /// Internal process image quality analysis activity.
        /// </summary>
        /// <param name="jobActivity">The job activity.</param>
        private void ProcessImageQualityAnalysisActivity(JobActivity jobActivity)
        {
            ImageQualityAnalysisActivitySettings imageQualityAnalysisActivitySettings = (ImageQualityAnalysisActivitySettings)
                XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(ImageQualityAnalysisActivitySettings));
            if (imageQualityAnalysisActivitySettings is not null)
            {
                // For IQA the runtime settings current appear to be the same as the non-runtime settings - just serialise the non-runtime settings back to xml
                jobActivity.SettingsXml = XmlConverter.ConvertToXml(imageQualityAnalysisActivitySettings);
            }
        }

        /// <summary>
        /// Internal method to process Document Conversion activity settings.
        /// </summary>
        /// <param name="serverReader">The Server Reader.</param>
        /// <param name="jobActivity">The job activity.</param>
        private void ProcessDocumentConversionActivity(ServerReader serverReader, JobActivity jobActivity)
        {
            DocumentConversionCaptureActivitySettings documentConversionActivitySettings = (DocumentConversionCaptureActivitySettings)
                XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(DocumentConversionCaptureActivitySettings));
            if (documentConversionActivitySettings is not null)
            {
                // The profile is chosen the same way as the scan profile for image processing: a
                // fixed profile first, then a variable's string value used as the profile name,
                // otherwise a null identity.
                DocumentConversionProfileIdentity documentConversionProfileIdentity = null;
                if (documentConversionActivitySettings.DocumentConversionProfile is not null)
                {
                    documentConversionProfileIdentity = documentConversionActivitySettings.DocumentConversionProfile;
                }
                else if (!string.IsNullOrEmpty(documentConversionActivitySettings.DocumentConversionProfileVariable.Id))
                {
                    documentConversionProfileIdentity = new DocumentConversionProfileIdentity();
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.FirstOrDefault(x => x.Identity.Id == documentConversionActivitySettings.DocumentConversionProfileVariable.Id);

                    if (variable is not null && variable.Value is not null && variable.Value is string)
                    {
                        documentConversionProfileIdentity.Name = variable.Value as string;
                    }
                }
                DocumentConversionProfile documentConversionProfile = serverReader.GetDocConversionProfile(documentConversionProfileIdentity);

                DocumentConversionRuntimeActivitySettings runtimeActivitySettings =
                    new DocumentConversionRuntimeActivitySettings() { DocumentConversionProfile = documentConversionProfile };

                ProcessTextExtractionSettings processTextExtractionSettings = this.GetMinProcessCaptureSettings(jobActivity).ExtractionSettings;
                runtimeActivitySettings.PdfTextExtractionMode = processTextExtractionSettings.PdfTextExtractionMode;
                runtimeActivitySettings.PdfTextWordSeparationChars = processTextExtractionSettings.PdfTextWordSeparationChars;
                runtimeActivitySettings.PdfTextExtractionMaxNumberOfPages = processTextExtractionSettings.PdfTextExtractionMaxNumberOfPages;
                // Passwords are set only when a passwords variable is named, found among the
                // inputs and holds an array. Otherwise Passwords keeps whatever the runtime
                // settings object starts with.
                if (documentConversionActivitySettings.PasswordsVariable is not null && !string.IsNullOrEmpty(documentConversionActivitySettings.PasswordsVariable.Id))
                {
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.FirstOrDefault(x => x.Identity.Id == documentConversionActivitySettings.PasswordsVariable.Id);

                    if (variable is not null && variable.Value is not null && variable.Value.GetType().IsArray)
                    {
                        runtimeActivitySettings.Passwords = new StringCollection();
                        SetPasswordsForDocumentConversion(variable, runtimeActivitySettings);
                    }
                }

                runtimeActivitySettings.SavePagePdfData = documentConversionActivitySettings.SavePagePdfData;
                runtimeActivitySettings.RejectDocumentsOnExceptions = documentConversionActivitySettings.RejectDocumentsOnExceptions;
                jobActivity.SettingsXml = XmlConverter.ConvertToXml(runtimeActivitySettings);
            }
        }

        /// <summary>
        /// Internal method to process Barcode/Patchcode activity settings.
        /// </summary>
        /// <param name="serverReader">The server reader object.</param>
        /// <param name="jobActivity">The job activity.</param>
        private void ProcessBarcodePatchcodeActivity(ServerReader serverReader, JobActivity jobActivity)
        {
            BarcodePatchcodeDetectionActivitySettings barcodePatchcodeActivitySettings = (BarcodePatchcodeDetectionActivitySettings)
                XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(BarcodePatchcodeDetectionActivitySettings));
            if (barcodePatchcodeActivitySettings is not null)
            {
                // The profile is chosen as in the other capture helpers: a fixed profile, else a
                // name from the variable's string value, else a null identity.
                BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity = null;
                if (barcodePatchcodeActivitySettings.BarcodePatchcodeProfile is not null)
                {
                    barcodePatchcodeProfileIdentity = barcodePatchcodeActivitySettings.BarcodePatchcodeProfile;
                }
                else if (!string.IsNullOrEmpty(barcodePatchcodeActivitySettings.BarcodePatchcodeProfileVariable.Id))
                {
                    barcodePatchcodeProfileIdentity = new BarcodePatchcodeProfileIdentity();
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.FirstOrDefault(x => x.Identity.Id == barcodePatchcodeActivitySettings.BarcodePatchcodeProfileVariable.Id);

                    if (variable is not null && variable.Value is not null && variable.Value is string)
                    {
                        barcodePatchcodeProfileIdentity.Name = variable.Value as string;
                    }
                }
                Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile barcodePatchcodeProfile = serverReader.GetBarcodePatchcodeProfile(barcodePatchcodeProfileIdentity);

                BarcodePatchcodeDetectionRuntimeSettings runtimeSettings = new BarcodePatchcodeDetectionRuntimeSettings()
                {
                    BarcodePatchcodeProfile = barcodePatchcodeProfile
                };

                runtimeSettings.RescanExistingBarcodes = barcodePatchcodeActivitySettings.RescanExistingBarcodes;
                runtimeSettings.RejectDocumentsOnExceptions = barcodePatchcodeActivitySettings.RejectDocumentsOnExceptions;
                jobActivity.SettingsXml = XmlConverter.ConvertToXml(runtimeSettings);
            }
        }

        /// <summary>
        /// Internal method to gather the runtime settings for the composite activity - retrieves data from the
        /// database where required for the settings of each composite action, so that the resultant settings
        /// can be used at runtime on the server without further reference to the database.
        /// </summary>
        /// <param name="serverReader">Instance of the server reader to be used for retrieving profile data.</param>
        /// <param name="jobActivity">Current active Job Activity.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
        private void ProcessCompositeActivity(ServerReader serverReader, JobActivity jobActivity)
        {
            // Builds composite runtime settings by converting each configured action into a
            // runtime action, reading profiles and variables where needed, then replaces
            // SettingsXml. Nothing is written when the settings or their action list are null.
            CompositeCaptureActivitySettings compositeActivitySettings = (CompositeCaptureActivitySettings)
                XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(CompositeCaptureActivitySettings));
            if (compositeActivitySettings is not null && compositeActivitySettings.Actions is not null)
            {
                // Each design-time action becomes one runtime action carrying its type and name.
                // Other action types, or handled types with no settings object, are added with
                // only those two values.
                RuntimeActionCollection runtimeActions = new RuntimeActionCollection();
                ProcessTextExtractionSettings processTextExtractionSettings = new ProcessTextExtractionSettings();

                foreach (Model.Capture.Action action in compositeActivitySettings.Actions)
                {
                    RuntimeAction runtimeAction = new RuntimeAction() { ActionType = action.ActionType, Name = action.Name };

                    switch (action.ActionType)
                    {
                        case CpuServerActionType.ImageProcessingCapture:
                            if (action.ImageProcessingActivitySettings is not null)
                            {
                                if (action.ImageProcessingActivitySettings.ScanVrsProfile is not null)
                                {
                                    ScanVrsProfile scanVrsProfile = serverReader.GetScanVrsProfile(action.ImageProcessingActivitySettings.ScanVrsProfile);
                                    runtimeAction.ImageProcessingActivitySettings = new ImageProcessingRuntimeActivitySettings() { ScanVrsProfile = scanVrsProfile };
                                }
                                else if (!string.IsNullOrEmpty(action.ImageProcessingActivitySettings.ScanVrsProfileVariable.Id))
                                {
                                    ScanVrsProfileIdentity scanVrsProfileIdentity = new ScanVrsProfileIdentity();
                                    Variable variable = jobActivity.InputOutputVariables.InputVariables.FirstOrDefault(x => x.Identity.Id == action.ImageProcessingActivitySettings.ScanVrsProfileVariable.Id);

                                    if (variable is not null && variable.Value is not null && variable.Value is string)
                                    {
                                        scanVrsProfileIdentity.Name = variable.Value as string;
                                    }
                                    ScanVrsProfile scanVrsProfile = serverReader.GetScanVrsProfile(scanVrsProfileIdentity);
                                    runtimeAction.ImageProcessingActivitySettings = new ImageProcessingRuntimeActivitySettings() { ScanVrsProfile = scanVrsProfile };
                                }
                                else
                                {
                                    runtimeAction.ImageProcessingActivitySettings = new ImageProcessingRuntimeActivitySettings();
                                }

                                // If neither a profile nor a profile variable is set,
                                // runtime settings without a profile are used.
                                runtimeAction.ImageProcessingActivitySettings.ConvertPageImagesToTiff = action.ImageProcessingActivitySettings.ConvertPageImagesToTiff;
                                runtimeAction.ImageProcessingActivitySettings.GenerateImageThumbnails = action.ImageProcessingActivitySettings.GenerateImageThumbnails;
                                runtimeAction.ImageProcessingActivitySettings.SavePagePdfData = action.ImageProcessingActivitySettings.SavePagePdfData;

                                // The settings are copied to a local because a property cannot be
                                // passed by ref, then assigned back after
                                // UpdateProcessCaptureSettings fills them.
                                ImageProcessingRuntimeActivitySettings imageProcessingRuntimeActivitySettings = runtimeAction.ImageProcessingActivitySettings;
                                UpdateProcessCaptureSettings(jobActivity, action.ImageProcessingActivitySettings, ref imageProcessingRuntimeActivitySettings);
                                runtimeAction.ImageProcessingActivitySettings = imageProcessingRuntimeActivitySettings;
                            }
                            break;

                        case CpuServerActionType.SeparationClassificationCapture:
                            if (action.SeparationClassificationCaptureActivitySettings is not null)
                            {
                                SeparationProfile separationProfile = serverReader.GetSeparationProfile(action.SeparationClassificationCaptureActivitySettings.SeparationProfile);
                                // A composite separation action has no parent-group inheritance
                                // and no job-level override; only the group variable can change
                                // the configured group.
                                runtimeAction.SeparationClassificationCaptureActivitySettings = new SeparationClassificationRuntimeActivitySettings(action.SeparationClassificationCaptureActivitySettings.ClassificationGroup, separationProfile, action.SeparationClassificationCaptureActivitySettings.ClassificationGroupVarId);

                                if (!string.IsNullOrEmpty(runtimeAction.SeparationClassificationCaptureActivitySettings.ClassificationGroupVarId))
                                {
                                    if (runtimeAction.SeparationClassificationCaptureActivitySettings.ClassificationGroup is null)
                                    {
                                        // The classification group id is based on a classification group variable, determine the classification group id at runtime
                                        runtimeAction.SeparationClassificationCaptureActivitySettings.ClassificationGroup = new ClassificationGroupIdentity();
                                    }

                                    if (action.SeparationClassificationCaptureActivitySettings.ClassificationGroupLevel == ClassificationGroupLevel.EmbeddedProcess)
                                    {
                                        // Retrieve a classification group which is based on an embedded process variable value at runtime
                                        VariableCollection variableList = new VariableCollection();
                                        Variable variable = new Variable();
                                        variable.Identity = new VariableIdentity() { Id = runtimeAction.SeparationClassificationCaptureActivitySettings.ClassificationGroupVarId };
                                        variableList.Add(variable);
                                        VariableReader variableReader = new VariableReader();
                                        runtimeAction.SeparationClassificationCaptureActivitySettings.ClassificationGroup.Id = variableReader.RetrieveClassificationGroupVariableValues(jobActivity, variableList);
                                    }
                                    else
                                    {
                                        // A classification group variable exists for use with a separation/classification activity
                                        Variable variable = jobActivity.InputOutputVariables.InputVariables.FirstOrDefault(x => x.Identity.Id == runtimeAction.SeparationClassificationCaptureActivitySettings.ClassificationGroupVarId);

                                        if (variable is not null && variable.Value is not null && variable.Value is string)
                                        {
                                            // The classification group is set on the variable, retrieve it
                                            runtimeAction.SeparationClassificationCaptureActivitySettings.ClassificationGroup.Id = variable.Value as string;
                                        }
                                    }
                                }

                                // Text extraction settings
                                processTextExtractionSettings = this.GetMinProcessCaptureSettings(jobActivity).ExtractionSettings;
                                runtimeAction.SeparationClassificationCaptureActivitySettings.PdfTextExtractionMode = processTextExtractionSettings.PdfTextExtractionMode;
                                runtimeAction.SeparationClassificationCaptureActivitySettings.PdfTextWordSeparationChars = processTextExtractionSettings.PdfTextWordSeparationChars;
                                runtimeAction.SeparationClassificationCaptureActivitySettings.PdfTextExtractionMaxNumberOfPages = processTextExtractionSettings.PdfTextExtractionMaxNumberOfPages;
                            }
                            break;

                        case CpuServerActionType.ExtractionCapture:
                            // Extraction actions need no design-time settings; only
                            // PartialCompletion and the process text extraction values are set.
                            runtimeAction.ExtractionActivitySettings = new ExtractionActivityRuntimeSettings { PartialCompletion = jobActivity.PartialCompletion };

                            // Text extraction settings
                            processTextExtractionSettings = this.GetMinProcessCaptureSettings(jobActivity).ExtractionSettings;
                            runtimeAction.ExtractionActivitySettings.PdfTextExtractionMode = processTextExtractionSettings.PdfTextExtractionMode;
                            runtimeAction.ExtractionActivitySettings.PdfTextWordSeparationChars = processTextExtractionSettings.PdfTextWordSeparationChars;
                            runtimeAction.ExtractionActivitySettings.PdfTextExtractionMaxNumberOfPages = processTextExtractionSettings.PdfTextExtractionMaxNumberOfPages;
                            break;
                    }

                    runtimeActions.Add(runtimeAction);
                }

                // Activity-level PartialCompletion and RejectDocumentsOnExceptions apply to the
                // composite as a whole, in addition to the per-action settings.
                CompositeRuntimeActivitySettings runtimeActivitySettings = new CompositeRuntimeActivitySettings() { Actions = runtimeActions };
                runtimeActivitySettings.PartialCompletion = jobActivity.PartialCompletion;
                runtimeActivitySettings.RejectDocumentsOnExceptions = compositeActivitySettings.RejectDocumentsOnExceptions;

                jobActivity.SettingsXml = XmlConverter.ConvertToXml(runtimeActivitySettings);
            }
        }

        /// <summary>
        /// Flattens the passwords variable into runtimeSettings.Passwords as strings. A jagged
        /// object[][] is read row by row: two rows of three values add six passwords, with the
        /// column count taken from the first row. A flat object[] fails the cast, the catch sets
        /// one column, and each element is added. An empty array adds nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void SetPasswordsForDocumentConversion(Variable variable, DocumentConversionRuntimeActivitySettings runtimeSettings)
        {
            int numOfRow = 0;
            int numOfCol = 0;

            try
            {
                object[][] tdoPasswords = (object[][])variable.Value;
                numOfRow = tdoPasswords.Length;

                if (numOfRow > 0)
                {
                    numOfCol = tdoPasswords[0].Length;
                }
            }
            catch (InvalidCastException)
            {
                // A value that is not a jagged array fails the cast and is read as a flat object[]
                // with one column.
                numOfRow = ((object[])variable.Value).Length;
                numOfCol = 1;
            }

            for (int i = 0; i <= (numOfRow - 1); i++)
            {
                for (int j = 0; j <= (numOfCol - 1); j++)
                {
                    // The flat path is taken only for an exact object[] with at most one column;
                    // every other value is read as jagged.
                    if (numOfCol <= 1 && variable.Value.GetType() == typeof(object[]))
                    {
                        // It is only 1D array
                        object[] passwords = (object[])variable.Value;
                        // Convert.ToString with the invariant culture turns a null element into an
                        // empty string.
                        runtimeSettings.Passwords.Add(Convert.ToString(passwords[i], CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // 2D array
                        object[][] passwords = (object[][])variable.Value;
                        runtimeSettings.Passwords.Add(Convert.ToString(passwords[i][j], CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Fills text extraction values from the process capture settings and chooses the rendition
        /// source. RenditionLevel.Process uses the process's save flag and page rendition; any
        /// other level uses the activity's own backup flag and page rendition.
        /// CaptureConfigurationConstants turns the rendition number into a name. runtimeSettings is
        /// passed by ref, but only its members are set.
        /// </summary>
        private void UpdateProcessCaptureSettings(JobActivity jobActivity, ImageProcessingActivitySettings imageProcessingActivitySettings, ref ImageProcessingRuntimeActivitySettings runtimeSettings)
        {
            ProcessCaptureMinSettings processSettings = this.GetMinProcessCaptureSettings(jobActivity);
            runtimeSettings.PdfTextExtractionMode = processSettings.ExtractionSettings.PdfTextExtractionMode;
            runtimeSettings.PdfTextWordSeparationChars = processSettings.ExtractionSettings.PdfTextWordSeparationChars;
            runtimeSettings.PdfTextExtractionMaxNumberOfPages = processSettings.ExtractionSettings.PdfTextExtractionMaxNumberOfPages;

            if (imageProcessingActivitySettings.RenditionLevel == RenditionLevel.Process)
            {
                runtimeSettings.SaveInputImageAsPageRendition = processSettings.SaveScannedImageAsPageRendition;
                runtimeSettings.SaveImageRenditionName = CaptureConfigurationConstants.GetRenditionNameFromNumber(processSettings.PageRendition);
            }
            else
            {
                runtimeSettings.SaveInputImageAsPageRendition = imageProcessingActivitySettings.BackupInputImageAsPageRendition;
                runtimeSettings.SaveImageRenditionName = CaptureConfigurationConstants.GetRenditionNameFromNumber(imageProcessingActivitySettings.PageRendition);
            }
        }

        /// <summary>
        /// Capture settings come from the parent process when the activity runs inside an embedded
        /// process whose id differs from the parent's. With EmbeddedProcessCount 0, the activity's
        /// own process is used.
        /// </summary>
        private ProcessCaptureMinSettings GetMinProcessCaptureSettings(JobActivity jobActivity)
        {
            ProcessReader processReader = new ProcessReader();
            ProcessIdentity processIdentity = jobActivity.Process;

            if (jobActivity.EmbeddedProcessCount > 0 && jobActivity.ParentProcess.Id != jobActivity.Process.Id)
            {
                // We are dealing with an activity which is within an Embedded Process, get the minimum capture settings 
                // from the main process
                processIdentity = jobActivity.ParentProcess;
            }

            return processReader.GetMinProcessCaptureSettings(processIdentity);
        }

        /// <summary>
        /// Internal method to process OCR activity settings.
        /// </summary>
        /// <param name="jobActivity">The job activity.</param>
        private void ProcessOCRActivity(JobActivity jobActivity)
        {
            // Builds OCR runtime settings, taking each value from a named input variable when one
            // is configured and from the design-time setting otherwise. Null settings, and a
            // configured but missing variable for mode, language or orientation, throw
            // GeneralExecutionFailedToProcessOCRActivity.
            OCRActivitySettings ocrActivitySettings = (OCRActivitySettings)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(OCRActivitySettings));

            if (ocrActivitySettings is not null)
            {
                OCRRuntimeActivitySettings ocrRuntimeActivitySettings = new OCRRuntimeActivitySettings();

                // Map DO PL variables on at runtime
                if (ocrActivitySettings.OCRModeVariable is not null && !string.IsNullOrEmpty(ocrActivitySettings.OCRModeVariable.Id))
                {
                    // Retrieve variable
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.Find(v => v.Identity.Id == ocrActivitySettings.OCRModeVariable.Id);
                    
                    // The value is converted to int and checked against OCRMode, then parsed from
                    // its string form. For example, 2 or "2" converts to 2 and, if defined, parses
                    // to that member. A non-numeric value makes Convert.ToInt32 throw first. An
                    // undefined number throws InvalidInputOCRModeIsInvalid with the variable id,
                    // its type, the process name and the value.
                    if (variable is not null)
                    {
                        // Retrieve variable value and use it as the OCR mode
                        if (Enum.IsDefined(typeof(OCRMode), Convert.ToInt32(variable.Value, CultureInfo.InvariantCulture)))
                        {
                            ocrRuntimeActivitySettings.OCRMode = (OCRMode)Enum.Parse(typeof(OCRMode), Convert.ToString(variable.Value, CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.InvalidInputOCRModeIsInvalid,
                                                                       new object[] { variable.Identity.Id, variable.VariableType.ToString(), jobActivity.Process.Name, variable.Value }));
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.GeneralExecutionFailedToProcessOCRActivity);
                    }
                }
                else
                {
                    ocrRuntimeActivitySettings.OCRMode = ocrActivitySettings.OCRMode;
                }

                if (ocrActivitySettings.LanguageVariable is not null && !string.IsNullOrEmpty(ocrActivitySettings.LanguageVariable.Id))
                {
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.Find(v => v.Identity.Id == ocrActivitySettings.LanguageVariable.Id);
                    if (variable is not null)
                    {
                        // Convert.ToString with the invariant culture turns a null value into an
                        // empty language string.
                        ocrRuntimeActivitySettings.Language = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.GeneralExecutionFailedToProcessOCRActivity);
                    }
                }
                else
                {
                    ocrRuntimeActivitySettings.Language = ocrActivitySettings.Language;
                }

                if (ocrActivitySettings.DetectOrientationVariable is not null && !string.IsNullOrEmpty(ocrActivitySettings.DetectOrientationVariable.Id))
                {
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.Find(v => v.Identity.Id == ocrActivitySettings.DetectOrientationVariable.Id);
                    if (variable is not null)
                    {
                        // Convert.ToBoolean accepts true/false strings and numbers, where non-zero
                        // means true, and gives false for null.
                        ocrRuntimeActivitySettings.DetectOrientation = Convert.ToBoolean(variable.Value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.GeneralExecutionFailedToProcessOCRActivity);
                    }
                }
                else
                {
                    ocrRuntimeActivitySettings.DetectOrientation = ocrActivitySettings.DetectOrientation;
                }

                if (ocrActivitySettings.CreatePerfectedImageVariable is not null && !string.IsNullOrEmpty(ocrActivitySettings.CreatePerfectedImageVariable.Id))
                {
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.Find(v => v.Identity.Id == ocrActivitySettings.CreatePerfectedImageVariable.Id);
                    // Unlike the three settings above, a configured but missing variable here does
                    // not throw. The runtime value then stays as OCRRuntimeActivitySettings starts
                    // it.
                    if (variable is not null)
                    {
                        ocrRuntimeActivitySettings.CreatePerfectedImage = Convert.ToBoolean(variable.Value, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    ocrRuntimeActivitySettings.CreatePerfectedImage = ocrActivitySettings.CreatePerfectedImage;
                }

                // ProviderName has no variable form and is copied as configured.
                ocrRuntimeActivitySettings.ProviderName = ocrActivitySettings.ProviderName;

                if (ocrActivitySettings.StoreRawJsonResultsVariable is not null && !string.IsNullOrEmpty(ocrActivitySettings.StoreRawJsonResultsVariable.Id))
                {
                    Variable variable = jobActivity.InputOutputVariables.InputVariables.Find(v => v.Identity.Id == ocrActivitySettings.StoreRawJsonResultsVariable.Id);
                    if (variable is not null)
                    {
                        // As with the perfected image flag, a missing variable leaves this value
                        // at the runtime settings' starting value instead of throwing.
                        ocrRuntimeActivitySettings.StoreRawJsonResults = Convert.ToBoolean(variable.Value, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    ocrRuntimeActivitySettings.StoreRawJsonResults = ocrActivitySettings.StoreRawJsonResults;
                }

                jobActivity.SettingsXml = XmlConverter.ConvertToXml(ocrRuntimeActivitySettings);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GeneralExecutionFailedToProcessOCRActivity);
            }
        }
    }
}
