/*
 * Relays tenant service-profile, history, activity-statistics and license-notification requests
 * from a core service to the tenant service running in each data center, plus a few updates to
 * locally stored system settings. Most methods follow one path: validate the session, resolve a
 * data center's live host name and system session id, open a tenant service channel for that
 * address, convert the core argument to the SDK model, make the remote call and convert the result
 * back to the core model. Operations that change shared settings first check that the session's
 * user is an admin and raise AccessDenied otherwise. Every method ends in a catch that passes the
 * exception to SafeProcessExceptionAsFault, so anything raised inside a try reaches the caller as
 * a fault; argument checks placed before a try run outside that conversion.
 */
namespace DalsaTix.Core.Services
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Tenants;
    using System;
    using System.ServiceModel;
    using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;

    /// <summary>
    /// TenantConfigurationService service class
    /// </summary>
    public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService
    {
        /// <summary>
        /// Updates the service profile.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="profile">The profile.</param>
        /// <exception cref="System.ServiceModel.FaultException">InvalidParameter - (DataCenter id)</exception>
        public void UpdateServiceProfile(string sessionId, MultiTenantServiceProfile profile)
        {
            // Both checks run before the try block, so a null profile or a null data center
            // identity is raised directly rather than through SafeProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("profile", profile);
            ArgumentValidator.ValidateForNotNull(nameof(profile.DataCenterIdentity), profile.DataCenterIdentity);
            try
            {
                // Validate returns the caller's resource identity, and its Id is what the admin
                // check below is made against.
                ResourceIdentity identity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();
                // Only admin users reach the remote update; any other caller falls through to the
                // AccessDenied exception after this block.
                if (reader.IsAdminUser(identity.Id))
                {
                    // The data center is resolved locally from the identity carried in the
                    // profile, so the profile itself chooses which data center's tenant service
                    // gets the update.
                    DataCenter identity2 = reader.GetDataCenter(profile.DataCenterIdentity);
                    // Additional data center details are filled in before the latest deployment
                    // host name is read, the same order every method in this class uses.
                    this.GetDataCenterAdditionalInfo(identity2, false);
                    string liveHostName = this.GetLatestDeploymentHostName(identity2);
                    // The factory is disposed when the using block ends, including on the early
                    // return below, so each request gets its own short-lived channel factory.
                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(liveHostName)))
                    {
                        ITenantService tenantService = factory.CreateChannel();
                        // The remote service takes the SDK profile type, so the core profile is
                        // copied into a new SDK instance before the call.
                        Agility.Sdk.Model.Tenants.MultiTenantServiceProfile tenancyProfile = new Agility.Sdk.Model.Tenants.MultiTenantServiceProfile();
                        tenancyProfile.ConvertFromCoreModel(profile);
                        // The remote call uses the data center's system session id, not the
                        // caller's session id, which was only used for validation and the admin
                        // check.
                        tenantService.UpdateServiceProfile(identity2.SystemSessionId, tenancyProfile);
                        // Returning here skips the AccessDenied throw that follows the admin
                        // block.
                        return;
                    }
                }
                // The AccessDenied exception is raised inside the try, so it is also passed
                // through SafeProcessExceptionAsFault before it reaches the caller.
                throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
            }
            catch (Exception ex)
            {
                // Every failure inside the try, whether from validation, lookup or the remote
                // call, is converted here.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets all service profiles for data center.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <returns>info</returns>
        /// <exception cref="System.ServiceModel.FaultException">
        /// InvalidParameter - (DataCenterIdentity)
        /// InvalidParameter - (dataCenter id)
        /// </exception>
        public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, DataCenterIdentity dataCenterIdentity)
        {
            // The identity and its Id are both checked; for example an identity whose Id is an
            // empty string is rejected before any session check or remote call.
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataCenter Id", dataCenterIdentity.Id);
            // The result collection is created up front and filled from the remote summaries; on
            // success it holds one entry per summary returned, and on failure nothing is returned
            // because the catch rethrows.
            ServiceProfileSummaryCollection serviceProfileSummaryCollection = new ServiceProfileSummaryCollection();
            try
            {
                // Any validated session may list profiles; there is no admin check here, unlike
                // the update and delete operations.
                TenantSessionValidator.Validate(sessionId);
                DataCenter identity = new TenantConfigurationReader().GetDataCenter(dataCenterIdentity);
                this.GetDataCenterAdditionalInfo(identity, false);
                string liveHostName = this.GetLatestDeploymentHostName(identity);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(liveHostName)))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    // The SDK collection is converted to the core model first, then each summary
                    // is copied into the collection this method owns.
                    foreach (ServiceProfileSummary summary in tenantService.GetServiceProfiles(identity.SystemSessionId).ConvertToCoreModel())
                    {
                        serviceProfileSummaryCollection.Add(summary);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            // An empty collection is returned when the data center has no profiles.
            return serviceProfileSummaryCollection;
        }

        /// <summary>
        /// Deletes the service profile.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenterIdentity">The data center identity.</param>
        /// <param name="identity">The identity.</param>
        /// <exception cref="System.ServiceModel.FaultException">AccessDenied - ()</exception>
        public void DeleteServiceProfile(string sessionId, DataCenterIdentity dataCenterIdentity, ServiceProfileIdentity identity)
        {
            // Both checks run outside the try, so nulls surface as raw argument exceptions rather
            // than faults.
            ArgumentValidator.ValidateForNotNull("dataCenterIdentity", dataCenterIdentity);
            ArgumentValidator.ValidateForNotNull("ServiceProfileIdentity", identity);
            try
            {
                // The caller's identity is held in identity2 because the parameter name identity
                // already refers to the service profile being deleted.
                ResourceIdentity identity2 = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();
                if (reader.IsAdminUser(identity2.Id))
                {
                    // The data center is resolved and its additional info filled in before the
                    // in-use check, so that check sees the same data center object that supplies
                    // the host name and system session id.
                    DataCenter identity3 = reader.GetDataCenter(dataCenterIdentity);
                    this.GetDataCenterAdditionalInfo(identity3, false);
                    // This runs before the channel is opened, so anything it raises stops the
                    // delete from being sent to the tenant service.
                    this.VerifyServiceProfileIsInUse(identity3, identity.Id);
                    string liveHostName = this.GetLatestDeploymentHostName(identity3);
                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(liveHostName)))
                    {
                        ITenantService service = factory.CreateChannel();
                        // The core profile identity is copied into the SDK identity type expected
                        // by the remote delete.
                        Agility.Sdk.Model.Management.ServiceProfileIdentity serviceProfileIdentity = new Agility.Sdk.Model.Management.ServiceProfileIdentity();
                        serviceProfileIdentity.ConvertFromCoreModel(identity);
                        service.DeleteServiceProfile(identity3.SystemSessionId, serviceProfileIdentity);
                        return;
                    }
                }
                // Reached only when the caller is not an admin, since the admin branch returns
                // from inside the using block.
                throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the tenant history settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <exception cref="System.ServiceModel.FaultException">
        /// NotFound - ()
        /// InvalidParameter - (dataCenter id)
        /// </exception>
        public TenantHistorySettings GetTenantHistorySettings(string sessionId)
        {
            // The default instance is overwritten with the converted remote settings on success;
            // on any failure the catch rethrows, so the default is never returned on its own.
            TenantHistorySettings tenantHistorySettings = new TenantHistorySettings();
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The settings are read from the first data center in the collection only; with
                // two data centers, only the one at index 0 is asked.
                DataCenterCollection dataCenters = this.InternalGetDatacenters();
                // A null or empty data center list raises NotFound, because there is no tenant
                // service to ask.
                if ((dataCenters == null) || (dataCenters.Count == 0))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.NotFound, null);
                }
                // Unlike most methods here, this uses the LiveHostName already on the data center
                // object and does not call GetDataCenterAdditionalInfo or
                // GetLatestDeploymentHostName first.
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(dataCenters[0].LiveHostName)))
                {
                    // The system session id of that same first data center authorises the remote
                    // read.
                    Agility.Sdk.Model.Tenants.TenantHistorySettings sdkTenantHistorySettings = factory.CreateChannel().GetTenantHistorySettings(dataCenters[0].SystemSessionId);
                    tenantHistorySettings = sdkTenantHistorySettings.ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return tenantHistorySettings;
        }

        /// <summary>
        /// Gets the tenant activity stats.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <exception cref="System.ServiceModel.FaultException">NotFound - ()</exception>
        public TenantActivityStats GetTenantActivityStats(string sessionId, TenantActivityStatsFilter filter)
        {
            // The filter check runs outside the try, so a null filter is not converted into a
            // fault.
            ArgumentValidator.ValidateForNotNull("filter", filter);

            // Replaced by the converted remote result on success; if the remote call fails the
            // catch rethrows, so this default is never returned alone.
            TenantActivityStats tenantActivityStats = new TenantActivityStats();
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The helper resolves the filter's data center to a service address and that data
                // center's system session id; the first element is passed straight to the channel
                // factory, with no GetTenantServiceurl wrapping as in the methods above.
                var (hostName, systemSessionId) = this.GetLatestDeploymentUrlAndSystemSessionId(sessionId, filter.DataCenter);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(hostName))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    Agility.Sdk.Model.Tenants.TenantActivityStatsFilter filterInfo = new Agility.Sdk.Model.Tenants.TenantActivityStatsFilter();
                    // The core filter is copied into the SDK filter type before the remote call,
                    // and the SDK result is converted back to the core model on the next line.
                    filterInfo.ConvertFromCoreModel(filter);
                    tenantActivityStats = tenantService.GetTenantActivityStats(systemSessionId, filterInfo).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return tenantActivityStats;
        }

        /// <summary>
        /// Gets the tenant activity throughput.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <exception cref="System.ServiceModel.FaultException">NotFound - ()</exception>
        public TenantActivityThroughput GetTenantActivityThroughput(string sessionId, TenantActivityThroughputFilter filter)
        {
            // As with activity stats, the filter must be non-null, and its DataCenter selects
            // which tenant service answers.
            ArgumentValidator.ValidateForNotNull("filter", filter);

            TenantActivityThroughput tenantActivityThroughput = new TenantActivityThroughput();
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The first tuple element is used as the complete service address for the channel
                // factory.
                var (hostName, systemSessionId) = this.GetLatestDeploymentUrlAndSystemSessionId(sessionId, filter.DataCenter);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(hostName))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    Agility.Sdk.Model.Tenants.TenantActivityThroughputFilter filterInfo = new Agility.Sdk.Model.Tenants.TenantActivityThroughputFilter();
                    filterInfo.ConvertFromCoreModel(filter);
                    // The remote throughput result is converted to the core model before the
                    // factory is disposed.
                    tenantActivityThroughput = tenantService.GetTenantActivityThroughput(systemSessionId, filterInfo).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return tenantActivityThroughput;
        }

        /// <summary>
        /// Updates the tenant history settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantHistorySettings">The tenant history settings.</param>
        /// <exception cref="System.ServiceModel.FaultException">
        /// InvalidParameter - (dataCenterIdentity)
        /// AccessDenied - ()
        /// NotFound - ()
        /// </exception>
        public void UpdateTenantHistorySettings(string sessionId, TenantHistorySettings tenantHistorySettings)
        {
            ArgumentValidator.ValidateForNotNull("dataCetenantHistorySettingsnterIdentity", tenantHistorySettings);
            try
            {
                ResourceIdentity identity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();
                // Only admins may change history settings; others get AccessDenied from the else
                // branch.
                if (reader.IsAdminUser(identity.Id))
                {
                    // The current system settings are read, only their history section is
                    // replaced, and the whole object is written back, so other sections keep their
                    // stored values.
                    MultiTenancySystemSettings systemSettings = GetSystemSettings(sessionId);
                    systemSettings.TenantHistorySettings = tenantHistorySettings;
                    TenantConfigurationWriter tenantConfigurationWriter = new TenantConfigurationWriter();
                    // The local write happens before any data center is contacted, so if a later
                    // remote update fails, the new settings are already stored locally.
                    tenantConfigurationWriter.UpdateSystemSettings(systemSettings);

                    // The data center list is read after the local save; an empty or null list
                    // raises NotFound even though the local settings were already written.
                    DataCenterCollection dataCenters = this.InternalGetDatacenters();
                    if ((dataCenters == null) || (dataCenters.Count == 0))
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.NotFound, null);
                    }
                    // Each data center gets the same settings in turn; a failure in one stops the
                    // loop, so data centers earlier in the list keep the new settings and later
                    // ones are not updated.
                    foreach (DataCenter dataCenterIdentity in dataCenters)
                    {
                        // Details are filled in before the host name is read, and a separate
                        // channel factory is created and disposed for each data center.
                        this.GetDataCenterAdditionalInfo(dataCenterIdentity, false);
                        string hostName = this.GetLatestDeploymentHostName(dataCenterIdentity);
                        using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(hostName)))
                        {
                            ITenantService tenantService = factory.CreateChannel();
                            Agility.Sdk.Model.Tenants.TenantHistorySettings sdkTenantHistorySettings = new Agility.Sdk.Model.Tenants.TenantHistorySettings();
                            // The core settings are converted into a fresh SDK object on each
                            // pass, and each is sent with that data center's own system session
                            // id.
                            sdkTenantHistorySettings.ConvertFromCoreModel(tenantHistorySettings);
                            tenantService.UpdateTenantHistorySettings(dataCenterIdentity.SystemSessionId, sdkTenantHistorySettings);
                        }
                    }

                    // The settings are checked for a history log type that can be deleted once
                    // every data center has been updated.
                    TenantHistoryLogType tenantHistoryLogType = CheckTenantHistoryCanDelete(tenantHistorySettings);
                    // Only a value above zero updates the retention policy system task; zero, the
                    // enum's default value, leaves the task unchanged.
                    if (tenantHistoryLogType > 0)
                    {
                        tenantConfigurationWriter.UpdateTMSRetentionPolicySystemTask(tenantHistoryLogType);
                    }
                }
                else
                {
                    // Thrown inside the try, so it reaches the caller as a fault.
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the worker task types.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public CoreWorkerTaskTypeCollection GetWorkerTaskTypes(string sessionId)
        {
            CoreWorkerTaskTypeCollection tenantHistoryLogTypeCollection;
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The task type list is built locally from CoreWorkerTaskTypeCollection with no
                // remote call; the session only has to be valid.
                tenantHistoryLogTypeCollection = new CoreWorkerTaskTypeCollection().GetWorkerTasks();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return tenantHistoryLogTypeCollection;
        }

        /// <summary>
        /// Gets the system task types.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public CoreWorkerTaskTypeCollection GetSystemTaskTypes(string sessionId)
        {
            CoreWorkerTaskTypeCollection tenantHistoryLogTypeCollection;
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // Same as the worker task list, but the system task subset is returned from the
                // local collection.
                tenantHistoryLogTypeCollection = new CoreWorkerTaskTypeCollection().GetSystemTasks();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return tenantHistoryLogTypeCollection;
        }

        /// <summary>
        /// Deletes the tenant history.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantHistorySettings">The tenant history settings.</param>
        /// <param name="tenantHistoryLogType">Type of the tenant history log.</param>
        /// <param name="deleteTenantHistoryLogs">The delete tenant history logs.</param>
        /// <exception cref="System.ServiceModel.FaultException">
        /// InvalidParameter - (tenantHistorySettings)
        /// InvalidParameter - (tenantHistoryLogType)
        /// NotFound - ()
        /// </exception>
        public void DeleteTenantHistory(string sessionId, Model.Tenants.TenantHistorySettings tenantHistorySettings, TenantHistoryLogType tenantHistoryLogType, int deleteTenantHistoryLogs)
        {
            // The argument checks sit inside the try here, so null arguments are logged and
            // returned as faults like any other error.
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);
                ArgumentValidator.ValidateForNotNull("tenantHistoryLogType", tenantHistoryLogType);

                // This validates the session as the master tenant's system session rather than an
                // ordinary user session, so only that session can start a history delete.
                TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);

                // Every data center is targeted; a null or empty list raises NotFound before
                // anything is deleted.
                DataCenterCollection dataCenters = this.InternalGetDatacenters();
                if ((dataCenters == null) || (dataCenters.Count == 0))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.NotFound, null);
                }
                // The delete is sent to each data center in order; if one fails, earlier data
                // centers have already deleted their history and later ones are skipped.
                foreach (DataCenter dataCenterIdentity in dataCenters)
                {
                    this.GetDataCenterAdditionalInfo(dataCenterIdentity, false);
                    string hostName = this.GetLatestDeploymentHostName(dataCenterIdentity);
                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(hostName)))
                    {
                        ITenantService tenantService = factory.CreateChannel();
                        // The before and after messages bracket the remote call, so a missing
                        // after message in the log marks the data center whose call failed.
                        Logger.LogMessage("Before DeleteTenantHistoryData in Core Tenant Configuration Service: ", LogCategory.TenantManagement);
                        Agility.Sdk.Model.Tenants.TenantHistorySettings settings = new Agility.Sdk.Model.Tenants.TenantHistorySettings();
                        settings.ConvertFromCoreModel(tenantHistorySettings);
                        // The log type enum is passed to the SDK as a short, and the count
                        // argument is passed through unchanged.
                        tenantService.DeleteTenantHistory(dataCenterIdentity.SystemSessionId, settings, (short)tenantHistoryLogType, deleteTenantHistoryLogs);
                        Logger.LogMessage("After DeleteTenantHistoryData in Core Tenant Configuration Service: ", LogCategory.TenantManagement);
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception message is logged before conversion, so the cause is kept in the
                // tenant management log even after it becomes a fault.
                Logger.LogMessage("Exception in DeleteTenantHistory at Core TenantConfigurationService " + exception.Message, LogCategory.TenantManagement);
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the tenant logged on user count.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantLoggedOnUserCountFilter">The tenant logged on user count filter.</param>
        /// <exception cref="System.ServiceModel.FaultException">NotFound - ()</exception>
        public TenantLoggedOnUserCount GetTenantLoggedOnUserCount(string sessionId, TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter)
        {
            // The result default is created before the filter check, which runs outside the try,
            // so a null filter is raised directly.
            TenantLoggedOnUserCount tenantLoggedOnUserCount = new TenantLoggedOnUserCount();
            ArgumentValidator.ValidateForNotNull("tenantLoggedOnUserCountFilter", tenantLoggedOnUserCountFilter);
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The filter's DataCenter chooses the service address and system session id used
                // for the remote count.
                var (hostName, systemSessionId) = this.GetLatestDeploymentUrlAndSystemSessionId(sessionId, tenantLoggedOnUserCountFilter.DataCenter);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(hostName))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    Agility.Sdk.Model.Tenants.TenantLoggedOnUserCountFilter filterInfo = new Agility.Sdk.Model.Tenants.TenantLoggedOnUserCountFilter();
                    filterInfo.ConvertFromCoreModel(tenantLoggedOnUserCountFilter);
                    // The SDK count is converted to the core model and replaces the default
                    // created at the top of the method.
                    tenantLoggedOnUserCount = tenantService.GetTenantLoggedOnUserCount(systemSessionId, filterInfo).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return tenantLoggedOnUserCount;
        }

        /// <summary>
        /// Gets the tenant worker statistics.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The filter to specify tenant statistics.</param>
        public Model.Tenants.TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, Model.Tenants.TenantWorkerTaskStatsFilter filter)
        {
            try
            {
                // All argument checks run inside the try, so a missing filter, data center or
                // deployment name reaches the caller as a fault.
                ArgumentValidator.ValidateForNotNull(nameof(filter), filter);
                ArgumentValidator.ValidateForNotNull(nameof(filter.DataCenter), filter.DataCenter);
                // A deployment name made only of whitespace, such as "   ", is rejected along with
                // null and empty values.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(filter.DeploymentName), filter.DeploymentName);

                TenantSessionValidator.Validate(sessionId);
                var (hostName, systemSessionId) = this.GetLatestDeploymentUrlAndSystemSessionId(sessionId, filter.DataCenter);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(hostName))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    Agility.Sdk.Model.Tenants.TenantWorkerTaskStatsFilter sdkStatsFilter = new Agility.Sdk.Model.Tenants.TenantWorkerTaskStatsFilter();
                    sdkStatsFilter.ConvertFromCoreModel(filter);
                    // Returning from inside the using block still disposes the factory after the
                    // converted result is produced.
                    return tenantService.GetTenantWorkerTaskStats(systemSessionId, sdkStatsFilter).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets machine names of all ECM TAFisA activities (MachineName, ExecutionMachineName, and ScannerConfiguration).
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenter">The dataCenter.</param>
        public Model.StringCollection GetMachineNamesForActivities(string sessionId, DataCenterIdentity dataCenter)
        {
            // The empty collection is replaced by the remote result on success; failures rethrow,
            // so it is never returned by itself.
            Model.StringCollection machineNames = new Model.StringCollection();

            ArgumentValidator.ValidateForNotNull(nameof(dataCenter), dataCenter);
            try
            {
                TenantSessionValidator.Validate(sessionId);
                // The data center identity is used directly to resolve the service address and
                // system session id; no filter object is involved.
                var (hostName, systemSessionId) = this.GetLatestDeploymentUrlAndSystemSessionId(sessionId, dataCenter);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(hostName))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    // The remote call takes only the system session id, so the names returned
                    // depend only on which data center was chosen.
                    machineNames = tenantService.GetMachineNamesForActivities(systemSessionId).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return machineNames;
        }

        /// <summary>
        /// Gets the tenant document volume used.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="tenantDocumentVolumeUsedFilter">The tenant document volume used filter.</param>
        /// <exception cref="System.ServiceModel.FaultException">NotFound - ()</exception>
        public TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter)
        {
            // The filter check runs outside the try; its DataCenter selects which tenant service
            // reports the volume.
            TenantDocumentVolumeUsed tenantDocumentVolumeUsed = new TenantDocumentVolumeUsed();
            ArgumentValidator.ValidateForNotNull("tenantDocumentVolumeUsedFilter", tenantDocumentVolumeUsedFilter);
            try
            {
                TenantSessionValidator.Validate(sessionId);
                var (hostName, systemSessionId) = this.GetLatestDeploymentUrlAndSystemSessionId(sessionId, tenantDocumentVolumeUsedFilter.DataCenter);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(hostName))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    Agility.Sdk.Model.Tenants.TenantDocumentVolumeUsedFilter tenantInfoFilter = new Agility.Sdk.Model.Tenants.TenantDocumentVolumeUsedFilter();
                    tenantInfoFilter.ConvertFromCoreModel(tenantDocumentVolumeUsedFilter);
                    // The remote result is converted to the core model and replaces the default
                    // instance.
                    tenantDocumentVolumeUsed = tenantService.GetTenantDocumentVolumeUsed(systemSessionId, tenantInfoFilter).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            return tenantDocumentVolumeUsed;
        }

        /// <summary>
        ///  Completes TMSRetentionPolicySystemTask (PurgeAll) in order to stop the recurrence.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskId">The worker task identifier.</param>
        /// <exception cref="System.ServiceModel.FaultException">NotFound - ()</exception>
        public void CompleteTMSRetentionPolicySystemTask(string sessionId, string workerTaskId)
        {
            try
            {
                // Only the master tenant's system session may complete the task; the work is done
                // locally by the configuration writer, not through a data center channel.
                TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);
                TenantConfigurationWriter writer = new TenantConfigurationWriter();
                // The task is identified only by the worker task id passed in; the id is handed to
                // the writer unchanged.
                writer.CompleteTMSRetentionPolicySystemTask(workerTaskId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the tenant worker task throughput.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The filter.</param>
        public Model.Tenants.TenantWorkerTaskThroughput GetTenantWorkerThroughput(string sessionId, Model.Tenants.TenantWorkerTaskThroughputFilter filter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(filter), filter);
                ArgumentValidator.ValidateForNotNull(nameof(filter.DataCenter), filter.DataCenter);
                // Interval is required here, unlike the worker task stats filter, because its
                // formatted string is logged below and the filter is passed on to the throughput
                // query.
                ArgumentValidator.ValidateForNotNull(nameof(filter.Interval), filter.Interval);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(filter.DeploymentName), filter.DeploymentName);

                TenantSessionValidator.Validate(sessionId);
                var (hostName, systemSessionId) = this.GetLatestDeploymentUrlAndSystemSessionId(sessionId, filter.DataCenter);

                // Each filter value is logged before the remote call, so the request that was made
                // can be traced even if the call fails.
                Logger.LogMessage("GetTenantWorkerThroughput :: Data center url: {0}", hostName);
                Logger.LogMessage("GetTenantWorkerThroughput :: Deployment: {0}", filter.DeploymentName);
                Logger.LogMessage("GetTenantWorkerThroughput :: Tenant: {0}", filter.TenantCode);
                Logger.LogMessage("GetTenantWorkerThroughput :: Environment: {0}", filter.EnvironmentName);
                Logger.LogMessage("GetTenantWorkerThroughput :: Interval: {0}", filter.Interval.FormattedAsString);

                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(hostName))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    Agility.Sdk.Model.Tenants.TenantWorkerTaskThroughputFilter sdkFilter = new Agility.Sdk.Model.Tenants.TenantWorkerTaskThroughputFilter();
                    sdkFilter.ConvertFromCoreModel(filter);
                    // The converted result is returned from inside the using block, which disposes
                    // the factory afterwards.
                    return tenantService.GetTenantWorkerThroughput(systemSessionId, sdkFilter).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Updates the license notification settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="licenseNotificationSettings">The license notification settings.</param>
        /// <exception cref="System.ServiceModel.FaultException">
        /// InvalidParameter - (licenseNotificationSettings)
        /// AccessDenied - ()
        /// </exception>
        public void UpdateLicenseNotificationSettings(string sessionId, LicenseNotificationSettings licenseNotificationSettings)
        {
            try
            {
                // The null check is inside the try, so a missing settings object reaches the
                // caller as a fault.
                ArgumentValidator.ValidateForNotNull("licenseNotificationSettings", licenseNotificationSettings);
                ResourceIdentity identity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();
                // Only admins may change the license notification settings; others get
                // AccessDenied.
                if (reader.IsAdminUser(identity.Id))
                {
                    // This is a read-modify-write of the whole system settings object: only the
                    // license notification section is replaced before the object is saved.
                    MultiTenancySystemSettings systemSettings = GetSystemSettings(sessionId);
                    systemSettings.LicenseNotificationSettings = licenseNotificationSettings;
                    TenantConfigurationWriter tenantConfigurationWriter = new TenantConfigurationWriter();
                    // The change is only saved locally through the writer; no data center is
                    // contacted.
                    tenantConfigurationWriter.UpdateSystemSettings(systemSettings);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the license notification settings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <exception cref="System.ServiceModel.FaultException">
        /// MasterAdminException - (user does not have permission on system ({0})
        /// or
        /// System.Exception - {0}
        /// </exception>
        public LicenseNotificationSettings GetLicenseNotificationSettings(string sessionId)
        {
            try
            {
                ResourceIdentity identity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();
                // Reading the license notification settings also requires an admin user.
                if (reader.IsAdminUser(identity.Id))
                {
                    // The settings come from the locally stored system settings, not from any data
                    // center.
                    return GetSystemSettings(sessionId).LicenseNotificationSettings;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the tenants with expiring license.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <exception cref="System.ServiceModel.FaultException">
        /// MasterAdminException - (user does not have permission on system ({0})
        /// or
        /// System.Exception - {0}
        /// </exception>
        public TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId)
        {
            TenantLicenseExpiringCollection licensesExpiring = new TenantLicenseExpiringCollection();
            try
            {
                ResourceIdentity identity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();
                // Only admins may list expiring licenses; the list itself comes from
                // InternalGetTenantsWithExpiringLicense.
                if (reader.IsAdminUser(identity.Id))
                {
                    return this.InternalGetTenantsWithExpiringLicense();
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDenied, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Completes TMSSystemTask in order to stop the recurrence.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskId">The worker task identifier.</param>
        /// <exception cref="System.ServiceModel.FaultException">NotFound - ()</exception>
        public void CompleteTMSSystemTask(string sessionId, string workerTaskId)
        {
            try
            {
                // As with the retention policy task, only the master tenant's system session may
                // complete this task, and the writer completes it using the given worker task id.
                TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);
                TenantConfigurationWriter writer = new TenantConfigurationWriter();
                writer.CompleteTMSSystemTask(workerTaskId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }
    }
}
