using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Core.Tenants
{
    /// <summary>
    /// Read persisted information about a tenant
    /// </summary>
    public class TenantReader
    {
        /// <summary>
        /// Gets the tenant to upgrade.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>returns the tenant to upgrade</returns>
        public Tenant GetTenantToUpgrade(TenantIdentity tenantIdentity)
        {
            // Always overwritten inside the scope, so the caller gets exactly what the repository
            // returns, including null.
            Tenant tenant = null;

            // Suppress runs the read outside any ambient transaction, so a caller's open
            // transaction neither enlists nor blocks it. Disposal restores the caller's ambient
            // transaction. Every method in this class follows the same pattern.
            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenant = RepositoryFactory.CreateTenantRepository().GetTenantToUpgrade(tenantIdentity);
                // With Suppress there is no transaction to commit, so Complete only marks the
                // scope done. If the repository throws, Complete is skipped and the exception
                // leaves through the using block after the scope is disposed.
                conScope.Complete();
            }

            return tenant;
        }

        /// <summary>
        /// Gets the tenant.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>returns the tenant</returns>
        public Tenant GetTenant(TenantIdentity tenantIdentity)
        {
            Tenant tenant = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Same suppressed read as GetTenantToUpgrade, but through a different repository
                // query.
                tenant = RepositoryFactory.CreateTenantRepository().GetTenant(tenantIdentity);
                conScope.Complete();
            }

            return tenant;
        }

        /// <summary>
        /// Gets the tenants.
        /// </summary>
        /// <returns>returns a collection of Tenants</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public TenantCollection GetTenants()
        {
            // This empty collection is discarded once the repository call returns. If the
            // repository returns null, null is returned, not this instance. The same holds for
            // every method below that starts with a new object.
            TenantCollection tenants = new TenantCollection();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Replaces the empty collection created above.
                tenants = RepositoryFactory.CreateTenantRepository().GetTenants();
                conScope.Complete();
            }

            return tenants;
        }

        /// <summary>
        /// Gets the tenant capture settings.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>returns the capture settings for a tenant</returns>
        public string GetCaptureSettings(string connectionString)
        {
            // Overwritten by the repository result, so string.Empty is not a guaranteed fallback.
            string captureSettings = string.Empty;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The connection string selects which database is read, independent of any tenant
                // identity.
                captureSettings = RepositoryFactory.CreateTenantRepository().GetCaptureSettings(connectionString);
                conScope.Complete();
            }

            return captureSettings;
        }

        /// <summary>
        /// Gets the taldero database version on schema based.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>returns the version of the database</returns>
        public string GetTaldeRoDatabaseVersionOnSchemaBased(string connectionString, string schema)
        {
            string version = string.Empty;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both the connection string and the schema are passed through unchecked to the
                // repository.
                version = RepositoryFactory.CreateTenantRepository().GetTaldeRoDatabaseVersionOnSchemaBased(connectionString, schema);
                conScope.Complete();
            }

            return version;
        }

        /// <summary>
        /// Gets the taldero product version based on schema.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="schema">The schema.</param>
        /// <returns></returns>
        public string GetTaldeRoProductVersionBasedOnSchema(string connectionString, string schema)
        {
            string version = string.Empty;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                version = RepositoryFactory.CreateTenantRepository().GetTaldeRoProductVersionBasedOnSchema(connectionString, schema);
                conScope.Complete();
            }

            return version;
        }

        /// <summary>
        /// Gets the data base status.
        /// </summary>
        /// <returns>returns the status of the tenant</returns>
        public TenantStatuses GetTenantStatuses(TenantIdentity tenantIdentity)
        {
            // Validated before the scope is opened, so a null identity fails without creating a
            // repository or touching the database.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            TenantStatuses statuses;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                statuses = RepositoryFactory.CreateTenantRepository().GetTenantStatuses(tenantIdentity);
                conScope.Complete();
            }

            return statuses;
        }

        /// <summary>
        /// Gets the tenant connection string.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>returns the tenant's database connection string</returns>
        public string GetTenantConnectionString(TenantIdentity tenantIdentity)
        {
            // Validated before any database access. The returned connection string is used
            // directly by callers such as the connection-string-based readers in this class.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            string connectionString;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                connectionString = RepositoryFactory.CreateTenantRepository().GetTenantConnectionString(tenantIdentity);
                conScope.Complete();
            }

            return connectionString;
        }

        /// <summary>
        /// Gets the tenant admin password.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <returns>returns the tenant's admin password</returns>
        public string GetTenantAdminPassword(Tenant tenant)
        {
            // A null tenant is rejected here, before the repository is created.
            ArgumentValidator.ValidateForNotNull("tenant", tenant);

            string adminPassword;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                adminPassword = RepositoryFactory.CreateTenantRepository().GetTenantAdminPassword(tenant);
                conScope.Complete();
            }

            return adminPassword;
        }

        /// <summary>
        /// Gets the system tasks.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public WorkerTaskSummaryCollection GetSystemTasks()
        {
            WorkerTaskSummaryCollection systemTasks = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                systemTasks = RepositoryFactory.CreateTenantRepository().GetSystemTasks();
                conScope.Complete();
            }

            return systemTasks;
        }

        /// <summary>
        /// Gets the failed non system tasks.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public FailedNonSystemTasksCollection GetFailedNonSystemTasks()
        {
            FailedNonSystemTasksCollection failedNonSystemTasksCollection = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                failedNonSystemTasksCollection = RepositoryFactory.CreateTenantRepository().GetFailedNonSystemTasks();
                conScope.Complete();
            }

            return failedNonSystemTasksCollection;
        }

        /// <summary>
        /// Gets the system task settings.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns></returns>
        public SystemTaskSettings GetSystemTaskSettings(WorkerTaskIdentity identity)
        {
            // The name passed here is the one reported in the validation failure, and it is not
            // the parameter's own name.
            ArgumentValidator.ValidateForNotNull("WorkerTaskIdentity", identity);

            SystemTaskSettings settings = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                settings = RepositoryFactory.CreateTenantRepository().GetSystemTaskSettings(identity);
                conScope.Complete();
            }

            return settings;
        }

        /// <summary>
        /// Determines whether [is System worked task exists] [the specified tenant code].
        /// </summary>
        /// <param name="tenantCode">The tenant code.</param>
        /// <param name="workerTask">The worker task.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <returns>
        ///   <c>true</c> if [is System worked task exists] [the specified tenant code]; otherwise, <c>false</c>.
        /// </returns>
        public bool DoesSystemWorkerTaskExists(string tenantCode, WorkerTask workerTask, string environmentName)
        {
            bool doesExist = false;
            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The existence check is not tied to the caller's transaction, so a later insert
                // by the caller may still race with another writer.
                doesExist = RepositoryFactory.CreateTenantRepository().DoesSystemWorkerTaskExists(tenantCode, workerTask, environmentName);
                conScope.Complete();
            }
            return doesExist;
        }

        /// <summary>
        /// Determines whether [is tenant online] [the specified tenant identity].
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <returns>
        ///   <c>true</c> if [is tenant online] [the specified tenant identity]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTenantOnline(TenantIdentity tenantIdentity, string environmentName)
        {
            bool isTenantOnline = false;
            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The answer is read outside the caller's transaction, so it reflects committed
                // state at the time of the read, not uncommitted changes the caller may have made.
                isTenantOnline = RepositoryFactory.CreateTenantRepository().IsTenantOnline(tenantIdentity, environmentName);
                conScope.Complete();
            }
            return isTenantOnline;
        }

        /// <summary>
        /// Retries to check if Is tenant online
        /// </summary>
        /// <param name="tenantIdentity"></param>
        /// <param name="environmentName"></param>
        public void RetryIsTenantOnline(TenantIdentity tenantIdentity, string environmentName)
        {
            // Nothing is returned. Any outcome of the retry is either a side effect in the
            // repository or an exception.
            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateTenantRepository().RetryIsTenantOnline(tenantIdentity, environmentName);
                conScope.Complete();
            }
        }

        /// <summary>
        /// Gets the server id.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not required")]
        public string GetServerId()
        {
            string serverId = string.Empty;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                serverId = RepositoryFactory.CreateTenantRepository().GetServerId();
                conScope.Complete();
            }

            return serverId;
        }

        /// <summary>
        /// Gets the tenant server settings server entity.
        /// </summary>
        /// <param name="tenantConnectionString">The tenant connection string.</param>
        /// <returns></returns>
        public ServerSettingsServerEntity GetTenantServerSettingsServerEntity(string tenantConnectionString)
        {
            ServerSettingsServerEntity serverSettings = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Reads from the database named by the given connection string rather than from
                // the configured one.
                serverSettings = RepositoryFactory.CreateTenantRepository().GetTenantServerSettingsServerEntity(tenantConnectionString);
                conScope.Complete();
            }

            return serverSettings;
        }

        /// <summary>
        /// Gets the capture storage settings.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public CaptureStorageSettings GetCaptureStorageSettings()
        {
            CaptureStorageSettings captureStorageSettings = new CaptureStorageSettings();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                captureStorageSettings = RepositoryFactory.CreateTenantRepository().GetCaptureStorageSettings();
                conScope.Complete();
            }

            return captureStorageSettings;
        }

        /// <summary>
        /// Does the tenant have designer access.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns></returns>
        public bool DoesTenantHaveDesignerAccess(TenantIdentity tenantIdentity)
        {
            bool hasAccess = false;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                hasAccess = RepositoryFactory.CreateTenantRepository().DoesTenantHaveDesignerAccess(tenantIdentity);
                conScope.Complete();
            }

            return hasAccess;
        }

        /// <summary>
        /// Gets the message connector pools.
        /// </summary>
        /// <returns></returns>
        public MessageConnectorPoolCollection GetMessageConnectorPools()
        {
            MessageConnectorPoolCollection pools;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                pools = RepositoryFactory.CreateTenantRepository().GetMessageConnectorPools();
                conScope.Complete();
            }

            return pools;
        }

        /// <summary>
        /// Gets the message connector pool.
        /// </summary>
        /// <param name="poolIdentity">The pool identity.</param>
        public MessageConnectorPool GetMessageConnectorPool(MessageConnectorPoolIdentity poolIdentity)
        {
            MessageConnectorPool pool;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The pool identity is not validated here.
                pool = RepositoryFactory.CreateTenantRepository().GetMessageConnectorPool(poolIdentity);
                conScope.Complete();
            }

            return pool;
        }

        /// <summary>
        /// Gets the message connector pool identities.
        /// </summary>
        public MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities()
        {
            MessageConnectorPoolIdentityCollection identities;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                identities = RepositoryFactory.CreateTenantRepository().GetMessageConnectorPoolIdentities();
                conScope.Complete();
            }

            return identities;
        }

        /// <summary>
        /// Gets the latest message connector pools info.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public LatestImportConnections GetLatestMessageConnectorPoolsInfo()
        {
            LatestImportConnections connections = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                connections = RepositoryFactory.CreateTenantRepository().GetLatestMessageConnectorPoolsInfo();
                conScope.Complete();
            }

            return connections;
        }

        /// <summary>
        /// Determines whether [is telemetry opt out setting enabled].
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Must be method")]
        public bool IsTelemetryOptOutSettingEnabled()
        {
            bool isTelemetryOptOutSettingEnabled = false;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isTelemetryOptOutSettingEnabled = RepositoryFactory.CreateTenantRepository().IsTelemetryOptOutSettingEnabled();
                conScope.Complete();
            }

            return isTelemetryOptOutSettingEnabled;
        }

        /// <summary>
        /// Gets the notification settings.
        /// </summary>
        /// <returns></returns>
        public LogonNotification GetNotificationSettings()
        {
            LogonNotification notification = new LogonNotification();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The default notification created above is discarded once this call returns.
                notification = RepositoryFactory.CreateTenantRepository().GetNotificationSettings();
                conScope.Complete();
            }

            return notification;
        }

        /// <summary>
        /// Gets the auto upgrade settings.
        /// </summary>
        /// <returns></returns>
        public AutoUpgradeConfiguration GetAutoUpgradeConfiguration()
        {
            AutoUpgradeConfiguration configuration = new AutoUpgradeConfiguration();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository value replaces the default configuration object, including when
                // that value is null.
                configuration = RepositoryFactory.CreateTenantRepository().GetAutoUpgradeConfiguration();
                conScope.Complete();
            }

            return configuration;
        }

        /// <summary>
        /// Does a tenant already exists.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns>true if it exists already, false otherwise</returns>
        public bool DoesTenantExists(TenantIdentity tenantIdentity)
        {
            bool doesTenantExists = false;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Read outside any ambient transaction. Checking and then creating a tenant inside
                // a caller's transaction is therefore not protected by this read.
                doesTenantExists = RepositoryFactory.CreateTenantRepository().DoesTenantExists(tenantIdentity);
                conScope.Complete();
            }

            return doesTenantExists;
        }

        /// <summary>
        /// Gets the type of the associated deployment
        /// </summary>
        /// <returns></returns>
        public DeploymentIdentity GetAssociatedDeploymentType()
        {
            DeploymentIdentity deploymentIdentity = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                deploymentIdentity = RepositoryFactory.CreateTenantRepository().GetAssociatedDeploymentType();
                conScope.Complete();
            }
            return deploymentIdentity;
        }

        /// <summary>
        /// Gets the integration server worker tasks.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter)
        {
            WorkerTaskCollection tasks = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The filter is passed unchanged, and the result may be null if the repository
                // returns null.
                tasks = RepositoryFactory.CreateTenantRepository().GetIntegrationServerWorkerTasks(filter);
                conScope.Complete();
            }

            return tasks;
        }

        /// <summary>
        /// Get interval in msecs that TAS should refresh profile caches
        /// (NB "service profile" cache is misnamed and applies to all settings and profiles, not just services)
        /// </summary>
        /// <returns>Cache refresh interval in msecs or 0 if cache expiry is disabled</returns>
        public int GetServiceProfileRefreshInterval()
        {
            // This initial 0 is replaced by the repository value and does not serve as a default
            // on failure, since an exception propagates.
            int result = 0;
            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // By the documented contract, 0 means cache expiry is disabled, so callers must
                // not treat it as a zero-millisecond interval.
                result = RepositoryFactory.CreateTenantRepository().GetServiceProfileRefreshInterval();
                conScope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Gets the deployment summary.
        /// </summary>
        /// <returns></returns>
        public DeploymentSummary GetDeploymentSummary()
        {
            DeploymentSummary summary = new DeploymentSummary();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                summary = RepositoryFactory.CreateTenantRepository().GetDeploymentSummary();
                conScope.Complete();
            }

            return summary;
        }

        /// <summary>
        /// Gets the deployment core worker service profile.
        /// </summary>
        /// <returns></returns>
        public MachineCoreWorkerServiceProfile GetDeploymentCoreWorkerServiceProfile()
        {
            MachineCoreWorkerServiceProfile coreWorkerServiceProfile = new MachineCoreWorkerServiceProfile();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                coreWorkerServiceProfile = RepositoryFactory.CreateTenantRepository().GetDeploymentCoreWorkerServiceProfile();
                conScope.Complete();
            }

            return coreWorkerServiceProfile;
        }

        /// <summary>
        /// Gets the deployment trans server service profile.
        /// </summary>
        /// <returns></returns>
        public MachineTransServerServiceProfile GetDeploymentTransServerServiceProfile()
        {
            MachineTransServerServiceProfile transServerServiceProfile = new MachineTransServerServiceProfile();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                transServerServiceProfile = RepositoryFactory.CreateTenantRepository().GetDeploymentTransServerServiceProfile();
                conScope.Complete();
            }

            return transServerServiceProfile;
        }

        /// <summary>
        /// Gets the tenant's history settings.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "As designed")]
        public TenantHistorySettings GetTenantHistorySettings()
        {
            TenantHistorySettings settings = new TenantHistorySettings();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                settings = RepositoryFactory.CreateTenantRepository().GetTenantHistorySettings();
                conScope.Complete();
            }

            return settings;
        }


        /// <summary>
        /// Gets the tenant activity stats.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public TenantActivityStats GetTenantActivityStats(TenantActivityStatsFilter filter)
        {
            TenantActivityStats stats = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The filter is passed through as given, and its handling, including null, is left
                // to the repository.
                stats = RepositoryFactory.CreateTenantRepository().GetTenantActivityStats(filter);
                conScope.Complete();
            }

            return stats;
        }

        /// <summary>
        /// Gets the tenant logged on user count.
        /// </summary>
        /// <returns></returns>
        public TenantLoggedOnUserCount GetTenantLoggedOnUserCount(TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter)
        {
            TenantLoggedOnUserCount count = new TenantLoggedOnUserCount();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The filter is not validated before the read.
                count = RepositoryFactory.CreateTenantRepository().GetTenantLoggedOnUserCount(tenantLoggedOnUserCountFilter);
                conScope.Complete();
            }

            return count;
        }

        /// <summary>
        /// Gets the tenant worker task stats.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public TenantWorkerTaskStats GetTenantWorkerTaskStats(TenantWorkerTaskStatsFilter filter)
        {
            TenantWorkerTaskStats stats = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                stats = RepositoryFactory.CreateTenantRepository().GetTenantWorkerTaskStats(filter);
                conScope.Complete();
            }

            return stats;
        }

        /// <summary>
        /// Gets the machine names for activities.
        /// </summary>
        /// <returns></returns>
        public StringCollection GetMachineNamesForActivities()
        {
            StringCollection machineNames = new StringCollection();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                machineNames = RepositoryFactory.CreateTenantRepository().GetMachineNamesForActivities();
                conScope.Complete();
            }

            return machineNames;
        }

        /// <summary>
        /// Gets the tenant activity throughput.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public TenantActivityThroughput GetTenantActivityThroughput(TenantActivityThroughputFilter filter)
        {
            TenantActivityThroughput tenantActivityThroughput = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantActivityThroughput = RepositoryFactory.CreateTenantRepository().GetTenantActivityThroughput(filter);
                conScope.Complete();
            }

            return tenantActivityThroughput;
        }

        /// <summary>
        /// Gets the tenant worker throughput.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public TenantWorkerTaskThroughput GetTenantWorkerThroughput(TenantWorkerTaskThroughputFilter filter)
        {
            TenantWorkerTaskThroughput tenantWorkerTaskThroughput = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantWorkerTaskThroughput = RepositoryFactory.CreateTenantRepository().GetTenantWorkerThroughput(filter);
                conScope.Complete();
            }

            return tenantWorkerTaskThroughput;
        }

        /// <summary>
        /// Gets the tenant worker task overview.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public TenantWorkerTaskOverview GetTenantWorkerTaskOverview(WorkerTaskOverviewFilter filter)
        {
            TenantWorkerTaskOverview tenantWorkerTaskOverview = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantWorkerTaskOverview = RepositoryFactory.CreateTenantRepository().GetTenantWorkerTaskOverview(filter);
                conScope.Complete();
            }

            return tenantWorkerTaskOverview;
        }

        /// <summary>
        /// Gets the tenant document volume used.
        /// </summary>
        /// <param name="tenantDocumentVolumeUsedFilter">The tenant document volume used filter.</param>
        /// <returns></returns>
        public TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter)
        {
            TenantDocumentVolumeUsed tenantDocumentVolumeUsed = new TenantDocumentVolumeUsed();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The filter is passed straight to the repository.
                tenantDocumentVolumeUsed = RepositoryFactory.CreateTenantRepository().GetTenantDocumentVolumeUsed(tenantDocumentVolumeUsedFilter);
                conScope.Complete();
            }

            return tenantDocumentVolumeUsed;
        }

        /// <summary>
        /// Gets the tenants with expiring license.
        /// </summary>
        /// <returns></returns>
        public TenantLicenseExpiringCollection GetTenantsWithExpiringLicense()
        {
            TenantLicenseExpiringCollection tenantLicenseExpiringCollection = new TenantLicenseExpiringCollection();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantLicenseExpiringCollection = RepositoryFactory.CreateTenantRepository().GetTenantsWithExpiringLicense();
                conScope.Complete();
            }

            return tenantLicenseExpiringCollection;
        }

        /// <summary>
        /// Gets the tenant system task overview.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(TenantSystemTaskOverviewFilter filter)
        {
            TenantSystemTaskOverviewCollection tenantSystemTaskOverview = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tenantSystemTaskOverview = RepositoryFactory.CreateTenantRepository().GetTenantSystemTaskOverview(filter);
                conScope.Complete();
            }

            return tenantSystemTaskOverview;
        }


        /// <summary>
        /// Gets the machine names for system tasks.
        /// </summary>
        /// <returns></returns>
        public StringCollection GetMachineNamesForSystemTasks()
        {
            StringCollection machineNames = new StringCollection();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                machineNames = RepositoryFactory.CreateTenantRepository().GetMachineNamesForSystemTasks();
                conScope.Complete();
            }

            return machineNames;
        }

        /// <summary>
        /// Gets the in memory worker tasks.
        /// </summary>
        /// <param name="filter">The WorkerTask filter.</param>
        /// <returns></returns>
        public WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter)
        {
            WorkerTaskCollection tasks = null;

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Same pass-through as the integration server worker task read, but a different
                // repository query.
                tasks = RepositoryFactory.CreateTenantRepository().GetInMemoryWorkerTasks(filter);
                conScope.Complete();
            }

            return tasks;
        }

        /// <summary>
        /// Gets the tenant trace logging settings.
        /// </summary>
        /// <returns></returns>
        public TenantTraceLoggingCollection GetTenantTraceLoggingSettings()
        {
            TenantTraceLoggingCollection tenantTraceLoggingCollection = new TenantTraceLoggingCollection();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // These are the same settings that GetTraceLoggingDetails reads alongside the
                // output.
                tenantTraceLoggingCollection = RepositoryFactory.CreateTenantRepository().GetTenantTraceLoggingSettings();
                conScope.Complete();
            }

            return tenantTraceLoggingCollection;
        }

        /// <summary>
        /// Gets the trace logging output.
        /// </summary>
        /// <returns></returns>
        public TraceLoggingOutput GetTraceLoggingOutput()
        {
            TraceLoggingOutput traceLoggingOutput = new TraceLoggingOutput();

            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This is the same output read that GetTraceLoggingDetails performs first.
                traceLoggingOutput = RepositoryFactory.CreateTenantRepository().GetTraceLoggingOutput();
                conScope.Complete();
            }

            return traceLoggingOutput;
        }

        /// <summary>
        /// Gets the trace logging settings.
        /// </summary>
        /// <returns></returns>
        public TraceLoggingDetails GetTraceLoggingDetails()
        {
            TraceLoggingDetails traceLoggingDetails = new TraceLoggingDetails();

            // Unlike the other readers, this one fills an object it owns rather than replacing it,
            // so the returned details are never null. Their two members are whatever the
            // repository returns.
            using (TransactionScope conScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One repository instance serves both reads. The scope suppresses the ambient
                // transaction, so the two reads are not made atomic by it, and the output and the
                // per-tenant settings can reflect different moments if they change in between.
                ITenantRepository tenantRepository = RepositoryFactory.CreateTenantRepository();
                // The output is read before the per-tenant settings. A failure in either read
                // skips Complete and leaves the partly filled details object unreturned, because
                // the exception propagates.
                traceLoggingDetails.TraceLoggingOutput = tenantRepository.GetTraceLoggingOutput();
                traceLoggingDetails.TenantTraceLoggings = tenantRepository.GetTenantTraceLoggingSettings();
                conScope.Complete();
            }

            return traceLoggingDetails;
        }
    }
}
