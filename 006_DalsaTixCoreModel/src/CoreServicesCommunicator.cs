/*
 * Builds typed WCF channel factories, one public method per service contract, each pairing a fixed
 * endpoint name string with an address built from a location string in ApplicationSettings. Every
 * public method takes the same path: read the location, hand it to SetupEndpointAddress, and pass
 * the resulting EndpointAddress, which may be null, together with the endpoint name to a new
 * CoreServiceChannelFactory. SetupEndpointAddress builds an address only when the location is
 * non-empty, and only then calls InitializeCredentials, which gives the process-wide default web
 * proxy the default credentials. The class holds no fields, so nothing is cached and every call
 * returns a new factory. CODE_ANALYSIS is defined here, before the using directives as the
 * language requires, because SuppressMessageAttribute is conditional on that symbol and the
 * suppressions below would otherwise be dropped at compile time.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Interfaces.Services.Integration;
using Galtarix.TaldeRo.Common.Interfaces.Device.Services;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Static and stateless: apart from the factory it returns, the only effect any method here has
    /// is the proxy credential assignment in InitializeCredentials. That assignment changes a
    /// setting shared by all WebRequest-based code in the process.
    /// </summary>
    public static class CoreServicesCommunicator
    {
        #region Public Methods

        /// <summary>
        /// Each factory method keeps an endpoint name and a settings location together. Here
        /// "CoreClientServiceEndpoint" goes with CoreClientServiceLocation. If that location is
        /// null or empty, the factory is still created, with a null address.
        /// </summary>
        public static CoreServiceChannelFactory<IClientService> CreateCoreClientServiceChannelFactory()
        {
            // The location property is read on every call and never stored in this class, so each
            // new factory gets whatever ApplicationSettings returns at that moment.
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreClientServiceLocation);
            return new CoreServiceChannelFactory<IClientService>("CoreClientServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// CA1709 would flag the casing of the fragment named in MessageId. This attribute silences
        /// that warning, and it is kept in the compiled output only because CODE_ANALYSIS is
        /// defined at the top.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ng", Justification = "name should start with Ng")]
        public static CoreServiceChannelFactory<INgClientService> CreateCoreNgClientServiceChannelFactory()
        {
            var endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreNgClientServiceLocation);
            return new CoreServiceChannelFactory<INgClientService>("CoreNgClientServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Unlike the other parameterless methods, this one passes an empty location on purpose.
        /// SetupEndpointAddress therefore returns null and skips InitializeCredentials, so the
        /// factory gets only the endpoint name and a null address, and the default proxy is left
        /// untouched.
        /// </summary>
        public static CoreServiceChannelFactory<IDevicePackageService> CreateDevicePackageServiceChannelFactory()
        {
            // !!NOTE: Explicitly setting the endpoint policy to string.Empty to prevent initializing the proxy with a location in ApplicationSettings that is unnecessary when interacting with this service.
            EndpointAddress endPointAddress = SetupEndpointAddress(string.Empty);
            return new CoreServiceChannelFactory<IDevicePackageService>("DevicePackageServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Like its neighbours, this only pairs the form-service setting with its endpoint name.
        /// The returned factory belongs to the caller, and a new one is made on each call.
        /// </summary>
        public static CoreServiceChannelFactory<IFormService> CreateCoreFormServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreFormServiceLocation);
            return new CoreServiceChannelFactory<IFormService>("CoreFormServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This contract has its own setting and endpoint name, separate from the form factory
        /// above, so the two can point at different locations.
        /// </summary>
        public static CoreServiceChannelFactory<IFormVariantService> CreateCoreFormVariantServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreFormVariantServiceLocation);
            return new CoreServiceChannelFactory<IFormVariantService>("CoreFormVariantServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Same pattern: a non-empty CoreJobServiceLocation yields a real address and triggers the
        /// proxy credential setup, while an empty one yields a null address.
        /// </summary>
        public static CoreServiceChannelFactory<IJobService> CreateCoreJobServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreJobServiceLocation);
            return new CoreServiceChannelFactory<IJobService>("CoreJobServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDocumentSetService> CreateCoreDocumentSetServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDocumentSetServiceLocation);
            return new CoreServiceChannelFactory<IDocumentSetService>("CoreDocumentSetServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This contract is kept apart from the job factory, with its own setting and endpoint,
        /// even though the two names share a prefix.
        /// </summary>
        public static CoreServiceChannelFactory<IJobDebugService> CreateCoreJobDebugServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreJobDebugServiceLocation);
            return new CoreServiceChannelFactory<IJobDebugService>("CoreJobDebugServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The method name says "Linked", while both the setting and the endpoint name say
        /// "LinkedServer". Search by the contract type when looking for it.
        /// </summary>
        public static CoreServiceChannelFactory<ILinkedServerService> CreateCoreLinkedServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreLinkedServerServiceLocation);
            return new CoreServiceChannelFactory<ILinkedServerService>("CoreLinkedServerServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The method name leaves out "Server", while the setting CoreOAuthServerServiceLocation
        /// and the endpoint name include it.
        /// </summary>
        public static CoreServiceChannelFactory<IOAuthServerService> CreateCoreOAuthServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreOAuthServerServiceLocation);
            return new CoreServiceChannelFactory<IOAuthServerService>("CoreOAuthServerServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This server-side license contract and the client-side one below are separate contracts,
        /// each with its own setting and endpoint name.
        /// </summary>
        public static CoreServiceChannelFactory<ILicenseServerService> CreateCoreLicenseServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreLicenseServerServiceLocation);
            return new CoreServiceChannelFactory<ILicenseServerService>("CoreLicenseServerServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ILicenseClientService> CreateCoreLicenseClientServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreLicenseClientServiceLocation);
            return new CoreServiceChannelFactory<ILicenseClientService>("CoreLicenseClientServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This process-service factory is distinct from the process-test factory further down,
        /// which has its own contract, setting and endpoint.
        /// </summary>
        public static CoreServiceChannelFactory<IProcessService> CreateCoreProcessServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreProcessServiceLocation);
            return new CoreServiceChannelFactory<IProcessService>("CoreProcessServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Suppresses the CA1704 spelling rule for the fragment named in MessageId. Like every
        /// SuppressMessage here, it depends on CODE_ANALYSIS being defined.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
        public static CoreServiceChannelFactory<IKapowIntegrationService> CreateCoreKapowIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreKapowIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IKapowIntegrationService>("CoreKapowIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This server-service factory is not the same as the server-integration factory lower in
        /// the class, which uses a different contract and setting.
        /// </summary>
        public static CoreServiceChannelFactory<IServerService> CreateCoreServerServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreServerServiceLocation);
            return new CoreServiceChannelFactory<IServerService>("CoreServerServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The setting used here is CoreServerStreamingLocation, which does not follow the
        /// "...ServiceLocation" pattern of the other settings. A search for settings by that
        /// pattern would miss it.
        /// </summary>
        public static CoreServiceChannelFactory<IStreamingService> CreateCoreStreamingServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreServerStreamingLocation);
            return new CoreServiceChannelFactory<IStreamingService>("CoreStreamingServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IBusinessIntelligenceService> CreateCoreBusinessIntelligenceServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreBusinessIntelligenceServiceLocation);
            return new CoreServiceChannelFactory<IBusinessIntelligenceService>("CoreBusinessIntelligenceServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This is the only method name here without the "Core" prefix. Its setting and endpoint
        /// name still start with "Core", so search by the contract type.
        /// </summary>
        public static CoreServiceChannelFactory<IExchangeIntegrationService> CreateExchangeIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreExchangeIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IExchangeIntegrationService>("CoreExchangeIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Two methods return an ITenantService factory with the same endpoint name,
        /// "CoreTenantServiceEndpoint". They differ only in where the location comes from: this one
        /// reads ApplicationSettings and the next one takes it from the caller.
        /// </summary>
        public static CoreServiceChannelFactory<ITenantService> CreateCoreTenantServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreTenantServiceLocation);
            return new CoreServiceChannelFactory<ITenantService>("CoreTenantServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Use this overload to reach a tenant service whose location is not the configured one.
        /// The endpoint name is identical to the parameterless version, so only the address
        /// differs.
        /// </summary>
        public static CoreServiceChannelFactory<ITenantService> CreateCoreTenantServiceChannelFactoryWithCoreTenantServiceLocation(string coreTenantServiceLocation)
        {
            // The caller's string goes through the same check as the settings values. Null or
            // empty yields a null address with no credential change. Anything else initializes
            // proxy credentials and is parsed as a URI, and a string that is not a valid URI makes
            // the EndpointAddress constructor throw.
            EndpointAddress endPointAddress = SetupEndpointAddress(coreTenantServiceLocation);
            return new CoreServiceChannelFactory<ITenantService>("CoreTenantServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The tenant configuration contract has its own setting and endpoint, separate from the
        /// two tenant factories above.
        /// </summary>
        public static CoreServiceChannelFactory<ITenantConfigurationService> CreateCoreTenantConfigurationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreTenantConfigurationServiceLocation);
            return new CoreServiceChannelFactory<ITenantConfigurationService>("CoreTenantConfigurationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Same pattern as the others. An empty user-service setting yields a factory with a null
        /// address rather than an exception thrown here.
        /// </summary>
        public static CoreServiceChannelFactory<IUserService> CreateCoreUserServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreUserServiceLocation);
            return new CoreServiceChannelFactory<IUserService>("CoreUserServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IActivityService> CreateCoreActivityServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreActivityServiceLocation);
            return new CoreServiceChannelFactory<IActivityService>("CoreActivityServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IAssetService> CreateCoreAssetServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreAssetServiceLocation);
            return new CoreServiceChannelFactory<IAssetService>("CoreAssetServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This cloud-storage factory shares no endpoint or setting with the cloud OCR or cloud
        /// extract factories near the end of the class.
        /// </summary>
        public static CoreServiceChannelFactory<ICloudStorageService> CreateCoreCloudStorageServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCloudStorageServiceLocation);
            return new CoreServiceChannelFactory<ICloudStorageService>("CoreCloudStorageServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ICaseService> CreateCoreCaseServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaseServiceLocation);
            return new CoreServiceChannelFactory<ICaseService>("CoreCaseServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IResourceService> CreateCoreResourceServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreResourceServiceLocation);
            return new CoreServiceChannelFactory<IResourceService>("CoreResourceServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IBusinessEventService> CreateCoreBusinessEventServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreBusinessEventServiceLocation);
            return new CoreServiceChannelFactory<IBusinessEventService>("CoreBusinessEventServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDashboardService> CreateCoreDashboardServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDashboardServiceLocation);
            return new CoreServiceChannelFactory<IDashboardService>("CoreDashboardServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ICategoryService> CreateCoreCategoryServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCategoryServiceLocation);
            return new CoreServiceChannelFactory<ICategoryService>("CoreCategoryServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The capture-related factories from here on each map one contract to one setting and one
        /// endpoint name. There are no shared addresses among them.
        /// </summary>
        public static CoreServiceChannelFactory<ICaptureSolutionService> CreateCoreCaptureSolutionServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureSolutionServiceLocation);
            return new CoreServiceChannelFactory<ICaptureSolutionService>("CoreCaptureSolutionServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IQuickAppService> CreateCoreQuickAppServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreQuickAppServiceLocation);
            return new CoreServiceChannelFactory<IQuickAppService>("CoreQuickAppServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IChecklistService> CreateCoreChecklistServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreChecklistServiceLocation);
            return new CoreServiceChannelFactory<IChecklistService>("CoreChecklistServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The method name leaves out "Service" before "ChannelFactory", although the contract,
        /// setting and endpoint name all include it.
        /// </summary>
        public static CoreServiceChannelFactory<IWorkQueueDefinitionService> CreateCoreWorkQueueDefinitionChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreWorkQueueDefinitionServiceLocation);
            return new CoreServiceChannelFactory<IWorkQueueDefinitionService>("CoreWorkQueueDefinitionServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ISecurityService> CreateCoreSecurityServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreSecurityServiceLocation);
            return new CoreServiceChannelFactory<ISecurityService>("CoreSecurityServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ITagService> CreateCoreTagServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreTagServiceLocation);
            return new CoreServiceChannelFactory<ITagService>("CoreTagServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IBusinessCalendarService> CreateCoreBusinessCalendarServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreBusinessCalendarServiceLocation);
            return new CoreServiceChannelFactory<IBusinessCalendarService>("CoreBusinessCalendarServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ISimulationService> CreateCoreSimulationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreSimulationServiceLocation);
            return new CoreServiceChannelFactory<ISimulationService>("CoreSimulationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDynamicResourceService> CreateCoreDynamicResourceServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDynamicResourceServiceLocation);
            return new CoreServiceChannelFactory<IDynamicResourceService>("CoreDynamicResourceServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Capture document, runtime, runtime REST and the ones after it are separate contracts.
        /// Each reads its own location, so each can be configured independently.
        /// </summary>
        public static CoreServiceChannelFactory<ICaptureDocumentService> CreateCoreCaptureDocumentServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureDocumentServiceLocation);
            return new CoreServiceChannelFactory<ICaptureDocumentService>("CoreCaptureDocumentServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ICaptureRuntimeService> CreateCoreCaptureRuntimeServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureRuntimeServiceLocation);
            return new CoreServiceChannelFactory<ICaptureRuntimeService>("CoreCaptureRuntimeServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// A separate contract from the capture runtime factory above, with its own setting and
        /// endpoint name, so the two can resolve to different addresses.
        /// </summary>
        public static CoreServiceChannelFactory<ICaptureRuntimeRestService> CreateCoreCaptureRuntimeRestServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureRuntimeRestServiceLocation);
            return new CoreServiceChannelFactory<ICaptureRuntimeRestService>("CoreCaptureRuntimeRestServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ICaptureDordalixService> CreateCoreCaptureDordalixServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureDordalixServiceLocation);
            return new CoreServiceChannelFactory<ICaptureDordalixService>("CoreCaptureDordalixServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ICaptureConfigurationService> CreateCoreCaptureConfigurationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureConfigurationServiceLocation);
            return new CoreServiceChannelFactory<ICaptureConfigurationService>("CoreCaptureConfigurationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ICaptureDesignService> CreateCoreCaptureDesignServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureDesignServiceLocation);
            return new CoreServiceChannelFactory<ICaptureDesignService>("CoreCaptureDesignServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// This contract has a second factory just below that uses a different setting and endpoint
        /// name. Callers choose the channel by choosing the method.
        /// </summary>
        public static CoreServiceChannelFactory<ICaptureProjectService> CreateCoreCaptureProjectServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureProjectServiceLocation);
            return new CoreServiceChannelFactory<ICaptureProjectService>("CoreCaptureProjectServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Same ICaptureProjectService contract as above, but built from
        /// CoreCaptureProjectStreamingServiceLocation and the
        /// "CoreCaptureProjectServiceStreamingEndpoint" name. In the method name, "Streaming" comes
        /// after "Service", unlike the streaming factory higher up.
        /// </summary>
        public static CoreServiceChannelFactory<ICaptureProjectService> CreateCoreCaptureProjectServiceStreamingChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCaptureProjectStreamingServiceLocation);
            return new CoreServiceChannelFactory<ICaptureProjectService>("CoreCaptureProjectServiceStreamingEndpoint", endPointAddress);
        }

        /// <summary>
        /// This integration factory is one of several integration contracts, including event, event
        /// handler, configuration, import and export. Each is paired with its own setting and
        /// endpoint.
        /// </summary>
        public static CoreServiceChannelFactory<IIntegrationService> CreateCoreIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IIntegrationService>("CoreIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The integration event contract here and the integration event handler contract further
        /// down use different settings and endpoint names.
        /// </summary>
        public static CoreServiceChannelFactory<IIntegrationEventService> CreateCoreIntegrationEventServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreIntegrationEventServiceLocation);
            return new CoreServiceChannelFactory<IIntegrationEventService>("CoreIntegrationEventServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ISharepointIntegrationService> CreateCoreSharepointIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreSharepointIntegrationServiceLocation);
            return new CoreServiceChannelFactory<ISharepointIntegrationService>("CoreSharepointIntegrationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ITrimIntegrationService> CreateCoreTrimIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreTrimIntegrationServiceLocation);
            return new CoreServiceChannelFactory<ITrimIntegrationService>("CoreTrimIntegrationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDynamicsCrmIntegrationService> CreateCoreDynamicsCrmIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDynamicsCrmIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IDynamicsCrmIntegrationService>("CoreDynamicsCrmIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Suppresses CA1709 for the casing of the fragment in MessageId. The attribute only takes
        /// effect because of the define at the top of the file.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ax", Justification = "Ok")]
        public static CoreServiceChannelFactory<IDynamicsAxIntegrationService> CreateCoreDynamicsAxIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDynamicsAxIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IDynamicsAxIntegrationService>("CoreDynamicsAxIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Suppresses CA1704 for the fragment in MessageId. Like the other suppressions, it has no
        /// effect on behaviour and only affects code-analysis output.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Ok")]
        public static CoreServiceChannelFactory<ICmisIntegrationService> CreateCoreCmisIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCmisIntegrationServiceLocation);
            return new CoreServiceChannelFactory<ICmisIntegrationService>("CoreCmisIntegrationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IExportConnectorService> CreateCoreExportConnectorServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreExportConnectorServiceLocation);
            return new CoreServiceChannelFactory<IExportConnectorService>("CoreExportConnectorServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The endpoint name here is written "EndPoint" with a capital P, unlike the other names in
        /// this class. Copying a neighbour's pattern when editing this line would change the
        /// string.
        /// </summary>
        public static CoreServiceChannelFactory<IDocumentViewerService> CreateCoreDocumentViewerServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDocumentViewerServiceLocation);
            return new CoreServiceChannelFactory<IDocumentViewerService>("CoreDocumentViewerServiceEndPoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDASIntegrationService> CreateCoreDASIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDASIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IDASIntegrationService>("CoreDASIntegrationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDataModelService> CreateCoreDataModelServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDataModelServiceLocation);
            return new CoreServiceChannelFactory<IDataModelService>("CoreDataModelServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Same pattern. The management setting is read fresh on each call, and a null or empty
        /// value yields a null address.
        /// </summary>
        public static CoreServiceChannelFactory<IManagementService> CreateCoreManagementServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreManagementServiceLocation);
            return new CoreServiceChannelFactory<IManagementService>("CoreManagementServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDotNetIntegrationService> CreateCoreDotNetIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDotNetIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IDotNetIntegrationService>("CoreDotNetIntegrationServiceEndpoint", endPointAddress);
        }        

        public static CoreServiceChannelFactory<IWebServiceIntegrationService> CreateCoreWebServiceIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreWebServiceIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IWebServiceIntegrationService>("CoreWebServiceIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The integration configuration contract is separate from the plain integration contract,
        /// with its own setting and endpoint name.
        /// </summary>
        public static CoreServiceChannelFactory<IIntegrationConfigurationService> CreateCoreIntegrationConfigurationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreIntegrationConfigurationServiceLocation);
            return new CoreServiceChannelFactory<IIntegrationConfigurationService>("CoreIntegrationConfigurationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Import and export integration are separate contracts and factories, each with its own
        /// setting, even though the two methods look the same apart from their names.
        /// </summary>
        public static CoreServiceChannelFactory<IImportIntegrationService> CreateCoreImportIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreImportIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IImportIntegrationService>("CoreImportIntegrationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IExportIntegrationService> CreateCoreExportIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreExportIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IExportIntegrationService>("CoreExportIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The event handler contract is distinct from IIntegrationEventService above. The two must
        /// not share an endpoint name.
        /// </summary>
        public static CoreServiceChannelFactory<IIntegrationEventHandlerService> CreateCoreIntegrationEventHandlerServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreIntegrationEventHandlerServiceLocation);
            return new CoreServiceChannelFactory<IIntegrationEventHandlerService>("CoreIntegrationEventHandlerServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IAuditService> CreateCoreAuditServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreAuditServiceLocation);
            return new CoreServiceChannelFactory<IAuditService>("CoreAuditServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Unlike the device-package factory near the top, this package factory takes its address
        /// from ApplicationSettings, so a configured location triggers the proxy credential setup.
        /// </summary>
        public static CoreServiceChannelFactory<IPackageService> CreateCorePackageServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CorePackageServiceLocation);
            return new CoreServiceChannelFactory<IPackageService>("CorePackageServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IPersonaService> CreateCorePersonaServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CorePersonaServiceLocation);
            return new CoreServiceChannelFactory<IPersonaService>("CorePersonaServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IQueryService> CreateCoreQueryServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreQueryServiceLocation);
            return new CoreServiceChannelFactory<IQueryService>("CoreQueryServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ISigningService> CreateCoreSigningServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreSigningServiceLocation);
            return new CoreServiceChannelFactory<ISigningService>("CoreSigningServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ICCMIntegrationService> CreateCoreCCMIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCCMIntegrationServiceLocation);
            return new CoreServiceChannelFactory<ICCMIntegrationService>("CoreCCMIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The server integration contract is separate from IServerService, with its own setting
        /// and endpoint name.
        /// </summary>
        public static CoreServiceChannelFactory<IServerIntegrationService> CreateCoreServerIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreServerIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IServerIntegrationService>("CoreServerIntegrationServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IDocumentTypeVariantService> CreateCoreDocumentTypeVariantServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreDocumentTypeVariantServiceLocation);
            return new CoreServiceChannelFactory<IDocumentTypeVariantService>("CoreDocumentTypeVariantServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<IPerceptiveContentIntegrationService> CreateCorePerceptiveContentIntegrationServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CorePerceptiveContentIntegrationServiceLocation);
            return new CoreServiceChannelFactory<IPerceptiveContentIntegrationService>("CorePerceptiveContentIntegrationServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The method name says only "Custom", but the contract, setting and endpoint name all
        /// refer to custom activity types. Search by the contract when looking for it.
        /// </summary>
        public static CoreServiceChannelFactory<ICustomActivityTypeService> CreateCoreCustomServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCustomActivityTypeServiceLocation);
            return new CoreServiceChannelFactory<ICustomActivityTypeService>("CoreCustomActivityTypeServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// The process-test contract has its own setting and endpoint, separate from the
        /// process-service factory higher up.
        /// </summary>
        public static CoreServiceChannelFactory<IProcessTestService> CreateCoreProcessTestServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreProcessTestServiceLocation);
            return new CoreServiceChannelFactory<IProcessTestService>("CoreProcessTestServiceEndpoint", endPointAddress);
        }

        public static CoreServiceChannelFactory<ISourceControlService> CreateCoreSourceControlServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreSourceControlServiceLocation);
            return new CoreServiceChannelFactory<ISourceControlService>("CoreSourceControlServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Creates a CoreServiceChannelFactory for the cloud OCR service.
        /// </summary>
        /// <returns>The created CoreServiceChannelFactory.</returns>
        public static CoreServiceChannelFactory<ICloudOCRService> CreateCoreCloudOCRServiceChannelFactory()
        {
            // Same path as the other factories: an empty CoreCloudOCRServiceLocation gives a null
            // address, and a non-empty one sets proxy credentials before the address is built.
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCloudOCRServiceLocation);
            return new CoreServiceChannelFactory<ICloudOCRService>("CoreCloudOCRServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Creates a core service channel factory for cloud extract service.
        /// </summary>
        /// <returns>The core service channel factory.</returns>
        public static CoreServiceChannelFactory<ICloudExtractService> CreateCoreCloudExtractServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreCloudExtractServiceLocation);
            return new CoreServiceChannelFactory<ICloudExtractService>("CoreCloudExtractServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// Same pattern as the cloud factories above. This contract has its own setting and
        /// endpoint name.
        /// </summary>
        public static CoreServiceChannelFactory<IAIService> CreateCoreAIServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreAIServiceLocation);
            return new CoreServiceChannelFactory<IAIService>("CoreAIServiceEndpoint", endPointAddress);
        }

        /// <summary>
        /// IOCRService here and ICloudOCRService above are different contracts with different
        /// settings and endpoint names, so changing one location does not affect the other.
        /// </summary>
        public static CoreServiceChannelFactory<IOCRService> CreateCoreOCRServiceChannelFactory()
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.CoreOCRServiceLocation);
            return new CoreServiceChannelFactory<IOCRService>("CoreOCRServiceEndpoint", endPointAddress);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the default net credentials for the east link call from a proxied server.
        /// </summary>
        private static void InitializeCredentials()
        {
            // The null check skips the assignment when no default proxy is set, so a process
            // without a default proxy passes through this method unchanged.
            if (global::System.Net.WebRequest.DefaultWebProxy != null)
            {
                // Sets the default credentials on the shared default proxy. Because
                // SetupEndpointAddress calls this for every non-empty location, creating many
                // factories reassigns the same value many times. The change affects all WebRequest
                // traffic through that proxy, not just these channels.
                global::System.Net.WebRequest.DefaultWebProxy.Credentials = global::System.Net.CredentialCache.DefaultCredentials;
            }
        }

        /// <summary>
        /// Maps a location string to an address: null or empty returns null with no side effects,
        /// and any other string first runs InitializeCredentials and then becomes an
        /// EndpointAddress. For example, the device-package factory's empty string returns null,
        /// while a configured location returns an address.
        /// </summary>
        private static EndpointAddress SetupEndpointAddress(string coreServiceLocation)
        {
            // Starting from null is what makes the null-or-empty case return null without a
            // separate branch.
            EndpointAddress endPointAddress = null;

            // IsNullOrEmpty does not treat whitespace as empty. A location of only spaces passes
            // this check and reaches the EndpointAddress constructor instead of producing a null
            // address.
            if (!string.IsNullOrEmpty(coreServiceLocation))
            {
                // Credentials are set before the address is built. If the location is not a valid
                // URI and the constructor throws, the proxy credentials have already been changed.
                InitializeCredentials();
                endPointAddress = new EndpointAddress(coreServiceLocation);
            }

            // Callers pass this result straight to CoreServiceChannelFactory, so a null here
            // becomes a factory built from the endpoint name with a null address.
            return endPointAddress;
        }

        #endregion
    }
}
