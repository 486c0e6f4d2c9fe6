/*
 * Pushes system-wide settings and new-tenant data from the master configuration store out to each
 * data center's tenant service over SDK channels. SaveAutoUpgradeConfiguration and
 * UpdateApplicationAnalyticsSettings share one flow: read the system settings, change them, save
 * them back only for an admin session, then repeat the change on every configured data center.
 * GetSystemSettings and GetTenantLicenseAllocations are read paths, the second asking only the
 * first data center. ExecuteAddTenant provisions a tenant. It builds the tenant data from the live
 * action, creates the live and then the additional environments, registers the tenant in the
 * data-center database, imports forms and worker tasks, and completes the actions. If it fails, a
 * finally block marks the tenant inactive and records the error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.SelfService;

namespace DalsaTix.Core.Services
{
    using Sdk = Agility.Sdk;
    using Exception = System.Exception;
    using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;
    public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService 
    {

        /// <summary>
        /// Argument checks run before the try, so their exceptions reach the caller without passing
        /// through ExceptionHandler.
        /// </summary>
        public void SaveAutoUpgradeConfiguration(string sessionId, AutoUpgradeConfiguration autoUpgradeConfiguration)
        {
            // validate arguments
            ArgumentValidator.ValidateForNotNull("autoUpgradeConfiguration", autoUpgradeConfiguration);
            // The names passed to the validator are used in its messages; UserName, Password and
            // SetupPath must each be non-blank.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("userName", autoUpgradeConfiguration.UserName);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("password", autoUpgradeConfiguration.Password);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("setupPath", autoUpgradeConfiguration.SetupPath);

            try
            {
                MultiTenancySystemSettings systemSettings = GetSystemSettings(sessionId);
                // An incoming password equal to the fixed mask string makes the method copy in the
                // encrypted password already stored in the settings; any other value is encrypted
                // with ApplicationSettings.AesKey, so the object sent onward carries only the
                // encrypted form.
                if (autoUpgradeConfiguration.Password != "**********")
                {
                    autoUpgradeConfiguration.Password = PasswordEncryption.Encrypt(autoUpgradeConfiguration.Password, "<encryption-key>", ApplicationSettings.AesKey);
                }
                else
                {
                    autoUpgradeConfiguration.Password = systemSettings.AutoUpgradeConfiguration.Password;
                }
                // The whole AutoUpgradeConfiguration is replaced, but only in memory; nothing is
                // stored until UpdateSystemSettings below.
                systemSettings.AutoUpgradeConfiguration = autoUpgradeConfiguration;
                // The session is validated again here to obtain the caller's identity; a non-admin
                // caller gets a NonAdminUser user exception, which the catch turns into a fault.
                ResourceIdentity resourceIdentity = TenantSessionValidator.Validate(sessionId, false);
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                if (configurationReader.IsAdminUser(resourceIdentity.Id))
                {
                    TenantConfigurationWriter configurationWriter = new TenantConfigurationWriter();
                    configurationWriter.UpdateSystemSettings(systemSettings);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NonAdminUser, null);
                }
                // The master store is written before data centers are read, so with none
                // configured the settings stay saved but a TenantDataCenterNotConfigured system
                // exception is still raised.
                DataCenterCollection dataCenters = InternalGetDatacenters();
                if (dataCenters == null || dataCenters.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDataCenterNotConfigured, null);
                }

                // Each data center gets its own channel factory, disposed by the using; an
                // exception at one data center ends the loop, leaving earlier ones updated and
                // later ones untouched.
                foreach (DataCenter dataCenter in dataCenters)
                {
                    // Additional data-center details are loaded first so
                    // GetLatestDeploymentHostName can choose the host to call.
                    GetDataCenterAdditionalInfo(dataCenter, false);
                    string hostName = GetLatestDeploymentHostName(dataCenter);
                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostName)))
                    {
                        ITenantService tenantService = factory.CreateChannel();
                        Logger.LogMessage("Before SaveAutoUpgradeConfiguration in Core Tenant Configuration Service: ", LogCategory.Trace);
                        // The core configuration is converted to the SDK type, and the call uses
                        // the data center's SystemSessionId rather than the caller's session.
                        Sdk.Model.Tenants.AutoUpgradeConfiguration sdkAutoUpgradeConfiguration = new Sdk.Model.Tenants.AutoUpgradeConfiguration();
                        sdkAutoUpgradeConfiguration.ConvertFromCoreModel(autoUpgradeConfiguration);
                        tenantService.SaveAutoUpgradeConfiguration(dataCenter.SystemSessionId, sdkAutoUpgradeConfiguration);
                        Logger.LogMessage("After SaveAutoUpgradeConfiguration in Core Tenant Configuration Service: ", LogCategory.Trace);
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception, including the user and system exceptions created above, is
                // turned into a fault by SafeProcessExceptionAsFault and rethrown.
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Same flow as SaveAutoUpgradeConfiguration, with the opt-out flag as the only change to
        /// the settings.
        /// </summary>
        public void UpdateApplicationAnalyticsSettings(string sessionId, bool telemetryDataOptOut)
        {
            try
            {

                MultiTenancySystemSettings systemSettings = GetSystemSettings(sessionId);
                systemSettings.TelemetryDataOptOut = telemetryDataOptOut;
                ResourceIdentity resourceIdentity = TenantSessionValidator.Validate(sessionId, false);
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                if (configurationReader.IsAdminUser(resourceIdentity.Id))
                {
                    TenantConfigurationWriter configurationWriter = new TenantConfigurationWriter();
                    configurationWriter.UpdateSystemSettings(systemSettings);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NonAdminUser, null);
                }
                DataCenterCollection dataCenters = InternalGetDatacenters();
                if (dataCenters == null || dataCenters.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDataCenterNotConfigured, null);
                }

                foreach (DataCenter dataCenter in dataCenters)
                {
                    // Unlike the auto-upgrade path, the call goes to the data center's
                    // LiveHostName without loading additional details first.
                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
                    {
                        ITenantService tenantService = factory.CreateChannel();
                        Logger.LogMessage("Before Upgrade Tenants in Core Tenant Configuration Service: ", LogCategory.Trace);
                        tenantService.UpdateApplicationAnalyticsSettings(dataCenter.SystemSessionId, telemetryDataOptOut);
                        Logger.LogMessage("After Upgrade Tenants in Core Tenant Configuration Service: ", LogCategory.Trace);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Validates the session with true, unlike the false used by the other methods, and is also
        /// the first session check made by both update methods.
        /// </summary>
        public MultiTenancySystemSettings GetSystemSettings(string sessionId)
        {
            MultiTenancySystemSettings settings = null;
            try
            {
                TenantSessionValidator.Validate(sessionId, true);
                settings = new TenantConfigurationReader().GetSystemSettings();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            // Reached only when the read succeeded, since the catch always rethrows.
            return settings;
        }

        /// <summary>
        /// Data centers come straight from the reader here, not from InternalGetDatacenters.
        /// </summary>
        public DeploymentLicenseAllocation GetTenantLicenseAllocations(string sessionId, TenantIdentity tenantIdentity, string deployment)
        {
            try
            {
                TenantSessionValidator.Validate(sessionId, false);
                TenantConfigurationReader configurationReader = new TenantConfigurationReader();
                DataCenter dataCenter = null;

                DataCenterCollection dataCenterCollection = configurationReader.GetDataCenters();// get all the deployment hostnames
                if (dataCenterCollection == null || dataCenterCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.TenantDataCenterNotConfigured, null);
                }
                // Only the first data center is asked; with a collection of A and B, only A's live
                // host is queried.
                dataCenter = dataCenterCollection[0];
                // get deployment license allocations from first deployment.
                using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
                {
                    ITenantService tenantService = factory.CreateChannel();
                    Sdk.Model.Tenants.TenantIdentity sdktenantIdentity = new Sdk.Model.Tenants.TenantIdentity();
                    sdktenantIdentity.ConvertFromCoreModel(tenantIdentity);
                    // The return sits inside the using, so the factory is disposed after the
                    // result has been converted back to the core model.
                    return tenantService.GetTenantLicenseAllocations(dataCenter.SystemSessionId, sdktenantIdentity, deployment).ConvertToCoreModel();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "tenantIdentity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]

        public void ExecuteAddTenant(string sessionId, TenantIdentity tenantIdentity)
        {
            // A null tenantIdentity throws before the try, so no finally cleanup runs for it.
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
            ResourceIdentity masterTenantsSessionId = null;
            TenantAction tenantAction = null;
            // Stays false until every step of the inner try finishes; the finally block uses it to
            // decide whether to roll back.
            bool tenantAdded = false;
            // Filled by CreateEnvirnoment through ref or by the outer catch, and written to the
            // failing action in the finally block.
            string tenantAddedStatusMessage = string.Empty;
            TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
            bool selectDifferentDeployment = false;
            DalsaTix.Core.Model.Tenants.Tenant newTenantdata = null;

            try
            {
                Logger.LogMessage("ExecuteAddTenant() Start in TenantConfigurationService", LogCategory.Trace);


                // Validate MasterTenantsSystemSessionId
                masterTenantsSessionId = TenantSessionValidator.ValidateMasterTenantsSystemSessionId(sessionId);

                Logger.LogMessage("EAT - Before tenantConfigurationReader.GetResourceName", LogCategory.Trace);
                // The resource name is stored on the master session identity, which is later
                // passed to action completion and to the status update.
                string resourceName = tenantConfigurationReader.GetResourceName(masterTenantsSessionId);
                masterTenantsSessionId.Name = resourceName;

                Logger.LogMessage("EAT - Before TenantConfigService.GetTenantAction", LogCategory.Trace);
                // The action whose EnvironmentName is "live" supplies NewTenantData for the whole
                // run; SingleOrDefault throws InvalidOperationException if more than one action
                // has that name.
                TenantActionCollection tenantActions = this.GetTenantActions(tenantIdentity);
                TenantAction liveTenantAction = tenantActions.SingleOrDefault(item => item.EnvironmentName == "live");
                newTenantdata = liveTenantAction.NewTenantData;

                // Get Existing Tenant DBServer
                Logger.LogMessage("EAT - Before tenantConfigurationReader.GetDBServer", LogCategory.Trace);
                // The tenant's DB server is read and decrypted, and its creator credentials are
                // copied onto TenantData so the SDK conversion below carries them.
                TenantDBServer newDBServer = tenantConfigurationReader.GetDBServer(newTenantdata.TenantDBServerIdentity);
                DecryptTenantDBServer(newDBServer);
                newTenantdata.TenantData.DBCreator = newDBServer.DBCreator;
                newTenantdata.TenantData.DBCreatorPassword = newDBServer.DBCreatorPassword;
                newTenantdata.TenantData.LoginCreator = newDBServer.LoginCreator;
                newTenantdata.TenantData.LoginCreatorPassword = newDBServer.LoginCreatorPassword;

                // The storage account connection string is loaded only for Azure deployments.
                if (ApplicationSettings.UsingAzureDeployment)
                {
                    Logger.LogMessage("EAT - Before tenantConfigurationReader.GetStorageAccount", LogCategory.Trace);
                    StorageAccount storageAccount = tenantConfigurationReader.GetStorageAccount(newTenantdata.StorageAccount.Identity);
                    newTenantdata.StorageAccount.ConnectionString = storageAccount.ConnectionString;
                    Logger.LogMessage("EAT - After tenantConfigurationReader.GetStorageAccount", LogCategory.Trace);
                }

                // Get DataCenter Details
                newTenantdata.DataCenter = tenantConfigurationReader.GetDataCenter(newTenantdata.DataCenter.Identity);
                // The data center is replaced by the full record from the store and then enriched;
                // ProductVersion, AdditionalDeployments, SystemSessionId and LiveHostName used
                // below come from this record.
                GetDataCenterAdditionalInfo(newTenantdata.DataCenter, false);

                // The SDK copies are made after credentials and data-center details were filled
                // in, so they include those values.
                Sdk.Model.Tenants.TenantDBServer sdktenantDBServer = new Sdk.Model.Tenants.TenantDBServer();
                sdktenantDBServer.ConvertFromCoreModel(newDBServer);

                Sdk.Model.Tenants.Tenant sdkTenant = new Sdk.Model.Tenants.Tenant();
                sdkTenant.ConvertFromCoreModel(newTenantdata);

                // A local object that collects the host name each environment is created on; it is
                // passed to SendTenantAddEmail.
                DataCenter dataCenter = new DataCenter();

                // When IsDeploymentVersionBelow8 is true and a password is set, the SDK tenant
                // gets a SHA256Ex hash salted with the upper-cased administrator Id (an Id of
                // admin01 gives salt ADMIN01); otherwise it keeps the value ConvertFromCoreModel
                // copied.
                if (IsDeploymentVersionBelow8(newTenantdata.DataCenter.ProductVersion))
                {
                    if (!String.IsNullOrEmpty(newTenantdata.AdministratorPassword))
                    {
                        sdkTenant.AdministratorPassword = PasswordEncryption.HashPassword(newTenantdata.AdministratorPassword, newTenantdata.Administrator.Id.ToUpperInvariant(), PasswordHashingAlgorithm.SHA256Ex, "");
                    }
                }


                // Failures here pass through ProcessExceptionAsFault with true, then the outer
                // catch records the message and wraps the result again.
                try
                {
                    // One connection info is computed and shared by the live and all additional
                    // environments.
                    Sdk.Model.Tenants.TenantConnectionInfo tenantConnectionInfo = this.GetTenantConnectionInfo(sdkTenant, sdktenantDBServer);
                    sdkTenant.ConnectionString = tenantConnectionInfo.TenantConnectionString;

                    // tenantAction always points at the environment being worked on, so the
                    // finally block writes the failure message to that action.
                    tenantAction = liveTenantAction;
                    // The live environment is created first; CreateEnvirnoment returns its host
                    // name and can set the status message and selectDifferentDeployment through
                    // ref.
                    dataCenter.LiveHostName = CreateEnvirnoment(sdkTenant, newDBServer, tenantConnectionInfo, "live", liveTenantAction, ref tenantAddedStatusMessage, ref selectDifferentDeployment);
                    // Each additional deployment is copied onto the local data center so
                    // SetHostNameAssociatedToEnvironment has entries to fill.
                    if (newTenantdata.DataCenter.AdditionalDeployments != null && newTenantdata.DataCenter.AdditionalDeployments.Count > 0)
                    {
                        dataCenter.AdditionalDeployments = new DalsaTix.Core.Model.Tenants.AdditionalDeploymentCollection();
                        foreach (var additionalDeployment in newTenantdata.DataCenter.AdditionalDeployments)
                        {
                            dataCenter.AdditionalDeployments.Add(new Model.Tenants.AdditionalDeployment(additionalDeployment));
                        }
                    }

                    // Additional environments are created only if live creation left
                    // selectDifferentDeployment false. OrderByDescending on the bool puts true
                    // first and keeps original order among equals, so A(false), B(true), C(false)
                    // run as B, A, C.
                    if (!selectDifferentDeployment && newTenantdata.TenantData.AdditionalEnvironments != null && newTenantdata.TenantData.AdditionalEnvironments.Count > 0)
                    {
                        //first create database for the environment which has "SeparateDatabase" property enabled. 
                        //the creation of database for this environment should be completed first because 
                        //the other environment will copy the database of this environment
                        foreach (TenantEnvironment additionalTenantEnvironment in newTenantdata.TenantData.AdditionalEnvironments.OrderByDescending(item => item.SeparateDatabase))
                        {
                            // The action for this environment is found by name, and that action's
                            // own environment settings are copied onto the matching SDK
                            // environment before creation.
                            tenantAction = tenantActions.SingleOrDefault(item => item.EnvironmentName == additionalTenantEnvironment.EnvironmentIdentity.Name);
                            TenantEnvironment tenantEnvironment = tenantAction.NewTenantData.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == additionalTenantEnvironment.EnvironmentIdentity.Name);
                            sdkTenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == additionalTenantEnvironment.EnvironmentIdentity.Name).ConvertFromCoreModel(tenantEnvironment);
                            // The returned host is stored on the local data center under the
                            // deployment named by AssociatedDeploymentName.
                            string hostName = CreateEnvirnoment(sdkTenant, newDBServer, tenantConnectionInfo, additionalTenantEnvironment.EnvironmentIdentity.Name, tenantAction, ref tenantAddedStatusMessage, ref selectDifferentDeployment);

                            //Host Name can be different in different deployment, considering Azure
                            SetHostNameAssociatedToEnvironment(dataCenter, hostName, additionalTenantEnvironment.AssociatedDeploymentName);
                        }

                    }

                    // The tenant is registered only after all environments exist, through the
                    // latest deployment's host.
                    string hostNameToAddTenant = GetLatestDeploymentHostName(newTenantdata.DataCenter);

                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostNameToAddTenant)))
                    {
                        ITenantService tenantService = factory.CreateChannel();
                        // ClearTenantPasswords runs on sdkTenant just before it is sent, and the
                        // same object is then reused for the imports below.
                        ClearTenantPasswords(sdkTenant);
                        Logger.LogMessage("EAT - Before AddTenantToDataCenter : ", LogCategory.Trace);
                        // The identity returned by the data center replaces the parameter, so a
                        // later rollback deletes the worker under this identity.
                        tenantIdentity = tenantService.AddTenantToDatacenterDatabase(newTenantdata.DataCenter.SystemSessionId, sdkTenant).ConvertToCoreModel();
                        Logger.LogMessage("EAT - Tenant added to DataCenter Successfully : ", LogCategory.Trace);
                    }

                    // Imports run for live first, then for each additional environment in its
                    // original, unsorted order, each host looked up by environment name.
                    tenantAction = liveTenantAction;
                    ImportFormsAndWorkerTasksForTenantEnvironment(sdkTenant, sdktenantDBServer, newTenantdata.DataCenter.LiveHostName, "live", liveTenantAction);
                    if (newTenantdata.TenantData.AdditionalEnvironments != null && newTenantdata.TenantData.AdditionalEnvironments.Count > 0)
                    {
                        foreach (TenantEnvironment additionalTenantEnvironment in newTenantdata.TenantData.AdditionalEnvironments)
                        {
                            tenantAction = tenantActions.SingleOrDefault(item => item.EnvironmentName == additionalTenantEnvironment.EnvironmentIdentity.Name);
                            string hostName = GetHostNameAssociatedToEnvironment(newTenantdata.DataCenter, additionalTenantEnvironment.EnvironmentIdentity.Name);
                            ImportFormsAndWorkerTasksForTenantEnvironment(sdkTenant, sdktenantDBServer, hostName, additionalTenantEnvironment.EnvironmentIdentity.Name, tenantAction);
                        }
                    }
                    UpdateTenantDeploymentData(newTenantdata);
                    // Set only after the deployment data update, so any earlier failure leaves
                    // rollback enabled.
                    tenantAdded = true;
                }
                catch (Exception exception)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                }

                Logger.LogMessage("EAT - Before CompleteActionAndWorkerTaskForTenant()", LogCategory.Trace);
                // These steps run after tenantAdded is true, so a failure here still surfaces as a
                // fault, but no rollback happens.
                CompleteActionAndWorkerTaskForTenant(tenantActions, masterTenantsSessionId, true, false);


                Logger.LogMessage("EAT - Before SendEmail in TenantConfigurationService", LogCategory.Trace);
                SendTenantAddEmail(newTenantdata, dataCenter);
                Logger.LogMessage("EAT - After SendEmail in TenantConfigurationService", LogCategory.Trace);

                // The sales email is sent only in self-service mode and only for tenants that came
                // from the self-service portal.
                if (ApplicationSettings.IsTMSSelfServiceMode && newTenantdata.TenantData.IsFromSelfServicePortal)
                {
                    Logger.LogMessage("EAT - Before SendTenantInfoToSalesEmail in TenantConfigurationService", LogCategory.Trace);
                    SelfServiceUtility.SendTenantInfoToSalesEmail(newTenantdata);
                    Logger.LogMessage("EAT - After SendTenantInfoToSalesEmail in TenantConfigurationService", LogCategory.Trace);
                }

            }
            catch (Exception exception)
            {
                Logger.LogMessage("EAT - Exception Message from Outer catch" + exception.Message, LogCategory.Trace);
                // Set before the finally block runs, so a rollback writes this message to the
                // current action.
                tenantAddedStatusMessage = exception.Message;
                throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
            }
            finally
            {
                // Rollback uses whatever the try had assigned when it failed; an early failure
                // leaves newTenantdata and masterTenantsSessionId null.
                if (!tenantAdded)
                {
                    Logger.LogMessage("Start of Finally block in ExecuteAddTenant", LogCategory.Trace);
                    TenantConfigurationWriter tenantConfigWriter = new TenantConfigurationWriter();
                    UpdateTenantEnvironmentStatusInMasterDatabase(newTenantdata, TenantStatus.InActive, masterTenantsSessionId);
                    tenantConfigWriter.DeleteTenantWorker(tenantIdentity);
                    // tenantAction is null only when the failure came before the live environment
                    // was started.
                    if (tenantAction != null)
                    {
                        tenantAction.StatusMessage = tenantAddedStatusMessage;
                        UpdateTenantAction(tenantAction);
                    }
                    Logger.LogMessage("End of Finally block in ExecuteAddTenant", LogCategory.Trace);
                }
            }
            // Reached only on success, because the outer catch always rethrows.
            Logger.LogMessage("ExecuteAddTenant() Completed in TenantConfigurationService", LogCategory.Trace);
        }




    }
}
