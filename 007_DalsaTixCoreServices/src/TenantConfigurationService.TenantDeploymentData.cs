/*
 * Private helpers that carry tenant data between the locally stored core model and the remote
 * tenant services of a data center's deployments. Each remote call follows the same path: build a
 * URL from a host name with GetTenantServiceurl, open an SdkServiceChannelFactory for
 * ITenantService inside a using block, convert core objects to SDK objects, and call the service
 * with the data center's SystemSessionId. The host is picked either as the live host, as the host
 * of an additional deployment matched by name, or as the newest deployment found by
 * GetLatestDeploymentHostName. Product major version 8 is the threshold that decides whether a
 * deployment is called, skipped or used as a fallback. Reads merge the service's answer back into
 * the core Tenant, and writes strip environment passwords first.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Galtarix.TaldeRo.Install.Common;
using System;
using System.Linq;
using System.ServiceModel;
using SDKModel = Agility.Sdk.Model;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Defines TenantConfigurationService.
    /// </summary>
    public partial class TenantConfigurationService
    {
        #region Private Functions

        /// <summary>
        /// Updates the Tenant deployment data for specified tenant.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        private void UpdateTenantDeploymentData(Tenant tenant)
        {
            // call datacenter host for updating data
            if (DBHelper.GetProductVersionInfo(tenant.DataCenter.ProductVersion).Major >= 8)
            {
                // The live host is called only when the data center's own product version has
                // major 8 or higher; for 7.x the live call is skipped, but the additional
                // deployments below are still examined.
                this.InternalUpdateTenantDeploymentData(tenant, tenant.DataCenter.LiveHostName);
            }

            // With no additional environments there is nothing to push to the other deployments,
            // so the loop is skipped entirely.
            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                // The loop runs over the data center's deployments, not over the tenant's
                // environments, so a deployment host gets one call even when several of the
                // tenant's environments are associated with it.
                foreach (var deployment in tenant.DataCenter.AdditionalDeployments)
                {
                    // A deployment counts as used by the tenant when some environment's
                    // AssociatedDeploymentName equals the deployment's name, ignoring case; Find
                    // stops at the first such environment.
                    var tenantEnvironment = tenant.TenantData.AdditionalEnvironments.Find(item => string.Compare(item.AssociatedDeploymentName, deployment.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0);
                    if (tenantEnvironment != null)
                    {
                        // Same major-version rule as for the live host: a deployment at 7.x is
                        // skipped, while 8.0 and later are called.
                        if (DBHelper.GetProductVersionInfo(deployment.ProductVersion).Major >= 8)
                        {
                            this.InternalUpdateTenantDeploymentData(tenant, deployment.HostName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Internals the update tenant deployment data.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="host">The host.</param>
        private void InternalUpdateTenantDeploymentData(Tenant tenant, string host)
        {
            // The host name is turned into the tenant service endpoint, and the factory below is
            // disposed when the using block ends.
            var url = this.GetTenantServiceurl(host);
            using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(url))
            {
                ITenantService tenantServiceClientProxy = clientProxyFactory.CreateChannel();
                SDKModel.Tenants.Tenant sdkTenant = new SDKModel.Tenants.Tenant();
                // The whole core tenant, including its TenantData, is converted to the SDK shape
                // that the service expects.
                sdkTenant.ConvertFromCoreModel(tenant);

                Logger.LogMessage("Before UpdateTenant DeploymentData", LogCategory.Information);

                // The data center's SystemSessionId is sent whatever host is targeted, including
                // the hosts of additional deployments.
                tenantServiceClientProxy.UpdateTenantDeploymentData(tenant.DataCenter.SystemSessionId, sdkTenant);

                Logger.LogMessage("After UpdateTenant DeploymentData", LogCategory.Information);
            }
        }

        /// <summary>
        /// Clears the tenant passwords.
        /// </summary>
        /// <param name="sdkTenant">The SDK tenant.</param>
        private void ClearTenantPasswords(SDKModel.Tenants.Tenant sdkTenant)
        {
            // Only the SDK copy is changed; the core tenant keeps its passwords. A null or empty
            // environment list leaves the object untouched.
            if (sdkTenant.TenantData.AdditionalEnvironments != null && sdkTenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var env in sdkTenant.TenantData.AdditionalEnvironments)
                {
                    // Every additional environment's AdministratorPassword is blanked before the
                    // copy is sent to a service.
                    env.AdministratorPassword = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the name of the latest deployment host.
        /// </summary>
        /// <param name="dataCenter">The data center.</param>
        /// <returns></returns>
        private string GetLatestDeploymentHostName(DataCenter dataCenter)
        {
            // The live version is the starting baseline that an additional deployment must beat in
            // order to be chosen.
            ProductVersionInfo currentDeloymenttVersion = DBHelper.GetProductVersionInfo(dataCenter.ProductVersion);
            AdditionalDeployment selectedDeployment = null;
            if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
            {
                foreach (var deployment in dataCenter.AdditionalDeployments)
                {
                    // The newest deployment that is newer than the live version wins. For example,
                    // with live at 8.0 and additional deployments at 8.2 then 8.1 in that order,
                    // 8.2 is selected.
                    if (DBHelper.GetProductVersionInfo(deployment.ProductVersion).Compare(currentDeloymenttVersion) == ProductVersionComparisonResult.Greater)
                    {
                        selectedDeployment = deployment;
                        // Raising the baseline means later deployments must beat the current
                        // winner rather than the live version. Because only Greater counts, a
                        // deployment equal to the baseline never replaces it: with live at 8.1 and
                        // one deployment at 8.1, the live host is kept.
                        currentDeloymenttVersion = DBHelper.GetProductVersionInfo(deployment.ProductVersion);
                    }
                }
            }

            // A selected deployment exists only if at least one was strictly newer than live.
            if (selectedDeployment != null) { return selectedDeployment.HostName; }

            // Fallback when the deployment list is null, empty, or holds nothing newer than live.
            return dataCenter.LiveHostName;
        }

        /// <summary>
        /// Gets the name of the deployment name associated with environment.
        /// </summary>
        /// <param name="dataCenter">The data center.</param>
        /// <param name="environmentName">Name of the environment.</param>
        /// <returns></returns>
        private string GetDeploymentNameAssociatedWithEnvironment(DataCenter dataCenter, string environmentName)
        {
            // This value is returned unchanged when the environment is not "live" and no
            // deployment lists it.
            string deploymentName = string.Empty;

            // The check is an exact, case-sensitive match, so "Live" goes to the deployment search
            // instead.
            if (environmentName == "live")
            {
                deploymentName = "live";
            }
            else
            {
                if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
                {
                    foreach (var deploymeny in dataCenter.AdditionalDeployments)
                    {
                        // Environment names are compared with ==, which is ordinal and
                        // case-sensitive, unlike the case-insensitive deployment-name matches
                        // elsewhere in this class.
                        var selectedEnvironment = deploymeny.EnvironmentIdentityCollection.Find(env => env.Name == environmentName);
                        if (selectedEnvironment != null)
                        {
                            deploymentName = deploymeny.Identity.Name;
                            // The first deployment whose environment collection contains the name
                            // wins; later deployments are not examined.
                            break;
                        }
                    }
                }
            }

            return deploymentName;
        }

        /// <summary>
        /// Determines whether [is deployment version below8] [the specified version].
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        private bool IsDeploymentVersionBelow8(string version)
        {
            // Only the major part is compared: 7.9 returns true, while 8.0 and 8.5 return false.
            if (DBHelper.GetProductVersionInfo(version).Major < 8)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [is deployment version below81] [the specified version].
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>
        ///   <c>true</c> if the version is 8.1; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDeploymentVersionBelow81(string version)
        {
            if (DBHelper.GetProductVersionInfo(version).Compare(new ProductVersionInfo(8, 1, 0, 0)) == ProductVersionComparisonResult.Equal)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the user name of the administrator for each environment.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="sdkTenant">The SDK tenant.</param>
        private void SetAdministratorUserIdForEachEnvironment(Tenant tenant, SDKModel.Tenants.Tenant sdkTenant)
        {
            // The core tenant's environments drive the loop, and each one is matched to the SDK
            // environment with the same EnvironmentIdentity.Name. SingleOrDefault throws if two
            // SDK environments share that name.
            if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
            {
                foreach (var environment in tenant.TenantData.AdditionalEnvironments)
                {
                    var additionalEnvironment = sdkTenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environment.EnvironmentIdentity.Name);
                    if (additionalEnvironment != null)
                    {
                        // The per-environment user ID is copied first and kept as it is unless the
                        // deployment rule below replaces it.
                        additionalEnvironment.AdministratorUserId = environment.AdministratorUserId;

                        //Check if Environment resides in 8.0 deployment
                        AdditionalDeployment associatedDeployment = tenant.DataCenter.AdditionalDeployments.SingleOrDefault(item => string.Compare(item.Identity.Name, environment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0);
                        // For deployments at 8.0 or later, a null, empty or whitespace
                        // per-environment user ID is replaced by the tenant-level
                        // AdministratorUserID. Below 8 the blank value is left as it is.
                        if (!this.IsDeploymentVersionBelow8(associatedDeployment.ProductVersion))
                        {
                            if (string.IsNullOrWhiteSpace(environment.AdministratorUserId))
                            {
                                additionalEnvironment.AdministratorUserId = tenant.AdministratorUserID;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests the message connector pools for data center.
        /// </summary>
        /// <param name="selectedDataCenter">The selected data center.</param>
        /// <param name="messageConnectorPools">The message connector pools.</param>
        /// <param name="dataCenterUrl">The data center URL.</param>
        private void TestMessageConnectorPoolsForDataCenter(DataCenter selectedDataCenter, MessageConnectorPoolCollection messageConnectorPools, string dataCenterUrl)
        {
            // The caller's collection is the result: it is sent to the data center for testing and
            // then refilled with the pools the service returns.
            using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(dataCenterUrl))
            {
                ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();

                // Since the call will be made to the datacenter immediately before creating the tenant, it's not necessary to attach the endpoint identity to the service
                SDKModel.Capture.Import.MessageConnectorPoolCollection connectionPoolsCollection = new SDKModel.Capture.Import.MessageConnectorPoolCollection();
                connectionPoolsCollection.ConvertFromCoreModel(messageConnectorPools);
                // The call goes to whatever URL the caller supplies, authenticated with the
                // selected data center's SystemSessionId.
                SDKModel.Capture.Import.MessageConnectorPoolCollection validatedMessageConnectorPools = tenantClientProxy.TestMessageConnectorPools(selectedDataCenter.SystemSessionId, connectionPoolsCollection);
                // When the service returns null, the caller's collection keeps its original,
                // untested content.
                if (validatedMessageConnectorPools != null)
                {
                    // Clearing first makes the validated pools replace the originals instead of
                    // being appended after them.
                    messageConnectorPools.Clear();
                    validatedMessageConnectorPools.ConvertCollectionToCoreModel(messageConnectorPools);
                }
            }
        }

        /// <summary>
        /// Updates the messageconnector pool.
        /// </summary>
        /// <param name="messageConnectorPool">The message connector pool.</param>
        /// <param name="selectedDataCenter">The selected data center.</param>
        /// <param name="dataCenterUrl">The data center URL.</param>
        private void UpdateMessageconnectorPool(MessageConnectorPool messageConnectorPool, DataCenter selectedDataCenter, string dataCenterUrl)
        {
            // One-way update: the pool is converted and sent, and nothing is read back or changed
            // in the caller's object.
            using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(dataCenterUrl))
            {
                ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();

                // Since the call will be made to the datacenter immediately before creating the tenant, it's not necessary to attach the endpoint identity to the service
                SDKModel.Capture.Import.MessageConnectorPool messageConnectorPoolSdkModel = new SDKModel.Capture.Import.MessageConnectorPool();
                messageConnectorPoolSdkModel.ConvertFromCoreModel(messageConnectorPool);
                tenantClientProxy.UpdateMessageConnectorPool(selectedDataCenter.SystemSessionId, messageConnectorPoolSdkModel);
            }
        }

        /// <summary>
        /// Gets the tenant.
        /// </summary>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <param name="validateSession">if set to <c>true</c> [validate session].</param>
        /// <returns></returns>
        private Tenant InternalGetTenant(TenantIdentity tenantIdentity, bool validateSession, bool getAdditionalInfo)
        {
            // Builds a tenant from two sources. The stored configuration is read locally, the live
            // host's tenant service is asked for the runtime fields, and, when getAdditionalInfo
            // is true, deployments at 8.0 or later are asked for per-environment details. Any
            // exception on the way is passed through SafeProcessExceptionAsFault and the result is
            // thrown.
            Tenant tenant;

            try
            {
                TenantConfigurationReader tenantReader = new TenantConfigurationReader();

                tenant = tenantReader.GetTenant(tenantIdentity);
                this.GetDataCenterAdditionalInfo(tenant.DataCenter, false);

                // The live host's service is the source of every tenant-level field copied below.
                var url = this.GetTenantServiceurl(tenant.DataCenter.LiveHostName);

                using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(url))
                {
                    ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();
                    SDKModel.Tenants.TenantIdentity identity = new SDKModel.Tenants.TenantIdentity();
                    identity.ConvertFromCoreModel(tenantIdentity);
                    // validateSession is passed through unchanged to the remote GetTenant.
                    SDKModel.Tenants.Tenant sdkTenant = tenantClientProxy.GetTenant(tenant.DataCenter.SystemSessionId, identity, validateSession);

                    //Retrieving only from Production as this line is only used for validating Tenant's survival
                    tenant.AdministratorUserID = sdkTenant.AdministratorUserId;
                    tenant.ConnectionString = sdkTenant.ConnectionString;
                    tenant.Administrator.Id = sdkTenant.Administrator.Id;
                    tenant.License = sdkTenant.License;

                    // These null checks keep the locally read values when the service omits a
                    // collection, instead of overwriting them with null.
                    if (sdkTenant.DevelopmentLicenses != null)
                    {
                        tenant.DevelopmentLicenses = sdkTenant.DevelopmentLicenses.ConvertToCoreModel();
                    }

                    // The SDK value is cast to the core enum, so the two enums are assumed to
                    // share numeric values.
                    tenant.IgnoreError = (IgnoreErrorType)sdkTenant.IgnoreError;

                    if (sdkTenant.ProductLicenses != null)
                    {
                        tenant.ProductLicenses = sdkTenant.ProductLicenses.ConvertToCoreModel();
                    }

                    if (sdkTenant.TenantReportingSettings != null)
                    {
                        tenant.TenantReportingSettings = sdkTenant.TenantReportingSettings.ConvertToCoreModel();
                    }

                    if (sdkTenant.RetentionPolicySettings != null)
                    {
                        tenant.RetentionPolicySettings = sdkTenant.RetentionPolicySettings.ConvertToCoreModel();
                    }

                    // The allocations are rebuilt as a new collection from the service's list,
                    // which drops any locally read entries.
                    if (sdkTenant.DeploymentLicenseAllocations != null)
                    {
                        tenant.DeploymentLicenseAllocations = new DeploymentLicenseAllocationCollection();
                        foreach (var deploymentLicenseAllocation in sdkTenant.DeploymentLicenseAllocations)
                        {
                            DeploymentLicenseAllocation deploymentLicenseAllocationCore = deploymentLicenseAllocation.ConvertToCoreModel();
                            tenant.DeploymentLicenseAllocations.Add(deploymentLicenseAllocationCore);
                        }
                    }

                    // This must run before TenantData is replaced on the next line. It reads the
                    // environments still held in the locally read TenantData and writes user IDs
                    // into sdkTenant, so the converted TenantData then carries those merged IDs.
                    this.SetAdministratorUserIdForEachEnvironment(tenant, sdkTenant);
                    tenant.TenantData = sdkTenant.TenantData.ConvertToCoreModel();

                    tenant.ProductionDBVersion = sdkTenant.ProductionDBVersion;
                }

                // This test now sees the TenantData returned by the service, not the stored one.
                if (getAdditionalInfo && tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                {
                    foreach (var deployment in tenant.DataCenter.AdditionalDeployments)
                    {
                        // As in UpdateTenantDeploymentData, a deployment is queried only if some
                        // environment of the tenant is associated with it by name, ignoring case.
                        var selyectedAdditionalDeployment = tenant.TenantData.AdditionalEnvironments.Find(item => string.Compare(item.AssociatedDeploymentName, deployment.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0);
                        if (selyectedAdditionalDeployment != null)
                        {
                            // Deployments below 8 are not asked for environment data.
                            if (!this.IsDeploymentVersionBelow8(deployment.ProductVersion))
                            {
                                //Get environment's data and update the Tenant object
                                string host = this.GetHostNameAssociatedToDeployment(tenant.DataCenter, deployment.Identity.Name);
                                // An empty collection here can also mean the host was too busy,
                                // since that exception is swallowed in
                                // GetTenantEnvironmentsAdditionalData.
                                TenantEnvironmentCollection tenantEnvironmentCollection = this.GetTenantEnvironmentsAdditionalData(tenant, host);
                                if (tenantEnvironmentCollection.Count > 0)
                                {
                                    foreach (var additionalEnvironment in tenantEnvironmentCollection)
                                    {
                                        // Each returned environment is matched by exact name to
                                        // the tenant's environment, and only its DB version,
                                        // reporting settings and retention settings are
                                        // overwritten.
                                        var additionalEnv = tenant.TenantData.AdditionalEnvironments.Find(item => item.EnvironmentIdentity.Name == additionalEnvironment.EnvironmentIdentity.Name);
                                        additionalEnv.EnvironmentDBVersion = additionalEnvironment.EnvironmentDBVersion;
                                        additionalEnv.TenantReportingSettings = additionalEnvironment.TenantReportingSettings;
                                        additionalEnv.RetentionPolicySettings = additionalEnvironment.RetentionPolicySettings;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The wrapped fault is thrown in place of the original exception, for every
                // failure in the method.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return tenant;
        }

        /// <summary>
        /// Gets the environment DB version.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <returns></returns>
        private TenantEnvironmentCollection GetTenantEnvironmentsAdditionalData(Tenant tenant, string hostName)
        {
            // Created before the try so that the busy-server path can still return it, empty or
            // partly filled.
            TenantEnvironmentCollection tenantEnvironmentCollection = new TenantEnvironmentCollection();

            try
            {
                using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(hostName)))
                {
                    ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();
                    SDKModel.Tenants.Tenant sdkTenant = new SDKModel.Tenants.Tenant();
                    // The full tenant is sent so that the remote host can work out which of its
                    // environments to report on.
                    sdkTenant.ConvertFromCoreModel(tenant);
                    SDKModel.Tenants.TenantEnvironmentCollection sdkTenantEnvironmentCollection = tenantClientProxy.GetTenantEnvironmentsAdditionalData(tenant.DataCenter.SystemSessionId, sdkTenant);
                    if (sdkTenantEnvironmentCollection != null)
                    {
                        // Converted items are added one by one into the collection created above.
                        foreach (var environmentItem in sdkTenantEnvironmentCollection.ConvertToCoreModel())
                        {
                            tenantEnvironmentCollection.Add(environmentItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A ServerTooBusyException is processed but not rethrown, so the caller gets what
                // has been collected; every other exception is wrapped and thrown.
                if (ex is ServerTooBusyException)
                {
                    ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
                else
                {
                    throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
                }
            }

            return tenantEnvironmentCollection;
        }

        /// <summary>
        /// Internals the update tenant.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        private void InternalUpdateTenant(Tenant tenant)
        {
            // The version check is made once, up front, on the live version of the data center.
            bool isApplicationVersionMinor = this.IsDeploymentVersionBelow8(tenant.DataCenter.ProductVersion);

            try
            {
                using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(tenant.DataCenter.LiveHostName)))
                {
                    ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();

                    SDKModel.Tenants.Tenant sdkTenant = new SDKModel.Tenants.Tenant();

                    sdkTenant.ConvertFromCoreModel(tenant);
                    // Passwords are blanked in the SDK copy before it leaves this process.
                    this.ClearTenantPasswords(sdkTenant);

                    Logger.LogMessage("Before tenantServiceClientProxy.UpdateTenant ", LogCategory.Information);
                    tenantClientProxy.UpdateTenant(tenant.DataCenter.SystemSessionId, sdkTenant);
                    Logger.LogMessage("After tenantServiceClientProxy.UpdateTenant ", LogCategory.Information);
                }
            }
            catch (Exception ex)
            {
                // For a data center below 8, a failed live update is processed without rethrowing
                // and the update is sent to the latest deployment host. For 8.0 and later the
                // wrapped fault is thrown.
                if (isApplicationVersionMinor)
                {
                    ExceptionHandler.SafeProcessExceptionAsFault(ex);
                    this.UpdateTenantUsingLatestDeploymentHostUrl(tenant);
                }
                else
                {
                    throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
                }
            }

            // For a data center below 8, the latest deployment host is also updated after a
            // successful live update, so both hosts receive the tenant.
            if (isApplicationVersionMinor)
            {
                this.UpdateTenantUsingLatestDeploymentHostUrl(tenant);
            }
        }

        /// <summary>
        /// Updates the tenant using latest deployment host URL.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        private void UpdateTenantUsingLatestDeploymentHostUrl(Tenant tenant)
        {
            // The target is the newest deployment strictly newer than live; if none is newer, this
            // is the live host again.
            using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(this.GetLatestDeploymentHostName(tenant.DataCenter))))
            {
                ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();

                SDKModel.Tenants.Tenant sdkTenant = new SDKModel.Tenants.Tenant();
                sdkTenant.ConvertFromCoreModel(tenant);
                // Same password stripping as in InternalUpdateTenant, so no administrator password
                // is sent on either path.
                this.ClearTenantPasswords(sdkTenant);
                {
                    Logger.LogMessage("Before tenantServiceClientProxy.UpdateTenantUsingLatestDeploymentHostUrl ", LogCategory.Information);
                    tenantClientProxy.UpdateTenant(tenant.DataCenter.SystemSessionId, sdkTenant);
                    Logger.LogMessage("After tenantServiceClientProxy.UpdateTenantUsingLatestDeploymentHostUrl ", LogCategory.Information);
                }
            }
        }

        /// <summary>
        /// Gets the tenant using latest deployment host URL.
        /// </summary>
        /// <param name="dataCenter">The data center.</param>
        /// <param name="tenantIdentity">The tenant identity.</param>
        /// <returns></returns>
        private SDKModel.Tenants.Tenant GetTenantUsingLatestDeploymentHostUrl(DataCenter dataCenter, TenantIdentity tenantIdentity)
        {
            // No try/catch here, so channel or service failures reach the caller unwrapped.
            SDKModel.Tenants.Tenant tenant = null;
            using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(this.GetLatestDeploymentHostName(dataCenter))))
            {
                ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();
                SDKModel.Tenants.TenantIdentity identity = new SDKModel.Tenants.TenantIdentity();
                identity.ConvertFromCoreModel(tenantIdentity);
                // Session validation is always requested on this path.
                tenant = tenantClientProxy.GetTenant(dataCenter.SystemSessionId, identity, true);
            }

            return tenant;
        }

        /// <summary>
        /// Deletes all tenant environments.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantDBServer">The tenant Database server.</param>
        /// <param name="ignoreDatabase">if set to <c>true</c> [ignore database].</param>
        private void DeleteAllTenantEnvironments(Tenant tenant, TenantDBServer tenantDBServer, bool ignoreDatabase)
        {
            // The DB server is converted once and shared by every DeleteEnvironment call below.
            SDKModel.Tenants.TenantDBServer sdkTenantDbServer = new SDKModel.Tenants.TenantDBServer();
            sdkTenantDbServer.ConvertFromCoreModel(tenantDBServer);
            string host = string.Empty;

            // When ignoreDatabase is true, no environment is deleted, and only the tenant deletion
            // below runs, with the flag passed on.
            if (!ignoreDatabase)
            {
                //Delete Additional Environments first
                if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
                {
                    // Each additional environment is deleted on the host its name maps to, before
                    // the live one.
                    foreach (var environment in tenant.TenantData.AdditionalEnvironments)
                    {
                        host = this.GetHostNameAssociatedToEnvironment(tenant.DataCenter, environment.EnvironmentIdentity.Name);
                        this.DeleteEnvironment(host, tenant, sdkTenantDbServer, environment.EnvironmentIdentity.Name);
                    }
                }

                // The live environment is removed last, after all additional environments.
                host = this.GetHostNameAssociatedToEnvironment(tenant.DataCenter, "live");
                this.DeleteEnvironment(host, tenant, sdkTenantDbServer, "live");
            }

            // The tenant record itself is deleted through the newest deployment host, falling back
            // to the live host.
            host = this.GetLatestDeploymentHostName(tenant.DataCenter);
            this.InternalDeleteTenant(tenant, tenantDBServer, host, ignoreDatabase);
        }

        /// <summary>
        /// Internals the delete tenant.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantDBServer">The tenant Database server.</param>
        /// <param name="host">The host.</param>
        /// <param name="ignoreDatabase">if set to <c>true</c> [ignore database].</param>
        private void InternalDeleteTenant(Tenant tenant, TenantDBServer tenantDBServer, string host, bool ignoreDatabase)
        {
            using (SdkServiceChannelFactory<ITenantService> clientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(this.GetTenantServiceurl(host)))
            {
                ITenantService tenantClientProxy = clientProxyFactory.CreateChannel();
                SDKModel.Tenants.TenantIdentity identity = new SDKModel.Tenants.TenantIdentity();
                identity.ConvertFromCoreModel(tenant.Identity);
                SDKModel.Tenants.TenantDBServer sdkTenantDbServer = new SDKModel.Tenants.TenantDBServer();
                // The core DB server is converted again here, separately from the copy made in
                // DeleteAllTenantEnvironments.
                sdkTenantDbServer.ConvertFromCoreModel(tenantDBServer);

                Logger.LogMessage("EDT - Before tenantServiceClientProxy.DeleteTenant", LogCategory.Information);
                tenantClientProxy.DeleteTenant(tenant.DataCenter.SystemSessionId, identity, sdkTenantDbServer, ignoreDatabase);
            }
        }

        /// <summary>
        /// Sends one deployment summary to the tenant service on the given host. Any failure is
        /// passed to ProcessExceptionAsFault with true, and its result is thrown.
        /// </summary>
        private void SaveDeployment(string datacenterSystemSessionId, string hostname, DeploymentSummary deploymentSummary)
        {
            try
            {
                string destinationUrl = GetTenantServiceurl(hostname);
                using (SdkServiceChannelFactory<ITenantService> tenantClientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(destinationUrl))
                {
                    ITenantService tenantClientProxy = tenantClientProxyFactory.CreateChannel();
                    SDKModel.Tenants.DeploymentSummary sdkDeploymentSummary = new SDKModel.Tenants.DeploymentSummary();
                    sdkDeploymentSummary.ConvertFromCoreModel(deploymentSummary);
                    tenantClientProxy.SaveDeployment(datacenterSystemSessionId, sdkDeploymentSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The host lookup and the remote call use different names. "live" is mapped to
        /// "Production" only to find the host, while the original deploymentType is what the
        /// service receives; for example, "live" looks up the Production host but sends "live".
        /// </summary>
        private void UpdateTelemetryKeyForAllTenants(DataCenter dataCenter, string deploymentType)
        {
            try
            {
                string deploymentName = deploymentType == "live" ? "Production" : deploymentType;
                // Despite its name this holds a host name, which GetTenantServiceurl turns into
                // the URL below.
                string destinationUrl = this.GetHostNameAssociatedToDeployment(dataCenter, deploymentName);

                using (SdkServiceChannelFactory<ITenantService> tenantClientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(destinationUrl)))
                {
                    ITenantService tenantClientProxy = tenantClientProxyFactory.CreateChannel();
                    tenantClientProxy.UpdateTelemetryKeyForAllTenants(dataCenter.SystemSessionId, deploymentType);
                }
            }
            catch (Exception ex)
            {
                // Communication failures are logged and swallowed, so the caller continues; in WCF
                // this includes ServerTooBusyException, which derives from CommunicationException.
                // Any other exception is wrapped and thrown.
                if (ex is CommunicationException)
                {
                    Logger.LogErrorMessage("Error: UpdateTelemetryKeyForAllTenants", ex);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
        }

        /// <summary>
        /// Resolves which deployment holds the environment, finds that deployment's host, and asks
        /// it to update the telemetry key for this single tenant and environment. Error handling
        /// matches UpdateTelemetryKeyForAllTenants.
        /// </summary>
        private void UpdateTelemetryKeyForAzureTenant(Tenant tenant, string environmentName)
        {
            try
            {
                // The environment name is turned into a deployment name: "live" for the live
                // environment, otherwise the name of the first deployment that lists it.
                string deploymentType = this.GetDeploymentNameAssociatedWithEnvironment(tenant.DataCenter, environmentName);
                // As in UpdateTelemetryKeyForAllTenants, "live" is mapped to "Production" only for
                // the host lookup.
                string deploymentName = deploymentType == "live" ? "Production" : deploymentType;
                string destinationUrl = this.GetHostNameAssociatedToDeployment(tenant.DataCenter, deploymentName);

                using (SdkServiceChannelFactory<ITenantService> tenantClientProxyFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(destinationUrl)))
                {
                    ITenantService tenantClientProxy = tenantClientProxyFactory.CreateChannel();

                    SDKModel.Tenants.TenantIdentity tenantId = new SDKModel.Tenants.TenantIdentity();
                    tenantId.ConvertFromCoreModel(tenant.Identity);

                    // The unmapped deploymentType and the environment name are both sent, so the
                    // service receives "live" rather than "Production" for the live environment.
                    tenantClientProxy.UpdateTelemetryKeyForAzureTenant(tenant.DataCenter.SystemSessionId, tenantId, deploymentType, environmentName);
                }
            }
            catch (Exception ex)
            {
                if (ex is CommunicationException)
                {
                    Logger.LogErrorMessage("Error: UpdateTelemetryKeyForAzureTenant", ex);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
        }

        #endregion Private Functions
    }
}
