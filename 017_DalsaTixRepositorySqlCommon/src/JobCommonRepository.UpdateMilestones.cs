/*
 * Persists job changes to the main SQL Server database. It suspends jobs after business rule
 * failures and notes why, switches debug mode, holds jobs, and changes job status under guarded
 * WHERE conditions. It also marks milestones complete or retargets them, which carries on to their
 * escalations, dependent milestones and job state. Each method opens its own DatabaseAccessor on
 * MainDBConnectionString and issues parameterized statements with string job ids converted to
 * binary by BinaryConverter. Multi-step methods run their statements one after another as separate
 * commands, with processCommonRepository, caseCommonRepository and activityCommonRepository
 * supplying map milestones, case ids and activity cleanup between them.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Security;

using DalsaTix.Core.Model.Interfaces.Repository;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Properties;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Resources;

using DalsaTix.Integration.Common.ErrorHandling.FaultData;

using DalsaTix.Core.Model.CustomException;


using DalsaTix.Repository.SqlCommon.SqlGenerators;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class for job data access.
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region IBusinessLogging Repository method 

        /// <summary>
        /// Method for Suspend Business Rule Jobs
        /// </summary>
        /// <param name="failedRuleJobs">Collection of Business Rule Logging Failure</param>
        public void SuspendBusinessRuleJob(BusinessRuleLoggingFailureCollection failedRuleJobs)
        {
            // A null or empty collection makes the method do nothing: no jobs are suspended and no
            // notes are written.
            if (failedRuleJobs != null && failedRuleJobs.Count > 0)
            {
                // Duplicate failures for the same job collapse to one id, so the IN list and the
                // note loop see each job once; for failures on jobs A, A and B the list is [A, B].
                List<string> jobIdList = failedRuleJobs.Select(x => x.JobId).Distinct().ToList();

                // Suspended all SUB-JOBs other than BusinessException Job

                string sqlCommand = string.Empty;

                // databaseParameters starts empty and is filled by the IN-list generator below,
                // then attached to the command after it is built.
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseParameterCollection databaseParameters = new DatabaseParameterCollection();

                // Only rows that are currently Active and whose type is not BusinessException move
                // to Suspended, so rows in any other status are untouched and a repeated call
                // changes nothing further.
                sqlCommand = "UPDATE JOB SET JOB_STATUS=@JobStatus WHERE JOB_STATUS=@ActiveJobStatus AND TYPE <> @JobType AND ";

                // The failing job ids are compared against ROOT_JOB_ID, so every job whose root is
                // one of those ids is matched. The generator receives the ids already converted to
                // binary, returns the IN fragment appended after the column name, and registers
                // one parameter per id into databaseParameters.
                sqlCommand = sqlCommand + "ROOT_JOB_ID " + new CommonSqlGenerator().GenerateSqlForInOperator(jobIdList.Select(jobStringId => BinaryConverter.ConvertStringToByte(jobStringId))
                    , DbType.Binary, databaseParameters);

                DatabaseCommand sqlStringCommand = dba.GetSqlStringCommand(sqlCommand);

                // Status and type values are sent as Int16, matching how the JOB table stores them
                // throughout this file.
                dba.AddInParameter(sqlStringCommand, "@JobStatus", DbType.Int16, (short)JobStatus.Suspended);
                dba.AddInParameter(sqlStringCommand, "@ActiveJobStatus", DbType.Int16, (short)JobStatus.Active);
                dba.AddInParameter(sqlStringCommand, "@JobType", DbType.Int16, (short)JobType.BusinessException);
                // The generated IN-list parameters are added last, after the three fixed
                // parameters, onto the command built from the full SQL text.
                dba.AddInParameters(sqlStringCommand, databaseParameters);
                // The affected row count is not checked, so notes are still added for roots that
                // had no active jobs to suspend.
                dba.ExecuteNonQuery(sqlStringCommand);

                // Get Allowed Logged Job Note
                JobNote jobNote = new JobNote();
                // One JobNote is built before the loop with fixed note type, resource id and
                // resource name, and DateTime.Now is read once, so every note written in this call
                // carries the same creation time.
                jobNote.NoteTypeId = "BFA2271830084C368E1DFB83418D464E";
                jobNote.CreationDate = DateTime.Now;
                jobNote.ResourceId = "7DF43CCDF24611D2804B00104B71BD10";
                // Millisecond is always 0 to 999, which fits Int16; a creation time of
                // 12:00:00.457 stores 457.
                jobNote.CreationDateInMilliseconds = Convert.ToInt16(jobNote.CreationDate.Value.Millisecond);
                jobNote.ResourceName = "TaldeRo";

                // Each pass reuses the same JobNote instance and only overwrites JobId and
                // JobNoteText before handing it to AddJobNote.
                foreach (string jobId in jobIdList)
                {
                    //get Corresponding failed reason for the JOBID
                    BusinessRuleLoggingFailure failedRuleJob = failedRuleJobs.Find(x => x.JobId == jobId);

                    // Find returns the first failure with this id, so for failures A with reason
                    // r1, A with r2 and B with r3 the notes written are A with r1 and B with r3.
                    jobNote.JobId = failedRuleJob.JobId;
                    jobNote.JobNoteText = failedRuleJob.FailedReason;

                    // Added Job Note
                    this.AddJobNote(jobNote);
                }
            }
        }
        #endregion

        #region Public Methods and Operators for IJobRepository

        /// <summary>
        /// Updates the job debug mode.
        /// </summary>
        /// <param name="jobId">Id of Job.</param>
        /// <param name="oldJobDebugMode">Old Job debug mode.</param>
        /// <param name="newJobDebugMode">New Job debug mode.</param>
        public void UpdateJobDebugMode(string jobId, TestDebugMode oldJobDebugMode, TestDebugMode newJobDebugMode)
        {
            // Validation runs before any database access, so a null or empty jobId never reaches
            // the UPDATE.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The old mode is part of the WHERE clause, making this a compare-and-set: if the
                // stored mode is not oldJobDebugMode, no row changes.
                string sqlCommand = "UPDATE JOB SET TEST_DEBUG_MODE = @NewJobDebugMode WHERE JOB_ID = @JobId AND " +
                                    "TEST_DEBUG_MODE = @OldJobDebugMode ";

                DatabaseCommand sqlStringCommand = dba.GetSqlStringCommand(sqlCommand);

                dba.AddInParameter(sqlStringCommand, Params.PARAM_JOBID, DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                dba.AddInParameter(sqlStringCommand, Params.PARAM_NEWJOBDEBUGMODE, DbType.Int16, (short)newJobDebugMode);
                dba.AddInParameter(sqlStringCommand, Params.PARAM_OLDJOBDEBUGMODE, DbType.Int16, (short)oldJobDebugMode);

                // Zero rows means the job id did not match or its mode differed from
                // oldJobDebugMode. Only the Recording to Playback transition reports that as a
                // user error carrying the jobId; every other transition that updates nothing
                // returns silently.
                if (dba.ExecuteNonQuery(sqlStringCommand) == 0)
                {
                    if (oldJobDebugMode == TestDebugMode.Recording && newJobDebugMode == TestDebugMode.Playback)
                    {
                        throw ExceptionHandler.CreateUserException(
                            ErrorCode.TDE_TESTCASE_NOT_AVAILABLE,
                            null,
                            jobId);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database failures from the UPDATE are rewrapped as a system exception with
                // E_DatabaseError and the original DbException attached.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_DatabaseError, dbException);
            }
        }

        #endregion

        #region Private Methods for JobServiceTM

        /// <summary>
        /// Add History and CleanUp for TerminateJob
        /// </summary>
        /// <param name="job">Job Object</param>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="currentJobStatus">CurrentJobStatus</param>
        private void AddHistoryAndCleanUpForTerminateJob(Job job, string resourceId, JobStatus currentJobStatus)
        {
            // Whether terminate tasks apply is decided by the status rule in Enums; when it
            // returns false the method writes no history and deletes nothing.
            Boolean value = DalsaTix.Core.Model.Enumerations.Enums.IsValidStatusToPerformTerminateJobTasks(currentJobStatus);

            if (value == true)
            {
                JobHistory jobHistory = new JobHistory();

                // Add History

                jobHistory.NodeId = 0;
                // The history row copies process id, name and version from the job and records the
                // JobTerminated status with all time, cost and node counters set to zero.
                jobHistory.ProcessId = job.ProcessId;
                jobHistory.ProcessName = job.ProcessName;
                jobHistory.Version = job.ProcessVersion;
                jobHistory.Status = (JobHistoryStatus.JobTerminated);
                jobHistory.Resource.Id = "7DF43CCDF24611D2804B00104B71BD10";
                jobHistory.NodeName = "Job Terminated";
                jobHistory.EmbeddedProcessCount = 0;
                jobHistory.JobId = job.Id;
                jobHistory.Cost = 0;
                jobHistory.TimeSpentInSeconds = 0;
                jobHistory.WorkingTimeSpentInSeconds = 0;
                jobHistory.TimePendingInSeconds = 0;
                jobHistory.WorkingTimePendingInSeconds = 0;
                jobHistory.NodeIdAfterDecision = 0;
                jobHistory.StartedSubJobId = string.Empty;
                jobHistory.TargetTimeInSeconds = 0;
                // Resource is replaced with a fresh identity here, so the id assigned to the
                // earlier Resource instance is not what gets stored; the saved resource id is the
                // resourceId argument.
                jobHistory.Resource = new ResourceIdentity();
                jobHistory.Resource.Id = resourceId;
                jobHistory.NodeType = 0;
                // History is written before the job's activities are removed, so the termination
                // entry exists even if the activity cleanup that follows fails.
                this.HistoryAddItemToDB(jobHistory);

                //Clean Up

                // + Delete the Activity
                activityCommonRepository.DeleteAllActivitiesFromJob(job.Id, true);

            }
        }
        #endregion

        #region Private Methods for JobServiceMilestone

        /// <summary>
        /// Updates the Target finish Time of the milestones.
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="milestoneName">Milestone Name</param>
        /// <param name="targetFinishTime">Target finish Time</param>
        private void UpdateMilestoneTargetTime(string jobId,
                                          string milestoneName,
                                          DateTime targetFinishTime)
        {
            //Update target finish time for all the milestones.
            string sqlCommand = "UPDATE JOB_MILESTONES SET TARGET_FINISH_TIME = @targetFinishTime, LAST_UPDATED_DATE_TIME = @lastUpdatedTime " +
                                "WHERE JOB_ID = @jobId AND MILESTONE = @milestoneName";
            // First step: set the new target time on the one milestone row for this job and
            // milestone name, stamping LAST_UPDATED_DATE_TIME with the local clock.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());
            // Convert.ToDateTime on a DateTime returns the same value, so the target is stored
            // exactly as passed.
            databaseAccessor.AddInParameter(sqlStringCommand,
                "@targetFinishTime", DbType.DateTime,
                Convert.ToDateTime(targetFinishTime, System.Globalization.CultureInfo.InvariantCulture));
            databaseAccessor.AddInParameter(sqlStringCommand, "@lastUpdatedTime", DbType.DateTime, DateTime.Now);
            databaseAccessor.AddInParameter(sqlStringCommand, "@milestoneName", DbType.String, Convert.ToString(milestoneName, System.Globalization.CultureInfo.InvariantCulture));
            databaseAccessor.AddInParameter(sqlStringCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            // Because if no rows are updated then missing milestone between map and job
            if (databaseAccessor.ExecuteNonQuery(sqlStringCommand) == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.E_MILESTONEJOBMISMATCH, null);
            }

            //Update Last Modified date for all the job.
            sqlCommand = "UPDATE JOB SET LAST_MODIFIED_DATE = @lastUpdatedTime WHERE JOB_ID = @jobId";
            databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());
            databaseAccessor.AddInParameter(sqlStringCommand,
                "@lastUpdatedTime", DbType.DateTime, DateTime.Now);
            databaseAccessor.AddInParameter(sqlStringCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            databaseAccessor.ExecuteNonQuery(sqlStringCommand);

            //Update Milestone escalations if any exists.
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = jobId;
            // The job's process id and version select which map's escalation definitions apply to
            // this job.
            ProcessIdentity processIdentity = ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.None);
            MilestoneEscalationCollection milestoneEscalationCollection = processCommonRepository.GetMilestoneEscalations(processIdentity);

            // With no escalation definitions the escalation step is skipped, but dependent
            // milestones are still propagated below.
            if (milestoneEscalationCollection != null)
            {
                UpdateMilestoneEscalations(jobId, milestoneName, targetFinishTime, milestoneEscalationCollection);
            }

            //Update Target Time for dependent Milestones as well.
            JobMilestoneCollection dependentMilestones = new JobMilestoneCollection();
            // The seed collection holds only this milestone with its new target, which is what
            // GetDependantMilestones uses to find the milestones that depend on it.
            JobMilestoneCollection collectionForDependentMilestones = new JobMilestoneCollection();
            JobMilestone jobMilestone = new JobMilestone();
            jobMilestone.Name = milestoneName;
            jobMilestone.TargetFinishTime = targetFinishTime;
            collectionForDependentMilestones.Add(jobMilestone);

            JobIdentity jobIdent = new JobIdentity();
            jobIdent.Id = jobId;

            // GetDependantMilestones receives the seed and returns the milestones that depend on
            // it; the loop then repeats the lookup on whatever was just updated.
            dependentMilestones = GetDependantMilestones(jobIdent, collectionForDependentMilestones);

            // Dependents are walked level by level: if B depends on A and C on B, the first pass
            // updates B, the second updates C, and the loop ends when a lookup returns null or an
            // empty collection.
            while (dependentMilestones != null && dependentMilestones.Count > 0)
            {
                UpdateDependantMilestones(dependentMilestones);

                dependentMilestones = GetDependantMilestones(jobIdent, dependentMilestones);
            }
        }

        /// <summary>
        /// Updates the escalations associated with the milestones for a particular job.
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="milestoneName">Milestone Name</param>
        /// <param name="newTargetDate">New Target Date</param>
        /// <param name="milestoneEscalationCollection">Milestone Escalation Collection</param>
        private void UpdateMilestoneEscalations(string jobId,
                                           string milestoneName,
                                           DateTime newTargetDate,
                                           MilestoneEscalationCollection milestoneEscalationCollection)
        {
            // True means every escalation in the collection is updated; it is cleared once a named
            // milestone's escalation has matched, which ends the loop after that update.
            Boolean updateToSpecifiedMilestone = true;

            string sqlCommand = string.Empty;

            foreach (MilestoneEscalation escalation in milestoneEscalationCollection)
            {
                // With a milestone name, escalations for other milestones are skipped and only the
                // first matching escalation is updated before returning. With a null or empty
                // name, every escalation in the collection is updated.
                if (!string.IsNullOrEmpty(milestoneName))
                {
                    if (milestoneName != escalation.Identity.Name)
                    {
                        continue;
                    }
                    else
                    {
                        updateToSpecifiedMilestone = false;
                    }

                }                // Update all the milestone escalations for job.

                // The monitored Date = Job Target Date + Tolerance
                // Add the PM Standard Tolerance to get the Monitored Date with the escalation tolerance.
                // update the monitored date initialized
                DateTime initiatedTargetTime = newTargetDate; // This is added such that fxcop won't complain with unused initialized value
                // The monitor date is the new target plus the trigger tolerance in seconds; a
                // target of 10:00:00 with a tolerance of 3600 gives 11:00:00, and a negative
                // tolerance gives an earlier date.
                initiatedTargetTime = newTargetDate.AddSeconds(escalation.Trigger.Tolerance);
                // Each escalation row is keyed by job, milestone name and escalation id, so the
                // statement touches at most that one escalation's row.
                sqlCommand = "UPDATE JOB_MILESTONE_ESCALATIONS SET MONITOR_TARGET_DATE = @monitorTargetDate WHERE JOB_ID = @jobId " +
                             "AND MILESTONE =@milestone AND JOB_MLS_ESCALATION_ID = @milestoneId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());

                databaseAccessor.AddInParameter(sqlStringCommand, "@monitorTargetDate", DbType.DateTime, initiatedTargetTime);
                databaseAccessor.AddInParameter(sqlStringCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                databaseAccessor.AddInParameter(sqlStringCommand, "@milestone", DbType.String, Convert.ToString(escalation.Identity.Name, System.Globalization.CultureInfo.InvariantCulture));
                // The escalation id is sent as Int16, so Convert.ToInt16 throws if the id cannot
                // be represented in 16 bits.
                databaseAccessor.AddInParameter(sqlStringCommand, "@milestoneId", DbType.Int16, Convert.ToInt16(escalation.EscalationId, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.ExecuteNonQuery(sqlStringCommand);

                // Reached only after a named milestone matched, so at most one escalation is
                // updated when a name is given.
                if (!updateToSpecifiedMilestone)
                {
                    return;
                }
            }
        }
        #endregion

        #region Private methods for JobServiceNote

        /// <summary>
        /// Update Job Notes.
        /// </summary>
        /// <param name="jobNote">Note to the Job</param>
        private void InternalUpdateNote(JobNote jobNote)
        {
            try
            {
                string sqlCommand = string.Empty;

                // A note row is located by job id plus its exact creation date, so the
                // CreationDate on jobNote must equal the stored value exactly for the update to
                // hit.
                sqlCommand = "UPDATE JOB_NOTE SET JOB_NOTE = @jobNote, NOTE_TYPE_ID = @NoteTypeId WHERE JOB_ID = @JobId AND " +
                             "creation_date = @Date";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());

                databaseAccessor.AddInParameter(sqlStringCommand, "@jobNote", DbType.String, Convert.ToString(jobNote.JobNoteText, System.Globalization.CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(sqlStringCommand, "@NoteTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.NoteTypeId));
                databaseAccessor.AddInParameter(sqlStringCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.JobId));
                databaseAccessor.AddInParameter(sqlStringCommand, "@Date", DbType.DateTime, Convert.ToDateTime(jobNote.CreationDate, System.Globalization.CultureInfo.InvariantCulture));
                // The affected row count is ignored, so a note that matches no row is not
                // reported.
                databaseAccessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (Exception exp)
            {
                // Any exception, including failures converting the ids to binary, is rewrapped as
                // a system exception with E_DatabaseError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_DatabaseError, exp);
            }
        }
        #endregion

        #region Private method for JobServcieMilestone and JobServiceGeneral

        /// <summary>
        /// Updates a Milestone.
        /// </summary>
        /// <param name="jobIdentity">Unique Identifier for the Job</param>
        /// <param name="milestoneSummary">Milestone summary</param>
        /// <param name="resourceId">Resource Id</param>
        /// <param name="actualDate">Date and time the task/activity was completed</param>
        /// <param name="deleteMilestoneEscalations">
        /// indicates to delete the milestone escalations for that milestone or not.
        /// </param>
        private void InternalUpdateMilestone(JobIdentity jobIdentity,
                                        MilestoneSummary milestoneSummary,
                                        string resourceId,
                                        DateTime? actualDate,
                                        bool deleteMilestoneEscalations)
        {
            Job job = new Job();
            string jobId = jobIdentity.Id;
            // With milestone scope 1 the milestone belongs to the case, so jobId is replaced by
            // the case's id and both updates below act on the case job's rows rather than the
            // caller's job.
            if (milestoneSummary.Scope == 1)
            {
                job = caseCommonRepository.GetCaseIdForJob(jobIdentity);
                jobId = job.AssociatedCaseJob.CaseId;
            }

            string sqlCommand = string.Empty;

            sqlCommand = "UPDATE JOB_MILESTONES SET ACTUAL_DATE_TIME = @actualDate, " +
                         "LAST_UPDATED_DATE_TIME = @updateedDateTime WHERE " +
                         "JOB_ID = @jobId AND MILESTONE = @milestone";
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());
            // A null actualDate writes NULL, which clears any previously recorded actual
            // completion time.
            if (actualDate.HasValue)
            {
                databaseAccessor.AddInParameter(sqlStringCommand, "@actualDate", DbType.DateTime, Convert.ToDateTime(actualDate, System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                databaseAccessor.AddInParameter(sqlStringCommand, "@actualDate", DbType.DateTime, DBNull.Value);
            }
            databaseAccessor.AddInParameter(sqlStringCommand, "@updateedDateTime", DbType.DateTime, Convert.ToDateTime(DateTime.Now, System.Globalization.CultureInfo.InvariantCulture));
            databaseAccessor.AddInParameter(sqlStringCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            databaseAccessor.AddInParameter(sqlStringCommand, "@milestone", DbType.String, Convert.ToString(milestoneSummary.Identity.Name, System.Globalization.CultureInfo.InvariantCulture));
            // The affected row count is not checked, so a milestone name with no row still
            // continues to the JOB update and state changes.
            databaseAccessor.ExecuteNonQuery(sqlStringCommand);

            // LAST_MODIFIED_DATE is bumped on the same id used above, which is the case job when
            // scope is 1.
            sqlCommand = "UPDATE JOB SET LAST_MODIFIED_DATE = @lastModifiedDate WHERE JOB_ID = @jobId";
            databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());
            databaseAccessor.AddInParameter(sqlStringCommand, "@lastModifiedDate", DbType.DateTime, Convert.ToDateTime(DateTime.Now, System.Globalization.CultureInfo.InvariantCulture));
            databaseAccessor.AddInParameter(sqlStringCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            databaseAccessor.ExecuteNonQuery(sqlStringCommand);

            ProcessIdentity processIdentity = null;
            // Scope 1 branch: the process, map milestone, state change and escalation deletion all
            // use the case job id resolved above.
            if (milestoneSummary.Scope == 1)
            {

                JobIdentity jobidentity = new JobIdentity();
                jobidentity.Id = jobId;
                processIdentity = ReadProcessIdAndVersion(jobidentity, DatabaseConnectionType.None);

                // The milestone definition is read from the map of the resolved job's process;
                // null means the map does not define it, and in this branch nothing further
                // happens.
                Milestone milestone = processCommonRepository.GetMapMilestone(processIdentity, milestoneSummary.Identity);

                if (milestone != null)
                {
                    StateSummary state = milestone.State;
                    if (state != null && !string.IsNullOrEmpty(state.Identity.Name))
                    {
                        // Found JobStatus is not required as the job is migrated in MONDrian.
                        JobStatus jobStatus = default(JobStatus);
                        // The case job is moved to the state named on the milestone; an empty or
                        // missing state name skips the change.
                        ChangeJobState(jobidentity.Id, processIdentity, resourceId, state.Identity.Name,
                            string.Empty, false, false, false, ref jobStatus, 0);
                    }
                    // In this branch escalations are deleted only when the map milestone was
                    // found.
                    if (deleteMilestoneEscalations)
                    {
                        this.DeleteEscalationForMilestone(jobidentity, milestoneSummary.Identity.Name);
                    }
                }
            }
            else
            {
                // Non-case branch: the process and map milestone are read for the caller's own
                // job.
                processIdentity = ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.None);

                Milestone milestone = processCommonRepository.GetMapMilestone(processIdentity, milestoneSummary.Identity);

                if (milestone != null)
                {
                    StateSummary state = milestone.State;
                    JobStatus jobStatus = default(JobStatus);
                    if (state != null && !string.IsNullOrEmpty(state.Identity.Name))
                    {
                        // If milestone scope is Case then move all the sub jobs to the state provided in the milestone
                        // else if milestone scope is job then only move this job to appropriate state
                        if (state.Scope == 1)
                        {
                            // The case id is fetched here only for milestone scope 0, since the
                            // scope 1 path above already loaded it into job.
                            if (milestoneSummary.Scope == 0)
                            {
                                job = caseCommonRepository.GetCaseIdForJob(jobIdentity);
                            }

                            ProcessIdentity emptyProcessIdentity = new ProcessIdentity();
                            // The case job's state change is given an empty ProcessIdentity rather
                            // than the caller job's process.
                            ChangeJobState(job.AssociatedCaseJob.CaseId, emptyProcessIdentity, resourceId, state.Identity.Name,
                                string.Empty, false, false, false, ref jobStatus, 0);
                        }
                        else
                        {
                            // Found JobStatus is not required as the job is migrated in MONDrian.
                            ChangeJobState(jobIdentity.Id, processIdentity, resourceId, state.Identity.Name,
                                string.Empty, false, false, false, ref jobStatus, 0);
                        }
                    }
                }
                // In this branch escalations are deleted whenever requested, even if the map
                // milestone was not found.
                if (deleteMilestoneEscalations)
                {
                    this.DeleteEscalationForMilestone(jobIdentity, milestoneSummary.Identity.Name);
                }
            }
        }
        #endregion

        #region Private methods for JobServiceGeneral

        /// <summary>
        /// Hold a job for a specific timeperiod.
        /// </summary>
        /// <param name="jobId">Id of the Job</param>
        /// <param name="dateReactivation">Date of Job Reactivation</param>
        /// <param name="reasonForHold">Job hold reason for placing the job on hold</param>
        private void InternalHoldJob(string jobId, DateTime dateReactivation, string reasonForHold)
        {
            try
            {
                // The hold starts at the current local time and ends at dateReactivation, both
                // stored on the JOB row in one statement.
                DateTime holdTime = DateTime.Now;

                // The job is set to Held unless it is currently ReadyForEvaluation, in which case
                // nothing changes; the affected row count is not checked, so that case is silent.
                string sqlCommand = "UPDATE JOB SET HOLD_TIME = @HoldTime, ACTIVATION_TIME = @ActivationTime, " +
                                         "REASON_FOR_HOLD = @HoldReason, JOB_STATUS = @JobStatus " +
                                         "WHERE JOB_ID = @JobId AND JOB_STATUS<>@ReadyForEvaluation";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(sqlStringCommand, "@HoldTime", DbType.DateTime, holdTime);
                databaseAccessor.AddInParameter(sqlStringCommand, "@ActivationTime", DbType.DateTime, dateReactivation);

                // Reason of of hold is optional.
                if (string.IsNullOrEmpty(reasonForHold))
                {
                    // A null or empty reason stores NULL rather than an empty string.
                    databaseAccessor.AddInParameter(sqlStringCommand, "@HoldReason", DbType.String, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@HoldReason", DbType.String, reasonForHold);
                }

                databaseAccessor.AddInParameter(sqlStringCommand, "@JobStatus", DbType.Int16, (short)JobStatus.Held);
                databaseAccessor.AddInParameter(sqlStringCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                // The excluded status is bound as Int16 so the inequality compares against the
                // stored numeric status.
                databaseAccessor.AddInParameter(sqlStringCommand, "@ReadyForEvaluation", DbType.Int16, (short)JobStatus.ReadyForEvaluation);
                databaseAccessor.ExecuteNonQuery(sqlStringCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Function to get Map Milestone Scope.
        /// </summary>
        /// <param name="jobId">Job Id.</param>
        /// <returns>Milestone Scope.</returns>
        private short InternalGetMileStoneScope(string jobId)
        {
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = jobId;

            // The job's process id and version select the map whose expected-finish-time milestone
            // supplies the scope.
            ProcessIdentity processIdentity = ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.None);

            // The return value is the Scope of the map milestone used for expected finish time,
            // read directly from the process repository's result.
            return processCommonRepository.GetMapMilestoneForExpectedFinishTime(processIdentity).Scope;
        }

        /// <summary>
        /// Update the status of a job.
        /// </summary>
        /// <param name="jobId">Job id.</param>
        /// <param name="oldJobStatus">Current job status.</param>
        /// <param name="newJobStatus">New job status.</param>
        /// <param name="reportError">Should report error if the update failed.</param>
        private void UpdateStatusFromTo(string jobId, JobStatus oldJobStatus, JobStatus newJobStatus, bool reportError)
        {
            string sqlCommand = string.Empty;
            DatabaseCommand sqlStringCommand = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The new status selects one of four statements, each with its own guard on the
                // current JOB_STATUS, and the affected row count from whichever runs is checked at
                // the end.
                if (newJobStatus.Equals(JobStatus.Completed) || newJobStatus.Equals(JobStatus.Terminated))
                {
                    // For Completed or Terminated no where condition for old state is needed.
                    DateTime finishTime = DateTime.Now;

                    // Reset the stored Suspend Reason (if any) to NULL.
                    sqlCommand = "UPDATE JOB SET JOB_STATUS = @JobStatus , FINISH_TIME = @FinishTime, SUSPEND_REASON = NULL " +
                             " WHERE JOB_ID = @JobId AND JOB_STATUS = @OldJobStatus";

                    // Completed or Terminated applies only while the row still holds oldJobStatus,
                    // and also stamps FINISH_TIME with the current time and clears SUSPEND_REASON.
                    sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBSTATUS, DbType.Int16, newJobStatus);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_FINISH_TIME, DbType.DateTime, finishTime);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBID, DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_OLD_JOBSTATUS, DbType.Int16, (short)oldJobStatus);
                }
                else if (newJobStatus.Equals(JobStatus.ReadyForEvaluation))
                {
                    // For State Complete Evaluation jobstatus do not update
                    sqlCommand = "UPDATE JOB SET JOB_STATUS = JOB_STATUS " +
                             " WHERE JOB_ID = @JobId AND JOB_STATUS = @OldJobStatus";

                    // The self-assignment changes nothing; it only yields one affected row when
                    // the job is still in oldJobStatus, so the final row-count check acts as a
                    // status test.
                    sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBID, DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_OLD_JOBSTATUS, DbType.Int16, (short)oldJobStatus);
                }
                else if (newJobStatus.Equals(JobStatus.Active) || newJobStatus.Equals(JobStatus.Held))
                {
                    // For Active or Held job no where condition for old state is needed, only need JobStatus in Where Condition
                    // Only while activating a Job the suspend reason gets reset.
                    string resetSuspendReason = string.Empty;
                    // Only activation clears SUSPEND_REASON; Held leaves any stored reason in
                    // place.
                    if (newJobStatus.Equals(JobStatus.Active))
                    {
                        resetSuspendReason = ", SUSPEND_REASON = NULL ";
                    }

                    sqlCommand = "UPDATE JOB SET JOB_STATUS = @JobStatus {0} WHERE JOB_ID = @JobId " +
                                 " AND JOB_STATUS <> @JobStatusToCheck";

                    // The format argument inserts either the reset clause or an empty string where
                    // {0} sits, so the Held statement has no SUSPEND_REASON change.
                    sqlCommand = string.Format(CultureInfo.InvariantCulture, sqlCommand, resetSuspendReason);
                    sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBSTATUS, DbType.Int16, newJobStatus);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBID, DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                    // Here oldJobStatus is not used: Active applies from any status except
                    // ReadyForNextStep, and Held from any status except ReadyForEvaluation.
                    if (newJobStatus.Equals(JobStatus.Active))
                    {
                        databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOB_STATUS_TO_CHECK, DbType.Int16, (short)JobStatus.ReadyForNextStep);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOB_STATUS_TO_CHECK, DbType.Int16, (short)JobStatus.ReadyForEvaluation);
                    }
                }
                else
                {
                    // Any other new status applies only if the job is not completed, terminated,
                    // archiving, dearchiving or terminating, and is either in oldJobStatus or in
                    // one of the four awaiting-completion states; SUSPEND_REASON is cleared.
                    sqlCommand = "UPDATE JOB SET JOB_STATUS = @JobStatus, SUSPEND_REASON = NULL  WHERE JOB_ID = @JobId " +
                                            "AND JOB_STATUS NOT IN (@JobCompleted,@JobTerminated,@Archiving,@DeArchiving,@JobTerminating) AND (JOB_STATUS = @OldJobStatus OR JOB_STATUS = @AwaitingCaseCompletion OR JOB_STATUS = @AwaitingCompletion OR JOB_STATUS = @AwaitingCompletion_terminated OR JOB_STATUS = @AwaitingCaseCompletion_terminated)";

                    sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBSTATUS, DbType.Int16, newJobStatus);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBID, DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBCOMPLETED, DbType.Int16, (short)JobStatus.Completed);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBTERMINATED, DbType.Int16, (short)JobStatus.Terminated);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_ARCHIVING, DbType.Int16, (short)JobStatus.Archiving);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_DEARCHIVING, DbType.Int16, (short)JobStatus.DeArchiving);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_JOBTERMINATING, DbType.Int16, (short)JobStatus.Terminating);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_OLD_JOBSTATUS, DbType.Int16, (short)oldJobStatus);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_AAWAITING_CASE_COMPLETION, DbType.Int16, (short)JobStatus.AwaitingCaseCompletion);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_AAWAITING_COMPLETION, DbType.Int16, (short)JobStatus.AwaitingCompletion);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_AAWAITING_COMPLETION_TERMINATED, DbType.Int16, (short)JobStatus.AwaitingCompletionTerminated);
                    databaseAccessor.AddInParameter(sqlStringCommand, Params.PARAM_AAWAITING_CASE_COMPLETION_TERMINATED, DbType.Int16, (short)JobStatus.AwaitingCaseCompletionTerminated);
                }

                // When no row matched and reportError is true, E_JOB_UPDATE_FAILED is thrown; with
                // reportError false a failed guard passes silently.
                if (databaseAccessor.ExecuteNonQuery(sqlStringCommand) < 1 && reportError)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.E_JOB_UPDATE_FAILED, null);
                }
            }
            catch (DbException dbException)
            {
                // Database failures from any branch are rewrapped as a system exception with
                // E_DatabaseError and the original DbException attached.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_DatabaseError, dbException);
            }
        }
        #endregion

    }
}
