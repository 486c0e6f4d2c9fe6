using System;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Management;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Provides methods related to management.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ManagementService : DefaultServiceBehavior, IManagementService
    {
        #region Public Methods

        #region Worker Task History

        /// <summary>
        /// Updates the retention period in seconds for task history instances of a certain worker <see cref="WorkerTaskType"/>.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="workerTaskType">The <see cref="WorkerTaskType"/>.</param>
        /// <param name="retentionPeriodInSeconds">Minimum number of seconds to retain the task.</param>
        public void UpdateWorkerTaskHistoryRetention(string sessionId, WorkerTaskType workerTaskType, long retentionPeriodInSeconds)
        {
            // Setting a retention of zero deletes the task type's entry. Purged entries read back
            // as zero, so zero and "no entry" mean the same thing to callers. Negative values are
            // rejected before anything is read.
            try
            {
                //validate session and permissions
                ResourceIdentity credentials = SessionValidator.Validate(ref sessionId);

                //make sure the supplied workertasktype is all right
                ValidateWorkerTaskHistorySettings(workerTaskType, retentionPeriodInSeconds);

                //retrieve the the task history settings, as stored in ServerEntity
                WorkerTaskHistorySettingsCollection workerTaskHistorySettingsCollection = GetAllWorkerTaskHistoryRetention();

                //make sure we have the proper settings object for the task type
                WorkerTaskHistorySettings workerTaskHistorySettings = workerTaskHistorySettingsCollection.Find(item => item.TaskType == workerTaskType);

                //if we do not have the task type yet in our settings collection, add it
                if (workerTaskHistorySettings == null)
                {
                    // The new entry takes the requested value even when it is zero. The purge
                    // below drops it again, so a zero for an unknown task type leaves the stored
                    // collection unchanged.
                    workerTaskHistorySettingsCollection.Add(new WorkerTaskHistorySettings { TaskType = workerTaskType, RetentionPeriodInSeconds = retentionPeriodInSeconds });
                }
                else //otherwise, update it
                {
                    // The settings object is modified inside the collection, so the purge below
                    // sees the new value.
                    workerTaskHistorySettings.RetentionPeriodInSeconds = retentionPeriodInSeconds;
                }

                //purge entries that have a retention period of less than or equal to zero
                workerTaskHistorySettingsCollection.RemoveAll(item => item.RetentionPeriodInSeconds <= 0);

                //get the ServerSettings that contains ServerEntity; no need to use ServerReader.GetServerSettingsSummary because we don't really need the environment settings here
                ServerSettings2 serverSettings2 = new ServerSettings2();
                // The settings are read fresh just before writing, and the retention collection is
                // replaced wholesale. A concurrent update to another task type's retention, read
                // earlier through GetAllWorkerTaskHistoryRetention, can be overwritten by
                // whichever call writes last.
                serverSettings2 = new ServerReader().GetServerSettings2(); //ServerEntity is identified by a hard-coded constant on the database level so we don't need to know the system settings ID

                //set the updated retention time setting
                serverSettings2.ServerSettings.ServerEntity.WorkerTaskHistoryRetention = workerTaskHistorySettingsCollection;

                //set the LastModifiedBy property
                serverSettings2.ServerSettings.LastModifiedBy = credentials.Id;

                //finally update
                new ServerWriter().UpdateServerSettings2(serverSettings2, credentials, false);
            }
            catch (Exception ex)
            {
                // Every failure, including validation errors from
                // ValidateWorkerTaskHistorySettings, reaches the client as a service fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the retention period in seconds for task history instances of a certain worker <see cref="WorkerTaskType"/>.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="workerTaskType">The <see cref="WorkerTaskType"/>.</param>
        /// <returns>A 64-bit integer representing the number of seconds a task is retained in history. Zero means history is disabled.</returns>
        public long GetWorkerTaskHistoryRetention(string sessionId, WorkerTaskType workerTaskType)
        {
            // This read needs only role read permission, while the update validates the session
            // with its default checks.
            try
            {
                //validate session and permissions
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);
                
                // The settings are reloaded on every call, with no caching. A task type is
                // expected at most once, and Find returns the first match.
                WorkerTaskHistorySettings workerTaskHistorySettings = GetAllWorkerTaskHistoryRetention().Find(item => item.TaskType == workerTaskType);

                // A task type with no entry has history disabled. This matches the update path,
                // which purges entries at or below zero.
                if (workerTaskHistorySettings == null)
                {
                    return 0;
                }

                return workerTaskHistorySettings.RetentionPeriodInSeconds;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        /// <summary>
        /// Retrieve worker task queue stats.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <param name="filter">Filter to use to determine which stats to retrieve.</param>
        /// <returns>Collection of worker task stats.</returns>
        public WorkerTaskStats GetWorkerTaskStats(string sessionId, WorkerTaskStatsFilter filter)
        {
            // This check runs outside the try block, so a null filter is not converted by
            // ProcessExceptionAsFault like the other errors.
            ArgumentValidator.ValidateForNotNull("filter", filter);

            // When no statistic is requested, the caller gets this empty instance and the database
            // is never queried.
            WorkerTaskStats stats = new WorkerTaskStats();

            try
            {
                //validate session and check for permissions
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);

                ManagementReader reader = new ManagementReader();

                // The reader is only called when at least one statistic flag is set. A new flag on
                // WorkerTaskStatsFilter must be added to this condition, or requests for only that
                // statistic will return empty stats.
                if (filter.GetCount || filter.GetAverageDuration || filter.GetAveragePendingTime || filter.GetMinDuration || filter.GetMinPendingTime || filter.GetMaxDuration || filter.GetMaxPendingTime)
                {
                    // The reader's result replaces the default instance entirely.
                    stats = reader.GetWorkerTaskStats(filter);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return stats;
        }

        /// <summary>
        /// Retrieve worker task queue instances.
        /// </summary>
        /// <param name="sessionId">The user's session id.</param>
        /// <param name="filter">Filter to use to determine which raw worker task instance to retrieve.</param>
        /// <returns>Collection of <see cref="WorkerTaskDetails"/>.</returns>
        public WorkerTaskDetailsCollection GetWorkerTasks(string sessionId, WorkerTasksFilter filter)
        {
            try
            {
                //validate session and check for permissions
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);

                // The filter is passed to the reader without a null check here.
                return new ManagementReader().GetWorkerTasks(filter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Add a new CoreWorkerServiceProfile.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="profile">New CoreWorkerServiceProfile to add.</param>        
        public ServiceProfileIdentity AddCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile)
        {
            // These are declared outside the try so that the retry lambda can capture them, and so
            // that newId can be returned after the catch.
            ResourceIdentity credentials;
            // The default identity is returned only if the retry handler finishes without
            // assigning newId. Any failure is thrown as a fault instead.
            ServiceProfileIdentity newId = new ServiceProfileIdentity();

            try
            {
                // Null is checked before the session, so a null profile is reported even when the
                // session is invalid.
                ArgumentValidator.ValidateForNotNull("profile", profile);

                //validate session
                credentials = null;

                //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    // A multi-tenant deployment accepts only the data-center system session. Role
                    // permissions are not checked on this path.
                    credentials = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    // The default validation here is used for writes, unlike the read-only
                    // permission checks in the getters.
                    credentials  = SessionValidator.Validate(ref sessionId);
                }

                //update the db a couple of times if retry is needed.
                RetryHandler.ExecuteAction(() =>
                                           {
                                               // A new writer is created for each attempt, so a
                                               // retry does not reuse state from a failed attempt.
                                               ManagementWriter management = new ManagementWriter();
                                               // This runs inside a database retry. If an attempt
                                               // commits but still reports a failure, the retry can
                                               // insert the profile again.
                                               newId = management.AddCoreWorkerServiceProfile(profile, credentials);                                              
                                           }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }       
            return newId;
        }

        /// <summary>
        /// Get the <see cref="ServiceProfileIdentity"/> of all defined service profiles with option to filter by service name.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="filter">Filter that contain name of the services to be filtered.</param>
        /// <returns>The collection of ServiceProfileIdentity objects for all service profiles with optional name filtering.</returns>   
        public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, ServiceProfileFilter filter)
        {
            // Profile lookups share the same tenant rule as profile writes: multi-tenant
            // deployments accept only the data-center system session.
            try
            {
                //validate session for Tenant or non-Tenant deployment
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                    TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);
                }

                // The filter is optional here as far as this method is concerned and is passed
                // through unchecked.
                return new ManagementReader().GetServiceProfiles(filter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the <see cref="CoreWorkerServiceProfile"/> for a given profile id.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="identity"><see cref="ServiceProfileIdentity"/> of the service profile to be retrieved.</param>
        /// <returns>The <see cref="CoreWorkerServiceProfile"/> for a given profile id.</returns>
        public CoreWorkerServiceProfile GetCoreWorkerServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {            
            // The identity is not null-checked here, unlike in GetTransServerServiceProfile.
            try
            {
                //validate session for Tenant or non-Tenant deployment
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                    TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);
                }

                return new ManagementReader().GetCoreWorkerServiceProfile(identity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }            
        }

        /// <summary>
        /// Update CoreWorkerServiceProfile.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="profile">CoreWorkerServiceProfile to update.</param>        
        public void UpdateCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile)
        {
            // Unlike the add method, this update has neither a null check on the profile nor a
            // retry.
            try
            {            
                //validate session
                ResourceIdentity credentials = null;

                //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    credentials = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    credentials = SessionValidator.Validate(ref sessionId);
                }

                new ManagementWriter().UpdateCoreWorkerServiceProfile(profile, credentials);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }  
        }

        /// <summary>
        /// Get the <see cref="ExportServiceProfile"/> for a given profile id.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="identity"><see cref="ServiceProfileIdentity"/> of the service profile to be retrieved.</param>
        /// <returns>The <see cref="ExportServiceProfile"/> for a given profile id.</returns>
        public ExportServiceProfile GetExportServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            // Export profiles use session validation only, with no multi-tenant branch, so tenant
            // deployments validate these calls the same way as on-premise ones.
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);

                return new ManagementReader().GetExportServiceProfile(identity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the service profile refresh interval.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <returns>The service profile refresh interval amount in seconds.</returns>
        public int GetServiceProfileRefreshInterval(string sessionId)
        {
            // The interval comes from a different store depending on the deployment: tenant
            // resource settings in multi-tenant mode, the server entity otherwise.
            try
            {   
                //validate session for Tenant or non-Tenant deployment
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId; in this case, we read the tenant resource settings for the interval
                    // This must succeed before the tenant reader is consulted, so an invalid
                    // session never reaches the setting.
                    TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                    return new TenantReader().GetServiceProfileRefreshInterval();
                }
                else
                {   //Regular validation -> we check for permissions and get the settings from ServerEntity
                    SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);
                    // The value is in seconds, read from the server entity of the current server
                    // settings.
                    return new ServerReader().GetServerSettings().ServerEntity.ServiceProfileRefreshInSeconds;
                }                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update the value of service profile refresh interval setting.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <param name="serviceProfileRefreshInSeconds">The new service profile refresh interval amount in seconds.</param>
        public void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds)
        {
            // The value is stored as given. This method applies no range check, so zero or
            // negative intervals are accepted here.
            try
            {
                ResourceIdentity credentials = null;

                //validate session for Tenant or non-Tenant deployment
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                    // In multi-tenant mode the credentials are validated but not passed to the
                    // tenant writer, so no LastModifiedBy is recorded on this path.
                    credentials = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                    // Update the tenant's accepted service profile refresh interval value
                    new TenantWriter().UpdateServiceProfileRefreshInterval(serviceProfileRefreshInSeconds);
                }
                else
                {   //Regular validation -> we check for permissions
                    // The returned credentials are needed below to stamp LastModifiedBy.
                    credentials = SessionValidator.Validate(ref sessionId);

                    // Update the on-prem server service profile refresh interval value
                    ServerSettings serverSettings = new ServerReader().GetServerSettings();
                    // The settings are read, modified and written as one object, so concurrent
                    // edits of other server-entity fields can be overwritten.
                    serverSettings.ServerEntity.ServiceProfileRefreshInSeconds = serviceProfileRefreshInSeconds;

                    // Set the LastModifiedBy property
                    serverSettings.LastModifiedBy = credentials.Id;
                    // Only the server-entity part of the settings is written, unlike the full
                    // settings write used for task history retention.
                    new ServerWriter().UpdateServerSettingsServerEntity(serverSettings);
                }

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Delete a service profile.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="identity"><see cref="ServiceProfileIdentity"/> of the service profile to be deleted.</param>
        public void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            // A delete checks permissions the same way as the other writes, not with the read-only
            // check.
            try
            {
                //validate session for Tenant or non-Tenant deployment
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                    TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    SessionValidator.Validate(ref sessionId);
                }

                // No null check is applied to the identity before deleting.
                new ManagementWriter().DeleteServiceProfile(identity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            } 
        }

        /// <summary>
        /// Adds a new <see cref="TransServerServiceProfile"/>.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <param name="profile"><see cref="TransServerServiceProfile"/> to add.</param>
        /// <returns>The unique identifier of the added TransServerServiceProfile.</returns>
        public ServiceProfileIdentity AddTransServerServiceProfile(string sessionId, TransServerServiceProfile profile)
        {
            // This follows the same tenant and permission rules as AddCoreWorkerServiceProfile,
            // but without the database retry.
            try
            {
                // This check runs inside the try, so a null profile is converted to a fault.
                ArgumentValidator.ValidateForNotNull("profile", profile);

                //validate session for Tenant or non-Tenant deployment
                ResourceIdentity credentials = null;
                // Credentials are captured on both branches because the writer records who made
                // the addition.
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                    credentials = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    credentials = SessionValidator.Validate(ref sessionId);
                }              

                // The returned identity comes directly from the writer.
                return new ManagementWriter().AddTransServerServiceProfile(profile, credentials);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }          
        }

        /// <summary>
        /// Adds a new <see cref="ExportServiceProfile"/>.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <param name="profile"><see cref="ExportServiceProfile"/> to add.</param>
        /// <returns>The unique identifier of the added ExportServiceProfile.</returns>
        public ServiceProfileIdentity AddExportServiceProfile(string sessionId, ExportServiceProfile profile)
        {
            // Export profiles are added with plain session validation in every deployment mode.
            try
            {
                // A null profile is rejected before the session is validated.
                ArgumentValidator.ValidateForNotNull("profile", profile);

                // The default validation checks the caller's permissions for a write.
                ResourceIdentity credentials = SessionValidator.Validate(ref sessionId);

                // No retry is applied, unlike core worker profile additions.
                return new ManagementWriter().AddExportServiceProfile(profile, credentials);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get a <see cref="TransServerServiceProfile"/> identified by its unique identifier.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <param name="identity">The unique identifier of the TransServerServiceProfile.</param>
        /// <returns>A <see cref="TransServerServiceProfile"/>.</returns>
        public TransServerServiceProfile GetTransServerServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            // The identity is required here, while the other profile getters do not check it.
            try
            {
                // A null identity is reported before the session is checked.
                ArgumentValidator.ValidateForNotNull("identity", identity);

                //validate session for Tenant or non-Tenant deployment
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                    // The session is validated for its side effect of throwing. The returned
                    // credentials are not needed for a read.
                    TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    // The session is checked only for role read permission.
                    SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);
                }

                // Returns whatever the reader finds for the identity.
                return new ManagementReader().GetTransServerServiceProfile(identity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates a <see cref="TransServerServiceProfile"/>.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <param name="profile"><see cref="TransServerServiceProfile"/> to update.</param>
        public void UpdateTransServerServiceProfile(string sessionId, TransServerServiceProfile profile)
        {
            // Updates follow the same tenant rule as additions.
            try
            {
                // A null profile is rejected before the session is validated.
                ArgumentValidator.ValidateForNotNull("profile", profile);

                //validate session for Tenant or non-Tenant deployment
                ResourceIdentity credentials = null;
                // The credentials are passed to the writer for auditing.
                if (ApplicationSettings.IsMultitenantDeployment)
                {   //Tenant Change - If running in multi-tenant deployment, then we only accept DataCenterSystemSessionId
                    // Multi-tenant mode accepts only the data-center system session.
                    credentials = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {   //Regular validation -> we check for permissions
                    // The default validation is used for writes.
                    credentials = SessionValidator.Validate(ref sessionId);
                }

                // No retry is applied here.
                new ManagementWriter().UpdateTransServerServiceProfile(profile, credentials);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates a <see cref="ExportServiceProfile"/>.
        /// </summary>
        /// <param name="sessionId">The current user's session identifier.</param>
        /// <param name="profile"><see cref="ExportServiceProfile"/> to update.</param>
        public void UpdateExportServiceProfile(string sessionId, ExportServiceProfile profile)
        {
            // Export profile updates have no tenant branch.
            try
            {
                // A null profile is rejected before the session is validated.
                ArgumentValidator.ValidateForNotNull("profile", profile);

                // The default validation checks write permissions.
                ResourceIdentity credentials = SessionValidator.Validate(ref sessionId);

                // The writer receives the caller's credentials.
                new ManagementWriter().UpdateExportServiceProfile(profile, credentials);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Save machine service profiles.
        /// </summary>        
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="profiles">The machine service profile collection.</param>
        public void SaveMachineServiceProfiles(string sessionId, MachineServiceProfileCollection profiles)
        {
            // Saving machine profiles uses plain session validation even in multi-tenant mode.
            try
            {
                // Null is rejected before the session check, but an empty collection is passed
                // through.
                ArgumentValidator.ValidateForNotNull("profiles", profiles);

                //validate session
                ResourceIdentity credentials = SessionValidator.Validate(ref sessionId);

                // The whole collection save is retried as one action, so every attempt resends the
                // full collection.
                RetryHandler.ExecuteAction(() =>
                                           {
                                               // A new writer is created for each retry attempt.
                                               new ManagementWriter().SaveMachineServiceProfiles(profiles, credentials);
                                           }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);                
            }
            catch (Exception ex)
            {
                // The fault is raised after the retries are exhausted.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the collection of <see cref="MachineServiceProfileCollection"/> for all, or a specific machine.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="filter">Filter that contains the machine id to retrieve the profile.</param>
        /// <returns>The collection of MachineServiceProfile for all, or a specific machine.</returns>
        public MachineServiceProfileCollection GetMachineServiceProfiles(string sessionId, MachineServiceProfileFilter filter)
        {
            // Machine profile reads are not restricted to system sessions in tenant mode.
            try
            {
                // The session needs only role read permission.
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);

                // A null filter is passed to the reader as given.
                return new ManagementReader().GetMachineServiceProfiles(filter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the MachineCoreWorkerServiceProfile for a specific machine.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="machineName">The unique machine name of a machine.</param>
        /// <returns>MachineCoreWorkerServiceProfile for a specific machine.</returns>
        public MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string sessionId, string machineName)
        {
            // This read is validated the same way in every deployment mode.
            try
            {
                // The session needs only role read permission.
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);

                // The machine name is passed through without validation.
                return new ManagementReader().GetMachineCoreWorkerServiceProfile(machineName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the MachineTransServerServiceProfile for a specific machine.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="machineName">The unique machine name of a machine.</param>
        /// <returns>MachineTransServerServiceProfile for a specific machine.</returns>
        public MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string sessionId, string machineName)
        {
            // In multi-tenant mode, machineName is ignored and the profile comes from the core
            // tenant service.
            try
            {
                // TENANT: If in multi tenant instance, call out to Core server to 
                // retrieve assigned deployment server profile
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    // The channel factory is disposed when this block exits, including when the
                    // remote call throws.
                    using (CoreServiceChannelFactory<ITenantService> channelFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                    {
                        // The created channel is never explicitly closed. Only the factory is
                        // disposed.
                        ITenantService tenantChannel = channelFactory.CreateChannel();
                        // The session is forwarded unvalidated, so the remote tenant service is
                        // left to check it.
                        MachineTransServerServiceProfile profile = tenantChannel.GetDeploymentTransServerServiceProfile(sessionId);

                        // Returning inside the using block still disposes the factory.
                        return profile;
                    }
                }

                // ON PREMISE: Handle retrieving trans server service profile normally
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);

                // The on-premise path validates locally and reads by machine name.
                MachineTransServerServiceProfile machineTransServerServiceProfile = new ManagementReader().GetMachineTransServerServiceProfile(machineName);

                // Whatever the reader returns is handed back unchanged.
                return machineTransServerServiceProfile;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the collection of <see cref="MachineExportServiceProfile"/> for all, or a specific machine.
        /// </summary>
        /// <param name="sessionId">ID of a valid session.</param>
        /// <param name="machineName">The unique machine name of a machine.</param>
        /// <returns>MachineExportServiceProfile for a specific machine.</returns>
        public MachineExportServiceProfile GetMachineExportServiceProfile(string sessionId, string machineName)
        {
            // Export profile reads have no tenant branch.
            try
            {
                // The session needs only role read permission.
                SessionValidator.Validate(ref sessionId, false, AclType.Role, PermissionType.Read);

                // The machine name is passed through unchecked.
                return new ManagementReader().GetMachineExportServiceProfile(machineName);
            }
            catch (Exception ex)
            {
                // The exception is converted to a service fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// System worker tasks cannot have their history configured. Zero is allowed and means the
        /// entry is removed.
        /// </summary>
        private void ValidateWorkerTaskHistorySettings(WorkerTaskType workerTaskType, long retentionPeriodInSeconds)
        {
            // This check runs first, so a system task type is rejected even when the retention
            // value is valid.
            if (Enums.IsSystemWorkerTask(workerTaskType))
                throw ExceptionHandler.CreateUserException(ErrorCode.WorkerTaskHistoryCannotConfigureSystemWorkerTasks);

            // Zero passes this check. Only negative values are errors.
            if (retentionPeriodInSeconds < 0)
                throw ExceptionHandler.CreateUserException(ErrorCode.WorkerTaskHistoryValueShouldNotBeLessThanZero);
        }

        /// <summary>
        /// This reads the stored retention collection. Callers modify and write it back, so each
        /// call returns the collection they then work on.
        /// </summary>
        private WorkerTaskHistorySettingsCollection GetAllWorkerTaskHistoryRetention()
        {
            // A new reader is created on each call, so nothing is cached between calls.
            ServerReader serverReader = new ServerReader();

            //do not need to supply ServerSettingsFilter here because we only need to get to ServerEntity whose ID is a hard-coded constant in the database level
            return serverReader.GetServerSettingsSummary(null).WorkerTaskHistorySettings;
        }
        #endregion
    }
}
