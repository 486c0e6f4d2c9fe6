/*
 * Handles tenant work for the service contract: reading tenants and their settings, activating
 * licenses, building connection info, running capture database scripts, adding tenants to the data
 * center database, and driving tenant upgrades. Most public methods first validate a data center
 * system session id through TenantSessionValidator. They then hand the work to a reader, writer,
 * installer or helper in the partial class, and turn exceptions into faults through
 * ExceptionHandler. Several methods clear per-request entries in HttpContext.Current.Items in a
 * finally block, so later work on the same request does not see stale tenant, environment or
 * deployment names. Upgrades start in UpgradeTenants, which validates tenants, groups them with
 * their database servers and creates synchronous or asynchronous tenant actions.
 * ExecuteUpgradeTenant is the worker step that reads a stored tenant action and runs it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.DataLayer;
using Galtarix.TaldeRo.Install.Common;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class TenantService : DefaultServiceBehavior, ITenantService
    {
        /// <summary>
        /// Loads the tenant through GetTenantInformation without any session check. A null result
        /// is returned as is. Any failure is logged at trace level and then rethrown as the fault
        /// built by ExceptionHandler.
        /// </summary>
        public Tenant GetTenantForCache(TenantIdentity tenantIdentity)
        {
            Tenant tenant = null;
            try
            {
                tenant = GetTenantInformation(tenantIdentity);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Exception in GetTenantForCache:" + ex.Message.ToString(), LogCategory.Trace);
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenant;
        }
        /// <summary>
        /// Delegates the designer-access question to TenantReader without validating a session; any
        /// exception, including one from reading tenantIdentity.Code for the log line, becomes a
        /// fault.
        /// </summary>
        public bool DoesTenantHaveDesignerAccess(TenantIdentity tenantIdentity)
        {
            try
            {
                Logger.LogMessage("DoesTenantHaveDesignerAccess for Code : " + tenantIdentity.Code, LogCategory.Trace);
                TenantReader reader = new TenantReader();
                return reader.DoesTenantHaveDesignerAccess(tenantIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The null check on tenantIdentity runs before the try, so that argument error reaches the
        /// caller without fault conversion. The session id is checked only when validateSession is
        /// true; ActivateAllLicensesForTenant calls this with false.
        /// </summary>
        public Tenant GetTenant(string sessionId, TenantIdentity tenantIdentity, bool validateSession)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            // This empty Tenant is always replaced by GetTenantInformation's result; when that
            // result is null, enrichment and licensing are skipped and null is returned.
            Tenant tenant = new Tenant();
            try
            {
                if (validateSession)
                {
                    TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                tenant = GetTenantInformation(tenantIdentity);

                if (tenant != null)
                {
                    // Merges per-environment data into the tenant. The branch depends on the
                    // deployment this service runs in, not on the item. In a Production deployment
                    // every item writes the same tenant-level fields, so with several items the
                    // last one wins.
                    List<TenantEnvironment> collection = InternalGetTenantEnvironmentsAdditionalData(tenant);
                    foreach (TenantEnvironment item in collection)
                    {
                        // Case-insensitive ordinal comparison, so a deployment named "production"
                        // or "PRODUCTION" also takes this branch.
                        if (string.Compare(ApplicationSettings.DeploymentName, "Production", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            tenant.ProductionDBVersion = item.EnvironmentDBVersion;
                            tenant.TenantReportingSettings = item.TenantReportingSettings;
                            tenant.RetentionPolicySettings = item.RetentionPolicySettings;
                        }
                        else
                        {
                            // In other deployments each item is matched to an additional
                            // environment by an exact, case-sensitive name comparison, and its DB
                            // version, reporting and retention settings are copied onto that
                            // entry.
                            TenantEnvironment foundTenant = tenant.TenantData.AdditionalEnvironments.Find(
                                                    delegate (TenantEnvironment environment)
                                                    {
                                                        return environment.EnvironmentIdentity.Name == item.EnvironmentIdentity.Name;
                                                    });
                            foundTenant.EnvironmentDBVersion = item.EnvironmentDBVersion;
                            foundTenant.TenantReportingSettings = item.TenantReportingSettings;
                            foundTenant.RetentionPolicySettings = item.RetentionPolicySettings;
                        }
                    }
                    // License data comes from SetLicenseInformation when hosted on Azure, and from
                    // the on-premises allocations otherwise.
                    if (ConfigSettings.IsAzure())
                    {
                        SetLicenseInformation(tenant);
                    }
                    else
                    {
                        SetOnpremesisTenantLicenseAllocations(tenant);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            finally
            {
                // Runs on success and on failure alike, so the next call handled on this
                // HttpContext starts without these three entries.
                HttpContext.Current.Items["Environment Name"] = null;
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Deployment Name"] = null;
            }
            return tenant;
        }

        /// <summary>
        /// After the session check, returns whatever TenantReader.GetTenants yields. The initial
        /// empty collection is only a placeholder, because any exception is rethrown rather than
        /// returned.
        /// </summary>
        public TenantCollection GetTenants(string sessionId)
        {
            TenantCollection tenants = new TenantCollection();
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                TenantReader reader = new TenantReader();
                tenants = reader.GetTenants();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenants;
        }

        /// <summary>
        /// Activates licenses for a new tenant (isUpdate false) or an updated one. A new tenant is
        /// first rejected if its identity already exists. On Azure, ActivateLicense runs unless
        /// IgnoreError is Licensing_quota_provision. Elsewhere, on-premises licenses are allocated.
        /// The session id is only forwarded here, never validated.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public void ActivateAllLicensesForTenant(string sessionId, Tenant tenant, bool isUpdate)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            // Starts true and is cleared only after a licensing call returns. Both catch blocks
            // clean up only when it is still true and the tenant is new. Example: on Azure with a
            // new tenant, if ActivateLicense throws, the flag is still true, so
            // UNRegisterTenantLicense runs before the rethrow.
            bool performCleanLicenses = true;
            try
            {
                Logger.LogMessage("ActivateTenantLicenses() :: ActivateTenantLicenses Call Started .... for Code : " + tenant.Identity.Code, LogCategory.Trace);

                if (!isUpdate)
                {
                    Logger.LogMessage("Before tenantConfigurationReader.IsTenantExists", LogCategory.Trace);
                    TenantReader reader = new TenantReader();
                    if (reader.DoesTenantExists(tenant.Identity))
                    {
                        // Thrown inside the try, so it passes through one of the catch blocks
                        // below; with isUpdate false and the flag still true,
                        // UNRegisterTenantLicense runs there before the error reaches the caller.
                        throw ExceptionHandler.CreateUserException(ErrorCode.TenantAlreadyExists, null);
                    }
                }

                Logger.LogMessage("Before Activating License....", LogCategory.Trace);

                // On Azure with IgnoreError set to Licensing_quota_provision, neither this block
                // nor the on-premises block runs, so no license call is made at all.
                if (tenant.IgnoreError != IgnoreErrorType.Licensing_quota_provision && ConfigSettings.IsAzure())
                {
                    Tenant existingTenant = null;
                    if (isUpdate)
                    {
                        // Reads the current tenant for ActivateLicense without session validation;
                        // that GetTenant call also clears its HttpContext entries in its own
                        // finally.
                        existingTenant = GetTenant(sessionId, tenant.Identity, false);
                    }

                    bool isNewTenant = !isUpdate;

                    ActivateLicense(sessionId, tenant, isNewTenant, existingTenant);

                    Logger.LogMessage("After ActivateLicense Call for Tenant  in TenantService", LogCategory.Trace);
                    performCleanLicenses = false;
                }
                // A separate if rather than an else, but the IsAzure checks are opposite, so at
                // most one of the two licensing blocks runs in a call.
                if (!ConfigSettings.IsAzure())
                {
                    AllocateLicensesForOnPremesisTenant(tenant);
                    performCleanLicenses = false;
                }
            }
            catch (DuplicateNameException ex)
            {
                // A DuplicateNameException is reported as TenantAlreadyExists, after the same
                // new-tenant license cleanup as the general catch.
                if (performCleanLicenses && !isUpdate)
                {
                    UNRegisterTenantLicense(tenant);
                    Logger.LogMessage("AddTenant() :: Duplicate Name Exception ....Cleaning Licenses ", LogCategory.Trace);
                }
                throw ExceptionHandler.CreateUserException(ErrorCode.TenantAlreadyExists, ex);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("ActivateAllLicensesForTenant() :: Exception ....: " + ex.Message, LogCategory.Trace);
                if (performCleanLicenses && !isUpdate)
                {
                    Logger.LogMessage("AddTenant() :: Exception while creating database....so Cleaning Licenses ", LogCategory.Trace);
                    UNRegisterTenantLicense(tenant);
                }
                // Other exceptions are rethrown through ProcessExceptionAsFault, the same call
                // AddTenantToDatacenterDatabase uses, not the SafeProcessExceptionAsFault used by
                // the read methods.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            Logger.LogMessage("ActivateAllLicensesForTenant() :: Activated all the Licesenses for this Tenant in KTA ....", LogCategory.Trace);
        }

        /// <summary>
        /// Validates the session, then returns the logon notification settings from TenantReader;
        /// errors become faults.
        /// </summary>
        public LogonNotification GetNotificationSettings(string sessionId)
        {
            LogonNotification logonNotification = new LogonNotification();
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                TenantReader reader = new TenantReader();
                logonNotification = reader.GetNotificationSettings();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return logonNotification;
        }

        /// <summary>
        /// Validates the session, then returns the auto-upgrade configuration from TenantReader;
        /// errors become faults.
        /// </summary>
        public AutoUpgradeConfiguration GetAutoUpgradeConfiguration(string sessionId)
        {
            AutoUpgradeConfiguration upgradeConfiguration = new AutoUpgradeConfiguration();
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                TenantReader reader = new TenantReader();
                upgradeConfiguration = reader.GetAutoUpgradeConfiguration();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return upgradeConfiguration;
        }

        /// <summary>
        /// Builds connection info from the configuration entity for this tenant and server. The
        /// password always comes from that first entity. With Windows database authentication, only
        /// the connection string is replaced, taken from the entity built for the "Live"
        /// environment.
        /// </summary>
        public TenantConnectionInfo GetTenantConnectionInfo(string sessionId, Tenant tenant, TenantDBServer tenantDBServer)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
            TenantConnectionInfo tenantConnectionInfo = new TenantConnectionInfo();
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                ConfigurationEntity configurationEntity = GetConfigurationEntity(tenant, tenantDBServer);
                tenantConnectionInfo.TenantConnectionString = configurationEntity.TenantConnectionString;
                tenantConnectionInfo.TenantPassword = configurationEntity.DatabaseInformation.TenantSettings.TenantDBPassword;
                if (ApplicationSettings.IsDatabaseWindowsAuthentication)
                {
                    configurationEntity = GetConfigurationEntityForWindows(tenant, tenantDBServer, "Live");
                    tenantConnectionInfo.TenantConnectionString = configurationEntity.TenantConnectionString;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenantConnectionInfo;
        }

        /// <summary>
        /// Runs capture database scripts through MultiTenancyDBInstaller, either for the live
        /// environment or for one named additional environment. It uses the caller's connection
        /// info. If a failure is not a DuplicateNameException, it tries to delete the tenant
        /// environment, ignores errors from that cleanup and rethrows the original failure.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public void ExecuteCaptureDatabaseScripts(string sessionId, TenantConnectionInfo tenantConnectionInfo, Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
        {
            ArgumentValidator.ValidateForNotNull("tenantConnectionInfo", tenantConnectionInfo);
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            ArgumentValidator.ValidateForNotNull("tenantDBServer", tenantDBServer);
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                ConfigurationEntity configurationEntity = GetConfigurationEntityForCaptureDatabaseScripts(tenant, tenantDBServer);
                // The caller's password and connection string override the values held in the
                // freshly built configuration entity.
                configurationEntity.DatabaseInformation.TenantSettings.TenantDBPassword = tenantConnectionInfo.TenantPassword;
                configurationEntity.TenantConnectionString = tenantConnectionInfo.TenantConnectionString;
                // The comparison with "live" is ordinal and case-sensitive, here and below, so
                // only the exact string "live" counts as live. For other environments, when the
                // tenant has no connection string, the stored password and connection string are
                // fetched and written to both the tenant and the entity.
                if (environmentName != "live" && string.IsNullOrEmpty(tenant.ConnectionString))
                {
                    tenantConnectionInfo = GetTenantDBPassword(tenant.Identity, tenantConnectionInfo);
                    tenant.ConnectionString = tenantConnectionInfo.TenantConnectionString;
                    configurationEntity.DatabaseInformation.TenantSettings.TenantDBPassword = tenantConnectionInfo.TenantPassword;
                    configurationEntity.TenantConnectionString = tenantConnectionInfo.TenantConnectionString;
                }
                Logger.LogMessage("Before ExecuteCaptureDatabaseScripts", LogCategory.Trace);

                if (environmentName == "live")
                {
                    MultiTenancyDBInstaller.ExecuteCaptureDatabaseScripts(configurationEntity, false, environmentName, string.Empty);
                }
                else
                {
                    // When no additional environment has this exact name, no scripts run and the
                    // method returns normally.
                    TenantEnvironment found = tenant.TenantData.AdditionalEnvironments.Find(
                                       delegate (TenantEnvironment targetTenant)
                                       {
                                           return targetTenant.EnvironmentIdentity.Name == environmentName;
                                       });
                    if (found != null)
                    {
                        // The database name falls back to empty when DatabaseToUse is null, and
                        // becomes empty when it equals "Production" in any casing. For example,
                        // "PRODUCTION" gives "" and "Test" gives "Test".
                        string databaseName = found.DatabaseToUse?.Name ?? string.Empty;
                        databaseName = string.Compare(databaseName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : databaseName;
                        MultiTenancyDBInstaller.ExecuteCaptureDatabaseScripts(configurationEntity,
                            found.SeparateDatabase, environmentName, databaseName);
                    }
                }
                Logger.LogMessage("After ExecuteCaptureDatabaseScripts", LogCategory.Trace);
            }
            catch (DuplicateNameException ex)
            {
                // A DuplicateNameException is rethrown without the environment deletion done for
                // other errors.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            catch (Exception ex)
            {
                try
                {
                    Logger.LogMessage("ExecuteCaptureDatabaseScripts() :: Exception while creating database....so Dropping Tenant Database", LogCategory.Trace);
                    // Errors from this cleanup are logged and swallowed, so the caller receives
                    // the original exception rather than the cleanup error.
                    InternalDeleteTenantEnvironment(tenant, tenantDBServer, environmentName, false);
                }
                catch (Exception)
                {
                    Logger.LogMessage("ExecuteCaptureDatabaseScripts() :: Exception while cleaning the database.... Do Nothing", LogCategory.Trace);
                }
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            finally
            {
                // Cleared on every exit path, like in GetTenant, so request-scoped names do not
                // outlive this call.
                HttpContext.Current.Items["Environment Name"] = null;
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Deployment Name"] = null;
            }
        }

        /// <summary>
        /// Writes the tenant record through TenantWriter, using the resource identity returned by
        /// session validation, then removes caches for a multi-tenant deployment. It returns
        /// tenant.Identity as read before the try. Its finally clears only the environment and
        /// tenant entries, not the deployment name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public TenantIdentity AddTenantToDatacenterDatabase(string sessionId, Tenant tenant)
        {
            ArgumentValidator.ValidateForNotNull("tenant", tenant);
            TenantIdentity tenantIdentity = tenant.Identity;
            TenantWriter writer = new TenantWriter();

            try
            {
                ResourceIdentity resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The ResourceIdentity returned by validation has its Name overwritten before
                // being passed to AddTenant.
                resource.Name = "TaldeRo";
                writer.AddTenant(tenant, resource);
                // Caches are removed only after AddTenant returns; if the write throws, this step
                // is skipped.
                RemoveCachesForMultiTenantDeployment(tenant);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("AddTenantToDatacenterDatabase() :: Exception (after DB creation)... : " + ex.Message, LogCategory.Trace);
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            finally
            {
                HttpContext.Current.Items["Environment Name"] = null;
                HttpContext.Current.Items["Tenant Code"] = null;
            }
            Logger.LogMessage("AddTenant() :: Tenant Added to DataCenter Tenant table  successfully .", LogCategory.Trace);
            return tenantIdentity;
        }

        #region UpgradeTenant Methods

        /// <summary>
        /// Validates each tenant for upgrade and collects the tenants still eligible together with
        /// the distinct database servers. It decrypts those servers, then creates upgrade actions.
        /// The per-tenant results are returned either way.
        /// </summary>
        public TenantUpgradeResultCollection UpgradeTenants(string sessionId, TenantUpgradeDetails tenantUpgradeDetails)
        {
            TenantUpgradeResultCollection tenantUpgradeResults = new TenantUpgradeResultCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantUpgradeDetails", tenantUpgradeDetails);
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // Stores a fixed value in the current AppDomain before any upgrade work; AppDomain
                // data stays for the lifetime of the domain, not just this call.
                AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", "d86c87abe4a71948");
                string deploymentType = string.Empty;
                // The deployment name of the first entry is used for the whole batch.
                deploymentType = tenantUpgradeDetails.TenantUpgradeDataCollection[0].DeploymentName;
                TenantCollection tenantCollection = new TenantCollection();

                Logger.LogMessage("Start ValidateTenantsForUpgrade : ", LogCategory.Trace);
                tenantUpgradeResults = ValidateTenantsForUpgrade(tenantUpgradeDetails);
                Logger.LogMessage("End ValidateTenantsForUpgrade : ", LogCategory.Trace);
                if (tenantUpgradeResults != null && tenantUpgradeResults.Count > 0)
                {
                    TenantDBServerCollection tenantDBServerCollection = new TenantDBServerCollection();
                    foreach (TenantUpgradeResult tenantUpgradeResult in tenantUpgradeResults)
                    {
                        // Only results with a null, empty or whitespace LiveDeploymentResult add
                        // their tenant. Every result, including skipped ones, still contributes
                        // its database server below.
                        if (string.IsNullOrWhiteSpace(tenantUpgradeResult.LiveDeploymentResult))
                        {
                            tenantCollection.Add(tenantUpgradeResult.Tenant);
                        }
                        // Servers are deduplicated by TenantServerIdentity.Id, so SingleOrDefault
                        // sees at most one match. Example: results on servers 5, 5 and 7 leave the
                        // collection with servers 5 and 7.
                        var existingTenant = tenantDBServerCollection.SingleOrDefault(item => item.TenantServerIdentity.Id == tenantUpgradeResult.TenantDBServer.TenantServerIdentity.Id);
                        if (existingTenant == null) // No tenant for this server exist
                        {
                            tenantDBServerCollection.Add(tenantUpgradeResult.TenantDBServer);
                        }
                    }
                    Logger.LogMessage("Start DecryptTenantDBServers : ", LogCategory.Trace);
                    // Decryption is done once per distinct server, before the collection is handed
                    // to action creation.
                    DecryptTenantDBServers(tenantDBServerCollection);
                    Logger.LogMessage("End DecryptTenantDBServers : ", LogCategory.Trace);
                    // If any single result is synchronous, the whole batch takes the synchronous
                    // path.
                    if (tenantUpgradeResults.FirstOrDefault(item => item.IsSynchronousUpgrade) != null)
                    {
                        CreateSynchronousTenantActionForUpgrade(tenantCollection, tenantDBServerCollection, tenantUpgradeResults, deploymentType, tenantUpgradeDetails.UpgradeScriptOption);
                    }
                    else
                    {
                        CreateAsynchronousTenantActionsForUpgrade(tenantCollection, tenantDBServerCollection, tenantUpgradeResults, deploymentType, tenantUpgradeDetails.UpgradeScriptOption);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            return tenantUpgradeResults;
        }

        /// <summary>
        /// Forces IsZeroDowntimeUpgrade to true, loads the tenant, computes its upgrade result and,
        /// when that result is not null, creates the action and runs the upgrade. Unlike the other
        /// methods it never rethrows. A failure, including a session validation failure, is written
        /// to LiveDeploymentResult and the result object is returned.
        /// </summary>
        public TenantUpgradeResult UpgradeTenantWithZeroDowntimeForOPMT(string sessionId, TenantUpgradeData tenantUpgradeData, string productVersion)
        {
            TenantUpgradeResult tenantUpgradeResult = new TenantUpgradeResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantUpgradeData", tenantUpgradeData);
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                tenantUpgradeData.IsZeroDowntimeUpgrade = true;
                Logger.LogMessage("#### Start UpgradeTenantWithZeroDowntimeForOPMT : ", LogCategory.Trace);
                Logger.LogMessage("UpgradeScriptOption : " + tenantUpgradeData.UpgradeScriptOption.ToString(), LogCategory.Trace);
                TenantReader reader = new TenantReader();
                Logger.LogMessage("Start GetTenant from UpgradeTenantWithZeroDowntimeForOPMT: ", LogCategory.Trace);
                Tenant tenant = reader.GetTenant(tenantUpgradeData.TenantIdentity);
                Logger.LogMessage("end GetTenant from UpgradeTenantWithZeroDowntimeForOPMT: ", LogCategory.Trace);
                Logger.LogMessage("Start GetTenantUpgradeResult : ", LogCategory.Trace);
                tenantUpgradeResult = GetTenantUpgradeResult(tenant, tenantUpgradeData, productVersion);
                Logger.LogMessage("End GetTenantUpgradeResult : ", LogCategory.Trace);
                // A null upgrade result means nothing is executed, and null is returned to the
                // caller.
                if (tenantUpgradeResult != null)
                {
                    CreateActionAndExecuteUpgradeTenant(sessionId, tenant, tenantUpgradeResult, tenantUpgradeData);
                }
            }
            catch (Exception ex)
            {
                tenantUpgradeResult.LiveDeploymentResult = ex.Message;
                Logger.LogMessage("UpgradeTenantWithZeroDowntimeForOPMT with exception : " + ex.ToString(), LogCategory.Trace);
            }
            Logger.LogMessage("#### End UpgradeTenantWithZeroDowntimeForOPMT : ", LogCategory.Trace);
            return tenantUpgradeResult;
        }

        #region Methods used at DC Workers

        /// <summary>
        /// Worker-side step that uses only the first entry of the collection. It reads the stored
        /// tenant action for that identity and takes its NewTenantData, filling in a missing
        /// connection string. It then runs the production or additional-environment upgrade and
        /// deletes the action while updating status. Errors are recorded in tenantUpgradeInfo, not
        /// rethrown. The finally always updates the action, adds a worker task and clears
        /// TenantWorkerSettings.DeploymentName.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public void ExecuteUpgradeTenant(string sessionId, TenantUpgradeDataCollection tenantUpgradeDataCollection)
        {
            ArgumentValidator.ValidateForNotNull("tenantUpgradeDataCollection", tenantUpgradeDataCollection);

            TenantAction tenantAction = null;
            TenantUpgradeInfo tenantUpgradeInfo = new TenantUpgradeInfo();
            // Taken before the try, so an error here is not captured into tenantUpgradeInfo.
            TenantUpgradeData tenantUpgradeData = tenantUpgradeDataCollection[0];
            string deploymentName = tenantUpgradeData.DeploymentName;
            try
            {
                Logger.LogMessage("Start of tenantService.ExecuteUpgradeTenant() - EUT", LogCategory.Trace);
                ResourceIdentity resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                TenantActionReader reader;
                reader = new TenantActionReader();
                Logger.LogMessage("Before reader.GetTenantAction - EUT", LogCategory.Trace);

                tenantAction = reader.GetTenantActionForDeploymentType(tenantUpgradeData.TenantIdentity);

                Tenant tenant = tenantAction.NewTenantData;
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                TenantReader tenantReader = new TenantReader();
                // The connection string is read from TenantReader only when the action's tenant
                // has none.
                if (string.IsNullOrEmpty(tenant.ConnectionString))
                {
                    tenant.ConnectionString = tenantReader.GetTenantConnectionString(tenant.Identity);
                }
                Logger.LogMessage("IgnoreWorkerTasks : " + ApplicationSettings.IgnoreWorkerTasks.ToString(), LogCategory.Trace);
                // When IgnoreWorkerTasks is set, the upgrade is forced to zero-downtime mode, the
                // same flag the OPMT method always sets.
                if (ApplicationSettings.IgnoreWorkerTasks)
                {
                    tenantUpgradeData.IsZeroDowntimeUpgrade = true;
                }
                Logger.LogMessage("Before GetConfigurationEntityForUpgrade() - EUT", LogCategory.Trace);
                // An exact, case-sensitive match on "Production" picks the production path; any
                // other name goes to the additional-environment upgrade.
                if (deploymentName == "Production")
                {
                    tenantUpgradeInfo = ExecuteProductionEnvUpgrade(tenantAction, tenant, tenantUpgradeData);
                }
                else
                {
                    tenantUpgradeInfo = ExecuteAdditionalEnvUpgrade(tenantAction, tenant, tenantUpgradeData);
                }
                DeleteTenantActionAndUpdateStatus(tenantAction, tenantUpgradeData, tenantUpgradeInfo, tenant, resource);
            }
            catch (Exception ex)
            {
                tenantUpgradeInfo.Result = ex.Message;
                tenantUpgradeInfo.IsTenantUpgradeFailed = true;
                // The fault returned here is not thrown. Control continues to the finally and the
                // method returns normally, with the failure visible only through
                // tenantUpgradeInfo.
                ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
            finally
            {
                // Runs after success or failure. tenantAction is still null if reading it failed,
                // and it is passed on as is.
                UpdateActionAndAddWorkerTask(tenantUpgradeDataCollection, tenantAction, tenantUpgradeInfo, tenantUpgradeData.DeploymentName);
                TenantWorkerSettings.DeploymentName = null;
            }
            Logger.LogMessage("End of ExecuteUpgradeTenant()", LogCategory.Trace);
        }

        #endregion Methods used at DC Workers

        #endregion UpgradeTenant Methods
    }
}
