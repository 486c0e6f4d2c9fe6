using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using Galtarix.CEBPM.DataLayer;
using Galtarix.TaldeRo.Install.Common;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// Tenant reads, licences and upgrade states that the TenantService operations share.
    /// </summary>
    public partial class TenantService
    {
        /// <summary>
        /// The tenant as stored in the data centre.
        /// </summary>
        private Tenant GetTenantInformation(TenantIdentity tenantIdentity)
        {
            return new TenantReader().GetTenant(tenantIdentity);
        }

        /// <summary>
        /// The environments of the tenant that this deployment hosts ("live" on Production, else
        /// the additional environments associated with it), with the database version read from
        /// each environment's schema; reporting and retention settings are the tenant's own.
        /// </summary>
        private TenantEnvironmentCollection InternalGetTenantEnvironmentsAdditionalData(Tenant tenant)
        {
            TenantEnvironmentCollection environments = new TenantEnvironmentCollection();
            TenantReader tenantReader = new TenantReader();
            if (string.Compare(ApplicationSettings.DeploymentName, "Production", StringComparison.OrdinalIgnoreCase) == 0)
            {
                TenantEnvironment live = new TenantEnvironment();
                live.EnvironmentIdentity = new EnvironmentIdentity { Name = EnvironmentConstants.Live };
                live.EnvironmentDBVersion = tenantReader.GetTaldeRoDatabaseVersionOnSchemaBased(GetSchemaBasedTenantConnectionString(tenant.ConnectionString), EnvironmentConstants.Live);
                live.TenantReportingSettings = tenant.TenantReportingSettings;
                live.RetentionPolicySettings = tenant.RetentionPolicySettings;
                environments.Add(live);
                return environments;
            }

            foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
            {
                if (string.Compare(ApplicationSettings.DeploymentName, environment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    environment.EnvironmentDBVersion = tenantReader.GetTaldeRoDatabaseVersionOnSchemaBased(GetSchemaBasedTenantConnectionString(tenant.ConnectionString, environment), environment.EnvironmentIdentity.Name);
                    environments.Add(environment);
                }
            }

            return environments;
        }

        /// <summary>
        /// Whether the tenant's environment on this deployment is online; an inaccessible one is
        /// checked again when asked.
        /// </summary>
        private bool InternalIsTenantOnline(Tenant tenant, bool checkInaccessibleTenant)
        {
            string environmentName = EnvironmentConstants.Live;
            if (string.Compare(ApplicationSettings.DeploymentName, "Production", StringComparison.OrdinalIgnoreCase) != 0)
            {
                TenantEnvironment environment = tenant.TenantData.AdditionalEnvironments.Find(item => string.Compare(item.AssociatedDeploymentName, ApplicationSettings.DeploymentName, StringComparison.OrdinalIgnoreCase) == 0);
                environmentName = environment != null ? environment.EnvironmentIdentity.Name : environmentName;
            }

            TenantReader tenantReader = new TenantReader();
            bool isOnline = tenantReader.IsTenantOnline(tenant.Identity, environmentName);
            if (!isOnline && checkInaccessibleTenant)
            {
                tenantReader.RetryIsTenantOnline(tenant.Identity, environmentName);
                isOnline = tenantReader.IsTenantOnline(tenant.Identity, environmentName);
            }

            return isOnline;
        }

        /// <summary>
        /// The tenant's connection string for an environment's schema (null: live).
        /// </summary>
        private string GetSchemaBasedTenantConnectionString(string connectionString, TenantEnvironment tenantEnvironment = null)
        {
            return global::DalsaTix.Core.Model.GlobalSettings.GetSchemaBasedTenantConnectionString(connectionString, tenantEnvironment, tenantEnvironment == null ? EnvironmentConstants.Live : tenantEnvironment.EnvironmentIdentity.Name);
        }

        #region Licences

        /// <summary>
        /// Azure: the licences the licence server holds for the tenant's live environment and for
        /// each environment with a licence of its own.
        /// </summary>
        private void SetLicenseInformation(Tenant tenant)
        {
            tenant.ProductLicenses = GetEnvironmentLicenseDetails(tenant, EnvironmentConstants.Live);
            foreach (TenantEnvironment environment in tenant.TenantData.AdditionalEnvironments)
            {
                if (environment.LicenseToUse == null || string.IsNullOrWhiteSpace(environment.LicenseToUse.Name))
                {
                    environment.EnvironmentLicenses = GetEnvironmentLicenseDetails(tenant, environment.EnvironmentIdentity.Name);
                }
            }
        }

        /// <summary>
        /// On premise: the licence allocations of the tenant on the live deployment and on each
        /// deployment its environments are associated with.
        /// </summary>
        private void SetOnpremesisTenantLicenseAllocations(Tenant tenant)
        {
            tenant.DeploymentLicenseAllocations = new DeploymentLicenseAllocationCollection();
            List<string> deployments = new List<string> { EnvironmentConstants.Live };
            deployments.AddRange(tenant.TenantData.AdditionalEnvironments.Select(item => item.AssociatedDeploymentName)
                .Where(item => !string.IsNullOrEmpty(item) && string.Compare(item, "Production", StringComparison.OrdinalIgnoreCase) != 0)
                .Distinct(StringComparer.OrdinalIgnoreCase));
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            foreach (string deployment in deployments)
            {
                DeploymentLicenseAllocation allocation = productLicenseHelper.GetOnPremisesTenantLicenseAllocations(tenant.Identity.Code, deployment);
                if (allocation != null)
                {
                    tenant.DeploymentLicenseAllocations.Add(allocation);
                }
            }
        }

        /// <summary>
        /// On premise: allocates the licences the tenant asks for on each deployment.
        /// </summary>
        private void AllocateLicensesForOnPremesisTenant(Tenant tenant)
        {
            if (tenant.DeploymentLicenseAllocations == null)
            {
                return;
            }

            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            foreach (DeploymentLicenseAllocation allocation in tenant.DeploymentLicenseAllocations)
            {
                productLicenseHelper.AllocateLicensesForOnPremisesTenant(tenant.Identity.Code, allocation);
            }
        }

        /// <summary>
        /// The tenant's allocation on a deployment; the tenant code is the one of the request.
        /// </summary>
        private DeploymentLicenseAllocation GetDeploymentAllocation(string deployment)
        {
            string tenantCode = Convert.ToString(HttpContext.Current.Items["Tenant Code"], System.Globalization.CultureInfo.InvariantCulture);
            return new ProductLicenseHelper().GetOnPremisesTenantLicenseAllocations(tenantCode, deployment) ?? new DeploymentLicenseAllocation { DeploymentType = deployment };
        }

        /// <summary>
        /// Releases the licences of the tenant's live environment and of each environment with a
        /// licence of its own (cleaning up after a failed add).
        /// </summary>
        private void UNRegisterTenantLicense(Tenant tenant)
        {
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            List<string> environmentNames = new List<string> { EnvironmentConstants.Live };
            environmentNames.AddRange(tenant.TenantData.AdditionalEnvironments
                .Where(item => item.LicenseToUse == null || string.IsNullOrWhiteSpace(item.LicenseToUse.Name))
                .Select(item => item.EnvironmentIdentity.Name));
            foreach (string environmentName in environmentNames)
            {
                try
                {
                    if (ConfigSettings.IsAzure())
                    {
                        productLicenseHelper.UnregisterTenantLicense(tenant.Identity.Code, environmentName);
                    }
                    else
                    {
                        productLicenseHelper.UNRegisterOnPremisesTenantLicense(tenant.Identity, environmentName);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("UNRegisterTenantLicense for " + tenant.Identity.Code + " " + environmentName + ": " + ex.Message, LogCategory.Trace);
                }
            }
        }

        /// <summary>
        /// Releases the licence an environment (null: live) had before the update when it had one
        /// of its own; the new one is activated afterwards.
        /// </summary>
        private void UnRegisterEnvironmentLicense(Tenant tenant, Tenant tenantBeforeUpdate, TenantEnvironment environment)
        {
            if (tenantBeforeUpdate == null)
            {
                return;
            }

            ProductLicenseSettings previousLicense;
            string environmentName;
            if (environment == null)
            {
                environmentName = EnvironmentConstants.Live;
                previousLicense = tenantBeforeUpdate.ProductLicenses != null ? tenantBeforeUpdate.ProductLicenses.LicenseDetails : null;
            }
            else
            {
                environmentName = environment.EnvironmentIdentity.Name;
                TenantEnvironment previous = tenantBeforeUpdate.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == environmentName);
                if (previous == null || (previous.LicenseToUse != null && !string.IsNullOrWhiteSpace(previous.LicenseToUse.Name)))
                {
                    return;
                }

                previousLicense = previous.EnvironmentLicenses != null ? previous.EnvironmentLicenses.LicenseDetails : null;
            }

            if (DoesLicenseDetailsConfigured(previousLicense))
            {
                new ProductLicenseHelper().UnregisterTenantLicense(tenant.Identity.Code, environmentName);
            }
        }

        /// <summary>
        /// Activates a tenant environment's licence on the licence server: automatically from its
        /// serial number and product code, or with its activation code.
        /// </summary>
        private void InternalActivateTenantLicense(string sessionId, ProductLicenseSettings licenseDetails, TenantIdentity tenantIdentity, string environmentName, bool validateSession)
        {
            if (validateSession)
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
            }

            HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.TenantCode] = tenantIdentity.Code;
            HttpContext.Current.Items[DalsaTix.Common.Constants.GeneralConstants.EnvironmentName] = environmentName;
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            if (licenseDetails.AutomaticActivation)
            {
                productLicenseHelper.ActivateProductLicenseAutomatically(licenseDetails.SerialNumber, licenseDetails.ProductCode, productLicenseHelper.GetAzureLicenseMachineId(), string.Empty);
            }
            else
            {
                productLicenseHelper.ActivateAzureProductLicenseManually(licenseDetails.ActivationCode);
            }
        }

        #endregion

        #region Upgrade states

        /// <summary>
        /// Runs the database's upgrade scripts for the schema, with read committed snapshot off
        /// (the caller turns it on again); a failure is returned as text with the failed marker.
        /// </summary>
        private string UpgradeTenantDatabase(ConfigurationEntity configurationEntity, string tenantConnectionString, string schema, string installedVersion, TenantUpgradeData tenantUpgradeData)
        {
            string environment = schema == AgilityConstants.LiveSchema ? "Production" : schema;
            try
            {
                SetReadCommmitedSnapshot(configurationEntity, false);
                MultiTenancyDBInstaller.UpgradeTenantDatabase(configurationEntity, schema, tenantUpgradeData.UpgradeScriptOption);
                return Environment.NewLine + environment + " : " + AgilityConstants.UpgradeFrom + installedVersion + AgilityConstants.UpgradeTo + GetAssemblyVersion() + AgilityConstants.UpgradeSuccessful + Environment.NewLine;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("UpgradeTenantDatabase " + environment + " : " + ex, LogCategory.Error);
                return Environment.NewLine + environment + " : " + AgilityConstants.UpgradeFailed + " " + ex.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// Turns READ_COMMITTED_SNAPSHOT of the tenant's main database on or off.
        /// </summary>
        private void SetReadCommmitedSnapshot(ConfigurationEntity configurationEntity, bool isOn)
        {
            MultiTenancyDBInstaller.SetReadCommittedSnapshot(configurationEntity.DatabaseInformation.Main, isOn);
        }

        /// <summary>
        /// The database an environment lives in: its own name, the environment it shares with,
        /// or empty for the live database.
        /// </summary>
        private static string GetEnvironmentDatabase(TenantEnvironment environment)
        {
            if (environment == null)
            {
                return string.Empty;
            }

            if (environment.SeparateDatabase)
            {
                return environment.EnvironmentIdentity.Name;
            }

            string databaseName = environment.DatabaseToUse != null ? environment.DatabaseToUse.Name : string.Empty;
            return string.IsNullOrWhiteSpace(databaseName) || string.Compare(databaseName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : databaseName;
        }

        /// <summary>
        /// The other environments (name and stored status) sharing the database of the given
        /// environment (null: live), with their statuses as stored now.
        /// </summary>
        private List<KeyValuePair<string, TenantStatus>> GetCombinedDatabaseEnvironments(Tenant tenant, TenantEnvironment environment)
        {
            string database = GetEnvironmentDatabase(environment);
            TenantStatuses statuses = new TenantReader().GetTenantStatuses(tenant.Identity);
            List<KeyValuePair<string, TenantStatus>> combined = new List<KeyValuePair<string, TenantStatus>>();
            if (environment != null && database.Length == 0)
            {
                combined.Add(new KeyValuePair<string, TenantStatus>(EnvironmentConstants.Live, statuses.LiveStatus));
            }

            foreach (TenantEnvironment other in tenant.TenantData.AdditionalEnvironments)
            {
                bool shares = other.SeparateDatabase ? string.Equals(other.EnvironmentIdentity.Name, database, StringComparison.OrdinalIgnoreCase) : string.Equals(GetEnvironmentDatabase(other), database, StringComparison.OrdinalIgnoreCase);
                if (shares && (environment == null || other.EnvironmentIdentity.Name != environment.EnvironmentIdentity.Name))
                {
                    AdditionalEnvironmentStatus status = statuses.AdditionalEnvironmentStatuses == null ? null : statuses.AdditionalEnvironmentStatuses.Find(item => item.EnvironmentIdentity.Name == other.EnvironmentIdentity.Name);
                    combined.Add(new KeyValuePair<string, TenantStatus>(other.EnvironmentIdentity.Name, status != null ? status.Status : other.Status));
                }
            }

            return combined;
        }

        /// <summary>
        /// Marks the environments sharing the database being upgraded as upgrade in progress,
        /// except those being upgraded themselves.
        /// </summary>
        private void UpdateCombinedDatabaseEnvironmentStatus(Tenant tenant, TenantEnvironment environment = null)
        {
            TenantWriter tenantWriter = new TenantWriter();
            foreach (KeyValuePair<string, TenantStatus> other in GetCombinedDatabaseEnvironments(tenant, environment))
            {
                if (other.Value != TenantStatus.Upgrade && other.Value != TenantStatus.UpgradeInProgress)
                {
                    tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.UpgradeInProgress, other.Key, true);
                }
            }
        }

        /// <summary>
        /// Whether another environment sharing the database is still being upgraded.
        /// </summary>
        private bool DoesOtherEnvironmentsInUpgradingState(Tenant tenant, TenantEnvironment environment = null)
        {
            return GetCombinedDatabaseEnvironments(tenant, environment).Any(item => item.Value == TenantStatus.Upgrade);
        }

        /// <summary>
        /// Gives the environments marked upgrade in progress back the status they had before the
        /// upgrade (Available when that was an upgrade status too).
        /// </summary>
        private void ResetBackToActiveAllCombinedTenantEnvironments(Tenant tenant)
        {
            TenantStatuses statuses = new TenantReader().GetTenantStatuses(tenant.Identity);
            TenantWriter tenantWriter = new TenantWriter();
            if (statuses.LiveStatus == TenantStatus.UpgradeInProgress)
            {
                tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)GetStatusBeforeUpgrade(tenant.TenantStatuses.LiveStatus), EnvironmentConstants.Live, true);
            }

            if (statuses.AdditionalEnvironmentStatuses == null)
            {
                return;
            }

            foreach (AdditionalEnvironmentStatus status in statuses.AdditionalEnvironmentStatuses)
            {
                if (status.Status == TenantStatus.UpgradeInProgress)
                {
                    TenantEnvironment environment = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == status.EnvironmentIdentity.Name);
                    tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)GetStatusBeforeUpgrade(environment != null ? environment.Status : TenantStatus.Available), status.EnvironmentIdentity.Name, true);
                }
            }
        }

        private static TenantStatus GetStatusBeforeUpgrade(TenantStatus status)
        {
            return status == TenantStatus.Upgrade || status == TenantStatus.UpgradeInProgress ? TenantStatus.Available : status;
        }

        /// <summary>
        /// An environment of a shared database whose artifacts failed to upgrade is marked as an
        /// upgrade error; otherwise it stays in upgrade until its final status is set.
        /// </summary>
        private void UpdateTenantStatusOnUpgrade(Tenant tenant, TenantUpgradeInfo tenantUpgradeInfo, TenantUpgradeData tenantUpgradeData, TenantEnvironment environment)
        {
            if (tenantUpgradeInfo.IsDatabaseArtifactsUpgradeFailed)
            {
                new TenantWriter().UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.UpgradeError, environment.EnvironmentIdentity.Name, true);
            }
        }

        #endregion

        /// <summary>
        /// Azure: uploads the document viewer's images (the DocumentViewer\Images folder of the
        /// application) to the storage container of the tenant environment being upgraded.
        /// </summary>
        private void AddDocumentViewerImagesToAzure()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentViewer", "Images");
            if (!ConfigSettings.IsAzure() || !Directory.Exists(folder))
            {
                return;
            }

            Tenant tenant = new TenantReader().GetTenant(new TenantIdentity { Code = TenantWorkerSettings.TenantCode });
            var tenantData = new Galtarix.CEBPM.DataLayer.TenantData(tenant.Identity.Id, tenant.Identity.Code, TenantWorkerSettings.EnvironmentName);
            using (var cloudStorageApi = CloudStorageApi.GetMultitenantApi(ref tenantData, GetAzureTenantCaptureStorageSettings(tenant), null))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    cloudStorageApi.UploadBlob(Path.GetFileName(file), File.ReadAllBytes(file));
                }
            }
        }
    }
}
