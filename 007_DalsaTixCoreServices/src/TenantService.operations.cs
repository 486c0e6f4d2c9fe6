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
    

        public void AddTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantTraceLogging loggingSettings)
        {
            new TenantConfigurationService().AddTenantTraceLoggingSettings(sessionId, loggingSettings);
        }

        public void AddWorkerTask(string sessionId, DalsaTix.Core.Model.Server.WorkerTask workerTask)
        {
            new ServerService().AddWorkerTask(sessionId, workerTask);
        }

        public void DeleteTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection)
        {
            new TenantConfigurationService().DeleteTenantTraceLoggingSettings(sessionId, tenantEnvironmentIdentityCollection);
        }

        public int GetServiceProfileRefreshInterval(string sessionId)
        {
            return new ManagementService().GetServiceProfileRefreshInterval(sessionId);
        }

        public DalsaTix.Core.Model.Tenants.TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, DalsaTix.Core.Model.Tenants.TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter)
        {
            return new TenantConfigurationService().GetTenantDocumentVolumeUsed(sessionId, tenantDocumentVolumeUsedFilter);
        }

        public DalsaTix.Core.Model.Tenants.TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, DalsaTix.Core.Model.Tenants.TenantSystemTaskOverviewFilter filter)
        {
            return new TenantConfigurationService().GetTenantSystemTaskOverview(sessionId, filter);
        }

        public DalsaTix.Core.Model.Logging.TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId)
        {
            return new TenantConfigurationService().GetTenantTraceLoggingSettings(sessionId);
        }

        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId, DalsaTix.Core.Model.Tenants.WorkerTaskOverviewFilter filter)
        {
            return new TenantConfigurationService().GetTenantWorkerTaskOverview(sessionId, filter);
        }

        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter filter)
        {
            return new TenantConfigurationService().GetTenantWorkerTaskStats(sessionId, filter);
        }

        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput GetTenantWorkerThroughput(string sessionId, DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter filter)
        {
            return new TenantConfigurationService().GetTenantWorkerThroughput(sessionId, filter);
        }

        public DalsaTix.Core.Model.Tenants.TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId)
        {
            return new TenantConfigurationService().GetTenantsWithExpiringLicense(sessionId);
        }

        public DalsaTix.Core.Model.Logging.TraceLoggingOutput GetTraceLoggingOutput(string sessionId)
        {
            return new TenantConfigurationService().GetTraceLoggingOutput(sessionId);
        }

        public void ResetTimedOutWorkerTasks(string sessionId)
        {
            new TenantConfigurationService().ResetTimedOutWorkerTasks(sessionId);
        }

        public DalsaTix.Core.Model.Server.WorkerTaskCollection TakeWorkerTasks(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskFilter filter)
        {
            return new TenantConfigurationService().TakeWorkerTasks(sessionId, filter);
        }

        public void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds)
        {
            new ManagementService().UpdateServiceProfileRefreshInterval(sessionId, serviceProfileRefreshInSeconds);
        }

        public void UpdateTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantTraceLogging loggingSettings)
        {
            new TenantConfigurationService().UpdateTenantTraceLoggingSettings(sessionId, loggingSettings);
        }

        public void UpdateTraceLoggingOutput(string sessionId, DalsaTix.Core.Model.Logging.TraceLoggingOutput loggingOutput)
        {
            new TenantConfigurationService().UpdateTraceLoggingOutput(sessionId, loggingOutput);
        }
    }
}
