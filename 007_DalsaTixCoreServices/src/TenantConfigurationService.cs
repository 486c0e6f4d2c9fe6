/*
 * Exposes tenant administration operations as a service: operator logon and logoff, deleting
 * reporting staging data on a data center host, listing tenants with their statuses synced from
 * the data center, reading one tenant, adding tenants, and changing environment statuses with
 * rollback. Each call creates its own TenantConfigurationReader or TenantConfigurationWriter, and
 * no fields are shared between calls in this file. GetTenants reads stored tenants, compares them
 * with the data center's copy, writes back changed statuses, and then asks each eligible tenant's
 * live host for pending actions. Most public methods pass failures through ExceptionHandler so
 * callers receive a fault rather than the raw exception.
 */
namespace DalsaTix.Core.Services
{
    using Sdk = Agility.Sdk;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel.Activation;
    using System.Web;
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.SelfService;
    using DalsaTix.Core.Tenants;
    using DalsaTix.Integration.Common.Utilities;
    using Enums = DalsaTix.Core.Model.Enumerations.Enums;

    /// <summary>
    /// Provides operations for Tenant Configuration operations like login,
    /// gettenants etc
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class TenantConfigurationService : DefaultServiceBehavior, ITenantConfigurationService
    {
        #region ITenantConfiguration Interface Functions

        /// <summary>
        /// Logon to operations service. This method should be used only for operations tenant logon.
        /// </summary>
        /// <param name="userIdentity">user identity to log on</param>
        /// <returns>Tenant session</returns>
        public TenantSession LogOn(UserIdentity userIdentity)
        {
            TenantSession tenantSession = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
                // LogOn fills the first InternalLogOn argument and leaves the password identity
                // null, while LogOnWithPassword does the reverse, so InternalLogOn receives
                // exactly one non-null identity from these two entry points.
                tenantSession = this.InternalLogOn(userIdentity, null);
            }
            catch (Exception e)
            {
                // The null-argument check runs inside the try, so a missing identity also comes
                // back as a fault produced by SafeProcessExceptionAsFault.
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return tenantSession;
        }

        /// <summary>
        /// Logon to operations service. This method should be used only for operations tenant logon.
        /// </summary>
        /// <param name="userIdentityWithPassword">user identity to log on with password</param>
        /// <returns>Tenant session</returns>
        public TenantSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
        {
            TenantSession tenantSession = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);
                // Mirrors LogOn but passes the identity in the second slot.
                tenantSession = this.InternalLogOn(null, userIdentityWithPassword);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return tenantSession;
        }

        /// <summary>
        /// Logoff from operations service
        /// </summary>
        /// <param name="sessionId">session id</param>
        public void LogOff(string sessionId)
        {
            try
            {
                TenantConfigurationWriter configurationWriter = new TenantConfigurationWriter();
                // A null or empty session id falls back to the value CookieHelper returns for the
                // TMS_SESSION_ID cookie, so a browser client can log off without sending the id
                // explicitly.
                if (string.IsNullOrEmpty(sessionId))
                {
                    sessionId = CookieHelper.GetCookieValue("TMS_SESSION_ID");
                }

                configurationWriter.LogOff(sessionId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes reporting staging data for the particular tenant
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="tenantIdentity">tenant identity</param>
        /// <param name="dataCenterId">datacenter id</param>
        /// <param name="environmentName">environment name</param>
        public void DeleteReportingStagingData(string sessionId, TenantIdentity tenantIdentity, string dataCenterId, string environmentName)
        {
            try
            {
                // The arguments are checked before the session, so a bad argument is reported even
                // when the session would also fail.
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataCenterId", dataCenterId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("environmentName", environmentName); // It can be tenant environments or live env

                // The returned resource identity is not used here.
                TenantSessionValidator.Validate(sessionId, false);

                DataCenterIdentity dataCenterIdentityToGet = new DataCenterIdentity();
                dataCenterIdentityToGet.Id = dataCenterId;
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                // The data center is loaded by id because the remote call below needs both its
                // SystemSessionId and a host name for the requested environment.
                DataCenter dataCenter = configurationReader.GetDataCenter(dataCenterIdentityToGet);
                string hostName = GetHostNameAssociatedToEnvironment(dataCenter, environmentName);
                // The channel factory is disposed by the using block right after the single remote
                // call. The call authenticates with the data center's system session, not the
                // caller's session id.
                using (var tenantCommunicator = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var tenantServiceChannel = tenantCommunicator.CreateChannel();
                    tenantServiceChannel.DeleteReportingStagingData(dataCenter.SystemSessionId, tenantIdentity.Code, environmentName);
                }
            }
            catch (Exception e)
            {
                // Unlike the other methods, this one converts failures with
                // ProcessExceptionAsFault and a true flag instead of SafeProcessExceptionAsFault.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets tenants in the particular datacenter
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <returns>returns tenant collection</returns>
        public TenantCollection GetTenants(string sessionId)
        {
            TenantCollection tenantCollection = new TenantCollection();

            try
            {
                // The validated caller identity is kept so status writes made during the sync
                // below are recorded against it.
                ResourceIdentity resourceIdentity = TenantSessionValidator.Validate(sessionId, false);
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                tenantCollection = configurationReader.GetTenants();

                // The data center's tenant list is fetched once before the loop, so matching each
                // stored tenant is an in-memory lookup.
                TenantCollection dataCenterTenants = this.GetTenantsFromDatacenter();
                foreach (var tenant in tenantCollection)
                {
                    // The per-tenant try lets one tenant's failure be reported in its
                    // ActionStatusMessage while the rest of the list is still processed and
                    // returned.
                    try
                    {
                        // Live Tenant Status:
                        if (Enums.IsTenantStatusNeedToUpdate(tenant.TenantStatuses))
                        {
                            // Matches on tenant code. SingleOrDefault throws if the data center
                            // lists the same code twice, and that failure lands in the per-tenant
                            // catch.
                            var dataCenterTenant = dataCenterTenants.SingleOrDefault(item => item.Identity.Code == tenant.Identity.Code);
                            if (dataCenterTenant != null)
                            {
                                // The upgrade status is copied whenever a match exists. The live
                                // status is persisted and copied only when it differs, or when
                                // IsUpdateStatusRequiredForAddlEnv finds a mismatch in an
                                // additional environment.
                                tenant.TenantStatuses.LiveUpgradeStatus = dataCenterTenant.TenantStatuses.LiveUpgradeStatus;
                                if (tenant.TenantStatuses.LiveStatus != dataCenterTenant.TenantStatuses.LiveStatus
                                    || this.IsUpdateStatusRequiredForAddlEnv(tenant, dataCenterTenant))
                                {
                                    // Persists the data center tenant's statuses, including
                                    // additional environment statuses. Only LiveStatus is copied
                                    // back onto the returned tenant object.
                                    new TenantConfigurationWriter().UpdateTenantStatuses(dataCenterTenant, dataCenterTenant.TenantStatuses, resourceIdentity);
                                    tenant.TenantStatuses.LiveStatus = dataCenterTenant.TenantStatuses.LiveStatus;
                                }
                            }
                        }

                        // This second phase runs independently of the first and sees the
                        // LiveStatus possibly just updated above.
                        if (Enums.IsValidStatusToGetTenantAction(tenant.TenantStatuses))
                        {
                            /* Sync Live Environment Settings: */
                            using (var tenantCommunicator = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(tenant.DataCenter.LiveHostName)))
                            {
                                var tenantServiceChannel = tenantCommunicator.CreateChannel();
                                var tenantIdentityToget = new Sdk.Model.Tenants.TenantIdentity();
                                // The SDK call needs the SDK's TenantIdentity type, so the core
                                // identity is converted first.
                                tenantIdentityToget.ConvertFromCoreModel(tenant.Identity);
                                Sdk.Model.Tenants.TenantActionCollection tenantActions = tenantServiceChannel.GetTenantActions(tenant.DataCenter.SystemSessionId, tenantIdentityToget);
                                // A null or empty action list skips both the live sync and the
                                // additional-environment sync for this tenant.
                                if (tenantActions != null && tenantActions.Count > 0)
                                {
                                    // Picks the action for the environment named "live". A
                                    // duplicate "live" action would make SingleOrDefault throw
                                    // into the per-tenant catch.
                                    var currentTenantAction = tenantActions.SingleOrDefault(item => item.EnvironmentName == "live");
                                    if (currentTenantAction != null)
                                    {
                                        tenant.ActionStatusMessage = currentTenantAction.StatusMessage;
                                        // Miscellaneous environment data is taken from the action
                                        // only while the live status is one of the four
                                        // ZipComponent states.
                                        if (tenant.TenantStatuses.LiveStatus == TenantStatus.ZipComponentConnecting 
                                        || tenant.TenantStatuses.LiveStatus == TenantStatus.ZipComponentConnected
                                        || tenant.TenantStatuses.LiveStatus == TenantStatus.ZipComponentFailure 
                                        || tenant.TenantStatuses.LiveStatus == TenantStatus.ZipComponentConnectionFailure)
                                        {
                                            if (currentTenantAction.NewTenantData.TenantMiscEnvDataCollection != null && currentTenantAction.NewTenantData.TenantMiscEnvDataCollection.Count > 0)
                                            {
                                                // The live branch replaces any existing collection,
                                                // and the additional-environment branch below
                                                // appends to it. For example, 2 live entries plus 1
                                                // entry from one qualifying additional environment
                                                // yield 3 entries, live entries first.
                                                tenant.TenantMiscEnvDataCollection = new TenantMiscEnvDataCollection();
                                                foreach (var data in currentTenantAction.NewTenantData.TenantMiscEnvDataCollection.ConvertToCoreModel())
                                                {
                                                    tenant.TenantMiscEnvDataCollection.Add(data);
                                                }
                                            }
                                        }
                                    }

                                    /* Sync Additional Environment Settings: */
                                    foreach (var tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
                                    {
                                        // Each additional environment is matched to an action by
                                        // its environment name. Environments without a matching
                                        // action keep their current message and data.
                                        var currentTenantActionAdditionalEnv = tenantActions.SingleOrDefault(item => item.EnvironmentName == tenantEnvironment.EnvironmentIdentity.Name);
                                        if (currentTenantActionAdditionalEnv != null)
                                        {
                                            tenantEnvironment.ActionStatusMessage = currentTenantActionAdditionalEnv.StatusMessage;
                                            // Uses the same four ZipComponent states, but checks
                                            // the additional environment's own status rather than
                                            // the live status.
                                            if (tenantEnvironment.Status == TenantStatus.ZipComponentConnecting 
                                            || tenantEnvironment.Status == TenantStatus.ZipComponentConnected
                                            || tenantEnvironment.Status == TenantStatus.ZipComponentFailure
                                            || tenantEnvironment.Status == TenantStatus.ZipComponentConnectionFailure)
                                            {
                                                if (currentTenantActionAdditionalEnv.NewTenantData.TenantMiscEnvDataCollection != null && currentTenantActionAdditionalEnv.NewTenantData.TenantMiscEnvDataCollection.Count > 0)
                                                {
                                                    // A collection is created here only when neither the
                                                    // live branch nor the reader supplied one; otherwise
                                                    // entries are appended to the existing collection.
                                                    if (tenant.TenantMiscEnvDataCollection == null)
                                                    {
                                                        tenant.TenantMiscEnvDataCollection = new TenantMiscEnvDataCollection();
                                                    }

                                                    foreach (var data in currentTenantActionAdditionalEnv.NewTenantData.TenantMiscEnvDataCollection.ConvertToCoreModel())
                                                    {
                                                        tenant.TenantMiscEnvDataCollection.Add(data);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message replaces the tenant's status message, and the
                        // tenant is still returned in the list.
                        tenant.ActionStatusMessage = ex.Message;
                    }
                }
            }
            catch (Exception e)
            {
                // This outer catch covers failures in session validation, reading stored tenants,
                // or fetching data center tenants, all of which abort the whole call.
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return tenantCollection;
        }

        /// <summary>
        /// Returns true at the first additional environment whose status or upgrade status differs
        /// from the same-named entry in the data center's statuses. Environments absent from the
        /// data center are ignored, and a null or empty list yields false. For example, with
        /// environments "test" and "dev", where the data center knows only "test" and its statuses
        /// match, the result is false.
        /// </summary>
        private bool IsUpdateStatusRequiredForAddlEnv(Tenant tenant, Tenant dataCenterTenant)
        {
            bool status = false;
            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
                {
                    var additionalEnvironment = dataCenterTenant.TenantStatuses.AdditionalEnvironmentStatuses.SingleOrDefault(item => item.EnvironmentIdentity.Name == tenantEnvironment.EnvironmentIdentity.Name);
                    if (additionalEnvironment != null)
                    {
                        if (tenantEnvironment.Status != additionalEnvironment.Status
                            || tenantEnvironment.UpgradeStatus != additionalEnvironment.UpgradeStatus)
                        {
                            status = true;
                            break;
                        }
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// Gets tenant for tenantidentity
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="tenantIdentity">tenant identity to check</param>
        /// <param name="validateSession">whether the session is validated</param>
        /// <returns>returns tenant</returns>
        public Tenant GetTenant(string sessionId, TenantIdentity tenantIdentity, bool validateSession)
        {
            // This check sits outside the try, so a null identity is not passed through
            // SafeProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            Tenant tenant = new Tenant();
            try
            {
                if (validateSession)
                {
                    // Session validation is optional here, and the same flag is also passed on to
                    // InternalGetTenant.
                    TenantSessionValidator.Validate(sessionId, true);
                }

                tenant = this.InternalGetTenant(tenantIdentity, validateSession, true);
                // The database and login creator credentials are blanked on the returned object,
                // so these values are not sent back to the caller.
                tenant.TenantData.DBCreator = string.Empty;
                tenant.TenantData.DBCreatorPassword = string.Empty;
                tenant.TenantData.LoginCreator = string.Empty;
                tenant.TenantData.LoginCreatorPassword = string.Empty;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                // The finally block clears these per-request HttpContext items whether or not the
                // lookup succeeded, so later code in the same request does not read them.
                HttpContext.Current.Items["Environment Name"] = null;
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Deployment Name"] = null;
            }

            return tenant;
        }

        /// <summary>
        /// Adds a tenant
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="tenant">tenant to validate</param>
        /// <returns>returns tenant identity</returns>
        public TenantIdentity AddTenantForRest(string sessionId, Tenant tenant)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                Logger.LogMessage("AddTenantForRest started", LogCategory.Debug);
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                // ValidateTenant returns the caller's resource identity, which InternalAddTenant
                // needs at the end.
                ResourceIdentity resourceIdentity = this.ValidateTenant(sessionId, tenant, configurationReader);
                // The start date uses the server's local time. The administrator gets a newly
                // generated id rather than anything supplied by the caller.
                tenant.DateStarted = DateTime.Now;
                tenant.Administrator = new ResourceIdentity();
                tenant.Administrator.Id = BinaryConverter.GenerateGuid();
                // When the DB server is given only by name, it is resolved to a full identity. A
                // supplied id takes precedence and skips the lookup.
                if (string.IsNullOrEmpty(tenant.TenantDBServerIdentity.Id) && !string.IsNullOrEmpty(tenant.TenantDBServerIdentity.Name))
                {
                    Logger.LogMessage("Before GetDBServer", LogCategory.Debug);

                    TenantDBServer tenantDBServer = configurationReader.GetDBServer(tenant.TenantDBServerIdentity);
                    tenant.TenantDBServerIdentity = tenantDBServer.TenantServerIdentity;
                    Logger.LogMessage("After GetDBServer", LogCategory.Debug);
                }

                // Storage accounts follow the same rule: resolve by name only when the id is
                // empty.
                if (string.IsNullOrEmpty(tenant.StorageAccount.Identity.Id) && !string.IsNullOrEmpty(tenant.StorageAccount.Identity.Name))
                {
                    Logger.LogMessage("Before GetStorageAccount", LogCategory.Debug);

                    StorageAccount storageAccount = configurationReader.GetStorageAccount(tenant.StorageAccount.Identity);
                    tenant.StorageAccount.Identity = storageAccount.Identity;
                    Logger.LogMessage("After GetStorageAccount", LogCategory.Debug);
                }

                Logger.LogMessage("Before GetDataCenter", LogCategory.Debug);
                // The data center is always reloaded from configuration, replacing whatever fields
                // the caller sent apart from its identity.
                tenant.DataCenter = configurationReader.GetDataCenter(tenant.DataCenter.Identity);
                Logger.LogMessage("After GetDataCenter", LogCategory.Debug);

                // License Validation
                ValidateTenantLicense(tenant.ProductLicenses.LicenseDetails);
                // Together with the license check above, these validations run before
                // InternalAddTenant, so any failure aborts before a tenant is added.
                RetrieveIdsAndValidateLicForAdditionalEnvironment(tenant);
                ValidateTenantReportingSettings(tenant);
                return this.InternalAddTenant(tenant, resourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Adds a tenant
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="tenant">tenant to validate</param>
        /// <returns>returns tenant identity</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public TenantIdentity AddTenant(string sessionId, Tenant tenant)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                TenantIdentity tenantIdentity = new TenantIdentity();
                SelfServiceLicense selfServiceLicense = new SelfServiceLicense();
                // For self-service portal requests in self-service mode, the caller's session id
                // is replaced with the master tenants' system session, and ValidateTenant runs
                // against that session.
                if (ApplicationSettings.IsTMSSelfServiceMode && tenant.TenantData.IsFromSelfServicePortal)
                {
                    sessionId = GlobalSettings.MasterTenantsSystemSessionId;
                }

                ResourceIdentity resourceIdentity = this.ValidateTenant(sessionId, tenant, configurationReader);
                if (ApplicationSettings.IsTMSSelfServiceMode && tenant.TenantData.IsFromSelfServicePortal)
                {
                    // The self-service license is obtained after validation. UseSelfServiceLicense
                    // is called only once InternalAddTenant has returned, so a failed add never
                    // reaches it.
                    selfServiceLicense = SelfServiceUtility.HandleSelfServiceMode(tenant, sessionId);
                }

                try
                {
                    // Unlike AddTenantForRest, this path does not resolve DB server or storage
                    // names and does not run the license or reporting checks.
                    tenant.DataCenter = configurationReader.GetDataCenter(tenant.DataCenter.Identity);
                    tenantIdentity = this.InternalAddTenant(tenant, resourceIdentity);

                    if (ApplicationSettings.IsTMSSelfServiceMode && tenant.TenantData.IsFromSelfServicePortal)
                    {
                        SelfServiceUtility.UseSelfServiceLicense(selfServiceLicense);
                    }
                }
                catch (Exception e)
                {
                    // Self-service failures are logged and replaced with a generic
                    // AddNewTenantFailed user exception. Other failures are rethrown with their
                    // original stack.
                    if (ApplicationSettings.IsTMSSelfServiceMode && tenant.TenantData.IsFromSelfServicePortal)
                    {
                        ExceptionHandler.ProcessException(e);
                        Logger.LogMessage("SelfServiceMode:: Exception in AddTenant: " + e.Message, LogCategory.Debug);

                        throw ExceptionHandler.CreateUserException(ErrorCode.AddNewTenantFailed, null);
                    }
                    else
                    {
                        Logger.LogMessage("Exception in AddTenant Inner try Catch: " + e.Message, LogCategory.Debug);
                        throw;
                    }
                }

                return tenantIdentity;
            }
            catch (Exception e)
            {
                // Exceptions from the inner catch also arrive here and are logged again before
                // being converted to a fault.
                Logger.LogMessage("Exception in AddTenant: " + e.Message, LogCategory.Debug);
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Update tenant environment status
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="tenantIdentity">tenant identity</param>
        /// <param name="environmentName">environment name</param>
        /// <param name="tenantStatus">tenant environment status</param>
        public void UpdateTenantEnvironmentStatus(string sessionId, TenantIdentity tenantIdentity, string environmentName, TenantStatus tenantStatus)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            try
            {
                // The validated caller identity is used both for the admin check and to record the
                // status changes.
                ResourceIdentity resourceIdentity = TenantSessionValidator.Validate(sessionId, true);
                TenantConfigurationWriter configurationWriter = new TenantConfigurationWriter();
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                // Only admin users may change statuses. Anyone else gets PermissionDenied, which
                // the outer catch converts to a fault.
                if (configurationReader.IsAdminUser(resourceIdentity.Id))
                {
                    Tenant tenant = configurationReader.GetTenant(tenantIdentity);
                    // The live status is captured before any change so the catch below can restore
                    // it.
                    short previousTenantStatus = (short)tenant.TenantStatuses.LiveStatus;
                    // An empty environment name means update live and then every additional
                    // environment to the same status.
                    if (string.IsNullOrEmpty(environmentName))
                    {
                        try
                        {
                            this.ValidateTenantExpiryDate("live", tenantStatus, tenant);
                            // Live may change only from TenantCreating, TenantCreated or
                            // TenantCreationFailed. Any other current status is rejected.
                            if (tenant.TenantStatuses.LiveStatus == TenantStatus.TenantCreating || tenant.TenantStatuses.LiveStatus == TenantStatus.TenantCreated
                               || tenant.TenantStatuses.LiveStatus == TenantStatus.TenantCreationFailed)
                            {
                                this.InternalUpdateTenantEnvironmentStatus(tenant, "live", (short)tenantStatus, true, resourceIdentity);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.UnableToChangeTenantEnvironmentStatus, null);
                            }

                            // Additional environments follow the same rule in order. A disallowed
                            // environment throws after live and any earlier environments have
                            // already been updated.
                            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                            {
                                foreach (TenantEnvironment tenantEnv in tenant.TenantData.AdditionalEnvironments)
                                {
                                    this.ValidateTenantExpiryDate(tenantEnv.EnvironmentIdentity.Name, tenantStatus, tenant);
                                    if (tenantEnv.Status == TenantStatus.TenantCreating || tenantEnv.Status == TenantStatus.TenantCreated
                                       || tenantEnv.Status == TenantStatus.TenantCreationFailed)
                                    {
                                        this.InternalUpdateTenantEnvironmentStatus(tenant, tenantEnv.EnvironmentIdentity.Name, (short)tenantStatus, true, resourceIdentity);
                                    }
                                    else
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToChangeTenantEnvironmentStatus, null);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The rollback writes back only the previous live status. Additional
                            // environments updated earlier in the loop are not restored here.
                            configurationWriter.UpdateTenantEnvironmentStatus(tenant.Identity, previousTenantStatus, "live", resourceIdentity);
                            // The converted fault is caught again by the outer catch and passed
                            // through SafeProcessExceptionAsFault a second time.
                            throw ExceptionHandler.SafeProcessExceptionAsFault(e);
                        }
                    }
                    else
                    {
                        if (environmentName != "live")
                        {
                            // For a named additional environment, the previous status comes from
                            // that environment. If the name matches none, SingleOrDefault returns
                            // null, and reading Status throws outside the inner try, so no
                            // rollback runs.
                            previousTenantStatus = (short)tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environmentName).Status;
                        }

                        try
                        {
                            // A named environment gets the expiry check but not the creating,
                            // created or creation-failed precondition used in the empty-name path.
                            this.ValidateTenantExpiryDate(environmentName, tenantStatus, tenant);
                            this.InternalUpdateTenantEnvironmentStatus(tenant, environmentName, (short)tenantStatus, true, resourceIdentity);
                        }
                        catch (Exception e)
                        {
                            // Restores the named environment's previous status; for "live" this is
                            // the live status captured earlier.
                            configurationWriter.UpdateTenantEnvironmentStatus(tenant.Identity, previousTenantStatus, environmentName, resourceIdentity);
                            throw ExceptionHandler.SafeProcessExceptionAsFault(e);
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PermissionDenied, null);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        #endregion
    }
}
