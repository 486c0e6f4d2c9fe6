/*
 * Provides the license and tenant system-setting operations of the tenant configuration service.
 * Most methods check the caller's session, load the data centers and treat the first entry as the
 * master. They then open an SDK tenant service channel to a host taken from that master, forward
 * the call (usually under the master's SystemSessionId rather than the caller's session) and
 * convert results between the core and SDK models. Methods that change state first require
 * IsAdminUser to be true for the authenticated identity. Every exception raised inside the try
 * blocks is passed through ExceptionHandler.SafeProcessExceptionAsFault and rethrown, and each
 * channel factory is disposed by a using block once its call returns.
 */
#pragma warning disable SA1518
#pragma warning restore SA1518

#define CODE_ANALYSIS
namespace DalsaTix.Core.Services
{
    #region using directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net.Http;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Channels;
    using System.Web;
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Tenants;
    using CoreCommon = DalsaTix.Common;
    using Sdk = Agility.Sdk.Model.License;
    using SdkTenants = Agility.Sdk.Model.Tenants;
    using Core = DalsaTix.Core.Model.Licensing;
    using Newtonsoft.Json;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Logging;
    using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;
    #endregion

    /// <summary>
    /// This is the main Tenant Configuration Service class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService
    {
        /// <summary>
        /// updates the license servers
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="licenseServers">The license servers</param>
        public void UpdateLicenseServers(string sessionId, DeploymentLicenseServersCollection licenseServers)
        {
            // This check runs before the try block, so whatever it throws reaches the caller
            // directly instead of being converted by SafeProcessExceptionAsFault, unlike the
            // checks in the rest of this method.
            ArgumentValidator.ValidateForNotNull("licenseServers", licenseServers);
            try
            {
                // Validate returns the authenticated identity; its Id is what the admin check
                // below is made against.
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();

                //This will ensure that only AuthAdmin can edit the deployents
                if (reader.IsAdminUser(authenticatedIdentity.Id))
                {
                    // Only the first data center is used from here on; it acts as the master for
                    // host lookup and for the system session sent to the SDK.
                    Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                    // A null or empty result stops the update with a TenantDatacenter system
                    // exception, which the catch below then converts like any other failure.
                    if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                    }

                    // Only the first entry's deployment type steers routing: "live" is looked up
                    // as "Production", any other value is used unchanged, for example "staging"
                    // stays "staging". The unmapped value is still what gets compared and sent
                    // further down.
                    string deploymentType = licenseServers[0].DeploymentType == "live" ? "Production" : licenseServers[0].DeploymentType;
                    // The SDK channel is opened against the host of the requested deployment, not
                    // the master's live host that most other methods here use.
                    string hostNameForDeployment = GetHostNameAssociatedToDeployment(dataCenterCollection[0], deploymentType);
                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostNameForDeployment)))
                    {
                        // For any deployment other than "live", the first entry's license servers
                        // are copied to every environment of the matching additional deployment,
                        // so those environments receive the same servers in the same SDK call.
                        if (licenseServers[0].DeploymentType != "live")
                        {
                            if (dataCenterCollection[0].AdditionalDeployments != null && dataCenterCollection[0].AdditionalDeployments.Count > 0)
                            {
                                // Matches on Identity.Name equal to the deployment type;
                                // SingleOrDefault yields null when nothing matches and throws when
                                // more than one additional deployment has that name, and that
                                // exception is then converted by the catch.
                                Model.Tenants.AdditionalDeployment additionalLiveDeploymentToUpdate = dataCenterCollection[0].AdditionalDeployments.SingleOrDefault(item => item.Identity.Name == licenseServers[0].DeploymentType);

                                if (additionalLiveDeploymentToUpdate != null && additionalLiveDeploymentToUpdate.EnvironmentIdentityCollection != null && additionalLiveDeploymentToUpdate.EnvironmentIdentityCollection.Count > 0)
                                {
                                    // The loop enumerates the environment collection while adding
                                    // to licenseServers, a different collection, so the additions
                                    // do not disturb the enumeration. Example: type "QA" whose
                                    // deployment lists environments "QA1" and "QA2" grows the
                                    // argument from 1 entry to 3.
                                    foreach (Model.Tenants.EnvironmentIdentity envIdentity in additionalLiveDeploymentToUpdate.EnvironmentIdentityCollection)
                                    {
                                        // Each new entry takes the environment's name as its
                                        // deployment type and the first entry's LicenseServers
                                        // value; the caller's collection itself is modified by the
                                        // Add below.
                                        DeploymentLicenseServers dl = new DeploymentLicenseServers();
                                        dl.DeploymentType = envIdentity.Name;
                                        dl.LicenseServers = licenseServers[0].LicenseServers;
                                        licenseServers.Add(dl);
                                    }
                                }
                            }
                        }

                        ITenantService sdkTenantServiceChannel = factory.CreateChannel();

                        // The conversion runs after the environment entries were appended, so the
                        // SDK collection carries the original entry plus every added one.
                        Sdk.DeploymentLicenseServersCollection dservers = new Sdk.DeploymentLicenseServersCollection();
                        dservers.ConvertFromCoreModel(licenseServers);

                        // The update is authorized with the master data center's SystemSessionId,
                        // not the caller's sessionId, which was only used to validate and check
                        // admin rights.
                        sdkTenantServiceChannel.UpdateLicenseServers(dataCenterCollection[0].SystemSessionId, dservers);
                    }
                }
                else
                {
                    // Non-admin callers get a user exception, which the catch below converts
                    // before it leaves the method.
                    throw ExceptionHandler.CreateUserException(ErrorCode.PermissionsAdministratorRequired, null);
                }
            }
            catch (Exception fex)
            {
                // Every failure, including the exceptions raised deliberately above, is converted
                // by SafeProcessExceptionAsFault before being rethrown.
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Gets a copy of the license servers for a given the deployment type.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="deployment">The deployment type(live,staging,development) required</param>
        /// <returns>A <see cref="Core.DeploymentLicenseServers"/>The license servers.</returns>
        public DeploymentLicenseServers GetLicenseServers(string sessionId, string deployment)
        {
            try
            {
                // Any valid session may read license servers; unlike the update method no admin
                // check follows.
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();
                Model.Tenants.DataCenter masterDatabase = null;

                // Same master selection as the other methods: the first data center from the
                // reader, and a null or empty list is reported as TenantDatacenter.
                DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                masterDatabase = dataCenterCollection[0];

                // "live" is mapped to "Production" only for choosing the host; the raw deployment
                // value, for example "live", is what is passed to the SDK call below.
                string deploymentType = deployment == "live" ? "Production" : deployment;
                string hostNameForDeployment = GetHostNameAssociatedToDeployment(masterDatabase, deploymentType);
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostNameForDeployment)))
                {
                    // The SDK result is converted to the core model inside the using block, so the
                    // conversion finishes before the factory is disposed.
                    return factory.CreateChannel().GetLicenseServers(masterDatabase.SystemSessionId, deployment).ConvertToCoreModel();
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Gets a copy of the license settings for a given the deployment type.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="deployment">The deployment type(live,staging,development) required</param>
        /// <param name="getExpiredLicenses">True returns all licenses.</param>
        /// <returns>A <see cref="DeploymentLicenseSettings"/>The license settings.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it is not exposed")]
        public DeploymentLicenseSettings GetLicenseSettings(string sessionId, string deployment, bool getExpiredLicenses = false)
        {
            try
            {
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);
                Model.Tenants.DataCenter masterDatabase = null;

                // Data centers come from InternalGetDatacenters here rather than from a
                // TenantConfigurationReader instance as in most other methods.
                DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = InternalGetDatacenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                masterDatabase = dataCenterCollection[0];
                // The host is always the master's LiveHostName, whatever deployment is asked for;
                // the deployment value is only forwarded to the SDK.
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(masterDatabase.LiveHostName)))
                {
                    // getExpiredLicenses is passed through unchanged and defaults to false when
                    // the caller omits it.
                    return factory.CreateChannel().GetLicenseSettings(masterDatabase.SystemSessionId, deployment, getExpiredLicenses).ConvertToCoreModel();
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Gets the product license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deploymentType">The deployment type.</param>
        /// <returns>Core License Product Settings.</returns>
        public ProductLicenseSettings GetProductLicense(string sessionId, string deploymentType)
        {
            try
            {
                // No session validation is done in this method; the caller's sessionId is
                // forwarded directly to the SDK below instead of the master's SystemSessionId.
                TenantConfigurationReader reader = new TenantConfigurationReader();
                Model.Tenants.DataCenter masterDatabase = null;

                DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                masterDatabase = dataCenterCollection[0];
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(masterDatabase.LiveHostName)))
                {
                    // The caller's session and deployment type go to the master's live host
                    // unchanged.
                    Sdk.ProductLicenseSettings licenseSettings = factory.CreateChannel().GetProductLicense(sessionId, deploymentType);
                    // A null SDK result is not converted; control leaves the using block and falls
                    // through to the null return at the end.
                    if (licenseSettings != null)
                    {
                        return licenseSettings.ConvertToCoreModel();
                    }
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }

            // Reached only when the SDK returned no product license settings; exceptions never get
            // here because the catch always rethrows.
            return null;
        }

        /// <summary>
        /// Gets the license machine id to be used for activating a new license
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The license machine id</returns>
        public string GetLicenseMachineId(string sessionId)
        {
            try
            {
                // Validate is called with an extra true argument here, unlike the single-argument
                // calls in the other methods of this class.
                TenantSessionValidator.Validate(sessionId, true);

                TenantConfigurationReader reader = new TenantConfigurationReader();
                Model.Tenants.DataCenter masterDatabase = null;

                DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                masterDatabase = dataCenterCollection[0];
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(masterDatabase.LiveHostName)))
                {
                    // The machine id comes from the master's live host and is requested under the
                    // master's SystemSessionId.
                    return factory.CreateChannel().GetLicenseMachineId(masterDatabase.SystemSessionId);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// gets the product license activation code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <param name="deploymentType">The deployment type.</param>
        /// <returns>The activation code</returns>
        public string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode, string machineId, string deploymentType)
        {
            try
            {
                // Like GetProductLicense, this method does not validate the session; every
                // argument, including the caller's sessionId, is forwarded unchanged to the
                // master's live host.
                TenantConfigurationReader reader = new TenantConfigurationReader();
                Model.Tenants.DataCenter masterDatabase = null;

                DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                masterDatabase = dataCenterCollection[0];
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(masterDatabase.LiveHostName)))
                {
                    return factory.CreateChannel().GetProductLicenseActivationCode(sessionId, serialNumber, productCode, machineId, deploymentType);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Activates the product license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activationCode">The activation code</param>
        /// <param name="deploymentType">The deployment type.</param>
        /// <param name="backupServerName">The name of the backup server that holds the secondary license</param>
        public void ActivateProductLicense(string sessionId, string activationCode, string deploymentType, string backupServerName)
        {
            try
            {
                // Activation requires a valid session whose identity passes the admin check below.
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();

                //This will ensure that only AuthAdmin can edit the deployents
                if (reader.IsAdminUser(authenticatedIdentity.Id))
                {
                    Model.Tenants.DataCenter masterDatabase = null;

                    DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                    if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                    }

                    masterDatabase = dataCenterCollection[0];
                    // Runs on the master data center before GetLatestDeploymentHostName reads it;
                    // its return value is not kept, so the order of these two calls should be
                    // preserved.
                    GetDataCenterAdditionalInfo(masterDatabase, false);
                    // Activation is routed to the latest deployment's host rather than to
                    // LiveHostName as in the read methods.
                    string latestDeploymentHostName = GetLatestDeploymentHostName(masterDatabase);

                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(latestDeploymentHostName)))
                    {
                        // The activation is sent under the master's SystemSessionId together with
                        // the caller's activation code, deployment type and backup server name.
                        factory.CreateChannel().ActivateProductLicense(masterDatabase.SystemSessionId, activationCode, deploymentType, backupServerName);
                    }

                    // Telemetry keys are updated only after the activation call returns; if
                    // activation throws, this step is skipped and the exception is converted by
                    // the catch.
                    this.UpdateTelemetryKeyForAllTenants(masterDatabase, deploymentType);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PermissionsAdministratorRequired, null);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Activates the product license automatically.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseDetails">The license details which is returned from the licensing API</param>
        /// <param name="deploymentType">The deployment type.</param>
        /// <param name="backupServerName">The name of the backup server that holds the secondary license</param>
        public void ActivateProductLicenseAutomatically(string sessionId, LicenseDetails licenseDetails, string deploymentType, string backupServerName)
        {
            try
            {
                // Same admin-only flow as ActivateProductLicense, differing only in the payload
                // sent to the SDK.
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);
                TenantConfigurationReader reader = new TenantConfigurationReader();

                //This will ensure that only AuthAdmin can edit the deployents
                if (reader.IsAdminUser(authenticatedIdentity.Id))
                {
                    Model.Tenants.DataCenter masterDatabase = null;

                    DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                    if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                    }

                    masterDatabase = dataCenterCollection[0];
                    // As in ActivateProductLicense, this runs before the latest deployment host
                    // name is read from the same master data center.
                    GetDataCenterAdditionalInfo(masterDatabase, false);
                    string latestDeploymentHostName = GetLatestDeploymentHostName(masterDatabase);

                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(latestDeploymentHostName)))
                    {
                        ITenantService sdkTenantServiceChannel = factory.CreateChannel();

                        // The core LicenseDetails is copied into a freshly created SDK object,
                        // because the SDK channel takes its own model type.
                        Sdk.LicenseDetails licenseDetailsSdk = new Sdk.LicenseDetails();
                        licenseDetailsSdk.ConvertFromCoreModel(licenseDetails);
                        // Sent under the master's SystemSessionId to the latest deployment's host;
                        // the caller's sessionId was used only for validation and the admin check.
                        sdkTenantServiceChannel.ActivateProductLicenseAutomatically(masterDatabase.SystemSessionId, licenseDetailsSdk, deploymentType, backupServerName);
                    }

                    // Runs only once the automatic activation call has returned without throwing.
                    this.UpdateTelemetryKeyForAllTenants(masterDatabase, deploymentType);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PermissionsAdministratorRequired, null);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// gets the allocatable licenses
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="deployment">deployment</param>
        /// <returns>collection of licenses</returns>
        public DeploymentLicenseAllocationCollection GetAllocatableLicenses(string sessionId, string deployment)
        {
            try
            {
                // Any valid session may list allocatable licenses; no admin check is made.
                TenantSessionValidator.Validate(sessionId);

                TenantConfigurationReader reader = new TenantConfigurationReader();
                Model.Tenants.DataCenter masterDatabase = null;

                DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                masterDatabase = dataCenterCollection[0];
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(masterDatabase.LiveHostName)))
                {
                    // Requested from the master's live host under the master's SystemSessionId for
                    // the given deployment.
                    Sdk.DeploymentLicenseAllocationCollection sdkLicenseCollection = factory.CreateChannel().GetAllocatableLicenses(masterDatabase.SystemSessionId, deployment);
                    DeploymentLicenseAllocationCollection core = new DeploymentLicenseAllocationCollection();
                    // Items are converted one at a time into a new core collection in the same
                    // order; an empty SDK collection yields an empty core collection.
                    foreach (Sdk.DeploymentLicenseAllocation item in sdkLicenseCollection)
                    {
                        var convertCore = item.ConvertToCoreModel();
                        core.Add(convertCore);
                    }

                    return core;
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Gets the product license for multi tenant deployments
        /// </summary>
        /// <param name="sessionId">The sessionId</param>
        /// <param name="deploymentType">The deploymentType</param>
        /// <param name="backupServerName">The name of the backup server that holds the secondary license</param>
        /// <returns>The ProductLicenseServers</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
        public ProductLicenseServers GetMultiTenancyProductLicense(string sessionId, string deploymentType, string backupServerName)
        {
            try
            {
                // Any valid session may read this; no admin check is made.
                TenantSessionValidator.Validate(sessionId);

                TenantConfigurationReader reader = new TenantConfigurationReader();
                Model.Tenants.DataCenter masterDatabase = null;

                DalsaTix.Core.Model.Tenants.DataCenterCollection dataCenterCollection = reader.GetDataCenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                masterDatabase = dataCenterCollection[0];
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(masterDatabase.LiveHostName)))
                {
                    // The backup server name is forwarded unchanged along with the deployment
                    // type.
                    Sdk.ProductLicenseServers multiTenantLicenseSettings = factory.CreateChannel().GetMultiTenancyProductLicense(masterDatabase.SystemSessionId, deploymentType, backupServerName);
                    // A null SDK result skips conversion and leads to the null return at the end
                    // of the method.
                    if (multiTenantLicenseSettings != null)
                    {
                        return multiTenantLicenseSettings.ConvertToCoreModel();
                    }
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }

            // Returned only when the SDK produced no multi-tenancy license data.
            return null;
        }

        /// <summary>
        /// Updates the system setting for a tenant
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="systemSettings">The system settings to update</param>
        public void UpdateSystemSettings(string sessionId, MultiTenancySystemSettings systemSettings)
        {
            try
            {
                // This null check sits inside the try, so a missing argument is converted by
                // SafeProcessExceptionAsFault like every other failure here.
                ArgumentValidator.ValidateForNotNull("systemSettings", systemSettings);
                // The identity returned here is the one checked for admin rights below.
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);

                TenantConfigurationReader reader = new TenantConfigurationReader();

                //This will ensure that only AuthAdmin can edit system settings
                if (reader.IsAdminUser(authenticatedIdentity.Id))
                {
                    //Scrub the html email body message of strings that may contain and script tags in the body
                    systemSettings.EmailBody = HtmlSanitizer.SanitizeHtml(systemSettings.EmailBody);

                    // The email body has already been sanitized on the caller's object at this
                    // point, so that change is made even when a range check below rejects the
                    // request.
                    TenantConfigurationWriter writer = new TenantConfigurationWriter();
                    // Lock timeout must lie between 1 and 32767 minutes inclusive; for example 0
                    // and 40000 are rejected while 30 is accepted.
                    if (systemSettings.AccountSettings.LockTimeoutInMinutes < 1 || systemSettings.AccountSettings.LockTimeoutInMinutes > 32767)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidLockTimeOutAttemptsSetting, null);
                    }

                    // The allowed log-on attempt count is 1 to 999 inclusive; for example 0 or
                    // 1000 raises InvalidLogOnAttemptsSetting.
                    if (systemSettings.AccountSettings.MaximumNumberOfLogOnAttempts < 1 || systemSettings.AccountSettings.MaximumNumberOfLogOnAttempts > 999)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidLogOnAttemptsSetting, null);
                    }

                    // The settings are written first and the cache entry is refreshed afterwards,
                    // so a failed write leaves the cache untouched.
                    writer.UpdateSystemSettings(systemSettings);
                    // The cache entry is keyed by the SystemSessionId carried in the submitted
                    // settings.
                    CoreCommon.Caching.MasterTenantsCache.UpdateItem(systemSettings.SystemSessionId);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PermissionsAdministratorRequired, null);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Updates the notification settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="logonNotification">The logon notification.</param>
        public void UpdateNotificationSettings(string sessionId, LogonNotification logonNotification)
        {
            try
            {
                // Only an admin identity may change notification settings.
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);

                TenantConfigurationReader reader = new TenantConfigurationReader();

                //This will ensure that only AuthAdmin can edit system settings
                if (reader.IsAdminUser(authenticatedIdentity.Id))
                {
                    // Data centers come from InternalGetDatacenters, and all of them are updated,
                    // not only the first.
                    Model.Tenants.DataCenterCollection dataCenterCollection = InternalGetDatacenters();
                    if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                    }

                    // Each data center gets its own channel factory and is addressed with its own
                    // SystemSessionId. A failure on one stops the loop, and the data centers
                    // already handled keep their new settings.
                    foreach (var datacenter in dataCenterCollection)
                    {

                        using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(datacenter.LiveHostName)))
                        {
                            ITenantService sdkTenantServiceChannel = factory.CreateChannel();
                            // These log messages bracket the SDK call and are written under the
                            // ExportRequest category.
                            Logger.LogMessage("Before UpdateNotificationSettings in Core Tenant Configuration Service: ", LogCategory.ExportRequest);
                            // A new SDK object is built from the same core notification for each
                            // data center.
                            SdkTenants.LogonNotification logonNotificationSdk = new SdkTenants.LogonNotification();
                            logonNotificationSdk.ConvertFromCoreModel(logonNotification);
                            // The notification is sent to this data center's live host under its
                            // own system session.
                            sdkTenantServiceChannel.UpdateNotificationSettings(datacenter.SystemSessionId, logonNotificationSdk);
                            Logger.LogMessage("After UpdateNotificationSettings in Core Tenant Configuration Service: ", LogCategory.ExportRequest);
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PermissionsAdministratorRequired, null);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Returns Logon Notification
        /// </summary>
        /// <param name="sessionId">session of request</param>
        /// <returns>Logon Notification object</returns>
        public LogonNotification GetNotificationSettings(string sessionId)
        {
            LogonNotification result = new LogonNotification();
            try
            {
                // Any valid session may read notification settings; no admin check is made.
                Model.Resources.ResourceIdentity authenticatedIdentity = TenantSessionValidator.Validate(sessionId);

                Model.Tenants.DataCenterCollection dataCenterCollection = InternalGetDatacenters();
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDatacenter, null);
                }

                // Reads from the first data center only, even though the update method writes to
                // every data center.
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenterCollection[0].LiveHostName)))
                {
                    ITenantService sdkTenantServiceChannel = factory.CreateChannel();
                    Logger.LogMessage("Before GetNotificationSettings in Core Tenant Configuration Service: ", LogCategory.ExportRequest);
                    // On success, result is replaced with the converted SDK answer; any failure
                    // leaves the method through the catch instead of returning.
                    result = sdkTenantServiceChannel.GetNotificationSettings(dataCenterCollection[0].SystemSessionId).ConvertToCoreModel();
                    Logger.LogMessage("After GetNotificationSettings in Core Tenant Configuration Service: ", LogCategory.ExportRequest);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(fex);
            }

            // Returns the settings read from the first data center's live host.
            return result;
        }
    }
}
