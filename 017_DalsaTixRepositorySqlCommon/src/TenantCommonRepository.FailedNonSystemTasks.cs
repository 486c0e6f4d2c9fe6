/*
 * Picks transformation server rows and reads, counts and deletes worker task rows for the current
 * tenant. The two server pickers claim the least recently accessed matching TRANS_SERVER_INSTANCE
 * row by stamping its access time, and they retry while matching rows exist but none can be
 * claimed. The exclusion variant falls back to the plain picker for an empty list; otherwise it
 * builds a literal ID list through ToHexDigits. The worker task methods map WORKER_TASK columns
 * onto model objects, count failed non-system tasks per type and delete failed tasks in capped
 * batches. Each method opens its own DatabaseAccessor on TenantDBConnectionString and rethrows
 * database errors as system exceptions with ErrorReadingDataSource.
 */
#pragma warning restore 1591

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        /// <summary>
        /// Returns the claimed server, or throws NoTransServerInstanceFound once no matching row is
        /// left to wait for. Each successful call moves the chosen row's LAST_TIME_ACCESSED
        /// forward, so repeated calls rotate through the matching servers.
        /// </summary>
        public TransformationServer GetTransformationServerInstanceToPollCaptureActivity(TransServerNodeSyncType transServerNodeSyncType)
        {
            TransformationServer selectedServerInfo = null;

            try
            {
                // The inner TOP(1) subquery chooses one ID and the outer UPDATE stamps that row.
                // OUTPUT returns its ID and URL in the same statement. READPAST skips rows that
                // other callers hold locked, so concurrent callers claim different rows instead of
                // blocking; UPDLOCK and ROWLOCK hold the chosen row until the update completes.
                string updateSqlCommandTextSpecific = @"UPDATE TRANS_SERVER_INSTANCE SET LAST_TIME_ACCESSED = @LastAccessedTime
                                OUTPUT INSERTED.ID, INSERTED.URL
                                FROM TRANS_SERVER_INSTANCE WITH (ROWLOCK, READPAST, UPDLOCK)
                                WHERE DEPLOYMENT_NAME = @DeploymentName AND ID IN (SELECT TOP(1) (ID) FROM TRANS_SERVER_INSTANCE WITH
                                (ROWLOCK, READPAST, UPDLOCK)  WHERE DEPLOYMENT_NAME = @DeploymentName ";

                // CaptureDesign adds the capture design filter, the enum's default value adds no
                // filter, and any other value adds the push activity filter. The trailing ORDER BY
                // and ")" finish the subquery, so the oldest LAST_TIME_ACCESSED is claimed first.
                updateSqlCommandTextSpecific = updateSqlCommandTextSpecific + (transServerNodeSyncType == TransServerNodeSyncType.CaptureDesign ? " AND CAPTURE_DESIGN_PROVIDER = 1"
                        : transServerNodeSyncType == default(TransServerNodeSyncType) ? string.Empty : " AND PUSH_ACTIVITY_PROVIDER = 1") + " " + "ORDER BY LAST_TIME_ACCESSED)";

                // With false, the helper's result is cast to a TransformationServer; null means no
                // row was claimed.
                selectedServerInfo = (DalsaTix.Core.Model.Server.TransformationServer)CheckOrSelectTSInstance(updateSqlCommandTextSpecific, false);
                // A null result can mean that no row matches or that every matching row was locked
                // and skipped by READPAST; the count below tells these two cases apart.
                if (selectedServerInfo == null)
                {
                    int numberOfRows = 0;
                    // The count uses the same deployment and provider filter as the update, but it
                    // reads with NOLOCK and leaves out READPAST, so locked rows are still counted.
                    string selectSqlCommandTextSpecific = @"SELECT COUNT(ID) FROM TRANS_SERVER_INSTANCE WITH
                                (NOLOCK)  WHERE DEPLOYMENT_NAME = @DeploymentName ";
                    selectSqlCommandTextSpecific = selectSqlCommandTextSpecific + (transServerNodeSyncType == TransServerNodeSyncType.CaptureDesign ? " AND CAPTURE_DESIGN_PROVIDER = 1"
                            : transServerNodeSyncType == default(TransServerNodeSyncType) ? string.Empty : " AND PUSH_ACTIVITY_PROVIDER = 1");
                    // With true, the helper's result is cast to an int row count.
                    numberOfRows = (int)CheckOrSelectTSInstance(selectSqlCommandTextSpecific, true);

                    // Keeps polling while matching rows exist but none could be claimed. Example:
                    // two matching servers, both locked by other callers, give a count of 2, so
                    // the loop waits 100 ms and retries until a claim succeeds or the count drops
                    // to 0.
                    while (selectedServerInfo == null && numberOfRows != 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        selectedServerInfo = (DalsaTix.Core.Model.Server.TransformationServer)CheckOrSelectTSInstance(updateSqlCommandTextSpecific, false);
                        if (selectedServerInfo == null)
                        {
                            numberOfRows = (int)CheckOrSelectTSInstance(selectSqlCommandTextSpecific, true);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception raised while building, claiming or counting is wrapped here,
                // including failed casts of the helper's result.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorReadingDataSource, exp);
            }

            // This check sits outside the try, so the not-found error reaches the caller as it is
            // and is not rewrapped as a read error.
            if (selectedServerInfo == null)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.NoTransServerInstanceFound);
            }

            return selectedServerInfo;
        }


        /// <summary>
        /// Same claim-and-retry logic as GetTransformationServerInstanceToPollCaptureActivity, but
        /// servers whose IDs appear in listToExclude are never chosen or counted.
        /// </summary>
        public TransformationServer GetTransformationServerInstanceToPollCaptureActivityWithListToExclude(
            ICollection<TransformationServer> listToExclude,
            TransServerNodeSyncType transServerNodeSyncType)
        {
            ArgumentValidator.ValidateForNotNull("listToExclude", listToExclude);
            // An empty list goes to the plain picker; without this return, the trim below would
            // remove the "(" itself and the SQL would be malformed.
            if (listToExclude.Count == 0)
            {
                return GetTransformationServerInstanceToPollCaptureActivity(transServerNodeSyncType);
            }

            TransformationServer selectedServerInfo = null;

            try
            {

                // Builds the NOT IN list from each server ID, hex digits only, each with a 0x
                // prefix. Example: IDs that reduce to AB12 and CD34 give "(0xAB12,0xCD34," after
                // the fold.
                string listOfExcludedServerGuids = listToExclude.Aggregate("(", (current, server) => current + ("0x" + ToHexDigits(Convert.ToString(server.ID, CultureInfo.InvariantCulture)) + ","));
                // Drops the trailing comma, so the example becomes "(0xAB12,0xCD34" before the
                // closing parenthesis is added.
                listOfExcludedServerGuids = listOfExcludedServerGuids.Remove(listOfExcludedServerGuids.Length - 1);
                listOfExcludedServerGuids += ")";


                // The excluded ID list is inserted as SQL text inside the subquery, so only rows
                // outside it can be claimed.
                string updateSqlCommandTextSpecific = @"UPDATE TRANS_SERVER_INSTANCE SET LAST_TIME_ACCESSED = @LastAccessedTime
                                OUTPUT INSERTED.ID, INSERTED.URL
                                FROM TRANS_SERVER_INSTANCE WITH (ROWLOCK, READPAST, UPDLOCK)
                                WHERE DEPLOYMENT_NAME =@DeploymentName AND ID IN (SELECT TOP(1) (ID) FROM TRANS_SERVER_INSTANCE WITH
                                (ROWLOCK, READPAST, UPDLOCK) WHERE DEPLOYMENT_NAME = @DeploymentName AND ID NOT IN " + listOfExcludedServerGuids;

                // Applies the same provider filter choice as the plain picker, then closes the
                // subquery.
                updateSqlCommandTextSpecific = updateSqlCommandTextSpecific + (transServerNodeSyncType == TransServerNodeSyncType.CaptureDesign ? " AND CAPTURE_DESIGN_PROVIDER = 1"
                        : transServerNodeSyncType == default(TransServerNodeSyncType) ? string.Empty : " AND PUSH_ACTIVITY_PROVIDER = 1") + " " + "ORDER BY LAST_TIME_ACCESSED)";

                selectedServerInfo = (DalsaTix.Core.Model.Server.TransformationServer)CheckOrSelectTSInstance(updateSqlCommandTextSpecific, false);
                if (selectedServerInfo == null)
                {
                    int numberOfRows = 0;
                    // The count also leaves out the excluded IDs, so the retry loop ends when
                    // every remaining candidate has been excluded.
                    string selectSqlCommandTextSpecific = @"SELECT COUNT(ID) FROM TRANS_SERVER_INSTANCE WITH
                                (NOLOCK) WHERE DEPLOYMENT_NAME =@DeploymentName AND ID NOT IN " + listOfExcludedServerGuids ;

                    selectSqlCommandTextSpecific = selectSqlCommandTextSpecific + (transServerNodeSyncType == TransServerNodeSyncType.CaptureDesign ? " AND CAPTURE_DESIGN_PROVIDER = 1"
                        : transServerNodeSyncType == default(TransServerNodeSyncType) ? string.Empty : " AND PUSH_ACTIVITY_PROVIDER = 1");
                    numberOfRows = (int)CheckOrSelectTSInstance(selectSqlCommandTextSpecific, true);

                    // Retries every 100 ms while non-excluded matching rows exist but are all
                    // locked.
                    while (selectedServerInfo == null && numberOfRows != 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        selectedServerInfo = (DalsaTix.Core.Model.Server.TransformationServer)CheckOrSelectTSInstance(updateSqlCommandTextSpecific, false);

                        if (selectedServerInfo == null)
                        {
                            numberOfRows = (int)CheckOrSelectTSInstance(selectSqlCommandTextSpecific, true);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorReadingDataSource, exp);
            }

            if (selectedServerInfo == null)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.NoTransServerInstanceFound);
            }

            return selectedServerInfo;
        }

        /// <summary>
        /// Keeps only the characters that Uri.IsHexDigit accepts, in their order. Example: "ab-12"
        /// gives "ab12". A null or empty value gives an empty string.
        /// </summary>
        private static string ToHexDigits(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            return new string(value.Where(Uri.IsHexDigit).ToArray());
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Int32)", Justification = "ok")]
        public SystemTaskSettings GetSystemTaskSettings(WorkerTaskIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("WorkerTaskIdentity", identity);

            SystemTaskSettings systemTaskSettings = null;
            try
            {
                systemTaskSettings = new SystemTaskSettings();
                DatabaseAccessor databaseAccess = new DatabaseAccessor(this.TenantDBConnectionString);
                var sql = @"SELECT ID, NAME, ACTIVE, DUE_DATE_TIME, INTERVAL_PERIOD_IN_SECS, START_DATE_TIME FROM WORKER_TASK WITH (NOLOCK) 
                                WHERE TENANT_CODE = @TenantCode AND DEPLOYMENT_TYPE = @DeployType AND ID = @Id ";
                DatabaseCommand sqlCommand = databaseAccess.GetSqlStringCommand(sql);
                // The string ID is converted to bytes to match the binary ID column.
                databaseAccess.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                databaseAccess.AddInParameter(sqlCommand, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);
                DeploymentIdentity deploymentIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                // The deployment type comes from global settings, so only tasks of the running
                // deployment type match.
                databaseAccess.AddInParameter(sqlCommand, "@DeployType", DbType.Int16, deploymentIdentity.DeploymentType);
                using (DatabaseReader databaseReader = databaseAccess.ExecuteReader(sqlCommand))
                {
                    if (databaseReader.Read() == true)
                    {
                        systemTaskSettings.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        systemTaskSettings.Identity.Name = Strings.GetString(Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                        systemTaskSettings.Active = Convert.ToBoolean(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // DUE_DATE_TIME may be NULL; in that case DueDateTime keeps its initial
                        // value.
                        if (!databaseReader.IsDBNull(3))
                        {
                            systemTaskSettings.DueDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        // The interval is stored in whole seconds. Example: 300 becomes a TimeSpan
                        // of 5 minutes.
                        systemTaskSettings.IntervalPeriod = TimeSpan.FromSeconds((Convert.ToInt32(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture)));

                        if (!databaseReader.IsDBNull(5))
                        {
                            systemTaskSettings.StartDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorReadingDataSource, exp);
            }

            return systemTaskSettings;
        }

        /// <summary>
        /// Returns true when at least one row exists for the tenant, task type and environment.
        /// Only TaskType is read from workerTask, and the query does not filter on SYSTEM_LEVEL.
        /// </summary>
        public bool DoesSystemWorkerTaskExists(string tenantCode, WorkerTask workerTask, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("WorkerTask", workerTask);

            bool exists = false;
            try
            {
                DatabaseAccessor databaseAccess = new DatabaseAccessor(this.TenantDBConnectionString);
                var sql = @"SELECT ID FROM WORKER_TASK WITH (NOLOCK) WHERE 
                                TENANT_CODE = @TenantCode AND TASK_TYPE = @tasktype AND ENVIRONMENT_NAME = @EnvironmentName";
                DatabaseCommand sqlCommand = databaseAccess.GetSqlStringCommand(sql);
                databaseAccess.AddInParameter(sqlCommand, "@TenantCode", DbType.String, tenantCode);
                databaseAccess.AddInParameter(sqlCommand, "@tasktype", DbType.Int16, (int)workerTask.TaskType);
                databaseAccess.AddInParameter(sqlCommand, "@EnvironmentName", DbType.String, environmentName);
                using (DatabaseReader databaseReader = databaseAccess.ExecuteReader(sqlCommand))
                {
                    // A single row is enough, so only the first read is checked.
                    if (databaseReader.Read() == true)
                    {
                        exists = true;
                    }
                }
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorReadingDataSource, exp);
            }

            return exists;
        }

        /// <summary>
        /// Gets the system tasks from server.
        /// </summary>
        /// <returns>WorkerTaskSummaryCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Int32)", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public WorkerTaskSummaryCollection GetSystemTasks()
        {
            WorkerTaskSummaryCollection workerTasks = new WorkerTaskSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccess = new DatabaseAccessor(this.TenantDBConnectionString);
                var sql = @"SELECT ID, NAME, ACTIVE, DUE_DATE_TIME, TAKEN_TIMEOUT_PERIOD_IN_SECS, INTERVAL_PERIOD_IN_SECS, START_DATE_TIME, OP_START_TIME_HOURS, OP_START_TIME_MINS, OP_END_TIME_HOURS, OP_END_TIME_MINS, TASK_TYPE
                               FROM WORKER_TASK WITH (NOLOCK) 
                               WHERE TENANT_CODE = @TenantCode AND ENVIRONMENT_NAME = @Environment AND SYSTEM_LEVEL=1";
                DatabaseCommand sqlCommand = databaseAccess.GetSqlStringCommand(sql);
                databaseAccess.AddInParameter(sqlCommand, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);
                databaseAccess.AddInParameter(sqlCommand, "@Environment", DbType.String, ApplicationSettings.EnvironmentName);
                using (DatabaseReader databaseReader = databaseAccess.ExecuteReader(sqlCommand))
                {
                    while (databaseReader.Read())
                    {
                        WorkerTaskSummary workerTask = new WorkerTaskSummary();
                        workerTask.Identity = new WorkerTaskIdentity();
                        workerTask.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // The stored name is upper-cased with the invariant culture before
                        // GetSystemTaskName turns it into the name that is kept.
                        workerTask.Identity.Name = GetSystemTaskName(Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture));
                        workerTask.Active = Convert.ToBoolean(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // A NULL due date marks the task as InMemory; a stored due date marks it
                        // as not InMemory.
                        if (databaseReader.IsDBNull(3))
                        {
                            workerTask.DueDateTime = null;
                            workerTask.InMemory = true;
                        }
                        else
                        {
                            workerTask.DueDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            workerTask.InMemory = false;
                        }

                        // Timeout and interval columns are both whole seconds converted to
                        // TimeSpan values.
                        workerTask.TimeoutInterval = TimeSpan.FromSeconds((Convert.ToInt32(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture)));
                        workerTask.IntervalPeriod = TimeSpan.FromSeconds((Convert.ToInt32(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture)));

                        if (!databaseReader.IsDBNull(6))
                        {
                            workerTask.StartDateTime = Convert.ToDateTime(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        // The minutes column is read only when the hours column is non-null. The
                        // date 1900-01-01 is a fixed placeholder, and only the time of day is
                        // meaningful. Example: hours 8 and minutes 30 give 08:30.
                        if (!databaseReader.IsDBNull(7))
                        {
                            int opStartTimeHours = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            int opStartTimeMins = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            workerTask.OperatingStartTime = new DateTime(1900, 1, 1, opStartTimeHours, opStartTimeMins, 0);
                        }

                        // The end time follows the same rule as the start time, using columns 9
                        // and 10.
                        if (!databaseReader.IsDBNull(9))
                        {
                            int opEndTimeHours = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            int opEndtimeMins = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            workerTask.OperatingEndTime = new DateTime(1900, 1, 1, opEndTimeHours, opEndtimeMins, 0);
                        }

                        // The stored integer is cast straight to WorkerTaskType, and values
                        // without a named member are kept as they are.
                        workerTask.TaskType = (WorkerTaskType)Convert.ToInt32(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        workerTasks.Add(workerTask);
                    }

                    // OrderBy is stable, so tasks with equal names keep the order in which they
                    // were read.
                    List<WorkerTaskSummary> sortedWorkerTasks = workerTasks.OrderBy(item => item.Identity.Name).ToList();
                    // Clear it and add the sorted collection
                    workerTasks.Clear();
                    workerTasks.AddRange(sortedWorkerTasks);
                }
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorReadingDataSource, exp);
            }

            return workerTasks;
        }

        /// <summary>
        /// Gets the Non System failed tasks .
        /// </summary>
        /// <returns>FailedNonSystemTasksCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Int32)", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public FailedNonSystemTasksCollection GetFailedNonSystemTasks()
        {
            FailedNonSystemTasksCollection failedNonSystemTasks = new FailedNonSystemTasksCollection();
            try
            {
                DatabaseAccessor databaseAccess = new DatabaseAccessor(this.TenantDBConnectionString);

                // GROUP BY TASK_TYPE makes each row hold one type and its number of failed tasks.
                var sql = @"SELECT TASK_TYPE, COUNT(ID) FROM WORKER_TASK WITH (NOLOCK)
                               WHERE TENANT_CODE = @TenantCode AND ENVIRONMENT_NAME = @Environment AND 
                               SYSTEM_LEVEL=0 AND STATUS = @Status GROUP BY TASK_TYPE";
                DatabaseCommand sqlCommand = databaseAccess.GetSqlStringCommand(sql);

                /*
                 * Consider only those worker tasks that are in error (failed)
                 */
                databaseAccess.AddInParameter(sqlCommand, "@Status", DbType.Int16, (int)WorkerTaskStatus.Failed);
                databaseAccess.AddInParameter(sqlCommand, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);
                databaseAccess.AddInParameter(sqlCommand, "@Environment", DbType.String, ApplicationSettings.EnvironmentName);
                using (DatabaseReader databaseReader = databaseAccess.ExecuteReader(sqlCommand))
                {
                    while (databaseReader.Read())
                    {
                        FailedNonSystemTasks failedNonSystemTask = new FailedNonSystemTasks();
                        failedNonSystemTask.WorkerTaskType = new CoreWorkerTaskType();
                        // Column 0 is the grouped task type, cast to WorkerTaskType.
                        failedNonSystemTask.WorkerTaskType.TaskType = (WorkerTaskType)Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The count is read as a 64-bit value to fit the Count property.
                        failedNonSystemTask.Count = Convert.ToInt64(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        failedNonSystemTasks.Add(failedNonSystemTask);
                    }
                }
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorReadingDataSource, exp);
            }

            return failedNonSystemTasks;
        }

        /// <summary>
        /// Deletes the failed non system tasks based on the criteria.
        /// </summary>
        /// <param name="nonSystemTasksFilter">NonSystemTasksFilter.</param>
        /// <returns>true/false.</returns>
        public bool DeleteFailedNonSystemWorkerTasks(NonSystemTasksFilter nonSystemTasksFilter)
        {
            ArgumentValidator.ValidateForNotNull("nonSystemTasksFilter", nonSystemTasksFilter);

            try
            {
                DatabaseAccessor databaseAccess = new DatabaseAccessor(this.TenantDBConnectionString);
                // The {0} placeholder is filled with the numeric task types, while the row cap,
                // tenant, environment and status are bound as parameters.
                var sql = @"DELETE TOP (@RecordsToDelete) FROM WORKER_TASK 
                               WHERE  TENANT_CODE = @TenantCode AND ENVIRONMENT_NAME = @Environment AND TASK_TYPE IN ({0})
                               AND STATUS = @Status";
                StringBuilder taskTypeCollection = new StringBuilder();
                bool isFirstTaskType = true;
                // Joins the numeric task type values with commas and no leading comma. Example:
                // types 3 and 7 give "3,7", which makes the clause TASK_TYPE IN (3,7).
                foreach (CoreWorkerTaskType taskType in nonSystemTasksFilter.WorkerTaskTypes)
                {
                    if (isFirstTaskType == false)
                    {
                        taskTypeCollection.Append(",");
                    }
                    else
                    {
                        isFirstTaskType = false;
                    }
                    taskTypeCollection.Append((Int16)taskType.TaskType);
                }

                // The invariant culture keeps the number formatting independent of the server
                // locale.
                sql = string.Format(CultureInfo.InvariantCulture, sql, taskTypeCollection.ToString());
                DatabaseCommand sqlCommand = databaseAccess.GetSqlStringCommand(sql);
                // Uses the configured command timeout instead of the provider default.
                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                /*
                 * Consider only those worker tasks that are in error (failed)
                 */
                databaseAccess.AddInParameter(sqlCommand, "@RecordsToDelete", DbType.Int32, 10000);
                databaseAccess.AddInParameter(sqlCommand, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);
                databaseAccess.AddInParameter(sqlCommand, "@Environment", DbType.String, ApplicationSettings.EnvironmentName);
                databaseAccess.AddInParameter(sqlCommand, "@Status", DbType.Int16, (int)WorkerTaskStatus.Failed);

                // The affected row count tells how many rows this batch removed, never more than
                // the 10000 cap.
                int nAffected = databaseAccess.ExecuteNonQuery(sqlCommand);
                return nAffected > 0;
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorReadingDataSource, exp);
            }
        }
    }
}
