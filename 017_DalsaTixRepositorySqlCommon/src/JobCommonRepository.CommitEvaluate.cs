/*
 * Persists job status and ownership changes by building parameterized SQL UPDATE statements
 * against the JOB and VARIABLE tables over MainDBConnectionString. The status method picks one of
 * four update paths from the job type, the target status and two flags, runs any bulk updates on
 * the associated case's jobs first, and returns only the row count of the final statement. The
 * hold and owner-change methods read the job's current status first and refuse the change unless
 * that status allows it. The owner-change method then updates the owner's system variable. Job and
 * case ids arrive as strings and are bound as binary through BinaryConverter.
 */
#region Namespace

using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Database;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using Utilities = DalsaTix.Common.Utilities;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository: BaseRepository, IJobRepository
    {

        #region IJobRepository Members

        /// <summary>
        /// Sets a job's status during commit evaluation. The first branch whose condition holds
        /// decides the path: completing a case (or a forced case completion), terminating the
        /// case's associated jobs, completing a single job, or any other status. Each path ends by
        /// preparing one command that is executed at the bottom, so the returned count covers only
        /// that last statement and not the earlier bulk updates.
        /// </summary>
        public int UpdateJobStatusDuringCommitEvaluate(string jobId, JobType jobType, JobStatus jobStatus, bool terminateAssocJobs, bool caseShouldBeCompletedNow,
            string associatedCaseId, bool updateCostOverrun, bool updateDurationOverrun)
        {
            string SQLStatement = string.Empty;
            DatabaseAccessor dba = null;
            DatabaseCommand dbCom = null;
            // Stays 0 if the final update matches no row, for example when the last branch's Began
            // guard fails.
            int rowsUpdated = 0;
            string dbConnectionType = string.Empty;

            try
            {

                dbConnectionType = MainDBConnectionString;

                // Update Case status also to completed.
                if (((JobType.Case).Equals(jobType) && (JobStatus.Completed).Equals(jobStatus) && (!terminateAssocJobs)) || 
                    caseShouldBeCompletedNow)
                {
                    // Step one of case completion moves every job of the case that is still New to
                    // Completed and stamps FINISH_TIME with the application clock. The three bulk
                    // statements touch disjoint status sets, so their order does not change which
                    // rows each one reaches.
                    SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus ,FINISH_TIME = @finishTime, LAST_MODIFIED_DATE = getDate()
									WHERE ASSOCIATED_CASE_ID = @AssociatedCaseId AND JOB_STATUS = @jobStatus1";
                    dba = new DatabaseAccessor(dbConnectionType);
                    dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());
                    dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(JobStatus.Completed, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@finishTime", DbType.DateTime, System.DateTime.Now);
                    // The case id is bound as binary in every statement that filters on
                    // ASSOCIATED_CASE_ID.
                    dba.AddInParameter(dbCom, "@AssociatedCaseId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(associatedCaseId));
                    dba.AddInParameter(dbCom, "@jobStatus1", DbType.Int16, Convert.ToInt16(JobStatus.New, System.Globalization.CultureInfo.InvariantCulture));
                    dba.ExecuteNonQuery(dbCom);

                    // Update Job status to Terminated for jobs those are awaiting termination
                    SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus, LAST_MODIFIED_DATE = getDate()
									WHERE ASSOCIATED_CASE_ID = @AssociatedCaseId AND (JOB_STATUS = @jobStatus1 OR JOB_STATUS = @jobStatus2)";
                    // The same accessor is reused here, and each statement gets a fresh command
                    // with its own parameter set. Unlike step one, this update and the next leave
                    // FINISH_TIME unchanged.
                    dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());
                    dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(JobStatus.Terminated, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@AssociatedCaseId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(associatedCaseId));
                    dba.AddInParameter(dbCom, "@jobStatus1", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCompletionTerminated, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@jobStatus2", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingTermination, System.Globalization.CultureInfo.InvariantCulture));
                    dba.ExecuteNonQuery(dbCom);

                    // Update Job status to Completed for jobs those are awaiting completion
                    SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus, LAST_MODIFIED_DATE = getDate()
									WHERE ASSOCIATED_CASE_ID = @AssociatedCaseId AND (JOB_STATUS = @jobStatus3 OR JOB_STATUS = @jobStatus4)";
                    dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());
                    dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(JobStatus.Completed, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@AssociatedCaseId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(associatedCaseId));
                    dba.AddInParameter(dbCom, "@jobStatus3", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCaseCompletion, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@jobStatus4", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCompletion, System.Globalization.CultureInfo.InvariantCulture));
                    dba.ExecuteNonQuery(dbCom);

                    // caseShouldBeCompletedNow can select this branch with a status other than
                    // Completed. Such a call takes the else path, which sets only the status and
                    // no finish time or overrun columns.
                    if (jobStatus == JobStatus.Completed)
                    {
                        SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus ,
										FINISH_TIME = @finishTime {0}
										WHERE JOB_ID = @jobId";
                        // The {0} placeholder sits between FINISH_TIME and WHERE. It is handed
                        // with both overrun flags to UpdateDurationAndCostOverrun, and the
                        // statement it returns is what runs.
                        SQLStatement = UpdateDurationAndCostOverrun(updateCostOverrun, updateDurationOverrun, SQLStatement);

                        dba = new DatabaseAccessor(dbConnectionType);
                        dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());

                        dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(jobStatus, System.Globalization.CultureInfo.InvariantCulture));
                        dba.AddInParameter(dbCom, "@jobId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(jobId));
                        dba.AddInParameter(dbCom, "@finishTime", DbType.DateTime, System.DateTime.Now);
                    }
                    else
                    {
                        // No status guard here, so the job is overwritten whatever its current
                        // status.
                        SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus
										WHERE JOB_ID = @jobId";
                        dba = new DatabaseAccessor(dbConnectionType);
                        dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());

                        dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(jobStatus, System.Globalization.CultureInfo.InvariantCulture));
                        dba.AddInParameter(dbCom, "@jobId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(jobId));
                    }
                }
                else if (terminateAssocJobs)
                {
                    // The terminate path runs up to two bulk updates on the case's jobs, then sets
                    // the case row itself, whose JOB_ID equals associatedCaseId.
                    dba = new DatabaseAccessor(dbConnectionType);

                    // This runs before the status mapping below. It skips AwaitingCaseCompletion,
                    // AwaitingCompletion and AwaitingCompletionTerminated, so the next statement
                    // still maps those jobs.
                    if (GlobalSettings.ServerSettings.ArchiveFinishedJobs)
                    {
                        // Only when archiving is on, every associated job not already in a
                        // completed, terminated or awaiting-completion state becomes Terminated
                        // with a finish time. An AwaitingTermination job, for example, is caught
                        // here. With archiving off, the mapping below does not touch it.
                        SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus ,
                                    FINISH_TIME = @finishTime
                                    WHERE ASSOCIATED_CASE_ID = @AssociatedCaseId AND JOB_STATUS NOT IN (@statusAwCaseCompletion, @statusAwCompletion, @statusTerminated, @statusAwCompletionTerminated, @statusCompleted)";
                        dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());

                        dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(JobStatus.Terminated, System.Globalization.CultureInfo.InvariantCulture));
                        dba.AddInParameter(dbCom, "@AssociatedCaseId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(associatedCaseId));
                        dba.AddInParameter(dbCom, "@finishTime", DbType.DateTime, System.DateTime.Now);
                        dba.AddInParameter(dbCom, "@statusAwCaseCompletion", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCaseCompletion, System.Globalization.CultureInfo.InvariantCulture));
                        dba.AddInParameter(dbCom, "@statusAwCompletion", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCompletion, System.Globalization.CultureInfo.InvariantCulture));
                        dba.AddInParameter(dbCom, "@statusTerminated", DbType.Int16, Convert.ToInt16(JobStatus.Terminated, System.Globalization.CultureInfo.InvariantCulture));
                        dba.AddInParameter(dbCom, "@statusAwCompletionTerminated", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCompletionTerminated, System.Globalization.CultureInfo.InvariantCulture));
                        dba.AddInParameter(dbCom, "@statusCompleted", DbType.Int16, Convert.ToInt16(JobStatus.Completed, System.Globalization.CultureInfo.InvariantCulture));
                        dba.ExecuteNonQuery(dbCom);
                    }

                    // The IN filter keeps the CASE to its three listed inputs, so no matched row
                    // reaches the CASE without a branch and none is set to NULL. For example,
                    // AwaitingCompletion becomes Completed and AwaitingCompletionTerminated
                    // becomes Terminated.
                    SQLStatement = @"UPDATE JOB SET JOB_STATUS = CASE 
                                    WHEN JOB_STATUS = @statusAwCaseCompletion THEN @jobStatusCompleted
                                    WHEN JOB_STATUS = @statusAwCompletion THEN @jobStatusCompleted
                                    WHEN JOB_STATUS = @statusAwCompletionTerminated THEN @jobStatusTerminated
                                END
								WHERE ASSOCIATED_CASE_ID = @AssociatedCaseId AND JOB_STATUS IN (@statusAwCaseCompletion, @statusAwCompletion, @statusAwCompletionTerminated)";
                    dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());
                    dba.AddInParameter(dbCom, "@jobStatusCompleted", DbType.Int16, Convert.ToInt16(JobStatus.Completed, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@jobStatusTerminated", DbType.Int16, Convert.ToInt16(JobStatus.Terminated, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@AssociatedCaseId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(associatedCaseId));
                    dba.AddInParameter(dbCom, "@statusAwCaseCompletion", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCaseCompletion, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@statusAwCompletion", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCompletion, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@statusAwCompletionTerminated", DbType.Int16, Convert.ToInt16(JobStatus.AwaitingCompletionTerminated, System.Globalization.CultureInfo.InvariantCulture));
                    dba.ExecuteNonQuery(dbCom);

                    // This update of the case row is executed at the end of the method, so the
                    // returned count is 1 when the case exists and 0 when it does not.
                    SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus, FINISH_TIME = @finishTime WHERE JOB_ID = @AssociatedCaseId";

                    dba = new DatabaseAccessor(dbConnectionType);
                    dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());

                    dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(jobStatus, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@AssociatedCaseId", System.Data.DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(associatedCaseId));
                    dba.AddInParameter(dbCom, "@finishTime", DbType.DateTime, System.DateTime.Now);
                }
                else if (JobStatus.Completed.Equals(jobStatus))
                {
                    // A single non-case completion, with no guard on the current status. The
                    // overrun fragment is inserted the same way as in the case branch.
                    SQLStatement = @"UPDATE JOB SET JOB_STATUS = @jobStatus ,
									FINISH_TIME = @finishTime {0}
									WHERE JOB_ID = @JobId";
                    SQLStatement = UpdateDurationAndCostOverrun(updateCostOverrun, updateDurationOverrun, SQLStatement);

                    dba = new DatabaseAccessor(dbConnectionType);
                    dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());

                    dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(jobStatus, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@JobId", DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(jobId));
                    dba.AddInParameter(dbCom, "@finishTime", DbType.DateTime, System.DateTime.Now);
                }
                else
                {
                    // The statement is assembled piece by piece. For AwaitingCompletion it reads
                    // "UPDATE JOB SET JOB_STATUS = @jobStatus ,FINISH_TIME = getDate() WHERE
                    // JOB_ID = @JobId AND JOB_STATUS = @jobStatus1", with the overrun fragment
                    // placed before WHERE if IsJobComplete also holds for that status.
                    SQLStatement = "UPDATE JOB SET JOB_STATUS = @jobStatus ";

                    // These awaiting statuses take the finish time from the database server clock,
                    // while the other branches send DateTime.Now from the application.
                    if (jobStatus == JobStatus.AwaitingCaseCompletion || jobStatus == JobStatus.AwaitingCompletionTerminated ||
                        jobStatus == JobStatus.AwaitingCompletion || jobStatus == JobStatus.AwaitingTermination)
                        SQLStatement += ",FINISH_TIME = getDate()";

                    // The placeholder is appended only here, so UpdateDurationAndCostOverrun
                    // receives a {0} to fill only for statuses Enums.IsJobComplete accepts.
                    if (Enums.IsJobComplete(jobStatus))
                    {
                        SQLStatement += "{0}";
                        SQLStatement = UpdateDurationAndCostOverrun(updateCostOverrun, updateDurationOverrun, SQLStatement);
                    }

                    // The Began guard makes this a conditional transition. A job in any other
                    // status is left unchanged and the method returns 0 instead of throwing.
                    SQLStatement += " WHERE JOB_ID = @JobId AND JOB_STATUS = @jobStatus1";

                    dba = new DatabaseAccessor(dbConnectionType);
                    dbCom = dba.GetSqlStringCommand(SQLStatement.ToString());

                    dba.AddInParameter(dbCom, "@jobStatus", DbType.Int16, Convert.ToInt16(jobStatus, System.Globalization.CultureInfo.InvariantCulture));
                    dba.AddInParameter(dbCom, "@JobId", DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(jobId));
                    dba.AddInParameter(dbCom, "@jobStatus1", DbType.Int16, Convert.ToInt16(JobStatus.Began, System.Globalization.CultureInfo.InvariantCulture));
                }

                // This runs whichever command the chosen branch prepared last.
                rowsUpdated = dba.ExecuteNonQuery(dbCom);
            }
            catch (Exception exp)
            {
                // Every exception inside the try, including argument and conversion failures, is
                // rethrown as the DbJobStatusUpdateFail user exception wrapping the original.
                throw ExceptionHandler.CreateUserException(ErrorCode.DbJobStatusUpdateFail, exp);
            }

            return (rowsUpdated);
        }

        /// <summary>
        /// Update expected finish time of a job
        /// </summary>
        /// <param name="job">Job</param>
        /// <param name="resetException">Need to reset exceptions of duration overrun while updating expFinish</param>
        public void UpdateJobFinishTime(Job job, bool resetException)
        {
            // Preconditions are checked before the try, so their exceptions are not rewrapped.
            ArgumentValidator.ValidateForNotNull("jobid",job);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobid", job.Id);
            ArgumentValidator.ValidateForNotNull("Finish time",job.ExpFinishTime);

            try
            {
                string SQLStatement = string.Empty;
                // When resetException is true, the formatted statement also clears
                // DURATION_OVERRUN. Otherwise {0} is replaced by an empty string.
                if (resetException)
                {
                    SQLStatement = ",DURATION_OVERRUN = 0";
                }
                StringBuilder SQLStatementBuilder = new StringBuilder();
                // The expected finish time and the four SLA status dates are always written
                // together, so every value on the job object, set or not, replaces the stored one.
                SQLStatementBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,"UPDATE JOB SET EXPECTED_FINISH_TIME = @ExpectedFinishTime , SLA_STATUS2_DATE = @SlaStatus2Date,SLA_STATUS3_DATE= @SlaStatus3Date,SLA_STATUS4_DATE= @SlaStatus4Date,SLA_STATUS5_DATE= @SlaStatus5Date {0} WHERE JOB_ID = @JobId",SQLStatement);

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCom = dba.GetSqlStringCommand(SQLStatementBuilder.ToString());
                dba.AddInParameter(dbCom, "@ExpectedFinishTime", DbType.DateTime, job.ExpFinishTime);
                dba.AddInParameter(dbCom, "@slaStatus2Date", DbType.DateTime, job.SlaStatus2Date);
                dba.AddInParameter(dbCom, "@slaStatus3Date", DbType.DateTime, job.SlaStatus3Date);
                dba.AddInParameter(dbCom, "@slaStatus4Date", DbType.DateTime, job.SlaStatus4Date);
                dba.AddInParameter(dbCom, "@slaStatus5Date", DbType.DateTime, job.SlaStatus5Date);
                dba.AddInParameter(dbCom, "@JobId", DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(job.Id));

                // Zero affected rows means no job has this id, and that is raised as a system
                // exception rather than passing silently.
                if (dba.ExecuteNonQuery(dbCom) < 1)
                {
                    throw (ExceptionHandler.CreateSystemException(ErrorCode.LinqGetFail));
                }
            }
            catch (DbException exp)
            {
                // Only DbException is rewrapped here. Other exceptions, including the one thrown
                // for zero rows, leave the method as they were raised.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralUpdateFail, exp);
            }
        }

        /// <summary>
        /// Puts a job on hold and marks its activities Held, returning the activity collection
        /// produced by that change. Jobs already held, finished, in review or in the Began status
        /// are rejected with InvalidJobStatus.
        /// </summary>
        public LiveActivityCollection HoldJob(string jobId, System.DateTime dateReactivation, string reasonForHold)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", jobId);
            ArgumentValidator.ValidateForNotNull("re activation", dateReactivation);

            LiveActivityCollection joabActivities = null;

            try
            {
                //Check the Job Current Status
                JobFilter filter = new JobFilter();
                filter.Id = jobId;
                filter.UseLiveDB = true;
                // The status check reads the live database through the connection type dedicated
                // to holding jobs.
                filter.DatabaseConnectionType = DatabaseConnectionType.LiveDBHoldJob;

                Job job = ReadJob(filter, false);
                // This is a deny list. Any status not named here, such as New, allows the hold.
                if (!(job.Status).Equals(JobStatus.Completed) &&
                    !(job.Status).Equals(JobStatus.Held) &&
                    !(job.Status).Equals(JobStatus.Rejected) &&
                    !(job.Status).Equals(JobStatus.Terminated) &&
                    !(job.Status).Equals(JobStatus.Cancelled) &&
                    !(job.Status).Equals(JobStatus.AwaitingReview) &&
                    !(job.Status).Equals(JobStatus.Began) &&
                    !(job.Status).Equals(JobStatus.AwaitingReview_Empty) &&
                    !(job.Status).Equals(JobStatus.AwaitingReview_NoAction))
                {
                    // The job row is held before its activities are changed. If the activity
                    // change throws, the job stays held.
                    InternalHoldJob(jobId, dateReactivation, reasonForHold);

                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobId;
                    joabActivities = activityCommonRepository.ChangeStatusOfActivitiesInJob(jobIdentity, LiveActivityStatus.Held);
                }
                else
                {
                    // Raised inside the try but not a DbException, so it reaches the caller
                    // unchanged.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidJobStatus, null);
                }
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralUpdateFail, exp);
            }
            return joabActivities;
        }

        /// <summary>
        /// Change job owner.
        /// </summary>
        /// <param name="systemSessionId">Whether the call comes from a system session</param>
        /// <param name="loggedOnResourceId">Logged on resource Id</param>
        /// <param name="jobId">Job Id</param>
        /// <param name="jobOwnerId">Job Owner Id</param>
        public void UpdateJobOwner(bool systemSessionId, string loggedOnResourceId, string jobId, string jobOwnerId)
        {
            // The permission checks below compare these ids, so empty values are rejected before
            // any database access.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("loggOnResourceId",loggedOnResourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId",jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobOwnerId",jobOwnerId);

            try
            {
                bool isJobOwner = false;
                bool systemClient = false;
                JobStatus jobStatus = JobStatus.New;

                // The new owner must be a known resource before any status or permission check
                // runs.
                if (!resourceCommonRepository.ValidateResourceId(new ResourceIdentity() { Id = jobOwnerId }))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownResourceID);
                }

                // Ownership may only change while the job is New. Any other status raises
                // InvalidJobStatusForChangeJobOwner.
                ReadStatusForJobOwner(jobId, out jobStatus);

                if (jobStatus == JobStatus.New)
                {
                    //if user is job owner or  managed group or supervisor or system administrator 
                    //then he/she has permission to update job owner
                    if(!systemSessionId)
                    {
                        // Permission for a non-system caller is granted in one of three ways: the
                        // caller is the current owner, the caller is the owner's supervisor, or
                        // the supervisor is a group that contains the caller. A system session
                        // skips all three.
                        string jobCurrentOwnerId;

                        ResourceIdentity supervisor;
                        List<ResourceSummary> managedGroupMembers = null;

                        JobIdentity jobId1 = new JobIdentity();
                        jobId1.Id = jobId;
                        jobCurrentOwnerId = this.GetJobOwnerId(jobId1);
                        // The comparison ignores case, so ids that differ only in letter case
                        // still count as the same resource.
                        if (string.Compare(jobCurrentOwnerId, loggedOnResourceId,StringComparison.OrdinalIgnoreCase) == 0 )
                        {
                            isJobOwner = true;
                        }

                        // systemClient is set by the supervisor checks and not by any session
                        // flag. A null supervisor leaves it false.
                        supervisor = resourceCommonRepository.GetSupervisor(jobCurrentOwnerId);
                        if(supervisor != null && string.Compare(supervisor.Id, loggedOnResourceId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            systemClient = true;
                        }
                        else if(supervisor != null)
                        {
                            // When the supervisor is a group, any member of it may reassign the
                            // job. This comparison ignores case, like the owner and supervisor
                            // checks above.
                            if (supervisor.ResourceType == ResourceType.Group)
                            {
                                // Membership is resolved from the group's member list, so a caller
                                // outside that list gets no permission through the group.
                                managedGroupMembers = resourceCommonRepository.GetGroupResourceMembers(supervisor, 0);
                                if (managedGroupMembers.FirstOrDefault((member) =>
                                    member.Identity.Id.Equals(loggedOnResourceId, StringComparison.OrdinalIgnoreCase)) != null)
                                    systemClient = true;
                            }
                        }
                    }

                    // If none of the three holds, InvalidJobOwnerChange is raised and no row is
                    // changed.
                    if (systemSessionId || systemClient || isJobOwner)
                    {
                        // LAST_MODIFIED_DATE is stamped with the application clock, not getDate().
                        string SQLStatement = @"UPDATE JOB SET JOB_OWNER_ID = @JobOwnerId, LAST_MODIFIED_DATE = @CurrentDateTime WHERE JOB_ID = @JobId";
                        DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);
                        DatabaseCommand dbCom = dba.GetSqlStringCommand(SQLStatement);
                        dba.AddInParameter(dbCom, "@JobOwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobOwnerId));
                        dba.AddInParameter(dbCom, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        dba.AddInParameter(dbCom, "@CurrentDateTime", DbType.DateTime, DateTime.Now);

                        dba.ExecuteNonQuery(dbCom);

                        // After the owner row changes, the owner system variable is refreshed so
                        // its stored value follows the new owner.
                        SystemVariableProcessor sysVarProcessor = new SystemVariableProcessor();

                        SystemVariable systemVariable = new SystemVariable();
                        systemVariable.Job = new Job();
                        systemVariable.Job.Id = jobId;
                        systemVariable.JobVariable = new JobVariable();
                        // The variable id is matched literally in the VARIABLE update below.
                        systemVariable.JobVariable.Id =  "SPP_RES_JOB_OWNER";
                        systemVariable.JobVariable.OwnerId = jobOwnerId;
                        systemVariable.Job.JobOwner = new ResourceIdentity();
                        systemVariable.Job.JobOwner.Id =  jobOwnerId;

                        // The VARIABLE row is written only when SetSystemVariable returns true.
                        // Its Value is taken from the object that call worked on.
                        if (sysVarProcessor.SetSystemVariable(systemVariable))
                        {
                            SQLStatement = @"UPDATE VARIABLE SET VAR_VALUE = @JobVarValue WHERE OWNER_ID = @JobOwnerId AND VAR_ID = @VarId AND VERSION = @Version";
                            dbCom = dba.GetSqlStringCommand(SQLStatement);
                            dba.AddInParameter(dbCom, "@JobVarValue", DbType.String, Convert.ToString(systemVariable.JobVariable.Value, System.Globalization.CultureInfo.InvariantCulture));
                            // Despite the parameter name, the VARIABLE row is selected by the
                            // job's id as OWNER_ID.
                            dba.AddInParameter(dbCom, "@JobOwnerId", DbType.Binary, Utilities.BinaryConverter.ConvertStringToByte(jobId));
                            dba.AddInParameter(dbCom, "@VarId", DbType.String,  systemVariable.JobVariable.Id);
                            // Only the variable row with version 0 is updated.
                            dba.AddInParameter(dbCom, "@Version", DbType.Double, 0);

                            dba.ExecuteNonQuery(dbCom);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobOwnerChange);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobStatusForChangeJobOwner);
                }
            }
            catch (DbException exp)
            {
                // DbException from either update is rewrapped as DbGeneralUpdateFail. The
                // permission and status errors above pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralUpdateFail, exp);
            }
        }

        #endregion
    }
}
