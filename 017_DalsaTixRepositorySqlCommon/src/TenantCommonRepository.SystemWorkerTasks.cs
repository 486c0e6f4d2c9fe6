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
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {

        #region Public Methods

        /// <summary>
        /// get connection string of tenant
        /// </summary>
        /// <param name="tenantIdentity">instance of <see cref="TenantIdentity"/></param>
        /// <returns>decrypted connection string of the tenant</returns>
        public string GetTenantConnectionString(TenantIdentity tenantIdentity)
        {
            // Both the identity and its Code must be present, because Code is the only lookup key.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Code", tenantIdentity.Code);

            string connectionString = string.Empty;
            string ivString = string.Empty;

            // Query definition
            string queryDefinition = "SELECT ID, CONN_STRING FROM TENANT WHERE CODE = @TenantCode";

            try
            {
                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(queryDefinition);

                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@TenantCode", DbType.String, tenantIdentity.Code);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    // Only the first row is read. A tenant code is expected to match at most one
                    // TENANT row.
                    if (reader.Read())
                    {
                        // Column indexes follow the SELECT list: index 0 is the binary ID and
                        // index 1 is CONN_STRING. Reordering the query columns means changing
                        // these indexes to match.
                        ivString = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        connectionString = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // An unknown tenant code is reported as TENANT_CODE_INVALID rather than
                        // returning an empty connection string.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.TENANT_CODE_INVALID, null);
                    }
                }

                // Decryption runs after the reader is disposed, so the connection is no longer
                // held. The tenant row's binary ID, read as a string, is passed as the IV argument
                // alongside the shared AES key. Because decryption sits outside the DbException
                // handler's reach, any failure it raises propagates unchanged.
                connectionString = PasswordEncryption.DecryptBasedOnId(connectionString, ivString, ApplicationSettings.AesKey);
            }
            catch (DbException dbException)
            {
                // Only database exceptions are translated to SERVER_ERROR here. Validation and
                // decryption errors reach the caller as raised.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }

            return connectionString;
        }

        /// <summary>
        /// Get password of administrator.
        /// </summary>
        /// <param name="tenant">instance of <see cref="Tenant"/></param>
        /// <returns>password of administrator</returns>
        public string GetTenantAdminPassword(Tenant tenant)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);

            string administratorPassword = string.Empty;

            // Query definition
            const string Query = "SELECT PASSWORD FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";

            try
            {
                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(tenant.ConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Administrator.Id));

                // If no row matches, ExecuteScalar returns null and Convert.ToString turns it into
                // an empty string, so no exception is raised. TrimEnd removes trailing blanks such
                // as fixed-width padding, so "abc   " becomes "abc".
                administratorPassword = Convert.ToString(databaseAccessor.ExecuteScalar(sqlCommand), CultureInfo.InvariantCulture).TrimEnd();
            }
            catch (DbException dbException)
            {
                // Only database errors are wrapped. A null Administrator surfaces as a
                // NullReferenceException instead.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }

            return administratorPassword;
        }

        /// <summary>
        /// Method to retrieve a tenant server settings entity from the tenant connection string.
        /// </summary>
        /// <param name="tenantConnectionString">tenant Connection String</param>
        /// <returns>instance of <see cref="ServerSettingsServerEntity"/></returns>
        public ServerSettingsServerEntity GetTenantServerSettingsServerEntity(string tenantConnectionString)
        {
            // The caller supplies the connection string, so this method works against any tenant
            // database it is given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("tenantConnectionString", tenantConnectionString);

            ServerSettingsServerEntity serverSettings = null;

            // Query definition
            const string Query = "SELECT SERVER_SETTINGS FROM SERVER_DATA WITH (NOLOCK) INNER JOIN KNOWN_SERVERS ON KNOWN_SERVERS.SERVER_ID = SERVER_DATA.SERVER_ID";

            try
            {
                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(tenantConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    // Only the first joined row is used. With no rows, the method returns null, so
                    // callers must handle a missing settings entity.
                    if (reader.Read())
                    {
                        // The stored XML is parsed, and the inner XML of its first element named
                        // after the entity type is deserialized. A document without that element
                        // makes Item(0) null, and the InnerXml access then throws.
                        serverSettings =
                            (ServerSettingsServerEntity)XmlConverter.ConvertFromXml(
                                XmlHelper.GetXmlDocument(
                                    Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture)).SelectNodes(
                                        typeof(ServerSettingsServerEntity).Name).Item(0).InnerXml,
                                        typeof(ServerSettingsServerEntity));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }

            return serverSettings;
        }

        /// <summary>
        /// Updates the password for the tenant administrator on the server.
        /// </summary>
        /// <param name="tenant">instance of <see cref="Tenant"/></param>
        /// <param name="administratorPassword">The password to be placed on the tenant database administrator record.</param>
        /// <returns>true if update successful, false otherwise</returns>
        public bool UpdateTenantAdministratorPassword(Tenant tenant, string administratorPassword)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            // The tenant database connection string is required because the update targets the
            // administrator record in that database.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", tenant.ConnectionString);

            // Query definition
            const string Query = "UPDATE AW_RESOURCE SET PASSWORD =@Password WHERE RESOURCE_ID = @ResourceId";

            try
            {
                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(tenant.ConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@Password", DbType.String, administratorPassword);
                databaseAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenant.Administrator.Id));

                // The method returns true when at least one row changed. An administrator Id with
                // no matching record returns false instead of throwing.
                if (databaseAccessor.ExecuteNonQuery(sqlCommand) > 0)
                {
                    return true;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }

            return false;
        }

        /// <summary>
        /// Deletes the worker tasks of the specified environment for the current deployment type from the worker queue.
        /// </summary>
        /// <param name="tenantIdentity">instance of <see cref="TenantIdentity"/></param>
        /// <param name="environmentName">name of the environment</param>
        public void DeleteAdditionalEnvironmentSystemWorkerTasks(TenantIdentity tenantIdentity, string environmentName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                // Query definition
                const string Query = "DELETE FROM WORKER_TASK WHERE TENANT_CODE = @TenantCode" +
                                        " AND DEPLOYMENT_TYPE = @DeployType" +
                                        " AND ENVIRONMENT_NAME = @Environment "
                                        ;

                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                // The delete is scoped to the current deployment type, so queued tasks belonging
                // to other deployment types for the same tenant stay untouched.
                var deployIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@DeployType", DbType.Int16, deployIdentity.DeploymentType);
                databaseAccessor.AddInParameter(sqlCommand, "@TenantCode", DbType.String, tenantIdentity.Code);
                // Under standard SQL comparison, a null environment name matches no rows, so
                // nothing is deleted.
                databaseAccessor.AddInParameter(sqlCommand, "@Environment", DbType.String, environmentName); 

                // Deleting zero rows is not treated as an error.
                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }
        }

        /// <summary>
        /// Method to remove worker tasks of the given type for the current deployment type by tenant
        /// </summary>
        /// <param name="tenantIdentity"><see cref="TenantIdentity"/> tenant idendtity</param>
        /// <param name="workerTaskType"><see cref="WorkerTaskType"/> worker task type</param>
        public void DeleteWorkerTaskForDeploymentType(TenantIdentity tenantIdentity, WorkerTaskType workerTaskType)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                // Query definition
                const string Query = "DELETE FROM WORKER_TASK WHERE TENANT_CODE = @TenantCode AND DEPLOYMENT_TYPE = @DeploymentType AND TASK_TYPE = @TaskType";

                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@TenantCode", DbType.String, tenantIdentity.Code);

                // Scoping to the current deployment type means each deployment only clears its own
                // tasks of this type.
                var deploymentIdentity = GlobalSettings.GetDeploymentTypeIdentity();
                databaseAccessor.AddInParameter(sqlCommand, "@DeploymentType", DbType.Int16, deploymentIdentity.DeploymentType);
                // The enum is cast to short to match the Int16 parameter type used for TASK_TYPE.
                databaseAccessor.AddInParameter(sqlCommand, "@TaskType", DbType.Int16, (short)workerTaskType);

                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }
        }

        /// <summary>
        /// Add workers tasks based on new schema.
        /// </summary>
        /// <param name="tenantIdentity">New tenant that will get the scheduled tasks.</param>
        /// <param name="environmentName">name of the environment</param>
        public void AddTenantSystemWorkerTasksBasedOnSchema(TenantIdentity tenantIdentity, string environmentName)
        {
            // Each AddWorkerTask call is independent. A database error part-way through leaves the
            // tasks queued before it in place and the rest missing, and the error is reported as
            // SERVER_ERROR.
            try
            {
                // All tasks below share this tenant and environment name. Tasks built without a
                // TimeSpan use whatever schedule WorkerTask's constructor defaults to.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                // Add to-be-deprecate-all-components worker task to worker queue
                WorkerTask workerTask = new WorkerTask(WorkerTaskType.DeprecateAllComponents);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add to-be-deprecate-all-instances worker task to worker queue
                workerTask = new WorkerTask(WorkerTaskType.DeprecateAllInstances);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add to-be-deployed-instances worker task to worker queue
                workerTask = new WorkerTask(WorkerTaskType.ProcessDeployedInstances);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add to-be-undeployed-instances worker task to worker queue
                workerTask = new WorkerTask(WorkerTaskType.ProcessUndeployedInstances, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add to-be-undeployed components worker task to worker queue
                workerTask = new WorkerTask(WorkerTaskType.ProcessUndeployedComponents, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add to-be-deleted from full text catalog
                workerTask = new WorkerTask(WorkerTaskType.MarkDeletedAssetsForFullTextSearch);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add unchanged assets for reindexing in full text catalog
                workerTask = new WorkerTask(WorkerTaskType.MarkUnchangedAssetsForReindexingFullTextSearch);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // 60 * 60 seconds is one hour. Active is set explicitly to true here.
                workerTask = new WorkerTask(WorkerTaskType.TransformExecutedTasks, new TimeSpan(0, 0, 60 * 60));
                workerTask.Active = true;
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                workerTask = new WorkerTask(WorkerTaskType.UpdateContentViewActiveProcesses);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add remove expired work files
                workerTask = new WorkerTask(WorkerTaskType.RemoveExpiredWorkFile);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add workTemp files cleanup
                workerTask = new WorkerTask(WorkerTaskType.RemoveExpiredWorkTemp,new TimeSpan(0,0,60*60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add remove expired file to worker queue
                // Remove expired attachment related files every 2 minutes
                workerTask = new WorkerTask(WorkerTaskType.RemoveRecentlyDeletedAttachmentRelatedFilesForFile,
                                                new TimeSpan(0, 0, 120));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Remove orphaned attachment related files every 2 minutes (inactive)
                workerTask = new WorkerTask(WorkerTaskType.RemoveOrphanedAttachmentRelatedFilesForFile,
                                                new TimeSpan(0, 0, 120));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                // This task is queued but marked inactive, so it is registered without being
                // enabled.
                workerTask.Active = false;
                AddWorkerTask(workerTask);

                // Add ReadWorkFile to work queue
                workerTask = new WorkerTask(WorkerTaskType.ReadWorkFile, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add AnalyzeStatus to work queue
                workerTask = new WorkerTask(WorkerTaskType.AnalyzeStatus, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add worker task to schedule generating specialization instance
                workerTask = new WorkerTask(WorkerTaskType.PopulateSpecializationInstanceTables,
                                                new TimeSpan(0, 0, 3600));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Update AlaNext asset sync every 60 secs
                workerTask = new WorkerTask(WorkerTaskType.UpdateAlanextAssetSync, new TimeSpan(0, 0, 60));

                // 1800 seconds is 30 minutes, the period after which a taken task is treated as
                // timed out.
                workerTask.TakenTimeoutPeriodInSeconds = 1800;
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add worker task to monitor table space
                WorkerTask workerTaskCheckTableSpace = new WorkerTask(WorkerTaskType.CheckTableSpaceForQuarterLock);
                workerTaskCheckTableSpace.TenantIdentity = tenantIdentity;
                workerTaskCheckTableSpace.EnvironmentName = environmentName;
                AddWorkerTask(workerTaskCheckTableSpace);

                //Add worker task to monitor database diskspace
                workerTask = new WorkerTask(WorkerTaskType.CheckDatabaseStatus);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // update statistics every week
                workerTask = new WorkerTask(WorkerTaskType.UpdateStatistics, new TimeSpan(0, 0, 604800));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Defragment database indexes every 60 secs
                workerTask = new WorkerTask(WorkerTaskType.DefragmentIndex, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Collect batch performance every 60 secs
                workerTask = new WorkerTask(WorkerTaskType.PollBatchPerformance, new TimeSpan(0, 0, 60));

                // This task gets the same 30-minute taken timeout (1800 seconds) as the asset sync
                // task.
                workerTask.TakenTimeoutPeriodInSeconds = 1800;
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Broadcast to clean work files every 60 secs
                workerTask = new WorkerTask(WorkerTaskType.CleanWorkFile, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // SQL Server Backup
                workerTask = new WorkerTask(WorkerTaskType.RepeatingBackup, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Process context and queries(content views) every 24 hours.
                workerTask = new WorkerTask(WorkerTaskType.ProcessContentViewQueries, new TimeSpan(0, 0, 86400));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Task to update the registry keys for snapshot, collections, updated in case service needs to go down
                workerTask = new WorkerTask(WorkerTaskType.KeysForSnapshotCollectionsUpdate, new TimeSpan(0, 0, 86400));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Clean Activity Logs every 60 secs
                workerTask = new WorkerTask(WorkerTaskType.AutoDeleteActivityLogs, new TimeSpan(0, 0, 60));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Clean DesignJobs once per 24hrs
                workerTask = new WorkerTask(WorkerTaskType.RemoveStaleDesignJobs, new TimeSpan(0, 0, 86400));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Rebuild assetPublication Table
                workerTask = new WorkerTask(WorkerTaskType.RebuildAssetPublications);
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Daily check to see if the Server Registry Channel needs to be rebuilt
                workerTask = new WorkerTask(WorkerTaskType.ServerRegistryChannelScheduledRebuild, new TimeSpan(0, 0, 86400));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add worker task to update the index statistics
                workerTask = new WorkerTask(WorkerTaskType.UpdateIndexStatistics, new TimeSpan(0, 0, 3600));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);

                // Add worker task to periodically clean up the request log table
                workerTask = new WorkerTask(WorkerTaskType.CleanupRequestLogTable, new TimeSpan(0, 0, 86400));
                workerTask.TenantIdentity = tenantIdentity;
                workerTask.EnvironmentName = environmentName;
                AddWorkerTask(workerTask);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }
        }

        /// <summary>
        /// Registers new transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">New transformation server instance WCF endpoint.</param>
        /// <param name="pushActivityProvider">true is service is activity push provider</param>
        /// <param name="captureDesignProvider">true is service is design capture provider</param>
        public void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider)
        {
            // Only null is rejected. An empty URL would still be inserted.
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);
            try
            {
                // Query definition
                const string Query = "INSERT INTO TRANS_SERVER_INSTANCE (ID, URL, LAST_TIME_ACCESSED, PUSH_ACTIVITY_PROVIDER, CAPTURE_DESIGN_PROVIDER, DEPLOYMENT_NAME) " +
                                       "VALUES (@Id, @Url, @lastaccesses, @pushActivityProvider, @captureDesignProvider, @DeploymentName)";

                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
                databaseAccessor.AddInParameter(sqlCommand, "@Url", DbType.String, serviceUrl);
                // The last-access time is the local server clock, not UTC.
                databaseAccessor.AddInParameter(sqlCommand, "@lastaccesses", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(sqlCommand, "@pushActivityProvider", DbType.Boolean, pushActivityProvider);
                databaseAccessor.AddInParameter(sqlCommand, "@captureDesignProvider", DbType.Boolean, captureDesignProvider);
                // DeploymentName tags the instance with the deployment that registered it.
                databaseAccessor.AddInParameter(sqlCommand, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);

                // SqlException derives from DbException, so its catch must come before the general
                // one. In the reverse order the compiler rejects the unreachable SqlException
                // clause.
                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (SqlException sqlException)
            {
                // in a multi-server environment some of the load exception may be unable to successfully complete the registration as another server added it first
                if (!DatabaseAccessor.IsUniqueConstraintError(sqlException, DatabaseType.SqlServer))
                {
                    // Every SQL error other than a unique-constraint violation is still reported
                    // as SERVER_ERROR.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, sqlException);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }
        }

        /// <summary>
        /// Unregisters the specified transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">Unregistering transformation server instance WCF endpoint.</param>
        public void UnregisterTransformationServerInstance(string serviceUrl)
        {
            // Every row with this exact URL is removed. If none exist, the call completes
            // silently.
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);
            try
            {
                // Query definition
                const string Query = "DELETE FROM TRANS_SERVER_INSTANCE WHERE URL = @Url";

                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@Url", DbType.String, serviceUrl);

                // The number of affected rows is ignored, so unregistering an unknown URL is not
                // an error.
                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }
        }

        /// <summary>
        /// Removes the specified transformation server instance.
        /// </summary>
        /// <param name="id">Transformation server instance id.</param>
        public void RemoveTransformationServerInstance(string id)
        {
            // No argument validation is done here. The id string is only checked indirectly, when
            // it is converted to bytes.
            try
            {
                // Query definition
                const string Query = "DELETE FROM TRANS_SERVER_INSTANCE WHERE ID = @ID";

                // Create database acessor and database command object using generic classes
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(TenantDBConnectionString);
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(Query);

                // Add In parameters
                databaseAccessor.AddInParameter(sqlCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(id));

                // Removing an id that does not exist affects no rows and raises no error.
                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SERVER_ERROR, dbException);
            }
        }

        #endregion Public Methods
    }
}
