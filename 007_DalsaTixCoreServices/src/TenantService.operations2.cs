/*
 * Reads service profiles through ManagementReader, and updates a tenant's database server, storage
 * connection string and deployment data through TenantReader and TenantWriter. Every method
 * validates the session id first inside a try block, and any exception is replaced by the one
 * SafeProcessExceptionAsFault hands back. UpdateTenantDeploymentData reads the stored tenant
 * before writing, so the incoming data cannot replace the deployment's administrator and licence.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Management;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The service profiles of this deployment, read for the tenant configuration service through
    /// the management reader.
    /// </summary>
    public partial class TenantService
    {
        public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // A new ServiceProfileFilter with no properties set is passed, so this method adds
                // no criterion to the reader's query.
                return new ManagementReader().GetServiceProfiles(new ServiceProfileFilter());
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public MultiTenantServiceProfile GetServiceProfile(string sessionId, ServiceProfileIdentity identity, ServiceType serviceType)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                MultiTenantServiceProfile profile = new MultiTenantServiceProfile { ServiceType = serviceType };
                ManagementReader reader = new ManagementReader();
                // Only CoreWorkerService and TransformationService fill a profile; for any other
                // type the result still carries that ServiceType, but neither sub-profile is set
                // by this method.
                if (serviceType == ServiceType.CoreWorkerService)
                {
                    profile.CoreWorkerServiceProfile = reader.GetCoreWorkerServiceProfile(identity);
                }
                else if (serviceType == ServiceType.TransformationService)
                {
                    profile.TransServerServiceProfile = reader.GetTransServerServiceProfile(identity);
                }

                return profile;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTenantDBServer(string sessionId, Tenant tenant, TenantDBServer newTenantDBServer)
        {
            try
            {
                // The ResourceIdentity returned by validation is kept here and passed to the
                // writer along with the new server identity.
                ResourceIdentity resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The caller has already pointed the tenant's connection string at the new server.
                new TenantWriter().UpdateTenantDBServer(tenant.Identity, newTenantDBServer.TenantServerIdentity, tenant.ConnectionString, resource);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTenantStorageAccount(string sessionId, TenantIdentity tenantIdentity, string storageAccountConnectionString)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The storage connection string goes to the writer as given, with no parsing or
                // null check in this method.
                new TenantWriter().UpdateTenantStorageConnectionString(tenantIdentity, storageAccountConnectionString);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTenantDeploymentData(string sessionId, Tenant tenant)
        {
            try
            {
                ResourceIdentity resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The data center sends the tenant as it keeps it, without what only this deployment holds: its administrator and
                // licence stay this deployment's (as the data center's own callers copy them before UpdateTenant).
                Tenant deploymentTenant = new TenantReader().GetTenant(tenant.Identity);
                // The incoming tenant object itself is changed in these three fields before the
                // write; if GetTenant hands back null, this access throws and the catch converts
                // it.
                tenant.AdministratorUserID = deploymentTenant.AdministratorUserID;
                tenant.Administrator = deploymentTenant.Administrator;
                tenant.License = deploymentTenant.License;
                new TenantWriter().UpdateTenant(tenant, resource);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    }
}
