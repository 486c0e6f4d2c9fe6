using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Document;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using Galtarix.TaldeRo.Install.Common;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class TenantConfigurationService : Common.CustomAttributes.DefaultServiceBehavior, ITenantConfigurationService
    {
        /// <summary>
        /// Gets the status overview of TaldeRo worker tasks.
        /// </summary>
        /// <param name="sessionId">The session id of a valid user.</param>
        /// <param name="filter">The worker task overview filter.</param>
        /// <returns>The filtered TaldeRo worker task overview.</returns>
        public TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId, WorkerTaskOverviewFilter filter)
        {
            // Argument checks sit outside the try, so their exceptions are not passed through
            // SafeProcessExceptionAsFault.
            var workerTaskOverview = new TenantWorkerTaskOverview();
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);
            try
            {
                // validate the session
                TenantSessionValidator.Validate(sessionId);

                // get the latest deployment url
                var (deploymentUrl, systemSessionId) = GetLatestDeploymentUrlAndSystemSessionId(sessionId, filter.DataCenter);
                // The remote call uses the system session id returned with the deployment URL, not
                // the caller's session. Disposing the factory ends the channel created from it.
                using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(deploymentUrl))
                {
                    var communicator = factory.CreateChannel();
                    var sdkFilter = new Agility.Sdk.Model.Tenants.WorkerTaskOverviewFilter();
                    // The core filter is copied into the SDK filter type because the remote
                    // contract takes the SDK model.
                    sdkFilter.ConvertFromCoreModel(filter);
                    workerTaskOverview = communicator.GetTenantWorkerTaskOverview(systemSessionId, sdkFilter).ConvertToCoreModel();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return workerTaskOverview;
        }

        /// <summary>
        /// Sends the license expiration notification email.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="emailAddress">The email address.</param>
        public void SendLicenseNotificationEmail(string sessionId, string emailAddress)
        {
            // Validate master tenant session
            TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);

            // gets the Tenant collection with expiring license
            TenantLicenseExpiringCollection tenants = InternalGetTenantsWithExpiringLicense();
            // No e-mail is sent when no tenant has an expiring license.
            if (tenants != null && tenants.Count > 0)
            {
                // Send email
                SendLicenseExpirationEmail(tenants, emailAddress);
            }
        }

        /// <summary>
        /// Deactivates and deletes expired tenants
        /// </summary>
        /// <param name="sessionId">Session ID used."</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No need of throw the exception in this case.")]
        public void DeactivateOrDeleteExpiredTenants(string sessionId)
        {
            // Deletion runs only when deactivation completes without throwing. Any failure is
            // rethrown as a fault.
            try
            {
                // Validate master tenant session
                TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);

                // Deactivate the expired tenants
                InternalDeactiveExpiredTenants(sessionId);

                // Delete the expired tenants
                InternalDeleteExpiredTenants(sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the status overview of TaldeRo system tasks.
        /// </summary>
        /// <param name="sessionId">The session id of a valid user.</param>
        /// <param name="filter">The system task overview filter.</param>
        /// <returns>The filtered TaldeRo system task overview.</returns>
        public TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, TenantSystemTaskOverviewFilter filter)
        {
            // Starts as an empty collection, so the caller gets an empty collection, not null,
            // when the remote overview has no items.
            TenantSystemTaskOverviewCollection systemTaskOverviews = new TenantSystemTaskOverviewCollection();
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateForNotNull("DataCenter", filter.DataCenter);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);
            try
            {
                // validate the session
                TenantSessionValidator.Validate(sessionId);

                // get the latest deployment url
                var (deploymentUrl, systemSessionId) = GetLatestDeploymentUrlAndSystemSessionId(sessionId, filter.DataCenter);
                using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(deploymentUrl))
                {
                    var communicator = factory.CreateChannel();
                    var sdkFilter = new Agility.Sdk.Model.Tenants.TenantSystemTaskOverviewFilter();
                    sdkFilter.ConvertFromCoreModel(filter);
                    // Items are copied one by one into the core collection type that this method
                    // returns.
                    foreach (var item in communicator.GetTenantSystemTaskOverview(systemSessionId, sdkFilter).ConvertToCoreModel())
                    {
                        systemTaskOverviews.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return systemTaskOverviews;
        }

        /// <summary>
        /// Gets a collection of machine names available to run system tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataCenter">The data center identity.</param>
        /// <returns>The collection of machine names.</returns>
        public StringCollection GetMachineNamesForSystemTasks(string sessionId, DataCenterIdentity dataCenter)
        {
            // Only dataCenter is validated here, outside the try, so a null value is not converted
            // to a fault.
            var machineNames = new StringCollection();

            ArgumentValidator.ValidateForNotNull("dataCenter", dataCenter);
            try
            {
                // validate the session
                TenantSessionValidator.Validate(sessionId);

                // get the latest deployment url
                var (deploymentUrl, systemSessionId) = GetLatestDeploymentUrlAndSystemSessionId(sessionId, dataCenter);
                // host url
                using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(deploymentUrl))
                {
                    var communicator = factory.CreateChannel();
                    machineNames = communicator.GetMachineNamesForSystemTasks(systemSessionId).ConvertToCoreModel();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return machineNames;
        }

        /// <summary>
        /// Add self service license
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="selfServiceLicense">The self service license.</param>
        public void AddSelfServiceLicense(string sessionId, SelfServiceLicense selfServiceLicense)
        {
            try
            {
                // Argument checks here run inside the try, so their failures are returned as
                // faults, unlike the task overview methods.
                ArgumentValidator.ValidateForNotNull("selfServiceLicense", selfServiceLicense);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", selfServiceLicense.ProductCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", selfServiceLicense.SerialNumber);

                // Logged on as Super Admin
                var adminIdentity = TenantSessionValidator.Validate(sessionId);

                // create configuration service objects
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                // Only users that the reader reports as admin may add licenses. Everyone else gets
                // NotSupportedOperation, and that too goes through the catch.
                if (tenantConfigurationReader.IsAdminUser(adminIdentity.Id))
                {
                    TenantConfigurationWriter tenantConfigurationWriter = new TenantConfigurationWriter();
                    tenantConfigurationWriter.AddSelfServiceLicense(selfServiceLicense);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotSupportedOperation);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Update self service license
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="existingProductCode">Product Code(Existing)</param>
        /// <param name="existingSerialNumber">Serial Number(Existing)</param>
        /// <param name="updatedSelfServiceLicense">Self service license to be updated</param>
        public void UpdateSelfServiceLicense(string sessionId, string existingProductCode, string existingSerialNumber, SelfServiceLicense updatedSelfServiceLicense)
        {
            try
            {
                // The existing product code and serial number identify the license to replace. The
                // fields of the updated license itself are not validated here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("existingProductCode", existingProductCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("existingSerialNumber", existingSerialNumber);
                ArgumentValidator.ValidateForNotNull("updatedSelfServiceLicense", updatedSelfServiceLicense);

                // Logged on as Super Admin
                var adminIdentity = TenantSessionValidator.Validate(sessionId);

                // create configuration service objects
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                // Same admin rule as for adding a license.
                if (tenantConfigurationReader.IsAdminUser(adminIdentity.Id))
                {
                    TenantConfigurationWriter tenantConfigurationWriter = new TenantConfigurationWriter();
                    tenantConfigurationWriter.UpdateSelfServiceLicense(existingProductCode, existingSerialNumber, updatedSelfServiceLicense);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotSupportedOperation);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes the self service license
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="productCode">Product Code</param>
        /// <param name="serialNumber">Serial Number</param>
        public void DeleteSelfServiceLicense(string sessionId, string productCode, string serialNumber)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("productCode", productCode);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);

                // Logged on as Super Admin
                var adminIdentity = TenantSessionValidator.Validate(sessionId);

                // create configuration service objects
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                // Same admin rule as for adding a license.
                if (tenantConfigurationReader.IsAdminUser(adminIdentity.Id))
                {
                    TenantConfigurationWriter tenantConfigurationWriter = new TenantConfigurationWriter();
                    tenantConfigurationWriter.DeleteSelfServiceLicense(productCode, serialNumber);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotSupportedOperation);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the self service licenses.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public SelfServiceLicenseCollection GetSelfServiceLicenses(string sessionId)
        {
            // Stays null only when an exception is thrown, and in that case the catch rethrows, so
            // the return value is the reader's result.
            SelfServiceLicenseCollection selfServiceLicenses = null;
            try
            {
                // Logged on as Super Admin
                TenantSessionValidator.Validate(sessionId);

                // create configuration service objects
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                selfServiceLicenses = tenantConfigurationReader.GetSelfServiceLicenses();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return selfServiceLicenses;
        }

        /// <summary>
        /// Get Trace Logging Output of the Server
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public TraceLoggingOutput GetTraceLoggingOutput(string sessionId)
        {
            TraceLoggingOutput traceLoggingOutput = null;
            try
            {
                // Validate master tenant session
                TenantSessionValidator.Validate(sessionId, true);

                // create configuration service objects
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
                traceLoggingOutput = tenantConfigurationReader.GetTraceLoggingOutput();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return traceLoggingOutput;
        }

        /// <summary>
        /// Updates the Tracelogging output of the server
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="loggingOutput">The logging Output</param>
        public void UpdateTraceLoggingOutput(string sessionId, TraceLoggingOutput loggingOutput)
        {
            try
            {
                // get system settings
                var systemSettings = GetSystemSettings(sessionId);
                systemSettings.TraceLoggingOutput = loggingOutput;

                // logged on as Super Admin
                var adminIdentity = TenantSessionValidator.Validate(sessionId);

                // create configuration service objects
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                if (tenantConfigurationReader.IsAdminUser(adminIdentity.Id))
                {
                    TenantConfigurationWriter tenantConfigurationWriter = new TenantConfigurationWriter();
                    // The local system settings are written before any data center is contacted.
                    // If a later data center call throws, the local change and the changes already
                    // pushed to earlier data centers remain in place.
                    tenantConfigurationWriter.UpdateSystemSettings(systemSettings);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotSupportedOperation);
                }

                // web site call called each of the data centers
                DataCenterCollection dataCenters = InternalGetDatacenters();

                // An empty or missing data center list is treated as a failure, not as nothing to
                // do.
                if (dataCenters == null || dataCenters.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.GetDataCentersFailed);
                }

                // Each data center gets the same output through its own system session. The loop
                // stops at the first data center that fails.
                foreach (var dataCenter in dataCenters)
                {
                    // get the data center additional info
                    GetDataCenterAdditionalInfo(dataCenter, false);
                    // latest host name
                    string hostName = GetLatestDeploymentHostName(dataCenter);

                    using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                    {
                        var communicator = factory.CreateChannel();
                        Logger.LogMessage("Before Update trace logging output in Core Tenant Configuration Service: ", LogCategory.Operational);
                        var sdkTraceLoggingOutput = new Agility.Sdk.Model.Logging.TraceLoggingOutput();
                        sdkTraceLoggingOutput.ConvertFromCoreModel(loggingOutput);
                        communicator.UpdateTraceLoggingOutput(dataCenter.SystemSessionId, sdkTraceLoggingOutput);
                        Logger.LogMessage("After Update trace logging output in Core Tenant Configuration Service: ", LogCategory.Operational);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The collections of tenant trace logging settings</returns>
        public TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId)
        {
            // Results from every data center are combined into one collection. A failure at any
            // data center returns nothing.
            TenantTraceLoggingCollection tenantTraceLoggings = new TenantTraceLoggingCollection();
            try
            {
                // validate session
                TenantSessionValidator.Validate(sessionId);

                // web site call called each of the data centers
                DataCenterCollection dataCenters = InternalGetDatacenters();

                // No data centers raises GetDataCentersFailed instead of returning an empty
                // collection.
                if (dataCenters == null || dataCenters.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.GetDataCentersFailed);
                }

                // call data center web service method for each  data center
                foreach (var dataCenter in dataCenters)
                {
                    // get the data center additional info
                    GetDataCenterAdditionalInfo(dataCenter, false);
                    // latest host name
                    string hostName = GetLatestDeploymentHostName(dataCenter);

                    using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                    {
                        var communicator = factory.CreateChannel();
                        Logger.LogMessage("Before Get Tenant trace logging in Core Tenant Configuration Service: ", LogCategory.Operational);
                        var result = communicator.GetTenantTraceLoggingSettings(dataCenter.SystemSessionId);
                        Logger.LogMessage("After Upgrade Tenants in Core Tenant Configuration Service: ", LogCategory.Operational);
                        tenantTraceLoggings.AddRange(result.ConvertToCoreModel());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tenantTraceLoggings;
        }

        /// <summary>
        /// Adds the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="loggingSettings">The logging settings.</param>
        public void AddTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings)
        {
            // The settings argument is checked before the try, so a null value is not converted to
            // a fault.
            ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);

            try
            {
                // logged on as Super Admin
                var adminIdentity = TenantSessionValidator.Validate(sessionId, true);

                // create configuration service objects
                TenantConfigurationWriter tenantConfigurationWriterObj = new TenantConfigurationWriter();
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                // The session is validated first; the admin check then rejects other users before
                // any tenant lookup or remote call.
                if (!tenantConfigurationReader.IsAdminUser(adminIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotSupportedOperation);
                }

                // Get the Tenant
                var tenant = tenantConfigurationReader.GetTenant(loggingSettings.TenantIdentity);
                // The tenant's data center is replaced with the full record read by its identity,
                // and the additional info and host name are taken from that record.
                tenant.DataCenter = tenantConfigurationReader.GetDataCenter(tenant.DataCenter.Identity);
                // get the data center additional info
                GetDataCenterAdditionalInfo(tenant.DataCenter, false);

                // latest host name
                string hostName = GetLatestDeploymentHostName(tenant.DataCenter);
                // call Tenant Service of data center
                using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var communicator = factory.CreateChannel();
                    Logger.LogMessage("Before Add Tenant trace logging in Core Tenant Configuration Service: ", LogCategory.Operational);
                    var sdkTenantTraceLogging = new Agility.Sdk.Model.Logging.TenantTraceLogging();
                    sdkTenantTraceLogging.ConvertFromCoreModel(loggingSettings);
                    // Sent only to the tenant's own data center, using that data center's system
                    // session.
                    communicator.AddTenantTraceLoggingSettings(tenant.DataCenter.SystemSessionId, sdkTenantTraceLogging);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="loggingSettings">The logging settings.</param>
        public void UpdateTenantTraceLoggingSettings(string sessionId, TenantTraceLogging loggingSettings)
        {
            ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);

            try
            {
                // logged on as Super Admin
                var adminIdentity = TenantSessionValidator.Validate(sessionId, true);

                // create configuration service objects
                TenantConfigurationWriter tenantConfigurationWriterObj = new TenantConfigurationWriter();
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                if (!tenantConfigurationReader.IsAdminUser(adminIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotSupportedOperation);
                }

                // Get the Tenant
                var tenant = tenantConfigurationReader.GetTenant(loggingSettings.TenantIdentity);
                // Same data center resolution as in AddTenantTraceLoggingSettings.
                tenant.DataCenter = tenantConfigurationReader.GetDataCenter(tenant.DataCenter.Identity);
                // get the data center additional info
                GetDataCenterAdditionalInfo(tenant.DataCenter, false);

                // latest host name
                string hostName = GetLatestDeploymentHostName(tenant.DataCenter);
                // call Tenant Service of data center
                using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var communicator = factory.CreateChannel();
                    Logger.LogMessage("Before Update Tenant trace logging settings in Core Tenant Configuration Service: ", LogCategory.Operational);
                    var sdkTenantTraceLogging = new Agility.Sdk.Model.Logging.TenantTraceLogging();
                    sdkTenantTraceLogging.ConvertFromCoreModel(loggingSettings);
                    communicator.UpdateTenantTraceLoggingSettings(tenant.DataCenter.SystemSessionId, sdkTenantTraceLogging);
                    Logger.LogMessage("After Update Tenant trace logging settings in Core Tenant Configuration Service: ", LogCategory.Operational);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes the tenant trace logging settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tenantEnvironmentIdentityCollection">The tenant and environment identities whose logging settings need to be deleted.</param>
        public void DeleteTenantTraceLoggingSettings(string sessionId, TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection)
        {
            // A null collection is rejected before the try. An empty collection passes validation
            // and makes no remote calls.
            ArgumentValidator.ValidateForNotNull("loggingSettings", tenantEnvironmentIdentityCollection);

            try
            {
                // logged on as Super Admin
                var adminIdentity = TenantSessionValidator.Validate(sessionId, true);

                // create configuration service objects
                TenantConfigurationWriter tenantConfigurationWriterObj = new TenantConfigurationWriter();
                TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();

                if (!tenantConfigurationReader.IsAdminUser(adminIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotSupportedOperation);
                }

                // Get the Tenant
                foreach (var tenantEnvIdentity in tenantEnvironmentIdentityCollection)
                {
                    var tenant = tenantConfigurationReader.GetTenant(tenantEnvIdentity.TenantIdentity);
                    tenantEnvIdentity.DataCenterIdentity = tenant.DataCenter.Identity;
                }

                // Groups the identities by data center Id so that each data center gets a single
                // remote call. For example, three identities, two in data center 1 and one in data
                // center 2, make two calls.
                var dataCenterGroups = tenantEnvironmentIdentityCollection.GroupBy(tenantEnvIdentity => tenantEnvIdentity.DataCenterIdentity.Id);
                foreach (var tenentEnvIdsInDc in dataCenterGroups)
                {
                    // A fresh data center record is read for each group, because the grouping key
                    // holds only the Id.
                    DataCenter dataCenter = tenantConfigurationReader.GetDataCenter(new DataCenterIdentity { Id = tenentEnvIdsInDc.Key });
                    GetDataCenterAdditionalInfo(dataCenter, false);

                    // latest host name
                    string hostName = GetLatestDeploymentHostName(dataCenter);
                    // call Tenant Service of data center
                    using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                    {
                        var communicator = factory.CreateChannel();
                        Logger.LogMessage("Before Get Tenant trace logging in Core Tenant Configuration Service: ", LogCategory.Operational);
                        var sdkTenantEnvCollection = new Agility.Sdk.Model.Logging.TenantEnvironmentIdentityCollection();
                        // Only the identities belonging to this data center are converted and
                        // sent.
                        sdkTenantEnvCollection.ConvertFromCoreModel(tenentEnvIdsInDc);
                        communicator.DeleteTenantTraceLoggingSettings(dataCenter.SystemSessionId, sdkTenantEnvCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the tenants whose licenses are expiring from all data centers
        /// </summary>
        /// <returns>The collection of tenant licenses those are going to expire</returns>
        private TenantLicenseExpiringCollection InternalGetTenantsWithExpiringLicense()
        {
            TenantLicenseExpiringCollection tenants = new TenantLicenseExpiringCollection();

            // get Datacenters collection
            DataCenterCollection dataCenters = InternalGetDatacenters();

            // No data centers raises GetDataCentersFailed instead of returning an empty list.
            // Because SendLicenseNotificationEmail calls this outside any try, that error reaches
            // its caller unconverted.
            if (dataCenters == null || dataCenters.Count == 0)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetDataCentersFailed);
            }

            // Each data center is queried in turn. One failing data center aborts the whole lookup
            // and returns no partial list.
            foreach (var dataCenter in dataCenters)
            {
                // get the data center additional info
                GetDataCenterAdditionalInfo(dataCenter, false);
                // latest host name
                string hostName = GetLatestDeploymentHostName(dataCenter);
                using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var communicator = factory.CreateChannel();
                    Logger.LogMessage("Before GetTenantsWithExpiringLicense in Core Tenant Configuration Service: ", LogCategory.Operational);

                    // call data center web service method for each  data center
                    var result = communicator.GetTenantsWithExpiringLicense(dataCenter.SystemSessionId).ConvertToCoreModel();
                    foreach (var item in result)
                    {
                        // Each result is stamped with the data center it came from before it is
                        // added to the combined list.
                        item.DataCenterIdentity = dataCenter.Identity;
                        tenants.Add(item);
                    }

                    Logger.LogMessage("After GetTenantsWithExpiringLicense in Core Tenant Configuration Service: ", LogCategory.Operational);
                }
            }

            return tenants;
        }

        /// <summary>
        /// Gets the valid connection string.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantEnvironment">The tenant environment.</param>
        /// <param name="tenantConfigurationReader">The tenant configuration reader.</param>
        /// <returns>The database connection.</returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.ManagedException">
        /// You cannot export data from a TaldeRo Lite database.
        /// </exception>
        private string GetValidTenantEnvConnectionString(DalsaTix.Core.Model.Tenants.Tenant tenant, DalsaTix.Core.Model.Tenants.TenantEnvironment tenantEnvironment, TenantConfigurationReader tenantConfigurationReader)
        {
            // Always returned populated, because every failure path throws before the return.
            string connString = string.Empty;
            try
            {
                // Get DB Server
                var dbServer = tenantConfigurationReader.GetDBServer(tenant.TenantDBServerIdentity);
                // The server record is decrypted in place before the connection string builder
                // reads it.
                DecryptTenantDBServer(dbServer);

                var connStringBuilder = GetConnStringBuilder(dbServer);
                // The catalog name is built from the tenant code and the environment name. For
                // example, code ACME and environment Prod give TaldeRo_ACME_Prod.
                connStringBuilder.InitialCatalog = $"TaldeRo_{tenant.Identity.Code}_{tenantEnvironment.EnvironmentIdentity.Name}";
                connString = connStringBuilder.ConnectionString;
                // If the connection check fails, this throws CannotExportFromLiteDatabase, which
                // is then converted to a fault by the catch below.
                if (!DBHelper.IsConnectionExistsForUser(connStringBuilder.ConnectionString))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotExportFromLiteDatabase);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return connString;
        }


        /// <summary>
        /// Check Tenant History, And Remove all Tenant History Logs that are Empty(has no Retention Period) 
        /// </summary>
        /// <param name="tenantHistorySettings">Tenant History Settings</param>
        /// <returns>Return Bit wise collections of list of TenantHistoryLogType</returns>
        private TenantHistoryLogType CheckTenantHistoryCanDelete(TenantHistorySettings tenantHistorySettings)
        {
            var tenantHistoryLogFlags = TenantHistoryLogType.SystemMonitor
                | TenantHistoryLogType.Activity
                | TenantHistoryLogType.DocumentVolumeLog
                | TenantHistoryLogType.LoggedOnUserCount;

            // All four history log types start flagged, and each one is cleared once its retention
            // period is above zero, so the result holds only the types that have no retention
            // period. For example, SystemTasks at 3600 seconds with WorkerTasks at 0 leaves
            // SystemMonitor set, because both must be above zero to clear it.
            if (tenantHistorySettings.SystemTasksRetentionPeriodInSeconds > 0 && tenantHistorySettings.WorkerTasksRetentionPeriodInSeconds > 0)
            {
                tenantHistoryLogFlags &= ~TenantHistoryLogType.SystemMonitor;
            }

            if (tenantHistorySettings.AutoActivityHistoryRetentionPeriodInSeconds > 0)
            {
                tenantHistoryLogFlags &= ~TenantHistoryLogType.Activity;
            }

            // DocumentVolumeUsedSettings and LoggedOnUserCountSettings are dereferenced without a
            // check, so both must be non-null when this method is called.
            if (tenantHistorySettings.DocumentVolumeUsedSettings.RetentionPeriodInSeconds > 0)
            {
                tenantHistoryLogFlags &= ~TenantHistoryLogType.DocumentVolumeLog;
            }

            if (tenantHistorySettings.LoggedOnUserCountSettings.RetentionPeriodInSeconds > 0)
            {
                tenantHistoryLogFlags &= ~TenantHistoryLogType.LoggedOnUserCount;
            }

            return tenantHistoryLogFlags;
        }
    }
}
