/*
 * Adds and removes tenant environments and datacenter deployments. It compares a previous state
 * with the requested state to find deployments and environments that were removed or added, then
 * calls the remote tenant service to create, delete, import into or update the status of each
 * environment. Most methods resolve the host that serves an environment through
 * GetHostNameAssociatedToEnvironment, build a channel factory for that host's tenant service URL
 * and make one call inside a using block. Long-running steps record progress on a TenantAction
 * through UpdateTenantAction. The environment name "live" and the deployment name "Production"
 * both map to the datacenter's LiveHostName. Remote failures are mostly rethrown as faults through
 * ExceptionHandler; the exceptions are an existing database during creation and license server
 * errors while registering deployments.
 */
namespace DalsaTix.Core.Services
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Channels;

    using Agility.Common;
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Tenants;
    using Newtonsoft.Json;
    using System.Security.AccessControl;

    using Tenant = Agility.Sdk.Model.Tenants.Tenant;
    using TenantDBServer = Agility.Sdk.Model.Tenants.TenantDBServer;
    using TenantConnectionInfo = Agility.Sdk.Model.Tenants.TenantConnectionInfo;
    using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;
    #endregion

    /// <summary>
    /// Defines the tenant configuratuion service.
    /// </summary>
    public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService
    {
        /// <summary>
        /// Validates if Environment is in use.
        /// </summary>
        /// <param name="latestDatacenter">The Latest request.</param>
        private void ValidateIsEnvironmentInUse(DataCenter latestDatacenter)
        {
            // The stored datacenter is read so it can be compared with latestDatacenter, which
            // holds the requested state; this method only reads and throws and changes nothing.
            var tenantConfigurationReader = new TenantConfigurationReader();
            var existingDatacenter = tenantConfigurationReader.GetDataCenter(latestDatacenter.Identity);

            // When any the existing deployments are removed.
            if (existingDatacenter.AdditionalDeployments != null && existingDatacenter.AdditionalDeployments.Count > 0)
            {
                // Fetch One by one 
                var missingDeployments = new AdditionalDeploymentCollection();
                // Two kinds of loss are tracked. Whole deployments that were removed go into
                // missingDeployments, and their environments are gathered later. Single
                // environments removed from a deployment that still exists go straight into
                // missingEnvironmentIdentities.
                var missingEnvironmentIdentities = new EnvironmentIdentityCollection();

                // Deleted all additional deplyments
                if (latestDatacenter.AdditionalDeployments == null || latestDatacenter.AdditionalDeployments.Count == 0)
                {
                    // When the request has no additional deployments at all, every stored
                    // deployment counts as removed.
                    missingDeployments = existingDatacenter.AdditionalDeployments;
                }
                else
                {
                    #region Environments Removed
                    foreach (AdditionalDeployment existingDeployment in existingDatacenter.AdditionalDeployments)
                    {
                        // Deployments are matched by identity Id only, so a deployment renamed in
                        // the request but keeping its Id is still treated as present.
                        var additionalDeployment = latestDatacenter.AdditionalDeployments.Find(item => item.Identity.Id == existingDeployment.Identity.Id);
                        if (additionalDeployment != null)
                        {
                            if (existingDeployment.EnvironmentIdentityCollection != null && existingDeployment.EnvironmentIdentityCollection.Count > 0)
                            {
                                // A surviving deployment whose requested environment list is null
                                // loses all its stored environments. An empty but non-null list
                                // has the same result, because the loop below then finds no match
                                // for any stored environment.
                                if (additionalDeployment.EnvironmentIdentityCollection == null)
                                {
                                    missingEnvironmentIdentities.AddRange(existingDeployment.EnvironmentIdentityCollection);
                                }
                                else
                                {
                                    foreach (EnvironmentIdentity existingEnvironment in existingDeployment.EnvironmentIdentityCollection)
                                    {
                                        // A stored environment survives only if the request has
                                        // one with the same Id and the same name, with names
                                        // compared after upper-invariant conversion. For example,
                                        // stored {Id 5, "Test"} matches requested {Id 5, "TEST"},
                                        // while requested {Id 5, "Test2"} makes the stored one
                                        // count as removed.
                                        var equivalentEnvironment =
                                            additionalDeployment.EnvironmentIdentityCollection.Find(
                                                item =>
                                                    item.Id == existingEnvironment.Id &&
                                                    item.Name.ToUpperInvariant() == existingEnvironment.Name.ToUpperInvariant());
                                        if (equivalentEnvironment == null)
                                        {
                                            missingEnvironmentIdentities.Add(existingEnvironment);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Deleted Additional Deployments
                            missingDeployments.Add(existingDeployment);
                        }
                    }
                    #endregion Environments Removed
                }

                // Environments of wholly removed deployments are merged into the same list, so one
                // association query covers both kinds of removal.
                if (missingDeployments.Count > 0)
                {
                    foreach (AdditionalDeployment additionalDeployment in missingDeployments)
                    {
                        if (additionalDeployment.EnvironmentIdentityCollection != null && additionalDeployment.EnvironmentIdentityCollection.Count > 0)
                        {
                            missingEnvironmentIdentities.AddRange(additionalDeployment.EnvironmentIdentityCollection);
                        }
                    }
                }

                if (missingEnvironmentIdentities.Count > 0)
                {
                    // Only removed environments are checked; the reader is asked which tenants
                    // within this datacenter still reference any of them.
                    var tenantEnvironmentInfo = new TenantConfigurationReader().GetTenantsAssociatedWithEnvironments(latestDatacenter.Identity, missingEnvironmentIdentities);
                    if (tenantEnvironmentInfo != null && tenantEnvironmentInfo.Count > 0)
                    {
                        // A single associated tenant is enough to reject the whole datacenter
                        // update with a user-facing error code.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CannotUpdateDatacenterSinceEnvironmentIsAssociatedToTenant, null);
                    }
                }
            }
        }

        /// <summary>
        /// Imports the forms and worker tasks for tenant environment.
        /// </summary>
        /// <param name="sdkTenant">The SDK representation Tenant.</param>
        /// <param name="sdkTenantDBServer">The sdk tenant database server.</param>
        /// <param name="host">The host.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <param name="tenantAction">The tenant action object</param>
        private void ImportFormsAndWorkerTasksForTenantEnvironment(Tenant sdkTenant, TenantDBServer sdkTenantDBServer, string host, string environmentName, TenantAction tenantAction)
        {
            // The service URL is derived from the given host, and the factory is disposed once the
            // single remote call returns.
            using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(host)))
            {
                ITenantService tenantService = factory.CreateChannel();
                // The forms and worker tasks are imported on the remote host, authenticated by the
                // datacenter's system session id.
                tenantService.ImportFormsAndWorkerTasksForTenantEnvironment(sdkTenant.DataCenter.SystemSessionId, sdkTenant, sdkTenantDBServer, environmentName);
            }
            // The internal name "live" is shown to users as "Production"; any other environment
            // name is shown unchanged.
            string environmentNameToDisplay = environmentName == "live" ? "Production" : environmentName;
            // The status message is set only after the remote import returns; if the import
            // throws, the action keeps its previous message and is not updated here.
            tenantAction.StatusMessage = Agility.Common.Strings.GetString(Agility.Common.StringName.WorkerTasksAddedFormsImported, environmentNameToDisplay);
            UpdateTenantAction(tenantAction);
        }

        /// <summary>
        /// Add tenant system workertasks based on the schema 
        /// </summary>
        /// <param name="sdkTenant">The sdk.</param>
        /// <param name="host">The host.</param>
        /// <param name="environmentName">Name of the environment.</param>
        private void AddTenantSystemWorkerTasksBasedOnSchema(Tenant sdkTenant, string host, string environmentName)
        {
            using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(host)))
            {
                ITenantService tenantService = factory.CreateChannel();
                // Unlike the import, this call sends only the tenant identity and the environment
                // name, and records no progress on any TenantAction.
                tenantService.AddTenantSystemWorkerTasksBasedOnSchema(sdkTenant.DataCenter.SystemSessionId, sdkTenant.Identity, environmentName);
            }
        }

        /// <summary>
        /// Creates the envirnoment.
        /// </summary>
        /// <param name="sdkTenant">The SDK tenant.</param>
        /// <param name="tenantDBServer">The tenant database server.</param>
        /// <param name="sdkTenantConnectionInfo">The SDK tenant connection information.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <param name="tenantAction">The tenant action object</param>
        /// <param name="errorString">The error message, if any.</param>
        /// <param name="databaseAlreadyExists">Set when the database already exists.</param>
        /// <returns>returns the captured database scripts.</returns>
        private string CreateEnvirnoment(Tenant sdkTenant, Core.Model.Tenants.TenantDBServer tenantDBServer, TenantConnectionInfo sdkTenantConnectionInfo, string environmentName, TenantAction tenantAction, ref string errorString, ref bool databaseAlreadyExists)
        {
            // Remains empty when creation fails with the already-exists message, so the caller
            // gets an empty string in that case.
            string capturedScripts = string.Empty;

            #region Identify Target host to which is associated with Environment
            // The SDK datacenter is converted to the core model because the host lookup works on
            // the core DataCenter type.
            Core.Model.Tenants.DataCenter datacenter = sdkTenant.DataCenter.ConvertToCoreModel();
            // If no deployment lists the environment, the host is an empty string, and that empty
            // value is what is passed on to build the service URL.
            var hostForEnvironment = GetHostNameAssociatedToEnvironment(datacenter, environmentName);
            #endregion Identify Target host to which is associated with Environment

            using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostForEnvironment)))
            {
                ITenantService tenantService = factory.CreateChannel();
                try
                {
                    // The core database server is copied into its SDK form, which the remote
                    // tenant service operations take.
                    var tenantConfigurationdatabaseServer = new TenantDBServer();
                    tenantConfigurationdatabaseServer.ConvertFromCoreModel(tenantDBServer);
                    var environmentNameToDisplay = environmentName == "live" ? "Production" : environmentName;
                    // Progress is announced before any remote work, e.g. "Production " followed by
                    // the creating-environment text when environmentName is "live".
                    tenantAction.StatusMessage = environmentNameToDisplay + " " + Agility.Common.Strings.GetString(Agility.Common.StringName.CreatingEnvironment);
                    UpdateTenantAction(tenantAction);

                    // When the tenant carries a connection string, its password is copied into the
                    // connection info sent with the request. When the string is null or blank, the
                    // connection info keeps whatever password it already had.
                    if (!string.IsNullOrWhiteSpace(sdkTenant.ConnectionString))
                    {
                        var connectionStringInfo = new SqlConnectionStringBuilder();
                        connectionStringInfo.ConnectionString = sdkTenant.ConnectionString;
                        sdkTenantConnectionInfo.TenantPassword = connectionStringInfo.Password;
                    }

                    DalsaTix.Common.Logging.Logger.LogMessage("EAT - Before Create Tenant " + environmentName + " Environment", LogCategory.Debug);
                    // The remote service creates the environment's databases and returns the
                    // scripts it captured, which become this method's result.
                    capturedScripts = tenantService.CreateTenantEnvironment(sdkTenant.DataCenter.SystemSessionId, sdkTenantConnectionInfo, sdkTenant, tenantConfigurationdatabaseServer, environmentName);
                    // The captured scripts are executed remotely only when SQL authentication is
                    // in use. With Windows authentication this step is skipped, and the scripts
                    // are only returned to the caller.
                    if(!ApplicationSettings.IsDatabaseWindowsAuthentication)
                    {
                        DalsaTix.Common.Logging.Logger.LogMessage("EAT - Before ExecuteCaptureDatabaseScripts For : "+ environmentName +" schema", LogCategory.Debug);
                        tenantService.ExecuteCaptureDatabaseScripts(sdkTenant.DataCenter.SystemSessionId, sdkTenantConnectionInfo, sdkTenant, tenantConfigurationdatabaseServer, environmentName);
                        DalsaTix.Common.Logging.Logger.LogMessage("EAT - "+environmentName+"Environment created successfully", LogCategory.Debug);
                    }
                    // The databases-created message is reached only when every remote step above
                    // succeeds.
                    tenantAction.StatusMessage = environmentNameToDisplay +  " " + Agility.Common.Strings.GetString(Agility.Common.StringName.DatabasesCreated);
                    UpdateTenantAction(tenantAction);
                    DalsaTix.Common.Logging.Logger.LogMessage("EAT - After UpdateTenantAction as "+ environmentName+" Environment Created", LogCategory.Debug);
                }
                catch (Exception ex)
                {
                    // The comparison is exact and case-sensitive. Only this message sets the flag,
                    // and in that case the method returns normally without the databases-created
                    // status. Any other message, even one with the same meaning, takes the fault
                    // path.
                    if (ex.Message == "Database already exists.")
                    {
                        databaseAlreadyExists = true;
                    }
                    else
                    {
                        DalsaTix.Common.Logging.Logger.LogMessage("EAT - Exception Message" + ex.Message, LogCategory.Debug);
                        // errorString is passed by ref, so the caller's variable holds the message
                        // even though a fault is thrown right after.
                        errorString = ex.Message;
                        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                    }
                }
            }
            return capturedScripts;
        }

        /// <summary>
        /// Deletes the existing environments.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantBeforeUpdate">The tenant before update.</param>
        /// <param name="tenantDBServer">The tenant database server.</param>
        private void DeleteExistingEnvironments(Core.Model.Tenants.Tenant tenant, Core.Model.Tenants.Tenant tenantBeforeUpdate, Core.Model.Tenants.TenantDBServer tenantDBServer)
        {
            var sdkTenantDBServer = new TenantDBServer();
            sdkTenantDBServer.ConvertFromCoreModel(tenantDBServer);
            // Only environments of the tenant before the update are examined. One that has no
            // environment of exactly the same case-sensitive name in the updated tenant is
            // deleted.
            if (tenantBeforeUpdate.TenantData.AdditionalEnvironments != null && tenantBeforeUpdate.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var exsistingTenantEnvironment in tenantBeforeUpdate.TenantData.AdditionalEnvironments)
                {
                    var equivalentTenantEnvironment = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == exsistingTenantEnvironment.EnvironmentIdentity.Name);
                    if (equivalentTenantEnvironment == null)
                    {
                        // The host is resolved from the updated tenant's datacenter, while the
                        // deletion sends the pre-update tenant, which still describes the
                        // environment being removed.
                        var hostForEnvironment = GetHostNameAssociatedToEnvironment(tenant.DataCenter, exsistingTenantEnvironment.EnvironmentIdentity.Name);
                        DeleteEnvironment(hostForEnvironment, tenantBeforeUpdate, sdkTenantDBServer, exsistingTenantEnvironment.EnvironmentIdentity.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the environment.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="tenant">The tenant.</param>
        /// <param name="sdkTenantDBServer">The SDK tenant database server.</param>
        /// <param name="environmentName">Name of the environment.</param>
        private void DeleteEnvironment(string host, Core.Model.Tenants.Tenant tenant, TenantDBServer sdkTenantDBServer, string environmentName)
        {
            // Each deletion opens its own channel to the environment's host, so deletions across
            // several hosts are independent calls.
            using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(host)))
            {
                ITenantService tenantService = factory.CreateChannel();
                try
                {
                    var sdkTenant = new Tenant();
                    // The conversion runs inside the try, so a conversion failure is logged and
                    // turned into a fault just like a remote failure.
                    sdkTenant.ConvertFromCoreModel(tenant);

                    DalsaTix.Common.Logging.Logger.LogMessage("EAT - Before Delete Tenant environment " + environmentName, LogCategory.Debug);
                    // A failure here stops DeleteExistingEnvironments at this environment;
                    // environments already deleted in earlier iterations stay deleted.
                    tenantService.DeleteTenantEnvironment(sdkTenant.DataCenter.SystemSessionId, sdkTenant, sdkTenantDBServer, environmentName);
                    DalsaTix.Common.Logging.Logger.LogMessage("EAT - After Delete Tenant environment " + environmentName, LogCategory.Debug);
                }
                catch (Exception ex)
                {
                    DalsaTix.Common.Logging.Logger.LogMessage("EAT - Exception Message" + ex.Message, LogCategory.Debug);
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
        }

        /// <summary>
        /// Creates the new environments.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantBeforeUpdate">The tenant before update.</param>
        /// <param name="tenantDBServer">The tenant database server.</param>
        /// <param name="tenantActionCollection">The tenant action collection.</param>
        /// <returns>returns the environment missing in db if any else empty collection.</returns>
        private TenantEnvironmentCollection CreateNewEnvironments(Core.Model.Tenants.Tenant tenant, Core.Model.Tenants.Tenant tenantBeforeUpdate, Core.Model.Tenants.TenantDBServer tenantDBServer, TenantActionCollection tenantActionCollection)
        {
            // The result lists the environments of the updated tenant whose names did not exist
            // before the update. It is empty when the updated tenant has no additional
            // environments or none are new.
            var missingTenantEnvironment = new TenantEnvironmentCollection();
            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                string errorString = string.Empty;
                bool databaseAlreadyExists = false;
                var updatedTenant = new Tenant();
                updatedTenant.ConvertFromCoreModel(tenant);

                var sdkTenantDBServer = new TenantDBServer();
                sdkTenantDBServer.ConvertFromCoreModel(tenantDBServer);

                // Connection info is fetched once, from the live host, and reused for every
                // environment created below.
                var sdkDatabaseConnection = GetTenantConnectionInfo(updatedTenant, sdkTenantDBServer);
                // Clearing the connection string after the connection info is fetched means
                // CreateEnvirnoment skips copying a password from it. The password comes from the
                // fetched connection info instead, and the connection string is not sent on with
                // the tenant.
                updatedTenant.ConnectionString = null;

                // Get the environments that are to be created.
                foreach (TenantEnvironment currentTenantEnvironment in tenant.TenantData.AdditionalEnvironments)
                {
                    // A null environment list in tenantBeforeUpdate means every environment is new.
                    // New environments are found by exact name match.
                    var equivalentTenantEnvironment = tenantBeforeUpdate.TenantData.AdditionalEnvironments == null ? null : tenantBeforeUpdate.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == currentTenantEnvironment.EnvironmentIdentity.Name);
                    // For example, environments "QA" and "UAT" in the update with only "QA" before
                    // give a result holding just "UAT".
                    if (equivalentTenantEnvironment == null)
                    {
                        missingTenantEnvironment.Add(currentTenantEnvironment);
                    }
                }

                if (missingTenantEnvironment.Count > 0)
                {
                    // Sorting descending on the boolean puts environments with SeparateDatabase
                    // set first. For example, [A false, B true, C false] is processed as B, A, C,
                    // keeping the original order among equals.
                    var missingTenantEnvironmentOrderedBySeparateDB = missingTenantEnvironment.OrderByDescending(item => item.SeparateDatabase).ToList();
                    foreach (var missingTenantEnvironmentItem in missingTenantEnvironmentOrderedBySeparateDB)
                    {
                        // Each new environment needs exactly one TenantAction with the same
                        // environment name. SingleOrDefault throws on duplicates and returns null
                        // when there is none.
                        var tenantAction = tenantActionCollection.SingleOrDefault(item => item.EnvironmentName == missingTenantEnvironmentItem.EnvironmentIdentity.Name);
                        var newTenantEnvironment = tenantAction.NewTenantData.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == missingTenantEnvironmentItem.EnvironmentIdentity.Name);
                        var sdkNewTenantEnvironment = updatedTenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == missingTenantEnvironmentItem.EnvironmentIdentity.Name);
                        // The SDK copy of the environment is overwritten with the action's
                        // NewTenantData, so creation uses the values recorded on the action rather
                        // than those from the tenant conversion.
                        sdkNewTenantEnvironment.ConvertFromCoreModel(newTenantEnvironment);

                        // Get the reference of tenant environment.
                        tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == missingTenantEnvironmentItem.EnvironmentIdentity.Name);
                        sdkNewTenantEnvironment.ConvertToCoreModel();

                        // errorString and databaseAlreadyExists are shared by every iteration, so
                        // once one environment reports an existing database the flag stays true
                        // for the rest. Any other creation failure throws and leaves later
                        // environments uncreated.
                        CreateEnvirnoment(updatedTenant, tenantDBServer, sdkDatabaseConnection, missingTenantEnvironmentItem.EnvironmentIdentity.Name, tenantAction, ref errorString, ref databaseAlreadyExists);
                    }
                }
            }
            // The list is built before creation starts, so it contains every new environment
            // whether or not its creation completed.
            return missingTenantEnvironment;
        }

        /// <summary>
        /// Gets the host name associated to environment.
        /// </summary>
        /// <param name="dataCenter">The data center.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <returns>returns the host name for associated environment</returns>
        private string GetHostNameAssociatedToEnvironment(DataCenter dataCenter, string environmentName)
        {
            // "live" maps straight to the datacenter's live host without looking at any
            // deployment.
            if (environmentName == "live")
            {
                return dataCenter.LiveHostName;
            }

            if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
            {
                foreach (var additionalDeployment in dataCenter.AdditionalDeployments)
                {
                    if (additionalDeployment.EnvironmentIdentityCollection != null && additionalDeployment.EnvironmentIdentityCollection.Count > 0)
                    {
                        // The first deployment listing an environment with exactly this
                        // case-sensitive name wins. For example, if "QA" appears in deployments D1
                        // and then D2, D1's host is returned.
                        if (additionalDeployment.EnvironmentIdentityCollection.Find(item => item.Name == environmentName) != null)
                        {
                            return additionalDeployment.HostName;
                        }
                    }
                }
            }
            // Callers receive an empty string, not null, when no deployment lists the environment.
            return string.Empty;
        }

        /// <summary>
        /// Sets the host name associated to environment.
        /// </summary>
        /// <param name="dataCenter">The data center.</param>
        /// <param name="taldeRoHostName">Name of the taldero host.</param>
        /// <param name="deploymentName">Name of the deployment.</param>
        private void SetHostNameAssociatedToEnvironment(DataCenter dataCenter, string taldeRoHostName, string deploymentName)
        {
            // Only the exact case-sensitive name "Production" targets the live host; every other
            // name is matched against deployment names ignoring case.
            if (deploymentName == "Production")
            {
                dataCenter.LiveHostName = taldeRoHostName;
            }
            else
            {
                // The host name is changed in place on the first deployment whose name matches
                // ignoring case, so the caller's DataCenter object carries the new value.
                dataCenter.AdditionalDeployments.Find(item => item.Identity.Name.ToUpperInvariant() == deploymentName.ToUpperInvariant()).HostName = taldeRoHostName;
            }
        }

        /// <summary>
        /// Gets the host name associated to deployment.
        /// </summary>
        /// <param name="dataCenter">The data center.</param>
        /// <param name="deploymentName">Name of the deployment.</param>
        /// <returns>returns host associated to deployment </returns>
        private string GetHostNameAssociatedToDeployment(DataCenter dataCenter, string deploymentName)
        {
            // Mirrors the setter: "Production" reads the live host, and other names are looked up
            // among the additional deployments.
            if (deploymentName == "Production")
            {
                return dataCenter.LiveHostName;
            }

            foreach (var additionalDeployment in dataCenter.AdditionalDeployments)
            {
                // The match is ordinal and ignores case, so "staging" finds a deployment named
                // "Staging"; the first match is returned.
                if (string.Compare(additionalDeployment.Identity.Name, deploymentName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return additionalDeployment.HostName;
                }
            }
            // An empty string is returned when no deployment has the given name.
            return string.Empty;
        }

        /// <summary>
        /// Gets the tenant connection information.
        /// </summary>
        /// <param name="sdkTenant">The sdk tenant.</param>
        /// <param name="sdkTenantDBServer">The tenant database server.</param>
        /// <returns>
        /// returns the instnace of tenant connection info
        /// </returns>
        private TenantConnectionInfo GetTenantConnectionInfo(Tenant sdkTenant, TenantDBServer sdkTenantDBServer)
        {
            TenantConnectionInfo tenantConnectionInfo = null;
            // The connection info is always requested from the live host, whichever environment it
            // will later be used for.
            using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(sdkTenant.DataCenter.LiveHostName)))
            {
                ITenantService tenantService = factory.CreateChannel();
                DalsaTix.Common.Logging.Logger.LogMessage("EAT - Before GetTenantConnectionInfo : ", LogCategory.Debug);
                tenantConnectionInfo = tenantService.GetTenantConnectionInfo(sdkTenant.DataCenter.SystemSessionId, sdkTenant, sdkTenantDBServer);
                DalsaTix.Common.Logging.Logger.LogMessage("EAT - After GetTenantConnectionInfo : ", LogCategory.Debug);
            }
            // Whatever the remote service returned is passed back unchanged; the initial null is
            // only replaced inside the using block.
            return tenantConnectionInfo;
        }

        /// <summary>
        /// Augments the deployment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataCenter">The datacenter.</param>
        private void AddDeployments(string sessionId, DataCenter dataCenter)
        {
            // A null datacenter throws before anything is registered. The sessionId argument is
            // used only for the license server calls; every registration uses the datacenter's own
            // system session id.
            ArgumentValidator.ValidateForNotNull("DataCenter", dataCenter);
            // One DeploymentSummary is reused for every deployment. Its two profile ids are
            // overwritten before each AddDeployment call, so each call sees the ids of the
            // deployment being registered.
            var deploymentSummary = new DeploymentSummary();
            deploymentSummary.CoreWorkerServiceProfileId = dataCenter.ProdCoreWorkerServiceProfileId;
            deploymentSummary.TransServerServiceProfileId = dataCenter.ProdTransServerServiceProfileId;

            // The live deployment is registered first, using the datacenter's production profile
            // ids.
            AddDeployment(dataCenter.SystemSessionId, dataCenter.LiveHostName, dataCenter.ProductVersion, deploymentSummary);

            // Need to update datacenters of additional deployments as well
            //Change host name for all environments in a deployment
            if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
            {
                foreach (var additionalDeployment in dataCenter.AdditionalDeployments)
                {
                    deploymentSummary.CoreWorkerServiceProfileId = additionalDeployment.CoreWorkerServiceProfileId;
                    deploymentSummary.TransServerServiceProfileId = additionalDeployment.TransServerServiceProfileId;
                    // A registration failure throws a fault and stops the remaining deployments,
                    // unlike the license errors below, which are only logged.
                    AddDeployment(dataCenter.SystemSessionId, additionalDeployment.HostName, additionalDeployment.ProductVersion, deploymentSummary);
                    //Start Deployment License Managment
                    
                    try
                    {
                        DeploymentLicenseServers dLS = null;
                        // License servers are synchronised only in on-premise multitenant mode;
                        // otherwise dLS stays null and nothing is sent.
                        if (ApplicationSettings.IsOnPremiseMultitenantDeployment)
                        {
                            // License servers are looked up by deployment name and written back
                            // only when the lookup found a record that has a server list.
                            dLS = GetLicenseServers(sessionId, additionalDeployment.Identity.Name);
                            if (dLS != null && dLS.LicenseServers != null)
                            {
                                DeploymentLicenseServersCollection deploymentLicenseServersCollection = new DeploymentLicenseServersCollection();
                                deploymentLicenseServersCollection.Add(dLS);
                                UpdateLicenseServers(sessionId, deploymentLicenseServersCollection);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and swallowed, so a licensing problem on one
                        // deployment does not stop registration of the remaining deployments.
                        DalsaTix.Common.Logging.Logger.LogMessage("Error while UpdateLicenseServers from UpdateDatacenter" + ex.Message, LogCategory.Debug);
                    }
                    //End Deployment License Managment


                }
            }
        }

        /// <summary>
        /// Augments the deployment.
        /// </summary>
        /// <param name="datacenterSystemSessionId">The datacenter system session identifier.</param>
        /// <param name="hostname">The hostname.</param>
        /// <param name="productVersion">The product version.</param>
        /// <param name="deploymentSummary">The deployment summary.</param>
        private void AddDeployment(string datacenterSystemSessionId, string hostname, string productVersion, DeploymentSummary deploymentSummary)
        {
            try
            {
                // The product version decides the path. For example, a version whose major part is
                // 8 or more is saved through SaveDeployment with the summary. A version whose
                // major part is 7 is sent to the remote AddDeployment on that host with only the
                // session id, and the summary goes unused.
                var productVerInfo = Galtarix.TaldeRo.Install.Common.DBHelper.GetProductVersionInfo(productVersion);
                if (productVerInfo.Major >= 8)
                {
                    SaveDeployment(datacenterSystemSessionId, hostname, deploymentSummary);
                }
                else
                {
                    using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostname)))
                    {
                        ITenantService tenantService = factory.CreateChannel();
                        tenantService.AddDeployment(datacenterSystemSessionId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one while reading the product version, is rethrown as a
                // fault to the caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sets one status on the tenant's environments. When isUpdateTenant is false, live and
        /// every additional environment are updated. When it is true, live is skipped and only
        /// additional environments whose status is CreationConfirmed are updated. For example, with
        /// QA CreationConfirmed and UAT in another status, true updates only QA, while false
        /// updates live, QA and UAT.
        /// </summary>
        private void UpdateTenantStatusInAllEnvironments(Core.Model.Tenants.Tenant tenant, short tenantStatus, ResourceIdentity lastModifiedResource, bool updateInMaster, bool isUpdateTenant)
        {
            try
            {
                // The null check sits inside the try, so a null tenant also surfaces as a fault
                // from the catch below.
                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                #region Update Datacenter DB
                if (isUpdateTenant == false)
                {
                    InternalUpdateTenantEnvironmentStatus(tenant, "live", tenantStatus, updateInMaster, lastModifiedResource);
                }
                #endregion

                #region Update Environment DBs
                if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                {
                    // Environments are updated one after another, so a failure partway leaves the
                    // earlier environments already updated.
                    foreach (TenantEnvironment tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
                    {
                        //DEV-3405 - Issue with copying tenant for custom environments in deployments other than Live during EU with database windows authentication
                        if (isUpdateTenant == true && tenantEnvironment.Status == TenantStatus.CreationConfirmed)
                        {
                            InternalUpdateTenantEnvironmentStatus(tenant, tenantEnvironment.EnvironmentIdentity.Name, tenantStatus, updateInMaster, lastModifiedResource);
                        }
                        else if (isUpdateTenant == false)
                        {
                            InternalUpdateTenantEnvironmentStatus(tenant, tenantEnvironment.EnvironmentIdentity.Name, tenantStatus, updateInMaster, lastModifiedResource);
                        }
                    }
                }
                #endregion Update Environment DBs
            }
            catch (Exception ex)
            {
                // Every failure from the loop, whether validation, the master write or a remote
                // call, is rethrown through the safe fault conversion.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates one environment's status in two places: first, when updateInMaster is set, in
        /// the master configuration store through the writer, then on the host that serves the
        /// environment through the remote service.
        /// </summary>
        private void InternalUpdateTenantEnvironmentStatus(Core.Model.Tenants.Tenant tenant, string environmentName, short tenantStatus, bool updateInMaster, ResourceIdentity resourceIdentity)
        {
            var updatedTenant = new Tenant();
            updatedTenant.ConvertFromCoreModel(tenant);
            // The master write happens before the remote call, so a remote failure leaves the
            // master store already holding the new status.
            if (updateInMaster)
            {
                var tenantConfigurationReader = new TenantConfigurationWriter();
                tenantConfigurationReader.UpdateTenantEnvironmentStatus(tenant.Identity, tenantStatus, environmentName, resourceIdentity);
            }

            //Get Target Host
            var targetHost = GetHostNameAssociatedToEnvironment(tenant.DataCenter, environmentName);
            // The host comes from the tenant's datacenter; for "live" it is the live host, and for
            // an environment missing from every deployment it is an empty string.
            using (SdkServiceChannelFactory<ITenantService> factory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(targetHost)))
            {
                ITenantService tenantService = factory.CreateChannel();
                // The remote call receives the SDK conversion of the tenant made at the start,
                // together with the datacenter's system session id.
                tenantService.UpdateTenantEnvironmentStatus(tenant.DataCenter.SystemSessionId, updatedTenant, tenantStatus, environmentName);
            }
        }
    }
}
