/*
 * Upgrades a tenant's additional environments for one deployment and handles what follows: status
 * changes, removing the tenant action, designer access and chaining the next queued upgrade.
 * ExecuteAdditionalEnvUpgrade visits each environment whose deployment name matches. For each one
 * it runs the database scripts, optionally the pre-upgrade and post-upgrade steps and the artifact
 * upgrade, and it appends every step's text to one result string. Later steps,
 * DeleteTenantActionAndUpdateStatus and UpdateActionAndAddWorkerTask decide success or failure by
 * searching that string for marker texts. The file also holds helpers for version comparison,
 * excluded folders and capture storage paths, plus two session-validated settings updates.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Xml;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Tenants;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Upgrade;
using Galtarix.TaldeRo.Install;
using System.Net.Mail;
using Galtarix.TaldeRo.Install.Common;
using System.Security.Cryptography;
using DalsaTix.Core.Model.Security;

#endregion

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Tenant service.
    /// </summary>
    public partial class TenantService : DefaultServiceBehavior, ITenantService
    {
        // new upgrade method changes : EUT : asyncchanges
        private TenantUpgradeInfo ExecuteAdditionalEnvUpgrade(TenantAction tenantAction, Tenant tenant, TenantUpgradeData tenantUpgradeData)
        {
            // Accumulates the run's outcome: Result receives the concatenated step output and
            // IsDatabaseArtifactsUpgradeFailed is raised if any environment's artifact upgrade
            // reports failure.
            TenantUpgradeInfo tenantUpgradeInfo = new TenantUpgradeInfo();

            string ret = string.Empty;
            string sqlString = string.Empty;
            // Base database name, e.g. tenant code ACME gives TaldeRo_ACME; the SQL-authentication
            // branch below may add an environment suffix to it.
            string dbName = "TaldeRo_" + tenant.Identity.Code;

            // One options object is shared by every matched environment, so InstalledVersion is
            // overwritten per environment, and again on Azure, before it is read.
            UpgradeOptions upgradeOptions = new UpgradeOptions();
            upgradeOptions.IsMultitenantDeployment = true;            
            upgradeOptions.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;

            Logger.LogMessage("EUT - Before GetSchemaBasedTenantConnectionString- TenantUpgradeOption.Development", LogCategory.Information);

            TenantReader tenantReader = new TenantReader();
            // Only environments whose AssociatedDeploymentName equals the requested deployment
            // name, ignoring case, are upgraded; the others are skipped, although Result is still
            // reassigned for them at the end of the loop body.
            foreach (TenantEnvironment ada in tenant.TenantData.AdditionalEnvironments)
            {
                if (string.Compare(ada.AssociatedDeploymentName, tenantUpgradeData.DeploymentName,
                                            StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ConfigurationEntity tcEntity = new ConfigurationEntity();
                    string schemaOwner;
                    string resultString = string.Empty;

                    resultString = ada.EnvironmentIdentity.Name + ": ";

                    var tenantConnStr = tenant.ConnectionString;
                    // The tenant connection string is rewritten for this environment, and the same
                    // string is used both to read the installed version and to run the scripts.
                    tenantConnStr = GetSchemaBasedTenantConnectionString(tenantConnStr, ada);

                    // Progress text is the environment name plus a localized prefix, e.g. "Dev: "
                    // followed by the database-upgrade prefix.
                    UpdateTenantActionOnUpgrade(tenantAction, resultString + Strings.GetString(StringName.UpgradeDatabasePrefix));

                    // With Windows authentication, the configuration entity is built from the
                    // environment name and the version is read from the dbo schema; with SQL
                    // authentication, a derived database name is used and the schema is named
                    // after the environment.
                    if (ApplicationSettings.IsDatabaseWindowsAuthentication)
                    {
                        tcEntity = GetWindowsConfigurationEntityForUpgrade(tenant, tenantUpgradeData.TenantDBServer, ada.EnvironmentIdentity.Name);

                        // The version read here is passed to UpgradeTenantDatabase as the
                        // installed version, so the scripts that run depend on the schema's
                        // recorded product version.
                        upgradeOptions.InstalledVersion = tenantReader.GetTaldeRoProductVersionBasedOnSchema(tenantConnStr, "dbo");
                        schemaOwner = "dbo";
                    }
                    else
                    {
                        // Example for tenant code ACME. A separate database for environment Dev
                        // gives TaldeRo_ACME_Dev. A DatabaseToUse named Test gives
                        // TaldeRo_ACME_Test. A DatabaseToUse that is missing, blank or named
                        // Production keeps TaldeRo_ACME.
                        string databaseName = dbName;
                        if (ada.SeparateDatabase)
                        {
                            databaseName = dbName + "_" + ada.EnvironmentIdentity.Name;
                        }
                        else  if(ada.DatabaseToUse != null && !string.IsNullOrWhiteSpace(ada.DatabaseToUse.Name) && ada.DatabaseToUse.Name != "Production")
                        {
                            // The DatabaseToUse branch applies only when SeparateDatabase is
                            // false, so a separate-database environment always gets its own name
                            // suffix, even when DatabaseToUse is also set.
                            databaseName = dbName + "_" + ada.DatabaseToUse.Name;
                        }

                        tcEntity = GetConfigurationEntityForUpgrade(tenant, tenantUpgradeData.TenantDBServer, databaseName);

                        upgradeOptions.InstalledVersion = tenantReader.GetTaldeRoProductVersionBasedOnSchema(tenantConnStr, ada.EnvironmentIdentity.Name);
                        // The schema owner is the environment name itself, e.g. Dev, and it must
                        // match the schema the version was read from just above.
                        schemaOwner = ada.EnvironmentIdentity.Name;
                    }

                    //EUT : need to update all combined databsae environemnts to Upgrade status if this is the first tenant environment upgrade
                    UpdateCombinedDatabaseEnvironmentStatus(tenant, ada);
                    Logger.LogMessage("EUT - Before UpgradeTenantDatabase - TenantUpgradeOption.Development", LogCategory.Information);

                    // Runs the database scripts for whatever UpgradeScriptOption the caller set;
                    // the post-upgrade block below may temporarily change that option for a second
                    // run.
                    ret = UpgradeTenantDatabase(tcEntity, tenantConnStr, schemaOwner, upgradeOptions.InstalledVersion,
                                                tenantUpgradeData);

                    Logger.LogMessage("UpgradeDatabaseAzure result for dev :" + ada.EnvironmentIdentity.Name + ret, LogCategory.Information);

                    // sqlString accumulates across all matched environments, so each later
                    // Contains check sees the output of every environment processed so far, not
                    // only the current one.
                    sqlString += ret;

                    //Pre-upgrade task
                    if (tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.PreScripts)
                    {
                        // On-premise zero-downtime runs point TenantWorkerSettings.DeploymentName
                        // at this environment's deployment before the pre-upgrade artifacts step.
                        if (ApplicationSettings.IsOnPremiseMultitenantDeployment && tenantUpgradeData.IsZeroDowntimeUpgrade)
                        {
                            TenantWorkerSettings.DeploymentName = ada.AssociatedDeploymentName;
                        }                        

                        Logger.LogMessage("EUT - Before PreUpgradeTenantArtifacts - TenantUpgradeOption.Development", LogCategory.Information);

                        // Receives the accumulated sqlString as input, and its own returned text
                        // is appended afterwards.
                        ret = PreUpgradeTenantArtifacts(tenant, sqlString, upgradeOptions, ada.EnvironmentIdentity.Name);

                        Logger.LogMessage("EUT - PreUpgradeTenantArtifacts() result for dev : " + ada.EnvironmentIdentity.Name + ret, LogCategory.Information);

                        sqlString += ret;
                    }

                    //Post-upgrade task
                    if (ApplicationSettings.IsOnPremiseMultitenantDeployment && !tenantUpgradeData.IsZeroDowntimeUpgrade &&
                        !sqlString.Contains(AgilityConstants.UpgradeFailed))
                    {
                        Logger.LogMessage("EUT - Before UpgradeTenantDatabase: Post Upgrade - TenantUpgradeOption.Development", LogCategory.Information);

                        // The option is switched to PostScripts only for this second
                        // UpgradeTenantDatabase call, so the same entity and schema get the
                        // post-upgrade scripts right after the pre-upgrade ones when no failure
                        // marker has appeared.
                        tenantUpgradeData.UpgradeScriptOption = UpgradeScriptOption.PostScripts;
                        ret = UpgradeTenantDatabase(tcEntity, tenantConnStr, schemaOwner, upgradeOptions.InstalledVersion,
                                                    tenantUpgradeData);

                        Logger.LogMessage("UpgradeDatabaseAzure  Post Upgrade result for dev :" + ada.EnvironmentIdentity.Name + ret, LogCategory.Information);

                        sqlString += ret;
                        // The option is restored to PreScripts whatever it was before, and
                        // ShouldUpgradeDatabaseArtifacts below then sees PreScripts; on-premise
                        // non-zero-downtime still qualifies because that case ignores the option.
                        tenantUpgradeData.UpgradeScriptOption = UpgradeScriptOption.PreScripts;
                    }

                    // Artifacts are skipped if any step so far reported the failure marker or the
                    // zero-downtime incompatibility text, or if ShouldUpgradeDatabaseArtifacts
                    // returns false for this deployment type and phase.
                    if (!sqlString.Contains(AgilityConstants.UpgradeFailed) && !sqlString.Contains(Strings.GetString(StringName.IncompatibleTenantDatabaseForZeroDowntime)) &&
                        ShouldUpgradeDatabaseArtifacts(tenantUpgradeData))
                    {

                        if (ConfigSettings.IsAzure())
                        {
                            // On Azure, the installed version is replaced by the configured
                            // upgrade version, so both the artifact upgrade and the version checks
                            // below use that configured value rather than the one read from the
                            // schema.
                            upgradeOptions.InstalledVersion = ApplicationSettings.TAUpgradeVersion;
                        }

                        if (ApplicationSettings.IsOnPremiseMultitenantDeployment && tenantUpgradeData.IsZeroDowntimeUpgrade)
                        {
                            TenantWorkerSettings.DeploymentName = ada.AssociatedDeploymentName;
                        }

                        UpdateTenantActionOnUpgrade(tenantAction, resultString + Strings.GetString(StringName.UpgradeDatabaseArtifactsPrefix));
                        TenantUpgradeInfo result = UpgradeDatabaseArtifacts(tenant, upgradeOptions, ada.EnvironmentIdentity.Name);

                        ProductVersionInfo installedVersion = DBHelper.GetProductVersionInfo(upgradeOptions.InstalledVersion);

                        if (installedVersion.Compare(new ProductVersionInfo(8, 1, 0, 0)) == ProductVersionComparisonResult.Equal)
                        {
                            if (ConfigSettings.IsAzure())
                            {
                                this.GenerateNewTelemetryAPIKey(tenant, ada.EnvironmentIdentity.Name, ada.EnvironmentIdentity.Name);
                            }
                            else
                            {
                                this.GenerateNewTelemetryAPIKey(tenant, ada.AssociatedDeploymentName, ada.EnvironmentIdentity.Name);
                            }
                        }
                        
                        //for TAP53, we need to generate ThinClient security keys for Api
                        if (installedVersion.Compare(new ProductVersionInfo(2025, 2, 0, 0)) == ProductVersionComparisonResult.Equal)
                        {
                            // Runs only when the version equals 2025.2.0.0 exactly, and the worker
                            // task for loading those keys is then marked active for the whole
                            // tenant.
                            GenerateAndUpdateThinClientSecurityKeys(tenant.Code, ada.EnvironmentIdentity.Name);

                            TenantWriter tenantWriter = new TenantWriter();
                            tenantWriter.UpdateWorkerTaskActiveStatus(tenant, WorkerTaskType.ThinClientKeyloadTask, WorkerTaskActiveStatus.Active);
                        }

                        // The artifact result is appended after the version-specific work, so
                        // failures inside that work are not reflected in this text.
                        sqlString += result.Result;

                        // The flag is only ever set to true here, never cleared, so one failing
                        // environment marks the whole run as failed for
                        // DeleteTenantActionAndUpdateStatus.
                        if (result.IsDatabaseArtifactsUpgradeFailed)
                        {
                            tenantUpgradeInfo.IsDatabaseArtifactsUpgradeFailed = true;
                        }

                        // A worker task for the upgrade job is queued per environment, and only
                        // when the artifact block ran.
                        AddWorkerTaskForUpgradeJob(tenant.Identity, ada.EnvironmentIdentity.Name,tenant.Code);

                    }

                    //EUT: set the IsReadCommittedSnapshotOn for the upgraded tenant schema
                    if (ApplicationSettings.IsDatabaseWindowsAuthentication)
                    {
                        // Windows authentication always turns read-committed snapshot back on and
                        // does not touch combined-environment or per-environment status.
                        SetReadCommmitedSnapshot(tcEntity, true);
                    }
                    else
                    {
                        // Stays false when no combined database is named, so a standalone
                        // environment always gets the snapshot setting and the reset below.
                        bool otherEnvInUpgradingStateInCombDBExist = false;

                        if(ada.DatabaseToUse != null && !string.IsNullOrWhiteSpace(ada.DatabaseToUse.Name))
                        {
                            // For a combined database, the snapshot setting and reset are deferred
                            // while other environments sharing it are still upgrading, so the last
                            // one to finish performs them.
                            otherEnvInUpgradingStateInCombDBExist = DoesOtherEnvironmentsInUpgradingState(tenant, ada);
                        }

                        if (!otherEnvInUpgradingStateInCombDBExist)
                        {
                            SetReadCommmitedSnapshot(tcEntity, true);

                            // Resets every combined environment of the tenant to active after the
                            // shared database is switched back.
                            ResetBackToActiveAllCombinedTenantEnvironments(tenant);
                        }
                        //EUT: Update the status of environment in combined environment during upgrade
                        UpdateTenantStatusOnUpgrade(tenant, tenantUpgradeInfo, tenantUpgradeData, ada);
                    }

                    Logger.LogMessage("EUT - After for loop for TenantUpgradeOption.Development", LogCategory.Information);
                }

                // Assigned on every pass, so the returned Result is the text accumulated through
                // the last environment; with no additional environments, Result keeps the value
                // the new object gave it.
                tenantUpgradeInfo.Result = sqlString;
            }            

            return tenantUpgradeInfo;
        }

        /// <summary>
        /// Decides whether the artifact upgrade runs. On-premise without zero downtime it always
        /// does; on-premise with zero downtime, or on Azure, it runs only in the PostScripts phase;
        /// otherwise it returns false.
        /// </summary>
        private bool ShouldUpgradeDatabaseArtifacts(TenantUpgradeData tenantUpgradeData)
        {
            bool shouldUpgrade = false;

            if (ApplicationSettings.IsOnPremiseMultitenantDeployment)
            {
                if (!tenantUpgradeData.IsZeroDowntimeUpgrade || (tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.PostScripts))
                {
                    shouldUpgrade = true;
                }
            }
            if (ConfigSettings.IsAzure() &&
                tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.PostScripts)
            {
                shouldUpgrade = true;
            }

            return shouldUpgrade;
        }

        /// <summary>
        /// Picks the status an environment gets after a successful upgrade, starting from the
        /// status saved before the upgrade. "live" reads the live status, and any other name is
        /// looked up among the additional environment statuses by exact name. The default is
        /// Available.
        /// </summary>
        private TenantStatus GetTenantStatusToUpdate(TenantAction tenantAction, TenantUpgradeData tenantUpgradeData, string environmentName)
        {
            TenantStatus statusToSave = TenantStatus.Available;
            TenantStatus savedStatus = TenantStatus.Available;

            if (environmentName == "live")
            {
                savedStatus = tenantUpgradeData.TenantStatusesBeforeUpgrade.LiveStatus;
            }
            else
            {
                savedStatus = tenantUpgradeData.TenantStatusesBeforeUpgrade.AdditionalEnvironmentStatuses.Find(item =>
                    item.EnvironmentIdentity.Name == environmentName)
                    .Status;
            }

            // EUT: update status to tenant environment to OnHold if its Disabled, Locked or Onhold before upgrade.
            // TA-135943
            if (savedStatus == TenantStatus.Disabled || savedStatus == TenantStatus.Locked || savedStatus == TenantStatus.OnHold)
            {
                statusToSave = TenantStatus.OnHold;
            }
            // This Azure rule overrides the OnHold rule above. For example, Azure in the
            // PreScripts phase with saved status Locked returns Locked, while saved UpgradeFailed
            // falls through to Available.
            if (ConfigSettings.IsAzure() &&
                       tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.PreScripts &&
                       savedStatus != TenantStatus.UpgradeFailed)
            {
                statusToSave = savedStatus;
            }

            return statusToSave;
        }

        /// <summary>
        /// Finishes a deployment's upgrade. It checks the accumulated result for the failure marker
        /// and the artifact failure flag, updates environment statuses, removes the tenant action
        /// and flips the stored upgrade phase. On failure it only raises IsTenantUpgradeFailed,
        /// which UpdateActionAndAddWorkerTask then acts on.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        private void DeleteTenantActionAndUpdateStatus(TenantAction tenantAction, TenantUpgradeData tenantUpgradeData, TenantUpgradeInfo tenantUpgradeInfo,
            Tenant tenant, ResourceIdentity resourceIdentity)
        {
            Logger.LogMessage("start DeleteTenantActionAndUpdateStatus Development for code:" + tenant.Identity.Code, LogCategory.Information);

            // The tenant action is kept only for a zero-downtime run whose result contains the
            // incompatibility text; every other successful run deletes it below.
            bool isSignInLocked = true;
            if (tenantUpgradeData.IsZeroDowntimeUpgrade && tenantUpgradeInfo.Result.Contains(Strings.GetString(StringName.IncompatibleTenantDatabaseForZeroDowntime)))
            {
                isSignInLocked = false;
            }

            if (!tenantUpgradeInfo.Result.Contains(AgilityConstants.UpgradeFailed) &&
                                !tenantUpgradeInfo.IsDatabaseArtifactsUpgradeFailed)
            {
                Logger.LogMessage("EUT - DeleteTenantActionAndUpdateStatus: Upgrade Succeeded", LogCategory.Information);

                // The Production deployment updates the live environment status; any other
                // deployment updates each additional environment bound to it, matched
                // case-insensitively as in the upgrade loop.
                if (tenantUpgradeData.DeploymentName == "Production")
                {
                    TenantStatus status = GetTenantStatusToUpdate(tenantAction, tenantUpgradeData, "live");

                    // update tenant live environment status separately
                    InternalUpdateTenantEnvironmentStatus(tenant, (short)status, "live", false);
                }
                else
                {
                    foreach (TenantEnvironment ada in tenant.TenantData.AdditionalEnvironments)
                    {
                        if (string.Compare(ada.AssociatedDeploymentName, tenantUpgradeData.DeploymentName,
                                                        StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            TenantStatus status = GetTenantStatusToUpdate(tenantAction, tenantUpgradeData,
                                                                                                    ada.EnvironmentIdentity.Name);

                            // update tenant environment status separately (the status of only certain environment is updated)
                            InternalUpdateTenantEnvironmentStatus(tenant, (short)status, ada.EnvironmentIdentity.Name, false);
                        }
                    }
                }

                if (isSignInLocked)
                {
                    var tenantActionWriter = new TenantActionWriter();
                    tenantActionWriter.DeleteTenantAction(tenant.Identity);

                    Logger.LogMessage("EUT - DeleteTenantActionAndUpdateStatus: UpgradeSucceeded After DeleteTenantAction()", LogCategory.Information);

                }

                // The phase toggle runs only for Azure or zero-downtime upgrades, and never when
                // the incompatibility text is present, so an incompatible zero-downtime run keeps
                // its current phase.
                if ((ConfigSettings.IsAzure() ||
                    tenantUpgradeData.IsZeroDowntimeUpgrade) && !tenantUpgradeInfo.Result.Contains(Strings.GetString(StringName.IncompatibleTenantDatabaseForZeroDowntime)))
                {
                    // The stored phase is flipped: a finished PreScripts run records PostScripts
                    // as next, and a finished PostScripts run records PreScripts.
                    if (tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.PreScripts)
                    {
                        TenantWriter tenantWriter = new TenantWriter();
                        Logger.LogMessage("start UpdateTenantUpgradeStatus Pre scripts for code:" + tenant.Identity.Code, LogCategory.Information);
                        tenantWriter.UpdateTenantUpgradeStatus(tenant.Identity, tenantUpgradeData.DeploymentName, UpgradeScriptOption.PostScripts);
                        Logger.LogMessage("end UpdateTenantUpgradeStatus Pre scripts for code:" + tenant.Identity.Code, LogCategory.Information);

                        // On Azure, designer access is granted after the pre-scripts phase;
                        // zero-downtime runs may change it again just below.
                        if (ConfigSettings.IsAzure())
                        {
                            GiveDesignerAccessToTenantEnvironments(tenantUpgradeData, resourceIdentity);
                        }
                    }
                    else
                    {
                        TenantWriter tenantWriter = new TenantWriter();
                        Logger.LogMessage("start UpdateTenantUpgradeStatus post scripts for code:" + tenant.Identity.Code, LogCategory.Information);
                        tenantWriter.UpdateTenantUpgradeStatus(tenant.Identity, tenantUpgradeData.DeploymentName, UpgradeScriptOption.PreScripts);
                        Logger.LogMessage("end UpdateTenantUpgradeStatus post scripts for code:" + tenant.Identity.Code, LogCategory.Information);
                    }

                    if (tenantUpgradeData.IsZeroDowntimeUpgrade)
                    {
                        Logger.LogMessage("start ToggleDesignerAccessBasedonUpgradeOption for code:" + tenant.Identity.Code, LogCategory.Information);
                        ToggleDesignerAccessBasedonUpgradeOption(tenantUpgradeData, resourceIdentity);
                        Logger.LogMessage("end ToggleDesignerAccessBasedonUpgradeOption for code:" + tenant.Identity.Code, LogCategory.Information);
                    }                    
                }
            }
            else
            {
                // The failure path changes no status here; UpdateActionAndAddWorkerTask reads this
                // flag to mark the tenant UpgradeFailed.
                tenantUpgradeInfo.IsTenantUpgradeFailed = true;
            }
        }

        /// <summary>
        /// Returns the capture blob storage root path for non-Azure deployments. It returns null on
        /// Azure, when the capture settings are blank, when the BlobStorage node is missing, or
        /// when its type is not BLOB.
        /// </summary>
        private string GetOPMTCaptureFileStorageRootPath()
        {
            string rootpath = null;

            if (!ConfigSettings.IsAzure())
            {
                string settings = GlobalSettings.GetCaptureGlobalSettings();

                if (!String.IsNullOrWhiteSpace(settings))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(settings);

                    // The XPath starts with //, so the first matching
                    // CaptureConfiguration/BlobStorageConfiguration/BlobStorage element anywhere
                    // in the document is used.
                    XmlNode blobStorageConfig = xmlDoc.SelectSingleNode("//CaptureConfiguration/BlobStorageConfiguration/BlobStorage");

                    if (blobStorageConfig != null)
                    {
                        string storageType = blobStorageConfig.Attributes["Type"].Value;

                        // Enum.Parse is case-sensitive and throws when the Type attribute's value
                        // is not a BlobStorageType name, so an unexpected type does not return
                        // null.
                        if ((BlobStorageType)Enum.Parse(typeof(BlobStorageType), storageType) == BlobStorageType.BLOB)
                        {
                            rootpath = blobStorageConfig.Attributes["RootPath"].Value;
                        }
                    }
                }
            }

            return rootpath;
        }
        /// <summary>
        /// Designer acess should be given in post upgrade if posy upgrade option else it should be disabled
        /// </summary>
        /// <param name="tenantUpgradeData"></param>
        /// <param name="resourceIdentity"></param>
        private void ToggleDesignerAccessBasedonUpgradeOption(TenantUpgradeData tenantUpgradeData, ResourceIdentity resourceIdentity)
        {
            // True when the phase that just finished was PreScripts, because the caller reads the
            // option before it is flipped. After pre-scripts, designer access is removed; after
            // post-scripts, it is restored.
            bool isPostUpgrade = tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.PreScripts;

            // The tenant is read again from storage, so the edit applies to the current saved
            // record rather than to the caller's in-memory tenant.
            TenantReader tenantReader = new TenantReader();
            var updTenant = tenantReader.GetTenant(tenantUpgradeData.TenantIdentity);

            Logger.LogMessage("start ToggleDesignerAccessBasedonUpgradeOption for code:" + updTenant.Identity.Code, LogCategory.Information);

            // Production uses the inverted flag DisallowDesignerAccess, while additional
            // environments use DesignerAccess, so the two assignments set the same effective
            // access in opposite polarity.
            if (tenantUpgradeData.DeploymentName == "Production")
            {
                updTenant.TenantData.DisallowDesignerAccess = isPostUpgrade;
                Logger.LogMessage("DisallowDesignerAccess for Production:" + isPostUpgrade.ToString(), LogCategory.Information);
            }
            else
            {
                foreach (TenantEnvironment ada in updTenant.TenantData.AdditionalEnvironments)
                {
                    if (string.Compare(ada.AssociatedDeploymentName, tenantUpgradeData.DeploymentName,
                                                    StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        Logger.LogMessage("DesignerAccess for environment:" + ada.EnvironmentIdentity.Name + " - " + isPostUpgrade.ToString(), LogCategory.Information);
                        ada.DesignerAccess = !isPostUpgrade;
                    }
                }
            }


            TenantWriter tenantWriter = new TenantWriter();

            Logger.LogMessage("start UpdateTenant for code:" + updTenant.Identity.Code, LogCategory.Information);

            // Writes the whole re-read tenant back, so only the designer access flags differ from
            // what was just read.
            tenantWriter.UpdateTenant(updTenant, resourceIdentity);

            Logger.LogMessage("end UpdateTenant for code:" + updTenant.Identity.Code, LogCategory.Information);
        }

        /// <summary>
        /// Grants designer access for the deployment without regard to phase. It re-reads the
        /// tenant, clears DisallowDesignerAccess for Production or sets DesignerAccess on each
        /// matching additional environment, and writes the tenant back.
        /// </summary>
        private void GiveDesignerAccessToTenantEnvironments(TenantUpgradeData tenantUpgradeData, ResourceIdentity resourceIdentity)
        {
            TenantReader tenantReader = new TenantReader();
            var updTenant = tenantReader.GetTenant(tenantUpgradeData.TenantIdentity);

            Logger.LogMessage("start GiveDesignerAccessToTenantEnvironments for code:" + updTenant.Identity.Code, LogCategory.Information);

            if (tenantUpgradeData.DeploymentName == "Production")
            {
                updTenant.TenantData.DisallowDesignerAccess = false;
            }
            else
            {
                foreach (TenantEnvironment ada in updTenant.TenantData.AdditionalEnvironments)
                {
                    if (string.Compare(ada.AssociatedDeploymentName, tenantUpgradeData.DeploymentName,
                                                    StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ada.DesignerAccess = true;
                    }
                }
            }

            TenantWriter tenantWriter = new TenantWriter();

            Logger.LogMessage("start UpdateTenant for code in GiveDesignerAccessToTenantEnvironments:" + updTenant.Identity.Code, LogCategory.Information);

            tenantWriter.UpdateTenant(updTenant, resourceIdentity);

            Logger.LogMessage("end UpdateTenant for code in GiveDesignerAccessToTenantEnvironments:" + updTenant.Identity.Code, LogCategory.Information);
        }

        //EUT : separating code that updates the action and adds the worker task
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        private void UpdateActionAndAddWorkerTask(TenantUpgradeDataCollection upgradeDataCollection, TenantAction action, TenantUpgradeInfo upgradeInfo,
                                                        string deploymentName)
        {
            // Runs after DeleteTenantActionAndUpdateStatus. A failed upgrade stores the result
            // text on the action and sets the tenant status for this deployment to UpgradeFailed.
            if (upgradeInfo.IsTenantUpgradeFailed)
            {
                action.StatusMessage = upgradeInfo.Result;

                Logger.LogMessage("Start of Finally block in ExecuteUpgradeTenant", LogCategory.Information);

                InternalUpdateTenantStatus(action.NewTenantData, (short)TenantStatus.UpgradeFailed, deploymentName);

                TenantActionWriter tenantActionWriter = new TenantActionWriter();
                tenantActionWriter.UpdateTenantAction(action);

                Logger.LogMessage("End of Finally block in ExecuteUpgradeTenant", LogCategory.Information);

            }
            //EUT : when upgrade fails the action is updated
            if (upgradeInfo.Result.Contains(Strings.GetString(StringName.IncompatibleTenantDatabaseForZeroDowntime)))
            {

                // This check is independent of the one above, so a failed result that also
                // contains the incompatibility text updates the action twice with the same
                // message.
                Logger.LogMessage("Start of Finally block in ExecuteUpgradeTenant :IncompatibleTenantDatabaseForZeroDowntime", LogCategory.Information);
                action.StatusMessage = upgradeInfo.Result;

                TenantActionWriter tenantActionWriter = new TenantActionWriter();
                tenantActionWriter.UpdateTenantAction(action);
                Logger.LogMessage("End of Finally block in ExecuteUpgradeTenant :IncompatibleTenantDatabaseForZeroDowntime", LogCategory.Information);
            }

            //EUT : need to ensure that the first item in the list is the environment that is upgraded and to remove it for next run
            upgradeDataCollection.RemoveAt(0);

            //EUT : to check if there are more tenant upgrade data as a precrecossor to upgrading combined tenant environments
            if (upgradeDataCollection.Count > 0)
            {
                // The caller must keep the current deployment first in the collection, because
                // index 0 is removed before the rest is queued as the next synchronous upgrade
                // task; once the collection is empty, nothing more is queued.
                AddSynchronousWorkerTaskForUpgrade(upgradeDataCollection);
            }
        }

        /// <summary>
        /// Gets the latest available version of TenantUpgradeData for a tenanttenant to upgrade from a client version
        /// </summary>
        /// <param name="clientProductVersion"></param>
        /// <param name="pendingUpgradeConfiguration"></param>
        private void GetAvailableVersionForUpgrade(string clientProductVersion, PendingUpgradeConfiguration pendingUpgradeConfiguration)
        {
            // Sets AvailableVersion only when the pending version is newer than the client
            // version. The later checks overwrite earlier ones, so the most specific matching form
            // wins, and a pending version that is not newer leaves AvailableVersion unchanged.
            ProductVersionInfo clientVersionInfo = MultiTenancyDBInstaller.GetInstalledProductVersionInfo(clientProductVersion);

            ProductVersionInfo pendingVersionInfo = MultiTenancyDBInstaller.GetInstalledProductVersionInfo(pendingUpgradeConfiguration.ProductVersion);

            if ((pendingVersionInfo.Major > clientVersionInfo.Major) ||
                ((pendingVersionInfo.Major == clientVersionInfo.Major) && (pendingVersionInfo.Minor > clientVersionInfo.Minor)) ||
                ((pendingVersionInfo.Major == clientVersionInfo.Major) && (pendingVersionInfo.Minor == clientVersionInfo.Minor) && (pendingVersionInfo.Build > clientVersionInfo.Build)))
            {
                pendingUpgradeConfiguration.AvailableVersion = Convert.ToString(pendingVersionInfo.Major, CultureInfo.InvariantCulture) + "." +
                    Convert.ToString(pendingVersionInfo.Minor, CultureInfo.InvariantCulture) + ".0.0";              
            }

            if ((pendingVersionInfo.Major == clientVersionInfo.Major) &&
                (pendingVersionInfo.Minor == clientVersionInfo.Minor) && 
                (pendingVersionInfo.Build > clientVersionInfo.Build))
            {
                pendingUpgradeConfiguration.AvailableVersion = Convert.ToString(pendingVersionInfo.Major, CultureInfo.InvariantCulture) + "." +
                    Convert.ToString(pendingVersionInfo.Minor, CultureInfo.InvariantCulture) + "." +
                    Convert.ToString(pendingVersionInfo.Build, CultureInfo.InvariantCulture) + ".0";
            }
            if ((pendingVersionInfo.Major == clientVersionInfo.Major) &&
                            (pendingVersionInfo.Minor == clientVersionInfo.Minor) &&
                            (pendingVersionInfo.Build == clientVersionInfo.Build) &&
                            (pendingVersionInfo.Revision > clientVersionInfo.Revision))
            {
                pendingUpgradeConfiguration.AvailableVersion = Convert.ToString(pendingVersionInfo.Major, CultureInfo.InvariantCulture) + "." +
                    Convert.ToString(pendingVersionInfo.Minor, CultureInfo.InvariantCulture) + "." +
                    Convert.ToString(pendingVersionInfo.Build, CultureInfo.InvariantCulture) + "." +
                    Convert.ToString(pendingVersionInfo.Revision, CultureInfo.InvariantCulture);
            }
        }


        /// <summary>
        /// Reads the folder names from the BrokenRootFoldersWithPreCheck entry. SingleOrDefault
        /// returns null when there is no such entry and throws when there are two or more.
        /// </summary>
        private IReadOnlyList<string> GetExcludedFolders(TenantMiscEnvDataCollection tenantMiscEnvDataCollection)
        {
            List<string> excludedfiles = new List<string>();

            // Pre-routine data will be available for tenant's which has upgraded to AS 7.4.3
            TenantMiscEnvData datum = tenantMiscEnvDataCollection.SingleOrDefault(data => data.Name == "BrokenRootFoldersWithPreCheck");

            if (datum != null)
            {
                // Data is a comma-separated list of name:detail pairs, and only the part before
                // the first colon is kept. For example, "A:x,B:y" gives A and B, while an empty
                // Data gives one empty name.
                foreach (string rootFolderDetail in datum.Data.Split(new char[] { ',' }))
                {
                    var filename = rootFolderDetail.Split(':');
                    excludedfiles.Add(filename[0]);
                }
            }

            return excludedfiles.AsReadOnly();
        }

        /// <summary>
        /// Updates Application analytics settings the provided data center login session id.
        /// </summary>
        /// <param name="sessionId">DataCenter login session ID.</param>
        /// <param name="telemetryDataOptOut"></param>
        public void UpdateApplicationAnalyticsSettings(string sessionId, bool telemetryDataOptOut)
        {
            // The session is validated before any write, and a failed validation is converted by
            // the same exception handler as a write failure.
            try
            {
                // Validate data center system session ID.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                var tenantWriter = new TenantWriter();

                tenantWriter.UpdateApplicationAnalyticsSettings(telemetryDataOptOut);
            }
            catch (Exception ex)
            {
                // The exception is rethrown as a service fault built by ExceptionHandler with the
                // extra true argument; UpdateNotificationSettings uses the Safe variant instead.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates Notification settings for the provided data center login session id.
        /// </summary>
        /// <param name="sessionId">DataCenter login session ID.</param>
        /// <param name="logonNotification"></param>
        public void UpdateNotificationSettings(string sessionId, LogonNotification logonNotification)
        {
            // Title and description are required only when the notification shows for all tenants.
            // This check sits outside the try, so its argument exceptions reach the caller without
            // the fault conversion.
            if (logonNotification.DisplayForAllTenants)
            {
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("title", logonNotification.Title);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("notificationText", logonNotification.Description);
            }

            try
            {
                // Validate data center system session ID.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // Update the notification settings.
                var tenantWriter = new TenantWriter();

                tenantWriter.UpdateNotificationSettings(logonNotification);
            }
            catch (Exception ex)
            {
                // Exceptions from session validation or the notification settings write are
                // converted into a service fault by the Safe variant of the handler.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    }
}
