/*
 * Writes job lifecycle changes to the main database. It terminates a job, flags a job for sampling
 * or checking, moves activities from one resource to another, pushes a status onto a case's
 * associated jobs, resets job variables from their recorded history, and stores the embedded
 * process count. TerminateJob is the main path. When performTerminateJob is false, it runs status
 * checking and moves the job, or for jobType 2 its case, to Terminating. When it is true, it
 * writes the final Terminated or Waiting status and records history and cleanup. The output object
 * reports which of these happened. Each public method catches DbException and rethrows it as a
 * system exception carrying the ADO.NET provider error code.
 */
#region Using Directives
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Integration.Common.ErrorHandling;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The common job repository class.
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Public Methods
        #region ITerminateJob Implementation
        /// <summary>
        /// Terminates an existing job .
        /// </summary>
        /// <param name="jobId">The job ID.</param>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="jobType">the type of the job.</param>
        /// <param name="caseClosureOption">The case closure option.</param>
        /// <param name="previousJobStatus">The previous job status.</param>
        /// <param name="performTerminateJob">flag indicating whther to terminate the jo.</param>
        /// <returns>The Job Terminate output.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "should be refactored when work is releated to this API")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public TerminateJobOutput TerminateJob(string jobId, string resourceId, short jobType, short caseClosureOption, JobStatus previousJobStatus, bool performTerminateJob)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resource id", resourceId);
            ArgumentValidator.ValidateForNotNull("Job Type", jobType);
            ArgumentValidator.ValidateForNotNull("case closure option", caseClosureOption);
            ArgumentValidator.ValidateForNotNull("previousJobStatus", previousJobStatus);
            // These defaults are what the caller gets back when the job cannot be read: an empty
            // error string, both flags false and CanTerminateJob unset.
            TerminateJobOutput terminateJobOutput = new TerminateJobOutput();
            string errorString = string.Empty;
            bool isArchiveFinishedJob = false;
            bool isCaseTerminated = false;

            // Stays Unknown when neither the job nor its filter row is found; no error string is
            // set in that case and nothing is written.
            JobStatus currentJobStatus = JobStatus.Unknown;
            JobStatus jobStatusAfterCaseTerminate = JobStatus.Unknown;
            JobFilter jobFilter = null;
            try
            {
                // When this yields null, the status comes from GetProcessIdStatusAndVersionForJob
                // instead. All of the termination work below is skipped, because it needs the
                // loaded job.
                Job currentJob = ReadJobAndArchiveFlag(jobId);

                var jobIdentity = new JobIdentity();
                if (currentJob == null)
                {
                    jobIdentity.Id = jobId;
                    jobFilter = this.GetProcessIdStatusAndVersionForJob(jobIdentity);
                    if (jobFilter != null)
                    {
                        currentJobStatus = jobFilter.JobStatus;
                    }
                }
                else
                {
                    jobIdentity.Id = currentJob.Id;
                    currentJobStatus = currentJob.Status;
                }

                // This sets an error but does not stop processing. The check below for completed,
                // canceled or terminated jobs can replace this text.
                if (currentJobStatus == JobStatus.Waiting || currentJobStatus == JobStatus.Suspended || currentJobStatus == JobStatus.Terminating)
                {
                    errorString = ((ErrorCode)ErrorCode.JobAlreadyTerminatedOrBeingTerminated).ToString();
                }

                if (currentJob != null)
                {
                    // The caller's jobType, not the stored value, decides the job's type from here
                    // on. It is parsed through its numeric string, so for example 2 becomes the
                    // JobType member whose value is 2.
                    currentJob.JobType = (JobType)Enum.Parse(typeof(JobType), jobType.ToString());
                    // Reported back unchanged in ArchiveFinishedJob, whichever branch runs below.
                    isArchiveFinishedJob = Convert.ToBoolean(currentJob.ArchiveFinishedJob, CultureInfo.InvariantCulture);

                    // First pass: decide whether termination may start and mark the job or its
                    // case as Terminating. The else branch is the final pass that writes the end
                    // status.
                    if (performTerminateJob == false)
                    {
                        // Only a job that is still active goes on. For Waiting, Suspended,
                        // Terminating or Terminated, this pass writes nothing and only the error
                        // strings are set.
                        if (currentJob.Status != JobStatus.Waiting && currentJob.Status != JobStatus.Suspended && currentJob.Status != JobStatus.Terminating && currentJob.Status != JobStatus.Terminated)
                        {
                            JobProcessor jobProc = new JobProcessor();

                            // Status checking is given the case id, the job type, the process and
                            // the current status. The case closure option is parsed into a
                            // CaseCompleteActionType through its numeric string in the same way as
                            // jobType.
                            PerformStatusChecking performStatusChecking = new PerformStatusChecking(currentJob.AssociatedCaseJob.CaseId, true, currentJob.JobType, true, currentJob.ProcessIdentity, currentJob.Status);
                            performStatusChecking.CaseCompletion = new CaseCompletion();
                            performStatusChecking.CaseCompletion.CompleteAction = (CaseCompleteActionType)Enum.Parse(typeof(CaseCompleteActionType), caseClosureOption.ToString());
                            jobProc.PerformStatusChecking(performStatusChecking);

                            // A Terminating result from status checking means nothing is written
                            // in this pass and CanTerminateJob stays unset.
                            if (performStatusChecking.JobStatus != JobStatus.Terminating)
                            {
                                // Unknown means status checking reached no verdict, so the stored
                                // status is kept.
                                if (performStatusChecking.JobStatus != JobStatus.Unknown)
                                {
                                    currentJob.Status = performStatusChecking.JobStatus;
                                }

                                // A Suspended result is the case that starts termination.
                                if (currentJob.Status == JobStatus.Suspended)
                                {
                                    // For jobType 2, the work switches to the associated case. The
                                    // job's own status is kept in jobStatusAfterCaseTerminate, and
                                    // currentJobStatus becomes the case's status, read by the case
                                    // id.
                                    if (jobType == 2)
                                    {
                                        jobIdentity.Id = currentJob.AssociatedCaseJob.CaseId;
                                        jobStatusAfterCaseTerminate = currentJobStatus;
                                        currentJobStatus = (JobStatus)this.GetJobStatus(jobIdentity.Id);
                                    }

                                    // Skipping a target that is already Terminating prevents a
                                    // second termination start. The output flags then stay false.
                                    if (currentJobStatus != JobStatus.Terminating)
                                    {
                                        // Targets the case id for jobType 2 and the job id
                                        // otherwise. Spend is converted with the invariant culture
                                        // so the decimal format does not depend on the server's
                                        // locale.
                                        UpdateJobStatus(jobIdentity, JobStatus.Terminating, Convert.ToDouble(currentJob.Spend, CultureInfo.InvariantCulture), null, false);
                                        if (jobType == 2)
                                        {
                                            // Restores the job's own id so the following status
                                            // write and the history refer to the job, not the
                                            // case.
                                            jobIdentity.Id = jobId;

                                            // The job itself is set straight to Terminated only
                                            // when its remembered status passes
                                            // IsValidStatusToPerformTerminateJobTasks. History and
                                            // cleanup run either way.
                                            if (Core.Model.Enumerations.Enums.IsValidStatusToPerformTerminateJobTasks(jobStatusAfterCaseTerminate))
                                            {
                                                UpdateJobStatus(jobIdentity, JobStatus.Terminated, Convert.ToDouble(currentJob.Spend, CultureInfo.InvariantCulture), null, false);
                                            }

                                            AddHistoryAndCleanUpForTerminateJob(currentJob, resourceId, jobStatusAfterCaseTerminate);
                                        }

                                        // PreviousJobStatus carries the status that the job, or
                                        // for jobType 2 the case, had before Terminating was
                                        // written.
                                        terminateJobOutput.CanTerminateJob = true;
                                        terminateJobOutput.PreviousJobStatus = currentJobStatus;
                                        isCaseTerminated = true;
                                    }
                                }
                                else
                                {
                                    // Any result other than Suspended writes the checked status
                                    // back, but only if the status read at the start qualifies.
                                    // History and cleanup are recorded regardless.
                                    if (Core.Model.Enumerations.Enums.IsValidStatusToPerformTerminateJobTasks(currentJobStatus))
                                    {
                                        UpdateJobStatus(jobIdentity, currentJob.Status, Convert.ToDouble(currentJob.Spend, CultureInfo.InvariantCulture), null, false);
                                    }

                                    AddHistoryAndCleanUpForTerminateJob(currentJob, resourceId, currentJobStatus);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Final pass: the job ends Terminated unless its previous status was
                        // Completed, CompletedWithWarning or Waiting, in which case it ends
                        // Waiting.
                        JobStatus updateJobStatus = JobStatus.Terminated;
                        // For jobType 2, the job's stored status read at the start replaces the
                        // status the caller passed in.
                        var overridePreviousJobStatus = previousJobStatus;
                        if (jobType == 2)
                        {
                            overridePreviousJobStatus = currentJobStatus;
                        }

                        // For example, a previous status of Completed ends as Waiting, while
                        // Running ends as Terminated.
                        if (overridePreviousJobStatus.Equals(JobStatus.Completed) || overridePreviousJobStatus.Equals(JobStatus.CompletedWithWarning)
                            || overridePreviousJobStatus.Equals(JobStatus.Waiting))
                        {
                            updateJobStatus = JobStatus.Waiting;
                        }

                        // The terminating time is updated only for jobType 2 jobs whose previous
                        // status was CompletedWithWarning or Terminated. For all other jobs,
                        // UpdateJobStatus is told to leave it alone.
                        bool shouldUpdateTerminatingTime = false;
                        if (jobType == 2)
                        {
                            if (overridePreviousJobStatus.Equals(JobStatus.CompletedWithWarning) || overridePreviousJobStatus.Equals(JobStatus.Terminated))
                            {
                                shouldUpdateTerminatingTime = true;
                            }
                        }

                        // A non-zero result counts as a successful write. A zero result reports
                        // IsCurrentJobAlreadyTerminated and skips history and cleanup.
                        if (this.UpdateJobStatus(jobIdentity, updateJobStatus, Convert.ToDouble(currentJob.Spend, CultureInfo.InvariantCulture), null, shouldUpdateTerminatingTime) != 0)
                        {
                            // In this pass, PreviousJobStatus receives the status just written,
                            // which is Terminated or Waiting.
                            terminateJobOutput.PreviousJobStatus = updateJobStatus;
                            this.AddHistoryAndCleanUpForTerminateJob(currentJob, resourceId, overridePreviousJobStatus);
                        }
                        else
                        {
                            terminateJobOutput.IsCurrentJobAlreadyTerminated = true;
                        }
                    }

                    // Checked after both passes against currentJob.Status, which the first pass
                    // may have replaced with the status-checking result. A match overwrites any
                    // earlier error text.
                    if (currentJob.Status.Equals(JobStatus.Completed) || (currentJob.Status.Equals(JobStatus.CompletedWithWarning) || currentJob.Status.Equals(JobStatus.Canceled)
                        || currentJob.Status.Equals(JobStatus.Terminated)))
                    {
                        errorString = ((ErrorCode)ErrorCode.CannotTerminateTerminatedOrCompletedJobs).ToString();
                    }
                }

                // These are assigned only on the normal path. A DbException leaves no partial
                // output, because it is rethrown as a system exception.
                terminateJobOutput.ErrorString = errorString;
                terminateJobOutput.ArchiveFinishedJob = isArchiveFinishedJob;
                terminateJobOutput.IsCaseTerminated = isCaseTerminated;
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
            return terminateJobOutput;
        }
        #endregion

        #region ISetJob Implementation
        /// <summary>
        /// Sets the specified job for sampling.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="selectedForSampling">value indicating wether to sample.</param>
        public void SetJobSelectedForSampling(JobIdentity jobIdentity, short selectedForSampling)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                // A new accessor is built per call on the main database connection string; nothing
                // is shared between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainDatabase);
                // Always marks the job as assessed (1) and stores the caller's selection value. No
                // rows affected is not reported, so an unknown id passes silently.
                string updateQueryString = "UPDATE JOB SET ASSESSED_FOR_SAMPLING = 1, SELECTED_FOR_SAMPLING=@selectedForSampling WHERE JOB_ID=@Job_Id";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateQueryString);
                // Job ids are kept as strings in the model but stored in JOB_ID as binary, so each
                // id is converted before it is bound.
                databaseAccessor.AddInParameter(databaseCommand, "@Job_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@selectedForSampling", DbType.Int16, selectedForSampling);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
        }

        /// <summary>
        /// Updates the SELECTED_FOR_CHECKING and ASSESSED_FOR_CHECKING flag of the given Job.
        /// </summary>
        /// <param name="jobIdentity">the job identity of the job.</param>
        /// <param name="selectedForChecking">Value indicating weather the job is selected for checking.</param>
        public void SetJobSelectedForChecking(JobIdentity jobIdentity, short selectedForChecking)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainDatabase);
                // Same pattern as sampling, but for the checking flags: assessed is always set to
                // 1 and the selection comes from the caller.
                string updateQueryString = "UPDATE JOB SET ASSESSED_FOR_CHECKING = 1, SELECTED_FOR_CHECKING=@selectedForChecking WHERE JOB_ID=@Job_Id";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateQueryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Job_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@selectedForChecking", DbType.Int16, selectedForChecking);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
        }
        #endregion

        #region IReAssignActivity Implementation
        /// <summary>
        /// Re-assigns an activty to a resource.
        /// </summary>
        /// <param name="originalResource">the original resource to use for reassignment</param>
        /// <param name="newResource">the new resource</param>
        /// <param name="roleMembers">the members of the role for this activity</param>
        /// <param name="jobActivityIdentity">The job for the activity to be re-assigned.</param>
        /// <returns>an array containing the Updated Resource Details</returns>
        public object[] ReAssignActivityToResource(ResourceIdentity originalResource, ResourceIdentity newResource, ResourceIdentityCollection roleMembers, JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
            ArgumentValidator.ValidateForNotNull("newResource", newResource);
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            // Beyond the null checks, the new resource must carry a non-empty id, because it is
            // looked up and validated below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newResource", newResource.Id);

            object[] auditMessageParameters;

            try
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                // The same server identity instance goes to both the resource check and the
                // reassignment. Its Id is not set here.
                ServerIdentity serverIdentity = new ServerIdentity();

                // The new resource is validated before anything changes, so a rejected resource
                // leaves the activity untouched and raises a user error.
                if (!resourceRepository.IsValidResourceForActivity(newResource, serverIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotReAssignANodeBecauseResourceIsClaimedForExecution, null);
                }

                // A false result means the reassignment was refused because the activity node is
                // completed for the job, so this is raised as a user error.
                if (!this.InternalReassignActivityUsingServerId(originalResource, newResource, roleMembers, jobActivityIdentity, serverIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotReAssignANodeBecauseActivityNodeIsCompletedForSelectedJob, null);
                }

                // Names are read after the reassignment succeeds. They only feed the returned
                // parameters.
                string originalResourceName = resourceRepository.GetResourceName(originalResource);
                string newResourceName = resourceRepository.GetResourceName(newResource);
                // Order of the returned values: job id, node id, embedded process count, original
                // resource text formatted from a resource string, then the new resource name.
                auditMessageParameters = new object[] { jobActivityIdentity.JobId, jobActivityIdentity.NodeId, jobActivityIdentity.EmbeddedProcessCount, string.Format(CultureInfo.CurrentCulture, ErrorStringResources.OriginalResource, originalResourceName), newResourceName };
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }

            return auditMessageParameters;
        }

        /// <summary>
        /// Re-assigns the live the activities for the resource to the resource.
        /// </summary>
        /// <param name="originalResource">the original resource</param>
        /// <param name="newResource">the new resource.</param>
        /// <param name="roleMembers">the role members for this resource.</param>
        public void ReAssignLiveActivitiesForResourceToResource(ResourceIdentity originalResource, ResourceIdentity newResource, ResourceIdentityCollection roleMembers)
        {
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
            ArgumentValidator.ValidateForNotNull("newResource", newResource);
            try
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();

                ServerIdentity serverIdentity = new ServerIdentity();
                // The live reassignment runs for the server this process is configured for.
                serverIdentity.Id = GlobalSettings.ServerId;

                // Role members are passed through unchanged. The variant with a server id passes
                // null here instead.
                this.InternalReassignLiveActivitiesForResourceToResource(originalResource, newResource, roleMembers, serverIdentity);

                string originalResourceName = resourceRepository.GetResourceName(originalResource);
                string newResourceName = resourceRepository.GetResourceName(newResource);
                IAuditRepository auditRepository = RepositoryFactory.CreateAuditRepository();
                var auditMessageParameters = new object[] { originalResourceName, newResourceName };

                ResourceIdentity resourceIdentityForAudit = new ResourceIdentity();
                // The audit entry is filed under a fixed resource id rather than under either
                // resource involved.
                resourceIdentityForAudit.Id = "7DF43CCDF24611D2804B00104B71BD10";
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.ReAssignActivity, resourceIdentityForAudit);
                // The audit is written only after the reassignment returns. A DbException in the
                // reassignment therefore leaves no audit entry.
                auditRepository.AddAuditEntry(auditEntry, auditMessageParameters);
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
        }

        /// <summary>
        /// Re-assigns the live the activities for the resource to the resource.
        /// </summary>
        /// <param name="originalResource">the original resource</param>
        /// <param name="newResource">the new resource.</param>
        /// <param name="serverIdentity">the serverId for this server.</param>
        public void ReAssignLiveActivitiesForResourceToResourceWithServerId(ResourceIdentity originalResource, ResourceIdentity newResource, ServerIdentity serverIdentity)
        {
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
            ArgumentValidator.ValidateForNotNull("newResource", newResource);
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            try
            {
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();

                // Unlike the overload above, no role members are given, and the server comes from
                // the caller rather than from GlobalSettings.
                this.InternalReassignLiveActivitiesForResourceToResource(originalResource, newResource, null, serverIdentity);

                string originalResourceName = resourceRepository.GetResourceName(originalResource);
                string newResourceName = resourceRepository.GetResourceName(newResource);
                // The server's name becomes a third audit parameter, so the audit entry identifies
                // the server whose activities were moved.
                KnownServers serverDetails = RepositoryFactory.CreateServerRepository().GetServerDetails(serverIdentity.Id);
                IAuditRepository auditRepository = RepositoryFactory.CreateAuditRepository();
                var auditMessageParameters = new object[] { originalResourceName, newResourceName, serverDetails.ServerName };

                ResourceIdentity resourceIdentityForAudit = new ResourceIdentity();
                resourceIdentityForAudit.Id = "7DF43CCDF24611D2804B00104B71BD10";
                // This uses a different audit entry type from the overload above, with the same
                // fixed resource id.
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.ReAssignDelegatedActivity, resourceIdentityForAudit);
                auditRepository.AddAuditEntry(auditEntry, auditMessageParameters);
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
        }
        #endregion

        #region UpdateJobStatus Implementation
        /// <summary>
        /// This methods update the JOB STATUS for the associated case of the given job.
        /// </summary>
        /// <param name="jobId">Job Identifier.</param>
        /// <param name="jobStatus">Overridden Status for the job and its associated case</param>
        /// <param name="checkForOldStatus"><b>true</b> if status should only updated for jobs whose current status is specified, else <b>false</b>.</param>
        /// <param name="jobPreviousStatus">The previous job status to check for, if checkForOldStatus is <b>true</b>.</param>
        /// <param name="ignoreFinishTimeForAssociatedCaseJobs">value indicating wether to ignore finish time.</param>
        public void UpdateStatusOfAssociatedJobs(string jobId, JobStatus jobStatus, bool checkForOldStatus, JobStatus jobPreviousStatus, bool ignoreFinishTimeForAssociatedCaseJobs)
        {
            try
            {
                // One local timestamp serves as the finish time for every row updated by this
                // call.
                DateTime dateTime = DateTime.Now;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainDatabase);
                DatabaseCommand databaseCommand = null;
                string updateQueryString = string.Empty;
                // Without the old-status check, every job whose ASSOCIATED_CASE_ID equals jobId is
                // updated and gets a finish time. The case's own row and rows of type Normal are
                // excluded.
                if (!checkForOldStatus)
                {
                    updateQueryString = "UPDATE JOB SET JOB_STATUS = @JobStatus, FINISH_TIME = @FinishTime WHERE ASSOCIATED_CASE_ID = @JobId AND JOB_ID <> @JobId AND TYPE <> @JobType";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(updateQueryString);
                    databaseAccessor.AddInParameter(databaseCommand, "@JobStatus", DbType.Int16, Convert.ToInt16(jobStatus, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(databaseCommand, "@FinishTime", DbType.DateTime, dateTime);
                    databaseAccessor.AddInParameter(databaseCommand, "@JobType", DbType.Int16, JobType.Normal);
                    // The same binary id binds both the ASSOCIATED_CASE_ID match and the JOB_ID
                    // exclusion.
                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                }
                else
                {
                    // The {0} placeholder becomes either nothing or the FINISH_TIME assignment.
                    // Only rows currently in jobPreviousStatus change, so for example only Running
                    // rows move to the new status.
                    updateQueryString = "UPDATE JOB SET JOB_STATUS = @JobStatus {0} WHERE ASSOCIATED_CASE_ID = @JobId AND JOB_ID <> @JobId AND TYPE <> @JobType AND JOB_STATUS = @PreviousJobStatus";
                    if (ignoreFinishTimeForAssociatedCaseJobs)
                    {
                        updateQueryString = string.Format(CultureInfo.InvariantCulture, updateQueryString, string.Empty);
                    }
                    else
                    {
                        updateQueryString = string.Format(CultureInfo.InvariantCulture, updateQueryString, ", FINISH_TIME = @FinishTime");
                    }

                    databaseCommand = databaseAccessor.GetSqlStringCommand(updateQueryString);
                    databaseAccessor.AddInParameter(databaseCommand, "@JobStatus", DbType.Int16, Convert.ToInt16(jobStatus, CultureInfo.InvariantCulture));
                    // The finish-time parameter is added only when the query text contains it,
                    // keeping the parameters in step with the SQL.
                    if (!ignoreFinishTimeForAssociatedCaseJobs)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@FinishTime", DbType.DateTime, dateTime);
                    }

                    databaseAccessor.AddInParameter(databaseCommand, "@JobType", DbType.Int16, JobType.Normal);
                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(databaseCommand, "@PreviousJobStatus", DbType.Int16, Convert.ToInt16(jobPreviousStatus, CultureInfo.InvariantCulture));
                }

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
        }
        #endregion

        #region IResetJobVariables Implementation
        /// <summary>
        /// Resets the variables to historical values.
        /// </summary>
        /// <param name="job">the job to reset.</param>
        /// <param name="subJobId">the subjob id of the job.</param>
        /// <param name="resource">the resource.</param>
        /// <param name="useLatestHistory"><b>true</b> to use latest history value, else <b>false</b></param>
        /// <param name="setTime">the time to set.</param>
        /// <param name="setMilliseconds">the millisedonds to set.</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.ExceptionHandler">the exception raised if an error occured performing/checking this operation.</exception>
        public void ResetJobVariables(JobActivity job, JobIdentity subJobId, ResourceIdentity resource, bool useLatestHistory, DateTime setTime, short setMilliseconds)
        {
            ArgumentValidator.ValidateForNotNull("JobActivity", job);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobNodeIdentity job id", job.JobId);
            ArgumentValidator.ValidateForNotNull("JobIdentity", job);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("JobIdentity", subJobId);

            // This -1 sentinel, cast to JobStatus, is passed to the history query and tested
            // later. It is not reassigned anywhere in this method.
            const short NullState = -1;

            try
            {
                JobStatus jobStatus = (JobStatus)NullState;
                JobVariableHistoryCollection jobVariableHistories = this.InternalGetJobVariableHistoryValues(job, jobStatus, useLatestHistory, setTime, setMilliseconds);
                string serverId = GlobalSettings.ServerId;
                // The job's own process is the default, so a blank sub job id resets variables
                // against the main process.
                SubJobInfo subJobInfo = new SubJobInfo { ProcessIdentity = job.Process };
                // The job's own process is used unless a sub job is named, whose process is looked
                // up here.
                if (!string.IsNullOrEmpty(subJobId.Id))
                {
                    subJobInfo = this.GetSubJobInfo(job.JobId, subJobId.Id);
                }

                // Each history entry is handled separately. Entries with an empty variable id are
                // skipped, and system variables are reset only when their recorded before and
                // after values differ.
                foreach (JobVariableHistory variableHistory in jobVariableHistories)
                {
                    string variableValueBefore = string.Empty;
                    string variableValueAfter = string.Empty;
                    if (!string.IsNullOrEmpty(variableHistory.VariableIdentity.Id))
                    {
                        if (VariableValidator.IsSystemVariable(variableHistory.VariableIdentity.Id) == false || variableHistory.VariableValueBefore != variableHistory.VariableValueAfter)
                        {
                            // A complex variable's before value is stored as XML, so it is parsed
                            // into a ComplexVariable and its Value is converted to text.
                            if (variableHistory.VariableType.Equals(VariableType.Complex))
                            {
                                if (!jobStatus.Equals(JobStatus.Suspended) || !jobStatus.Equals(JobStatus.Waiting))
                                {
                                    ComplexVariable complexVariable = new ComplexVariable();
                                    complexVariable.ConvertFromXml(new XmlData(variableHistory.VariableValueBefore.ToString()), null);
                                    variableValueBefore = Convert.ToString(complexVariable.Value, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    variableValueBefore = variableHistory.VariableValueBefore.ToString();
                                }
                            }
                            else
                            {
                                variableValueBefore = variableHistory.VariableValueBefore.ToString();
                                // An Outcome whose recorded before value is "-1" sets
                                // variableValueAfter to "True". Otherwise it stays empty.
                                if (variableHistory.VariableType.Equals(VariableType.Outcome) && variableHistory.VariableValueBefore.ToString() == "-1")
                                {
                                    variableValueAfter = "True";
                                }

                                VariableConverter.ConvertVariableValue(variableValueAfter, (VariableType)variableHistory.VariableType, job.Process.Name, variableHistory.VariableIdentity.DisplayName, false, false, false, false, false, false, false);
                            }

                            // The sentinel status chooses between two writes.
                            // UpdateTerminatedJobVariable receives only the owner job and variable
                            // id. UpdateVariable receives the before value, scoped by process,
                            // job, server and version 0.
                            if (jobStatus.Equals(JobStatus.Suspended) || jobStatus.Equals(JobStatus.Waiting))
                            {
                                VariableSummary variableSummary = new VariableSummary();
                                variableSummary.Identity.OwnerId = job.JobId;
                                variableSummary.Identity.Id = variableHistory.VariableIdentity.Id;
                                variableRepository.UpdateTerminatedJobVariable(variableSummary);
                            }
                            else
                            {
                                Variable variable = new Variable();
                                variable.Identity.Id = variableHistory.VariableIdentity.Id;
                                variable.Identity.OwnerId = job.JobId;
                                variable.Value = variableValueBefore;

                                JobIdentity resetJobIdentity = new JobIdentity();
                                resetJobIdentity.Id = job.JobId;

                                VariableFilter resetJobFilter = new VariableFilter();
                                // The process used here is the sub job's process when a sub job id
                                // was given, otherwise the job's own process.
                                resetJobFilter.ProcessIdentity = subJobInfo.ProcessIdentity;
                                resetJobFilter.JobIdentity = resetJobIdentity;
                                resetJobFilter.ServerId = serverId;
                                resetJobFilter.VariableIdentity = new VariableIdentity { Version = 0 };
                                variableRepository.UpdateVariable(resetJobFilter, variable);
                            }
                        }
                    }
                }

                // A note is added whenever history was returned, even if every entry was skipped
                // above. Its text names the job id and setTime.
                if (jobVariableHistories.Count > 0)
                {
                    JobNote jobNote = new JobNote();
                    jobNote.JobId = job.JobId;
                    jobNote.ResourceId = resource.Id;
                    jobNote.ResourceName = resource.Name;
                    jobNote.JobNoteText = string.Format(CultureInfo.InvariantCulture, "Job variables reset for {0} job, with values of variable history recorded at {1}", job.JobId, setTime);

                    this.AddNote(jobNote, true);
                }
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
        }
        #endregion

        /// <summary>
        /// Updates the EmbeddedProcessCount for the specified Job.
        /// </summary>
        /// <param name="jobIdentity">the job identity</param>
        public void UpdateEmbeddedProcessCount(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            try
            {
                // A count of zero or less writes nothing. For example, a count of 3 is stored as
                // Int16 in EMBEDDED_PROCESS_COUNT for the matching JOB_ID.
                if (jobIdentity.EmbeddedProcessCount > 0)
                {
                    string updateQueryString = string.Empty;

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.MainDatabase);
                    updateQueryString = "UPDATE JOB SET EMBEDDED_PROCESS_COUNT=@EMBEDDEDPROCESSCOUNT WHERE JOB_ID = @JOBID";
                    DatabaseCommand databaseJobCommand = databaseAccessor.GetSqlStringCommand(updateQueryString);
                    databaseAccessor.AddInParameter(databaseJobCommand, "@EMBEDDEDPROCESSCOUNT", DbType.Int16, jobIdentity.EmbeddedProcessCount);
                    // The string job id is converted to the binary form that JOB_ID is matched
                    // against.
                    databaseAccessor.AddInParameter(databaseJobCommand, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    databaseAccessor.ExecuteNonQuery(databaseJobCommand);
                }
            }
            catch (global::System.Data.Common.DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ADODotNetDataProviderException, exception);
            }
        }
        #endregion
    }
}
