/*
 * Upgrades tenants environment by environment. It records a Running Upgrade TenantAction for each
 * tenant, marks the affected environments as Upgrade, and then either runs the upgrade at once,
 * queues a worker task per tenant, or batches several tenants into one worker task. A deployment
 * name of exactly "Production" selects the "live" environment. Any other name is matched, ignoring
 * case, against the tenant's additional environments by AssociatedDeploymentName. Errors are
 * caught per tenant and written into TenantUpgradeResult.LiveDeploymentResult, and a non-empty
 * value there makes later steps skip that tenant. ExecuteProductionEnvUpgrade runs the live
 * database upgrade, optional pre-artifacts and artifacts steps, and the snapshot reset, sharing
 * static TenantWorkerSettings values with PreUpgradeTenantArtifacts.
 */
using System;
using System.Collections.Generic;

using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Upgrade;
using Galtarix.TaldeRo.Install.Common;

namespace DalsaTix.Core.Services {
    using Exception = System.Exception;
    #region TenantService (Class)
    /// <summary>
    /// The <see cref="TenantService"/> class contains Tenant related functionalities.
    /// This class contains operations for Tenant management like - AddTenant, UpdateTenant, DeleteTenant, GetTenants.
    /// <para>
    /// The following sample demonstrates the usage of TenantServiceClient.
    /// </para>
    /// </summary>
    /// <example>
    /// <code>
    /// DalsaTix.Core.Services.ITenantService serverService = ServiceHelper.GetClientProxy<DalsaTix.Core.Services.ITenantService>();
    ///
    /// DalsaTix.Core.Model.Server.Tenant insertTenant = new DalsaTix.Core.Model.Server.Tenant();
    /// insertTenant = serverService.AddTenant(insertTenant);
    /// </code>
    /// </example>
    public partial class TenantService : DefaultServiceBehavior, ITenantService {
        #region CreateActionAndExecuteUpgradeTenant
        /// <summary>
        /// Records an Upgrade action for one tenant and runs ExecuteUpgradeTenant inline on a
        /// one-item collection, so the whole upgrade happens inside this call. Exceptions are not
        /// rethrown: the message goes into tenantUpgradeResult.LiveDeploymentResult, so the caller
        /// reads failure per tenant from that field rather than from a throw.
        /// </summary>
        private void CreateActionAndExecuteUpgradeTenant(string sessionId, Tenant tenant, TenantUpgradeResult tenantUpgradeResult, TenantUpgradeData tenantUpgradeData) {
            TenantWriter tenantWriter = new TenantWriter();

            string deploymentName = tenantUpgradeData.DeploymentName;
            // Runs before the deployment check, so both branches use the server object after this
            // call.
            DecryptTenantDBServer(tenantUpgradeData.TenantDBServer);

            // Exact, case-sensitive comparison; "production" in lower case falls into the
            // additional-environment branch, where names are compared ignoring case.
            if (deploymentName == "Production") {
                try {
                    Logger.LogMessage("CreateActionAndExecuteUpgradeTenant() for code:" + tenant.Identity.Code);

                    // Does nothing unless no error is recorded yet and the live status is Upgrade;
                    // for example, a LiveStatus of Active leaves the tenant untouched with no
                    // message.
                    if (string.IsNullOrWhiteSpace(tenantUpgradeResult.LiveDeploymentResult) && tenantUpgradeResult.TenantStatuses.LiveStatus == TenantStatus.Upgrade) {
                        TenantAction tenantAction = new TenantAction();

                        tenantAction.TenantIdentity.Id = tenant.Identity.Id;
                        tenantAction.ActionType = TenantActionType.Upgrade;
                        tenantAction.NewTenantData = tenant;
                        // New and previous data are the same tenant object, because an upgrade
                        // does not change tenant settings.
                        tenantAction.PreviousTenantData = tenant;
                        tenantAction.Status = TenantActionStatus.Running;
                        tenantAction.DeploymentType = DeploymentType.SingleDeployment;
                        tenantAction.EnvironmentName = "live";

                        TenantActionWriter tenantActionWriter = new TenantActionWriter();
                        tenantActionWriter.AddTenantAction(tenantAction);
                        Logger.LogMessage("UpdateTenantStatus() for code:" + tenant.Identity.Code);
                        // The writer takes the status as a short, hence the cast of the enum.
                        tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.Upgrade, "live");

                        // A new TenantUpgradeData is built from the incoming one, and the status
                        // snapshot and deployment name are assigned on it, not on
                        // tenantUpgradeData.
                        TenantUpgradeData tenantUpgradeDataForLiveEnv = new TenantUpgradeData(tenantUpgradeData);
                        // Takes a shallow copy of the tenant's statuses as the in-memory tenant
                        // object holds them at this point, for use by the upgrade as its
                        // before-upgrade record.
                        tenantUpgradeDataForLiveEnv.TenantStatusesBeforeUpgrade = tenant.TenantStatuses.ShallowCopy();
                        tenantUpgradeDataForLiveEnv.DeploymentName = deploymentName;
                        TenantUpgradeDataCollection tenantDataForUpgrade = new TenantUpgradeDataCollection { tenantUpgradeDataForLiveEnv };
                        Logger.LogMessage("Start ExecuteUpgradeTenant() Production for code:" + tenant.Identity.Code);
                        // Runs synchronously, so any exception it throws reaches the catch below
                        // and is stored as the tenant's result.
                        ExecuteUpgradeTenant(sessionId, tenantDataForUpgrade);
                        Logger.LogMessage("End ExecuteUpgradeTenant() Production for code:" + tenant.Identity.Code);
                    }
                } catch (Exception e) {
                    // After the fault is processed the message is kept on the result and the
                    // method returns normally, letting the caller continue with other tenants.
                    ExceptionHandler.ProcessExceptionAsFault(e, true);
                    tenantUpgradeResult.LiveDeploymentResult = e.Message;
                    Logger.LogMessage("Exception CreateActionAndExecuteUpgradeTenant Production for code:" + tenant.Identity.Code);
                }
            } else if (tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses != null && tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.Count > 0) {
                try {
                    // Case-insensitive match, so "development" selects statuses whose
                    // AssociatedDeploymentName is "Development".
                    List<AdditionalEnvironmentStatus> environmentStatuseses = tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.FindAll(item => (string.Compare(item.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0));

                    if (environmentStatuseses != null && environmentStatuseses.Count > 0) {
                        // Only the first matching status decides whether to upgrade, even when
                        // several environments share the deployment name.
                        TenantStatus environmentStatus = environmentStatuseses[0].Status;

                        // LiveDeploymentResult is also the error field for this branch, so an
                        // earlier error of any kind blocks the upgrade here.
                        if (string.IsNullOrWhiteSpace(tenantUpgradeResult.LiveDeploymentResult) && environmentStatus == TenantStatus.Upgrade) {
                            TenantAction tenantAction = new TenantAction();

                            tenantAction.TenantIdentity.Id = tenant.Identity.Id;
                            tenantAction.ActionType = TenantActionType.Upgrade;
                            tenantAction.NewTenantData = tenant;
                            tenantAction.PreviousTenantData = tenant;
                            tenantAction.Status = TenantActionStatus.Running;
                            // The action is named after the first matching environment, while the
                            // loop below marks every matching environment.
                            tenantAction.EnvironmentName = environmentStatuseses[0].EnvironmentIdentity.Name;

                            TenantActionWriter tenantActionWriter = new TenantActionWriter();
                            tenantActionWriter.AddTenantAction(tenantAction);

                            // Walks the tenant's AdditionalEnvironments rather than the status
                            // list, marking as Upgrade each one whose deployment name matches
                            // ignoring case.
                            foreach (TenantEnvironment tenantEnvironment in tenant.TenantData.AdditionalEnvironments) {
                                if ((string.Compare(tenantEnvironment.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0)) {
                                    tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.Upgrade, tenantEnvironment.EnvironmentIdentity.Name);
                                }
                            }

                            TenantUpgradeData tenantUpgradeDataForEnv = new TenantUpgradeData(tenantUpgradeData);
                            tenantUpgradeDataForEnv.TenantStatusesBeforeUpgrade = tenant.TenantStatuses.ShallowCopy();
                            tenantUpgradeDataForEnv.DeploymentName = deploymentName;
                            TenantUpgradeDataCollection tenantDataForUpgrade = new TenantUpgradeDataCollection { tenantUpgradeDataForEnv };
                            Logger.LogMessage("Start ExecuteUpgradeTenant Development for code:" + tenant.Identity.Code);
                            // Runs inline, as in the Production branch, with the copied upgrade
                            // data carrying this deployment name.
                            ExecuteUpgradeTenant(sessionId, tenantDataForUpgrade);
                            Logger.LogMessage("End ExecuteUpgradeTenant Development for code:" + tenant.Identity.Code);
                        }
                    }

                } catch (Exception e) {
                    ExceptionHandler.ProcessExceptionAsFault(e, true);
                    // Failures of non-production environments are stored in LiveDeploymentResult
                    // as well, the one per-tenant error field.
                    tenantUpgradeResult.LiveDeploymentResult = e.Message;
                    Logger.LogMessage("Exception CreateActionAndExecuteUpgradeTenant Development for code:" + tenant.Identity.Code);
                }
            }
        }
        #endregion

        #region CreateAsynchronousTenantActionsForUpgrade
        /// <summary>
        /// Queues asynchronous upgrades. For each tenant it finds the DB server and upgrade result
        /// by id and hands both to AddActionAndWorkerTaskForUpgradeTenant, which records the action
        /// and the worker task. An exception is stored on that tenant's result and the loop moves
        /// on, so one failure does not stop the others.
        /// </summary>
        private void CreateAsynchronousTenantActionsForUpgrade(TenantCollection asynchronousTenants, TenantDBServerCollection tenantDBServers, TenantUpgradeResultCollection tenantUpgradeResults, string deploymentName, UpgradeScriptOption upgradeScriptOption) {
            TenantWriter tenantWriter = new TenantWriter();

            foreach (Tenant tenant in asynchronousTenants) {
                // FindIndex matches by id and the index is used directly, so every tenant is
                // expected to have its server in tenantDBServers.
                int tenantDBServerIndex = tenantDBServers.FindIndex(item => item.TenantServerIdentity.Id == tenant.TenantDBServerIdentity.Id);
                TenantDBServer tenantDBServer = tenantDBServers[tenantDBServerIndex];

                // Likewise every tenant is expected to have an entry in tenantUpgradeResults,
                // matched by tenant id.
                int tenantUpgradeResultIndex = tenantUpgradeResults.FindIndex(item => item.TenantIdentity.Id == tenant.Identity.Id);
                TenantUpgradeResult tenantUpgradeResult = tenantUpgradeResults[tenantUpgradeResultIndex];

                if (deploymentName == "Production") {
                    try {
                        // Skips tenants with a recorded error or whose live status is not Upgrade.
                        if (string.IsNullOrWhiteSpace(tenantUpgradeResult.LiveDeploymentResult) && deploymentName == "Production"
                            && tenantUpgradeResult.TenantStatuses.LiveStatus == TenantStatus.Upgrade) {
                            tenantWriter.AddActionAndWorkerTaskForUpgradeTenant(tenant, tenantDBServer, deploymentName, upgradeScriptOption);
                        }
                    } catch (Exception e) {
                        ExceptionHandler.ProcessExceptionAsFault(e, true);
                        tenantUpgradeResult.LiveDeploymentResult = e.Message;
                    }
                } else {
                    try {
                        // Tenants with no additional environment statuses are skipped here with no
                        // message.
                        if (tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses != null && tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.Count > 0) {
                            List<AdditionalEnvironmentStatus> environmentStatuseses = tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.FindAll(x => string.Compare(x.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0);
                            // As in the synchronous inline path, only the first matching
                            // environment status must be Upgrade for the task to be queued.
                            if (string.IsNullOrWhiteSpace(tenantUpgradeResult.LiveDeploymentResult) && environmentStatuseses != null && environmentStatuseses.Count > 0
                                        && environmentStatuseses[0].Status == TenantStatus.Upgrade) {
                                tenantWriter.AddActionAndWorkerTaskForUpgradeTenant(tenant, tenantDBServer, deploymentName, upgradeScriptOption);
                            }
                        }
                    } catch (Exception e) {
                        ExceptionHandler.ProcessExceptionAsFault(e, true);
                        // Stores the error on this tenant only; later tenants in the loop still
                        // get their tasks.
                        tenantUpgradeResult.LiveDeploymentResult = e.Message;
                    }
                }
            }
        }
        #endregion

        #region CreateSynchronousTenantActionForUpgrade
        /// <summary>
        /// Batches synchronous upgrades. Each eligible tenant gets its action recorded now and its
        /// TenantUpgradeData added to a list, and one worker task is queued per non-empty list
        /// after the loop. deploymentName is fixed for the whole call, so only one list can fill:
        /// the first for "Production", the second otherwise. Each call therefore queues at most one
        /// worker task, covering all eligible tenants.
        /// </summary>
        private void CreateSynchronousTenantActionForUpgrade(TenantCollection synchronousTenants, TenantDBServerCollection tenantDBServers, TenantUpgradeResultCollection tenantUpgradeResults, string deploymentName, UpgradeScriptOption upgradeScriptOption) {
            TenantUpgradeDataCollection tenantUpgradeDataCollectionForProductionDeploymentEnv = new TenantUpgradeDataCollection();
            TenantUpgradeDataCollection tenantDataForUpgradeWithDevelopmentEnv = new TenantUpgradeDataCollection();

            foreach (Tenant tenant in synchronousTenants) {
                int tenantDBServerIndex = tenantDBServers.FindIndex(item => item.TenantServerIdentity.Id == tenant.TenantDBServerIdentity.Id);
                TenantDBServer tenantDBServer = tenantDBServers[tenantDBServerIndex];

                int tenantUpgradeResultIndex = tenantUpgradeResults.FindIndex(item => item.TenantIdentity.Id == tenant.Identity.Id);
                TenantUpgradeResult tenantUpgradeResult = tenantUpgradeResults[tenantUpgradeResultIndex];

                if (deploymentName == "Production") {
                    // Unlike the asynchronous path, an error already stored in
                    // LiveDeploymentResult does not exclude the tenant here.
                    if (tenantUpgradeResult.TenantStatuses.LiveStatus == TenantStatus.Upgrade) {
                        bool isProductionActionFailed = false;
                        try {
                            // A failure here is recorded but does not remove the tenant: its
                            // upgrade data is still added to the batch below.
                            AddTenantActionForUpgrade(tenant, deploymentName);
                        } catch (Exception e) {
                            isProductionActionFailed = true;
                            ExceptionHandler.ProcessExceptionAsFault(e, true);
                            tenantUpgradeResult.LiveDeploymentResult = e.Message;
                        }

                        TenantUpgradeData tenantUpgradeData = new TenantUpgradeData {
                            TenantIdentity = tenant.Identity,
                            TenantDBServer = tenantDBServer,
                            UpgradeScriptOption = upgradeScriptOption,
                            TenantStatusesBeforeUpgrade = tenant.TenantStatuses.ShallowCopy(),
                            DeploymentName = deploymentName
                        };

                        // Added whether or not recording the action succeeded.
                        tenantUpgradeDataCollectionForProductionDeploymentEnv.Add(tenantUpgradeData);

                        // On success the field is reset to empty, clearing an older message; on
                        // failure it keeps the exception text. For example, an old message "x" and
                        // a successful action leave "".
                        tenantUpgradeResult.LiveDeploymentResult = isProductionActionFailed ? tenantUpgradeResult.LiveDeploymentResult : string.Empty;
                    }
                } else {
                    // Non-production names need at least one additional environment status before
                    // the match below is checked.
                    if (tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses != null && tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.Count > 0) {
                        // Only additional environment statuses whose deployment name matches,
                        // ignoring case, are checked here.
                        if (tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.FindAll(x => string.Compare(x.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0 && x.Status == TenantStatus.Upgrade).Count > 0) {
                            bool isProductionActionFailed = false;
                            try {
                                // For a non-production name this requires a matching entry in the
                                // tenant's AdditionalEnvironments (see AddTenantActionForUpgrade).
                                AddTenantActionForUpgrade(tenant, deploymentName);

                            } catch (Exception e) {
                                isProductionActionFailed = true;
                                ExceptionHandler.ProcessExceptionAsFault(e, true);
                                tenantUpgradeResult.LiveDeploymentResult = e.Message;
                            }

                            TenantUpgradeData tenantUpgradeData = new TenantUpgradeData {
                                TenantIdentity = tenant.Identity,
                                TenantDBServer = tenantDBServer,
                                UpgradeScriptOption = upgradeScriptOption,
                                DeploymentName = deploymentName,
                                TenantStatusesBeforeUpgrade = tenant.TenantStatuses.ShallowCopy()
                            };
                            tenantDataForUpgradeWithDevelopmentEnv.Add(tenantUpgradeData);

                            // Same rule as the Production branch: an empty string on success, the
                            // exception text on failure.
                            tenantUpgradeResult.LiveDeploymentResult = isProductionActionFailed ? tenantUpgradeResult.LiveDeploymentResult : string.Empty;
                        }
                    }
                }
            }

            // Neither list is queued when empty, because AddSynchronousWorkerTaskForUpgrade reads
            // its first item.
            if (tenantUpgradeDataCollectionForProductionDeploymentEnv.Count > 0) {
                AddSynchronousWorkerTaskForUpgrade(tenantUpgradeDataCollectionForProductionDeploymentEnv);
            }

            if (tenantDataForUpgradeWithDevelopmentEnv.Count > 0) {
                AddSynchronousWorkerTaskForUpgrade(tenantDataForUpgradeWithDevelopmentEnv);
            }
        }
        #endregion

        #region AddTenantActionForUpgrade
        /// <summary>
        /// Records a Running Upgrade action and marks the target environment statuses as Upgrade.
        /// For "Production" that is the single "live" environment. For other names it is every
        /// additional environment whose deployment name matches ignoring case. The action row is
        /// written before the statuses are changed.
        /// </summary>
        private void AddTenantActionForUpgrade(Tenant tenant, string deploymentName) {
            TenantActionWriter tenantActionWriter = new TenantActionWriter();
            TenantAction tenantAction = new TenantAction();

            tenantAction.TenantIdentity.Id = tenant.Identity.Id;
            tenantAction.ActionType = TenantActionType.Upgrade;
            tenantAction.NewTenantData = tenant;
            tenantAction.PreviousTenantData = tenant;
            tenantAction.Status = TenantActionStatus.Running;
            TenantWriter tenantWriter = new TenantWriter();

            if (deploymentName == "Production") {
                tenantAction.EnvironmentName = "live";
                tenantActionWriter.AddTenantAction(tenantAction);
                tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.Upgrade, "live");
            } else {
                // The action is named after the first additional environment whose deployment
                // name matches, ignoring case, and every such environment is marked Upgrade.
                tenantAction.EnvironmentName = tenant.TenantData.AdditionalEnvironments.Find(x => string.Compare(x.AssociatedDeploymentName, deploymentName, StringComparison.OrdinalIgnoreCase) == 0).EnvironmentIdentity.Name;
                tenantActionWriter.AddTenantAction(tenantAction);

                // Marks every matching environment, not only the one the action is named after.
                foreach (TenantEnvironment tenantEnvironment in tenant.TenantData.AdditionalEnvironments) {
                    if ((string.Compare(deploymentName, tenantEnvironment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)) {
                        tenantWriter.UpdateTenantEnvironmentStatus(tenant.Identity, (short)TenantStatus.Upgrade, tenantEnvironment.EnvironmentIdentity.Name);
                    }
                }
            }
        }
        #endregion

        #region AddSynchronousWorkerTaskForUpgrade
        /// <summary>
        /// Replaces any existing UpgradeTenantTask for the first item's tenant with one new task
        /// that carries the whole collection serialized to XML in DataXML. The collection must be
        /// non-empty, since item 0 is read; callers check Count first. The task's TenantIdentity is
        /// the first item's, even when the collection holds several tenants.
        /// </summary>
        private void AddSynchronousWorkerTaskForUpgrade(TenantUpgradeDataCollection tenantDataForUpgrade) {
            TenantWriter tenantWriter = new TenantWriter();
            // Removing the old task first keeps the first tenant from having two upgrade tasks
            // queued.
            tenantWriter.DeleteWorkerTaskForDeploymentType(tenantDataForUpgrade[0].TenantIdentity, WorkerTaskType.UpgradeTenantTask);

            // A zero TimeSpan and null dates are passed for the remaining schedule values.
            WorkerTask workerTask = new WorkerTask(WorkerTaskType.UpgradeTenantTask, default(TimeSpan), default(DateTime?), default(DateTime?), default(DateTime?));
            workerTask.Status = WorkerTaskStatus.Active;
            workerTask.DataXML = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(tenantDataForUpgrade);
            // The timeout period comes from application settings.
            workerTask.TakenTimeoutPeriodInSeconds = ApplicationSettings.TenantWorkerResetTaskIntervalInSeconds;
            workerTask.TenantIdentity = tenantDataForUpgrade[0].TenantIdentity;
            // The environment name is left empty; each item's deployment name travels inside
            // DataXML.
            workerTask.EnvironmentName = string.Empty;

            // Starts as Active, but becomes ReadyToRun when on Azure with zero-downtime upgrade
            // enabled.
            if (ConfigSettings.IsAzure() && ApplicationSettings.IsZeroDowntimeUpgrade) {
                workerTask.Status = WorkerTaskStatus.ReadyToRun;
            }

            tenantWriter.AddWorkerTask(workerTask);
        }
        #endregion

        #region UpdateTenantActionOnUpgrade
        /// <summary>
        /// Sets the message on the passed action object, so the caller sees it too, and then
        /// persists the whole action.
        /// </summary>
        private void UpdateTenantActionOnUpgrade(TenantAction tenantAction, string statusMessage) {
            TenantActionWriter tenantActionWriter = new TenantActionWriter();

            tenantAction.StatusMessage = statusMessage;
            tenantActionWriter.UpdateTenantAction(tenantAction);
        }
        #endregion

        #region GetDocumentsTenantConnectionstring
        /// <summary>
        /// Changes the string only under Windows authentication. Replace substitutes every
        /// case-sensitive occurrence, for example "X_Main" becomes "X_Documents". Under SQL
        /// authentication the input is returned unchanged.
        /// </summary>
        private string GetDocumentsTenantConnectionstring(string connectionString) {
            if (ApplicationSettings.IsDatabaseWindowsAuthentication) {
                connectionString = connectionString.Replace("Main", "Documents");
                return connectionString;
            }
            return connectionString;
        }
        #endregion

        #region ExecuteProductionEnvUpgrade
        /// <summary>
        /// Upgrades the live environment of one tenant in a fixed order. It reads the installed
        /// version from the schema, marks the action and status, and upgrades the database. For
        /// rolling upgrades it runs the pre-artifacts step. On premises without zero downtime it
        /// reruns the database upgrade with the complete script. If nothing failed it upgrades the
        /// artifacts, and finally it enables read-committed snapshot. The returned Result is the
        /// concatenated text of these steps.
        /// </summary>
        private TenantUpgradeInfo ExecuteProductionEnvUpgrade(TenantAction tenantAction, Tenant tenant, TenantUpgradeData tenantUpgradeData) {
            // For example, tenant code "ACME" gives "TaldeRo_ACME". This name is used only on
            // the SQL authentication path.
            var databaseName = "TaldeRo_" + tenant.Identity.Code;
            string tenantConnectionString = tenant.ConnectionString;
            string upgradeDataBaseResult, productionInfo = string.Empty;
            TenantUpgradeInfo tenantUpgradeInfo = new TenantUpgradeInfo();
            TenantReader tenantReader = new TenantReader();
            UpgradeOptions upgradeOptions = new UpgradeOptions();
            upgradeOptions.IsMultitenantDeployment = true;
            upgradeOptions.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;

            Logger.LogMessage("EUT - Before GetSchemaBasedTenantConnectionString- TenantUpgradeOption.Production.");

            // Converted before any version read, so both branches below query with the converted
            // connection string.
            tenantConnectionString = GetSchemaBasedTenantConnectionString(tenantConnectionString);

            ConfigurationEntity dbConfigurationEntity;
            // Windows authentication reads the version from the "dbo" schema and builds its
            // configuration with "Live". SQL authentication uses the tenant database name, the
            // "live" schema, and AgilityConstants.LiveSchema as the schema passed on.
            if (ApplicationSettings.IsDatabaseWindowsAuthentication) {
                dbConfigurationEntity = GetWindowsConfigurationEntityForUpgrade(tenant, tenantUpgradeData.TenantDBServer, "Live");

                upgradeOptions.InstalledVersion = tenantReader.GetTaldeRoProductVersionBasedOnSchema(tenantConnectionString, "dbo");
                productionInfo = "dbo";
            } else {
                dbConfigurationEntity = GetConfigurationEntityForUpgrade(tenant, tenantUpgradeData.TenantDBServer, databaseName);

                upgradeOptions.InstalledVersion = tenantReader.GetTaldeRoProductVersionBasedOnSchema(tenantConnectionString, "live");
                productionInfo = AgilityConstants.LiveSchema;
            }

            UpdateTenantActionOnUpgrade(tenantAction, "Production: " + Strings.GetString(StringName.UpgradingDatabase));
            // The action message and the combined status are updated before the long-running
            // database upgrade starts.
            UpdateCombinedDatabaseEnvironmentStatus(tenant);

            Logger.LogMessage("EUT - Before UpgradeTenantDatabase - TenantUpgradeOption.Production");
            // The returned text is later searched for failure markers, so its wording matters to
            // the steps below.
            upgradeDataBaseResult = UpgradeTenantDatabase(dbConfigurationEntity, tenantConnectionString, productionInfo, upgradeOptions.InstalledVersion, tenantUpgradeData);
            Logger.LogMessage("EUT - UpgradeTenantDatabase() result for Live : " + upgradeDataBaseResult);

            // Runs only for rolling upgrades. PreUpgradeTenantArtifacts returns its input on
            // success but returns only an error line on failure, which replaces the database
            // result.
            if (tenantUpgradeData.UpgradeScriptOption == UpgradeScriptOption.RollingUpgrades) {
                if (ApplicationSettings.IsOnPremiseMultitenantDeployment && tenantUpgradeData.IsZeroDowntimeUpgrade) {
                    // Static setting; PreUpgradeTenantArtifacts uses it in its error text.
                    TenantWorkerSettings.DeploymentName = "Production";
                }
                Logger.LogMessage("EUT - Before PreUpgradeTenantArtifacts - TenantUpgradeOption.Production");
                upgradeDataBaseResult = PreUpgradeTenantArtifacts(tenant, upgradeDataBaseResult, upgradeOptions, "live");
                Logger.LogMessage("EUT - PreUpgradeTenantArtifacts() result for Live : " + upgradeDataBaseResult);
            }

            // A second database pass is made on premises without zero downtime, and only if the
            // first pass text has no UpgradeFailed marker. The option is set to CompleteScript for
            // the call and then set to RollingUpgrades, and this pass's text replaces the earlier
            // result.
            if (ApplicationSettings.IsOnPremiseMultitenantDeployment && !tenantUpgradeData.IsZeroDowntimeUpgrade && !upgradeDataBaseResult.Contains(AgilityConstants.UpgradeFailed)) {
                Logger.LogMessage("EUT - Before UpgradeTenantDatabase - TenantUpgradeOption.Production");
                tenantUpgradeData.UpgradeScriptOption = UpgradeScriptOption.CompleteScript;
                upgradeDataBaseResult = UpgradeTenantDatabase(dbConfigurationEntity, tenantConnectionString, productionInfo, upgradeOptions.InstalledVersion, tenantUpgradeData);
                Logger.LogMessage("EUT - UpgradeTenantDatabase() result for Live : " + upgradeDataBaseResult);
                tenantUpgradeData.UpgradeScriptOption = UpgradeScriptOption.RollingUpgrades;
            }

            // Artifacts are upgraded only when neither failure marker appears in the text so far
            // and ShouldUpgradeDatabaseArtifacts agrees.
            if (!upgradeDataBaseResult.Contains(AgilityConstants.UpgradeFailed) && !upgradeDataBaseResult.Contains(Strings.GetString(StringName.DatabaseCompatibilityLevelUpgradeFailed)) && ShouldUpgradeDatabaseArtifacts(tenantUpgradeData)) {
                UpdateTenantActionOnUpgrade(tenantAction, "Production: " + Strings.GetString(StringName.UpgradingDatabaseArtifacts));

                // During Azure upgrade, as the version in ConfigEntity is upgrade version (bcz of loadSetting), the new artifacts will be upgraded repeatedly if the upgrade failed.
                // So using the Source version for Azure.
                if (ConfigSettings.IsAzure()) {
                    upgradeOptions.InstalledVersion = ApplicationSettings.TAUpgradeVersion;
                }

                if (ApplicationSettings.IsOnPremiseMultitenantDeployment && tenantUpgradeData.IsZeroDowntimeUpgrade) {
                    TenantWorkerSettings.DeploymentName = "Production";
                }
                // The artifacts upgrade uses InstalledVersion, which on Azure was just replaced by
                // the source version.
                tenantUpgradeInfo = UpgradeDatabaseArtifacts(tenant, upgradeOptions, "live");

                ProductVersionInfo installedProductVersionInfo = DBHelper.GetProductVersionInfo(upgradeOptions.InstalledVersion);

                if (installedProductVersionInfo.Compare(new ProductVersionInfo(8, 1, 0, 0)) == ProductVersionComparisonResult.Greater) {
                    GenerateNewTelemetryAPIKey(tenant, "live", "live");
                }
                if (installedProductVersionInfo.Compare(new ProductVersionInfo(2025, 2, 0, 0)) == ProductVersionComparisonResult.Greater) {
                    GenerateAndUpdateThinClientSecurityKeys(tenant.Identity.Code, "live");

                    TenantWriter tenantWriter = new TenantWriter();
                    // Sets the common upgrade-job worker task to ReadyToRun only for installed
                    // versions above 2025.2.0.0.
                    tenantWriter.UpdateWorkerTaskActiveStatus(tenant, WorkerTaskType.UpgradeJobCommon, WorkerTaskActiveStatus.ReadyToRun);
                }
                // Appends the artifacts result, so the final text holds the database and artifacts
                // outcomes in order.
                upgradeDataBaseResult += tenantUpgradeInfo.Result;
                // Runs only after the artifacts step, inside the same success condition.
                AddWorkerTaskForUpgradeJob(tenant.Identity, "live", tenant.Code);
            }

            // With SQL authentication and additional environments, snapshot is enabled and
            // combined environments are reset only once no other environment is still upgrading.
            // Windows authentication or no additional environments enables snapshot
            // unconditionally.
            if (!ApplicationSettings.IsDatabaseWindowsAuthentication &&
                tenant.TenantData.AdditionalEnvironments != null &&
                tenant.TenantData.AdditionalEnvironments.Count > 0) {
                if (!DoesOtherEnvironmentsInUpgradingState(tenant)) {
                    SetReadCommmitedSnapshot(dbConfigurationEntity, true);
                    ResetBackToActiveAllCombinedTenantEnvironments(tenant);
                }
            } else {
                SetReadCommmitedSnapshot(dbConfigurationEntity, true);
            }

            // Overwrites the artifacts-only Result with the combined text built above.
            tenantUpgradeInfo.Result = upgradeDataBaseResult;
            return tenantUpgradeInfo;
        }
        #endregion

        #region PreUpgradeTenantArtifacts
        /// <summary>
        /// Runs the pre-database artifacts upgrade for one tenant environment. The tenant code and
        /// environment name are placed in static TenantWorkerSettings for the call and reset to
        /// null in finally, even on error; DeploymentName is left as set. On success the incoming
        /// result is returned unchanged. On failure the exception is processed, not rethrown, and
        /// an error line replaces the result.
        /// </summary>
        private string PreUpgradeTenantArtifacts(Tenant tenant, string result, UpgradeOptions upgradeOptions, string environmentName) {
            try {
                TenantWorkerSettings.TenantCode = tenant.Identity.Code;
                TenantWorkerSettings.EnvironmentName = environmentName;
                UpgradeDatabase upgradeDatabase = new UpgradeDatabase();
                // Converts the version string to a version object before the upgrade call.
                var installedProductVersionInfo = MultiTenancyDBInstaller.GetInstalledProductVersionInfo(upgradeOptions.InstalledVersion);
                upgradeDatabase.UpgradePreDatabaseArtifacts(installedProductVersionInfo);
            } catch (Exception exception) {
                // The error line names TenantWorkerSettings.DeploymentName, which callers set only
                // for on-premise zero-downtime upgrades.
                result = Environment.NewLine + "Error: Pre upgrade Database Artifacts for EnvironmentName: " + TenantWorkerSettings.DeploymentName + Environment.NewLine;
                ExceptionHandler.SafeProcessExceptionAsFault(exception);
            } finally {
                TenantWorkerSettings.TenantCode = null;
                TenantWorkerSettings.EnvironmentName = null;
            }

            return result;
        }
        #endregion
    }
    #endregion
}
