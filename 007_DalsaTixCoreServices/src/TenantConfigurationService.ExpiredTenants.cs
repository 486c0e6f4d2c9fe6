/*
 * Holds helpers for tenant migration checks, expired-tenant sweeps and the expiry check made when
 * an environment goes live. ValidateSourceAndTargetDataCenters throws a user exception on the
 * first mismatch it finds between source and target data centers.
 * GetLatestDeploymentUrlAndSystemSessionId looks up a data center and pairs its latest
 * deployment's tenant service URL with its system session id. The two sweep methods each fetch
 * expired tenants and handle each one in its own try block, so a failure is logged and processed
 * and the loop moves on. ValidateTenantExpiryDate blocks a Live status change when the stored
 * expiry date has already passed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;

using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Reporting;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common;

using Newtonsoft.Json;

using Tenant = DalsaTix.Core.Model.Tenants.Tenant;
using TenantIdentity = DalsaTix.Core.Model.Tenants.TenantIdentity;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Service class to manage/configure TenantProperties
    /// </summary>
    public partial class TenantConfigurationService : DefaultServiceBehavior, ITenantConfigurationService
    {
        /// <summary>
        /// Validates whether source datacenter properties match the target datacenter properties in terms of product version , additional deployments if exists.
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="sourceDataCenter"></param>
        /// <param name="targetDatacenter"></param>
        private void ValidateSourceAndTargetDataCenters(Tenant tenant, DataCenter sourceDataCenter, DataCenter targetDatacenter)
        {
            if (sourceDataCenter.ProductVersion != targetDatacenter.ProductVersion)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.TenantMigrationDifferentDataCenterProductVersion);
            }

            // Additional deployments are only checked when the tenant has at least one additional
            // environment; otherwise only the product version must match.
            if ((tenant.TenantData.AdditionalEnvironments != null) && (tenant.TenantData.AdditionalEnvironments.Count > 0))
            {
                // A tenant with additional environments cannot move to a target that has no
                // additional deployments at all.
                if ((targetDatacenter.AdditionalDeployments == null) || (targetDatacenter.AdditionalDeployments.Count == 0))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TenantMigrationSandboxMissing);
                }

                foreach (var sourceDeployment in sourceDataCenter.AdditionalDeployments)
                {
                    // Deployment names are matched case-insensitively, so a source "Sandbox" pairs
                    // with a target "SANDBOX".
                    var targetDeployment = targetDatacenter.AdditionalDeployments.Find(item => string.Compare(item.Identity.Name, sourceDeployment.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0);
                    // This throws only when one of the tenant's environments uses this deployment
                    // and the target lacks it. A source deployment the tenant does not use may be
                    // missing on the target.
                    if (tenant.TenantData.AdditionalEnvironments.Find(env => string.Compare(env.AssociatedDeploymentName, sourceDeployment.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0) != null && targetDeployment == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TenantMigrationAdditionalDeploymentNotExists, null, sourceDeployment.Identity.Name);
                    }

                    // The version check covers every source deployment found on the target,
                    // whether or not the tenant uses it. For example, source "sandbox" at one
                    // version and target "SANDBOX" at another throws the mismatch error.
                    if (targetDeployment != null && sourceDeployment.ProductVersion != targetDeployment.ProductVersion)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TenantMigrationAdditionalDeploymentAndAdditionalVersionMismatch, null, targetDeployment.Identity.Name, sourceDeployment.Identity.Name);
                    }
                }
            }
        }

        private (string latestDeploymentUrl, string dataCenterSystemSessionId) GetLatestDeploymentUrlAndSystemSessionId(string sessionId, DataCenterIdentity dataCenterIdentity)
        {
            // The data center must be fetched first, because both the host name and the system
            // session id come from it.
            var dataCenter = GetDataCenter(sessionId, dataCenterIdentity);
            var hostName = GetLatestDeploymentHostName(dataCenter);
            var dataCenterSystemSessionId = dataCenter.SystemSessionId;
            return (GetTenantServiceurl(hostName), dataCenterSystemSessionId);
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "This is ok")]
        private void InternalDeactiveExpiredTenants(string sessionId)
        {
            // This passes 0 where the delete sweep passes the configured retention period in
            // seconds.
            TenantCollection expiredTenants = new TenantConfigurationReader().GetExpiredTenants(0);
            foreach (Tenant tenant in expiredTenants)
            {
                try
                {
                    // The primary environment is addressed by the literal name "live", the same
                    // name ValidateTenantExpiryDate checks for.
                    UpdateTenantEnvironmentStatus(sessionId, tenant.Identity, "live", TenantStatus.Test);
                    if ((tenant.TenantData.AdditionalEnvironments != null) && (tenant.TenantData.AdditionalEnvironments.Count > 0))
                    {
                        // Each additional environment is also set to Test. If one update throws,
                        // the catch skips that tenant's remaining environments.
                        foreach (var additionalEnvironment in tenant.TenantData.AdditionalEnvironments)
                        {
                            UpdateTenantEnvironmentStatus(sessionId, tenant.Identity, additionalEnvironment.EnvironmentIdentity.Name, TenantStatus.Test);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and processed but not rethrown, so the remaining tenants
                    // are still handled.
                    Logger.LogMessage($"Inside catch block with exception --- {ex.Message}");
                    ExceptionHandler.ProcessException(ex);
                }
            }
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "This is ok")]
        private void InternalDeleteExpiredTenants(string sessionId)
        {
            // Only tenants past the configured retention period are fetched for deletion.
            TenantCollection expiredTenants = new TenantConfigurationReader().GetExpiredTenants(GlobalSettings.MultiTenancySystemSettings.ExpiredTenantsRetentionPeriodInSecs);

            foreach (Tenant tenant in expiredTenants)
            {
                try
                {
                    DeleteTenant(sessionId, tenant.Identity);
                }
                catch (Exception ex)
                {
                    // The tenant code is logged so the failed deletion can be traced to its
                    // tenant.
                    Logger.LogMessage($"Inside catch block with exception --- {ex.Message} for Tenant Code: {tenant.Code}");
                    ExceptionHandler.ProcessException(ex);
                }
            }
        }

        /// <summary>
        /// ExpiryDate should not be in the past when tenant becomes live.
        /// </summary>
        /// <param name="environmentName"></param>
        /// <param name="tenantStatus"></param>
        /// <param name="tenantBeforeChange"></param>
        private void ValidateTenantExpiryDate(string environmentName, TenantStatus tenantStatus, Tenant tenantBeforeChange)
        {
            // The check runs only when the requested status is Live and a stored expiry date
            // exists.
            if (tenantStatus == TenantStatus.Live && tenantBeforeChange.ExpiryDate != null)
            {
                // Any environment name other than "live" is looked up among the additional
                // environments.
                if (environmentName == "live")
                {
                    // The expiry date is compared with local time from DateTime.Now.
                    if (tenantBeforeChange.TenantStatuses.LiveStatus == TenantStatus.Live &&
                        tenantBeforeChange.ExpiryDate < DateTime.Now) // Expiry Date is not changed in request.
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SetTenantLiveOperationInvalid);
                    }
                }
                else
                {
                    // This matches the environment name exactly and case-sensitively, unlike the
                    // case-insensitive name checks in the migration validation. SingleOrDefault
                    // throws if two environments share the name.
                    TenantEnvironment tenantBeforeChangeData = tenantBeforeChange.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environmentName);

                    if (tenantBeforeChangeData.Status == TenantStatus.Live &&
                        tenantBeforeChange.ExpiryDate < DateTime.Now) // Expiry Date is not changed in request.
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SetTenantLiveOperationInvalid);
                    }
                }
            }
        }
    }
}
