/*
 * Exposes the tenant operations of the service contract as thin wrappers that pass their arguments
 * to a new TenantReader, TenantWriter, ManagementWriter or another service. Most methods first
 * call TenantSessionValidator.ValidateDataCenterSystemSessionId and only then build the reader or
 * writer, so if validation throws, no data call takes place. Any exception raised inside the try
 * block, whether from validation or from the data layer, goes to
 * ExceptionHandler.SafeProcessExceptionAsFault, and the exception it hands back is thrown. A few
 * methods take no session id and call straight through, and a few leave the whole call, including
 * exception handling, to ManagementService or ServerService. The class keeps no fields here, so
 * these calls share no state and need no particular order.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Tenants;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The tenant operations of the contract that hand straight on to the tenant reader and writer.
    /// </summary>
    public partial class TenantService
    {
        /// <summary>
        /// Takes only the session id, and the writer's AddDeployment is called with no arguments,
        /// so nothing from the caller except the session reaches this operation.
        /// </summary>
        public void AddDeployment(string sessionId)
        {
            try
            {
                // The ResourceIdentity this call returns is ignored here, as in most methods
                // below, because only the check is needed; UpdateTenant and the service profile
                // methods are the ones that keep it.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().AddDeployment();
            }
            catch (System.Exception ex)
            {
                // Callers receive whatever SafeProcessExceptionAsFault hands back, not ex itself;
                // the same catch closes every wrapped method in the class, so all of them fail the
                // same way.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The tenant identity and environment name are passed on unchanged with no null check
        /// here, so a null argument reaches the writer, and whatever it throws is converted in the
        /// catch.
        /// </summary>
        public void AddTenantSystemWorkerTasksBasedOnSchema(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, string environmentName)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().AddTenantSystemWorkerTasksBasedOnSchema(tenantIdentity, environmentName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Has the same shape and argument type as UpdateTenantTraceLoggingSettings further down;
        /// the two differ only in which writer method receives the TenantTraceLogging.
        /// </summary>
        public void AddTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantTraceLogging loggingSettings)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().AddTenantTraceLoggingSettings(loggingSettings);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The caller builds the whole WorkerTask and nothing is added to it here; the method
        /// returns nothing, so the caller learns of a failure only through the converted exception.
        /// </summary>
        public void AddWorkerTask(string sessionId, DalsaTix.Core.Model.Server.WorkerTask workerTask)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().AddWorkerTask(workerTask);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the writer's int unchanged; when any step throws, no value is returned and the
        /// converted exception is thrown instead.
        /// </summary>
        public int CancelWorkerTasks(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskIdentityCollection workerTasksToCancel)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantWriter().CancelWorkerTasks(workerTasksToCancel);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Takes the same TenantHistorySettings as DeleteTenantHistory, but passes no log type, no
        /// count and no current time to the writer.
        /// </summary>
        public void DeleteTenantFailedWorkerTaskHistory(string sessionId, DalsaTix.Core.Model.Tenants.TenantHistorySettings tenantHistorySettings)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().DeleteTenantFailedWorkerTaskHistory(tenantHistorySettings);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes by a collection of tenant environment identities, so one call can cover several
        /// environments; the collection goes to the writer as given, empty or not.
        /// </summary>
        public void DeleteTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().DeleteTenantTraceLoggingSettings(tenantEnvironmentIdentityCollection);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Sends only the identity of the task, whereas CompleteWorkerTaskWithHistory further down
        /// takes a full WorkerTask to complete.
        /// </summary>
        public void DeleteWorkerTask(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskIdentity workerTaskToDelete)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().DeleteWorkerTask(workerTaskToDelete);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The two machine-name lookups differ only in the reader method called; each returns the
        /// reader's StringCollection exactly as it comes back.
        /// </summary>
        public DalsaTix.Core.Model.StringCollection GetMachineNamesForActivities(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetMachineNamesForActivities();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public DalsaTix.Core.Model.StringCollection GetMachineNamesForSystemTasks(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetMachineNamesForSystemTasks();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Read side of UpdateServiceProfileRefreshInterval; the value is returned as the reader
        /// gives it, with no conversion in this method.
        /// </summary>
        public int GetServiceProfileRefreshInterval(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetServiceProfileRefreshInterval();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The filter object is handed through untouched, so any narrowing of the volume figures is
        /// done by the reader.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(string sessionId, DalsaTix.Core.Model.Tenants.TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantDocumentVolumeUsed(tenantDocumentVolumeUsedFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Looks up by TenantIdentity alone, with no environment name, unlike
        /// UpdateTenantEnvironmentStatus, which takes one.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantStatuses GetTenantStatuses(string sessionId, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantStatuses(tenantIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the reader's overview collection for the given filter without any change or
        /// caching in this layer.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(string sessionId, DalsaTix.Core.Model.Tenants.TenantSystemTaskOverviewFilter filter)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantSystemTaskOverview(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// InitializeTraceLogging in this class builds its trace configuration from
        /// GetTraceLoggingDetails, not from the collection returned here.
        /// </summary>
        public DalsaTix.Core.Model.Logging.TenantTraceLoggingCollection GetTenantTraceLoggingSettings(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantTraceLoggingSettings();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Overview, stats and throughput each take their own filter type, so a filter built for
        /// one of them cannot be passed to another.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskOverview GetTenantWorkerTaskOverview(string sessionId, DalsaTix.Core.Model.Tenants.WorkerTaskOverviewFilter filter)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantWorkerTaskOverview(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats GetTenantWorkerTaskStats(string sessionId, DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter filter)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantWorkerTaskStats(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the reader's TenantWorkerTaskThroughput for the filter without change.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput GetTenantWorkerThroughput(string sessionId, DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter filter)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantWorkerThroughput(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// No threshold or date is passed, so which licences count as expiring is decided entirely
        /// by the reader.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantLicenseExpiringCollection GetTenantsWithExpiringLicense(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTenantsWithExpiringLicense();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// This is the same reader call that InitializeTraceLogging uses to set up the trace log
        /// sources at start.
        /// </summary>
        public DalsaTix.Core.Model.Logging.TraceLoggingDetails GetTraceLoggingDetails(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTraceLoggingDetails();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Read counterpart of UpdateTraceLoggingOutput, sharing the TraceLoggingOutput type, so a
        /// value read here can be sent back there after editing.
        /// </summary>
        public DalsaTix.Core.Model.Logging.TraceLoggingOutput GetTraceLoggingOutput(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantReader().GetTraceLoggingOutput();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// No timeout value or tenant is passed, so which tasks count as timed out is decided by
        /// the writer.
        /// </summary>
        public void ResetTimedOutWorkerTasks(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().ResetTimedOutWorkerTasks();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Goes through TenantWriter rather than TenantReader even though it returns a collection;
        /// the filter is handed over as given.
        /// </summary>
        public DalsaTix.Core.Model.Server.WorkerTaskCollection TakeWorkerTasks(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskFilter filter)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new TenantWriter().TakeWorkerTasks(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The interval is in seconds, as the parameter name states, and goes to the writer without
        /// a range check, so zero or a negative value reaches it unchanged.
        /// </summary>
        public void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().UpdateServiceProfileRefreshInterval(serviceProfileRefreshInSeconds);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTenantTraceLoggingSettings(string sessionId, DalsaTix.Core.Model.Logging.TenantTraceLogging loggingSettings)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().UpdateTenantTraceLoggingSettings(loggingSettings);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTraceLoggingOutput(string sessionId, DalsaTix.Core.Model.Logging.TraceLoggingOutput loggingOutput)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().UpdateTraceLoggingOutput(loggingOutput);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The tenant is written exactly as sent; UpdateTenantDeploymentData is the variant that
        /// first copies the stored administrator and licence into it.
        /// </summary>
        public void UpdateTenant(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant)
        {
            try
            {
                DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // Unlike most methods here, the ResourceIdentity returned by validation is kept
                // and given to the writer together with the tenant.
                new TenantWriter().UpdateTenant(tenant, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    

        /// <summary>
        /// Takes no session id and runs no validation; only the filter reaches the reader, while
        /// exceptions are still converted as elsewhere.
        /// </summary>
        public DalsaTix.Core.Model.Server.WorkerTaskCollection GetInMemoryWorkerTasks(DalsaTix.Core.Model.Server.WorkerTaskFilter filter)
        {
            try
            {
                return new TenantReader().GetInMemoryWorkerTasks(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Same shape as GetInMemoryWorkerTasks: no session id, the filter goes to the reader and
        /// the collection comes back unchanged.
        /// </summary>
        public DalsaTix.Core.Model.Server.WorkerTaskCollection GetIntegrationServerWorkerTasks(DalsaTix.Core.Model.Server.WorkerTaskFilter filter)
        {
            try
            {
                return new TenantReader().GetIntegrationServerWorkerTasks(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Registers by service URL with two provider flags and takes no session id;
        /// UnregisterTransformationServerInstance works from the same URL.
        /// </summary>
        public void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider)
        {
            try
            {
                new TenantWriter().RegisterTransformationServerInstance(serviceUrl, pushActivityProvider, captureDesignProvider);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UnregisterTransformationServerInstance(string serviceUrl)
        {
            try
            {
                new TenantWriter().UnregisterTransformationServerInstance(serviceUrl);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Removes by an id string rather than by service URL, so it needs the instance's stored
        /// id, not its address.
        /// </summary>
        public void RemoveTransformationServerInstance(string id)
        {
            try
            {
                new TenantWriter().RemoveTransformationServerInstance(id);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Hands the session id, licence settings, tenant and environment to
        /// InternalActivateTenantLicense with a fixed true as the last argument; no session check
        /// is made in this method before that call.
        /// </summary>
        public void ActivateTenantLicense(string sessionId, DalsaTix.Core.Model.Licensing.ProductLicenseSettings productLicenseSettings, DalsaTix.Core.Model.Tenants.TenantIdentity tenantIdentity, string environmentName)
        {
            try
            {
                InternalActivateTenantLicense(sessionId, productLicenseSettings, tenantIdentity, environmentName, true);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the identity from the management writer; the ResourceIdentity from validation
        /// goes with the profile into whichever writer method is chosen.
        /// </summary>
        public DalsaTix.Core.Model.Management.ServiceProfileIdentity AddServiceProfile(string sessionId, DalsaTix.Core.Model.Tenants.MultiTenantServiceProfile profile)
        {
            try
            {
                DalsaTix.Core.Model.Resources.ResourceIdentity resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The profile of its service type, as GetServiceProfile reads it.
                if (profile.ServiceType == DalsaTix.Core.Model.Enumerations.ServiceType.TransformationService)
                {
                    return new DalsaTix.Core.Management.ManagementWriter().AddTransServerServiceProfile(profile.TransServerServiceProfile, resource);
                }

                // Any ServiceType other than TransformationService takes this path, not only
                // CoreWorkerService, so such a profile is stored from its
                // CoreWorkerServiceProfile.
                return new DalsaTix.Core.Management.ManagementWriter().AddCoreWorkerServiceProfile(profile.CoreWorkerServiceProfile, resource);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Splits on ServiceType the same way as AddServiceProfile, so add and update agree;
        /// GetServiceProfile instead tests for CoreWorkerService explicitly.
        /// </summary>
        public void UpdateServiceProfile(string sessionId, DalsaTix.Core.Model.Tenants.MultiTenantServiceProfile profile)
        {
            try
            {
                DalsaTix.Core.Model.Resources.ResourceIdentity resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                if (profile.ServiceType == DalsaTix.Core.Model.Enumerations.ServiceType.TransformationService)
                {
                    new DalsaTix.Core.Management.ManagementWriter().UpdateTransServerServiceProfile(profile.TransServerServiceProfile, resource);
                }
                else
                {
                    new DalsaTix.Core.Management.ManagementWriter().UpdateCoreWorkerServiceProfile(profile.CoreWorkerServiceProfile, resource);
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Has no try block of its own: the session id goes to
        /// ManagementService.DeleteServiceProfile, and any exception leaves exactly as that method
        /// lets it out.
        /// </summary>
        public void DeleteServiceProfile(string sessionId, DalsaTix.Core.Model.Management.ServiceProfileIdentity identity)
        {
            new ManagementService().DeleteServiceProfile(sessionId, identity);
        }

        /// <summary>
        /// The log type and deleteTenantHistoryLogs are passed on as given, and the current time is
        /// read once here, so the writer measures against a single instant.
        /// </summary>
        public void DeleteTenantHistory(string sessionId, DalsaTix.Core.Model.Tenants.TenantHistorySettings tenantHistorySettings, DalsaTix.Core.Model.Enumerations.TenantHistoryLogType tenantHistoryLogType, int deleteTenantHistoryLogs)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // Rows older than their retention period from now (SET_TIME is the server's local time).
                new TenantWriter().DeleteTenantHistory(tenantHistorySettings, tenantHistoryLogType, deleteTenantHistoryLogs, System.DateTime.Now);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Leaves everything, session id included, to ServerService.CompleteWorkerTask; this class
        /// adds no check or exception conversion of its own.
        /// </summary>
        public void CompleteWorkerTask(string sessionId, DalsaTix.Core.Model.Server.WorkerTaskIdentity workerTaskToComplete, DalsaTix.Core.Model.Server.WorkerTask newWorkerTask)
        {
            new ServerService().CompleteWorkerTask(sessionId, workerTaskToComplete, newWorkerTask);
        }

        /// <summary>
        /// Differs from CompleteWorkerTask in taking the full WorkerTask to complete rather than
        /// just its identity; both are passed to ServerService as they are.
        /// </summary>
        public void CompleteWorkerTaskWithHistory(string sessionId, DalsaTix.Core.Model.Server.WorkerTask workerTaskToComplete, DalsaTix.Core.Model.Server.WorkerTask newWorkerTask)
        {
            new ServerService().CompleteWorkerTaskWithHistory(sessionId, workerTaskToComplete, newWorkerTask);
        }
    

        /// <summary>
        /// Takes no session id; the result is whatever TenantWriter's poll-selection method returns
        /// for the given sync type.
        /// </summary>
        public DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstanceFromDB(DalsaTix.Core.Model.Enumerations.TransServerNodeSyncType transServerNodeSyncType)
        {
            try
            {
                return new TenantWriter().GetTransformationServerInstanceToPollCaptureActivity(transServerNodeSyncType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Same selection as GetTransformationServerInstanceFromDB with servers to skip; the
        /// caller's collection is handed to the writer as it is, without a copy made here.
        /// </summary>
        public DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstanceFromDBWithExcludeList(System.Collections.Generic.ICollection<DalsaTix.Core.Model.Server.TransformationServer> listToExclude, DalsaTix.Core.Model.Enumerations.TransServerNodeSyncType transServerNodeSyncType)
        {
            try
            {
                return new TenantWriter().GetTransformationServerInstanceToPollCaptureActivityWithListToExclude(listToExclude, transServerNodeSyncType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Only tenant.Identity is used from the tenant, so a null tenant throws at that access and
        /// is converted in the catch; tenantStatus is passed as an unchecked short.
        /// </summary>
        public void UpdateTenantEnvironmentStatus(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, short tenantStatus, string environmentName)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                new TenantWriter().UpdateTenantEnvironmentStatus(tenant.Identity, tenantStatus, environmentName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public void UpdateTenantEnvironmentSeparateDB(string sessionId, DalsaTix.Core.Model.Tenants.Tenant tenant, string environmentName)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                // The EnvironmentIdentity built here has only Name set from environmentName, so
                // the writer receives no other environment field.
                new TenantWriter().UpdateTenantEnvironmentSeparateDB(tenant.Identity, new DalsaTix.Core.Model.Tenants.EnvironmentIdentity { Name = environmentName });
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Takes no session id, and nothing is cached in this method: each call reads the
        /// deployment type afresh through a new TenantReader.
        /// </summary>
        public DalsaTix.Core.Model.Server.DeploymentIdentity GetDeploymentTypeForCache()
        {
            try
            {
                return new TenantReader().GetAssociatedDeploymentType();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    }
}
