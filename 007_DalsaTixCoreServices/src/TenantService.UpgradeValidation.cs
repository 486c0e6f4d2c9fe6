/*
 * Validates tenants before a database upgrade and manages each tenant's blob containers and
 * per-deployment statuses. ValidateTenantsForUpgrade matches each requested tenant against the
 * stored tenants and hands it to GetTenantUpgradeResult, which delegates the checks to
 * CheckIsTenantValidForUpgrade. That method runs its checks in order: product version, tenant
 * status, database version (ValidateTenantVersion), upgrade script option, then cache removal. The
 * first check that fails returns a message in ValidationResult, and an empty message means the
 * deployment may be upgraded. A deployment named "Production" maps to the "live" environment; any
 * other name selects the additional environments whose AssociatedDeploymentName matches it
 * case-insensitively.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using System.Text;
    using System.Web;
    using System.Web.Configuration;
    using Galtarix.CEBPM.DataLayer;
    using Common;
    using Common.Configuration;
    using Common.CustomAttributes;
    using Common.ErrorHandling;
    using Common.Logging;
    using Common.Security;
    using Core.Tenants;
    using DalsaTix.Integration.Common;
    using Galtarix.TaldeRo.Install.Common;
    using Model;
    using Model.Capture;
    using Model.Enumerations;
    using Model.Interfaces.Services;
    using Model.Tenants;
    using Strings = Agility.Common.Strings;
    using StringName = Agility.Common.StringName;
    using Export;

    public partial class TenantService : DefaultServiceBehavior, ITenantService
    {
        /// <summary>
        /// Deletes the tenant's containers only when running on Azure or when a blob storage type
        /// is configured. On Azure, storage settings are built from the tenant's own storage
        /// account; otherwise the global capture settings are used. Any exception is logged at
        /// Information level and swallowed, so a failed deletion never stops the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "its needed")]
        private void DeleteContainerForTenantBasedOnDeployment(Model.Tenants.Tenant tenant, string deployment)
        {
            try
            {
                if (ConfigSettings.IsAzure() || GlobalSettings.GetBlobStorageType != BlobStorageType.None)
                {
                    // Set by exactly one of the two branches below.
                    var globalConfiguration = string.Empty;

                    if (ConfigSettings.IsAzure())
                    {
                        globalConfiguration = this.GetAzureTenantCaptureStorageSettings(tenant);
                    }
                    else
                    {
                        globalConfiguration = GlobalSettings.GetCaptureGlobalSettings();
                    }

                    // TenantData is passed by ref, so GetMultitenantApi may replace or update it.
                    var tenantData = new Galtarix.CEBPM.DataLayer.TenantData(tenant.Identity.Id, tenant.Identity.Code, deployment);
                    // The using block disposes the storage API even when DeleteContainers throws;
                    // that exception is then caught below.
                    using (var cloudStorageApi = CloudStorageApi.GetMultitenantApi(ref tenantData, globalConfiguration, null))
                    {
                        cloudStorageApi.DeleteContainers();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Exception DeleteContainerForTenantBasedOnDeployment : For Tenant" +
                                          tenant.Identity.Code + "Environment:" + deployment + ex.Message.ToString(),
                                          LogCategory.Information);
            }
        }

        /// <summary>
        /// Creates a blob container for the tenant in the named environment when a blob storage
        /// type is configured. Unlike the delete path, it always uses the global capture settings
        /// and lets exceptions propagate.
        /// </summary>
        private void CreateContainerForTenantBasedOnDeployment(Model.Tenants.Tenant tenant, string environmentName)
        {
            // Records whether this method added the environment name, so that only its own entry
            // is cleared afterwards.
            bool addTempEnvironmentNameInContext = false;
            // An environment name already placed in the request items by a caller is kept, not
            // overwritten.
            if (HttpContext.Current.Items["Environment Name"] == null)
            {
                HttpContext.Current.Items["Environment Name"] = environmentName;
                addTempEnvironmentNameInContext = true;
            }

            if (GlobalSettings.GetBlobStorageType != BlobStorageType.None)
            {
                var tenantData = new Galtarix.CEBPM.DataLayer.TenantData(tenant.Identity.Id, tenant.Identity.Code, environmentName);
                using (var cloudStorageApi = CloudStorageApi.GetMultitenantApi(ref tenantData, GlobalSettings.GetCaptureGlobalSettings(), null))
                {
                    cloudStorageApi.CreateContainer();
                }
            }

            // Clears the entry only when this method set it, so a caller's value stays in place
            // for the rest of the request.
            if (addTempEnvironmentNameInContext)
            {
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        /// <summary>
        /// Builds capture storage settings holding a single Azure blob entry with Id "1" and the
        /// tenant's storage account connection string, then serializes them to XML.
        /// DeleteContainerForTenantBasedOnDeployment passes this XML to the storage API in place of
        /// the global settings when running on Azure.
        /// </summary>
        private string GetAzureTenantCaptureStorageSettings(Model.Tenants.Tenant tenant)
        {
            var captureStorage = new CaptureStorageSettings();

            var settings = new BlobStorageSettings();
            settings.Id = Convert.ToString((short)1, CultureInfo.InvariantCulture);
            settings.StorageType = BlobStorageType.AzureBlob;
            settings.AzureSettings.AccountConnectionString = tenant.StorageAccount.ConnectionString;
            captureStorage.BlobStorageSettings.Add(settings);

            return captureStorage.ConvertToXml();
        }

        /// <summary>
        /// Update tenant status in the database
        /// </summary>
        /// <param name="tenant">tenant</param>
        /// <param name="tenantStatus">tenant status</param>
        /// <param name="deploymentName">deploymentName</param>
        private void InternalUpdateTenantStatus(Model.Tenants.Tenant tenant, short tenantStatus, string deploymentName)
        {
            // This comparison is case-sensitive, unlike the environment match below. For example,
            // "production" would be treated as an additional deployment name and would not update
            // "live".
            if (deploymentName == "Production")
            {
                this.InternalUpdateTenantEnvironmentStatus(tenant, tenantStatus, "live", false);
            }
            else
            {
                // Every matching environment is updated, not just the first. An unknown deployment
                // name updates nothing.
                foreach (var environment in tenant.TenantData.AdditionalEnvironments)
                {
                    if (string.Compare(environment.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.InternalUpdateTenantEnvironmentStatus(tenant, tenantStatus, environment.EnvironmentIdentity.Name, false);
                    }
                }
            }
        }

        /// <summary>
        /// This method takes tenant and environment and marks the task accordingly.
        /// </summary>
        /// <param name="tenant">tenant</param>
        /// <param name="environment">Tenant Environemnt</param>
        /// <param name="tenantConnectionString">tenant connection</param>
        /// <param name="tenantStatus">Tenant Status</param>
        private void UpdateTenantEnvironmentWorkerTaskStatus(Model.Tenants.Tenant tenant, string environment, string tenantConnectionString, short tenantStatus)
        {
            // Resolves the schema for the environment and writes the worker task status through
            // TenantWriter.
            TenantWriter tenantWriter = new TenantWriter();
            TenantEnvironment tenentEnv = null;
            // "live" resolves to a null environment. SingleOrDefault also returns null when no
            // environment has the name, so an unknown name is handled the same way as live. It
            // throws if two environments share the name.
            if (environment != "live")
            {
                tenentEnv = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environment);
            }

            String schema = this.GetSchemaBasedTenantConnectionString(tenantConnectionString, tenentEnv);
            tenantWriter.UpdateTenantEnvironmentWorkerTaskStatus(schema, tenantStatus);
        }

        /// <summary>
        /// Deletes user sessions in the environment's schema. The environment is resolved exactly
        /// as in UpdateTenantEnvironmentWorkerTaskStatus.
        /// </summary>
        private void DeleteTenantEnvironmentUserSessions(Model.Tenants.Tenant tenant, string environment, string tenantConnectionString)
        {
            TenantWriter tenantWriter = new TenantWriter();
            TenantEnvironment tenentEnv = null;
            if (environment != "live")
            {
                tenentEnv = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environment);
            }

            String schema = this.GetSchemaBasedTenantConnectionString(tenantConnectionString, tenentEnv);
            tenantWriter.DeleteUserSessions(schema);
        }

        /// <summary>
        /// Decrypts the passwords of every server in the collection in place.
        /// </summary>
        private void DecryptTenantDBServers(TenantDBServerCollection tenantDBServers)
        {
            foreach (TenantDBServer tenantDBServer in tenantDBServers)
            {
                this.DecryptTenantDBServer(tenantDBServer);
            }
        }

        /// <summary>
        /// Overwrites both passwords with their decrypted values, so it expects values that are
        /// still encrypted. The salt is derived from the server's identity Id and combined with the
        /// application AES key; the same salt decrypts both passwords.
        /// </summary>
        private void DecryptTenantDBServer(TenantDBServer tenantDBServer)
        {
            string aesHashKey = PasswordEncryption.GetAesSaltValue(tenantDBServer.TenantServerIdentity.Id);
            tenantDBServer.DBCreatorPassword = PasswordEncryption.Decrypt(tenantDBServer.DBCreatorPassword, aesHashKey, ApplicationSettings.AesKey);
            tenantDBServer.LoginCreatorPassword = PasswordEncryption.Decrypt(tenantDBServer.LoginCreatorPassword, aesHashKey, ApplicationSettings.AesKey);
        }

        /// <summary>
        /// Loads all tenants and validates each requested one for upgrade. Requested tenants that
        /// are not found, and tenants whose validation returns null (no environment matches the
        /// deployment), are left out of the results. Any exception is logged and rethrown as a
        /// fault.
        /// </summary>
        private TenantUpgradeResultCollection ValidateTenantsForUpgrade(TenantUpgradeDetails tenantUpgradeDetails)
        {
            try
            {
                Logger.LogMessage("Inside ValidateTenantsForUpgrade() ", LogCategory.Information);

                TenantUpgradeResultCollection tenantUpgradeResults = new TenantUpgradeResultCollection();
                TenantCollection tenants = new TenantReader().GetTenants();
                TenantCollection tenantsToUpgrade = new TenantCollection();

                foreach (TenantUpgradeData tenantUpgradeData in tenantUpgradeDetails.TenantUpgradeDataCollection)
                {
                    // SingleOrDefault throws if two stored tenants share an Id. That exception is
                    // turned into a fault by the catch below.
                    Model.Tenants.Tenant tenant = tenants.SingleOrDefault(item => item.Identity.Id == tenantUpgradeData.TenantIdentity.Id);
                    if (tenant != null)
                    {
                        // Copies the request-wide script option onto each tenant's data, so
                        // CheckIsTenantValidForUpgrade compares every tenant against the same
                        // requested option.
                        tenantUpgradeData.UpgradeScriptOption = tenantUpgradeDetails.UpgradeScriptOption;
                        Logger.LogMessage("Before GetTenantUpgradeResult() for code:" + tenant.Identity.Code, LogCategory.Information);

                        var tenantUpgradeResult = this.GetTenantUpgradeResult(tenant, tenantUpgradeData, tenantUpgradeDetails.ProductVersion);

                        Logger.LogMessage("After GetTenantUpgradeResult() for code:" + tenant.Identity.Code, LogCategory.Information);
                        if (tenantUpgradeResult != null)
                        {
                            // An empty message means validation passed. Only passing results get
                            // the Tenant object attached; failing results still carry their
                            // identity, statuses and message.
                            if (string.IsNullOrWhiteSpace(tenantUpgradeResult.LiveDeploymentResult))
                            {
                                tenantUpgradeResult.Tenant = tenant;
                                tenantsToUpgrade.Add(tenant);
                            }
                            // The DB server is attached to every returned result, whether it
                            // passed or failed.
                            tenantUpgradeResult.TenantDBServer = tenantUpgradeData.TenantDBServer;
                            tenantUpgradeResults.Add(tenantUpgradeResult);
                        }
                    }
                }

                return tenantUpgradeResults;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Validate Exception :" + ex.ToString(), LogCategory.Information);
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Wraps the validation outcome in a result carrying the tenant's identity and a shallow
        /// copy of its statuses. When validation passes, the targeted deployment is marked
        /// UpgradeInProgress in that copy only; nothing is written to the database here.
        /// </summary>
        private TenantUpgradeResult GetTenantUpgradeResult(Model.Tenants.Tenant tenant, TenantUpgradeData tenantUpgradeData, string compatibleProductVersion)
        {
            TenantUpgradeResult tenantUpgradeResult = new TenantUpgradeResult();
            tenantUpgradeResult.TenantStatuses = tenant.TenantStatuses.ShallowCopy();
            tenantUpgradeResult.TenantIdentity = tenant.Identity;

            Logger.LogMessage("GetTenantUpgradeResult: Production ", LogCategory.Information);

            TenantUpgradeResult result = this.CheckIsTenantValidForUpgrade(tenant, compatibleProductVersion, tenantUpgradeData);

            // A null result means no additional environment matched the deployment name, and the
            // caller then skips the tenant.
            if (result != null)
            {
                if (string.IsNullOrWhiteSpace(result.ValidationResult))
                {
                    if (tenantUpgradeData.DeploymentName == "Production")
                    {
                        tenantUpgradeResult.TenantStatuses.LiveStatus = TenantStatus.UpgradeInProgress;
                    }
                    else
                    {
                        // Every environment status whose associated deployment matches is marked,
                        // mirroring InternalUpdateTenantStatus.
                        foreach (var environment in tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses)
                        {
                            if (string.Compare(environment.AssociatedDeploymentName, tenantUpgradeData.DeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                environment.Status = TenantStatus.UpgradeInProgress;
                            }
                        }
                    }
                }
            }
            else
            {
                return null;
            }

            // The message is stored in LiveDeploymentResult for non-Production deployments too.
            // ValidateTenantsForUpgrade treats it as the pass or fail flag.
            tenantUpgradeResult.LiveDeploymentResult = result.ValidationResult;
            tenantUpgradeResult.IsSynchronousUpgrade = result.IsSynchronousUpgrade;
            return tenantUpgradeResult;
        }

        /// <summary>
        /// Returns a result whose ValidationResult is empty when the upgrade may proceed, or null
        /// when the requested deployment has no matching environment. The defaults below describe
        /// the Production deployment and its live schema. A non-Production deployment whose tenant
        /// has no additional environments keeps these defaults and is checked as Production.
        /// </summary>
        private TenantUpgradeResult CheckIsTenantValidForUpgrade(Model.Tenants.Tenant tenant, string compatibleProductVersion, TenantUpgradeData tenantUpgradeData)
        {
            Logger.LogMessage("CheckIsTenantValidForUpgrade() for code:" + tenant.Identity.Code, LogCategory.Information);
            TenantUpgradeResult result = new TenantUpgradeResult();
            TenantStatus currentTenantStatus = tenant.TenantStatuses.LiveStatus;
            string schema = "live";
            string deploymentName = "Production";
            TenantEnvironment tenentEnv = null;
            if (tenantUpgradeData.DeploymentName != "Production" && tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                // When several environments match, the first one is used for the status, schema
                // and display name.
                List<TenantEnvironment> tenantEnvironments = tenant.TenantData.AdditionalEnvironments.FindAll(x => string.Compare(x.AssociatedDeploymentName, tenantUpgradeData.DeploymentName, StringComparison.OrdinalIgnoreCase) == 0);

                if (tenantEnvironments != null && tenantEnvironments.Count > 0)
                {
                    tenentEnv = tenantEnvironments[0];
                    currentTenantStatus = tenentEnv.Status;
                    // The environment name doubles as the schema name and as the label prefixed to
                    // messages.
                    schema = tenentEnv.EnvironmentIdentity.Name;
                    deploymentName = tenentEnv.EnvironmentIdentity.Name;
                }
                else
                {
                    return null;
                }

                Logger.LogMessage("CheckIsTenantValidForUpgrade() currentTenantStatus For code:" + tenant.Identity.Code + " : " + currentTenantStatus.ToString(), LogCategory.Information);
            }

            if (ApplicationSettings.IsDatabaseWindowsAuthentication)
            {
                // Under Windows authentication the schema is always "dbo", replacing "live" or the
                // environment name. ValidateTenantVersion then reads versions from that schema.
                schema = "dbo";
            }

            // The running assembly version must equal the product version sent with the request;
            // they are compared case-insensitively.
            if (string.Compare(GetAssemblyVersion(), compatibleProductVersion, StringComparison.OrdinalIgnoreCase) != 0)
            {
                result.ValidationResult = deploymentName + " : " + tenantUpgradeData.DeploymentName + " " + Strings.GetString(StringName.UpgradedLogInfoVersionError);
                return result;
            }

            // Upgradable statuses differ by mode. On-premise multitenant without zero-downtime
            // upgrade accepts Offline, Active or UpgradeError. Every other case also accepts New
            // and Preload.
            if (ApplicationSettings.IsOnPremiseMultitenantDeployment && !tenantUpgradeData.IsZeroDowntimeUpgrade)
            {
                if (currentTenantStatus != TenantStatus.Offline
                        && currentTenantStatus != TenantStatus.Active
                        && currentTenantStatus != TenantStatus.UpgradeError)
                {
                    result.ValidationResult = deploymentName + " : " + Strings.GetString(StringName.TenantStatusIsNotInOfflineOrActiveModeCantUpgrade);
                    return result;
                }
            }
            else
            {
                if (currentTenantStatus != TenantStatus.Offline
                       && currentTenantStatus != TenantStatus.Active
                       && currentTenantStatus != TenantStatus.New
                        && currentTenantStatus != TenantStatus.Preload
                       && currentTenantStatus != TenantStatus.UpgradeError)
                {
                    result.ValidationResult = deploymentName + " : " + Strings.GetString(StringName.TenantStatusIsNotInOfflineOrActiveModeCantUpgrade);
                    return result;
                }
            }

            // This replaces the result object, so IsSynchronousUpgrade set by
            // ValidateTenantVersion is carried through to the return below.
            result = this.ValidateTenantVersion(tenant, schema, tenantUpgradeData.DeploymentName);
            Logger.LogMessage("after ValidateTenantVersion Result :" + result.ValidationResult, LogCategory.Information);
            if (!string.IsNullOrWhiteSpace(result.ValidationResult))
            {
                return result;
            }

            // The tenant's recorded script option comes from live by default, or from the matched
            // environment for other deployments. It must equal the requested option.
            UpgradeScriptOption upgradeScriptOption = tenant.TenantStatuses.LiveUpgradeStatus;
            if (tenantUpgradeData.DeploymentName != "Production" && tenentEnv != null)
            {
                upgradeScriptOption = tenentEnv.UpgradeStatus;
            }

            string upgradeOptionString = string.Empty;
            // The message is chosen by the requested option. A Default request gets the
            // Default-mismatch text; any other option gets the Split-mismatch text.
            if (tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.Default)
            {
                upgradeOptionString = Strings.GetString(StringName.LongUpgradeDefaultOptionMismatch);
            }
            else
            {
                upgradeOptionString = Strings.GetString(StringName.LongUpgradeSplitOptionMismatch);
            }

            // Unlike the other messages, this prefix is upper-cased and ends with a newline.
            if (upgradeScriptOption != tenantUpgradeData.UpgradeScriptOption)
            {
                result.ValidationResult = deploymentName.ToUpper(CultureInfo.InvariantCulture) + " : " + upgradeOptionString + "\n";
                return result;
            }

            // Caches are removed only after every check has passed. Errors of the shared
            // SystemException type become validation failures; other exception types propagate.
            try
            {
                Logger.LogMessage("RemoveCachesForMultiTenantDeployment() for code:" + tenant.Identity.Code, LogCategory.Information);
                this.RemoveCachesForMultiTenantDeployment(tenant);
            }
            catch (Common.ErrorHandling.SystemException syex)
            {
                // For this error code the message is looked up with ErrorStrings.GetErrorString
                // instead of taken from the exception.
                if ((int)syex.ErrorCode == -2147198939)
                {
                    string msg = ErrorStrings.GetErrorString(syex.ErrorCode);
                    result.ValidationResult = AgilityConstants.UpgradeFailed + " " + msg;
                    return result;
                }

                // There is no return here, but the method returns this same result right after, so
                // the outcome matches the early return above.
                result.ValidationResult = AgilityConstants.UpgradeFailed + " " + syex.Message;
            }

            return result;
        }

        private TenantUpgradeResult ValidateTenantVersion(Model.Tenants.Tenant tenant, string schema, string deploymentName)
        {
            Logger.LogMessage("ValidateTenantVersion() for code:" + tenant.Identity.Code, LogCategory.Information);
            TenantUpgradeResult result = new TenantUpgradeResult();
            TenantReader tenantReader = new TenantReader();
            string connectionString = tenant.ConnectionString;
            if (deploymentName == "Production")
            {
                // Production uses the schema-based connection string with a null environment.
                // Other deployments use the first matching environment, or keep the raw tenant
                // connection string when none matches.
                connectionString = this.GetSchemaBasedTenantConnectionString(connectionString, null);
            }
            else
            {
                var tempEnv = tenant.TenantData.AdditionalEnvironments.FindAll(x => string.Compare(x.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0);
                if (tempEnv != null && tempEnv.Count > 0)
                {
                    connectionString = this.GetSchemaBasedTenantConnectionString(connectionString, tempEnv[0]);
                }
            }

            Logger.LogMessage("ValidateTenantVersion 1 :", LogCategory.Information);
            string productVersion = tenantReader.GetTaldeRoProductVersionBasedOnSchema(connectionString, schema);
            Logger.LogMessage("ValidateTenantVersion 2 :" + productVersion, LogCategory.Information);
            // When the product version read from the schema is not found in
            // ProductVersionRelatedHotFixes, the database version from the same schema is used
            // instead.
            if (AgilityConstants.ProductVersionRelatedHotFixes.IndexOf(productVersion) == -1)
            {
                productVersion = tenantReader.GetTaldeRoDatabaseVersionOnSchemaBased(connectionString, schema);
            }

            Logger.LogMessage("ValidateTenantVersion 3 :" + productVersion, LogCategory.Information);

            ProductVersionInfo version = DBHelper.GetProductVersionInfo(productVersion);
            ProductVersionInfo currentVersion = DBHelper.GetProductVersionInfo("2026.1.1.0.0");
            ProductVersionInfo lowestUpgradableVersion = DBHelper.GetProductVersionInfo("7.2.0.0");
            Logger.LogMessage("ValidateTenantVersion 4 :", LogCategory.Information);
            if (version.Compare(lowestUpgradableVersion) == ProductVersionComparisonResult.Equal)
            {
                this.RevertTenantStatusBasedOnDeployment(tenant, deploymentName);
                result.ValidationResult = Strings.GetString(StringName.UpgradeFrom_7_2_0_0_NotSupportUseIUCommandLine);
                return result;
            }

            Logger.LogMessage("ValidateTenantVersion 5 :", LogCategory.Information);
            // A version equal to the 2026.1.1.0.0 ceiling is not Greater, so it continues to the
            // checks below and is not reported as already upgraded.
            if (version.Compare(currentVersion) == ProductVersionComparisonResult.Greater)
            {
                this.RevertTenantStatusBasedOnDeployment(tenant, deploymentName);
                // The "live" schema is reported as "Production"; any other schema name, including
                // "dbo", is shown as it is.
                string env = schema == "live" ? "Production" : schema;
                result.ValidationResult = env + " : " + AgilityConstants.UpgradeNotNeeded + "\n";
                return result;
            }

            Logger.LogMessage("ValidateTenantVersion 6 :", LogCategory.Information);

            if (version.Compare(new ProductVersionInfo(7, 8, 0, 0)) == ProductVersionComparisonResult.Equal)
            {
                result.IsSynchronousUpgrade = true;
            }

            Logger.LogMessage("ValidateTenantVersion 7 :", LogCategory.Information);
            return result;
        }

        /// <summary>
        /// Restores a status after a version check rejects the upgrade. New, Preload and
        /// UpgradeError become New; every other status becomes Offline. For example, an Active live
        /// tenant becomes Offline.
        /// </summary>
        private void RevertTenantStatusBasedOnDeployment(Model.Tenants.Tenant tenant, string deploymentName)
        {
            // Case-sensitive, as in InternalUpdateTenantStatus. Production writes the live
            // environment.
            if (deploymentName == "Production")
            {
                TenantStatus newTenantStatus = TenantStatus.Offline;
                switch (tenant.TenantStatuses.LiveStatus)
                {
                    case TenantStatus.New:
                    case TenantStatus.Preload:
                    case TenantStatus.UpgradeError:
                        newTenantStatus = TenantStatus.New;
                        break;
                }

                this.InternalUpdateTenantEnvironmentStatus(tenant, (short)newTenantStatus, "live", false);
            }
            else
            {
                // Each environment whose associated deployment matches case-insensitively is
                // reverted from its own current status.
                foreach (var environment in tenant.TenantData.AdditionalEnvironments)
                {
                    if (string.Compare(environment.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        TenantStatus newTenantStatus = TenantStatus.Offline;
                        switch (environment.Status)
                        {
                            case TenantStatus.New:
                            case TenantStatus.Preload:
                            case TenantStatus.UpgradeError:
                                newTenantStatus = TenantStatus.New;
                                break;
                        }

                        this.InternalUpdateTenantEnvironmentStatus(tenant, (short)newTenantStatus, environment.EnvironmentIdentity.Name, false);
                    }
                }
            }
        }
    }
}
