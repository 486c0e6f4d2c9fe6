/*
 * Reads and writes tenant-level rows in the tenant database: worker task status and scheduling,
 * the tenant's database and storage bindings, server identifiers in SERVER_DATA, logged-on user
 * sessions, and TENANT_ACTION records that hold previous and new tenant data as XML. Each method
 * creates its own DatabaseAccessor, builds a parameterized SQL text command and executes it. Most
 * methods use TenantDBConnectionString, while DeleteUserSessions and
 * UpdateTenantEnvironmentWorkerTaskStatus take the connection string from the caller. Tenant code,
 * environment name, AES key and deployment type come from ApplicationSettings, GlobalSettings or
 * GetAssociatedDeploymentType, so these must be set up before any call. Binary identifiers are
 * converted to and from strings with BinaryConverter, and database failures are rethrown through
 * ExceptionHandler as system exceptions with ErrorCode.DatabaseException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Contains methods for the common related functionality on Tenant database.
    /// </summary>
    /// <remarks>
    /// <para>This class is based on the Repository pattern. Used by the business
    /// layer to perform read/write/update/delete operations on Tenant related data.</para>
    /// </remarks>
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        #region ITenantRepository Members

        /// <summary>
        /// Activates the non system tasks that match the query filter.
        /// </summary>
        /// <param name="nonSystemTasksFilter"></param>
        public bool ActivateFailedNonSystemWorkerTask(NonSystemTasksFilter nonSystemTasksFilter)
        {
            // Validation runs inside the try, but only DbException is translated, so an argument
            // validation failure reaches the caller unchanged.
            try
            {
                // Validate arguments
                ArgumentValidator.ValidateForNotNull("nonSystemTasksFilter", nonSystemTasksFilter);
                // Only a null WorkerTaskTypes collection is rejected here; its contents become the
                // IN list below.
                ArgumentValidator.ValidateForNotNull("WorkerTaskTypes", nonSystemTasksFilter.WorkerTaskTypes);
                // The OUTPUT INSERTED clause makes the UPDATE return the post-update values of
                // every changed row as a result set. The dataset therefore holds exactly the tasks
                // that moved from Failed to Active, with RETRY_COUNT already reset to 0. The {0}
                // placeholder is replaced by the task type list built below.
                string commandString = @"UPDATE WORKER_TASK SET STATUS = @ActiveStatus, RETRY_COUNT = 0 
                               OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, 
                               INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL,
                               INSERTED.TENANT_CODE, INSERTED.INTERVAL_PERIOD_IN_SECS, INSERTED.ENVIRONMENT_NAME,
                               INSERTED.OP_START_TIME_HOURS, INSERTED.OP_START_TIME_MINS, INSERTED.OP_END_TIME_HOURS, INSERTED.OP_END_TIME_MINS,
                               INSERTED.TAKEN_TIMEOUT_PERIOD_IN_SECS, INSERTED.TAKEN_DATE_TIME, INSERTED.STATUS
                               WHERE TASK_TYPE IN ({0}) AND STATUS = @Status AND TENANT_CODE = @TenantCode";

                // Builds a comma-separated list of numeric task type codes; for example, types
                // whose codes are 3, 7 and 9 produce "3,7,9".
                StringBuilder sb = new StringBuilder();
                // firstLoop keeps a comma from being written before the first code, so the list
                // never starts or ends with a separator.
                bool firstLoop = true;
                // Populate WorkerTaskTypes
                foreach (CoreWorkerTaskType taskType in nonSystemTasksFilter.WorkerTaskTypes)
                {
                    if (firstLoop == false)
                    {
                        sb.Append(",");
                    }
                    else
                    {
                        firstLoop = false;
                    }
                    // Each task type is cast to short, so the list contains only integer literals.
                    // This is what lets it be formatted straight into the SQL text instead of
                    // being passed as parameters.
                    sb.Append((short)taskType.TaskType);
                }

                // Invariant culture keeps the placeholder substitution independent of the thread's
                // regional settings.
                commandString = String.Format(CultureInfo.InvariantCulture, commandString, sb.ToString());

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                // The tenant scope comes from application settings rather than from the filter, so
                // only the current tenant's tasks can be reactivated.
                databaseAccessor.AddInParameter(command, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);

                // The target status is passed as a short, matching the Int16 parameter type used
                // for STATUS.
                databaseAccessor.AddInParameter(command, "@ActiveStatus", DbType.Int16,
                                                (short) WorkerTaskStatus.Active);
                // Only rows currently in Failed status match; tasks in any other status keep their
                // status and retry count.
                databaseAccessor.AddInParameter(command, "@Status", DbType.Int16,
                                                (short) WorkerTaskStatus.Failed);
                // ExecuteDataSet is used instead of ExecuteNonQuery because the OUTPUT clause
                // returns the updated rows.
                DataSet dataSet = databaseAccessor.ExecuteDataSet(command);
                // (1) Add the tenant worker task history
                // (2) Return whether any non-system task was activated.
                List<WorkerTask> workerTaskList = AddTenantWorkerTaskHistoryWhenStatusChanged(dataSet);

                // AddTenantWorkerTaskHistoryWhenStatusChanged turns the returned rows into
                // WorkerTask objects and records their history. An empty list means no failed task
                // of the requested types existed, so the result is false.
                return workerTaskList.Count > 0;
            }
            catch (DbException dbException)
            {
                // Provider errors are wrapped as a system exception with the database error code;
                // the original DbException is passed along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Updates the system task settings.
        /// </summary>
        /// <param name="systemTaskSettings"></param>
        public void UpdateSystemTaskSettings(WorkerTaskSummary systemTaskSettings)
        {
            // Validate input parameters
            ArgumentValidator.ValidateForNotNull("SystemTaskSettings", systemTaskSettings);
            // Identity must be present, but rows are matched below by tenant code, deployment
            // type, task type and environment name, not by the identity itself.
            ArgumentValidator.ValidateForNotNull("SystemTaskSettings.Identity", systemTaskSettings.Identity);

            // This WorkerTask is not saved. It is used only to compute a due date from operating
            // hours through UpdateDueDateForOperatingTime.
            WorkerTask workerTask = new WorkerTask();

            try
            {
                // PREVIOUS_ACTIVE is set from the same @Active parameter as ACTIVE, so both
                // columns always hold the same value after this update. The WHERE clause can match
                // several rows or none, and no row is inserted when none match.
                string commandString =
                    @"UPDATE WORKER_TASK SET DUE_DATE_TIME = @DueDateTime, ACTIVE = @Active, TAKEN_TIMEOUT_PERIOD_IN_SECS = @TimeoutIntervalInSecs, INTERVAL_PERIOD_IN_SECS = @IntervalPeriodInSecs, START_DATE_TIME = @StartDateTime, 
                                       OP_START_TIME_HOURS = @OperatingStartTimeHours,
                                       OP_START_TIME_MINS = @OperatingStartTimeMinutes, 
                                       OP_END_TIME_HOURS = @OperatingEndTimeHours,
                                       OP_END_TIME_MINS = @OperatingEndTimeMinutes,
                                       PREVIOUS_ACTIVE = @Active
                               WHERE TENANT_CODE = @TenantCode AND DEPLOYMENT_TYPE = @DeployType AND TASK_TYPE = @TaskType AND ENVIRONMENT_NAME = @EnvironmentName";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);

                // The deployment type comes from global settings here, whereas the tenant action
                // methods use GetAssociatedDeploymentType.
                DeploymentIdentity deploymentIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                databaseAccessor.AddInParameter(command, "@DeployType", DbType.Int16,
                                                deploymentIdentity.DeploymentType);

                databaseAccessor.AddInParameter(command, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);

                // TaskType is cast to short to fit the Int16 parameter, as in
                // ActivateFailedNonSystemWorkerTask.
                databaseAccessor.AddInParameter(command, "@TaskType", DbType.Int16, (short)systemTaskSettings.TaskType);
                databaseAccessor.AddInParameter(command, "@EnvironmentName", DbType.String, ApplicationSettings.EnvironmentName);

                // If the task is on demand (In memory), then just add null to the DueDateTime field
                // because only the next available Worker Process will accept the task in order
                // to initialize the database information for retrieval to any worker process.
                if (!systemTaskSettings.InMemory)
                {
                    // Check the start and end operating time
                    if (systemTaskSettings.OperatingStartTime != null && systemTaskSettings.OperatingEndTime != null)
                    {
                        // This branch needs both operating times. UpdateDueDateForOperatingTime
                        // sets the scratch task's DueDateTime from them, and that value becomes
                        // @DueDateTime.
                        workerTask.OperatingStartTime = systemTaskSettings.OperatingStartTime;
                        workerTask.OperatingEndTime = systemTaskSettings.OperatingEndTime;
                        workerTask.UpdateDueDateForOperatingTime();

                        databaseAccessor.AddInParameter(command, "@DueDateTime", DbType.DateTime, workerTask.DueDateTime);

                    }
                    else// If operation time is not defined, explicitly set the DueDateTime property of WorkerTask
                    {
                        // If the Start time of the Task is defined then initialize it as it is
                        if (systemTaskSettings.StartDateTime != null)
                        {
                            // With no operating window, an explicit start time is used unchanged
                            // as the first due time.
                            databaseAccessor.AddInParameter(command, "@DueDateTime", DbType.DateTime, systemTaskSettings.StartDateTime);
                        }
                        else// Else, then give 10 minutes of headroom for the timer activation.
                        {
                            // Uses local server time; a call made at 14:00 writes a due time of
                            // 14:10.
                            databaseAccessor.AddInParameter(command, "@DueDateTime", DbType.DateTime, DateTime.Now.AddMinutes(10));
                        }
                    }
                }
                else
                {
                    // In-memory tasks get no due time. Exactly one @DueDateTime parameter is added
                    // on every path through this if/else.
                    databaseAccessor.AddInParameter(command, "@DueDateTime", DbType.DateTime, null);
                }

                // One @Active parameter feeds both ACTIVE and PREVIOUS_ACTIVE, because the SQL
                // text refers to it twice.
                databaseAccessor.AddInParameter(command, "@Active", DbType.Boolean, systemTaskSettings.Active);
                // TotalSeconds is a double, and Convert.ToInt32 rounds it to the nearest integer,
                // with ties going to the even number: 90.5 seconds is stored as 90 and 91.5 as 92.
                // A value above Int32.MaxValue throws OverflowException, which the catch below
                // turns into a database system exception.
                databaseAccessor.AddInParameter(command, "@TimeoutIntervalInSecs", DbType.Int32, Convert.ToInt32(systemTaskSettings.TimeoutInterval.TotalSeconds, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@IntervalPeriodInSecs", DbType.Int32, Convert.ToInt32(systemTaskSettings.IntervalPeriod.TotalSeconds, CultureInfo.InvariantCulture));
                // StartDateTime is written on every path, including for in-memory tasks whose due
                // time is null.
                databaseAccessor.AddInParameter(command, "@StartDateTime", DbType.DateTime, systemTaskSettings.StartDateTime);

                // Start Operating time
                if (systemTaskSettings.OperatingStartTime.HasValue)
                {
                    // Only the hour and minute are stored. The date part and seconds of
                    // OperatingStartTime are dropped, so 08:30:45 becomes hours 8 and minutes 30.
                    databaseAccessor.AddInParameter(command, "@OperatingStartTimeHours", DbType.Int32, systemTaskSettings.OperatingStartTime.Value.Hour);
                    databaseAccessor.AddInParameter(command, "@OperatingStartTimeMinutes", DbType.Int32, systemTaskSettings.OperatingStartTime.Value.Minute);
                }
                else
                {
                    // Without an operating start time, both columns are cleared to NULL. Because
                    // the due date branch above needs both times, a start time given without an
                    // end time is still stored here, but the due date then comes from
                    // StartDateTime or the ten-minute default.
                    databaseAccessor.AddInParameter(command, "@OperatingStartTimeHours", DbType.Int32, DBNull.Value);
                    databaseAccessor.AddInParameter(command, "@OperatingStartTimeMinutes", DbType.Int32, DBNull.Value);
                }

                // End Operating time
                if (systemTaskSettings.OperatingEndTime.HasValue)
                {
                    // End time is split into hour and minute the same way as the start time.
                    databaseAccessor.AddInParameter(command, "@OperatingEndTimeHours", DbType.Int32, systemTaskSettings.OperatingEndTime.Value.Hour);
                    databaseAccessor.AddInParameter(command, "@OperatingEndTimeMinutes", DbType.Int32, systemTaskSettings.OperatingEndTime.Value.Minute);
                }
                else
                {
                    // Without an operating end time, the end columns are cleared to NULL.
                    databaseAccessor.AddInParameter(command, "@OperatingEndTimeHours", DbType.Int32, DBNull.Value);
                    databaseAccessor.AddInParameter(command, "@OperatingEndTimeMinutes", DbType.Int32, DBNull.Value);
                }

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (Exception ex)
            {
                // This catch takes any exception, not only DbException, so conversion errors
                // raised inside the try also come back as ErrorCode.DatabaseException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }
        }

        /// <summary>
        /// Update the tenant's database bindings.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="tenantDBServerIdentity"></param>
        /// <param name="lastModifiedResource"></param>
        /// <param name="connectionString"></param>
        public void UpdateTenantDBServer(TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity,
                                         string connectionString, ResourceIdentity lastModifiedResource)
        {
            // Validate arguments
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            // connectionString is not validated; only the identities and lastModifiedResource are
            // checked, and lastModifiedResource is not used in the update.
            ArgumentValidator.ValidateForNotNull("tenantDBServerIdentity", tenantDBServerIdentity);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            // Only DbException is translated here; other exceptions, such as those from encryption
            // or id conversion, propagate as they are.
            try
            {
                //Updates the connection to the Tenant DB
                string commandString = @"UPDATE TENANT
                                    SET DB_SERVER_ID = @DBServerId, CONN_STRING = @ConnString
                                    WHERE ID = @TenantId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);

                // Identifiers are held as strings in the model but stored in binary columns, so
                // each one is converted to bytes before binding.
                databaseAccessor.AddInParameter(command, "@DBServerId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(tenantDBServerIdentity.Id));
                // The connection string is encrypted with the tenant id and
                // ApplicationSettings.AesKey as inputs. The parameter variable is overwritten, so
                // only the encrypted form reaches CONN_STRING.
                connectionString = PasswordEncryption.EncryptBasedOnId(connectionString, tenantIdentity.Id, ApplicationSettings.AesKey);
                databaseAccessor.AddInParameter(command, "@ConnString", DbType.String, connectionString);
                databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                // Executes the update against the row whose ID equals the tenant id.
                databaseAccessor.ExecuteNonQuery(command);

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }
        #endregion

        /// <summary>
        /// Gets the server's system session id
        /// </summary>
        /// <returns>The system session id</returns>
        public string GetTenantsSystemSessionId()
        {
            // Stays empty when SERVER_DATA has no rows, so callers get an empty string rather than
            // an exception.
            string systemSessionId = string.Empty;

            string commandString = "SELECT SYSTEM_SESSION_ID FROM SERVER_DATA";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                using (DatabaseReader dr = databaseAccessor.ExecuteReader(command))
                {
                    // Only the first row is read; any further rows in SERVER_DATA are ignored.
                    if (dr.Read())
                    {
                        // The column is cast straight to a byte array. A NULL value arrives as
                        // DBNull, and the cast then throws InvalidCastException, which the
                        // DbException handler below does not catch.
                        systemSessionId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }

            return systemSessionId;
        }

        /// <summary>
        /// Deletes the tenant user sessions
        /// </summary>
        /// <param name="connectionString">Connection string for the tenant</param>
        public void DeleteUserSessions(string connectionString)
        {
            try
            {
                // Uses the connection string supplied by the caller, so the caller chooses which
                // tenant database is cleared.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(connectionString, DatabaseType.SqlServer);

                //Delete the current sessions
                string commandString = @"DELETE FROM AW_LOGGEDON_USER";

                DatabaseCommand deleteCommand = databaseAccessor.GetSqlStringCommand(commandString);

                // The DELETE has no WHERE clause, so every logged-on user row in that database is
                // removed.
                databaseAccessor.ExecuteNonQuery(deleteCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Update the status of workertask.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="tenantStatus"></param>
        public void UpdateTenantEnvironmentWorkerTaskStatus(string connectionString, Int16 tenantStatus)
        {
            try
            {
                // Like DeleteUserSessions, this works on a caller-chosen database rather than
                // TenantDBConnectionString.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(connectionString, DatabaseType.SqlServer);
                // No WHERE clause: the ACTIVE flag of every worker task in that database is
                // changed, with no filter on tenant code or environment.
                string commandString = @"UPDATE WORKER_TASK SET ACTIVE = @Status";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                // The status is inverted. Any positive tenantStatus deactivates all tasks (ACTIVE
                // = 0), and zero or a negative value activates them (ACTIVE = 1); for example, 2
                // gives 0 and 0 gives 1.
                databaseAccessor.AddInParameter(command, "@Status", DbType.Int16, (tenantStatus > 0) ? 0 : 1);
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Update the tenant's storage binding.
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="storageConnectionString"></param>
        public void UpdateTenantStorageConnectionString(TenantIdentity tenantIdentity, string storageConnectionString)
        {
            // Validate arguments
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            // Only DbException is translated; encryption or id conversion errors propagate
            // unchanged.
            try
            {
                //Updates the connection to the Tenant Storage DB
                string commandString = @"UPDATE TENANT
                                    SET STORAGE_CONN_STRING = @STORAGE_CONN_STRING
                                    WHERE ID = @ID";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);

                // Encrypted the same way as the database connection string in
                // UpdateTenantDBServer, with the tenant id and AES key as inputs, so the storage
                // string is stored only in encrypted form.
                storageConnectionString = PasswordEncryption.EncryptBasedOnId(storageConnectionString, tenantIdentity.Id, ApplicationSettings.AesKey);
                databaseAccessor.AddInParameter(command, "@CONN_STRING", DbType.String, storageConnectionString);
                databaseAccessor.AddInParameter(command, "@STORAGE_CONN_STRING", DbType.String, storageConnectionString);
                // The row is matched by the tenant id converted to binary.
                databaseAccessor.AddInParameter(command, "@ID", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                // Executes the update of STORAGE_CONN_STRING for the matched tenant row.
                databaseAccessor.ExecuteNonQuery(command);
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Gets a tenant's serverid.
        /// </summary>
        /// <returns>Id (string) of tenant.</returns>
        public string GetServerId()
        {
            try
            {
                // Returned unchanged when SERVER_DATA is empty.
                string tId = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);
                string commandString = "SELECT SERVER_ID FROM SERVER_DATA";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                using (DatabaseReader dr = databaseAccessor.ExecuteReader(command))
                {
                    // Every row is read and each one overwrites tId, so with several rows the last
                    // one wins. GetTenantsSystemSessionId, by contrast, keeps the first.
                    while (dr.Read())
                    {
                        // As in GetTenantsSystemSessionId, a NULL SERVER_ID would fail the byte
                        // array cast.
                        tId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));
                    }
                }
                return tId;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Adds a tenant action in the database.
        /// </summary>
        /// <param name="tenantAction">The tenant action.</param>
        public void AddTenantAction(TenantAction tenantAction)
        {
            try
            {
                // Validate arguments
                ArgumentValidator.ValidateForNotNull("TenantAction", tenantAction);

                // Fix when updating a server In-Line
                DeleteTenantEnvironmentSpecificTenantAction(tenantAction.TenantIdentity, tenantAction.EnvironmentName);

                // The earlier DeleteTenantEnvironmentSpecificTenantAction call removes this
                // tenant's action for the same environment before the insert, so re-adding an
                // action for that tenant and environment replaces it rather than colliding. The
                // delete and the insert are separate commands.
                string commandString =
                    @"INSERT INTO TENANT_ACTION(TENANT_ID , ACTION_TYPE, STATUS, CREATION_DATE, NEW_DATA_XML, PREVIOUS_DATA_XML , STATUS_MESSAGE, DEPLOYMENT_TYPE, ENVIRONMENT_NAME) 
                              VALUES(@TENANT_ID, @ACTION_TYPE, @STATUS, @CREATION_DATE, @NEW_DATA_XML, @PREVIOUS_DATA_XML, @STATUS_MESSAGE, @DEPLOYMENT_TYPE, @ENVIRONMENT_NAME )";

                // The deployment type is stored with the row so that DeleteTenantAction and
                // UpdateTenantAction, which filter on it, find this record.
                DeploymentIdentity deploymentType = GetAssociatedDeploymentType();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                databaseAccessor.AddInParameter(command, "@TENANT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantAction.TenantIdentity.Id));
                databaseAccessor.AddInParameter(command, "@ACTION_TYPE", DbType.Int16, (Int16)tenantAction.ActionType);
                databaseAccessor.AddInParameter(command, "@STATUS", DbType.Int16, (Int16)tenantAction.Status);
                // The creation date is the server's local time at insert; any CreationDate already
                // on tenantAction is ignored here.
                databaseAccessor.AddInParameter(command, "@CREATION_DATE", DbType.DateTime, DateTime.Now);

                // Tenant data is serialized to XML, and a missing object is stored as SQL NULL
                // rather than as an empty document.
                if (tenantAction.NewTenantData != null)
                {
                    databaseAccessor.AddInParameter(command, "@NEW_DATA_XML", DbType.Xml,
                                                    XmlConverter.ConvertToXml(tenantAction.NewTenantData));
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@NEW_DATA_XML", DbType.Xml, DBNull.Value);
                }

                // Previous tenant data follows the same null rule as the new data.
                if (tenantAction.PreviousTenantData != null)
                {
                    databaseAccessor.AddInParameter(command, "@PREVIOUS_DATA_XML", DbType.Xml,
                                                    XmlConverter.ConvertToXml(tenantAction.PreviousTenantData));
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@PREVIOUS_DATA_XML", DbType.Xml, DBNull.Value);
                }
                databaseAccessor.AddInParameter(command, "@STATUS_MESSAGE", DbType.String, tenantAction.StatusMessage);
                databaseAccessor.AddInParameter(command, "@DEPLOYMENT_TYPE", DbType.Int16, deploymentType.DeploymentType);
                // The environment name is stored as given, and UpdateTenantAction later matches
                // rows on it.
                databaseAccessor.AddInParameter(command, "@ENVIRONMENT_NAME", DbType.String, tenantAction.EnvironmentName);
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                // A primary key or unique constraint violation means a matching action already
                // exists, and it is reported as a user-facing DuplicateTenantAction error. Every
                // other database error becomes a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateTenantAction, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Deletes a tenant action in the database.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        public void DeleteTenantAction(TenantIdentity tenantIdentity)
        {
            try
            {
                // Validate arguments
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                // The Id is also required; the same argument name is reused in both checks.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity.Id);

                DeploymentIdentity deploymentType = GetAssociatedDeploymentType();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);

                // Deletes every action for the tenant under the current deployment type, in all
                // environments, unlike the environment-specific delete used by AddTenantAction.
                string commandString = "DELETE FROM TENANT_ACTION WHERE TENANT_ID = @TENANT_ID AND DEPLOYMENT_TYPE = @DeploymentType";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                databaseAccessor.AddInParameter(command, "@TENANT_ID", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                databaseAccessor.AddInParameter(command, "@DeploymentType", DbType.Int16, deploymentType.DeploymentType);
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Updates a tenant action in the database.
        /// </summary>
        /// <param name="tenantAction">The tenant action.</param>
        public void UpdateTenantAction(TenantAction tenantAction)
        {
            try
            {
                // Validate arguments
                ArgumentValidator.ValidateForNotNull("tenantAction", tenantAction);

                DeploymentIdentity deploymentType = GetAssociatedDeploymentType();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);
                // Rows are matched by tenant, deployment type and environment. If none match,
                // nothing is updated and no row is inserted. Unlike AddTenantAction, CreationDate
                // comes from the caller.
                string commandString = @"UPDATE TENANT_ACTION SET ACTION_TYPE=@ActionType, STATUS=@Status, CREATION_DATE=@CreationDate, NEW_DATA_XML=@NewDataXml, PREVIOUS_DATA_XML=@PreviousDataXml, 
                STATUS_MESSAGE=@StatusMessage WHERE TENANT_ID = @TenantId AND DEPLOYMENT_TYPE = @DeploymentType  AND ENVIRONMENT_NAME = @ENVIRONMENT_NAME";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(tenantAction.TenantIdentity.Id));

                databaseAccessor.AddInParameter(command, "@ActionType", DbType.Int16, (Int16)tenantAction.ActionType);
                databaseAccessor.AddInParameter(command, "@Status", DbType.Int16, (Int16)tenantAction.Status);
                databaseAccessor.AddInParameter(command, "@CreationDate", DbType.DateTime, tenantAction.CreationDate);
                // Both XML values are converted without the null check used in AddTenantAction, so
                // there is no explicit DBNull branch here.
                databaseAccessor.AddInParameter(command, "@NewDataXml", DbType.Xml,
                                                XmlConverter.ConvertToXml(tenantAction.NewTenantData));
                databaseAccessor.AddInParameter(command, "@PreviousDataXml", DbType.Xml,
                                                XmlConverter.ConvertToXml(tenantAction.PreviousTenantData));
                databaseAccessor.AddInParameter(command, "@StatusMessage", DbType.String, tenantAction.StatusMessage);
                databaseAccessor.AddInParameter(command, "@DeploymentType", DbType.Int16, deploymentType.DeploymentType);
                databaseAccessor.AddInParameter(command, "@ENVIRONMENT_NAME", DbType.String, tenantAction.EnvironmentName);
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }
        }

        /// <summary>
        /// Gets the tenant action of the given tenant.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns></returns>
        public TenantAction GetTenantAction(TenantIdentity tenantIdentity)
        {
            // Validate arguments
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            // A fresh action is filled from the rows read below; its TenantIdentity is expected to
            // be non-null, because its Id is assigned directly.
            TenantAction tenantAction = new TenantAction();
            try
            {
                // The query filters only by tenant id, not by deployment type or environment, so
                // several rows can match. The loop below merges them into one action.
                string commandString = @"SELECT 
                                    TENANT_ID,
                                    ACTION_TYPE,
                                    STATUS,
                                    CREATION_DATE,
                                    NEW_DATA_XML,
                                    PREVIOUS_DATA_XML,
                                    STATUS_MESSAGE
                                FROM TENANT_ACTION 
                                WHERE TENANT_ID = @TenantId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString,
                                                                         DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandString);
                databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                // Status messages from all matched rows are joined into this string.
                string statusMessage = string.Empty;
                // Collects the miscellaneous environment data from the new tenant data of every
                // matched row.
                TenantMiscEnvDataCollection tenantMiscEnvDataCollection = new TenantMiscEnvDataCollection();
                using (DatabaseReader dr = databaseAccessor.ExecuteReader(command))
                {
                    // Scalar fields are overwritten on each row, so identity, type, status, date
                    // and both tenant data objects come from the last row read. Status messages
                    // and miscellaneous environment data accumulate across rows; two rows with
                    // messages "A" and "B" give "A", a blank line, then "B".
                    while (dr.Read())
                    {
                        tenantAction.TenantIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));
                        tenantAction.ActionType =
                            (TenantActionType)Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tenantAction.Status =
                            (TenantActionStatus)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        tenantAction.CreationDate = Convert.ToDateTime(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // Tenant New data is the current tenant data on database
                        string newTenantXml = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Deserializes the stored XML into a Tenant; the cast assumes the
                        // converter returns a Tenant for this input.
                        tenantAction.NewTenantData = (Tenant)XmlConverter.ConvertFromXml(newTenantXml, typeof(Tenant));

                        // Only a non-empty collection is merged, so a row without miscellaneous
                        // data adds nothing.
                        if (tenantAction.NewTenantData.TenantMiscEnvDataCollection != null && tenantAction.NewTenantData.TenantMiscEnvDataCollection.Count > 0)
                        {
                            tenantMiscEnvDataCollection.AddRange(tenantAction.NewTenantData.TenantMiscEnvDataCollection);
                        }

                        // Tenant previous data is the tenant data that might have change as tenant compared to the current tenant data on database
                        string previousTenantXml = Convert.ToString(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Previous tenant data is deserialized the same way and also ends up as
                        // the last row's value.
                        tenantAction.PreviousTenantData =
                            (Tenant)XmlConverter.ConvertFromXml(previousTenantXml, typeof(Tenant));

                        // A separator is added only after text that is not blank, so an empty
                        // first message does not produce leading blank lines.
                        if (!string.IsNullOrWhiteSpace(statusMessage))
                        {
                            statusMessage += Environment.NewLine + Environment.NewLine;
                        }

                        statusMessage += Convert.ToString(dr.GetColumnValue(6), CultureInfo.InvariantCulture);
                    }
                }

                // The combined messages replace whatever the last row alone would have given.
                tenantAction.StatusMessage = statusMessage;
                // Replaces the last row's collection with the merged one, so the caller sees
                // miscellaneous data from every matched environment on NewTenantData.
                tenantAction.NewTenantData.TenantMiscEnvDataCollection = tenantMiscEnvDataCollection; // Fix when updating a server In-Line
            }
            catch (DbException dbException)
            {
                // Only DbException is translated; XML conversion or cast errors propagate
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, dbException);
            }

            // Returned as built by the loop and the two assignments above.
            return tenantAction;
        }
    }
}
