/*
 * Stores tenant environment state and runs the worker task queue against the SQL Server tenant
 * database. Each method builds a parameterized SQL string, binds values through a new
 * DatabaseAccessor and executes it in one call. Tenant updates pick their row by binary Id when
 * one is given and by Code otherwise, and non-live environment settings are changed by editing the
 * tenant's DATA_XML document in memory before writing it back whole. Worker tasks change status
 * through single UPDATE ... OUTPUT statements: TakeWorkerTasks claims due rows as Taken with a
 * timeout, CancelWorkerTasks and ResetTimedOutWorkerTasks move Taken rows back, and each passes
 * its OUTPUT rows to AddTenantWorkerTaskHistoryWhenStatusChanged. Every method catches DbException
 * and rethrows it through ExceptionHandler, and two of them turn unique-constraint violations into
 * a user error.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Integration.Common.Xml;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implements ITenantRepository interface. Implements methods that work regardless of what type of database is running.
    ///
    /// Uses the DatabaseAccessor class to execute the SQL statements.
    /// </summary>
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        #region I Tenant Repository Methods

        /// <summary>
        /// Update Tenant's environment status.
        /// </summary>
        /// <param name="tenantIdentity">Tenant identifier.</param>
        /// <param name="tenantStatus">TenantStatus enumeration value.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <param name="ignoreDeployment">if set to <c>true</c> [ignore deployment].</param>
        public void UpdateTenantEnvironmentStatus(
            TenantIdentity tenantIdentity,
            short tenantStatus,
            string environmentName,
            bool ignoreDeployment)
        {
            // The live status is kept in the TENANT.STATUS column, while every other environment's
            // status sits inside the DATA_XML document. The statement is therefore assembled from
            // pieces: a SET clause chosen by environment, then a WHERE clause chosen by which
            // identity field is filled. Once the row is written, the tenant and the new status go
            // to UpdateDatacenterTenantEnvironmentWorkerTasks.
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                // The tenant is read before the UPDATE runs, so the object later handed to
                // UpdateDatacenterTenantEnvironmentWorkerTasks carries the values from before this
                // change.
                var tenant = InternalGetTenant(tenantIdentity);
                var dbAccessor =
                    new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);
                var tenantData = string.Empty;

                var strCmd = "UPDATE TENANT SET ";

                // String == is ordinal and case-sensitive, so only the exact text "live" updates
                // the STATUS column; "Live" would be looked up as an additional environment name.
                if (environmentName == "live")
                {
                    strCmd += "STATUS = @STATUS ";
                }
                else
                {
                    strCmd += "DATA_XML = @DATA_XML ";
                    // The full tenant data is read back so that only the matching environment's
                    // Status node changes and the rest of the document is written back as it was.
                    tenantData = GetTenantData(tenantIdentity);

                    var tdDoc = XmlHelper.GetXmlDocument(tenantData);
                    // The XPath begins with //, so the TenantData element is found at any depth of
                    // the stored document.
                    var additionalEnvs =
                        tdDoc.SelectNodes("//TenantData/AdditionalEnvironments/TenantEnvironment");
                    if (additionalEnvs != null)
                    {
                        foreach (XmlNode additionalEnv in additionalEnvs)
                        {
                            // Because of the break, only the first entry whose
                            // EnvironmentIdentity/Name equals environmentName is changed, and if
                            // none matches the document is saved unchanged. Each entry must
                            // contain EnvironmentIdentity/Name and Status nodes, since the
                            // SelectSingleNode results are dereferenced directly and only
                            // DbException is caught here.
                            if (additionalEnv.SelectSingleNode("EnvironmentIdentity/Name").InnerText ==
                                environmentName)
                            {
                                // The status is stored as enum text: a defined TenantStatus value
                                // becomes its member name, while an undefined number such as 99 is
                                // written as "99" by Enum.ToString.
                                additionalEnv.SelectSingleNode("Status").InnerText =
                                    ((TenantStatus)tenantStatus).ToString();
                                break;
                            }
                        }
                    }

                    // OuterXml serializes the edited document, and this string is what gets bound
                    // to @DATA_XML further down.
                    tenantData = tdDoc.OuterXml;
                }

                // This test and the one guarding the parameter binding below must stay identical,
                // or the clause would name a parameter that was never added. Id is used whenever
                // it is non-empty, and Code only when Id is null or empty.
                if (!string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    strCmd += " WHERE ID = @ID ";
                }
                else
                {
                    strCmd += " WHERE CODE = @CODE ";
                }

                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);

                if (!string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    // The Id arrives as a string and is converted by
                    // BinaryConverter.ConvertStringToByte because the ID column is compared as
                    // binary.
                    dbAccessor. AddInParameter(
                            command,
                            "@ID",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                }
                else
                {
                    dbAccessor.AddInParameter(
                        command,
                        "@CODE",
                        DbType.String,
                        tenantIdentity.Code);
                }

                dbAccessor.AddInParameter(
                    command,
                    "@STATUS",
                    DbType.Int16,
                    tenantStatus);

                // This uses the same condition as the SET clause choice above, so @DATA_XML is
                // bound only when the statement contains the DATA_XML assignment.
                if (environmentName != "live")
                {
                    dbAccessor. AddInParameter(command, "@DATA_XML", DbType.String, tenantData);
                }

                dbAccessor.ExecuteNonQuery(command);

                // This runs only after ExecuteNonQuery returns without an exception, so worker
                // tasks are adjusted only once the tenant row has been written; ignoreDeployment
                // is passed through unchanged.
                UpdateDatacenterTenantEnvironmentWorkerTasks(
                    tenant,
                    tenantStatus,
                    environmentName,
                    ignoreDeployment);
            }
            catch (DbException e)
            {
                // A unique-constraint violation is mapped to the user error
                // TenantNameAlreadyExists. Any other DbException becomes a DatabaseError system
                // exception, with the original exception passed along.
                if (DatabaseAccessor.
                        IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.TenantNameAlreadyExists, e);
                }

                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Update Tenant's environment database setting.
        /// </summary>
        /// <param name="tenantIdentity">Tenant identifier.</param>
        /// <param name="tenantEnvironment">Tenant Environment.</param>
        public void UpdateTenantEnvironmentSeparateDB(
            TenantIdentity tenantIdentity,
            EnvironmentIdentity tenantEnvironment)
        {
            // This method writes only the DATA_XML column and calls no worker task method. It
            // marks one additional environment as using a separate database.
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("tenantEnvironment", tenantEnvironment);

                var dbAccessor =
                    new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);
                // The document is loaded whole so that only the SeparateDatabase node of the
                // matched environment changes before the full XML is written back.
                var tenantData = GetTenantData(tenantIdentity);

                var tdDoc = XmlHelper.GetXmlDocument(tenantData);
                var additionalEnvs =
                    tdDoc.SelectNodes("//TenantData/AdditionalEnvironments/TenantEnvironment");
                if (additionalEnvs != null)
                {
                    foreach (XmlNode additionalEnv in additionalEnvs)
                    {
                        // Only the first entry with an exactly equal name is changed. When nothing
                        // matches, the same XML is still written back, and entries must contain
                        // EnvironmentIdentity/Name and SeparateDatabase nodes.
                        if (additionalEnv.SelectSingleNode("EnvironmentIdentity/Name").InnerText ==
                            tenantEnvironment.Name)
                        {
                            // The lowercase "true" is the xs:boolean text form. This method only
                            // ever sets the flag and never writes "false".
                            additionalEnv.SelectSingleNode("SeparateDatabase").InnerText = "true";
                            break;
                        }
                    }
                }

                tenantData = tdDoc.OuterXml;

                var strCmd = "UPDATE TENANT SET DATA_XML = @DATA_XML ";

                // This is the same identity rule as the status update: a non-empty Id selects by
                // binary ID, otherwise Code is used, and the parameter binding below repeats the
                // test.
                if (!string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    strCmd += " WHERE ID = @ID ";
                }
                else
                {
                    strCmd += " WHERE CODE = @CODE ";
                }

                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);

                if (!string.IsNullOrEmpty(tenantIdentity.Id))
                {
                    dbAccessor. AddInParameter(
                            command,
                            "@ID",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                }
                else
                {
                    dbAccessor.AddInParameter(
                        command,
                        "@CODE",
                        DbType.String,
                        tenantIdentity.Code);
                }

               dbAccessor. AddInParameter(command, "@DATA_XML", DbType.String, tenantData);

                dbAccessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                // No unique-constraint check is made here, so every DbException becomes a
                // DatabaseError system exception.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Update tenant's connection string.
        /// </summary>
        /// <param name="tenantIdentity">Tenant identifier.</param>
        /// <param name="connectionString">Connection string to encrypt and store.</param>
        public void UpdateTenantConnectionString(
            TenantIdentity tenantIdentity,
            string connectionString)
        {
            // The row is matched by Id only, with no Code fallback, so tenantIdentity.Id must be
            // set even though only the object itself is validated.
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                var dbAccessor =
                    new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);

                const string strCmd = "UPDATE TENANT SET CONN_STRING=@connectionString WHERE ID = @ID ";
                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);

                dbAccessor.AddInParameter(
                    command,
                    "@ID",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                // The connection string passes through PasswordEncryption.EncryptBasedOnId with
                // the tenant Id and ApplicationSettings.AesKey as inputs, and only the encrypted
                // result is bound to @connectionString.
                var encryptedCS = PasswordEncryption.EncryptBasedOnId(connectionString, tenantIdentity.Id, ApplicationSettings.AesKey);
                dbAccessor. AddInParameter(
                    command, "@connectionString", DbType.String, encryptedCS);

                dbAccessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                // This maps errors the same way as the status update: a unique-constraint
                // violation becomes TenantNameAlreadyExists, and anything else becomes
                // DatabaseError.
                if (DatabaseAccessor.
                        IsUniqueConstraintError(e, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.TenantNameAlreadyExists, e);
                }

                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Take Worker Tasks.
        /// </summary>
        /// <param name="filter">Worker Task filter.</param>
        /// <returns>Returns Worker tasks.</returns>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Required")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            Justification = "This is needed")]
        public WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter)
        {
            ArgumentValidator.ValidateForNotNull("filter", filter);
            var tenantWorkerTasks = new WorkerTaskCollection();

            try
            {
                // The claim is one statement. The inner SELECT picks up to @MaxNumberOfTasks due
                // IDs, earliest DUE_DATE_TIME first, and the outer UPDATE marks them Taken and
                // returns their new values through OUTPUT INSERTED. READPAST skips rows locked by
                // other transactions and UPDLOCK holds update locks, so concurrent callers claim
                // different rows. For example, a period of 300 seconds and a current time of
                // 10:00:00 give a TAKEN_TIMEOUT_DATE_TIME of 10:05:00.
                var strCmd =
                     "UPDATE WORKER_TASK SET STATUS = @TakenStatus, TAKEN_DATE_TIME = @CurrentDateTime,\r\n                               TAKEN_TIMEOUT_DATE_TIME = DATEADD(second, TAKEN_TIMEOUT_PERIOD_IN_SECS, @CurrentDateTime) \r\n                               OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, \r\n                               INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL,\r\n                               INSERTED.TENANT_CODE, INSERTED.INTERVAL_PERIOD_IN_SECS, INSERTED.ENVIRONMENT_NAME,\r\n                               INSERTED.OP_START_TIME_HOURS, INSERTED.OP_START_TIME_MINS, INSERTED.OP_END_TIME_HOURS, INSERTED.OP_END_TIME_MINS,\r\n                               INSERTED.TAKEN_TIMEOUT_PERIOD_IN_SECS, INSERTED.TAKEN_DATE_TIME, INSERTED.STATUS\r\n                               FROM WORKER_TASK WITH (ROWLOCK, READPAST, UPDLOCK)\r\n                               WHERE ID IN (SELECT TOP(@MaxNumberOfTasks) (ID) FROM WORKER_TASK WITH\r\n                               (ROWLOCK, READPAST, UPDLOCK)\r\n                               WHERE STATUS =@TaskStatus AND ACTIVE = @ActiveStatus {0} AND DUE_DATE_TIME <= @CurrentDateTime AND DEPLOYMENT_TYPE = @DeployType {1} {2} {3}\r\n                               ORDER BY DUE_DATE_TIME)";

                var systemLevelCmd = string.Empty;
                // SystemLevel is a nullable flag. Null adds no condition and returns both kinds of
                // task, true restricts to SYSTEM_LEVEL = 1, and false restricts to 0; the literals
                // are constants, so they are inlined rather than bound.
                if (filter.SystemLevel != null)
                {
                    systemLevelCmd = (bool)filter.SystemLevel ?
                        " AND SYSTEM_LEVEL = 1 " : " AND SYSTEM_LEVEL = 0 ";
                }

                var taskTypeCmd = string.Empty;
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    // GenerateWorkerTaskType builds the task type clause, and its text has to
                    // refer to @TaskType1, @TaskType2 and so on, the names bound later in the
                    // order of filter.TaskType. A null or empty list leaves {1} empty, so no type
                    // restriction applies.
                    taskTypeCmd = this.GenerateWorkerTaskType(filter.TaskType) + " ";
                }

                var excludeTypeCmd = string.Empty;
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    // Excluded types follow the same arrangement, and their parameters are bound
                    // later as @ExcludeType1 onward.
                    excludeTypeCmd = this.GenerateWorkerTaskExclude(filter.ExcludeType);
                }

                var tenantCode = string.Empty;
                if (!string.IsNullOrEmpty(filter.TenantCode))
                {
                    // No leading space is needed here because the template already separates {3}
                    // from {2} with a space.
                    tenantCode = "AND TENANT_CODE = @TenantCode";
                }

                // The fragments fill {0} through {3} in this order: system level, task types,
                // exclusions, tenant code. The template holds no other braces, which string.Format
                // would otherwise treat as placeholders.
                strCmd = string.Format(
                    CultureInfo.InvariantCulture,
                    strCmd,
                    systemLevelCmd,
                    taskTypeCmd,
                    excludeTypeCmd,
                    tenantCode);

                var dbAccessor =
                    new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);
                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);

                dbAccessor.AddInParameter(
                    command,
                    "@TakenStatus",
                    DbType.Int16,
                    WorkerTaskStatus.Taken);

                // DateTime.Now reads this process's local clock. One value serves as
                // TAKEN_DATE_TIME, as the timeout base and in the due test, so a row due exactly
                // at this instant is included.
                dbAccessor.AddInParameter(
                    command,
                    "@CurrentDateTime",
                    DbType.DateTime,
                    DateTime.Now);

                // A value of zero gives TOP(0), which selects and updates no rows.
                dbAccessor.AddInParameter(
                    command,
                    "@MaxNumberOfTasks",
                    DbType.Int32,
                    filter.MaxNumberOfTasks);

                dbAccessor.AddInParameter(
                    command,
                    "@ActiveStatus",
                    DbType.Int16,
                    WorkerTaskActiveStatus.Active);

                // Only rows whose DEPLOYMENT_TYPE matches this process's deployment type are
                // claimed. AddWorkerTask stores the value from the same GlobalSettings call, so
                // tasks are picked up under the deployment type that created them.
                var deploymentTypeIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                dbAccessor.AddInParameter(command,
                    "@DeployType",
                    DbType.Int16,
                    deploymentTypeIdentity.DeploymentType);

                // With IgnoreWorkerTasks set, rows in Failed status are claimed instead of Active
                // ones. In that mode ResetTimedOutWorkerTasks sends timed-out
                // BrowseWorkerTaskOnSite rows back to Failed, where this query finds them again.
                if (ApplicationSettings.IgnoreWorkerTasks)
                {
                    dbAccessor.AddInParameter(
                        command,
                        "@TaskStatus",
                        DbType.Int16,
                        WorkerTaskStatus.Failed);
                }
                else
                {
                    dbAccessor.AddInParameter(
                        command,
                        "@TaskStatus",
                        DbType.Int16,
                        WorkerTaskStatus.Active);
                }

                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    // Numbering starts at 1 here, whereas CancelWorkerTasks starts at 0. For
                    // example, types A and B become @TaskType1 and @TaskType2, and the generated
                    // clause must use the same names.
                    var i = 1;
                    foreach (var workerTaskType in filter.TaskType)
                    {
                        dbAccessor.AddInParameter(command,
                            "@TaskType" + i.ToString(CultureInfo.InvariantCulture),
                            DbType.Int16,
                            (short)workerTaskType);
                        i++;
                    }
                }

                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    // Exclusions get their own counter from 1, so @TaskType1 and @ExcludeType1 can
                    // both exist without clashing.
                    var i = 1;
                    foreach (var workerTaskType in filter.ExcludeType)
                    {
                        dbAccessor.AddInParameter(command,
                            "@ExcludeType" + i.ToString(CultureInfo.InvariantCulture),
                            DbType.Int16,
                            (short)workerTaskType);
                        i++;
                    }
                }

                if (!string.IsNullOrEmpty(filter.TenantCode))
                {
                    // This is bound under exactly the condition that added the {3} fragment, so
                    // the parameter and the clause appear together or not at all.
                    dbAccessor.AddInParameter(command, "@TenantCode", DbType.String, filter.TenantCode);
                }

                // ExecuteDataSet is needed because the UPDATE returns rows through OUTPUT. Those
                // rows already carry STATUS Taken, and AddTenantWorkerTaskHistoryWhenStatusChanged
                // turns them into the returned collection.
                var dataSet = dbAccessor.ExecuteDataSet(command);
                tenantWorkerTasks = this.AddTenantWorkerTaskHistoryWhenStatusChanged(dataSet);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }

            return tenantWorkerTasks;
        }

        /// <summary>
        /// Complete Worker Task.
        /// </summary>
        /// <param name="workerTaskToComplete">Worker Task to complete.</param>
        /// <param name="newWorkerTask">New Worker Task to add after completion.</param>
        public void CompleteWorkerTask(WorkerTask workerTaskToComplete, WorkerTask newWorkerTask)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTaskToComplete", workerTaskToComplete);
                ArgumentValidator.ValidateForNotNull("newWorkerTask", newWorkerTask);

                // Both tasks must be non-null. The work is delegated to UpdateWorkerTaskToActive,
                // and only a DbException from it is translated here.
                this.UpdateWorkerTaskToActive(workerTaskToComplete, newWorkerTask);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Cancel Worker Tasks that have been "taken".
        /// </summary>
        /// <param name="workerTasksToCancel">Worker Tasks to cancel.</param>
        /// <returns>int</returns>
        public int CancelWorkerTasks(WorkerTaskIdentityCollection workerTasksToCancel)
        {
            // The return value is the number of tasks this call actually reset; ids that are
            // unknown or no longer Taken are left alone and not counted.
            var ret = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTasksToCancel", workerTasksToCancel);

                var index = 0;

                // This builds the IN list: three ids give "@TaskId0 , @TaskId1 , @TaskId2". The
                // separator is added only while index is below Count, so no trailing comma
                // remains.
                var sb = new StringBuilder();
                foreach (var workerTaskIdentity in workerTasksToCancel)
                {
                    sb.Append("@TaskId" + index.ToString(CultureInfo.InvariantCulture));
                    index++;

                    if (index < workerTasksToCancel.Count)
                    {
                        sb.Append(" , ");
                    }
                }

                // An empty collection skips the database and returns 0, since an empty IN () list
                // would not be valid SQL.
                if (workerTasksToCancel.Count > 0)
                {
                    // STATUS = @TakenStatus limits the reset to rows still Taken, so a task
                    // already reset by timeout is not touched again. An id listed twice still
                    // updates its row once.
                    var strCmd =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "UPDATE WORKER_TASK SET STATUS = @ActiveStatus, TAKEN_DATE_TIME = NULL, TAKEN_TIMEOUT_DATE_TIME = NULL \r\n                                           OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, \r\n                                           INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL,\r\n                                           INSERTED.TENANT_CODE, INSERTED.INTERVAL_PERIOD_IN_SECS, INSERTED.ENVIRONMENT_NAME,\r\n                                           INSERTED.OP_START_TIME_HOURS, INSERTED.OP_START_TIME_MINS, INSERTED.OP_END_TIME_HOURS, INSERTED.OP_END_TIME_MINS,\r\n                                           INSERTED.TAKEN_TIMEOUT_PERIOD_IN_SECS, INSERTED.TAKEN_DATE_TIME, INSERTED.STATUS\r\n                                           WHERE ID IN ({0}) AND STATUS = @TakenStatus",
                            sb.ToString());

                    var dba = new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);
                    var cmd = dba.GetSqlStringCommand(strCmd);

                    var paramIndex = 0;
                    // This second pass walks the same collection in the same order, numbered from
                    // 0, so each placeholder in the IN list receives its matching id.
                    foreach (var workerTaskIdentity in workerTasksToCancel)
                    {
                        dba.AddInParameter(
                            cmd,
                            "@TaskId" + paramIndex.ToString(CultureInfo.InvariantCulture),
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(workerTaskIdentity.Id));
                        paramIndex++;
                    }

                    dba.AddInParameter(
                        cmd,
                        "@ActiveStatus",
                        DbType.Int16,
                        WorkerTaskStatus.Active);

                    dba.AddInParameter(
                        cmd,
                        "@TakenStatus",
                        DbType.Int16,
                        WorkerTaskStatus.Taken);

                    var dataSet = dba.ExecuteDataSet(cmd);
                    // The count comes from the OUTPUT rows as returned by the helper, that is, the
                    // rows this statement changed.
                    ret = this.AddTenantWorkerTaskHistoryWhenStatusChanged(dataSet).Count;
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }

            return ret;
        }

        /// <summary>
        /// Add Worker Task.
        /// </summary>
        /// <param name="workerTask">Worker task to add.</param>
        public void AddWorkerTask(WorkerTask workerTask)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

                // The caller's object gets a new id before insertion, so any id it held is
                // replaced, and the stored id can be read from workerTask.Identity.Id afterwards.
                workerTask.Identity.Id = BinaryConverter.GenerateGuid();

                // @Active fills both ACTIVE and PREVIOUS_ACTIVE, so a new row starts with the two
                // values equal.
                const string strCmd =
                    "INSERT INTO WORKER_TASK(ID, NAME, TASK_TYPE, CREATED_DATE_TIME, \r\n                                    DUE_DATE_TIME, SYSTEM_LEVEL, STATUS, TAKEN_TIMEOUT_PERIOD_IN_SECS, INTERVAL_PERIOD_IN_SECS, \r\n                                    START_DATE_TIME, ACTIVE, DATA_XML, TENANT_CODE, DEPLOYMENT_TYPE, ENVIRONMENT_NAME, PREVIOUS_ACTIVE) \r\n                                    VALUES (@TaskId, @Name, @TaskType, @CreatedDateTime,\r\n                                    @DueDateTime, @SystemLevel, @Status, @TakenTimeoutPeriodInSeconds, @IntervalPeriodInSecs, \r\n                                    @StartDateTime, @Active, @DataXml, @TenantCode, @DeployType, @Environment, @Active)";

                var dbAccessor =
                    new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);
                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);

                dbAccessor.AddInParameter(command,
                    "@TaskId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(workerTask.Identity.Id));

                // NAME stores the enum member name and TASK_TYPE the numeric value of the same
                // TaskType.
                dbAccessor.AddInParameter(
                    command,
                    "@Name",
                    DbType.String,
                    workerTask.TaskType.ToString());
                dbAccessor.AddInParameter(
                    command,
                    "@TaskType",
                    DbType.Int16,
                    (short)workerTask.TaskType);
                // The creation time comes from this process's local clock, not from the task
                // object.
                dbAccessor.AddInParameter(
                    command,
                    "@CreatedDateTime",
                    DbType.DateTime,
                    DateTime.Now);
                dbAccessor.AddInParameter(
                    command,
                    "@DueDateTime",
                    DbType.DateTime,
                    workerTask.DueDateTime);
                dbAccessor.AddInParameter(command,
                    "@SystemLevel",
                    DbType.Int16,
                    workerTask.SystemLevel ? 1 : 0);
                dbAccessor.AddInParameter(command,
                    "@Status",
                    DbType.Int16,
                    workerTask.Status);
                dbAccessor.AddInParameter(command,
                    "@TakenTimeoutPeriodInSeconds",
                    DbType.Int32,
                    workerTask.TakenTimeoutPeriodInSeconds);
                // A null or empty DataXML is stored as SQL NULL rather than as an empty string.
                dbAccessor.AddInParameter(
                    command,
                    "@DataXml",
                    DbType.Xml,
                    (!string.IsNullOrEmpty(workerTask.DataXML)) ? (object)workerTask.DataXML : DBNull.Value);
                // A task without a tenant identity gets a NULL TENANT_CODE. Such a row matches
                // TakeWorkerTasks only when no TenantCode filter is given, because TENANT_CODE =
                // @TenantCode is never true for NULL.
                dbAccessor.AddInParameter(
                    command,
                    "@TenantCode",
                    DbType.String,
                    (workerTask.TenantIdentity == null) ? DBNull.Value : (object)workerTask.TenantIdentity.Code);

                var identity = GlobalSettings.GetDeploymentTypeIdentity();
                dbAccessor.AddInParameter(command,
                    "@DeployType",
                    DbType.Int16,
                    identity.DeploymentType);

                dbAccessor.AddInParameter(command,
                    "@Environment",
                    DbType.String,
                    workerTask.EnvironmentName);
                dbAccessor.AddInParameter(
                    command,
                    "@IntervalPeriodInSecs",
                    DbType.Int32,
                    workerTask.IntervalPeriodInSeconds);
                dbAccessor.AddInParameter(
                    command,
                    "@StartDateTime",
                    DbType.DateTime,
                    workerTask.StartDateTime);
                dbAccessor.AddInParameter(
                    command,
                    "@Active",
                    DbType.Boolean,
                    workerTask.Active);

                dbAccessor.ExecuteNonQuery(command);
                var collection = new WorkerTaskCollection();
                collection.Add(workerTask);
                // History is recorded only after the insert succeeds. The single task is wrapped
                // in a collection because AddTenantSystemWorkerTaskHistory takes a collection.
                this.AddTenantSystemWorkerTaskHistory(collection);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Reset timed out Worker Tasks.
        /// </summary>
        public void ResetTimedOutWorkerTasks()
        {
            try
            {
                // A row stays Taken until something changes it. This statement frees rows whose
                // TAKEN_TIMEOUT_DATE_TIME, set by TakeWorkerTasks, is at or before now, and clears
                // both taken timestamps so the rows can be claimed again.
                var strCmd =
                    "UPDATE WORKER_TASK SET STATUS = @ActiveStatus, TAKEN_DATE_TIME = NULL,\r\n                                TAKEN_TIMEOUT_DATE_TIME = NULL \r\n                               OUTPUT INSERTED.ID, INSERTED.TASK_TYPE, INSERTED.DATA_XML, \r\n                               INSERTED.CREATED_DATE_TIME, INSERTED.DUE_DATE_TIME, INSERTED.SYSTEM_LEVEL,\r\n                               INSERTED.TENANT_CODE, INSERTED.INTERVAL_PERIOD_IN_SECS, INSERTED.ENVIRONMENT_NAME,\r\n                               INSERTED.OP_START_TIME_HOURS, INSERTED.OP_START_TIME_MINS, INSERTED.OP_END_TIME_HOURS, INSERTED.OP_END_TIME_MINS,\r\n                               INSERTED.TAKEN_TIMEOUT_PERIOD_IN_SECS, INSERTED.TAKEN_DATE_TIME, INSERTED.STATUS\r\n                               WHERE STATUS = @TakenStatus AND TAKEN_TIMEOUT_DATE_TIME <= @CurrentDateTime";

                var dbAccessor =
                    new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);

                if (ApplicationSettings.IgnoreWorkerTasks)
                {
                    // The condition is appended after the existing WHERE terms. In
                    // IgnoreWorkerTasks mode only BrowseWorkerTaskOnSite rows are reset, and they
                    // are reset to Failed, the status TakeWorkerTasks looks for in that mode.
                    strCmd += " AND TASK_TYPE = @TaskType";
                }

                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);

                dbAccessor.AddInParameter(
                    command,
                    "@TakenStatus",
                    DbType.Int16,
                    WorkerTaskStatus.Taken);

                // This test must match the one that appended the TASK_TYPE condition, or the
                // statement would reference an unbound @TaskType.
                if (ApplicationSettings.IgnoreWorkerTasks)
                {
                    dbAccessor.AddInParameter(
                        command,
                        "@ActiveStatus",
                        DbType.Int16,
                        WorkerTaskStatus.Failed);

                    dbAccessor.AddInParameter(
                        command,
                        "@TaskType",
                        DbType.Int16,
                        (short)WorkerTaskType.BrowseWorkerTaskOnSite);
                }
                else
                {
                    dbAccessor.AddInParameter(
                        command,
                        "@ActiveStatus",
                        DbType.Int16,
                        WorkerTaskStatus.Active);
                }

                dbAccessor.AddInParameter(
                    command,
                    "@CurrentDateTime",
                    DbType.DateTime,
                    DateTime.Now);
                // The same DateTime.Now comparison as TakeWorkerTasks applies: a row whose timeout
                // equals this instant is reset.
                var dataSet = dbAccessor.ExecuteDataSet(command);
                // The returned collection is not used; the OUTPUT rows matter here only for the
                // history helper.
                this.AddTenantWorkerTaskHistoryWhenStatusChanged(dataSet);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Delete Tenant.
        /// </summary>
        /// <param name="tenantIdentity">Tenant identifier.</param>
        public void DeleteTenant(TenantIdentity tenantIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                // Worker tasks are removed through DeleteTenantWorkerTasks before the TENANT row.
                // No transaction is opened in this method, so the two deletes are separate
                // database calls.
                this.DeleteTenantWorkerTasks(tenantIdentity);

                const string strCmd = "DELETE FROM TENANT WHERE ID = @TenantId";

                var dbAccessor =
                    new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);
                // The tenant row is matched by Id only, so an identity carrying just a Code
                // deletes no tenant row.
                dbAccessor.AddInParameter(
                    command,
                    "@TenantId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                dbAccessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }
        }

        /// <summary>
        /// Get Tenant Statuses.
        /// </summary>
        /// <param name="tenantIdentity">Tenant identifier.</param>
        /// <returns>TenantStatuses</returns>
        public TenantStatuses GetTenantStatuses(TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            // Unlike the update methods, this lookup uses Code only and requires it to be
            // non-empty; Id is ignored.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Code", tenantIdentity.Code);

            var statuses = new TenantStatuses();
            // Unknown is what the caller receives when no tenant has this code, and
            // AdditionalEnvironmentStatuses then keeps whatever the TenantStatuses constructor
            // set.
            statuses.LiveStatus = TenantStatus.Unknown;

            const string strCmd = "SELECT STATUS, DATA_XML FROM TENANT WHERE CODE = @TenantCode";

            try
            {
                var dbAccessor =
                    new DatabaseAccessor(TenantDBConnectionString, DatabaseType.SqlServer);
                var command =
                    dbAccessor.GetSqlStringCommand(strCmd);
                dbAccessor.AddInParameter(
                    command,
                    "@TenantCode",
                    DbType.String,
                    tenantIdentity.Code);

                // The using block disposes the reader even if the conversion or deserialization
                // below throws.
                using (var dbReader = dbAccessor.ExecuteReader(command))
                {
                    // Only the first returned row is read.
                    if (dbReader.Read())
                    {
                        // Column 0 is STATUS and column 1 is DATA_XML, following the SELECT list.
                        // STATUS goes through Int16, matching the DbType.Int16 used when the
                        // status is written.
                        statuses.LiveStatus = (TenantStatus)Convert.ToInt16(
                            dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // The whole DATA_XML is deserialized into TenantData, whereas the update
                        // methods edit XML nodes directly.
                        var tenantData = (TenantData)XmlConverter.
                            ConvertFromXml(
                            Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.
                            InvariantCulture),
                            typeof(TenantData));

                        // The status collection is built only when at least one additional
                        // environment exists; otherwise the property keeps its initial value.
                        if (tenantData.AdditionalEnvironments != null &&
                            tenantData.AdditionalEnvironments.Count > 0)
                        {
                            var statusCollection = new AdditionalEnvironmentStatusCollection();
                            foreach (var tenantEnvironment in
                                     tenantData.AdditionalEnvironments)
                            {
                                // Four fields are copied per environment, and the entries are
                                // added in the order stored in the tenant data.
                                var additionalEnvStatus = new AdditionalEnvironmentStatus();
                                additionalEnvStatus.EnvironmentIdentity =
                                    tenantEnvironment.EnvironmentIdentity;
                                additionalEnvStatus.Status = tenantEnvironment.Status;
                                additionalEnvStatus.UpgradeStatus = tenantEnvironment.UpgradeStatus;
                                additionalEnvStatus.AssociatedDeploymentName =
                                    tenantEnvironment.AssociatedDeploymentName;
                                statusCollection.Add(additionalEnvStatus);
                            }

                            statuses.AdditionalEnvironmentStatuses =
                                statusCollection;
                        }
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseError, e);
            }

            return statuses;
        }

        #endregion
    }
}
