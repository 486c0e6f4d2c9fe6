using System.Diagnostics.CodeAnalysis;

using Galtarix.CEBPM.CPUServer.Core.Model;
using AC = DalsaTix.Core.Model.Lookups;
using AS = DalsaTix.Core.Model.Server;
using AP = DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using Server Service with a tenant connection configuration.
    /// </summary>
    public interface IServerServiceForTenant
    {
        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.ServerService.IServerService.RegisterTransformationServerInstance"/>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "TA contract")]
        void RegisterTransformationServerInstance(TenantInformation tenantInfo, string serviceUrl);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.ServerService.IServerService.UnregisterTransformationServerInstance"/>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "TA contract")]
        void UnregisterTransformationServerInstance(TenantInformation tenantInfo, string serviceUrl);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.ServerService.IServerService.CompleteWorkerTask"/>
        void CompleteWorkerTask(TenantInformation tenantInfo, AS.WorkerTaskIdentity workerTaskToComplete, AS.WorkerTask newWorkerTask);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.ServerService.IServerService.TakeWorkerTasks"/>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "TA contract uses this type")]
        AS.WorkerTaskCollection TakeWorkerTasks(TenantInformation tenantInfo, AS.WorkerTaskFilter filter);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.ServerService.IServerService.ResetTimedOutWorkerTasks"/>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "FXCop has failed here because TimedOut is our word.")]
        void ResetTimedOutWorkerTasks(TenantInformation tenantInfo);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.ServerService.IServerService.GetLookup"/>
        AC.Lookup GetLookup(TenantInformation tenantInfo, AC.LookupIdentity lookupIdentity);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.ServerService.IServerService.GetCaptureProjectsToPreload"/>
        AP.ProjectIdentityCollection GetCaptureProjectsToPreload(TenantInformation tenantInfo);
    }
}
