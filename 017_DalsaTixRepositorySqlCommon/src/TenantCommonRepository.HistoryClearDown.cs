/*
 * Reads and writes worker task data in the tenant database. It loads pending system tasks as
 * in-memory tasks, counts history rows per time interval, records history rows with derived
 * timings, and clears tenant history tables. Most methods create their own DatabaseAccessor on
 * TenantDBConnectionString; DeleteWorkerTaskHistory uses one supplied by its caller. Each method
 * builds SQL text, binds the parameters that text names, and executes it. Where a catch exists, a
 * DbException is rethrown as a system exception with ErrorCode.DatabaseError. The clear-down
 * methods delete in batches, so callers repeat them until a flag clears or zero rows come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Integration.Common.Constants;

namespace DalsaTix.Repository.SqlCommon
{

    public partial class TenantCommonRepository : DalsaTix.Core.Model.Interfaces.Repository.BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.ITenantRepository
    {

        /// <summary>
        /// This method will get the list of worker tasks - used for in memory only 
        /// </summary>
        /// <returns>WorkerTaskCollection</returns>
        public WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter)
        {
            // The check runs before the try block, so its exception is not passed to the
            // DbException handler below.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            WorkerTaskCollection workerTasks = new WorkerTaskCollection();
            try
            {
                // string.Format fills {0} with the optional task-type include clause and {1} with
                // the exclude clause. The fixed conditions keep only pending, active, system-level
                // rows that have no due date and belong to the current deployment type. NOLOCK
                // reads without taking shared locks, so uncommitted rows can be returned.
                const string sqlStatement = @" SELECT ID, TASK_TYPE, DATA_XML, CREATED_DATE_TIME, DUE_DATE_TIME, SYSTEM_LEVEL, 
                                       INTERVAL_PERIOD_IN_SECS, OP_START_TIME_HOURS, OP_START_TIME_MINS, 
                                       OP_END_TIME_HOURS, OP_END_TIME_MINS, TENANT_CODE,ENVIRONMENT_NAME
                                FROM WORKER_TASK WITH (NOLOCK) 
                                WHERE STATUS =@TaskStatus AND ACTIVE = @ActiveStatus {0} {1} 
                                      AND DUE_DATE_TIME IS NULL AND SYSTEM_LEVEL = 1 AND DEPLOYMENT_TYPE = @DeployType";
                // An empty string makes the placeholder disappear when the filter gives no types.
                // The trailing space added below keeps the include clause apart from any exclude
                // clause that follows.
                string taskType = string.Empty;
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    // The parameters bound further down are named @TaskType1, @TaskType2 and so
                    // on, in list order, so the clause generated here has to use those same names.
                    taskType = GenerateWorkerTaskType(filter.TaskType) + " ";
                }
                string excludeTaskType = string.Empty;
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    excludeTaskType = GenerateWorkerTaskExclude(filter.ExcludeType);
                }

                // Only the two clause strings are formatted into the SQL; the task type values
                // themselves go in as parameters.
                string fullStatement = string.Format(CultureInfo.InvariantCulture, sqlStatement, taskType, excludeTaskType);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(fullStatement);
                // Status and active flag are sent as Int16 parameters, so their enum values must
                // fit a short.
                databaseAccessor.AddInParameter(databaseCommand, "@TaskStatus", DbType.Int16, WorkerTaskStatus.Pending); // status should be pending
                databaseAccessor.AddInParameter(databaseCommand, "@ActiveStatus", DbType.Int16, WorkerTaskActiveStatus.Active);
                // The deployment type comes from global settings, which limits results to tasks
                // for the deployment this process runs in.
                DeploymentIdentity deploymentIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                databaseAccessor.AddInParameter(databaseCommand, "@DeployType", DbType.Int16, deploymentIdentity.DeploymentType);
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    // Numbering starts at 1 for each filter. For example, types [A, B] bind
                    // @TaskType1 = A and @TaskType2 = B.
                    int paramCounter = 1;
                    foreach (WorkerTaskType tasktype in filter.TaskType)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@TaskType" + paramCounter.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)tasktype);
                        paramCounter++;
                    }
                }
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    // This counter is separate, so exclude parameters are numbered @ExcludeType1
                    // upward no matter how many include types there are.
                    int paramCounter = 1;
                    foreach (WorkerTaskType excludedTaskType in filter.ExcludeType)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@ExcludeType" + paramCounter.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)excludedTaskType);
                        paramCounter++;
                    }
                }
                // Only the first table of the result set is read.
                DataSet workerTaskSet = databaseAccessor.ExecuteDataSet(databaseCommand);
                if (workerTaskSet != null)
                {
                    foreach (DataRow row in workerTaskSet.Tables[0].Rows)
                    {
                        WorkerTask workerTask = new WorkerTask();
                        // Columns are read by position in SELECT order, so reordering the SELECT
                        // list breaks these casts. The binary ID is turned into its string form
                        // here; InternalAddWorkerTaskHistory converts it back.
                        workerTask.Identity.Id = BinaryConverter.ConvertByteToString((byte[])row[0]);
                        // The value is unboxed as a short before the enum conversion, which works
                        // whatever the enum's underlying type is.
                        workerTask.TaskType = (WorkerTaskType)(short)row[1];
                        // DATA_XML may be NULL. In that case DataXML keeps its default value.
                        if (row[2] != DBNull.Value)
                        {
                            workerTask.DataXML = (string)row[2].ToString();
                        }
                        workerTask.CreatedDateTime = (DateTime)row[3];
                        // The query only returns rows whose DUE_DATE_TIME is NULL, so each
                        // in-memory task is given the current time as its due time, which makes it
                        // due at once. SystemLevel is set to true to match the SYSTEM_LEVEL = 1
                        // condition.
                        workerTask.DueDateTime = DateTime.Now;
                        workerTask.IsInMemoryTask = true;
                        workerTask.SystemLevel = true;
                        // The interval, tenant code and environment name columns are cast
                        // directly. Unlike columns 2, 7 and 9, they are not checked for DBNull.
                        workerTask.IntervalPeriodInSeconds = (int)row[6];
                        if (!row.IsNull(7))
                        {
                            // The operating window is stored as hours and minutes, so a fixed
                            // 1900-01-01 date carries only the time of day. For example, 8 and 30
                            // become 1900-01-01 08:30. Only the hours column is checked for NULL;
                            // the minutes column is assumed to be present whenever hours are.
                            workerTask.OperatingStartTime = new DateTime(1900, 1, 1, (short)row[7], (short)row[8], 0);
                        }

                        if (!row.IsNull(9))
                        {
                            workerTask.OperatingEndTime = new DateTime(1900, 1, 1, (short)row[9], (short)row[10], 0);
                        }

                        // A new TenantIdentity is created for each row, so tasks never share one
                        // identity object.
                        workerTask.TenantIdentity = new TenantIdentity();
                        workerTask.TenantIdentity.Code = (string)row[11];
                        workerTask.EnvironmentName = (string)row[12];

                        workerTasks.Add(workerTask);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only database errors are wrapped. Any other exception, such as a failed cast on
                // a row, passes through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
            return workerTasks;
        }

        /// <summary>
        /// This method will get the number of worker tasks per interval 
        /// </summary>
        /// <param name="filter"></param>
        private WorkerTaskDataValues InternalGetTenantWorkerThroughput(TenantWorkerTaskThroughputFilter filter)
        {
            try
            {
                // Here the null check is inside the try block, but only a DbException is caught.
                ArgumentValidator.ValidateForNotNull("filter", filter);
                WorkerTaskDataValues workerTaskThroughput = new WorkerTaskDataValues();
                workerTaskThroughput.Values = new DataValueCollection();
                // The CTE numbers the rows of a VALUES list from 0 with ROW_NUMBER() - 1 and keeps
                // numbers up to {2}; the expression {0} turns each number into an interval start.
                // The LEFT JOIN keeps intervals with no matching history, and COUNT over the {5}
                // column gives 0 for them. The interval helpers below fill these placeholders.
                string sqlStatement =
                    @"WITH Intervals AS(
                                 SELECT {0} AS IntervalStart FROM (
                                    SELECT ROW_NUMBER() OVER (ORDER BY (SELECT NULL)) - 1 AS number
                                    FROM (VALUES{1}) AS numbers(number)) AS n
                                    WHERE n.number <= {2})
                                 SELECT Intervals.IntervalStart,
                                    ISNULL(COUNT(TAH.{5}), 0) AS WorkerTaskCount
                                    FROM Intervals LEFT JOIN WORKER_TASK_HISTORY AS TAH ON 
                                    Intervals.IntervalStart = {3}{4}";

                // The chosen column name is passed to the interval helpers, which use it for the
                // {5} placeholder.
                string statusColumnName = GetColumnNameByStatus(filter.Status);
                // With status None, no NOT NULL test is added for the status column.
                if (filter.Status != WorkerTaskStatus.None)
                {
                    // This text adds another {5} placeholder. It has to be added before the
                    // interval helper runs, because the helper's result is used as SQL with no
                    // further formatting.
                    sqlStatement = sqlStatement + " AND TAH.{5} IS NOT NULL";
                }
                if (filter.Status == WorkerTaskStatus.Completed)
                {
                    // The Completed status also requires the STATUS column to match the @Status
                    // parameter bound below.
                    sqlStatement = sqlStatement + " AND STATUS = @Status";
                }

                // A Days value of -1 asks for the whole time span. If the all-time helper returns
                // an empty string, an empty result is returned without querying.
                if (filter.Interval.Days == -1)
                {
                    sqlStatement = GenerateSqlIntervalsForAllTimePeriod(sqlStatement, "WORKER_TASK_HISTORY", statusColumnName);
                    if(string.IsNullOrEmpty(sqlStatement))
                    {
                        return workerTaskThroughput;
                    }
                }
                else
                {
                    sqlStatement = GenerateSqlIntervals(filter.Interval, sqlStatement, statusColumnName);
                }

                // Clauses added from here on have no placeholders and follow the join text. The
                // deployment name condition is always present.
                sqlStatement = sqlStatement + " AND TAH.DEPLOYMENT_NAME = @Deployment_Name";
                // Tenant and environment conditions are added only when a value is given. The
                // matching parameters are bound under the same tests, so names and parameters stay
                // paired.
                if(!string.IsNullOrEmpty(filter.TenantCode))
                {
                    sqlStatement = sqlStatement + " AND TAH.TENANT_CODE = @TenantCode";
                }

                if (!string.IsNullOrEmpty(filter.EnvironmentName))
                {
                    sqlStatement = sqlStatement + " AND TAH.ENVIRONMENT_NAME = @Environment_name";
                }

                // Every request is limited to a single task type.
                sqlStatement = sqlStatement + " AND TAH.TASK_TYPE = @TaskType";

                // Grouping by interval start gives one row per interval, and the ordering returns
                // the values in time order.
                sqlStatement = sqlStatement + " GROUP BY Intervals.IntervalStart ORDER BY Intervals.IntervalStart";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@Deployment_Name", DbType.String, filter.DeploymentName);
                if (!string.IsNullOrEmpty(filter.TenantCode))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, filter.TenantCode);
                }
                if (!string.IsNullOrEmpty(filter.EnvironmentName))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Environment_name", DbType.String, filter.EnvironmentName);
                }
                // The task type enum goes in as an Int16, matching how the TASK_TYPE column is
                // written in InternalAddWorkerTaskHistory.
                databaseAccessor.AddInParameter(databaseCommand, "@TaskType", DbType.Int16, (short)filter.TaskType);
                databaseAccessor.AddInParameter(databaseCommand, "@DateTime", DbType.DateTime, DateTime.Now);
                // @Status is bound only when the Completed clause was added, so the SQL never
                // names a parameter that is missing.
                if (filter.Status == WorkerTaskStatus.Completed)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, (short)WorkerTaskStatus.Completed);
                }
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        DataValue dataValue = new DataValue();

                        // Column 0 is the interval start. Its label depends on the requested day
                        // span.
                        DateTime StartTime = Convert.ToDateTime(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        dataValue.LabelText = GetFormattedLabelText(StartTime, filter.Interval.Days);
                        // The count is read through Convert.ToInt32 and then widened to long for
                        // DataValue.Value.
                        dataValue.Value = (long)Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        workerTaskThroughput.Values.Add(dataValue);
                    }
                }

                return workerTaskThroughput;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Deletes every TENANT_LICENSE_EXPIRING row for the given tenant and environment pair. If
        /// no row matches, nothing happens. The null checks are inside the try block, but only a
        /// DbException is wrapped.
        /// </summary>
        private void ClearTenantLicenseExpiration(string tenantCode, string environmentName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantCode", tenantCode);
                ArgumentValidator.ValidateForNotNull("environmentName", environmentName);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);

                 string sqlStatement = "DELETE FROM TENANT_LICENSE_EXPIRING WHERE TENANT_CODE = @TenantCode AND ENVIRONMENT_NAME = @EnvironmentName";
                 DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                 databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, tenantCode);
                 databaseAccessor.AddInParameter(databaseCommand, "@EnvironmentName", DbType.String, environmentName);
                 databaseAccessor.ExecuteNonQuery(databaseCommand);
 
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// This method will add a worker task record to the History table. 
        /// </summary>
        private void InternalAddWorkerTaskHistory(WorkerTask workerTask, DateTime? nextDueDate)
        {
            // The current time is taken once, so SET_TIME and every duration below are measured
            // from the same instant.
            DateTime currentTime = DateTime.Now;
            const string sqlStatement = @"INSERT INTO WORKER_TASK_HISTORY 
                                   (WORKER_TASK_ID,
                                    SET_TIME,
                                    NAME,
                                    TASK_TYPE,
                                    STATUS,
                                    TIME_SPENT_IN_SECONDS,
                                    PENDING_TIME_IN_SECONDS,
                                    TIME_TAKEN_IN_SECONDS,
                                    NEXT_DUE_DATE_TIME,
                                    DUE_DATE_TIME,
                                    PENDING_DATE_TIME,
                                    FAILED_DATE_TIME,
                                    MACHINE_NAME, TENANT_CODE, ENVIRONMENT_NAME, DEPLOYMENT_NAME)
                                   VALUES
                                   (@WORKER_TASK_ID,@SET_TIME, @NAME, 
                                    @TASK_TYPE, @STATUS, @TIME_SPENT_IN_SECONDS, @PENDING_TIME_IN_SECONDS, @TIME_TAKEN_IN_SECONDS, 
                                    @NEXT_DUE_DATE_TIME, @DUE_DATE_TIME, @PENDING_DATE_TIME, @FAILED_DATE_TIME,
									@MACHINE_NAME, @TENANT_CODE, @ENVIRONMENT_NAME, @DEPLOYMENT_NAME)";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
            // The string ID is converted back to binary, reversing the conversion done when tasks
            // are loaded.
            databaseAccessor.AddInParameter(databaseCommand, "@WORKER_TASK_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTask.Identity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@SET_TIME", DbType.DateTime, currentTime);
            // NAME stores the enum name as text, and TASK_TYPE stores its numeric value.
            databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, workerTask.TaskType.ToString());
            databaseAccessor.AddInParameter(databaseCommand, "@TASK_TYPE", DbType.Int16, workerTask.TaskType);
            databaseAccessor.AddInParameter(databaseCommand, "@STATUS", DbType.Int16, workerTask.Status);

            // All three durations start at zero, so any timestamp that is missing is recorded as 0
            // seconds.
            TimeSpan timeSpentInSeconds = new TimeSpan();
            TimeSpan pendingTimeInSeconds = new TimeSpan();
            TimeSpan timeTakenInSeconds = new TimeSpan();

            //calculate timeSpentInSeconds as the difference between workerTask.ExecutionStartedDateTime and the current datetime
            if (workerTask.ExecutionStartedTime.HasValue)
            {
                // With an execution start, time spent is now minus that start. For example, a
                // start at 10:00 and a current time of 10:05 give 300 seconds.
                timeSpentInSeconds = currentTime - workerTask.ExecutionStartedTime.Value;
            }
            if (workerTask.TakenDateTime.HasValue)
            {
                /* when there is no workerTask.ExecutionStartedTime the time spent
                 * is measured from the taken time rather than from the created time,
                 * eg: created time 8:30am & current time 11 am would otherwise
                 * give a time spent of 2:30hrs which is wrong. */

                Logger.LogMessage("WorkerTask.TakenDateTime is not null " + Convert.ToDateTime(workerTask.TakenDateTime, CultureInfo.InvariantCulture).ToString());
                // Pending time runs from creation to the moment the task was taken, and time taken
                // runs from that moment to now. For example, created 8:30, taken 10:45 and now
                // 11:00 give 8100 and 900 seconds.
                DateTime takenTime = workerTask.TakenDateTime.Value;
                Logger.LogMessage("WorkerTask.PendingDateTime is not null " + Convert.ToDateTime(workerTask.CreatedDateTime, CultureInfo.InvariantCulture).ToString());
                pendingTimeInSeconds = (workerTask.TakenDateTime.Value - workerTask.CreatedDateTime);
                // A negative value is only logged. It is still written to the row unchanged.
                if(pendingTimeInSeconds.TotalSeconds < 0)
                {
                    Logger.LogMessage("pendingTimeInSeconds is negative " + pendingTimeInSeconds.ToString());
                }
                timeTakenInSeconds = (currentTime - takenTime);
                if (timeTakenInSeconds.TotalSeconds < 0)
                {
                    Logger.LogMessage("timeTakenInSeconds is negative " + timeTakenInSeconds.ToString());
                }
                // Without an execution start, time spent falls back to the time since the task was
                // taken, which is 900 seconds in the example above.
                if (!workerTask.ExecutionStartedTime.HasValue)
                {
                    timeSpentInSeconds = (currentTime - workerTask.TakenDateTime.Value);
                    if(timeSpentInSeconds.TotalSeconds < 0)
                    {
                        Logger.LogMessage("timeSpentInSeconds is negative " + timeSpentInSeconds.ToString());
                    }
                    Logger.LogMessage("Current Time " + currentTime.ToString());
                    Logger.LogMessage("DateTime.Now " + Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture).ToString());
                }
            }

            // Durations are stored as total seconds, taken from each TimeSpan.
            databaseAccessor.AddInParameter(databaseCommand, "@TIME_SPENT_IN_SECONDS", DbType.Int32, timeSpentInSeconds.TotalSeconds);
            databaseAccessor.AddInParameter(databaseCommand, "@PENDING_TIME_IN_SECONDS", DbType.Int32, pendingTimeInSeconds.TotalSeconds);
            databaseAccessor.AddInParameter(databaseCommand, "@TIME_TAKEN_IN_SECONDS", DbType.Int32, timeTakenInSeconds.TotalSeconds);

            databaseAccessor.AddInParameter(databaseCommand, "@NEXT_DUE_DATE_TIME", DbType.DateTime, nextDueDate);
            databaseAccessor.AddInParameter(databaseCommand, "@DUE_DATE_TIME", DbType.DateTime, workerTask.DueDateTime);
            // PENDING_DATE_TIME receives the creation time, the same point from which pending time
            // is measured.
            databaseAccessor.AddInParameter(databaseCommand, "@PENDING_DATE_TIME", DbType.DateTime, workerTask.CreatedDateTime);
            databaseAccessor.AddInParameter(databaseCommand, "@FAILED_DATE_TIME", DbType.DateTime, workerTask.FailedDateTime);
            // If the task has no machine name, the current host's DNS name is recorded instead.
            if (string.IsNullOrEmpty(workerTask.MachineName))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@MACHINE_NAME", DbType.String, ApplicationSettings.MachineName.DnsHostName);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@MACHINE_NAME", DbType.String, workerTask.MachineName);
            }
            // A task with no TenantIdentity is stored with a NULL tenant code instead of throwing
            // on .Code.
            databaseAccessor.AddInParameter(databaseCommand, "@TENANT_CODE", DbType.String, workerTask.TenantIdentity == null ? DBNull.Value : (object)workerTask.TenantIdentity.Code);
            databaseAccessor.AddInParameter(databaseCommand, "@ENVIRONMENT_NAME", DbType.String,
                                            workerTask.EnvironmentName);
            databaseAccessor.AddInParameter(databaseCommand, "@DEPLOYMENT_NAME", DbType.String,
                                            ApplicationSettings.DeploymentName);

            // This method has no catch, so a DbException reaches the caller unwrapped.
            databaseAccessor.ExecuteNonQuery(databaseCommand);
        }
        
        #region TenantHistorySettings Clear Down Service

        /// <summary>
        /// Clears each history table whose flag is set and removes that flag from the ref value
        /// once the table is done. Because the value is passed by ref, flags cleared before a
        /// failure stay cleared for the caller. The three plain TRUNCATE steps run to completion in
        /// one call; the worker task step may need several calls.
        /// </summary>
        private void ClearDownTenantHistory(TenantHistorySettings tenantHistorySettings, ref TenantHistoryLogType tenantHistoryLogType)
        {
            // The null check runs before the try block, so its exception is not passed to the
            // DbException handler.
            ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
                DatabaseCommand databaseCommand = null;
                string sqlStatement = string.Empty;

                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.TenantActivityLog))
                {
                    Logger.LogMessage("ClearDown Tenant Activity History Started. ");
                    // TRUNCATE empties the whole table in a single statement with no filter.
                    sqlStatement = "TRUNCATE TABLE TENANT_ACTIVITY_HISTORY";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                    tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.TenantActivityLog;
                    Logger.LogMessage("ClearDown Tenant Activity History Completed. ");
                }

                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.UserLog))
                {
                    Logger.LogMessage("ClearDown Tenant User Log History Started. ");
                    sqlStatement = "TRUNCATE TABLE LOGGEDON_USER_COUNT";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                    tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.UserLog;
                    Logger.LogMessage("ClearDown Tenant User Log History Completed. ");
                }

                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.DocumentVolumeLog))
                {
                    Logger.LogMessage("ClearDown Tenant Document Volume History Started. ");
                    sqlStatement = "TRUNCATE TABLE DOC_VOLUME_USED";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                    tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.DocumentVolumeLog;
                    Logger.LogMessage("ClearDown Tenant Document Volume History Completed. ");
                }

                /* in customized database where the history data is too big the truncate fails even after 18 hrs. 
                 * Alternate approach to delete specific tasks. */
                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.WorkerTaskLog))
                {
                    // When some task types are kept, only rows of other types are deleted, at most
                    // 10000 per call. The flag stays set until a call deletes nothing. For
                    // example, 25000 such rows take four calls, deleting 10000, 10000, 5000 and
                    // then 0 rows, and only the fourth call clears the flag.
                    if (tenantHistorySettings.TasksToRecordHistory.Count > 0)
                    {
                        List<int> tasksToRecord = new List<int>();
                        foreach (TenantWorkerTaskHistorySettings taskToRecord in tenantHistorySettings.TasksToRecordHistory)
                        {
                            // Task types are cast through short and listed as integers, so the IN
                            // list holds only numbers.
                            tasksToRecord.Add((short)taskToRecord.TaskType);
                        }

                        string tasksToRecordList =  string.Join<int>(",", tasksToRecord);

                        Logger.LogMessage("ClearDown Tenant Worker/System Task History Started for task types: " + tasksToRecordList);

                        sqlStatement = @"DELETE TOP (@RecordsToDelete) FROM WORKER_TASK_HISTORY 
                               WHERE 
                               TASK_TYPE NOT IN (" + tasksToRecordList + ")";
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                        // These deletes use the configured command timeout instead of the
                        // accessor's default.
                        databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                        databaseAccessor.AddInParameter(databaseCommand, "@RecordsToDelete", DbType.Int32, 10000);
                        int rowsAffected = databaseAccessor.ExecuteNonQuery(databaseCommand);
                        if (rowsAffected == 0)
                        {
                            tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.WorkerTaskLog;
                            Logger.LogMessage("ClearDown Tenant Worker/System Task History Completed for task types: " + tasksToRecordList);
                        }
                    }
                    else
                    {
                        // With no task types to keep, the whole table is truncated and the flag is
                        // cleared in the same call.
                        Logger.LogMessage("ClearDown Tenant Worker/System Task History Started. ");
                        sqlStatement = "TRUNCATE TABLE WORKER_TASK_HISTORY";
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                        tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.WorkerTaskLog;
                        Logger.LogMessage("ClearDown Tenant Worker/System Task History Completed. ");
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Deletes at most one batch of 10000 history rows for each of two groups of the given task
        /// types and returns the total removed. Types listed in TasksToRecordHistory lose only
        /// completed rows older than the retention cutoff; all other types lose rows regardless of
        /// status or age. A return value of 0 means neither group had rows left to delete. The
        /// caller supplies the accessor, and no DbException is caught here.
        /// </summary>
        private int DeleteWorkerTaskHistory(CoreWorkerTaskTypeCollection taskTypes, 
            long retentionPeriodInSeconds, 
            TenantHistorySettings tenantHistorySettings,
            DateTime retentionPeriodSystemTaskStartTime,
            DatabaseAccessor databaseAccessor)
        {
            // The cutoff is the start time minus the retention period. For example, a 02:00 start
            // with 86400 seconds gives 02:00 on the previous day.
            DateTime retentionPeriodDateTime = retentionPeriodSystemTaskStartTime.AddSeconds(-(retentionPeriodInSeconds));
            List<int> tasksWithRetention = new List<int>();
            List<int> tasksWithoutRetention = new List<int>();

            foreach (CoreWorkerTaskType workerTask in taskTypes)
            {
                // Each type is tested against the kept list with a linear search, so every type
                // falls into exactly one of the two groups.
                if (tenantHistorySettings.TasksToRecordHistory.Exists(delegate(TenantWorkerTaskHistorySettings task)
                {
                    return task.TaskType == workerTask.TaskType;
                }))
                {
                    tasksWithRetention.Add((short)workerTask.TaskType);
                }
                else
                {
                    tasksWithoutRetention.Add((short)workerTask.TaskType);
                }
            }

            string tasksToRetainCommaList = string.Empty;
            string sqlStatement = string.Empty;
            int affectedRowsWithoutRetention = 0;
            // For kept types, only rows with Completed status and SET_TIME at or before the cutoff
            // are deleted.
            if (tasksWithRetention.Count > 0)
            {
                tasksToRetainCommaList = string.Join<int>(",", tasksWithRetention);

                Logger.LogMessage("Delete Tenant Worker/System Task Hisoty Started for task types : " +
                    tasksToRetainCommaList +
                    " retention period " +
                    retentionPeriodDateTime.ToString());

                sqlStatement =
                    @"DELETE TOP (@RecordsToDelete) FROM WORKER_TASK_HISTORY 
                               WHERE 
                               STATUS = @COMPLETED_STATUS 
                               AND SET_TIME <= @RetentionPeriodDateTime 
                               AND TASK_TYPE IN (" + tasksToRetainCommaList + ")";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(databaseCommand, "@RecordsToDelete", DbType.Int32, 10000);
                databaseAccessor.AddInParameter(databaseCommand, "@COMPLETED_STATUS", DbType.Int16, (short)WorkerTaskStatus.Completed);
                databaseAccessor.AddInParameter(databaseCommand, "@RetentionPeriodDateTime", DbType.DateTime, retentionPeriodDateTime);
                // The count from the first batch starts the total, and the second batch adds to
                // it.
                affectedRowsWithoutRetention = databaseAccessor.ExecuteNonQuery(databaseCommand);
            }

            if (tasksWithoutRetention.Count > 0)
            {
                // The same variable is reused for the second group's list. At this point it holds
                // the types without retention.
                tasksToRetainCommaList = string.Join<int>(",", tasksWithoutRetention);

                Logger.LogMessage("Delete Tenant Worker/System Task Hisoty Started for task types : " +
                    tasksToRetainCommaList);

                // For types without retention, rows are deleted regardless of status or age.
                sqlStatement =
                    @"DELETE TOP (@RecordsToDelete) FROM WORKER_TASK_HISTORY 
                               WHERE 
                               TASK_TYPE IN (" + tasksToRetainCommaList + ")";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter(databaseCommand, "@RecordsToDelete", DbType.Int32, 10000);
                affectedRowsWithoutRetention += databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            
            Logger.LogMessage("Execution completed for worker/system tasks log: " +
                DateTime.Now.ToString() +
                " Rows deleted: " + affectedRowsWithoutRetention.ToString());
            // One call can delete up to 20000 rows, 10000 from each group.
            return affectedRowsWithoutRetention;
        }
        #endregion

    }
}
