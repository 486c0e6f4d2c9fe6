/*
 * Creates and owns one lazily opened channel per SDK service. Each channel is wrapped in a
 * KtaService that calls the matching SdkServicesCommunicator factory method the first time its
 * property is read. The Set methods replace a channel with an externally supplied implementation,
 * and KtaContext then reaches it through the same properties. Dispose releases every factory that
 * was created; services never read have no factory to release, and injected services are not
 * disposed.
 */
using System;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;

namespace Galtarix.ApAgility.Kta
{
    /// <summary>
    /// We use this class to create services
    /// </summary>
    public class TaldeRoFactory : IDisposable
    {
        /// <summary>
        /// One holder per service. All are assigned in the constructor and never reassigned, so the
        /// properties and Dispose use them without null checks.
        /// </summary>
        private readonly KtaService<ICaptureDocumentService> captureDocumentService;
        private readonly KtaService<ICaptureConfigurationService> captureConfigurationService;
        private readonly KtaService<IJobService> jobService;
        private readonly KtaService<IServerService> serverService;
        private readonly KtaService<ICaseService> caseService;
        private readonly KtaService<IResourceService> resourceService;
        private readonly KtaService<IActivityService> activityService;
        private readonly KtaService<IUserService> userService;
        private readonly KtaService<IProcessService> processService;
        private readonly KtaService<IFormVariantService> formVariantService;

        public TaldeRoFactory()
        {
            // Only method-group references are stored here; no channel factory or channel exists
            // until the matching property is first read.
            captureConfigurationService = new KtaService<ICaptureConfigurationService>(SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory);
            captureDocumentService = new KtaService<ICaptureDocumentService>(SdkServicesCommunicator.CreateSdkCaptureDocumentServiceChannelFactory);
            jobService = new KtaService<IJobService>(SdkServicesCommunicator.CreateSdkJobServiceChannelFactory);
            serverService = new KtaService<IServerService>(SdkServicesCommunicator.CreateSdkServerServiceChannelFactory);
            caseService = new KtaService<ICaseService>(SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory);
            resourceService = new KtaService<IResourceService>(SdkServicesCommunicator.CreateSdkResourceServiceChannelFactory);
            activityService = new KtaService<IActivityService>(SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory);
            userService = new KtaService<IUserService>(SdkServicesCommunicator.CreateSdkUserServiceChannelFactory);
            processService = new KtaService<IProcessService>(SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory);
            // This factory method is called with a null Binding argument, so a lambda is needed to
            // fit the parameterless initializer that KtaService expects. The cast picks the
            // overload whose parameter is a Binding.
            formVariantService = new KtaService<IFormVariantService>(()=>SdkServicesCommunicator.CreateSdkFormVariantServiceChannelFactory((Binding)null));
        }

        /// <summary>
        /// The first read may open a channel; later reads return that same channel, or the injected
        /// one.
        /// </summary>
        public ICaptureDocumentService CaptureDocumentService => captureDocumentService.Service;

        public ICaptureConfigurationService CaptureConfigurationService => captureConfigurationService.Service;

        public IJobService JobService => jobService.Service;

        public IServerService ServerService => serverService.Service;

        public ICaseService CaseService => caseService.Service;

        public IResourceService ResourceService => resourceService.Service;

        public IActivityService ActivityService => activityService.Service;

        public IUserService UserService => userService.Service;

        public IProcessService ProcessService => processService.Service;

        public IFormVariantService FormVariantService => formVariantService.Service;

        /// <summary>
        /// An injected service is used by every later read, including reads made through
        /// KtaContext. If a channel was already created, the injected service replaces it, but the
        /// created factory is still kept and released by Dispose.
        /// </summary>
        public void SetCaptureDocumentService(ICaptureDocumentService service) { captureDocumentService.SetService(service); }

        public void SetCaptureConfigurationService(ICaptureConfigurationService service) { captureConfigurationService.SetService(service); }

        public void SetServerService(IServerService service) { serverService.SetService(service); }

        public void SetJobService(IJobService service) { jobService.SetService(service); }

        public void SetCaseService(ICaseService service) { caseService.SetService(service); }

        public void SetResourceService(IResourceService service) { resourceService.SetService(service); }

        public void SetActivityService(IActivityService service) { activityService.SetService(service); }

        public void SetUserService(IUserService service) { userService.SetService(service); }

        public void SetProcessService(IProcessService service) { processService.SetService(service); }

        public void SetFormVariantService(IFormVariantService service) { formVariantService.SetService(service); }

        /// <summary>
        /// Cleaning memory
        /// </summary>
        public void Dispose()
        {
            // Each holder disposes only a factory it actually created, so this does nothing for
            // services that were never read.
            captureDocumentService.Dispose();
            captureConfigurationService.Dispose();
            jobService.Dispose();
            serverService.Dispose();
            caseService.Dispose();
            resourceService.Dispose();
            activityService.Dispose();
            userService.Dispose();
            processService.Dispose();
            formVariantService.Dispose();
        }
    }
}
