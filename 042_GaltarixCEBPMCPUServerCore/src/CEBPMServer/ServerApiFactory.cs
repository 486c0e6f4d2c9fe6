/*
 * Gives the server one object through which it reaches every workflow server service. The
 * per-tenant service wrappers are created along with the factory and returned as they are on each
 * access. The tenant service is the exception: its channel factory is made on the first read of
 * TenantService, and the channel then made from it is kept for later reads. Dispose releases every
 * wrapper, then the tenant channel factory only if it was ever made.
 */
using System;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;

namespace Galtarix.CEBPM.CPUServer.Core.CEBPMServer
{
    /// <summary>
    /// The workflow server's services as the CPU server reaches them: one tenant-aware wrapper per
    /// service, each opening its channel on first use. Disposing releases the channels opened.
    /// </summary>
    public class ServerApiFactory : IServerApiFactory
    {
        private readonly ActivityServiceForTenant _activityService = new ActivityServiceForTenant();
        private readonly CoreActivityServiceForTenant _coreActivityService = new CoreActivityServiceForTenant();
        private readonly JobServiceForTenant _jobService = new JobServiceForTenant();
        private readonly CaptureProjectServiceForTenant _captureProjectService = new CaptureProjectServiceForTenant();
        private readonly ServerServiceForTenant _serverService = new ServerServiceForTenant();
        private readonly CaptureConfigurationServiceForTenant _captureConfigurationService = new CaptureConfigurationServiceForTenant();
        private readonly CaptureDocumentServiceForTenant _captureDocumentService = new CaptureDocumentServiceForTenant();
        private readonly DocumentTypeVariantServiceForTenant _documentTypeVariantService = new DocumentTypeVariantServiceForTenant();
        /// <summary>
        /// Lazy defers building the tenant channel factory until TenantService is first read, so a
        /// factory that never uses it never opens it. Lazy's default mode also runs the creator at
        /// most once.
        /// </summary>
        private readonly Lazy<CoreServiceChannelFactory<ITenantService>> _tenantServiceFactory =
            new Lazy<CoreServiceChannelFactory<ITenantService>>(CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory);
        /// <summary>
        /// Cached so that every read of TenantService after the first returns the same channel
        /// instead of opening a new one.
        /// </summary>
        private ITenantService _tenantService;

        public IActivityServiceForTenant ActivityService
        {
            get { return _activityService; }
        }

        public ICoreActivityServiceForTenant CoreActivityService
        {
            get { return _coreActivityService; }
        }

        public IJobServiceForTenant JobService
        {
            get { return _jobService; }
        }

        public ICaptureProjectServiceForTenant CaptureProjectService
        {
            get { return _captureProjectService; }
        }

        /// <summary>
        /// The tenant service works across tenants (system session), so it is the plain channel.
        /// </summary>
        public ITenantService TenantService
        {
            // The first read builds the factory through the Lazy and opens a channel, and the ??
            // assignment stores it. Later reads return the stored channel.
            get { return _tenantService ?? (_tenantService = _tenantServiceFactory.Value.CreateChannel()); }
        }

        public IServerServiceForTenant ServerService
        {
            get { return _serverService; }
        }

        public ICaptureConfigurationServiceForTenant CaptureConfigurationService
        {
            get { return _captureConfigurationService; }
        }

        public ICaptureDocumentServiceForTenant CaptureDocumentService
        {
            get { return _captureDocumentService; }
        }

        public IDocumentTypeVariantServiceForTenant DocumentTypeVariantService
        {
            get { return _documentTypeVariantService; }
        }

        public void Dispose()
        {
            _activityService.Dispose();
            _coreActivityService.Dispose();
            _jobService.Dispose();
            _captureProjectService.Dispose();
            _serverService.Dispose();
            _captureConfigurationService.Dispose();
            _captureDocumentService.Dispose();
            _documentTypeVariantService.Dispose();
            // Checking IsValueCreated keeps Dispose from building a channel factory only to
            // dispose it at once.
            if (_tenantServiceFactory.IsValueCreated)
            {
                _tenantServiceFactory.Value.Dispose();
            }
        }
    }
}
