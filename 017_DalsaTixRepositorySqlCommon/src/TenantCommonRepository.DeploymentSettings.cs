/*
 * Reads and updates tenant-database records for message connector pools, deployments, tenant
 * actions, worker tasks and service profiles, and turns the datacenter server settings XML into
 * typed configuration objects. The query methods each create their own DatabaseAccessor on the
 * tenant connection string, except UpdateWorkerTaskStatus, which uses the main connection string.
 * Each one binds values as command parameters, reads rows into new model objects, and returns
 * them. Every method converts a DbException into a system exception with
 * ErrorCode.DatabaseExecutionError, and lets other exception types pass through unchanged. The
 * three settings readers take their XML from GetDatacenterServerSettings, and the worker-task
 * methods limit rows by tenant code and by the deployment type from
 * GlobalSettings.GetDeploymentTypeIdentity.
 */
namespace DalsaTix.Repository.SqlCommon
{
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
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Model.Users;

    /// <summary>
    /// Provides methods to tenant repo
    /// </summary>
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        /// <summary>
        /// Gets the Message Connector Pool.
        /// </summary>
        /// <param name="poolIdentity">The Message Connector Pool identity</param>
        /// <returns>Message Connector Pool</returns>
        public MessageConnectorPool GetMessageConnectorPoolByName(MessageConnectorPoolIdentity poolIdentity)
        {
            // The result stays null unless a row matches the name, so callers must check for null
            // when the pool does not exist.
            MessageConnectorPool messageConnectorPool = null;
            try
            {
                // Validation runs inside the try, but it is not a DbException, so its failure
                // reaches the caller unwrapped.
                ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);

                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                const string query = @"SELECT ID, NAME, SETTINGS_XML
                               FROM MESSAGE_CONNECTOR_POOL 
                                WHERE NAME = @NAME ";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, poolIdentity.Name);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read. If several pools share the name, the others are
                    // ignored, and the order among them is not defined because the query has no
                    // ORDER BY.
                    if (databaseReader.Read())
                    {
                        messageConnectorPool = new MessageConnectorPool();
                        // The binary ID column is cast to byte[] and turned into the string form
                        // stored in the identity. A NULL ID would make this cast throw
                        // InvalidCastException.
                        messageConnectorPool.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        messageConnectorPool.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        var serializedMessageConnectorPool = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // SETTINGS_XML holds the serialized connector collection, and XmlConverter
                        // rebuilds it as an ImportMessageConnectorCollection. STATUS is not
                        // selected here, so Status keeps the value a new MessageConnectorPool
                        // starts with.
                        messageConnectorPool.MessageConnectorCollection = (ImportMessageConnectorCollection)XmlConverter.ConvertFromXml(serializedMessageConnectorPool, typeof(ImportMessageConnectorCollection));
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return messageConnectorPool;
        }

        /// <summary>
        /// Gets the message connector pools.
        /// </summary>
        /// <returns>Message Connector Pools</returns>
        public MessageConnectorPoolCollection GetMessageConnectorPools()
        {
            // The collection is created before the query, so an empty table yields an empty
            // collection rather than null.
            var messageConnectorPools = new MessageConnectorPoolCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                // Rows come back sorted by NAME, so callers receive pools in alphabetical order as
                // the database collates them.
                const string query = @"SELECT ID, NAME, SETTINGS_XML, STATUS
                               FROM MESSAGE_CONNECTOR_POOL ORDER BY NAME";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        var messageConnectorPool = new MessageConnectorPool();
                        messageConnectorPool.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        messageConnectorPool.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        var serializedMessageConnectorPool = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        messageConnectorPool.MessageConnectorCollection = (ImportMessageConnectorCollection)XmlConverter.ConvertFromXml(serializedMessageConnectorPool, typeof(ImportMessageConnectorCollection));
                        // STATUS is converted to Int16 and then cast to the enum. The stored
                        // number must match a MessageConnectorPoolStatus value, and C# does not
                        // reject numbers with no named member.
                        messageConnectorPool.Status = (MessageConnectorPoolStatus)(short)Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        messageConnectorPools.Add(messageConnectorPool);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return messageConnectorPools;
        }

        /// <summary>
        /// Gets the message connector pools identity.
        /// </summary>
        /// <returns>Message Connector Pool Identity</returns>
        public MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities()
        {
            // This is a lighter version of GetMessageConnectorPools: it reads only ID and NAME and
            // skips XML deserialization, in the same NAME order.
            var messageConnectorPoolIdentities = new MessageConnectorPoolIdentityCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                const string query = @"SELECT ID, NAME
                               FROM MESSAGE_CONNECTOR_POOL ORDER BY NAME";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        var messageConnectorPoolIdentity = new MessageConnectorPoolIdentity();
                        messageConnectorPoolIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        messageConnectorPoolIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        messageConnectorPoolIdentities.Add(messageConnectorPoolIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return messageConnectorPoolIdentities;
        }

        /// <summary>
        /// Gets the message connector pools last modified information.
        /// </summary>
        /// <returns>Message Connector Pool Identity</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public LatestImportConnections GetLatestMessageConnectorPoolsInfo()
        {
            var latestImportConnections = new LatestImportConnections();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                var queryBuilder = new StringBuilder();
                // An aggregate query with no GROUP BY always returns exactly one row. For an empty
                // table, COUNT gives 0 and MAX gives NULL.
                queryBuilder.Append("SELECT COUNT(ID), MAX(LAST_MODIFIED_DATE) FROM MESSAGE_CONNECTOR_POOL");

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryBuilder.ToString());
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Read therefore succeeds even when there are no pools. The branch guards only
                    // against an unexpected empty result.
                    if (databaseReader.Read())
                    {
                        latestImportConnections.Total = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // A NULL MAX, meaning no pools or no dates recorded, becomes a null
                        // LastModifiedDate instead of a conversion error. For example, with 3
                        // rows, Total is 3 and the date is the latest of the three.
                        latestImportConnections.LastModifiedDate = Convert.IsDBNull(databaseReader.GetColumnValue(1)) ? null : (DateTime?)Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return latestImportConnections;
        }

        /// <summary>
        /// Gets the Telemetry OptOut flag
        /// </summary>
        /// <returns>Flag</returns>
        public bool IsTelemetryOptOutSettingEnabled()
        {
            // The default is false, so missing settings, an empty string or an absent element all
            // report that telemetry opt-out is not enabled.
            bool telemetryOptOut = false;
            try
            {
                string dbData = GetDatacenterServerSettings();
                if (!string.IsNullOrEmpty(dbData))
                {
                    XmlDocument serverConfig = new XmlDocument();
                    // Malformed settings make LoadXml throw XmlException, which the DbException
                    // handler below does not catch.
                    serverConfig.LoadXml(dbData);
                    // The "//" XPath searches the whole document and returns the first
                    // TelemetryDataOptOut element in document order.
                    XmlNode telemetryNode = serverConfig.SelectSingleNode("//TelemetryDataOptOut");

                    if (telemetryNode != null)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case, with
                        // surrounding whitespace. Any other text throws FormatException to the
                        // caller.
                        telemetryOptOut = bool.Parse(telemetryNode.InnerText);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return telemetryOptOut;
        }

        /// <summary>
        /// Gets the Notification settings.
        /// </summary>
        /// <returns>Notification</returns>
        public LogonNotification GetNotificationSettings()
        {
            // With no settings or no LogonNotification element, the method returns a
            // LogonNotification with default property values, not null.
            var notification = new LogonNotification();
            try
            {
                string dbData = GetDatacenterServerSettings();
                if (!string.IsNullOrEmpty(dbData))
                {
                    XmlDocument serverConfig = new XmlDocument();
                    serverConfig.LoadXml(dbData);

                    // The element is located anywhere in the settings document, and the first
                    // match in document order is used.
                    XmlNode notificationNode = serverConfig.SelectSingleNode("//LogonNotification");
                    if (notificationNode != null)
                    {
                        // These XPath expressions start with ".//" and so search only beneath the
                        // found node; the first matching element within it is used. A missing child element makes
                        // SelectSingleNode return null and InnerText throws
                        // NullReferenceException, which is not caught here.
                        notification.Title = notificationNode.SelectSingleNode(".//Title").InnerText;
                        notification.Description = notificationNode.SelectSingleNode(".//Description").InnerText;
                        // DisplayForAllTenants must hold text that bool.Parse accepts, or a
                        // FormatException escapes this method.
                        notification.DisplayForAllTenants = bool.Parse(notificationNode.SelectSingleNode(".//DisplayForAllTenants").InnerText);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return notification;
        }

        /// <summary>
        /// Gets the setup configuration.
        /// </summary>
        /// <returns>setup configuration</returns>
        public AutoUpgradeConfiguration GetAutoUpgradeConfiguration()
        {
            // As with the other settings readers, an empty settings string or a missing
            // AutoUpgradeConfiguration element yields a default-valued configuration.
            var configuration = new AutoUpgradeConfiguration();
            try
            {
                string dbData = GetDatacenterServerSettings();
                if (!string.IsNullOrEmpty(dbData))
                {
                    XmlDocument serverConfig = new XmlDocument();
                    serverConfig.LoadXml(dbData);

                    // The variable name is reused from the notification reader, but it holds the
                    // AutoUpgradeConfiguration element.
                    XmlNode notificationNode = serverConfig.SelectSingleNode("//AutoUpgradeConfiguration");
                    if (notificationNode != null)
                    {
                        // Child lookups use ".//" and therefore search only beneath this node.
                        // A missing element throws NullReferenceException, and
                        // a non-boolean flag text makes bool.Parse throw FormatException; neither
                        // is translated by the DbException handler.
                        configuration.UserName = notificationNode.SelectSingleNode(".//UserName").InnerText;
                        // The Password element is required, because a missing one throws here. Its
                        // text is decrypted only when it is non-empty, so an empty password leaves
                        // configuration.Password at its default.
                        if (!string.IsNullOrEmpty(notificationNode.SelectSingleNode(".//Password").InnerText))
                        {
                            // The stored text is decrypted with the two key values shown, and the
                            // plain result is placed on the configuration. A failure inside
                            // Decrypt is not a DbException, so it passes through unwrapped.
                            configuration.Password = DalsaTix.Common.Security.PasswordEncryption.Decrypt(notificationNode.SelectSingleNode(".//Password").InnerText, "<FIRST_LAYER_KEY>", ApplicationSettings.AesKey);
                        }

                        configuration.SetupPath = notificationNode.SelectSingleNode(".//SetupPath").InnerText;
                        // Both flags are parsed strictly, so each element must be present and hold
                        // text that bool.Parse accepts.
                        configuration.IsSecuredConnection = bool.Parse(notificationNode.SelectSingleNode(".//IsSecuredConnection").InnerText);
                        configuration.IsSilentUpgrade = bool.Parse(notificationNode.SelectSingleNode(".//IsSilentUpgrade").InnerText);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return configuration;
        }

        /// <summary>
        /// Adds the deployment.
        /// </summary>
        public void AddDeployment()
        {
            try
            {
                // A newly constructed DeploymentSummary is passed on, so the stored deployment
                // gets whatever values that object starts with.
                this.InternalAddDeployment(new DeploymentSummary());
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }
        }

        /// <summary>
        /// Saves the deployment.
        /// </summary>
        /// <param name="deploymentSummary">
        /// The deployment summary.
        /// </param>
        public void SaveDeployment(DeploymentSummary deploymentSummary)
        {
            // Validation runs before the try, so a null summary fails with the validator's
            // exception and never reaches InternalAddDeployment.
            ArgumentValidator.ValidateForNotNull("deploymentSummary", deploymentSummary);
            try
            {
                // This shares the same insert path as AddDeployment; only the source of the
                // summary differs.
                this.InternalAddDeployment(deploymentSummary);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }
        }

        /// <summary>
        /// Gets the associated deployment type.
        /// </summary>
        /// <returns>
        /// DeploymentIdentity.
        /// </returns>
        public DeploymentIdentity GetAssociatedDeploymentType()
        {
            // This default identity is returned only when no DEPLOYMENT row has the configured
            // name.
            DeploymentIdentity deploymentIdentity = new DeploymentIdentity();

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                const string Query = @"SELECT TYPE_ID, NAME
                               FROM DEPLOYMENT WHERE NAME = @DeploymentName";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(Query);

                // The lookup key is ApplicationSettings.DeploymentName, so the result depends on
                // that configuration value and not on any argument.
                databaseAccessor.AddInParameter(databaseCommand, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // The first matching row is returned at once from inside the using block,
                        // and the reader is still disposed as the method leaves.
                        return new DeploymentIdentity
                        {
                            DeploymentType = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture),
                            DeploymentName = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture)
                        };
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return deploymentIdentity;
        }

        /// <summary>
        /// Gets the tenant actions for the given tenant.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>TenantActionCollection.</returns>
        public TenantActionCollection GetTenantActions(TenantIdentity tenantIdentity)
        {
            // The null check runs before the try, so its exception is never wrapped as a database
            // error.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            TenantActionCollection tenantActions = new TenantActionCollection();
            try
            {
                // There is no ORDER BY, so actions arrive in the order the server returns them,
                // not necessarily by CREATION_DATE.
                const string Query = @"SELECT TENANT_ID, ACTION_TYPE, STATUS, CREATION_DATE, NEW_DATA_XML, PREVIOUS_DATA_XML, STATUS_MESSAGE, ENVIRONMENT_NAME
                               FROM TENANT_ACTION 
                               WHERE TENANT_ID = @TenantId";

                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(Query);
                // The tenant ID string is converted back to bytes because TENANT_ID is bound as a
                // binary parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        TenantAction tenantAction = new TenantAction();
                        tenantAction.TenantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // ACTION_TYPE and STATUS go through Int16 before the enum cast. Their
                        // stored numbers must match TenantActionType and TenantActionStatus
                        // values.
                        tenantAction.ActionType = (TenantActionType)(short)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tenantAction.Status = (TenantActionStatus)(short)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        tenantAction.CreationDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        var newDataXml = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // NEW_DATA_XML and PREVIOUS_DATA_XML are each turned into a full Tenant,
                        // giving the state after and before the action.
                        tenantAction.NewTenantData = (Tenant)XmlConverter.ConvertFromXml(newDataXml, typeof(Tenant));

                        var previousDataXml = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        tenantAction.PreviousTenantData = (Tenant)XmlConverter.ConvertFromXml(previousDataXml, typeof(Tenant));

                        tenantAction.StatusMessage = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        tenantAction.EnvironmentName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        tenantActions.Add(tenantAction);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return tenantActions;
        }

        /// <summary>
        /// Gets the integration server worker tasks.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Worker tasks.</returns>
        public WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter)
        {
            // Validation runs outside the try, so a null filter is not reported as a database
            // error.
            ArgumentValidator.ValidateForNotNull("filter", filter);

            WorkerTaskCollection workerTasks = new WorkerTaskCollection();
            try
            {
                // Placeholder {0} takes an optional task-type condition and {1} an optional
                // exclusion condition. The fixed conditions restrict rows to active,
                // tenant-matching, deployment-matching, system-level tasks. WITH (NOLOCK) reads
                // without shared locks, so rows from uncommitted transactions can appear.
                string query = @" SELECT ID, TASK_TYPE, DATA_XML, 
                                CREATED_DATE_TIME, DUE_DATE_TIME, SYSTEM_LEVEL, INTERVAL_PERIOD_IN_SECS, OP_START_TIME_HOURS, OP_START_TIME_MINS, OP_END_TIME_HOURS, OP_END_TIME_MINS
                                FROM WORKER_TASK WITH (NOLOCK) WHERE ACTIVE = @ActiveStatus {0} {1} AND TENANT_CODE = @TenantCode AND DEPLOYMENT_TYPE = @DeployType
                                 AND SYSTEM_LEVEL = 1";

                // Both fragments default to empty strings, so an absent or empty list leaves its
                // placeholder blank and adds no condition.
                string workertaskTypeIn = string.Empty;
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    workertaskTypeIn = this.GenerateWorkerTaskType(filter.TaskType) + " ";
                }

                string excludeTaskTypeIn = string.Empty;
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    excludeTaskTypeIn = this.GenerateWorkerTaskExclude(filter.ExcludeType);
                }

                // The fragments are inserted before the command is built. All values, including
                // each listed task type, are still bound below as parameters.
                query = string.Format(CultureInfo.InvariantCulture, query, workertaskTypeIn, excludeTaskTypeIn);
                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@ActiveStatus", DbType.Int16, WorkerTaskActiveStatus.Active);
                databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, filter.TenantCode);
                // The deployment type comes from global settings rather than the filter, so only
                // tasks of the current deployment type are returned.
                DeploymentIdentity objDepIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                databaseAccessor.AddInParameter(databaseCommand, "@DeployType", DbType.Int16, objDepIdentity.DeploymentType);

                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    // Parameters are named @TaskType1, @TaskType2 and so on, in list order. For
                    // [A, B] this binds @TaskType1=A and @TaskType2=B, so the fragment placed at
                    // {0} must use these names.
                    int counter = 1;
                    foreach (WorkerTaskType taskType in filter.TaskType)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@TaskType" + counter.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)taskType);
                        counter++;
                    }
                }

                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    // Exclusions follow the same numbering, @ExcludeType1 onward, and the counter
                    // restarts at 1 because the prefix differs.
                    int counter = 1;
                    foreach (WorkerTaskType excludeTaskType in filter.ExcludeType)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@ExcludeType" + counter.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)excludeTaskType);
                        counter++;
                    }
                }

                DataSet dsWorkerTasks = databaseAccessor.ExecuteDataSet(databaseCommand);
                if (dsWorkerTasks != null)
                {
                    // Only the first table of the DataSet is read. Its rows are mapped by column
                    // position in the SELECT list, so reordering the columns breaks the indexes
                    // used below.
                    foreach (DataRow dr in dsWorkerTasks.Tables[0].Rows)
                    {
                        WorkerTask workerTask = new WorkerTask();
                        workerTask.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr[0]);
                        // Unboxing with (short) needs TASK_TYPE to arrive as a 16-bit integer. A
                        // different stored type throws InvalidCastException.
                        workerTask.TaskType = (WorkerTaskType)(short)dr[1];
                        if (dr[2] != DBNull.Value)
                        {
                            // DATA_XML is optional. When it is NULL, DataXML keeps its default
                            // value.
                            workerTask.DataXML = dr[2].ToString();
                        }

                        workerTask.CreatedDateTime = (DateTime)dr[3];
                        workerTask.IsInMemoryTask = true;
                        // SystemLevel can be set to true without reading the column, because the
                        // query already keeps only rows with SYSTEM_LEVEL = 1.
                        workerTask.SystemLevel = true;
                        // INTERVAL_PERIOD_IN_SECS must be a non-null int, because unboxing DBNull
                        // or another numeric type throws InvalidCastException.
                        workerTask.IntervalPeriodInSeconds = (int)dr[6];

                        if (!dr.IsNull(7))
                        {
                            // Only the time of day matters, so the date is fixed at 1900-01-01.
                            // For example, hours 8 and minutes 30 give 08:30. Only the hours
                            // column is checked for NULL; a NULL minutes column would fail the
                            // unboxing, and hours outside 0–23 throw ArgumentOutOfRangeException.
                            workerTask.OperatingStartTime = new DateTime(1900, 1, 1, (short)dr[7], (short)dr[8], 0);
                        }

                        if (!dr.IsNull(9))
                        {
                            // The end time is built the same way from the end-hours and
                            // end-minutes columns, and it stays unset when the end hours are NULL.
                            workerTask.OperatingEndTime = new DateTime(1900, 1, 1, (short)dr[9], (short)dr[10], 0);
                        }

                        workerTasks.Add(workerTask);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return workerTasks;
        }

        /// <summary>
        /// Updates the worker Task ActiveStatus.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="workerTaskType">The worker task type.</param>
        /// <param name="workerTaskActiveStatus">The active status.</param>
        public void UpdateWorkerTaskActiveStatus(Tenant tenant, WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus)
        {
            // The tenant is required because its Code limits the update to that tenant's rows.
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                // ACTIVE and PREVIOUS_ACTIVE are both set to the same value. The update touches
                // every row that matches the task type, tenant code and deployment type, and
                // touches nothing if none match.
                const string Query = "UPDATE WORKER_TASK SET ACTIVE = @Status, PREVIOUS_ACTIVE = @Status WHERE TASK_TYPE = @taskType and TENANT_CODE = @tenant_code and DEPLOYMENT_TYPE = @DEPLOYMENT_TYPE";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(Query);
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, (short)workerTaskActiveStatus);
                // The enum is converted to Int16 to match the smallint parameter, and the
                // deployment type is again taken from global settings.
                databaseAccessor.AddInParameter(databaseCommand, "@taskType", DbType.Int16, Convert.ToInt16(workerTaskType, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@tenant_code", DbType.String, tenant.Code);
                DeploymentIdentity objDepIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                databaseAccessor.AddInParameter(databaseCommand, "@DEPLOYMENT_TYPE", DbType.Int16, objDepIdentity.DeploymentType);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }
        }

        /// <summary>
        /// Updates the worker Task ActiveStatus.
        /// </summary>
        /// <param name="workerTaskType">The worker task type.</param>
        /// <param name="workerTaskActiveStatus">The active status.</param>
        public void UpdateWorkerTaskStatus(WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus)
        {
            try
            {
                // This runs against the main database rather than the tenant database.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // There is no tenant or deployment condition, so every WORKER_TASK row of the
                // given type in the main database receives the new status.
                const string Query = "UPDATE WORKER_TASK SET ACTIVE = @Status, PREVIOUS_ACTIVE = @Status WHERE TASK_TYPE = @taskType ";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(Query);
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, (short)workerTaskActiveStatus);
                databaseAccessor.AddInParameter(databaseCommand, "@taskType", DbType.Int16, Convert.ToInt16(workerTaskType, CultureInfo.InvariantCulture));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }
        }

        /// <summary>
        /// Gets the deployment core worker ServiceProfile.
        /// </summary>
        /// <returns>The Service Profile settings.</returns>
        public MachineCoreWorkerServiceProfile GetDeploymentCoreWorkerServiceProfile()
        {
             // A profile object is always returned. Its Profile is null when the configured
             // deployment has no linked core-worker service profile.
             MachineCoreWorkerServiceProfile profile = new MachineCoreWorkerServiceProfile();
            try
            {
                // The inner join returns a row only when the named deployment exists and its
                // COREWORKER_SERVICE_PROFILE_ID matches a SERVICE_PROFILE row.
                // SP.LAST_MODIFIED_DATE is qualified because both tables may have that column.
                const string Query = @"SELECT SETTINGS_XML, SP.LAST_MODIFIED_DATE FROM SERVICE_PROFILE SP INNER JOIN DEPLOYMENT ON SP.ID = DEPLOYMENT.COREWORKER_SERVICE_PROFILE_ID WHERE  DEPLOYMENT.NAME = @DeploymentName ";

                var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(Query);

                databaseAccessor.AddInParameter(databaseCommand, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // Convert.ToString turns a NULL SETTINGS_XML into an empty string, so Trim
                        // does not fail. The XML is trimmed before it is deserialized into a
                        // CoreWorkerServiceProfile.
                        var serializedMachineProfile = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        profile.Profile = (CoreWorkerServiceProfile)XmlConverter.ConvertFromXml(serializedMachineProfile, typeof(CoreWorkerServiceProfile));
                        profile.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Profile is set to null explicitly so callers can tell "no profile found"
                        // from a loaded profile.
                        profile.Profile = null;
                    }

                    // The refresh interval is filled on both branches, so callers get a polling
                    // interval even when no profile exists. It is fetched while the reader is
                    // still open.
                    profile.ServiceProfileRefreshInSeconds = this.GetServiceProfileRefreshInterval();
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseExecutionError, ex);
            }

            return profile;
        }
    }
}
