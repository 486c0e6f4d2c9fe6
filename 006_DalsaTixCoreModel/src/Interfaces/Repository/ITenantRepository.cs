using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using System;
using System.Threading.Tasks;
using DalsaTix.Core.Model.Activities;
using System.Collections.Specialized;
namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using TransformationServer = DalsaTix.Core.Model.Server.TransformationServer;
  /// <summary>
  /// The interface for the tenant repository
  /// </summary>
  public interface ITenantRepository
  {
    /// <summary>
    /// Gets the given tenant, without applying a fetchProofState to the data provider
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    Tenant GetTenantToUpgrade(TenantIdentity tenantIdentity);
    /// <summary>
    /// Gets the given tenant
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    Tenant GetTenant(TenantIdentity tenantIdentity);
    /// <summary>
    /// Gets all the tenants for the repository, does not contain all the settings for each tenant, see GetTenant
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="This should be a method not a property")]
    TenantCollection GetTenants();
    /// <summary>
    /// Adds a tenant
    /// </summary>
    /// <param name="tenant"></param>
    /// <param name="lastModifiedResource"></param>
    /// <returns></returns>
    TenantIdentity AddTenant(Tenant tenant, ResourceIdentity lastModifiedResource);
    /// <summary>
    /// Updates the given tenant with the current system worker tasks
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="environmentName"></param>
    void AddTenantSystemWorkerTasksBasedOnSchema(TenantIdentity tenantIdentity, string environmentName);
    /// <summary>
    /// Updates an existing tenant
    /// </summary>
    /// <param name="tenant"></param>
    /// <param name="lastModifiedResource"></param>
    void UpdateTenant(Tenant tenant, ResourceIdentity lastModifiedResource);
    /// <summary>
    /// Updates a tenants connection string
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="connectionString"></param>
    void UpdateTenantConnectionString(TenantIdentity tenantIdentity, string connectionString);
    /// <summary>
    /// Updates a tenants administrator password
    /// </summary>
    /// <param name="tenant"></param>
    /// <param name="administratorPassword"></param>
    /// <returns>Returns true is the password update was successful</returns>
    bool UpdateTenantAdministratorPassword(Tenant tenant, string administratorPassword);
    /// <summary>
    /// Returns the tenant database server entity for the given tenant
    /// </summary>
    /// <param name="tenantConnectionString"></param>
    ServerSettingsServerEntity GetTenantServerSettingsServerEntity(string tenantConnectionString);
    /// <summary>
    /// Deletes a tenant
    /// </summary>
    /// <param name="tenantIdentity"></param>
    void DeleteTenant(TenantIdentity tenantIdentity);
    /// <summary>
    /// Gets a tenant's status
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    TenantStatuses GetTenantStatuses(TenantIdentity tenantIdentity);
    /// <summary>
    /// Gets the Tenant's connection string from the tenant overview
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    string GetTenantConnectionString(TenantIdentity tenantIdentity);
    /// <summary>
    /// Gets the password for the tenant by the tenants code
    /// </summary>
    /// <param name="tenant"></param>
    /// <returns></returns>
    /// <exception cref="System.SystemException"></exception>
    string GetTenantAdminPassword(Tenant tenant);
    /// <summary>
    /// Takes a number of the worker task and sets it to taken, fetch proof is applied
    /// </summary>
    WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter);
    /// <summary>
    /// Takes a Integration Server worker task and sets it to taken, fetch proof is applied
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter);
    /// <summary>
    /// Sets the workerTask's taken value to false, and resets the datetime, completes the given worker task and adds the new one
    /// </summary>
    /// <param name="workerTaskToComplete">The worker task to complete</param>
    /// <param name="newWorkerTask">The new worker task to add, if null then it will not be added</param>
    void CompleteWorkerTask(WorkerTask workerTaskToComplete, WorkerTask newWorkerTask);
    /// <summary>
    /// Adds a worker task
    /// </summary>
    /// <param name="workerTask">The Worker Task</param>
    void AddWorkerTask(WorkerTask workerTask);
    /// <summary>
    /// Resets any worker tasks that are currently marked as taken, but have exceeded their last updated timeout
    /// </summary>
    void ResetTimedOutWorkerTasks();
    /// <summary>
    /// Returns the serialized Capture Settings
    /// </summary>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    string GetCaptureSettings(string connectionString);
    /// <summary>
    /// Returns the database version, which is queried from the given databases
    /// </summary>
    /// <returns></returns>
    string GetTaldeRoDatabaseVersionOnSchemaBased(string connectionString, string schema);
    /// <summary>
    /// Returns the product version, which is queried from the given databases
    /// </summary>
    /// <returns></returns>
    string GetTaldeRoProductVersionBasedOnSchema(string connectionString, string schema);
    /// <summary>
    /// Updates the tenant capture settings
    /// </summary>
    void UpdateCaptureSettings(Tenant tenant, string captureSettings);
    /// <summary>
    /// Pushes the provider update to the database
    /// </summary>
    /// <param name="serviceUrl"></param>
    /// <param name="pushActivityProvider"></param>
    /// <param name="captureDesignProvider"></param>
    [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification="need url as string")]
    void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider);
    /// <summary>
    /// Pushes an unregister provider event to the database
    /// </summary>
    /// <param name="serviceUrl"></param>
    [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification="need url as string")]
    void UnregisterTransformationServerInstance(string serviceUrl);
    /// <summary>
    /// Retrieves a transformation server instance to poll capture activity
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="need a method, not a property")]
    TransformationServer GetTransformationServerInstanceToPollCaptureActivity(TransServerNodeSyncType transServerNodeSyncType);
    /// <summary>
    /// Retrieves a transformation server instance to poll capture activity where instance is not in the exclusion list
    /// </summary>
    TransformationServer GetTransformationServerInstanceToPollCaptureActivityWithListToExclude(ICollection<TransformationServer> listToExclude, TransServerNodeSyncType transServerNodeSyncType);
    /// <summary>
    /// Removes the transformation server with the given id
    /// </summary>
    /// <param name="id"></param>
    void RemoveTransformationServerInstance(string id);
    /// <summary>
    /// Gets a collection of worker task summaries for the system worker tasks
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="This is a method not property")]
    WorkerTaskSummaryCollection GetSystemTasks();
    /// <summary>
    /// Gets the worker task settings for the given identity
    /// </summary>
    /// <param name="identity"></param>
    /// <returns></returns>
    SystemTaskSettings GetSystemTaskSettings(WorkerTaskIdentity identity);
    /// <summary>
    /// Updates a worker task summary
    /// </summary>
    /// <param name="systemTaskSettings"></param>
    void UpdateSystemTaskSettings(WorkerTaskSummary systemTaskSettings);
    /// <summary>
    /// Marks the given worker tasks as cancelled
    /// </summary>
    /// <param name="workerTasksToCancel"></param>
    /// <returns>The number of tasks cancelled</returns>
    int CancelWorkerTasks(WorkerTaskIdentityCollection workerTasksToCancel);
    /// <summary>
    /// Returns the tenants system session id
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="This is a method not property")]
    string GetTenantsSystemSessionId();
    /// <summary>
    /// Updates the tenants database server
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="tenantDBServerIdentity"></param>
    /// <param name="connectionString"></param>
    /// <param name="lastModifiedResource"></param>
    void UpdateTenantDBServer(TenantIdentity tenantIdentity, TenantDBServerIdentity tenantDBServerIdentity, string connectionString, ResourceIdentity lastModifiedResource);
    /// <summary>
    /// Deletes the user sessions from the given tenant database
    /// </summary>
    /// <param name="connectionString"></param>
    void DeleteUserSessions(string connectionString);
    /// <summary>
    /// Updates the tenant environment worker task status 
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="tenantStatus"></param>
    void UpdateTenantEnvironmentWorkerTaskStatus(string connectionString, short tenantStatus);
    /// <summary>
    /// Updates the tenants storage connection string
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="storageConnectionString"></param>
    void UpdateTenantStorageConnectionString(TenantIdentity tenantIdentity, string storageConnectionString);
    /// <summary>
    /// Returns the server id
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="ok")]
    string GetServerId();
    /// <summary>
    /// Adds a tenant action
    /// </summary>
    void AddTenantAction(TenantAction tenantAction);
    /// <summary>
    /// Deletes the tenant actions for the given tenant
    /// </summary>
    void DeleteTenantAction(TenantIdentity tenantIdentity);
    /// <summary>
    /// Updates the tenant action
    /// </summary>
    void UpdateTenantAction(TenantAction tenantAction);
    /// <summary>
    /// Gets the tenant action for the tenant
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    TenantAction GetTenantAction(TenantIdentity tenantIdentity);
    /// <summary>
    /// Gets only the TenantAction records associated with the deployment type
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    TenantAction GetTenantActionForDeploymentType(TenantIdentity tenantIdentity);
    /// <summary>
    /// Deletes a tenants worker tasks
    /// </summary>
    void DeleteTenantWorkerTasks(TenantIdentity tenantIdentity);
    /// <summary>
    /// Deletes all system tenant worker tasks, for a certain environment
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="workerTaskType"></param>
    void DeleteTenantWorkerTaskForType(TenantIdentity tenantIdentity, WorkerTaskType workerTaskType);
    /// <summary>
    /// To delete tenant worker task based on tenant environment
    /// </summary>
    /// <param name="tenantIdentity">tenant identity</param>
    /// <param name="workerTaskName">system worker task name</param>
    /// <param name="environmentName">environment name</param>
    void DeleteTenantWorkerTaskBasedOnDeployment(TenantIdentity tenantIdentity, string workerTaskName, string environmentName);
    /// <summary>
    /// Deletes the worker task of the specified type
    /// </summary>
    /// <param name="workerTaskIdentity"></param>
    void DeleteWorkerTask(WorkerTaskIdentity workerTaskIdentity);
    /// <summary>
    /// Updates the tenants specific worker tasks configuration
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="environmentName"></param>
    void DeleteAdditionalEnvironmentSystemWorkerTasks(TenantIdentity tenantIdentity, string environmentName);
    /// <summary>
    /// Deletes one time tasks that are setup but not yet activated or completed
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="workerTaskType"></param>
    void DeleteWorkerTaskForDeploymentType(TenantIdentity tenantIdentity, WorkerTaskType workerTaskType);
    /// <summary>
    /// Checks whether the worker task is already exist in the queue to avoid duplicate entry especially system tasks
    /// </summary>
    /// <param name="tenantCode"></param>
    /// <param name="workerTask"></param>
    /// <param name="environmentName"></param>
    /// <returns></returns>
    bool DoesSystemWorkerTaskExists(string tenantCode, WorkerTask workerTask, string environmentName);
    /// <summary>
    /// Gets the failed non-system worker tasks
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Convert.ToString(System.Int32)", Justification="ok")]
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="This should be a method not a property")]
    FailedNonSystemTasksCollection GetFailedNonSystemTasks();
    /// <summary>
    /// Activate all the failed non-system tenant
    /// </summary>
    /// <returns></returns>
    bool ActivateFailedNonSystemWorkerTask(NonSystemTasksFilter nonSystemTasksFilter);
    /// <summary>
    /// Delete all the failed non-system tenant tasks
    /// </summary>
    /// <returns></returns>
    bool DeleteFailedNonSystemWorkerTasks(NonSystemTasksFilter nonSystemTasksFilter);
    /// <summary>
    /// Returns true if the tenant is online
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="environmentName"></param>
    /// <returns></returns>
    bool IsTenantOnline(TenantIdentity tenantIdentity, string environmentName);
    /// <summary>
    /// Retry the tenant online for the given number of minutes
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="environmentName"></param>
    /// <returns></returns>
    Task RetryIsTenantOnline(TenantIdentity tenantIdentity, string environmentName);
    /// <summary>
    /// Gets the capture storage settings, will cause a failure if attempted to be called by the platform service or a transformation server.
    /// The only caller is Capture Web Services.
    /// </summary>
    CaptureStorageSettings GetCaptureStorageSettings();
    /// <summary>
    /// Some tenants are configured to not allow access to certain functionality in the UX Designer
    /// </summary>
    /// <returns></returns>
    bool DoesTenantHaveDesignerAccess(TenantIdentity tenantIdentity);
    /// <summary>
    /// Updates the status after the task of upgrade the tenant
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="deploymentName"></param>
    /// <param name="upgradeScriptOption"></param>
    void UpdateTenantUpgradeStatus(TenantIdentity tenantIdentity, string deploymentName, UpgradeScriptOption upgradeScriptOption);
    /// <summary>
    /// Gets all the message connector pools for the given server
    /// </summary>
    /// <returns></returns>
    MessageConnectorPoolCollection GetMessageConnectorPools();
    /// <summary>
    /// Returns the given message connector pool from the repository
    /// </summary>
    /// <param name="poolIdentity"></param>
    /// <returns></returns>
    MessageConnectorPool GetMessageConnectorPool(MessageConnectorPoolIdentity poolIdentity);
    /// <summary>
    /// Returns the message connector pool identities
    /// </summary>
    /// <returns></returns>
    MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities();
    /// <summary>
    /// Adds the message connection pool to the repository
    /// </summary>
    /// <param name="messageConnectorPool"></param>
    void AddMessageConnectorPool(MessageConnectorPool messageConnectorPool);
    /// <summary>
    /// Updates the given message connector pool in the repository
    /// </summary>
    /// <param name="messageConnectorPool"></param>
    void UpdateMessageConnectorPool(MessageConnectorPool messageConnectorPool);
    /// <summary>
    /// Deletes the specified message connector pool
    /// </summary>
    /// <param name="poolIdentity"></param>
    void DeleteMessageConnectorPool(MessageConnectorPoolIdentity poolIdentity);
    /// <summary>
    /// Gets the latest import connections
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="ok")]
    LatestImportConnections GetLatestMessageConnectorPoolsInfo();
    /// <summary>
    /// Update the application analytics settings i.e Telemetry data choice(Opt Out)
    /// </summary>
    /// <param name="telemetryDataOptOut"></param>
    void UpdateApplicationAnalyticsSettings(bool telemetryDataOptOut);
    /// <summary>
    /// Update the notification settings i.e Logon notification message
    /// </summary>
    /// <param name="logonNotification"></param>
    void UpdateNotificationSettings(LogonNotification logonNotification);
    /// <summary>
    /// Saves the auto upgrade configuration
    /// </summary>
    /// <param name="autoUpgradeConfiguration"></param>
    void SaveAutoUpgradeConfiguration(AutoUpgradeConfiguration autoUpgradeConfiguration);
    /// <summary>
    /// Checks if application analytics setting is enabled or disabled
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Must be method")]
    bool IsTelemetryOptOutSettingEnabled();
    /// <summary>
    /// Returns the logon notification message details
    /// </summary>
    /// <returns></returns>
    LogonNotification GetNotificationSettings();
    /// <summary>
    /// Returns the auto upgrade configuration
    /// </summary>
    /// <returns></returns>
    AutoUpgradeConfiguration GetAutoUpgradeConfiguration();
    /// <summary>
    /// Checks if the tenant exists in tenant database
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    bool DoesTenantExists(TenantIdentity tenantIdentity);
    /// <summary>
    /// Adds deployment details to the TenantOverview table
    /// </summary>
    void AddDeployment();
    /// <summary>
    /// For inmemory deployments, returns the deployment type specified.
    /// </summary>
    /// <returns></returns>
    DeploymentIdentity GetAssociatedDeploymentType();
    /// <summary>
    /// Update tenant environment status
    /// </summary>
    void UpdateTenantEnvironmentStatus(TenantIdentity tenantIdentity, short tenantStatus, string environmentName, bool ignoreDeployment);
    /// <summary>
    /// Updates the tenants database to seperate database only for the given tenant.
    /// </summary>
    void UpdateTenantEnvironmentSeparateDB(TenantIdentity tenantIdentity, DalsaTix.Core.Model.Tenants.EnvironmentIdentity tenantEnvironment);
    /// <summary>
    /// Gets the tenant job actions for the overview details.
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <returns></returns>
    TenantActionCollection GetTenantActions(TenantIdentity tenantIdentity);
    /// <summary>
    /// Updates the worker task agent(background agent) status for all the tenants
    /// </summary>
    /// <param name="workerTaskType"></param>
    /// <param name="workerTaskActiveStatus"></param>
    void UpdateWorkerTaskStatus(WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus);
    /// <summary>
    /// Get service profile refresh interval in seconds
    /// </summary>
    /// <returns></returns>
    int GetServiceProfileRefreshInterval();
    /// <summary>
    /// Update the service profile refresh interval in seconds
    /// </summary>
    void UpdateServiceProfileRefreshInterval(int serviceProfileRefreshInSeconds);
    /// <summary>
    /// Get Deployment Summary with all CORE, TRANS and REST nodes
    /// </summary>
    /// <returns></returns>
    DeploymentSummary GetDeploymentSummary();
    /// <summary>
    /// Save Deployment Summary with all CORE, TRANS and REST nodes
    /// </summary>
    void SaveDeployment(DeploymentSummary deploymentSummary);
    /// <summary>
    /// Get Deployment Core Worker Service Profile
    /// </summary>
    /// <returns></returns>
    MachineCoreWorkerServiceProfile GetDeploymentCoreWorkerServiceProfile();
    /// <summary>
    /// Get Deployment TransServer Service Profile
    /// </summary>
    /// <returns></returns>
    MachineTransServerServiceProfile GetDeploymentTransServerServiceProfile();
    /// <summary>
    /// Updates the worker task agent(background agent) active status for all the given tenant
    /// </summary>
    /// <param name="tenant"></param>
    /// <param name="workerTaskType"></param>
    /// <param name="workerTaskActiveStatus"></param>
    void UpdateWorkerTaskActiveStatus(Tenant tenant, WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus);
    /// <summary>
    /// For tenant-environment specific tenant action need to delete entire actions if specific tenant is deleted. 
    /// </summary>
    /// <param name="tenantIdentity"></param>
    /// <param name="environmentName"></param>
    void DeleteTenantEnvironmentSpecificTenantAction(TenantIdentity tenantIdentity, string environmentName);
    /// <summary>
    /// Gets the tenant history settings
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="As designed")]
    TenantHistorySettings GetTenantHistorySettings();
    /// <summary>
    /// Updates the tenant history settings
    /// </summary>
    void UpdateTenantHistorySettings(TenantHistorySettings tenantHistorySettings);
    /// <summary>
    /// Adds tenant activity entries for each JobStep, aggregating JobActivity and TransactionItemActivity data
    /// </summary>
    void AddTenantActivityHistory(TenantActivityHistory tenantActivityHistory);
    /// <summary>
    /// Adds the given number of users to the logged on user entry for the given DateTime and the TenantStatistics history
    /// </summary>
    void AddTenantLoggedOnUserCount(int userCount);
    /// <summary>
    /// Gets the tenant activity stats, this doesn't aggregate the data
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    TenantActivityStats GetTenantActivityStats(TenantActivityStatsFilter filter);
    /// <summary>
    /// Get the tenant logged on user count
    /// </summary>
    /// <param name="tenantLoggedOnUserCountFilter"></param>
    /// <returns></returns>
    TenantLoggedOnUserCount GetTenantLoggedOnUserCount(TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter);
    /// <summary>
    /// Gets the tenant worker task stats, this doesn't aggregate the data
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    TenantWorkerTaskStats GetTenantWorkerTaskStats(TenantWorkerTaskStatsFilter filter);
    /// <summary>
    /// Deletes history past the date setting in the given tenant history settings. 
    /// If the task end time is less than the given retention period start time, and the corresponding history setting is enabled, the data is deleted.
    /// </summary>
    void DeleteTenantHistory(TenantHistorySettings tenantHistorySettings, DateTime retentionPeriodSystemTaskStartTime, ref TenantHistoryLogType tenantHistoryLogType, ref int deleteTenantHistoryLogs);
    /// <summary>
    /// Deletes failed worker task history past the date setting in the given tenant history settings
    /// </summary>
    /// <param name="tenantHistorySettings"></param>
    void DeleteTenantFailedWorkerTaskHistory(TenantHistorySettings tenantHistorySettings);
    /// <summary>
    /// Adds the given amount to the Documents Volume owned for the period since the previous increment. For subscription reporting.
    /// </summary>
    /// <param name="documentVolume"></param>
    void AddTenantDocumentVolumeUsed(long documentVolume);
    /// <summary>
    /// Get the different machine names used by activities
    /// </summary>
    /// <returns></returns>
    StringCollection GetMachineNamesForActivities();
    /// <summary>
    /// Delete the jobs from TenantActivityHistory
    /// </summary>
    /// <param name="jobIdentity">Job identity</param>
    void DeleteTenantActivityHistoryForJob(JobIdentity jobIdentity);
    /// <summary>
    /// Delete the job activities from TenantActivityHistory
    /// </summary>
    /// <param name="jobActivities">Job Activities collection</param>
    void DeleteTenantActivityHistoryForJobActivities(JobActivityIdentityCollection jobActivities);
    /// <summary>
    /// Gets the tenant activity throughput data
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    TenantActivityThroughput GetTenantActivityThroughput(TenantActivityThroughputFilter filter);
    /// <summary>
    /// Gets the tenant worker task throughput
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    TenantWorkerTaskThroughput GetTenantWorkerThroughput(TenantWorkerTaskThroughputFilter filter);
    /// <summary>
    /// Gets the tenant document volume used
    /// </summary>
    /// <returns></returns>
    TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter);
    /// <summary>
    /// Adds worker task details to TenantWorkerTaskHistory
    /// </summary>
    /// <param name="workerTask"></param>
    /// <param name="nextDueDate"></param>
    void AddTenantWorkerTaskHistory(WorkerTask workerTask, DateTime? nextDueDate);
    /// <summary>
    /// Gets the worker task overview
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    TenantWorkerTaskOverview GetTenantWorkerTaskOverview(WorkerTaskOverviewFilter filter);
    /// <summary>
    /// Add tenants details with expiring license to table TenantLicenseExpiring
    /// </summary>
    /// <param name="expiringTenantLicenses"></param>
    void AddTenantsWithExpiringLicense(TenantLicenseExpiringCollection expiringTenantLicenses);
    /// <summary>
    /// Get the tenants details with license expiring
    /// </summary>
    /// <returns></returns>
    TenantLicenseExpiringCollection GetTenantsWithExpiringLicense();
    /// <summary>
    /// Gets the tenant system task overview
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(TenantSystemTaskOverviewFilter filter);
    /// <summary>
    /// Gets the machine names for system tasks
    /// </summary>
    /// <returns></returns>
    StringCollection GetMachineNamesForSystemTasks();
    /// <summary>
    /// Update the tenant reinstate worker task agent and tenant underMaintenance property
    /// </summary>
    /// <param name="tenant"></param>
    /// <param name="environmentName"></param>
    void UpdateTenantSystemTasksForInMemory(Tenant tenant, string environmentName);
    /// <summary>
    /// Get the Tenant InMemory worker Task
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter);
    /// <summary>
    /// Get the Tenant Trace Logging Settings
    /// </summary>
    /// <returns></returns>
    TenantTraceLoggingCollection GetTenantTraceLoggingSettings();
    /// <summary>
    /// Get the Trace Logginging Output
    /// </summary>
    /// <returns></returns>
    TraceLoggingOutput GetTraceLoggingOutput();
    /// <summary>
    /// Get the Tenant and Environment details of TenantTraceLogging collection
    /// </summary>
    /// <param name="tenantIdentity">Tenant Identity</param>
    /// <returns></returns>
    Logging.TenantEnvironmentIdentityCollection GetTenantTraceLoggingSettingsForTenant(TenantIdentity tenantIdentity);
    /// <summary>
    /// Update the Trace Logging Output
    /// </summary>
    /// <param name="loggingOutput"></param>
    void UpdateTraceLoggingOutput(TraceLoggingOutput loggingOutput);
    /// <summary>
    /// Add the Tenant Trace Logging Settings
    /// </summary>
    /// <param name="loggingSettings"></param>
    void AddTenantTraceLoggingSettings(TenantTraceLogging loggingSettings);
    /// <summary>
    /// Update the Tenant Trace Logging Settings
    /// </summary>
    /// <param name="loggingSettings"></param>
    void UpdateTenantTraceLoggingSettings(TenantTraceLogging loggingSettings);
    /// <summary>
    /// Delete the Tenant Trace Logging Settings
    /// </summary>
    /// <param name="tenantEnvironmentIdentityCollection">Tenant and environment identities</param>
    void DeleteTenantTraceLoggingSettings(Logging.TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection);
  }
}
