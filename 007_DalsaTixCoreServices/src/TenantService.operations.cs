using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The tenant contract operations that the tenant configuration, server and management services
    /// already serve with the same signature, and the transformation server and worker task
    /// operations that hand straight on to the tenant reader and writer.
    /// </summary>
    public partial class TenantService
    {
        public void ActivateTenantLicense(string sessionId, ProductLicenseSettings productLicenseSettings, TenantIdentity tenantIdentity, string environmentName)
        {
            new TenantConfigurationService().ActivateTenantLicense(sessionId, productLicenseSettings, tenantIdentity, environmentName);
        }

        public ServiceProfileIdentity AddServiceProfile(string sessionId, MultiTenantServiceProfile profile)
        {
            return new TenantConfigurationService().AddServiceProfile(sessionId, profile);
        }

        public void UpdateServiceProfile(string sessionId, MultiTenantServiceProfile profile)
        {
            new TenantConfigurationService().UpdateServiceProfile(sessionId, profile);
        }

        public void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            new ManagementService().DeleteServiceProfile(sessionId, identity);
        }

        public void DeleteTenantHistory(string sessionId, TenantHistorySettings tenantHistorySettings, TenantHistoryLogType tenantHistoryLogType, int deleteTenantHistoryLogs)
        {
            new TenantConfigurationService().DeleteTenantHistory(sessionId, tenantHistorySettings, tenantHistoryLogType, deleteTenantHistoryLogs);
        }

        public void CompleteWorkerTask(string sessionId, WorkerTaskIdentity workerTaskToComplete, WorkerTask newWorkerTask)
        {
            new ServerService().CompleteWorkerTask(sessionId, workerTaskToComplete, newWorkerTask);
        }

        public void CompleteWorkerTaskWithHistory(string sessionId, WorkerTask workerTaskToComplete, WorkerTask newWorkerTask)
        {
            new ServerService().CompleteWorkerTaskWithHistory(sessionId, workerTaskToComplete, newWorkerTask);
        }

        public WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter)
        {
            try
            {
                return new TenantReader().GetInMemoryWorkerTasks(filter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter)
        {
            try
            {
                return new TenantReader().GetIntegrationServerWorkerTasks(filter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider)
        {
            try
            {
                new TenantWriter().RegisterTransformationServerInstance(serviceUrl, pushActivityProvider, captureDesignProvider);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void UnregisterTransformationServerInstance(string serviceUrl)
        {
            try
            {
                new TenantWriter().UnregisterTransformationServerInstance(serviceUrl);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void RemoveTransformationServerInstance(string id)
        {
            try
            {
                new TenantWriter().RemoveTransformationServerInstance(id);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
    }
}
