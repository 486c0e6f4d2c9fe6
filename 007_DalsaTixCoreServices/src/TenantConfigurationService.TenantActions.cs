/*
 * Tenant lifecycle operations are forwarded from this service to the remote tenant service on each
 * data center's host, through a short-lived SDK channel per call. Most methods resolve a host
 * name, build a channel factory from its tenant service URL, convert core-model objects to SDK
 * objects and convert any results back. The remaining methods validate a new tenant: session,
 * duplicate tenant, environment count, passwords, email, environment, database and license
 * references, and reporting times. InternalAddTenant then activates licenses remotely before it
 * writes the tenant configuration and queues its creation action.
 */
using System;
using System.Globalization;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using Galtarix.TaldeRo.Install.Common;

namespace DalsaTix.Core.Services
{
    using Sdk = Agility.Sdk;
    using Exception = System.Exception;
    using TenantConfigurationServiceErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
    using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;
    public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService
    {      

        /// <summary>
        /// Sends one upgrade request to every data center in the collection and concatenates all
        /// their results into one core-model collection. The same SDK details object, stamped once
        /// with this assembly's version, is reused for each data center. No exception is caught
        /// here, so a failure at any data center ends the loop and the results already gathered are
        /// not returned.
        /// </summary>
        private TenantUpgradeResultCollection UpgradeTenantBasedOnUpgradeOption(TenantUpgradeDetails tenantUpgradeDetails, DataCenterCollection datacenterCollection, string deploymentName)
        {
            TenantUpgradeResultCollection tenantUpgradeResultCollection = new TenantUpgradeResultCollection();

            Sdk.Model.Tenants.TenantUpgradeDetails sdkTenantUpgradeDetails = new Sdk.Model.Tenants.TenantUpgradeDetails();
            sdkTenantUpgradeDetails.ConvertFromCoreModel(tenantUpgradeDetails);
            sdkTenantUpgradeDetails.ProductVersion = GetAssemblyVersion();

            foreach (DataCenter item in datacenterCollection)
            {
                // The host is chosen per data center by deployment name, so each data center
                // receives the request on the host of that deployment.
                string hostName = GetHostNameAssociatedToDeployment(item, deploymentName);
                using (SdkServiceChannelFactory<ITenantService> channelFactory1 = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var tenantService = channelFactory1.CreateChannel();
                    Logger.LogMessage("Before Upgrade Tenants in Core Tenant Configuration Service: ", LogCategory.Information);
                    var resultCollection = tenantService.UpgradeTenants(item.SystemSessionId, sdkTenantUpgradeDetails);
                    foreach (var tenantUpgradeResult in resultCollection)
                    {
                        var result = tenantUpgradeResult.ConvertToCoreModel();
                        tenantUpgradeResultCollection.Add(result);
                    }
                    Logger.LogMessage("After Upgrade Tenants in Core Tenant Configuration Service: ", LogCategory.Information);
                }
            }

            return tenantUpgradeResultCollection;
        }

        /// <summary>
        /// Loads the tenant from configuration, refreshes its data center details, and asks the
        /// tenant service on the latest deployment's host for that tenant's actions. Any failure,
        /// including a tenant that cannot be read, is rethrown as the fault produced by
        /// ExceptionHandler.
        /// </summary>
        private TenantActionCollection GetTenantActions(TenantIdentity tenantIdentity)
        {
            TenantActionCollection tenantActionCollection = new TenantActionCollection();

            try
            {
                Tenant tenant = new TenantConfigurationReader().GetTenant(tenantIdentity);
                // The data center details are refreshed before the host is resolved, because
                // GetLatestDeploymentHostName and the system session id are both read from this
                // same DataCenter object.
                GetDataCenterAdditionalInfo(tenant.DataCenter, false);
                string hostName = GetLatestDeploymentHostName(tenant.DataCenter);
                using (SdkServiceChannelFactory<ITenantService> channelFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var tenantService = channelFactory.CreateChannel();
                    Sdk.Model.Tenants.TenantIdentity identity = new Sdk.Model.Tenants.TenantIdentity();
                    identity.ConvertFromCoreModel(tenantIdentity);
                    var collection = tenantService.GetTenantActions(tenant.DataCenter.SystemSessionId, identity).ConvertToCoreModel();
                    // Results are copied one by one into a new collection so that the method
                    // returns its own TenantActionCollection instance.
                    foreach (var item in collection)
                    {
                        tenantActionCollection.Add(item);
                    }
                }
                return tenantActionCollection;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Pushes a changed action to the tenant service on the host that belongs to the action's
        /// environment in the new tenant data's data center. Both the host and the session id come
        /// from NewTenantData, so that property must be filled in.
        /// </summary>
        private void UpdateTenantAction(TenantAction tenantAction)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantAction", tenantAction);

                string hostName = GetHostNameAssociatedToEnvironment(tenantAction.NewTenantData.DataCenter, tenantAction.EnvironmentName);

                using (SdkServiceChannelFactory<ITenantService> channelFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var tenantService = channelFactory.CreateChannel();
                    var transferTenantAction = new Sdk.Model.Tenants.TenantAction();
                    transferTenantAction.ConvertFromCoreModel(tenantAction);
                    tenantService.UpdateTenantAction(tenantAction.NewTenantData.DataCenter.SystemSessionId, transferTenantAction);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Builds a Pending action that records the tenant's new and previous data for the given
        /// action type and environment, then registers it remotely. Only the tenant is
        /// null-checked; previousTenant is stored exactly as passed in.
        /// </summary>
        private void AddTenantAction(Tenant tenant, TenantActionType actionType, Tenant previousTenant, string environmentName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Tenant", tenant);

                TenantAction tenantAction = new TenantAction();
                // Only the Id is copied into the action's existing TenantIdentity, so any other
                // identity fields keep the values the TenantAction constructor set.
                tenantAction.TenantIdentity.Id = tenant.Identity.Id;
                tenantAction.ActionType = actionType;
                tenantAction.NewTenantData = tenant;
                tenantAction.PreviousTenantData = previousTenant;
                tenantAction.Status = TenantActionStatus.Pending;
                tenantAction.EnvironmentName = environmentName;

                string hostName = GetHostNameAssociatedToEnvironment(tenantAction.NewTenantData.DataCenter, environmentName);

                using (SdkServiceChannelFactory<ITenantService> channelFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var tenantService = channelFactory.CreateChannel();
                    var tempTenant = new Sdk.Model.Tenants.TenantAction();
                    tempTenant.ConvertFromCoreModel(tenantAction);
                    tenantService.AddTenantAction(tenantAction.NewTenantData.DataCenter.SystemSessionId, tempTenant);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Removes the action remotely, using the host name supplied by the caller rather than one
        /// resolved here. The action is identified to the service by the new tenant data's
        /// identity, not by a separate action key.
        /// </summary>
        private void DeleteTenantAction(TenantAction tenantAction, string hostName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("TenantAction", tenantAction);

                using (SdkServiceChannelFactory<ITenantService> channelFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                {
                    var tenantService = channelFactory.CreateChannel();
                    var identity = new Sdk.Model.Tenants.TenantIdentity();
                    identity.ConvertFromCoreModel(tenantAction.NewTenantData.Identity);
                    tenantService.DeleteTenantAction(tenantAction.NewTenantData.DataCenter.SystemSessionId, identity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }
        /// <summary>
        /// Gathers the tenants of every configured data center, querying each one's live host. A
        /// null or empty data center list returns an empty collection. Each batch is merged through
        /// AddUniqueRange, not through a plain add.
        /// </summary>
        private TenantCollection GetTenantsFromDatacenter()
        {
            TenantCollection tenantCollection = new TenantCollection();
            DataCenterCollection datacenterCollection = new TenantConfigurationReader().GetDataCenters();

            if (datacenterCollection != null && datacenterCollection.Count > 0)
            {
                foreach (DataCenter item in datacenterCollection)
                {
                    using (SdkServiceChannelFactory<ITenantService> channelFactory1 = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(item.LiveHostName)))
                    {
                        var tenantService = channelFactory1.CreateChannel();
                        var sdkTenantCollection = tenantService.GetTenants(item.SystemSessionId);
                        tenantCollection.AddUniqueRange(sdkTenantCollection.ConvertToCoreModel());
                    }
                }
            }

            return tenantCollection;
        }

        /// <summary>
        /// Validates that no additional environment of the tenant uses the given environment name as its license or database.
        /// </summary>
        private bool IsValidTenantEnvironment(Tenant tenant, string environmentName)
        {
            bool result = true;
            // SingleOrDefault throws InvalidOperationException when more than one environment
            // matches, so two environments sharing the same license or database target also stop
            // validation.
            TenantEnvironment environment = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.LicenseToUse != null && item.LicenseToUse.Name == environmentName);
            // DatabaseToUse is dereferenced without a null check, unlike LicenseToUse on the
            // previous line.
            TenantEnvironment db = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.DatabaseToUse.Name == environmentName);
            // The method either throws DuplicateEnvironmentName or returns true; it never returns
            // false.
            if (environment != null || db != null)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.DuplicateEnvironmentName, null, environmentName);
            }
            return result;
        }

        /// <summary>
        /// Sends the same DB server details to the tenant service on each data center's live host.
        /// A fresh SDK object is converted for each data center.
        /// </summary>
        private void UpdateDBServerDetailsInEachTenant(TenantDBServer rawTenantDBServer)
        {
            TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
            DataCenterCollection datacenterCollection = tenantConfigurationReader.GetDataCenters();

            foreach (DataCenter item in datacenterCollection)
            {
                using (SdkServiceChannelFactory<ITenantService> channelFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(item.LiveHostName)))
                {
                    var tenantService = channelFactory.CreateChannel();
                    Sdk.Model.Tenants.TenantDBServer tenantDBServer = new Sdk.Model.Tenants.TenantDBServer();
                    tenantDBServer.ConvertFromCoreModel(rawTenantDBServer);
                    tenantService.UpdateTenantsDBServer(item.SystemSessionId, tenantDBServer);
                }
            }
        }

        /// <summary>
        /// Checks a tenant before it is added and returns the resource identity that
        /// TenantSessionValidator yields for the session. The checks run in a fixed order, and the
        /// first failure throws. The order is session, then an existing tenant, then the
        /// environment count cap, then passwords, then the email format.
        /// </summary>
        private ResourceIdentity ValidateTenant(string sessionId, Tenant tenant, TenantConfigurationReader tenantConfigurationReader)
        {
            ResourceIdentity lastModifiedResource = TenantSessionValidator.Validate(sessionId, true);

            if (tenantConfigurationReader.DoesTenantExists(tenant.Identity) == true)
            {
                // Requests from the self-service portal in self-service mode get their own error
                // code, so that portal can show a specific message. Every other caller gets
                // TenantExists.
                if (ApplicationSettings.IsTMSSelfServiceMode && tenant.TenantData.IsFromSelfServicePortal)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.TenantExistsForSelfService, null);
                }

                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.TenantExists, null);
            }

            // The cap is inclusive: with MaxDevEnvironments of 3, three additional environments
            // pass and four fail.
            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > ApplicationSettings.MaxDevEnvironments)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.DevEnvCountExceeds, null);
            }

            if (!string.IsNullOrEmpty(tenant.AdministratorPassword))
            {
                ValidatePassword(tenant.AdministratorPassword);
            }

            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var env in tenant.TenantData.AdditionalEnvironments)
                {
                    // The ten-asterisk value is the mask that ValidateAndGetAdminPassword returns
                    // for an unchanged password, so a masked environment password is not validated
                    // as if it were real.
                    if (!string.IsNullOrEmpty(env.AdministratorPassword) && "**********" != env.AdministratorPassword)
                    {
                        ValidatePassword(env.AdministratorPassword);
                    }
                }
            }

            // Check if email of the user is valid before adding the user
            if (ValidationHelper.ValidateEmailAddressFormat(Convert.ToString(tenant.TenantData.EmailAddress, CultureInfo.InvariantCulture)) == false)
            {
                // A bad email gives self-service portal callers a user exception. All other
                // callers get a plain ArgumentException carrying the same error text.
                if (ApplicationSettings.IsTMSSelfServiceMode && tenant.TenantData.IsFromSelfServicePortal)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.EmailFormatIsInvalid, null);
                }

                throw new ArgumentException(ErrorStrings.GetErrorString((ErrorCode)TenantConfigurationServiceErrorCodes.EmailFormatIsInvalid));
            }

            return lastModifiedResource;
        }

        /// <summary>
        /// Adds a validated tenant in a fixed order: activate all its licenses on the latest
        /// deployment's host, force designer access on Azure, mark the live status Initializing,
        /// write the configuration, then create the creation action and worker task. Nothing here
        /// catches exceptions, so a failed activation stops the method before anything is written.
        /// </summary>
        private TenantIdentity InternalAddTenant(Tenant tenant, ResourceIdentity lastModifiedResource)
        {
            // The data center details must be refreshed before the latest deployment host name and
            // the system session id are read from tenant.DataCenter.
            GetDataCenterAdditionalInfo(tenant.DataCenter, false);
            string liveHostName = GetLatestDeploymentHostName(tenant.DataCenter);

            TenantConfigurationWriter tenantConfigWriter = new TenantConfigurationWriter();

            using (SdkServiceChannelFactory<ITenantService> channelFactory1 = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(liveHostName)))
            {
                var tenantService = channelFactory1.CreateChannel();
                Sdk.Model.Tenants.Tenant tenantSdk = new Sdk.Model.Tenants.Tenant();
                tenantSdk.ConvertFromCoreModel(tenant);
                Logger.LogMessage("Before Activate License", LogCategory.Information);
                tenantService.ActivateAllLicensesForTenant(tenant.DataCenter.SystemSessionId, tenantSdk, false);
            }

            Logger.LogMessage("Before tenantConfigWriter.AddTenant TenantConfigurationService", LogCategory.Information);

            GiveDesignerAccessToAllEnvironments(tenant);

            // The statuses are replaced before the write, so the stored tenant always starts as
            // Initializing, whatever statuses the caller sent.
            TenantStatuses tenantStatuses = new TenantStatuses();
            tenantStatuses.LiveStatus = TenantStatus.Initializing;
            tenant.TenantStatuses = tenantStatuses;

            tenantConfigWriter.AddTenant(tenant, lastModifiedResource);

            Logger.LogMessage("Before this.AddActionAndWorkerTaskForCreateTenant", LogCategory.Information);
            AddActionAndWorkerTaskForCreateTenant(tenant, lastModifiedResource);
            Logger.LogMessage("After this.AddActionAndWorkerTaskForCreateTenant", LogCategory.Information);

            return tenant.Identity;
        }
        /// <summary>
        /// Only when ConfigSettings.IsAzure() is true, this clears the tenant's designer-access
        /// block and grants designer access to every additional environment. Otherwise the tenant
        /// is left exactly as it was given.
        /// </summary>
        private void GiveDesignerAccessToAllEnvironments(Tenant tenant)
        {
            if (ConfigSettings.IsAzure())
            {               
                tenant.TenantData.DisallowDesignerAccess = false;

                if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                {
                    foreach (var env in tenant.TenantData.AdditionalEnvironments)
                    {
                        env.DesignerAccess = true;
                    }
                }
            }
        }
        /// <summary>
        /// Resolves each additional environment's names into ids and checks that its setup is
        /// complete, changing the environments in place. Every environment must have a name, and
        /// one that shares a database must name that database. Each must either reference another
        /// environment's license or carry its own license details, which are then validated.
        /// Environments are handled in list order, so a reference copies the referenced
        /// environment's Id as it stands at that moment.
        /// </summary>
        private static void RetrieveIdsAndValidateLicForAdditionalEnvironment(Tenant tenant)
        {
            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var env in tenant.TenantData.AdditionalEnvironments)
                {
                    if (string.IsNullOrEmpty(env.EnvironmentIdentity.Name))
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidEnvironmentSetup, null);
                    }

                    // The environment identity is resolved first, so that the deployment's
                    // identity object and the associated deployment name are in place before the
                    // database and license references are checked.
                    GetEnvironmentIdForName(tenant, env);

                    if (env.SeparateDatabase == false)
                    {
                        if (string.IsNullOrEmpty(env.DatabaseToUse.Name))
                        {
                            throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidEnvironmentSetup, null);
                        }

                        GetDatabaseIdForName(tenant, env);
                    }

                    if (env.LicenseToUse != null)
                    {
                        GetEnvironmentLicenseId(tenant, env);
                    }
                    else
                    {
                        ValidateTenantLicense(env.EnvironmentLicenses.LicenseDetails);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the license reference's name to an id. The production deployment name maps to the
        /// production environment id, and any other name maps to the id of the additional
        /// environment with that exact name. An empty name throws InvalidEnvironmentLicense, and a
        /// name that matches nothing throws InvalidEnvironmentLicenseCollection.
        /// </summary>
        private static void GetEnvironmentLicenseId(Tenant tenant, TenantEnvironment tenantEnvironment)
        {
            if (string.IsNullOrEmpty(tenantEnvironment.LicenseToUse.Name))
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidEnvironmentLicense, null);
            }

            bool environmentLicenseFound = false;
            // The production name is compared case-insensitively by upper-casing both sides with
            // the invariant culture. The later search of additional environments uses exact string
            // equality.
            if (tenantEnvironment.LicenseToUse.Name.ToUpper(CultureInfo.InvariantCulture) == AgilityConstants.ProductionDeploymentName.ToUpper(CultureInfo.InvariantCulture))
            {
                tenantEnvironment.LicenseToUse.Id = AgilityConstants.ProductionEnvironmentID;
                environmentLicenseFound = true;
            }
            else
            {
                var env = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == tenantEnvironment.LicenseToUse.Name);
                if (env != null)
                {
                    tenantEnvironment.LicenseToUse.Id = env.EnvironmentIdentity.Id;
                    environmentLicenseFound = true;
                }
            }

            if (environmentLicenseFound == false)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidEnvironmentLicenseCollection, null);
            }
        }

        /// <summary>
        /// Automatic activation needs both a product code and a serial number, checked in that
        /// order. Manual activation needs only an activation code. For example, AutomaticActivation
        /// true with an empty serial number throws InvalidSerialNumber, and any activation code
        /// present is ignored.
        /// </summary>
        private static void ValidateTenantLicense(ProductLicenseSettings license)
        {
            if (license.AutomaticActivation == true)
            {
                if (string.IsNullOrEmpty(license.ProductCode))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidProductCode, null);
                }

                if (string.IsNullOrEmpty(license.SerialNumber))
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidSerialNumber, null);
                }
            }
            else if (string.IsNullOrEmpty(license.ActivationCode))
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidActivationCode, null);
            }
        }

        /// <summary>
        /// Maps the shared database name to an id in the same way as the license lookup, but with
        /// exact, case-sensitive equality even for the production name. A name that matches nothing
        /// throws InvalidEnvironmentDB.
        /// </summary>
        private static void GetDatabaseIdForName(Tenant tenant, TenantEnvironment tenantEnvironment)
        {
            // Check for prod
            bool environmentDBFound = false;
            if (tenantEnvironment.DatabaseToUse.Name == AgilityConstants.ProductionDeploymentName)
            {
                tenantEnvironment.DatabaseToUse.Id = AgilityConstants.ProductionEnvironmentID;
                environmentDBFound = true;
            }
            else
            {
                // Check in additional env
                var env = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == tenantEnvironment.DatabaseToUse.Name);
                if (env != null)
                {
                    tenantEnvironment.DatabaseToUse.Id = env.EnvironmentIdentity.Id;
                    environmentDBFound = true;
                }
            }

            if (environmentDBFound == false)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidEnvironmentDB, null);
            }
        }

        /// <summary>
        /// Searches the data center's additional deployments in order and takes the first
        /// environment identity whose name equals this environment's name. That identity object
        /// replaces the environment's own, and the deployment's name is recorded on it. Deployments
        /// with a null or empty identity collection are skipped. If no deployment matches,
        /// InvalidEnvironmentName is thrown.
        /// </summary>
        private static void GetEnvironmentIdForName(Tenant tenant, TenantEnvironment tenantEnvironment)
        {
            bool environmentFound = false;
            foreach (AdditionalDeployment item in tenant.DataCenter.AdditionalDeployments)
            {
                if (item.EnvironmentIdentityCollection != null && item.EnvironmentIdentityCollection.Count > 0)
                {
                    // Find the environment to be used
                    var tempEnvironment = item.EnvironmentIdentityCollection.Find(item1 => item1.Name == tenantEnvironment.EnvironmentIdentity.Name);

                    // Will be Null if no environment are created on desired deployment name.
                    if (tempEnvironment != null)
                    {
                        tenantEnvironment.EnvironmentIdentity = tempEnvironment;
                        tenantEnvironment.AssociatedDeploymentName = item.Identity.Name;
                        environmentFound = true;
                        break;
                    }
                }
            }

            if (environmentFound == false)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidEnvironmentName, null);
            }
        }

        /// <summary>
        /// Rejects a reporting window whose start time of day is later than its end. Only the hour,
        /// minute and second are compared, so dates are ignored. For example, a start of 22:30:00
        /// is 81000 seconds and an end of 06:00:00 is 21600 seconds, so the window throws
        /// InvalidTimeSet. Equal times pass, and settings set to null skip the check.
        /// </summary>
        private static void ValidateTenantReportingSettings(Tenant tenant)
        {
            if (tenant.TenantReportingSettings != null)
            {
                TimeSpan runDailyFromSpan = new TimeSpan(0, tenant.TenantReportingSettings.RunDailyFrom.Hour, tenant.TenantReportingSettings.RunDailyFrom.Minute, tenant.TenantReportingSettings.RunDailyFrom.Second);
                int runDailyFromInSeconds = (int)runDailyFromSpan.TotalSeconds;

                TimeSpan runDailyToSpan = new TimeSpan(0, tenant.TenantReportingSettings.RunDailyTo.Hour, tenant.TenantReportingSettings.RunDailyTo.Minute, tenant.TenantReportingSettings.RunDailyTo.Second);
                int runDailyToInSeconds = (int)runDailyToSpan.TotalSeconds;

                if (runDailyFromInSeconds > runDailyToInSeconds)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.InvalidTimeSet, null);
                }
            }
        }

        /// <summary>
        /// Returns the password to echo back in a response. It is the ten-asterisk mask unless the
        /// password was changed, and then it is the new password. A change to a null or empty
        /// password throws AdministratorPasswordCannotBeEmpty.
        /// </summary>
        private string ValidateAndGetAdminPassword(bool passwordChanged, string administratorPassword)
        {
            string adminPasswordForResponse = "**********";
            if (passwordChanged == true)
            {
                if (!string.IsNullOrEmpty(administratorPassword))
                {
                    adminPasswordForResponse = administratorPassword;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)TenantConfigurationServiceErrorCodes.AdministratorPasswordCannotBeEmpty, null);
                }
            }

            return adminPasswordForResponse;
        }

        private DataCenterCollection InternalGetDatacenters()
        {
            return new TenantConfigurationReader().GetDataCenters();
        }

        /// <summary>
        /// Builds a separate DataCenter with the same identity, whose live host and additional
        /// deployment hosts are taken from each host's deployment summary. The caller's DataCenter
        /// is not modified. Each host becomes the summary's host name, followed by "/" and the
        /// website base name when that is not blank. For example, host "web01" with base "tix"
        /// gives "web01/tix". Any failure, including one deployment's summary, is rethrown as a
        /// fault and no partial copy is returned.
        /// </summary>
        private DataCenter GetDatacenterHostDetails(DataCenter dataCenter)
        {
            DataCenter workingCopy = new DataCenter();
            workingCopy.Identity = dataCenter.Identity;
            workingCopy.AdditionalDeployments = new AdditionalDeploymentCollection();

            try
            {
                DeploymentSummary deploymentSummary = InternalGetDeploymentSummary(dataCenter.LiveHostName, dataCenter.SystemSessionId);
                workingCopy.LiveHostName = string.IsNullOrWhiteSpace(deploymentSummary.WebsiteBaseName) ? deploymentSummary.HostName : deploymentSummary.HostName + "/" + deploymentSummary.WebsiteBaseName;

                if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
                {
                    workingCopy.AdditionalDeployments = new AdditionalDeploymentCollection();
                    foreach (AdditionalDeployment item in dataCenter.AdditionalDeployments)
                    {
                        // The additional deployment is built from the original item, and only its
                        // HostName is replaced with the value from that deployment's own summary.
                        AdditionalDeployment tempInfo = new AdditionalDeployment(item);
                        // Each additional deployment's summary is requested with the parent data
                        // center's system session id.
                        DeploymentSummary tempSummary = InternalGetDeploymentSummary(item.HostName, dataCenter.SystemSessionId);
                        tempInfo.HostName = string.IsNullOrWhiteSpace(tempSummary.WebsiteBaseName) ? tempSummary.HostName : tempSummary.HostName + "/" + tempSummary.WebsiteBaseName;

                        workingCopy.AdditionalDeployments.Add(tempInfo);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }

            return workingCopy;
        }
        /// <summary>
        /// Appends the user id and password to the given text, formatted with the invariant culture
        /// into a template read from the string resources, and returns the combined text.
        /// </summary>
        private string SetTenantUserNameAndPassword(string formattedString, string administratorUserId, string administratorPassword)
        {
            formattedString += string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.Str_SetTenantUserNameAndPassword1), administratorUserId, administratorPassword);
            return formattedString;
        }        
    }
}
