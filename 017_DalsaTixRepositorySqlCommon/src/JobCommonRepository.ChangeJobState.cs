/*
 * Changes a job's state in the SQL database and returns the place the job should restart from when
 * the new state's action asks for a restart; otherwise it returns an empty string. It first
 * resolves the job's current process, filling in processIdentity, and refuses the change if the
 * job already has a status, unless ignoreRestart is set. It then looks up the action defined for
 * that process and state. If an action exists, it updates the JOB row, writes a history row and
 * sets two job variables, keyed by jobId or by jobOwnerId depending on useJobOwnerId. Cancel or
 * Abort actions also queue a worker task, and database exceptions are rethrown wrapped as system
 * errors.
 */
#define CODE_ANALYSIS
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Client;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using DalsaTix.Core.Model.Interfaces;
using Agility.Common;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This file contains SQL implementation of IJobRepository interface.
    /// Common for Sqlserver.
    /// Class: JobCommonRepository - Methods related to Job.
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Public Methods
        
        /// <summary>
        /// The ref parameter currentStatusOfJob is assigned only when the change is refused because
        /// the job already has a status. epc selects how the current process is looked up when the
        /// caller passes no process id. The two flags rejectChangeSubJobState and ignoreRestart
        /// each change several later steps, so check every use before altering one.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public string ChangeJobState(string jobId, ProcessIdentity processIdentity, string resourceId, string jobState,
                                     string jobOwnerId, bool useJobOwnerId, bool ignoreRestart, bool rejectChangeSubJobState, ref JobStatus currentStatusOfJob, short epc = 0)
        {
            // jobOwnerId and epc are not validated here; jobOwnerId is read only in the
            // useJobOwnerId branch.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobState", jobState);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Stays None when the caller already supplies a process id, so the status gate below
            // can only fire after a process lookup.
            JobStatus jobStatus = JobStatus.None;
            DatabaseCommand cmd;
            DatabaseAccessor db;
            string strSql = string.Empty;
            // Returned unchanged, as an empty string, unless a Restart action is handled below.
            string restartFrom = string.Empty;

            try
            {
                //Get current process info
                if (string.IsNullOrEmpty(processIdentity.Id))
                {
                    // Only the Id is set, so the lookups below identify the job by jobId alone,
                    // even when jobOwnerId is used later for the updates.
                    var jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobId;
                    // When sub-job changes are rejected, the plain process lookup is used whatever
                    // epc holds.
                    if (!rejectChangeSubJobState)
                    {
                        // An epc of 0 (the default) or less takes the plain lookup. An epc of,
                        // say, 2 is copied into EmbeddedProcessCount and the process summary
                        // lookup is used instead.
                        if (epc<1)
                        {
                            var currentJobProcessInfo = GetJobProcess(jobIdentity);
                            // The resolved id and version are written back into processIdentity,
                            // so the state action lookup and any queued worker task use the job's
                            // current process.
                            processIdentity.Id = currentJobProcessInfo.ProcessIdentity.Id;
                            processIdentity.Version = currentJobProcessInfo.ProcessIdentity.Version;
                            jobStatus = currentJobProcessInfo.JobStatus;
                        }
                        else
                        {
                            jobIdentity.EmbeddedProcessCount = epc;
                            var currentJobSummary = GetJobProcessSummary(jobIdentity);
                            processIdentity.Id = currentJobSummary.ProcessId;
                            processIdentity.Version = currentJobSummary.ProcessVersion;
                            jobStatus = currentJobSummary.JobStatus;
                        }
                    }
                    else
                    {
                        var currentJobProcessInfo = GetJobProcess(jobIdentity);
                        processIdentity.Id = currentJobProcessInfo.ProcessIdentity.Id;
                        processIdentity.Version = currentJobProcessInfo.ProcessIdentity.Version;
                        jobStatus = currentJobProcessInfo.JobStatus;
                    }
                }
                else
                {
                    // A caller-supplied process id skips the lookup, so no current status is known
                    // and the gate below is passed.
                    jobStatus = JobStatus.None;
                }

                // With a looked-up status other than None and ignoreRestart false, the caller gets
                // that status through currentStatusOfJob and an InvalidChangeJobState error.
                // Setting ignoreRestart both bypasses this gate and, further down, suppresses the
                // restart point.
                if (jobStatus != JobStatus.None && !ignoreRestart)
                {
                    currentStatusOfJob = jobStatus;
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidChangeJobState, null);
                }

                //Get process state action
                var state = processCommonRepository.GetProcessStateActionInfo(processIdentity, jobState);

                // A state with no action is treated as undefined for this process and ends with
                // InvalidJobStateDefinition, before anything is written.
                if (state.Action != null)
                {
                    // The two branches run the same four statements and the same action handling;
                    // they differ only in whether jobId or jobOwnerId is the key. A change made to
                    // one branch has to be copied to the other.
                    if (!useJobOwnerId)
                    {
                        //Update JOB
                        db = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                        strSql = "UPDATE JOB SET STATE = @state, LAST_MODIFIED_DATE = @date WHERE JOB_ID = @jobId";

                        if (rejectChangeSubJobState)
                        {
                            // The same @jobId parameter is matched against both columns, so only a
                            // row that is its own root job is updated.
                            strSql += " AND ROOT_JOB_ID = @jobId";
                        }

                        cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@state", DbType.String, Convert.ToString(jobState, CultureInfo.InvariantCulture));
                        // The time is taken from DateTime.Now, which is local server time;
                        // converting a DateTime with Convert.ToDateTime leaves it as it is.
                        db.AddInParameter(cmd, "@date", DbType.DateTime, Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture));
                        // Job ids arrive as strings and are stored as binary, so every statement
                        // converts the id the same way before binding it.
                        db.AddInParameter(cmd, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                        // Zero updated rows is an error only when sub-job changes are rejected.
                        // Without that flag, an unknown jobId updates nothing here and the method
                        // carries on with the remaining statements.
                        if (db.ExecuteNonQuery(cmd) == 0 && rejectChangeSubJobState)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.JobStateCannotBeChangedForSubJob, null);
                        }

                        //Update JOB STATE HISTORY
                        strSql = @"INSERT INTO JOB_STATE_HISTORY(
											JOB_ID,
											PERFORMED_TIME,
											RESOURCE_ID,
											STATE)
											VALUES(@jobId, @performedDate, @resourceId, @state)";
                        cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        db.AddInParameter(cmd, "@performedDate", DbType.DateTime, Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                        db.AddInParameter(cmd, "@state", DbType.String, Convert.ToString(jobState, CultureInfo.InvariantCulture));
                        // A primary key violation on the history insert is ignored so that the
                        // variable updates still run. Any other DbException is rethrown and then
                        // wrapped by the outer catch.
                        try
                        {
                            db.ExecuteNonQuery(cmd);
                        }
                        catch (DbException knownex)
                        {
                            if (!DatabaseAccessor.IsPrimaryKeyConstraintError(knownex, DatabaseType))
                            {
                                throw;
                            }
                        }

                        //Update JOB VARIABLE
                        strSql = @"UPDATE VARIABLE SET VAR_VALUE = @varValue
											WHERE OWNER_ID = @ownerId AND VAR_ID = @varId AND
											VERSION = @version";
                        // Sets the job's SPP_JOB_STATE variable at version 0 to the new state; the
                        // number of affected rows is not checked, so a missing variable is not
                        // reported.
                        cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@varValue", DbType.String, Convert.ToString(jobState, CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@ownerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        db.AddInParameter(cmd, "@varId", DbType.String, Convert.ToString("SPP_JOB_STATE", CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@version", DbType.Decimal, Convert.ToDecimal(0, CultureInfo.InvariantCulture));
                        db.ExecuteNonQuery(cmd);
                        
                        //Update JOB VARIABLE
                        strSql = @"UPDATE VARIABLE SET VAR_VALUE = @varValue
											WHERE OWNER_ID = @ownerId AND VAR_ID = @varId AND
											VERSION = @version";
                        cmd = db.GetSqlStringCommand(strSql);
                        // Stores the percentage from the state action info, converted with the
                        // invariant culture, in the SPP_JOB_STATE_PERCENTAGE variable.
                        db.AddInParameter(cmd, "@varValue", DbType.String, Convert.ToString(state.Percentage, CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@ownerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        db.AddInParameter(cmd, "@varId", DbType.String, Convert.ToString("SPP_JOB_STATE_PERCENTAGE", CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@version", DbType.Decimal, Convert.ToDecimal(0, CultureInfo.InvariantCulture));
                        db.ExecuteNonQuery(cmd);

                        // ActionType is tested with HasFlag, so one action can combine Restart
                        // with Cancel or Abort, and both blocks below can run.
                        if (state.Action.ActionType != StateActionType.None)
                        {
                            if (state.Action.ActionType.HasFlag(StateActionType.Restart) && !ignoreRestart)
                            {
                                // A restart node that has a parent is returned as its XML
                                // serialization, and a node with no parent as its Id alone.
                                // Callers must therefore accept either form in the returned
                                // string.
                                if (state.Action.RestartAtNode.ParentNode != null)
                                {
                                    var xml = new XmlData();
                                    state.Action.RestartAtNode.ConvertToXml(xml);
                                    restartFrom = xml.Xml;
                                }
                                else
                                {
                                    restartFrom = Convert.ToString(state.Action.RestartAtNode.Id, CultureInfo.InvariantCulture);
                                }
                            }

                            // Cancel and Abort are not carried out here; a ProcessStateActionTask
                            // carrying the job, state and resolved process id and version is
                            // queued for a worker.
                            if (state.Action.ActionType.HasFlag(StateActionType.Cancel) ||
                                state.Action.ActionType.HasFlag(StateActionType.Abort))
                            {
                                var stateActionsWorkerData = new ProcessStateActionsWorkerData();
                                stateActionsWorkerData.JobId = jobId;
                                stateActionsWorkerData.JobState = jobState;
                                stateActionsWorkerData.ProcessId = processIdentity.Id;
                                stateActionsWorkerData.Version = processIdentity.Version;

                                var task = new WorkerTask(WorkerTaskType.ProcessStateActionTask, stateActionsWorkerData);
                                serverCommonRepository.AddWorkerTask(task, false);
                            }
                        }
                    }
                    else
                    {
                        //Update JOB
                        db = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                        strSql = "UPDATE JOB SET STATE = @state, LAST_MODIFIED_DATE = @date WHERE JOB_ID = @jobId";

                        if (rejectChangeSubJobState)
                        {
                            strSql += " AND ROOT_JOB_ID = @jobId";
                        }

                        cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@state", DbType.String, Convert.ToString(jobState, CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@date", DbType.DateTime, Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture));
                        // From here on, jobOwnerId takes the place of jobId as the key in every
                        // statement, so the JOB row, history, variables and worker task all refer
                        // to the owner's id.
                        db.AddInParameter(cmd, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobOwnerId));

                        if (db.ExecuteNonQuery(cmd) == 0 && rejectChangeSubJobState)
                        {
                            // As in the other branch, zero updated rows counts as an error only
                            // when sub-job changes are rejected.
                            throw ExceptionHandler.CreateUserException(ErrorCode.JobStateCannotBeChangedForSubJob, null);
                        }

                        //Update JOB STATE HISTORY
                        strSql = @"INSERT INTO JOB_STATE_HISTORY(
											JOB_ID,
											PERFORMED_TIME,
											RESOURCE_ID,
											STATE)
											VALUES(@jobId, @performedDate, @resourceId, @state)";
                        cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobOwnerId));
                        db.AddInParameter(cmd, "@performedDate", DbType.DateTime, Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                        db.AddInParameter(cmd, "@state", DbType.String, Convert.ToString(jobState, CultureInfo.InvariantCulture));
                        try
                        {
                            db.ExecuteNonQuery(cmd);
                        }
                        catch (DbException knownex)
                        {
                            // A duplicate-key error is ignored here as well; other database errors
                            // propagate to the outer catch.
                            if (!DatabaseAccessor.IsPrimaryKeyConstraintError(knownex, DatabaseType))
                            {
                                throw;
                            }
                        }

                        //Update JOB VARIABLE
                        strSql = @"UPDATE VARIABLE SET VAR_VALUE = @varValue
											WHERE OWNER_ID = @ownerId AND VAR_ID = @varId AND
											VERSION = @version";
                        cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@varValue", DbType.String, Convert.ToString(jobState, CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@ownerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobOwnerId));
                        db.AddInParameter(cmd, "@varId", DbType.String, Convert.ToString("SPP_JOB_STATE", CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@version", DbType.Decimal, Convert.ToDecimal(0, CultureInfo.InvariantCulture));
                        // Same SPP_JOB_STATE update as the other branch, keyed by the owner's id.
                        db.ExecuteNonQuery(cmd);

                        //Update JOB VARIABLE
                        strSql = @"UPDATE VARIABLE SET VAR_VALUE = @varValue
											WHERE OWNER_ID = @ownerId AND VAR_ID = @varId AND
											VERSION = @version";
                        cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@varValue", DbType.String, Convert.ToString(state.Percentage, CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@ownerId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobOwnerId));
                        db.AddInParameter(cmd, "@varId", DbType.String, Convert.ToString("SPP_JOB_STATE_PERCENTAGE", CultureInfo.InvariantCulture));
                        db.AddInParameter(cmd, "@version", DbType.Decimal, Convert.ToDecimal(0, CultureInfo.InvariantCulture));
                        // Same SPP_JOB_STATE_PERCENTAGE update as the other branch, keyed by the
                        // owner's id.
                        db.ExecuteNonQuery(cmd);

                        if (state.Action.ActionType != StateActionType.None)
                        {
                            if (state.Action.ActionType.HasFlag(StateActionType.Restart) && !ignoreRestart)
                            {
                                // The restart point is built exactly as in the other branch: XML
                                // for a node with a parent, otherwise its Id.
                                if (state.Action.RestartAtNode.ParentNode != null)
                                {
                                    var xml = new XmlData();
                                    state.Action.RestartAtNode.ConvertToXml(xml);
                                    restartFrom = xml.Xml;
                                }
                                else
                                {
                                    restartFrom = Convert.ToString(state.Action.RestartAtNode.Id, CultureInfo.InvariantCulture);
                                }
                            }

                            if (state.Action.ActionType.HasFlag(StateActionType.Cancel) ||
                                state.Action.ActionType.HasFlag(StateActionType.Abort))
                            {
                                var stateActionsWorkerData = new ProcessStateActionsWorkerData();
                                // The queued task names the owner's id as the job, matching the
                                // rows updated above.
                                stateActionsWorkerData.JobId = jobOwnerId;
                                stateActionsWorkerData.JobState = jobState;
                                stateActionsWorkerData.ProcessId = processIdentity.Id;
                                stateActionsWorkerData.Version = processIdentity.Version;

                                var task = new WorkerTask(WorkerTaskType.ProcessStateActionTask, stateActionsWorkerData);
                                serverCommonRepository.AddWorkerTask(task, false);
                            }
                        }
                    }
                }
                else
                {
                    // Reached when no action is defined for the state; nothing has been written to
                    // the database at this point.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobStateDefinition, null);
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped as a DatabaseError system exception; the user
                // exceptions thrown above are not caught by this handler.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            // Holds a restart node reference only when the action includes Restart and
            // ignoreRestart is false; otherwise the empty string set at the start is returned.
            return restartFrom;
        }
        #endregion Public Methods
    }
}
