/*
 * Declares a disposable factory that hands out the server's service interfaces, mostly
 * tenant-scoped ones, as read-only properties; ITask.Complete and CompletePartial receive it, and
 * ITaskExecution exposes it as ApiFactory.
 */
using System;
using DalsaTix.Core.Model.Interfaces.Services;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;

namespace Galtarix.CEBPM.CPUServer.Core.CEBPMServer
{
    public interface IServerApiFactory : IDisposable
    {
        IActivityServiceForTenant ActivityService { get; }

        ICoreActivityServiceForTenant CoreActivityService { get; }

        IJobServiceForTenant JobService { get; }

        ICaptureProjectServiceForTenant CaptureProjectService { get; }

        /// <summary>
        /// TenantService is the one member not typed as a per-tenant service.
        /// </summary>
        ITenantService TenantService { get; }

        IServerServiceForTenant ServerService { get; }

        ICaptureConfigurationServiceForTenant CaptureConfigurationService { get; }

        ICaptureDocumentServiceForTenant CaptureDocumentService { get; }

        IDocumentTypeVariantServiceForTenant DocumentTypeVariantService { get; }
    }
}
