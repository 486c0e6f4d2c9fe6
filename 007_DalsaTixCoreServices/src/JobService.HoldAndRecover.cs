/*
 * Implements the job service's hold, suspend, restart, recovery, bulk-action and create-by-name
 * operations on top of the job, process, activity and case readers and writers. Most methods check
 * their arguments, validate the session inside a try block, and convert any exception with
 * ExceptionHandler.ProcessExceptionAsFault. Database writes through JobWriter.PerformAction run
 * inside RetryHandler with the configured database retry count. Several public methods are thin
 * front ends over others: HoldJob2 converts its options and calls PlaceJobOnHold, PerformActions
 * loops over PerformAction, RecoverJobs loops over RecoverJob, and RestartJobUsingNodeName
 * resolves a node id and then calls RestartJob.
 */
using System;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.Globalization;

using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.JobEvaluation;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Authentication;
using System.Security.Principal;
using System.Diagnostics.CodeAnalysis;
using Galtarix.Reporting.Integration;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// Service to perform job operations such as Create,Delete,Resume,Complete,GetDocumentAttachments.
    /// </summary>
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        #region IJobService Members
        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void PlaceJobOnHold(string sessionId, JobIdentity jobIdentity, OnHoldOptions onHoldOptions)
        {
            // Argument checks run before the try block, so their exceptions are not passed through
            // ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("onHoldOptions", onHoldOptions);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            try
            {
                // The session id is passed by ref, so Validate may replace it. The returned
                // resource is recorded both as the holder and as the author of the hold note.
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);

                // Only the two activation-based hold types are accepted. Any other HoldType value
                // is rejected before anything is written.
                if (onHoldOptions.HoldType != HoldType.ActivationDate && onHoldOptions.HoldType != HoldType.ActivationPeriod)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Job_InvalidOnHoldType, null);
                }

                // A period hold needs at least one non-zero component. For example, 0 weeks, 0
                // days and 0 hours is rejected, while 0 weeks, 0 days and 1 hour passes.
                if (onHoldOptions.HoldType == HoldType.ActivationPeriod && onHoldOptions.ActivationPeriodWeeks == 0 && onHoldOptions.ActivationPeriodDays == 0 && onHoldOptions.ActivationPeriodHours == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Job_InvalidOnHoldPeriod, null);
                }

                if (onHoldOptions.HoldType == HoldType.ActivationDate)
                {
                    // The date is compared with now plus one hour, and anything at or below -2
                    // minutes is rejected, so the date must be more than 58 minutes ahead. For
                    // example, now+30 min gives -30 and fails, while now+59 min gives -1 and
                    // passes.
                    TimeSpan base_5 = onHoldOptions.ActivationDate - (DateTime.Now + new TimeSpan(0, 1, 0, 0));
                    if (base_5.TotalMinutes <= -2) //TotalMinutes covers the whole difference, including days and hours
                        throw ExceptionHandler.CreateUserException(ErrorCode.Job_InvalidOnHoldPeriod, null);
                }

                DateTime tempActivationDate;

                if (onHoldOptions.HoldType == HoldType.ActivationPeriod)
                {
                    // Converts the period to hours: weeks × 168 + days × 24 + hours. For example,
                    // 1 week, 2 days and 3 hours gives 168 + 48 + 3 = 219 hours.
                    int period = (onHoldOptions.ActivationPeriodWeeks * 24 * 7) + (onHoldOptions.ActivationPeriodDays * 24) + onHoldOptions.ActivationPeriodHours;
                    DateTime currentDateTime = DateTime.Now;

                    // When the business calendar is enabled, the hour count is measured against
                    // the calendar instead of being added as plain clock time.
                    if (GlobalSettings.UseBusinessCalendar)
                    {
                        long holidayHours = 0;
                        long workingHours = 0;
                        BusinessCalendar businessCalendar = new BusinessCalendar();
                        // The calendar must be loaded from shared properties before
                        // GetHoursBreakdown and GetFutureDateUsingWorkingTime can use it.
                        businessCalendar.ReadFromSharedProperties();
                        // Splits the period into holiday and working hours, which are written back
                        // through the ref arguments and then used to compute the future date from
                        // now.
                        businessCalendar.GetHoursBreakdown(period, ref holidayHours, ref workingHours);
                        DateTime nextFutureExecutionTime = businessCalendar.GetFutureDateUsingWorkingTime(currentDateTime, holidayHours, workingHours, 0, 0);
                        tempActivationDate = nextFutureExecutionTime;
                    }
                    else
                    {
                        // The TimeSpan constructor normalises excess hours, so 219 hours becomes 9
                        // days 3 hours after the current local time.
                        TimeSpan holdPeriodDelay = new TimeSpan(0, Convert.ToInt32(period, CultureInfo.InvariantCulture), 0, 0);
                        tempActivationDate = currentDateTime + holdPeriodDelay;
                    }
                }
                else
                {
                    // For a date hold, the caller's date is used as given. It has already passed
                    // the lead-time check above.
                    tempActivationDate = onHoldOptions.ActivationDate;
                }

                // The id of the server handling this call is recorded with the hold.
                string callingServerId = string.Empty;
                callingServerId = GlobalSettings.ServerId;

                new ActivityReader().GetActiveActivitiesOfTypeDetailsForJob(jobIdentity, RuntimeActivityType.CASE);
                
                ResourceAccess resourceAccess = new ResourceAccess();
                // HoldAccess is the action type that tells JobWriter.PerformAction to place the
                // job on hold.
                resourceAccess.AccessType = AccessType.HoldAccess;
                resourceAccess.ResourceIdentity = resource;

                ServerIdentity serverIdentity = new ServerIdentity();
                serverIdentity.Id = callingServerId;

                // The hold reason is stored as a job note of a fixed note type. The author is the
                // session's resource.
                JobNote jobOnHoldNote = new JobNote
                {
                    JobId = jobIdentity.Id,
                    JobNoteText = onHoldOptions.ReasonForHold,
                    NoteTypeId = "9E298F8BC47F49B3BAD91B852862B4D6",
                    ResourceId = resourceAccess.ResourceIdentity.Id,
                    ResourceName = resourceAccess.ResourceIdentity.Name
                }; 

                // A new JobWriter is created inside the delegate, so each retry of a database
                // failure starts with a fresh writer, up to DatabaseRetryCount attempts.
                RetryHandler.ExecuteAction(
                    delegate
                    {
                        JobWriter writer = new JobWriter();
                        writer.PerformAction(jobIdentity, resourceAccess, serverIdentity, tempActivationDate, jobOnHoldNote);
                    }
                    , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                // Every failure, including the validation errors raised above, leaves as a fault
                // produced by ExceptionHandler.
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void HoldJob2(string sessionId, JobIdentity jobIdentity, OnHoldOptions2 onHoldOptions)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("onHoldOptions", onHoldOptions);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            try
            {
                // Copies the OnHoldOptions2 fields into an OnHoldOptions so that PlaceJobOnHold
                // applies the same validation and write path.
                OnHoldOptions onHoldOption = new OnHoldOptions();
                onHoldOption.ActivationPeriodDays = onHoldOptions.ActivationPeriodDays;
                onHoldOption.ActivationPeriodHours = onHoldOptions.ActivationPeriodHours;
                onHoldOption.ActivationPeriodWeeks = onHoldOptions.ActivationPeriodWeeks;
                onHoldOption.HoldType = onHoldOptions.HoldType;
                onHoldOption.ReasonForHold = onHoldOptions.ReasonForHold;
                onHoldOption.PlaceOnHoldAllAssociatedJobs = onHoldOptions.PlaceOnHoldAllAssociatedJobs;

                // ActivationDate is set only for date holds. For period holds it keeps its default
                // value, which PlaceJobOnHold never reads for that type.
                if (onHoldOptions.HoldType == HoldType.ActivationDate)
                {
                    // Builds the date from the day part plus the Hours and Minutes values, cast to
                    // int so any fraction is dropped, with seconds set to zero. For example, Hours
                    // 14 and Minutes 30 give 14:30:00 on that day.
                    onHoldOption.ActivationDate = new DateTime(onHoldOptions.ActivationDateTime.Date.Year, onHoldOptions.ActivationDateTime.Date.Month, onHoldOptions.ActivationDateTime.Date.Day, (int)onHoldOptions.ActivationDateTime.Hours, (int)onHoldOptions.ActivationDateTime.Minutes, 0);
                }

                // PlaceJobOnHold validates the session again and applies all of its hold-type,
                // period and lead-time rules.
                PlaceJobOnHold(sessionId, jobIdentity, onHoldOption);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public PerformActionResults PerformAction(string sessionId, JobIdentity jobIdentity, AccessType actionType)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            // The action type is checked through its invariant-culture string form.
            ArgumentValidator.ValidateForNotNull("AccessType", Convert.ToString(actionType, CultureInfo.InvariantCulture));

            //JobService will be used only by the clients
            PerformActionResults retVal=null;
            try
            {
                // The session is resolved to a resource here, so InternalPerformAction works with
                // an identity rather than a session id.
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                retVal = InternalPerformAction(resource, jobIdentity, actionType);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return retVal;
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void SuspendJobFromAutoActivity(string sessionId, JobIdentity jobIdentity, short callingEmbeddedProcessCount, NodeIdentity callingNode, JobNote jobNote, Model.Processes.ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            // A negative embedded process count is rejected before any work starts.
            ArgumentValidator.ValidateNumberForNegative("calling epc", callingEmbeddedProcessCount);
            ArgumentValidator.ValidateForNotNull("calling node id", callingNode);

            try
            {
                // The suspension is recorded against the session's resource with SuspendAccess as
                // the action type.
                ResourceAccess resourceAccess = new ResourceAccess();
                resourceAccess.ResourceIdentity = SessionValidator.Validate(ref sessionId);
                resourceAccess.AccessType = AccessType.SuspendAccess;
                new ActivityReader().GetActiveActivitiesOfTypeDetailsForJob(jobIdentity, RuntimeActivityType.CASE);

                ServerIdentity serverIdentity = new ServerIdentity();
                serverIdentity.Id = GlobalSettings.ServerId;
                JobReader jobReader = new JobReader();
                // Changes the caller's JobIdentity: the embedded process count comes from the
                // calling node, and the sub-job id is read for that count, so the count must be
                // set before GetSubJobId runs.
                jobIdentity.EmbeddedProcessCount = callingEmbeddedProcessCount;
                jobIdentity.SubJobId = jobReader.GetSubJobId(jobIdentity);
                // The writer receives a separate identity that carries only the id, embedded
                // process count and sub-job id.
                JobIdentity tempJobIdentity = new JobIdentity();
                tempJobIdentity.Id = jobIdentity.Id;
                tempJobIdentity.EmbeddedProcessCount = callingEmbeddedProcessCount;
                tempJobIdentity.SubJobId = jobIdentity.SubJobId;

                // The note is optional. When one is given, a missing job id is filled from the job
                // being suspended.
                if (jobNote != null)
                {
                    if (string.IsNullOrEmpty(jobNote.JobId))
                    {
                        jobNote.JobId = jobIdentity.Id;
                    }
                    // If the job was suspended due to an auto-activity that did not have the required permissions.
                    if (string.IsNullOrEmpty(jobNote.ResourceId))
                    {
                        // When no resource is named on the note, a fixed resource id is used as
                        // its author.
                        jobNote.ResourceId = "7DF43CCDF24611D2804B00104B71BD10";
                    }
                }

                // Writes the suspension with the current time. It passes the calling node and
                // process identity, and sets the boolean argument to true, which the hold path
                // does not do. The write is retried on database failures.
                RetryHandler.ExecuteAction(
                    delegate
                    {
                        JobWriter writer = new JobWriter();
                        writer.PerformAction(tempJobIdentity, resourceAccess, serverIdentity, DateTime.Now, jobNote, true, callingNode, null, processIdentity);
                    }
                    , RetryType.Database, ApplicationSettings.DatabaseRetryCount
                    
                );

                // The exception code depends on the calling node's type.
                string exceptionCode = Core.Model.Constants.ExceptionConstants.GetExceptionCode(callingNode.NodeType);
                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                jobActivityIdentity.EmbeddedProcessCount = callingEmbeddedProcessCount;
                jobActivityIdentity.NodeId = callingNode.Id;
                jobActivityIdentity.NodeName = callingNode.Name;
                // Exception processing for the failed activity runs only after the suspension
                // write has succeeded. A failed write skips it.
                ProcessExecptionForFailedActivity(jobActivityIdentity, jobIdentity, exceptionCode);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void RestartJobUsingNodeName(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessActivityIdentityCollection embeddedProcessList, short restartType)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NodeName", jobActivityIdentity.NodeName);
            ArgumentValidator.ValidateForNotNull("embeddedProcessList", embeddedProcessList);

            try
            {
                // Restart requires a valid session even though the resource returned here is not
                // passed on. RestartJob receives the possibly updated session id.
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                JobReader jobReader = new JobReader();

                RestartJobProcessDetails restartJobProcessDetails = new RestartJobProcessDetails();
                // The reader fills restartJobProcessDetails with the process id and version that
                // apply to the node name within the given embedded process list.
                jobReader.GetRestartProcessIdAndVersion(jobActivityIdentity, embeddedProcessList, restartJobProcessDetails);

                ProcessReader processReader = new ProcessReader();

                ProcessIdentity processIdentity = new ProcessIdentity();

                processIdentity.Id = restartJobProcessDetails.ProcessId;
                processIdentity.Version = restartJobProcessDetails.Version;

                // The node id is looked up by activity name within that exact process version, so
                // the same name in another version does not match.
                jobActivityIdentity.NodeId = processReader.GetNodeIdUsingActivityName(processIdentity, jobActivityIdentity.NodeName);

                jobActivityIdentity.ProcessId = restartJobProcessDetails.ProcessId;

                jobActivityIdentity.ProcessVersion = restartJobProcessDetails.Version;

                // The job activity identity now carries the node id, process id and version that
                // RestartJob needs.
                RestartJob(sessionId, jobActivityIdentity, embeddedProcessList, restartType);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification="Need method to allow build to succeed")]
        public void CloseCaseEvent(CaseIdentity caseIdentity, string processId, string eventMapId)
        {
            // No session is validated here. The caller supplies the case identity, the process id
            // and the event map id directly.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseIdentity.CaseId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventMapId", eventMapId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            try
            {
                CaseReader caseReader = new CaseReader();

                Model.DBFilter dbFilter = new Model.DBFilter();
                dbFilter.DatabaseConnectionType = Core.Model.Enumerations.DatabaseConnectionType.Live;
                // The case reference is read from the live database.
                CaseIdentity caseReference = caseReader.GetCaseReference(caseIdentity, dbFilter);
                JobIdentity jobIdentity = new JobIdentity();
                // The case id is used as the id of the job that the exception job is created for.
                jobIdentity.Id = caseReference.CaseId;

                Core.Model.Exception.CustomExceptionSummary customException = new Core.Model.Exception.CustomExceptionSummary();

                // The two parameters are added in a fixed order, the case id first and the case
                // reference second, each with an empty name.
                customException.ExceptionParameters.AddVariable(string.Empty, caseReference.CaseId);
                customException.ExceptionParameters.AddVariable(string.Empty, caseReference.CaseReference);
                // The exception is raised with a fixed code, and its map and owner are both set to
                // the given process id.
                customException.ExceptionCode = "EXP0034";
                customException.MapId = processId;
                customException.ServerLevel = false;
                customException.OwnerProcessId = processId;
                CustomExceptionProcessor exceptionInteraction = new CustomExceptionProcessor();
                // CustomExceptionProcessor creates a job that handles this exception for the case.
                exceptionInteraction.CreateExceptionJob(jobIdentity, customException);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void PerformActions(string sessionId, Core.Model.Jobs.JobIdentityCollection jobIdentityCollection, AccessType actionType)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);
            ArgumentValidator.ValidateForNotNull("AccessType", Convert.ToString(actionType, CultureInfo.InvariantCulture));

            try
            {
                // The session is validated once before the loop, so an invalid session fails
                // before any job is touched. PerformAction still validates it again for each job.
                SessionValidator.Validate(ref sessionId);

                bool suspendStatusThrown = false;
                // Jobs are processed in collection order. Any exception from PerformAction ends
                // the loop, and later jobs are not processed.
                foreach (JobIdentity jobIdentity in jobIdentityCollection)
                {
                    PerformActionResults retVal = PerformAction(sessionId, jobIdentity, actionType);
                    // A suspend-status result does not stop the loop. It is only remembered, so
                    // the remaining jobs are still processed.
                    if (retVal != null && retVal.ErrorStatusCode != null)
                    {
                        // The result's code is compared case-insensitively with the name of
                        // ErrorCode.Job_SuspendStatus.
                        if (retVal.ErrorStatusCode.Equals(ErrorCode.Job_SuspendStatus.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            suspendStatusThrown = true;
                        }
                    }
                }

                // If any job reported the suspend status, a single user exception is raised after
                // all jobs have been handled.
                if (suspendStatusThrown)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Job_SuspendStatus, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void CheckUserHasAccess(JobIdentity jobIdentity, ResourceIdentity resource)
        {
            try
            {
                // The argument checks sit inside the try block, so their failures are also
                // converted to faults.
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resource);
                JobReader jobReader = new JobReader();
                // The job's process id and version are read from the live database, so permission
                // is checked against the version the job is running.
                ProcessIdentity processIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Live);
                ProcessReader processReader = new ProcessReader();
                PermissionType permission = processReader.GetAccessPermission(processIdentity, resource.Id, AccessType.START);
                // Only an explicit DENY blocks the user. Every other permission value lets the
                // call return normally.
                if (permission == PermissionType.DENY)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Job_StartAccessDenied, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void RecoverJob(string sessionId, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            // Starts as success and is switched to failure on every error path. The catch block
            // sets it again for exceptions that did not set it.
            AuditEntryType eventType = AuditEntryType.JobRecoverySucceeded;
            // Stays null until the session is validated. The catch block uses this to skip
            // auditing when the session itself was invalid.
            ResourceIdentity resource = null;

            try
            {
                resource = SessionValidator.Validate(ref sessionId);
                JobReader reader = new JobReader();
                JobPositionDetails jobPosition = new JobPositionDetails();

                // A null summary means the job could not be read, and it is treated as an invalid
                // state below.
                JobSummary jobSummary = reader.GetJobStatusAndArchiveFinishedJobStatus(jobIdentity.Id);

                if (jobSummary != null)
                {
                    // Trigger jobs are rejected whatever their status.
                    if (jobSummary.JobType == JobType.TRIGGER_JOB)
                    {
                        eventType = AuditEntryType.JobRecoveryFailed;
                        throw ExceptionHandler.CreateUserException(ErrorCode.Job_TriggersCanNotBeRecovered, null);
                    }
                    else if (jobSummary.JobStatus == JobStatus.SYSTEM_SUSPENDED || jobSummary.JobStatus == JobStatus.SYSTEM_SUSPENDED_HISTORICAL)
                    {
                        // The job's current process, version, node and performing resource are
                        // read for both suspended statuses before the historical case is told
                        // apart.
                        jobPosition = reader.GetCurrentJobPosition(jobIdentity);

                        jobSummary.ProcessId = jobPosition.ProcessId;
                        jobSummary.ProcessVersion = jobPosition.ProcessVersion;

                        JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                        jobActivityIdentity.JobId = jobIdentity.Id;
                        jobActivityIdentity.ProcessId = jobPosition.ProcessId;
                        jobActivityIdentity.ProcessVersion = jobPosition.ProcessVersion;
                        jobActivityIdentity.ProcessName = jobPosition.ProcessName;
                        jobActivityIdentity.EmbeddedProcessCount = jobPosition.EmbeddedProcessCount;
                        jobActivityIdentity.NodeId = jobPosition.NodeId;
                        jobActivityIdentity.CompletionTime = jobPosition.PerformedTime;

                        // A job that is already SYSTEM_SUSPENDED does not need recovery. The call
                        // fails and is audited as a failed recovery.
                        if (jobSummary.JobStatus == JobStatus.SYSTEM_SUSPENDED)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.Job_StatusSuspendedAndRecoveryUnnecessary, null);
                        }
                        else if (jobSummary.JobStatus == JobStatus.SYSTEM_SUSPENDED_HISTORICAL)
                        {
                            JobWriter jobWriter = new JobWriter();
                            // Moves the job back from SYSTEM_SUSPENDED_HISTORICAL to
                            // SYSTEM_SUSPENDED, and its historical-suspended activities to Active,
                            // before it is re-evaluated.
                            jobWriter.ChangeStatusFromTo(jobIdentity.Id, JobStatus.SYSTEM_SUSPENDED_HISTORICAL, JobStatus.SYSTEM_SUSPENDED);
                            jobWriter.ChangeStatusOfActivitiesInJobFromTo(jobIdentity, LiveActivityStatus.SYSTEM_SUSPENDED_HISTORICAL, LiveActivityStatus.Active);
                        }

                        JobEvaluationResults jobEvaluationResults = null;
                        Job job = new Job(jobSummary);
                        // The job is rebuilt from the summary, with the creator taken from the
                        // resource recorded at its current position.
                        job.Creator.Id = jobPosition.ResourceId;

                        // The evaluation input starts from the node and completion time of the
                        // job's current position.
                        JobEvaluationInput jobEvaluationInput = new JobEvaluationInput(job, job.ProcessIdentity, jobActivityIdentity, job.Creator, jobPosition.NewJob, false, jobPosition.UseAdvWorkflowRules, null);

                        // Evaluation runs under the system session rather than the caller's. Its
                        // results then drive the JobProgresser, which moves the job on.
                        jobEvaluationResults = EvaluateJob(GlobalSettings.SystemSessionId, jobEvaluationInput, true, true);
                        JobProgresser jobProgresser = new JobProgresser();
                        jobProgresser.ProgressJob(job, jobEvaluationResults);
                    }
                    else
                    {
                        // Any other status, such as running or completed, cannot be recovered.
                        eventType = AuditEntryType.JobRecoveryFailed;
                        throw ExceptionHandler.CreateUserException(ErrorCode.Job_CanNotRecoverJobWithInvalidState, null);
                    }
                }
                else
                {
                    eventType = AuditEntryType.JobRecoveryFailed;
                    throw ExceptionHandler.CreateUserException(ErrorCode.Job_CanNotRecoverJobWithInvalidState, null);
                }
            }
            catch (Exception exception)
            {
                // A failure audit is written only when the session was resolved, because the audit
                // needs a resource. The exception is then converted to a fault.
                eventType = AuditEntryType.JobRecoveryFailed;
                if (resource != null)
                {
                    AuditExecutor.AddActivityAuditLog(eventType, jobIdentity.Id, resource);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            // The success audit runs only when the try block completed without throwing. It sits
            // outside the try, so its own exceptions are not converted to faults.
            AuditExecutor.AddActivityAuditLog(eventType, jobIdentity.Id, resource);
        }

        /// <summary>
        /// <see cref="DalsaTix.Core.Model.Interfaces.Services.IJobService"/>
        /// </summary>
        public void RecoverJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);

            try
            {
                // The session is validated once up front, and each RecoverJob call validates it
                // again.
                SessionValidator.Validate(ref sessionId);

                // Each job writes its own audit entry. The first failure stops the loop, so later
                // jobs in the collection are not recovered.
                foreach (JobIdentity jobIdentity in jobIdentityCollection)
                {
                    RecoverJob(sessionId, jobIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Creates a job from a process name. The caller's ProcessIdentity is changed: its Id is
        /// overwritten with the id found for the name.
        /// </summary>
        public JobIdentity CreateNewJobUsingMapName(string sessionId, Core.Model.Processes.ProcessIdentity processIdentity, Core.Model.Processes.ProcessInitialization processInitialization, Core.Model.Enumerations.DataFormat dataFormat, Core.Model.Enumerations.JobEvaluationType jobEvaluationType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", processIdentity.Name);

            JobIdentity jobIdentity = null;

            try
            {
                // Validate2 is called with no ACL type and no permission requirement, so only the
                // session itself is checked here.
                var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.None, PermissionType.NONE);

                ProcessReader processReader = new ProcessReader();

                // The process id is resolved from the name. Any Id the caller supplied is
                // replaced.
                processIdentity.Id = processReader.GetProcessIdFromProcessName(processIdentity.Name);

                CreateJobInput createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity, jobEvaluationType);

                // Job creation is delegated to InternalCreateJob with the boolean argument false,
                // and the caller receives the new job's identity.
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return jobIdentity;
        }

        /// <summary>
        /// Overload for callers that already hold a resource identity. It does no session
        /// validation and passes no job evaluation type to CreateJobInput.
        /// </summary>
        public JobIdentity CreateNewJobUsingMapName(Core.Model.Processes.ProcessIdentity processIdentity, Core.Model.Processes.ProcessInitialization processInitialization, Core.Model.Enumerations.DataFormat dataFormat, Core.Model.Resources.ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", processIdentity.Name);

            JobIdentity jobIdentity = null;

            try
            {
                ProcessReader processReader = new ProcessReader();

                // As in the session-based overload, the name lookup overwrites the caller's
                // process id before the job is created.
                processIdentity.Id = processReader.GetProcessIdFromProcessName(processIdentity.Name);

                CreateJobInput createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);

                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return jobIdentity;
        }

        #endregion
    }
}
