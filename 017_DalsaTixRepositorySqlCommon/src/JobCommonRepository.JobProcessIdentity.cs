/*
 * Looks up a job's process details in the main database, the archive database or both, depending
 * on the connection type. It also pages through finished jobs that are due for retention deletion
 * and builds the command that reads a job node's variable history. Every query method creates its
 * own DatabaseAccessor on either MainDBConnectionString or ArchiveDBConnectionString. It binds the
 * job id as binary, reads at most the first row and maps its columns by position into a model
 * object. State passes back to callers in two ways: a JobFilter's UseLiveDB flag records which
 * database answered, and the retention pager hands its resume time back through a ref argument and
 * the worker task data collection.
 */
#pragma warning disable 1591
using System;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Archive skips the main database entirely. Live queries only the main database and throws
        /// ErrJobIdNotFound when no row is found. ArchiveFallback tries the main database first and
        /// queries FINISHED_JOB in the archive only on a miss. For any other connection type, a
        /// miss in the main database returns null without touching the archive.
        /// </summary>
        private JobProcessIdentity InternalReadJobProcessIdentity(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType, JobFilter filter)
        {
            // validate parameters
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // retrieve the query result
            JobProcessIdentity jobProcessIdentity = null;
            String queryString = String.Empty;
            try
            {
                
                // Starts as true so the archive lookup below runs unless a row is found in the
                // main database; for Archive the main block is skipped, so this stays true.
                bool useArchive = true;
                if (filter != null)
                {
                    // Reset before any query so that a caller sees UseLiveDB true only when the
                    // row actually came from the main database.
                    filter.UseLiveDB = false;
                }
                if (databaseConnectionType != DatabaseConnectionType.Archive)
                {
                    // create the database commands and add parameters
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                    // A count of 0 reads the job's own process from JOB; any other count reads the
                    // matching EMBEDDED_PROCESS row, keyed by job id and count together.
                    if (jobIdentity.EmbeddedProcessCount == 0)
                    {
                        queryString = "SELECT PROCESS_ID , PROCESS_NAME, VERSION, SKIN_ID FROM JOB WHERE JOB_ID = @jobId";

                    }
                    else
                    {
                        queryString = "SELECT PROCESS_ID, PROCESS_NAME, VERSION, SKIN_ID FROM EMBEDDED_PROCESS WHERE JOB_ID = @jobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount";
                    }
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

                    // The string id is converted to bytes to match the binary JOB_ID column, and
                    // the binary id columns read back are converted to strings with the same
                    // converter.
                    databaseAccessor.AddInParameter(databaseCommand, "@jobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    // Convert.ToInt16 throws OverflowException for a count above 32767, and that
                    // exception is not a DbException, so the handler below does not wrap it.
                    databaseAccessor.AddInParameter(databaseCommand, "@EmbeddedProcessCount", System.Data.DbType.Int16, Convert.ToInt16(jobIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        //Select in Live if found or move to Archive otherwise
                        if (reader.Read())
                        {
                            jobProcessIdentity = new JobProcessIdentity();
                            // Column ordinals follow the SELECT list: 0 PROCESS_ID, 1
                            // PROCESS_NAME, 2 VERSION, 3 SKIN_ID.
                            jobProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            jobProcessIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // VERSION is converted with the current culture, unlike the other
                            // columns, which use the invariant culture.
                            jobProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.CurrentCulture);
                            // SKIN_ID may be NULL; the check avoids casting DBNull to byte[], and
                            // SkinId then keeps the value a new JobProcessIdentity gives it.
                            if (!reader.IsDBNull(3))
                            {
                                jobProcessIdentity.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            }
                            // Found in the main database, so the archive step is skipped and the
                            // filter is told the result is live.
                            useArchive = false;
                            if (filter != null)
                            {
                                filter.UseLiveDB = true;
                            }
                        }
                        else if (databaseConnectionType == DatabaseConnectionType.Live)
                        {
                            // In Live mode a missing row is an error rather than a reason to try
                            // the archive.
                            throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
                                ErrorCode.ErrJobIdNotFound, null,
                                ErrorStrings.GetErrorString(
                                    ErrorCode.ErrJobIdNotFound, jobIdentity.Id));
                        }
                    }
                }
                if (useArchive)
                {
                    // Reached for Archive, whose main-database block was skipped, or for
                    // ArchiveFallback after a miss in the main database.
                    if (databaseConnectionType == DatabaseConnectionType.Archive || databaseConnectionType == DatabaseConnectionType.ArchiveFallback)
                    {

                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                        // The archive query filters by JOB_ID only, so EmbeddedProcessCount plays
                        // no part in this lookup.
                        queryString = "SELECT PROCESS_ID, PROCESS_NAME, VERSION, SKIN_ID FROM FINISHED_JOB WHERE JOB_ID = @jobId";
                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

                        databaseAccessor.AddInParameter(databaseCommand, "@jobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                        using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                        {
                            if (reader.Read())
                            {
                                jobProcessIdentity = new JobProcessIdentity();
                                jobProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                                jobProcessIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                jobProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.CurrentCulture);
                                if (!reader.IsDBNull(3))
                                {
                                    jobProcessIdentity.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                                }
                            }
                            else
                            {
                                // An archive miss is reported through CreateUserException with the
                                // id as an argument, while the Live miss above passes a formatted
                                // error string.
                                throw ExceptionHandler.CreateUserException(
                                    ErrorCode.ErrJobIdNotFound, null, jobIdentity.Id);
                            }
                        }
                    }
                }   

            }
            catch (DbException ex)
            {
                // Only database exceptions are wrapped as ErrDBError system exceptions; the
                // not-found exceptions thrown above propagate as created.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrDBError, ex);
            }
            // Null only when the main database had no row and the connection type was neither
            // Live, Archive nor ArchiveFallback.
            return jobProcessIdentity;
        }

        /// <summary>
        /// Follows the same Live, Archive and ArchiveFallback rules and UseLiveDB handling as
        /// InternalReadJobProcessIdentity. It always reads the job row itself, never an embedded
        /// process, and also returns WORK_QUEUE_DEFINITION_ID inside a JobSummary.
        /// </summary>
        private JobSummary InternalReadJobProcessIdentityWithWorkqueueId(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType, JobFilter filter)
        {
            // validate parameters
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // retrieve the query result
            JobSummary jobSummary = null;
            String queryString = String.Empty;
            try
            {
                bool useArchive = true;
                if (filter != null)
                {
                    // Cleared first so the flag is true only when the main database supplied the
                    // row.
                    filter.UseLiveDB = false;
                }
                if (databaseConnectionType != DatabaseConnectionType.Archive)
                {
                    // create the database commands and add parameters
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                    // There is no embedded-process branch here, so EmbeddedProcessCount on the
                    // identity is ignored.
                    queryString = "SELECT PROCESS_ID , PROCESS_NAME, VERSION, SKIN_ID, WORK_QUEUE_DEFINITION_ID FROM JOB WHERE JOB_ID = @jobId";

                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

                    databaseAccessor.AddInParameter(databaseCommand, "@jobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        //Select in Live if found or move to Archive otherwise
                        if (reader.Read())
                        {
                            jobSummary = new JobSummary();
                            jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            jobSummary.ProcessName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            jobSummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.CurrentCulture);
                            if (!reader.IsDBNull(3))
                            {
                                jobSummary.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            }
                            // WORK_QUEUE_DEFINITION_ID may be NULL, in which case
                            // WorkQueueDefinitionId is left unset.
                            if (!reader.IsDBNull(4))
                            {
                                jobSummary.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                            }
                            useArchive = false;
                            if (filter != null)
                            {
                                filter.UseLiveDB = true;
                            }
                        }
                        else if (databaseConnectionType == DatabaseConnectionType.Live)
                        {
                            throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
                                ErrorCode.ErrJobIdNotFound, null,
                                ErrorStrings.GetErrorString(
                                    ErrorCode.ErrJobIdNotFound, jobIdentity.Id));
                        }
                    }
                }
                // Runs for Archive, or for ArchiveFallback after a miss in the main database;
                // other types fall through and return null.
                if (useArchive)
                {
                    if (databaseConnectionType == DatabaseConnectionType.Archive || databaseConnectionType == DatabaseConnectionType.ArchiveFallback)
                    {

                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                        // FINISHED_JOB is queried with the same column list, so ordinals 0 to 4
                        // map exactly as in the main-database read.
                        queryString = "SELECT PROCESS_ID , PROCESS_NAME, VERSION, SKIN_ID, WORK_QUEUE_DEFINITION_ID FROM FINISHED_JOB WHERE JOB_ID = @jobId";
                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

                        databaseAccessor.AddInParameter(databaseCommand, "@jobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                        using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                        {
                            if (reader.Read())
                            {
                                jobSummary = new JobSummary();
                                jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                                jobSummary.ProcessName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                jobSummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.CurrentCulture);
                                if (!reader.IsDBNull(3))
                                {
                                    jobSummary.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                                }
                                if (!reader.IsDBNull(4))
                                {
                                    jobSummary.WorkQueueDefinitionId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                                }
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(
                                    ErrorCode.ErrJobIdNotFound, null, jobIdentity.Id);
                            }
                        }
                    }
                }

            }
            catch (DbException ex)
            {
                // Database failures become ErrDBError system exceptions; any other exception
                // propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrDBError, ex);
            }
            return jobSummary;
        }

        /// <summary>
        /// Returns one page of finished jobs of one process that are older than retentionDate,
        /// taken from either the archive or the main database. On input, previousFinishTime is an
        /// inclusive lower bound on FINISH_TIME; on output it holds the finish time of the last row
        /// read. It asks for one row more than the page size so that a full page can be recognised
        /// without a separate count query.
        /// </summary>
        private JobIdentityAndTypeCollection GetRetentionJobs(string processId,DateTime retentionDate,                                                              
                                                              bool useArchive,
                                                              ref DateTime? previousFinishTime,
                                                              RetentionPolicyWorkerTaskDataCollection updatedWorkerData)
        {
            JobIdentityAndTypeCollection jobsToDeleteCollection = new JobIdentityAndTypeCollection();

            DatabaseAccessor databaseAccessor = null;
            StringBuilder queryString = new StringBuilder();

            // The page size defaults to 1000 and is replaced only by a configured
            // MaxNumberOfJobsToDelete greater than zero, so zero or a negative setting keeps 1000.
            Int32 MaxCount = 1000;
            RetentionPolicyServerSettings retentionPolicyServerSettings = GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings;
            if (retentionPolicyServerSettings != null && retentionPolicyServerSettings.MaxNumberOfJobsToDelete > 0)
            {
                MaxCount = retentionPolicyServerSettings.MaxNumberOfJobsToDelete;
            }
            

            if (useArchive)
            {
                databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                // TOP(@MaxCount+1) fetches the extra probe row; NOLOCK makes the read take no
                // shared locks, so uncommitted rows can be returned.
                queryString.Append("SELECT TOP(@MaxCount+1) JOB_ID, TYPE, FINISH_TIME FROM FINISHED_JOB WITH (NOLOCK)  ");
            }
            else
            {
                databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                queryString.Append("SELECT TOP(@MaxCount+1) JOB_ID, TYPE, FINISH_TIME FROM JOB WITH (NOLOCK) ");
            }

            // Selects jobs that are Completed or Terminated and finished strictly before the
            // retention date.
            queryString.Append("WHERE PROCESS_ID = @ProcessId AND \r\n                                    (JOB_STATUS = @Completed OR JOB_STATUS = @Terminated) AND \r\n                                    FINISH_TIME < @RetentionDate AND TYPE IN (0,1)"); // delete only jobs and casehistory jobs. Not quicklinks and caseprocesses
            // The resume bound is appended only when a previous stopping point exists, and its
            // parameter is added under the same condition below; the two checks must stay matched.
            if (previousFinishTime != null)
            {
                // The bound is inclusive (>=), so the row recorded as the stopping point is read
                // again as the first row of the next page.
                queryString.Append(" AND FINISH_TIME >= @PreviousFinishTime ");
            }

            // Ascending order makes the last row read the latest finish time, which is what lets
            // previousFinishTime serve as the resume point.
            queryString.Append(" ORDER BY FINISH_TIME ASC");
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString.ToString());
            databaseAccessor.AddInParameter(databaseCommand, "@MaxCount", System.Data.DbType.Int32, MaxCount);
            databaseAccessor.AddInParameter(databaseCommand, "@Completed", System.Data.DbType.Int16, Convert.ToInt16(JobStatus.Completed, CultureInfo.InvariantCulture));
            databaseAccessor.AddInParameter(databaseCommand, "@Terminated", System.Data.DbType.Int16, Convert.ToInt16(JobStatus.Terminated, CultureInfo.InvariantCulture));
            databaseAccessor.AddInParameter(databaseCommand, "@RetentionDate", System.Data.DbType.DateTime, retentionDate);
            databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

            if (previousFinishTime != null)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@PreviousFinishTime", System.Data.DbType.DateTime, previousFinishTime);
            }

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    JobIdentityAndType jobIdentityAndType = new JobIdentityAndType();
                    jobIdentityAndType.JobIdentity = new JobIdentity();
                    jobIdentityAndType.JobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    // TYPE is read as Int16 and cast straight to JobType.
                    jobIdentityAndType.JobType = (JobType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    
                    jobsToDeleteCollection.Add(jobIdentityAndType);
                    // Overwritten on every row, so it ends as the finish time of the last row
                    // read; with no rows the caller's value is left unchanged.
                    previousFinishTime = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                }
            }
            // Exactly MaxCount+1 rows means more eligible jobs remain. For example, with MaxCount
            // 1000 and 1001 rows returned, the page holds rows 0 to 999 and row 1000 is the probe.
            if (jobsToDeleteCollection.Count == (MaxCount + 1))
            {
                // Removes the probe row from the page, and its finish time, already in
                // previousFinishTime, becomes the stopping point to record. A short page records
                // nothing in the worker data.
                jobsToDeleteCollection.RemoveAt(MaxCount);
                
                //Update worker task data with the stopping point i.e. Previous archive/Live job finish time 
                RetentionPolicyWorkerTaskData data = updatedWorkerData.Find(currentData => currentData.ProcessId == processId);
                // Archive and main-database stopping points are kept in separate fields of the
                // same per-process entry, so paging one source does not disturb the other.
                if (useArchive)
                {
                    // Adds an entry the first time this process id stops on a full page; otherwise
                    // the existing entry is updated in place.
                    if (data == null)
                    {
                        updatedWorkerData.Add(new RetentionPolicyWorkerTaskData { ProcessId = processId, PreviousArchiveJobFinishTime = previousFinishTime });
                    }
                    else
                    {
                        data.PreviousArchiveJobFinishTime = previousFinishTime;
                    }
                }
                else
                {
                    if (data == null)
                    {
                        updatedWorkerData.Add(new RetentionPolicyWorkerTaskData { ProcessId = processId, PreviousLiveJobFinishTime = previousFinishTime });
                    }
                    else
                    {
                        data.PreviousLiveJobFinishTime = previousFinishTime;
                    }
                }
            }

            return jobsToDeleteCollection;
        }

        /// <summary>
        /// Reads the job's type, associated case, process and expected finish time, first from JOB
        /// and, if no row is found, from FINISHED_JOB in the archive. It returns null when neither
        /// database has the job. Unlike the readers above, it neither validates its argument nor
        /// wraps database exceptions.
        /// </summary>
        private JobSummary GetJobInternalProperties(JobIdentity jobIdentity)
        {
            JobSummary jobSummary = null;
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            // TOP 1 limits the result to a single row, and only that row is read.
            String queryString = "SELECT TOP 1 TYPE, ASSOCIATED_CASE_ID, PROCESS_ID, VERSION, PROCESS_NAME, EXPECTED_FINISH_TIME FROM JOB WHERE JOB_ID = @JobId";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString.ToString());
            databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
            bool found = false;
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (reader.Read())
                {
                    jobSummary = new JobSummary();
                    // Id is copied from the request rather than read from the row, since the query
                    // is already keyed on it.
                    jobSummary.Id = jobIdentity.Id;
                    jobSummary.JobType = (JobType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    jobSummary.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                    jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                    jobSummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(3), CultureInfo.CurrentCulture);
                    jobSummary.ProcessName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    jobSummary.ExpFinishTime = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    found = true;
                }
            }

            // The archive is consulted only after a miss in the main database, so a job present in
            // both is reported from the main database.
            if (!found)
            {
                DatabaseAccessor archiveAccessor = new DatabaseAccessor(ArchiveDBConnectionString);
                queryString = "SELECT TOP 1 TYPE, ASSOCIATED_CASE_ID, PROCESS_ID, VERSION, PROCESS_NAME, EXPECTED_FINISH_TIME FROM FINISHED_JOB WHERE JOB_ID = @JobId";
                databaseCommand = archiveAccessor.GetSqlStringCommand(queryString.ToString());
                archiveAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader reader = archiveAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        jobSummary = new JobSummary();
                        jobSummary.Id = jobIdentity.Id;
                        jobSummary.JobType = (JobType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        jobSummary.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        jobSummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(3), CultureInfo.CurrentCulture);
                        jobSummary.ProcessName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobSummary.ExpFinishTime = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    }
                }
            }
            // Null when both lookups miss.
            return jobSummary;
        }

        /// <summary>
        /// Builds, but does not run, the command that reads the variable changes recorded for one
        /// node of one job or embedded process. Each row is joined to its variable to obtain the
        /// display name. The caller supplies the accessor, which must point at the database that
        /// holds the tables chosen by getFromArchiveTable.
        /// </summary>
        private DatabaseCommand ConstructSqlForJobVariableHistory(JobVariableHistoryFilter jobVariableHistoryFilter, DatabaseAccessor databaseAccessor, JobNodeIdentity jobNodeIdentity, bool getFromArchiveTable)
        {
            
            // Add the parameters to the query
            String queryString = @"SELECT JOB_VARIABLE_HISTORY.VAR_ID ,JOB_VARIABLE_HISTORY.VAR_TYPE , JOB_VARIABLE_HISTORY.SET_TIME, JOB_VARIABLE_HISTORY.SET_TIME_MILLISECS , JOB_VARIABLE_HISTORY.VAR_VALUE_BEFORE , 
						    JOB_VARIABLE_HISTORY.VAR_VALUE_AFTER, VARIABLE.DISPLAY_NAME FROM JOB_VARIABLE_HISTORY INNER JOIN VARIABLE ON (JOB_VARIABLE_HISTORY.JOB_ID = VARIABLE.OWNER_ID AND JOB_VARIABLE_HISTORY.VAR_ID = VARIABLE.VAR_ID) WHERE JOB_VARIABLE_HISTORY.JOB_ID = @jobId AND JOB_VARIABLE_HISTORY.NODE_ID = @nodeId AND JOB_VARIABLE_HISTORY.EMBEDDED_PROCESS_COUNT = @embeddedProcessCount";

            // The performed-date filter is an exact match on SET_TIME, applied only when a filter
            // is given and UsePerformDate is set.
            if ((jobVariableHistoryFilter != null) && jobVariableHistoryFilter.UsePerformDate)
            {
                queryString += " AND JOB_VARIABLE_HISTORY.SET_TIME = @performedDate";
            }

            // Ordering by SET_TIME, then SET_TIME_MILLISECS, then VAR_ID returns changes in time
            // order, with a fixed order for changes made at the same instant.
            queryString += " ORDER BY JOB_VARIABLE_HISTORY.SET_TIME ,JOB_VARIABLE_HISTORY.SET_TIME_MILLISECS ,JOB_VARIABLE_HISTORY.VAR_ID";

            // The archive query replaces the main-table string built above; it does not extend it.
            if (getFromArchiveTable)
            {
                queryString = @"SELECT FINISHED_JOB_VARIABLE_HISTORY.VAR_ID , FINISHED_JOB_VARIABLE_HISTORY.VAR_TYPE , FINISHED_JOB_VARIABLE_HISTORY.SET_TIME , FINISHED_JOB_VARIABLE_HISTORY.SET_TIME_MILLISECS, FINISHED_JOB_VARIABLE_HISTORY.VAR_VALUE_BEFORE , 
				   	 FINISHED_JOB_VARIABLE_HISTORY.VAR_VALUE_AFTER, FINISHED_JOB_VARIABLE.DISPLAY_NAME FROM FINISHED_JOB_VARIABLE_HISTORY INNER JOIN FINISHED_JOB_VARIABLE ON (FINISHED_JOB_VARIABLE_HISTORY.JOB_ID = FINISHED_JOB_VARIABLE.OWNER_ID AND FINISHED_JOB_VARIABLE_HISTORY.VAR_ID = FINISHED_JOB_VARIABLE.VAR_ID) WHERE FINISHED_JOB_VARIABLE_HISTORY.JOB_ID = @jobId AND FINISHED_JOB_VARIABLE_HISTORY.NODE_ID = @nodeId AND FINISHED_JOB_VARIABLE_HISTORY.EMBEDDED_PROCESS_COUNT = @embeddedProcessCount";

                // Uses the same condition as the live branch and the parameter binding below, so
                // @performedDate is bound exactly when the query refers to it.
                if ((jobVariableHistoryFilter != null) && jobVariableHistoryFilter.UsePerformDate)
                {
                    queryString += " AND FINISHED_JOB_VARIABLE_HISTORY.SET_TIME = @performedDate";
                }

                queryString += " ORDER BY FINISHED_JOB_VARIABLE_HISTORY.SET_TIME ,FINISHED_JOB_VARIABLE_HISTORY.SET_TIME_MILLISECS ,FINISHED_JOB_VARIABLE_HISTORY.VAR_ID";
            }
           
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

            databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
            // EmbeddedProcessCount and NodeId are bound as Int16 to match the filters on those
            // history columns.
            databaseAccessor.AddInParameter(databaseCommand, "@EmbeddedProcessCount", System.Data.DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
            databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, jobNodeIdentity.NodeId);
            if ((jobVariableHistoryFilter != null) && jobVariableHistoryFilter.UsePerformDate)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@performedDate", System.Data.DbType.DateTime, jobVariableHistoryFilter.PerformedDate);
            }

            return databaseCommand;
        }
    }
}
#pragma warning restore 1591
