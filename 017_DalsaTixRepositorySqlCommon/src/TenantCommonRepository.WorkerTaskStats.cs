/*
 * Computes worker task statistics from WORKER_TASK_HISTORY, records tenant document volume and
 * task history, and switches tenant worker tasks on and off. Statistics queries are built as text:
 * the SQL builders add SELECT columns and a WHERE clause, the parameter helpers bind the values
 * those clauses name, and the readers take the columns back out by position.
 * GetAggregateTimePeriods relies on the columns and the reads following the same order. The
 * activation update calls UpdatePreviousActiveInWorkerTask before deactivating, so each task's
 * ACTIVE flag is saved in PREVIOUS_ACTIVE and can be restored later. Database failures are wrapped
 * by ExceptionHandler as DBAccessorInitializationFailure system exceptions.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Tenants;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Security;

    /// <summary>
    /// Tenant Common Repository used to implement all the database specific calls
    /// </summary>
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        private string InternalGetSqlForTimePending2(bool getMaxTimePending, bool getMinTimePending, bool getAverageTimePending, string sql)
        {
            if (getMaxTimePending)
            {
                sql += @" MAX(CAST(CASE WHEN STATUS = @PendingStatus THEN DATEDIFF(SECOND, PENDING_DATE_TIME, @DateTime) ELSE PENDING_TIME_IN_SECONDS END AS BIGINT)) AS max_time_pending_in_secs,";
            }

            if (getMinTimePending)
            {
                sql += @" MIN(CAST(CASE WHEN STATUS = @PendingStatus THEN DATEDIFF(SECOND, PENDING_DATE_TIME, @DateTime) ELSE PENDING_TIME_IN_SECONDS END AS BIGINT)) AS min_time_pending_in_secs,";
            }

            if (getAverageTimePending)
            {
                sql += @" AVG(CAST(CASE WHEN STATUS = @PendingStatus THEN DATEDIFF(SECOND, PENDING_DATE_TIME, @DateTime) ELSE PENDING_TIME_IN_SECONDS END AS BIGINT)) AS avg_time_pending_in_secs,";
            }

            return sql;
        }

        /// <summary>
        /// Fills the pending, taken and spent duration statistics on the given stats object with
        /// one aggregate query over WORKER_TASK_HISTORY. Only the statistics whose filter flags are
        /// set are queried or assigned.
        /// </summary>
        private void GetAggregateTimePeriods(TenantWorkerTaskStatsFilter filter, ref TenantWorkerTaskStats tenantWorerTaskStats)
        {
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("tenantWorerTaskStats", tenantWorerTaskStats);

            // Returns when no flag is set, because the query would otherwise be a SELECT with no
            // columns.
            if (!(filter.GetMaxTimeSpent
                || filter.GetMinTimeSpent
                || filter.GetAverageTimeSpent
                || filter.GetMaxTimePending
                || filter.GetMinTimePending
                || filter.GetAverageTimePending
                || filter.GetMaxTimeTaken
                || filter.GetMinTimeTaken
                || filter.GetAverageTimeTaken))
            {
                return;
            }

            string sql = @"SELECT ";

            // The pending, then taken, then spent order, and max, min, average within each group,
            // must match the order of the GetDuration reads below, because the columns are read by
            // position.
            sql = InternalGetSqlForTimePending2(filter.GetMaxTimePending, filter.GetMinTimePending, filter.GetAverageTimePending, sql);
            sql = InternalGetSqlForTimeTaken(filter.GetMaxTimeTaken, filter.GetMinTimeTaken, filter.GetAverageTimeTaken, sql);
            sql = InternalGetSqlForTimeSpent2(filter.GetMaxTimeSpent, filter.GetMinTimeSpent, filter.GetAverageTimeSpent, sql);

            // Every column fragment ends with a comma, so the last one is stripped before FROM is
            // appended.
            if (sql.EndsWith(",", StringComparison.OrdinalIgnoreCase))
            {
                sql = sql.TrimEnd(",".ToCharArray());
            }

            sql += @" FROM WORKER_TASK_HISTORY ";
            sql = InternalAddWhereCondition(filter, sql);

            var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

            // Binds the filter values first and then the time-period parameters the CASE
            // expressions use.
            this.AddParametersBasedOnFilter(filter, databaseAccessor, databaseCommand);
            this.AddParametersForTimePeriod(filter, databaseAccessor, databaseCommand);

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (reader.Read())
                {
                    // index tracks the next unread column and is moved only by GetDuration calls
                    // whose flag is set. For example, with only MaxTimePending and
                    // AverageTimeTaken requested, those two read columns 0 and 1.
                    int index = 0;
                    tenantWorerTaskStats.MaxTimePending = this.GetDuration(filter.GetMaxTimePending, reader, ref index);
                    tenantWorerTaskStats.MinTimePending = this.GetDuration(filter.GetMinTimePending, reader, ref index);
                    tenantWorerTaskStats.AverageTimePending = this.GetDuration(filter.GetAverageTimePending, reader, ref index);

                    tenantWorerTaskStats.MaxTimeTaken = this.GetDuration(filter.GetMaxTimeTaken, reader, ref index);
                    tenantWorerTaskStats.MinTimeTaken = this.GetDuration(filter.GetMinTimeTaken, reader, ref index);
                    tenantWorerTaskStats.AverageTimeTaken = this.GetDuration(filter.GetAverageTimeTaken, reader, ref index);

                    tenantWorerTaskStats.MaxTimeSpent = this.GetDuration(filter.GetMaxTimeSpent, reader, ref index);
                    tenantWorerTaskStats.MinTimeSpent = this.GetDuration(filter.GetMinTimeSpent, reader, ref index);
                    tenantWorerTaskStats.AverageTimeSpent = this.GetDuration(filter.GetAverageTimeSpent, reader, ref index);
                }
            }
        }

        /// <summary>
        /// Returns an empty TimePeriod when the statistic was not requested or the column is NULL,
        /// for example an aggregate over no rows. Otherwise it converts the column value to Int32
        /// seconds. The index moves forward only for requested statistics, because only those
        /// produced a column.
        /// </summary>
        private TimePeriod GetDuration(bool processDuration, DatabaseReader reader, ref int index)
        {
            TimePeriod timePeriodInSeconds = new TimePeriod();
            if (processDuration)
            {
                if (!reader.IsDBNull(index))
                {
                    timePeriodInSeconds = new TimePeriod(Convert.ToInt32(reader.GetColumnValue(index), CultureInfo.InvariantCulture));
                }

                index = index + 1;
            }

            return timePeriodInSeconds;
        }

        /// <summary>
        /// Counts WORKER_TASK_HISTORY rows grouped by the given column name, using the filter's
        /// WHERE conditions. Rows are added only when the filter flag matching tenantArtefact is
        /// set, so otherwise an empty collection is returned.
        /// </summary>
        private GroupByCountCollection GetCountByArtifact(string artefactName, TenantWorkerTaskStatsFilter filter, CountByTenantArtefact tenantArtefact)
        {
            GroupByCountCollection groupByCollection = new GroupByCountCollection();
            string sql = @"SELECT COUNT({0}),{0} FROM WORKER_TASK_HISTORY ";
            // The first Format fills the SELECT placeholder. The second fills the GROUP BY
            // placeholder appended after the WHERE text. For example, TENANT_CODE gives SELECT
            // COUNT(TENANT_CODE),TENANT_CODE ... GROUP BY TENANT_CODE.
            sql = string.Format(CultureInfo.InvariantCulture, sql, artefactName);
            sql = InternalAddWhereCondition(filter, sql);
            sql += @" GROUP BY {0}";
            sql = string.Format(CultureInfo.InvariantCulture, sql, artefactName);

            var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            this.AddParametersBasedOnFilter(filter, databaseAccessor, databaseCommand);
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    GroupByCount groupBy = new GroupByCount();
                    // Column 0 is the count and column 1 is the grouped value, trimmed of
                    // surrounding whitespace.
                    groupBy.Count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    groupBy.GroupByValue = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                    if (filter.GetCountByDeployment && tenantArtefact == CountByTenantArtefact.Deployment)
                    {
                        groupByCollection.Add(groupBy);
                    }
                    else if (filter.GetCountByEnvironment && tenantArtefact == CountByTenantArtefact.Environment)
                    {
                        groupByCollection.Add(groupBy);
                    }
                    else if (filter.GetCountByTenant && tenantArtefact == CountByTenantArtefact.Tenant)
                    {
                        groupByCollection.Add(groupBy);
                    }
                    else if (filter.GetCountByStatus && tenantArtefact == CountByTenantArtefact.Status)
                    {
                        // Status is grouped by its numeric value, which is converted to
                        // WorkerTaskStatus and replaced with that enum's description.
                        groupBy.GroupByValue = EnumDescriptor.GetDescription((WorkerTaskStatus)Convert.ToInt32(groupBy.GroupByValue, CultureInfo.InvariantCulture));
                        groupByCollection.Add(groupBy);
                    }
                }
            }

            return groupByCollection;
        }

        /// <summary>
        /// Binds only the filter values that are present, plus TaskType, which is always bound.
        /// </summary>
        private void AddParametersBasedOnFilter(TenantWorkerTaskStatsFilter filter, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // A TenantCode of "-1" is still bound here, but InternalAddWhereCondition adds no
            // TENANT_CODE condition for it, so it acts as no tenant filter. EnvironmentName "-1"
            // behaves the same way.
            if (!string.IsNullOrEmpty(filter.TenantCode))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, filter.TenantCode);
            }

            if (!string.IsNullOrEmpty(filter.DeploymentName))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@DeploymentName", DbType.String, filter.DeploymentName);
            }

            if (!string.IsNullOrEmpty(filter.EnvironmentName))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@EnvironmentName", DbType.String, filter.EnvironmentName);
            }

            databaseAccessor.AddInParameter(databaseCommand, "@TaskType", DbType.Int32, (int)filter.TaskType);
        }

        /// <summary>
        /// Adds the DEPLOYMENT_NAME and TASK_TYPE conditions every time. TENANT_CODE and
        /// ENVIRONMENT_NAME are added only for values that are non-empty and not "-1". The
        /// parameter names must match those bound in AddParametersBasedOnFilter.
        /// </summary>
        private string InternalAddWhereCondition(TenantWorkerTaskStatsFilter filter, string sql)
        {
            sql = AddWhereCondition(sql, false, "DEPLOYMENT_NAME", "@DeploymentName");
            sql = AddWhereCondition(sql, true, "TASK_TYPE", "@TaskType");

            if (!string.IsNullOrEmpty(filter.TenantCode) && filter.TenantCode != "-1")
            {
                sql = AddWhereCondition(sql, true, "TENANT_CODE", "@TenantCode");
            }

            if (!string.IsNullOrEmpty(filter.EnvironmentName) && filter.EnvironmentName != "-1")
            {
                sql = AddWhereCondition(sql, true, "ENVIRONMENT_NAME", "@EnvironmentName");
            }

            return sql;
        }

        /// <summary>
        /// Inserts one DOC_VOLUME_USED row for the current tenant, deployment and environment taken
        /// from ApplicationSettings, stamped with the local time. A DbException is rethrown as a
        /// system exception.
        /// </summary>
        public void AddTenantDocumentVolumeUsed(long documentVolume)
        {
            try
            {
                string sql = @"INSERT INTO DOC_VOLUME_USED 
                                           (SET_TIME,
                                            TENANT_CODE,
                                            VOLUME_USED,
                                            DEPLOYMENT_NAME, ENVIRONMENT_NAME)
                                           VALUES
                                           (@SetTime, @TenantCode, @Volume_used, @Deployment_Name, @Environment_name)";

                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@SetTime", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);
                databaseAccessor.AddInParameter(databaseCommand, "@Volume_used", DbType.Int64, documentVolume);
                databaseAccessor.AddInParameter(databaseCommand, "@Deployment_Name", DbType.String, ApplicationSettings.DeploymentName);
                databaseAccessor.AddInParameter(databaseCommand, "@Environment_name", DbType.String, ApplicationSettings.EnvironmentName);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBAccessorInitializationFailure, ex);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.CoreWorkerLogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok")]
        private void AddTenantSystemWorkerTaskHistory(WorkerTaskCollection workerTaskCollection)
        {
            foreach (var workerTask in workerTaskCollection)
            {
                // Each task has its own try block, so a failure is logged and passed to
                // ExceptionHandler.ProcessException for that task alone.
                try
                {
                    if (GlobalSettings.ShouldRecordSystemTaskHistory(workerTask.TaskType))
                    {
                        workerTask.MachineName = ApplicationSettings.MachineName.DnsHostName;

                        // System task history is written with no next due date.
                        AddTenantSystemTaskHistory(workerTask, null);
                    }
                }
                catch (Exception ex)
                {
                    Logger.CoreWorkerLogMessage(ex.Message, LogCategory.Error);

                    ExceptionHandler.ProcessException(true, ex);
                }
            }
        }

        /// <summary>
        /// Hands the task and its optional next due date to a new TenantWriter for each call.
        /// </summary>
        private void InternalAddTenantWorkerTaskHistory(WorkerTask workerTask, DateTime? nextDueDate)
        {
            TenantWriter tenantWriter = new TenantWriter();
            tenantWriter.AddTenantWorkerTaskHistory(workerTask, nextDueDate);
        }

        /// <summary>
        /// Maps the rows of the first table by column position into WorkerTask objects and returns
        /// them. A null dataSet yields an empty collection. The positions 0 to 15 must match the
        /// column order of the query that produced the data set.
        /// </summary>
        private WorkerTaskCollection AddTenantWorkerTaskHistoryWhenStatusChanged(DataSet dataSet)
        {
            var workerTaskCollection = new WorkerTaskCollection();

            if (dataSet != null)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    var workerTask = new WorkerTask();
                    // Column 0 holds the task id as bytes, which are converted to its string form.
                    workerTask.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])row[0]);

                    workerTask.TaskType = (WorkerTaskType)(short)row[1];

                    if (row[2] != DBNull.Value)
                    {
                        workerTask.DataXML = (string)row[2];
                    }

                    workerTask.CreatedDateTime = (DateTime)row[3];
                    workerTask.DueDateTime = (DateTime)row[4];
                    workerTask.SystemLevel = (Boolean)row[5];

                    if (row[6] != DBNull.Value)
                    {
                        workerTask.TenantIdentity = new TenantIdentity();
                        workerTask.TenantIdentity.Code = (string)row[6];
                    }

                    workerTask.IntervalPeriodInSeconds = (Int32)row[7];
                    workerTask.EnvironmentName = (string)row[8];

                    // OperatingHours
                    if (!row.IsNull(9) && !row.IsNull(10))
                    {
                        // Hour and minute come from two short columns and are set on a fixed day,
                        // so only the time of day is meaningful. They are set only when both
                        // columns are non-null.
                        workerTask.OperatingStartTime = new DateTime(1900, 1, 1, (short)row[9], (short)row[10], 0);
                    }

                    if (!row.IsNull(11) && !row.IsNull(12))
                    {
                        workerTask.OperatingEndTime = new DateTime(1900, 1, 1, (short)row[11], (short)row[12], 0);
                    }

                    // Taken timeout period: System Tasks
                    if (workerTask.SystemLevel)
                    {
                        // The taken timeout is read only for system-level tasks. For other tasks
                        // column 13 is never read.
                        workerTask.TakenTimeoutPeriodInSeconds = (Int32)row[13];
                    }

                    if (!row.IsNull(14))
                    {
                        workerTask.TakenDateTime = (DateTime)row[14];
                    }

                    if (!row.IsNull(15))
                    {
                        workerTask.Status = (WorkerTaskStatus)(short)row[15];
                    }

                    workerTaskCollection.Add(workerTask);
                }

                //Add System worker tasks
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    // System task history is recorded only in multitenant deployments, after the
                    // whole collection is built.
                    this.AddTenantSystemWorkerTaskHistory(workerTaskCollection);
                }
            }

            return workerTaskCollection;
        }

        /// <summary>
        /// Reports whether any DEPLOYMENT row has the configured deployment name. Any returned row
        /// counts as existing.
        /// </summary>
        private bool DoesDeploymentNameExists()
        {
            bool exists = false;

            string sql = @"SELECT TYPE_ID FROM DEPLOYMENT WHERE NAME = @DeploymentName";

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        exists = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBAccessorInitializationFailure, ex);
            }

            return exists;
        }

        private string GenerateWorkerTaskType(WorkerTaskTypeCollection taskType)
        {
            ArgumentValidator.ValidateForNotNull("taskType", taskType);
            string sql = string.Empty;

            if (taskType.Count > 0)
            {
                sql += @" AND TASK_TYPE IN (";
                bool firstTime = true;
                int i = 1;
                for (int index = 0; index < taskType.Count; index++)
                {
                    if (firstTime)
                    {
                        firstTime = false;
                    }
                    else
                    {
                        sql += ", ";
                    }

                    sql += @"@TaskType" + i.ToString(CultureInfo.InvariantCulture);
                    i++;
                }

                sql += @")";
            }

            return sql;
        }

        private string GenerateWorkerTaskExclude(WorkerTaskTypeCollection excludeTypes)
        {
            ArgumentValidator.ValidateForNotNull("excludeTypes", excludeTypes);
            string sql = string.Empty;

            if (excludeTypes.Count > 0)
            {
                sql += @" AND TASK_TYPE NOT IN (";
                bool firstTime = true;
                int i = 1;
                for (int index = 0; index < excludeTypes.Count; index++)
                {
                    if (firstTime)
                    {
                        firstTime = false;
                    }
                    else
                    {
                        sql += ", ";
                    }

                    sql += @"@ExcludeType" + i.ToString(CultureInfo.InvariantCulture);
                    i++;
                }

                sql += @")";
            }

            return sql;
        }

        /// <summary>
        /// Turns the tenant's worker tasks in one environment on or off, leaving out
        /// TenancyActivation tasks and, unless ignoreDeployment is set, other deployment types.
        /// </summary>
        private void UpdateDatacenterTenantEnvironmentWorkerTasks(Tenant tenantBeforeUpdate, short status, string environmentName, bool ignoreDeployment)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenant", tenantBeforeUpdate);

                string sql = string.Empty;
                // On activation, each task gets back its saved PREVIOUS_ACTIVE flag. A task with
                // nothing saved has its ACTIVE bit inverted.
                if (status == (short)TenantStatus.Active)
                {
                    sql = @"UPDATE WORKER_TASK 
                            SET ACTIVE = CASE WHEN PREVIOUS_ACTIVE IS NULL THEN ~ACTIVE 
                                               ELSE PREVIOUS_ACTIVE END 
                            WHERE TENANT_CODE = @TenantCode AND TASK_TYPE != @tasktype AND ENVIRONMENT_NAME = @Environment";
                }
                else
                {
                    // The current flags are saved before the deactivating update so that a later
                    // activation can restore them.
                    this.UpdatePreviousActiveInWorkerTask(tenantBeforeUpdate, (TenantStatus)status, ignoreDeployment, environmentName);
                    sql = @"UPDATE WORKER_TASK SET ACTIVE = @Status 
                            WHERE TENANT_CODE = @TenantCode AND TASK_TYPE != @tasktype AND ENVIRONMENT_NAME = @Environment ";
                }

                if (!ignoreDeployment)
                {
                    sql += @"  AND DEPLOYMENT_TYPE = @DEPLOYMENT_TYPE";
                }

                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString);
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                // Statuses numerically at or below Active map to 1 and the rest to 0. The
                // activation SQL does not use this parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, status <= (short)TenantStatus.Active ? (short)1 : (short)0);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, tenantBeforeUpdate.Identity.Code);
                databaseAccessor.AddInParameter(databaseCommand, "@tasktype", DbType.Int16, (WorkerTaskType)WorkerTaskType.TenancyActivation);
                databaseAccessor.AddInParameter(databaseCommand, "@Environment", DbType.String, environmentName);

                if (!ignoreDeployment)
                {
                    // The deployment type is looked up only when the deployment condition was
                    // added to the SQL.
                    DeploymentIdentity identity = GlobalSettings.GetDeploymentTypeIdentity();

                    databaseAccessor.AddInParameter(databaseCommand, "@DEPLOYMENT_TYPE", DbType.Int16, identity.DeploymentType);
                }

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBAccessorInitializationFailure, ex);
            }
        }

        /// <summary>
        /// Copies ACTIVE into PREVIOUS_ACTIVE for the tenant's tasks in one environment, but only
        /// when that environment's status before the update was Active. A tenant that is already
        /// inactive keeps the flags saved earlier.
        /// </summary>
        private void UpdatePreviousActiveInWorkerTask(Tenant tenantBeforeUpdate, TenantStatus tenantStatus, bool ignoreDeployment, string environmentName)
        {
            try
            {
                // The live status is the default. Any other environment uses its matching
                // additional status when one exists, and falls back to the live status otherwise.
                TenantStatus environmentStatus = tenantBeforeUpdate.TenantStatuses.LiveStatus;
                if (environmentName != "live")
                {
                    AdditionalEnvironmentStatus aStatus = tenantBeforeUpdate.TenantStatuses.AdditionalEnvironmentStatuses
                        .SingleOrDefault(item => item.EnvironmentIdentity.Name == environmentName);
                    if (aStatus != null)
                    {
                        environmentStatus = aStatus.Status;
                    }
                }

                if (environmentStatus == TenantStatus.Active)
                {
                    string sql = @"UPDATE WORKER_TASK SET PREVIOUS_ACTIVE = ACTIVE 
                            WHERE TENANT_CODE = @TenantCode AND TASK_TYPE != @tasktype AND ENVIRONMENT_NAME = @Environment ";

                    if (!ignoreDeployment)
                    {
                        sql += @"  AND DEPLOYMENT_TYPE = @DEPLOYMENT_TYPE";
                    }

                    var databaseAccessor = new DatabaseAccessor(TenantDBConnectionString);
                    var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                    databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, tenantBeforeUpdate.Identity.Code);
                    databaseAccessor.AddInParameter(databaseCommand, "@tasktype", DbType.Int16, (WorkerTaskType)WorkerTaskType.TenancyActivation);
                    databaseAccessor.AddInParameter(databaseCommand, "@Environment", DbType.String, environmentName);

                    if (!ignoreDeployment)
                    {
                        DeploymentIdentity identity = GlobalSettings.GetDeploymentTypeIdentity();
                        databaseAccessor.AddInParameter(databaseCommand, "@DEPLOYMENT_TYPE", DbType.Int16, identity.DeploymentType);
                    }

                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBAccessorInitializationFailure, ex);
            }
        }
    }
}
