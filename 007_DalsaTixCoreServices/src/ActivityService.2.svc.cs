/*
 * Exposes the activity operations of a service endpoint: a per-day work summary for a user
 * resource, resetting taken activities, email-setting and identity lookups, completing activities
 * with captured documents, and partially completing a wait node. Each public method follows the
 * same path. It checks its arguments, then validates the session through
 * SessionValidator.Validate, which rewrites sessionId by reference and yields the caller's
 * ResourceIdentity. It then delegates to readers, writers and processors, and turns any exception
 * caught inside its try into a service fault with ExceptionHandler.ProcessExceptionAsFault. The
 * document-completion methods first store the documents against an output variable, then hand over
 * to the ordinary completion paths.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Email;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;
using DalsaTix.Core.WorkQueue;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Represents the Activity service.
    /// </summary>
    public partial class ActivityService : DefaultServiceBehavior, IActivityService
    {
        /// <summary>
        /// Gets the work summary.
        /// </summary>
        /// <param name="sessionId">The Session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The Work Summary.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as we need to filter")]
        public WorkSummary GetWorkSummary(string sessionId, WorkSummaryFilter filter)
        {
            // Created before the try so the method always has an object to return, though on any
            // exception the fault is thrown instead and these partly filled values never leave the
            // method.
            WorkSummary workSummary = new WorkSummary();

            try
            {
                // Both the filter and its Date are required, because every date window and job
                // count below is derived from filter.Date.
                ArgumentValidator.ValidateForNotNull("filter", filter);
                ArgumentValidator.ValidateForNotNull("Date", filter.Date);

                // The validated session identity is kept in result as well as resourceIdentity.
                // The filter may later redirect resourceIdentity to another resource, but the work
                // queue overview is still requested with the caller's identity.
                var result = SessionValidator.Validate(ref sessionId);
                ResourceIdentity resourceIdentity = result;
                ActivityReader activityReader = new ActivityReader();
                ResourceReader resourceReader = new ResourceReader();
                WorkQueueReader workQueueReader = new WorkQueueReader();
                ServerReader serverReader = new ServerReader();
                JobReader jobReader = new JobReader();
                JobActivityFilter activityFilter = new JobActivityFilter();                                                

                // When the filter names a resource with a non-empty Id, the whole summary is
                // computed for that resource instead of the caller. A null identity or an empty Id
                // falls back to the session's resource.
                if (filter.ResourceIdentity != null && !string.IsNullOrEmpty(filter.ResourceIdentity.Id))
                {
                    resourceIdentity = filter.ResourceIdentity;

                    // Only resources of type User may be summarised; any other resource type
                    // raises a user exception, which the catch below converts into a fault.
                    if (resourceReader.GetResourceType(resourceIdentity).ResourceType != Model.Enumerations.ResourceType.User)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivityResourceCategoryIsIncorrect, null);
                    }
                }

                // With a work queue definition, the overview is narrowed to it and its workloads
                // are requested. Without one, both the activity filter and the caller's filter
                // receive empty objects, so the later reads of filter.WorkQueueDefinition (the job
                // count filter and the .Id passed when reading completed activities) do not
                // dereference null.
                if (filter.WorkQueueDefinition != null)
                {
                    activityFilter.WorkQueueDefinition.Identity = filter.WorkQueueDefinition;
                    activityFilter.GetWorkQueueDefinitionWorkloads = true;
                }
                else
                {
                    activityFilter.WorkQueueDefinition = new WorkQueueDefinition();
                    // This writes back into the caller's filter object, so after the call
                    // filter.WorkQueueDefinition is never null.
                    filter.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                }

                //Setting filters for retrieving work summary
                activityFilter.UseCombinedWorkQueue = true;
                // The individual queue figures are fetched only when the caller asked for an
                // individual summary; the combined queue is always used.
                activityFilter.GetIndividualWorkQueue = filter.GetIndividualSummary;
                activityFilter.ResourceId = resourceIdentity;
                activityFilter.UseStartDate = true;
                // filter.Date.Date drops the time of day, so activities are counted from midnight
                // of the requested day.
                activityFilter.StartDateTime = filter.Date.Date;
                activityFilter.PopulateActivities = true;
                // Int32.MaxValue sets no practical cap on how many activities are populated for
                // the overview.
                activityFilter.MaxActivitiesCount = Int32.MaxValue;

                // The overview is requested with the session identity (result), while the activity
                // filter carries the possibly different target resource in ResourceId.
                WorkQueueOverview wqOverview = workQueueReader.GetWorkQueueOverview(result, activityFilter);

                // Updating work queue counts
                workSummary.CombinedWorkload = wqOverview.CombinedWorkload;
                // The pending, overdue, workload and alert figures are copied as they are from the
                // overview; no counts are computed here.
                workSummary.IndividualWorkload = wqOverview.IndividualWorkload;
                workSummary.CombinedActivitiesPending = wqOverview.CombinedActivitiesPending;
                workSummary.IndividualActivitiesPending = wqOverview.IndividualActivitiesPending;
                workSummary.CombinedActivitiesOverdue = wqOverview.CombinedActivitiesOverdue;
                workSummary.IndividualActivitiesOverdue = wqOverview.IndividualActivitiesOverdue;
                workSummary.AlertsPending = wqOverview.AlertsPending;
                
                // Job Summary
                JobCountFilter jobCountFilter = new JobCountFilter();
                // The same JobCountFilter instance is reused for three queries (created, pending,
                // overdue); the flags set between queries decide which count each call returns.
                jobCountFilter.JobTypeFilter = 3;
                jobCountFilter.Resource = resourceIdentity;

                //Doing this to guard against a null value for identity
                jobCountFilter.WorkQueueDefinitionIdentity = filter.WorkQueueDefinition;
                // First query counts jobs created, restricted to the requested day with its time
                // stripped.
                jobCountFilter.GetJobsCreated = true;
                jobCountFilter.DueDate = filter.Date.Date;

                // A null result leaves JobsCreated at whatever value WorkSummary starts with; the
                // same holds for the pending and overdue counts below.
                JobCount createdJobCount = jobReader.GetJobCountForWorkSummary(jobCountFilter);
                if (createdJobCount != null)
                {
                    workSummary.JobsCreated = createdJobCount.Count;
                }

                // The created flag must be cleared before the pending flag is set, and DueDate is
                // nulled, so the pending count is not bounded by a date.
                jobCountFilter.GetJobsCreated = false;
                jobCountFilter.GetJobsPending = true;
                jobCountFilter.DueDate = null;

                JobCount pendingJobCount = jobReader.GetJobCountForWorkSummary(jobCountFilter);
                if (pendingJobCount != null)
                {
                    workSummary.JobsPending = pendingJobCount.Count;
                }

                // Both earlier flags are cleared so only the overdue query is active. DueDate here
                // is filter.Date with its time of day kept, unlike the created query, which used
                // filter.Date.Date.
                jobCountFilter.GetJobsCreated = false;
                jobCountFilter.GetJobsPending = false;
                jobCountFilter.GetJobsOverdue = true;
                jobCountFilter.DueDate = filter.Date;

                JobCount overdueJobCount = jobReader.GetJobCountForWorkSummary(jobCountFilter);
                if (overdueJobCount != null)
                {
                    workSummary.JobsOverdue = overdueJobCount.Count;
                }

                // Builds the day window from the requested date. A filter.Date of 14:30 on a given
                // day gives fromDate 00:00:00 and toDate 23:59:59 on that same day. The working
                // time, completed activities and debits/credits all use this window or its start.
                DateTime fromDate = new DateTime(filter.Date.Date.Year, filter.Date.Date.Month, filter.Date.Date.Day, 0, 0, 0);
                DateTime toDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 23, 59, 59);

                // The resource reader returns minutes, while TimePeriod is built from seconds
                // here, as with the debits and credits below. So 480 working minutes becomes new
                // TimePeriod(28800).
                int workingMinutesForDay = resourceReader.GetWorkingMinutesBetweenDatesForResource(resourceIdentity, fromDate, toDate);
                workSummary.WorkingTime = new TimePeriod(workingMinutesForDay * 60);

                // Retrieve the Unread Notes
                workSummary.UnreadNotes = serverReader.GetNoteCount(resourceIdentity.Id, (short)1);
                // Completed activities are read from fromDate onward for the target resource and
                // the chosen (or empty) work queue definition. The same collection supplies both
                // the completed count and the time spent on activities at the end.
                JobHistoryCollection historyEntries = activityReader.GetActivitiesCompletedByResource(resourceIdentity, true, fromDate, filter.WorkQueueDefinition.Id);
                workSummary.ActivitiesCompleted = historyEntries.Count;
                
                // T1 and T2 start at zero and are filled by reference. The first receives the
                // debits and the second the credits for the day window.
                var T1 = new TimeSpan(0, 0, 0);
                var T2 = new TimeSpan(0, 0, 0);
                resourceReader.GetDebitsCreditsForResource(resourceIdentity, fromDate, toDate, ref T1, ref T2);               
                // The cast to int drops any fractional seconds, so a debit of 90.7 seconds is
                // reported as 90.
                TimePeriod debits = new TimePeriod((int) T1.TotalSeconds);
                TimePeriod credits = new TimePeriod((int)T2.TotalSeconds);

                workSummary.Debits = debits;
                workSummary.Credits = credits;
                workSummary.TimeSpentOnActivities = new TimePeriod(historyEntries.GetTimeSpentOnActivitiesByResource());                                                                 
            }
            catch (Exception ex)
            {
                // Every failure, including argument and resource-type errors raised above, leaves
                // the method as a fault produced by ProcessExceptionAsFault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return workSummary;
        }

        /// <summary>
        /// Resets the specified taken activities so that they can be taken by anyone.
        /// </summary>
        /// <param name="sessionId">The Session id.</param>
        /// <param name="activitiesToReset">The activities to reset.</param>        
        public void ResetTakenActivities(string sessionId, JobActivityIdentityCollection activitiesToReset)
        {
            // The session's resource is recorded as the one performing each reset in the audit
            // log.
            try
            {
                ArgumentValidator.ValidateForNotNull("activitiesToReset", activitiesToReset);

                var result = SessionValidator.Validate(ref sessionId);
                ResourceIdentity resourceIdentity = result;

                // Activities are handled one at a time. An exception on one stops the loop, so the
                // activities after it are not processed, and the exception becomes a fault.
                foreach (JobActivityIdentity jobActivity in activitiesToReset)
                {
                    // Only a move from Taken to Free is requested. The reset audit entry is
                    // written only when ChangeStatusFromTo returns true, so an activity for which
                    // it returns false leaves no reset record.
                    if (ChangeStatusFromTo(jobActivity, LiveActivityStatus.Taken, LiveActivityStatus.Free))
                    {
                        // Log activity reset specially
                        AuditExecutor.AddActivityResetAuditLog(jobActivity, resourceIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the formatted email settings for a specified process node.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeIdentity">The node identity.</param>
        /// <param name="variablesOwnerId">The variables owner identifier.</param>
        /// <param name="caseIdentity">The CaseIdentity -- to be used when working within a case context.</param>
        /// <returns>
        /// Returns ActivityNotification model containing Notification procudure name and email summary for the node.
        /// </returns>
        public ActivityNotification GetFormattedEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, string variablesOwnerId, CaseIdentity caseIdentity)
        {
            // Stays null unless the email processor returns a value, and a failure throws before
            // the return.
            ActivityNotification activityNotification = null;
            try
            {
                // All four identifiers are required, including caseIdentity; a null case identity
                // is rejected here.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variablesOwnerId", variablesOwnerId);
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // The validated identity is not used further; the call only makes sure the session
                // is valid before any email settings are read.
                SessionValidator.Validate(ref sessionId);

                EmailProcessor emailProcessor = new EmailProcessor();
                // Formatting, including resolving values against the variables owner and the case,
                // is done entirely by EmailProcessor; this method only guards and wraps it.
                activityNotification = emailProcessor.GetFormattedEmailSettings(processIdentity, nodeIdentity, variablesOwnerId, caseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return activityNotification;
        }

        /// <summary>
        /// Gets a JobActivityIdentity corresponding to the processIdentity and nodeIdentity.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="jobActivityIdentity">The JobActivityIdentity.</param>
        /// <returns>Returns the JobActivityIdentity.</returns>
        public JobActivityIdentity GetJobActivityIdentity(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            try
            {
                // The incoming identity acts as the lookup key and is then replaced by the
                // reader's result, which is what the method returns.
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                SessionValidator.Validate(ref sessionId);

                ActivityReader activityReader = new ActivityReader();
                // The result of GetJobActivityIdentity replaces the caller's value, so the method
                // returns what the reader produced, not the input object.
                jobActivityIdentity = activityReader.GetJobActivityIdentity(jobActivityIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobActivityIdentity;
        }

        /// <summary>
        /// Gets the Process activity identity.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="processActivityIdentity">The process activity identity.</param>
        /// <returns>The activity identity.</returns>
        public ProcessActivityIdentity GetProcessActivityIdentity(string sessionId, ProcessActivityIdentity processActivityIdentity)
        {
            try
            {
                // As with the job activity lookup, the input identity is the key and the reader's
                // result is returned in its place.
                ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
                SessionValidator.Validate(ref sessionId);

                ActivityReader activityReader = new ActivityReader();
                processActivityIdentity = activityReader.GetProcessActivityIdentity(processActivityIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processActivityIdentity;
        }

        /// <summary>
        /// Completes an Activity with documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The JobActivityWithDocumentOutput.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>Returns ProgressOutput object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required now")]
        public JobProgressOutput CompleteActivityWithDocumentsAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput, DataFormat dataFormat)
        {

            // These checks sit before the try, so their exceptions reach the caller as they are
            // raised, without going through ProcessExceptionAsFault. A JobId is required, and
            // EmbeddedProcessCount and NodeId are checked with ValidateNumberForNegative.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", (double)jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", (double)jobActivityIdentity.NodeId);
            ArgumentValidator.ValidateForNotNull("jobActivityWithDocumentsOutput", jobActivityWithDocumentsOutput);

            // Replaced by the result of CompleteActivityAndProgress once the documents have been
            // stored.
            JobProgressOutput progressOutput = new JobProgressOutput(); 
            try
            {
                var result = SessionValidator.Validate(ref sessionId);
                ResourceIdentity resourceIdentity = result;

                // Resolves the job variable that will hold the submitted documents, using the
                // documents, the output variables and the session's resource.
                Variable outputDocumentsVariable = CaptureDocumentServiceHelper.GetVariable(
                    jobActivityIdentity, 
                    jobActivityWithDocumentsOutput.Documents, 
                    jobActivityWithDocumentsOutput.OutputVariables, 
                    resourceIdentity);
                // The documents are created before the activity is completed, so the completion
                // step sees them already attached to outputDocumentsVariable. The third argument
                // is passed as null and the activity type as Capture.
                CaptureDocumentServiceHelper.CreateDocument(sessionId, jobActivityWithDocumentsOutput.Documents, null, outputDocumentsVariable, ActivityType.Capture);
                // The with-documents output is passed where a JobActivityOutput is expected.
                // CompleteActivityAndProgress repeats the argument and session checks with the
                // sessionId as updated by the validation above.
                progressOutput = CompleteActivityAndProgress(sessionId, jobActivityIdentity, jobActivityWithDocumentsOutput, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return progressOutput;
        }

        /// <summary>
        /// Completes an Activity with documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The JobActivityWithDocumentOutput.</param>
        /// <param name="dataFormat">The data format.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required now")]
        public void CompleteActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput, DataFormat dataFormat)
        {
            // Same pre-try checks as the progress variant; failures here are not converted into
            // faults.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", (double)jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", (double)jobActivityIdentity.NodeId);
            ArgumentValidator.ValidateForNotNull("jobActivityWithDocumentsOutput", jobActivityWithDocumentsOutput);

            try
            {
                var result = SessionValidator.Validate(ref sessionId);
                ResourceIdentity resourceIdentity = result;

                // Resolves the document variable and creates the documents first, in the same
                // order as the progress variant, so they exist before completion runs.
                Variable outputDocumentsVariable = CaptureDocumentServiceHelper.GetVariable(
                    jobActivityIdentity, 
                    jobActivityWithDocumentsOutput.Documents, 
                    jobActivityWithDocumentsOutput.OutputVariables, 
                    resourceIdentity);
                CaptureDocumentServiceHelper.CreateDocument(sessionId, jobActivityWithDocumentsOutput.Documents, null, outputDocumentsVariable, ActivityType.Capture);
                // A new JobActivityOutput is built that carries only OutputVariables, so nothing
                // else from jobActivityWithDocumentsOutput is passed on to
                // InternalCompleteActivity.
                JobActivityOutput jobActivityOutput = new JobActivityOutput();
                jobActivityOutput.OutputVariables = jobActivityWithDocumentsOutput.OutputVariables;
                this.InternalCompleteActivity(sessionId, jobActivityIdentity, jobActivityOutput, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Performs PendingActivityComplete with documents.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The Job Activity with document output.</param>
        /// <param name="dataFormat">The data format.</param>
        public void PendingActivityCompleteWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput, DataFormat dataFormat)
        {
            // Same argument checks as the other document methods, again outside the try.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", (double)jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", (double)jobActivityIdentity.NodeId);
            ArgumentValidator.ValidateForNotNull("jobActivityWithDocumentsOutput", jobActivityWithDocumentsOutput);

            try
            {
                var result = SessionValidator.Validate(ref sessionId);
                ResourceIdentity resourceIdentity = result;

                Variable outputDocumentsVariable = CaptureDocumentServiceHelper.GetVariable(
                    jobActivityIdentity, 
                    jobActivityWithDocumentsOutput.Documents, 
                    jobActivityWithDocumentsOutput.OutputVariables, 
                    resourceIdentity);
                // Building the output object before CreateDocument has no effect on the result;
                // only OutputVariables is copied into it.
                JobActivityOutput jobActivityOutput = new JobActivityOutput();
                CaptureDocumentServiceHelper.CreateDocument(sessionId, jobActivityWithDocumentsOutput.Documents, null, outputDocumentsVariable, ActivityType.Capture);
                jobActivityOutput.OutputVariables = jobActivityWithDocumentsOutput.OutputVariables;
                // Unlike InternalCompleteActivity, the pending-completion path also receives the
                // session's resource identity.
                this.InternalPendingActivityComplete(sessionId, jobActivityIdentity, jobActivityOutput, resourceIdentity, dataFormat);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Completes the activity and gets progress of processes.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="jobActivityIdentity">The JobActivityIdentity.</param>
        /// <param name="activityOutput">The job activity output.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>ProgressOutput object.</returns>
        public JobProgressOutput CompleteActivityAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput activityOutput, DataFormat dataFormat)
        {
            // Argument checks run before the try, so these exceptions are not turned into faults.
            // activityOutput itself is not checked here.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", (double)jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", (double)jobActivityIdentity.NodeId);

            JobProgressOutput jobProgressOutput = null;

            try
            {
                var result = SessionValidator.Validate(ref sessionId);
                ResourceIdentity resourceIdentity = result;

                // All completion and progress work is done by InternalCompleteActivityAndProgress,
                // with the resource resolved from the session rather than a session string.
                jobProgressOutput = this.InternalCompleteActivityAndProgress(resourceIdentity, jobActivityIdentity, activityOutput, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobProgressOutput;
        }

        /// <summary>
        /// Partially completes an activity.
        /// </summary>
        /// <param name="sessionId">The sessionid.</param>
        /// <param name="jobActivityIdentity">The JobActivityIdentity.</param>
        /// <param name="jobActivityOutput">The information enteered by the user on the landing zone.</param>
        /// <param name="dataFormat">The dataformat of the output.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Individual transaction should be retried seperately")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "TODO: This needs to be refactored in next release")]
        public void PartiallyCompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat)
        {
            // Only the identity object is checked; JobId, EmbeddedProcessCount and NodeId are not
            // checked here.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            // These are declared outside the try so the catch block can tell how far processing
            // got. The job and summary decide whether error history and audit are written, and the
            // resource decides whether a note is added.
            ResourceIdentity resource = null;
            Job job = null;
            LiveActivitySummary summary = null;
            VariableCollection jobVariables = null;
            ProcessIdentity procId = null;
            ActivityProcessor activityProcessor = new ActivityProcessor();
            JobWriter jobWriter = new JobWriter();
            try
            {
                var result = SessionValidator.Validate(ref sessionId);
                resource = result;

                // Get Job's details
                JobIdentity id = new JobIdentity { Id = jobActivityIdentity.JobId, EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount };
                JobReader jobReader = new JobReader();
                JobSummary jobSummary = jobReader.GetProcessDetails(id, false);
                // The process identity is rebuilt from the job's summary so the node's definition
                // can be read from the correct process version.
                procId = new ProcessIdentity();
                procId.Id = jobSummary.ProcessId;
                procId.Name = jobSummary.ProcessName;
                procId.Version = jobSummary.ProcessVersion;

                // Get LiveActivitySummary
                ActivityReader activityReader = new ActivityReader();
                // The live activity state is read for this resource; its ActivityStatus is checked
                // below and is needed for the history entries.
                summary = activityReader.GetLiveActivitySummaryForResource(jobActivityIdentity, resource);

                // The job object is built from the summary with the session's resource as Creator.
                // ResourceIdentity gets a new identity copying only Id and Name, and that identity
                // is used in the audit entries.
                job = new Job(jobSummary);
                job.Creator = resource;
                job.ResourceIdentity = new ResourceIdentity();
                job.ResourceIdentity.Id = resource.Id;
                job.ResourceIdentity.Name = resource.Name;

                ProcessReader processReader = new ProcessReader();
                string processDataXml = string.Empty;
                // The node's definition is read to check its type and runtime settings; the
                // processDataXml output is not used further.
                ProcessActivity activity = processReader.GetActivityDetails(procId, jobActivityIdentity.NodeId, out processDataXml);

                // Partial completion is allowed only for the four wait node types listed here.
                bool isWaitNode = (activity.NodeType == NodeType.Wait || activity.NodeType == NodeType.WaitForAll || activity.NodeType == NodeType.WaitForAny || activity.NodeType == NodeType.WaitForUpdate);
                // A bit-flag test: the node's RuntimeSetting must include AllowUpdateStatus.
                bool performUpdateStatus = (activity.RuntimeSetting & ActivityRuntimeSetting.AllowUpdateStatus) == ActivityRuntimeSetting.AllowUpdateStatus;

                // The checks run in this order: wait node type, update-status option, job running,
                // activity taken. Each failure raises a user exception. Because job and summary
                // are already set at this point, a failed check still goes through the catch,
                // which writes error history, audit and a note.
                if (!isWaitNode)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ActivityIsNotWaitForInputNode, null, jobActivityIdentity.NodeId);
                }

                if (!performUpdateStatus)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ActivityDoesNotHaveUpdateStatusOption, null, jobActivityIdentity.NodeId);
                }

                if (jobSummary.JobStatus != Model.Enumerations.JobStatus.Running)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobIsNotRunning, null);
                }

                if (summary.ActivityStatus != Model.Enumerations.LiveActivityStatus.Taken)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotTakenByResource, null);
                }

                //Update Job's Status to intermediate Status i.e. ErrorInBusinessRule!!!
                RetryHandler.ExecuteAction(() => jobWriter.UpdateJobStatus(id, Model.Enumerations.JobStatus.ErrorInBusinessRule, (double)job.ActualCost), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                if (jobActivityOutput != null)
                {
                    // The output variables are validated against the job, node and activity type
                    // whenever an output object is supplied, even when its OutputVariables is
                    // null. The returned collection is kept as a fallback for the Create New Job
                    // step.
                    jobVariables = ValidateOutputVariables(jobSummary, jobActivityIdentity, jobActivityOutput.OutputVariables, dataFormat, resource, summary.ActivityType, activity.NodeType);

                    //Update the variables in Job...
                    if (jobActivityOutput.OutputVariables != null)
                    {
                        VariableWriter variableWriter = new VariableWriter();
                        RetryHandler.ExecuteAction(() => variableWriter.UpdateJobVariables(job, jobActivityOutput.OutputVariables, resource, null, null), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                    }
                }

                // Generate Create New Job activity, if any
                Node node = processReader.GetCreateNewJobInfo(procId, jobActivityIdentity.NodeId, true, true);
                if (node is CreateNewJobActivity && ((CreateNewJobActivity)node).CreateJobProcess != null && !string.IsNullOrEmpty(((CreateNewJobActivity)node).CreateJobProcess.Id))
                {
                    ActivityExecutor activityExecutor = new ActivityExecutor();

                    VariableCollection outputVariables = null;
                    // Variables for the new job are chosen in this order: the caller's output
                    // variables, otherwise the validated job variables, otherwise an empty
                    // collection. ExecuteCNJ therefore always receives a non-null collection.
                    if (jobActivityOutput != null && jobActivityOutput.OutputVariables != null)
                    {
                        outputVariables = jobActivityOutput.OutputVariables;
                    }
                    else if (jobVariables != null)
                    {
                        outputVariables = jobVariables;
                    }
                    else
                    {
                        outputVariables = new VariableCollection();
                    }

                    activityExecutor.ExecuteCNJ(job, outputVariables, (CreateNewJobActivity)node, new VariableCollection(), false, dataFormat);
                }

                // Set the Status to Running
                RetryHandler.ExecuteAction(() => jobWriter.UpdateJobStatus(id, Model.Enumerations.JobStatus.Running, (double)job.ActualCost), RetryType.Database, ApplicationSettings.DatabaseRetryCount);

                //Create history for Partially Complete...
                RetryHandler.ExecuteAction(() => activityProcessor.AddHistoryForActivityComplete(job, 0, 0, "", false, jobActivityIdentity, summary, jobActivityOutput, Model.Enumerations.JobHistoryStatus.ActivityPartiallyCompleted, null), RetryType.Database, ApplicationSettings.DatabaseRetryCount);

                // Audit Logging
                RetryHandler.ExecuteAction(() => AuditExecutor.AddActivityAuditLog(Common.Audit.AuditEntryType.ActivityPartiallyCompleted, jobActivityIdentity.JobId, job.ResourceIdentity), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                // Error history needs both the job and the live activity summary, so it is written
                // only when the failure came after both were obtained. Unlike the success path,
                // these calls are not retried.
                if (job != null && summary != null)
                {
                    //Create history for Partially Complete...
                    activityProcessor.AddHistoryForActivityComplete(job, 0, 0, "", false, jobActivityIdentity, summary, jobActivityOutput, Model.Enumerations.JobHistoryStatus.ActivityPartiallyCompleteError, null);
                }

                // Audit Logging
                if (job != null)
                {
                    // The error audit entry is written whenever the job object was built, even
                    // when the live summary is missing.
                    AuditExecutor.AddActivityAuditLog(Common.Audit.AuditEntryType.ActivityPartiallyCompleteError, jobActivityIdentity.JobId, job.ResourceIdentity);
                }

                // When the session was validated, the exception message is stored as a note on the
                // job, attributed to the session's resource. If writing the history, audit or note
                // throws, that exception leaves the catch and the original one is not converted
                // into a fault.
                if (resource != null)
                {
                    JobNote note = new JobNote();
                    note.JobId = jobActivityIdentity.JobId;
                    note.ResourceId = resource.Id;
                    note.JobNoteText = ex.Message;
                    jobWriter.AddNote(note);
                }

                // After the error bookkeeping, the original exception is converted into a fault;
                // the method has no return value to report partial success.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
