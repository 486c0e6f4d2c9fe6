/*
 * Gives the core Server service calls a tenant context: registering and unregistering this
 * server's service URL, taking and completing worker tasks, and resetting timed-out ones. It also
 * covers reading lookups and the capture projects to preload. Each method enters a
 * TenantSpecificScope for the tenant around one forwarded call and leaves it when the call returns
 * or throws. The worker task and preload calls send the tenant's server session id, while
 * registration, unregistration and lookups send none.
 */
namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using Galtarix.CEBPM.CPUServer.Core.Model;
    using AC = DalsaTix.Core.Model.Lookups;
    using AP = DalsaTix.Core.Model.Capture.Projects;
    using AS = DalsaTix.Core.Model.Server;

    /// <summary>
    /// Provides the core Server service for any tenant; each call runs inside the tenant's scope.
    /// </summary>
    public class ServerServiceForTenant : TenantServiceFactoryCore<IServerService, CoreServiceChannelFactory<IServerService>>, IServerServiceForTenant
    {
        /// <summary>
        /// The channel factory method for the core Server service goes to the base, which supplies
        /// the Service channel used below.
        /// </summary>
        public ServerServiceForTenant()
            : base(CoreServicesCommunicator.CreateCoreServerServiceChannelFactory)
        {
        }

        /// <summary>
        /// The instance offers both pushed activities and the design-time calls of its external
        /// service (recognition languages, barcode types, fuzzy search).
        /// </summary>
        public void RegisterTransformationServerInstance(TenantInformation tenantInfo, string serviceUrl)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.RegisterTransformationServerInstance(serviceUrl, true, true);
            }
        }

        public void UnregisterTransformationServerInstance(TenantInformation tenantInfo, string serviceUrl)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.UnregisterTransformationServerInstance(serviceUrl);
            }
        }

        /// <summary>
        /// Both the identity of the finished task and the new worker task pass to the service
        /// unchanged, in one call.
        /// </summary>
        public void CompleteWorkerTask(TenantInformation tenantInfo, AS.WorkerTaskIdentity workerTaskToComplete, AS.WorkerTask newWorkerTask)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.CompleteWorkerTask(tenantInfo.ServerSessionId, workerTaskToComplete, newWorkerTask);
            }
        }

        /// <summary>
        /// The collection taken is returned as the service gives it, after the scope is left.
        /// </summary>
        public AS.WorkerTaskCollection TakeWorkerTasks(TenantInformation tenantInfo, AS.WorkerTaskFilter filter)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.TakeWorkerTasks(tenantInfo.ServerSessionId, filter);
            }
        }

        public void ResetTimedOutWorkerTasks(TenantInformation tenantInfo)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.ResetTimedOutWorkerTasks(tenantInfo.ServerSessionId);
            }
        }

        public AC.Lookup GetLookup(TenantInformation tenantInfo, AC.LookupIdentity lookupIdentity)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                // Unlike the worker task calls, the lookup read needs no session id, only the
                // tenant scope.
                return Service.GetLookup(lookupIdentity);
            }
        }

        public AP.ProjectIdentityCollection GetCaptureProjectsToPreload(TenantInformation tenantInfo)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetCaptureProjectsToPreload(tenantInfo.ServerSessionId);
            }
        }
    }
}
