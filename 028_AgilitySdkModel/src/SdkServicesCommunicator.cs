/*
 * Builds WCF channel factories for the SDK services, with one static method per service contract,
 * each returning a new SdkServiceChannelFactory and caching nothing. Each local builder reads the
 * SdkServicesLocation application setting on every call and passes it, with a fixed .svc file
 * name, to SetupEndpointAddress. It then hands that address, a fixed endpoint configuration name,
 * and the optional binding and endpoint behavior to the factory constructor. The remote builders
 * take a target URL instead of the setting, require a binding and pass no behavior. Whenever an
 * address is built, InitializeCredentials first sets the process-wide default proxy's credentials,
 * so creating a factory also changes shared network state.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Configuration;

namespace Agility.Sdk.Model
{
    /// <summary>
    /// The central set of factory builders of the SDK services, one per service contract, as
    /// CoreServicesCommunicator is for the core services. Each resolves the service address from the
    /// SdkServicesLocation setting and the service file name, then builds an SdkServiceChannelFactory
    /// with a fixed endpoint configuration name, the binding and the endpoint behavior given. Without
    /// the setting the address is null and the factory resolves the service in-process.
    /// </summary>
    public static class SdkServicesCommunicator
    {
        #region Public Methods

        /// <summary>
        /// With a location setting of 'base/', the address becomes 'base/AIService.svc' under the
        /// endpoint name SdkAIServiceEndpoint; with no setting, the address passed on is null. Both
        /// optional arguments default to null and go to the factory constructor unchanged, since
        /// this class never supplies a binding or behavior of its own.
        /// </summary>
        public static SdkServiceChannelFactory<IAIService> CreateSdkAIServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            // The setting is read anew on each call and nothing is stored here, so each factory
            // takes the value the setting has at that moment. A null or empty value yields a null
            // address and skips the proxy credential step.
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "AIService.svc");
            // The endpoint configuration name is the one argument that comes from neither the
            // caller nor the setting; it is fixed per method.
            return new SdkServiceChannelFactory<IAIService>("SdkAIServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than to the optional-parameter
        /// one below, because C# prefers the candidate that needs no default values. The body
        /// forwards two nulls, which gives the same result the defaults would.
        /// </summary>
        public static SdkServiceChannelFactory<IActivityService> CreateSdkActivityServiceChannelFactory()
        {
            // The two null literals match only the (Binding, IEndpointBehavior) overload, since no
            // other two-parameter overload of this name exists.
            return CreateSdkActivityServiceChannelFactory(null, null);
        }

        /// <summary>
        /// A caller that names only a binding lands here with endpointBehavior left null. The
        /// address is 'base/ActivityService.svc' whether the setting is 'base' or 'base/'.
        /// </summary>
        public static SdkServiceChannelFactory<IActivityService> CreateSdkActivityServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ActivityService.svc");
            return new SdkServiceChannelFactory<IActivityService>("SdkActivityServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Follows the same order as every local builder: the address is built first, which may
        /// touch the default proxy, and then a new factory is made. Two calls return two distinct
        /// factories.
        /// </summary>
        public static SdkServiceChannelFactory<IAssetService> CreateSdkAssetServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "AssetService.svc");
            return new SdkServiceChannelFactory<IAssetService>("SdkAssetServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// For a setting of 'base///', TrimEnd strips all three slashes, so the address is
        /// 'base/BusinessCalendarService.svc' with exactly one separator.
        /// </summary>
        public static SdkServiceChannelFactory<IBusinessCalendarService> CreateSdkBusinessCalendarServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "BusinessCalendarService.svc");
            return new SdkServiceChannelFactory<IBusinessCalendarService>("SdkBusinessCalendarServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkBusinessEventServiceEndpoint with file BusinessEventService.svc; the
        /// binding and behavior go to the factory in its third and fourth positions.
        /// </summary>
        public static SdkServiceChannelFactory<IBusinessEventService> CreateSdkBusinessEventServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "BusinessEventService.svc");
            return new SdkServiceChannelFactory<IBusinessEventService>("SdkBusinessEventServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The binding is handed on as given; this method neither inspects it nor matches it to the
        /// scheme of the address.
        /// </summary>
        public static SdkServiceChannelFactory<IBusinessIntelligenceService> CreateSdkBusinessIntelligenceServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "BusinessIntelligenceService.svc");
            return new SdkServiceChannelFactory<IBusinessIntelligenceService>("SdkBusinessIntelligenceServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// When the setting is empty, the factory gets a null address together with whatever
        /// binding the caller supplied.
        /// </summary>
        public static SdkServiceChannelFactory<IBusinessRuleService> CreateSdkBusinessRuleServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "BusinessRuleService.svc");
            return new SdkServiceChannelFactory<IBusinessRuleService>("SdkBusinessRuleServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<ICCMIntegrationService> CreateSdkCCMIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CCMIntegrationService.svc");
            return new SdkServiceChannelFactory<ICCMIntegrationService>("SdkCCMIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The parameterless form for capture configuration. A call with no arguments binds here,
        /// and the body forwards explicit nulls to the two-parameter form below.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureConfigurationService> CreateSdkCaptureConfigurationServiceChannelFactory()
        {
            return CreateSdkCaptureConfigurationServiceChannelFactory(null, null);
        }

        /// <summary>
        /// The two-parameter form that the overload above calls; its address ends in
        /// CaptureConfigurationService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureConfigurationService> CreateSdkCaptureConfigurationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureConfigurationService.svc");
            return new SdkServiceChannelFactory<ICaptureConfigurationService>("SdkCaptureConfigurationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Capture design has only the optional-parameter form, so a call with no arguments binds
        /// here directly and uses both defaults.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureDesignService> CreateSdkCaptureDesignServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureDesignService.svc");
            return new SdkServiceChannelFactory<ICaptureDesignService>("SdkCaptureDesignServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The no-argument entry point for capture documents; it adds nothing beyond forwarding two
        /// nulls.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureDocumentService> CreateSdkCaptureDocumentServiceChannelFactory()
        {
            return CreateSdkCaptureDocumentServiceChannelFactory(null, null);
        }

        /// <summary>
        /// The address ends in CaptureDocumentService.svc; the endpoint name is 'Sdk' plus the file
        /// stem plus 'Endpoint', the pattern the local builders follow.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureDocumentService> CreateSdkCaptureDocumentServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureDocumentService.svc");
            return new SdkServiceChannelFactory<ICaptureDocumentService>("SdkCaptureDocumentServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Follows the shared naming pattern: the stem of the .svc file, wrapped in 'Sdk' and
        /// 'Endpoint', gives the endpoint configuration name.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureDordalixService> CreateSdkCaptureDordalixServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureDordalixService.svc");
            return new SdkServiceChannelFactory<ICaptureDordalixService>("SdkCaptureDordalixServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The parameterless entry point for capture projects, which forwards to the non-streaming
        /// endpoint below, not the streaming one.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureProjectService> CreateSdkCaptureProjectServiceChannelFactory()
        {
            return CreateSdkCaptureProjectServiceChannelFactory(null, null);
        }

        /// <summary>
        /// Uses the endpoint name SdkCaptureProjectServiceEndpoint; the streaming builder that
        /// follows uses the same file.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureProjectService> CreateSdkCaptureProjectServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureProjectService.svc");
            return new SdkServiceChannelFactory<ICaptureProjectService>("SdkCaptureProjectServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Shares CaptureProjectService.svc with the method above, and only the endpoint name
        /// SdkCaptureProjectStreamingServiceEndpoint differs. Both factories therefore reach the
        /// same address under different endpoint names, and the stem-plus-'Endpoint' pattern does
        /// not hold here.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureProjectService> CreateSdkCaptureProjectServiceStreamingChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureProjectService.svc");
            return new SdkServiceChannelFactory<ICaptureProjectService>("SdkCaptureProjectStreamingServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in CaptureRuntimeService.svc; like the other local builders, this
        /// method has no parameterless twin, so a call with no arguments uses both defaults.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureRuntimeService> CreateSdkCaptureRuntimeServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureRuntimeService.svc");
            return new SdkServiceChannelFactory<ICaptureRuntimeService>("SdkCaptureRuntimeServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Same order as the other builders: the address first, then a new factory with the
        /// endpoint name SdkCaptureSolutionServiceEndpoint.
        /// </summary>
        public static SdkServiceChannelFactory<ICaptureSolutionService> CreateSdkCaptureSolutionServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaptureSolutionService.svc");
            return new SdkServiceChannelFactory<ICaptureSolutionService>("SdkCaptureSolutionServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The parameterless entry point for cases; it forwards nulls to the overload below.
        /// </summary>
        public static SdkServiceChannelFactory<ICaseService> CreateSdkCaseServiceChannelFactory()
        {
            return CreateSdkCaseServiceChannelFactory(null, null);
        }

        /// <summary>
        /// With no setting, the address is null; otherwise it is the trimmed location plus
        /// '/CaseService.svc'.
        /// </summary>
        public static SdkServiceChannelFactory<ICaseService> CreateSdkCaseServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CaseService.svc");
            return new SdkServiceChannelFactory<ICaseService>("SdkCaseServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in CategoryService.svc, and a new factory is returned on every call.
        /// </summary>
        public static SdkServiceChannelFactory<ICategoryService> CreateSdkCategoryServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CategoryService.svc");
            return new SdkServiceChannelFactory<ICategoryService>("SdkCategoryServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkChecklistServiceEndpoint; the binding and behavior pass through
        /// untouched.
        /// </summary>
        public static SdkServiceChannelFactory<IChecklistService> CreateSdkChecklistServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ChecklistService.svc");
            return new SdkServiceChannelFactory<IChecklistService>("SdkChecklistServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Note that ClientService.svc and ClientWindowsService.svc, the next builder, are separate
        /// files under the same location.
        /// </summary>
        public static SdkServiceChannelFactory<IClientService> CreateSdkClientServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ClientService.svc");
            return new SdkServiceChannelFactory<IClientService>("SdkClientServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in ClientWindowsService.svc under the endpoint name
        /// SdkClientWindowsServiceEndpoint.
        /// </summary>
        public static SdkServiceChannelFactory<IClientWindowsService> CreateSdkClientWindowsServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ClientWindowsService.svc");
            return new SdkServiceChannelFactory<IClientWindowsService>("SdkClientWindowsServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in CloudStorageService.svc and depends only on the location setting,
        /// never on the binding passed in.
        /// </summary>
        public static SdkServiceChannelFactory<ICloudStorageService> CreateSdkCloudStorageServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CloudStorageService.svc");
            return new SdkServiceChannelFactory<ICloudStorageService>("SdkCloudStorageServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<ICmisIntegrationService> CreateSdkCmisIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CmisIntegrationService.svc");
            return new SdkServiceChannelFactory<ICmisIntegrationService>("SdkCmisIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkCustomActivityTypeServiceEndpoint, following the stem-plus-'Endpoint'
        /// pattern.
        /// </summary>
        public static SdkServiceChannelFactory<ICustomActivityTypeService> CreateSdkCustomActivityTypeServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "CustomActivityTypeService.svc");
            return new SdkServiceChannelFactory<ICustomActivityTypeService>("SdkCustomActivityTypeServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in DataAccessService.svc; both optional arguments default to null.
        /// </summary>
        public static SdkServiceChannelFactory<IDataAccessService> CreateSdkDataAccessServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DataAccessService.svc");
            return new SdkServiceChannelFactory<IDataAccessService>("SdkDataAccessServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// With the setting 'base', the address is 'base/DataModelService.svc'.
        /// </summary>
        public static SdkServiceChannelFactory<IDataModelService> CreateSdkDataModelServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DataModelService.svc");
            return new SdkServiceChannelFactory<IDataModelService>("SdkDataModelServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkDocumentGenerationServiceEndpoint with file
        /// DocumentGenerationService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<IDocumentGenerationService> CreateSdkDocumentGenerationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DocumentGenerationService.svc");
            return new SdkServiceChannelFactory<IDocumentGenerationService>("SdkDocumentGenerationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in DocumentSetService.svc and is built fresh on each call.
        /// </summary>
        public static SdkServiceChannelFactory<IDocumentSetService> CreateSdkDocumentSetServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DocumentSetService.svc");
            return new SdkServiceChannelFactory<IDocumentSetService>("SdkDocumentSetServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// DocumentTypeVariantService.svc and DocumentVariantService.svc, the next builder, are
        /// distinct files with distinct endpoint names.
        /// </summary>
        public static SdkServiceChannelFactory<IDocumentTypeVariantService> CreateSdkDocumentTypeVariantServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DocumentTypeVariantService.svc");
            return new SdkServiceChannelFactory<IDocumentTypeVariantService>("SdkDocumentTypeVariantServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in DocumentVariantService.svc under the endpoint name
        /// SdkDocumentVariantServiceEndpoint.
        /// </summary>
        public static SdkServiceChannelFactory<IDocumentVariantService> CreateSdkDocumentVariantServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DocumentVariantService.svc");
            return new SdkServiceChannelFactory<IDocumentVariantService>("SdkDocumentVariantServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkDynamicResourceServiceEndpoint; both optional arguments go through
        /// unchanged.
        /// </summary>
        public static SdkServiceChannelFactory<IDynamicResourceService> CreateSdkDynamicResourceServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DynamicResourceService.svc");
            return new SdkServiceChannelFactory<IDynamicResourceService>("SdkDynamicResourceServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<IDynamicsAxIntegrationService> CreateSdkDynamicsAxIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DynamicsAxIntegrationService.svc");
            return new SdkServiceChannelFactory<IDynamicsAxIntegrationService>("SdkDynamicsAxIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<IDynamicsCrmIntegrationService> CreateSdkDynamicsCrmIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "DynamicsCrmIntegrationService.svc");
            return new SdkServiceChannelFactory<IDynamicsCrmIntegrationService>("SdkDynamicsCrmIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in EntityService.svc; with no location configured, the factory receives
        /// null.
        /// </summary>
        public static SdkServiceChannelFactory<IEntityService> CreateSdkEntityServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "EntityService.svc");
            return new SdkServiceChannelFactory<IEntityService>("SdkEntityServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<IExchangeIntegrationService> CreateSdkExchangeIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ExchangeIntegrationService.svc");
            return new SdkServiceChannelFactory<IExchangeIntegrationService>("SdkExchangeIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkExportConnectorServiceEndpoint with file ExportConnectorService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<IExportConnectorService> CreateSdkExportConnectorServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ExportConnectorService.svc");
            return new SdkServiceChannelFactory<IExportConnectorService>("SdkExportConnectorServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// FormService.svc and FormVariantService.svc, the next builder, share the location but use
        /// separate endpoint names.
        /// </summary>
        public static SdkServiceChannelFactory<IFormService> CreateSdkFormServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "FormService.svc");
            return new SdkServiceChannelFactory<IFormService>("SdkFormServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in FormVariantService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<IFormVariantService> CreateSdkFormVariantServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "FormVariantService.svc");
            return new SdkServiceChannelFactory<IFormVariantService>("SdkFormVariantServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkIntegrationServiceEndpoint; several other builders here end their names
        /// in IntegrationService but use their own files.
        /// </summary>
        public static SdkServiceChannelFactory<IIntegrationService> CreateSdkIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "IntegrationService.svc");
            return new SdkServiceChannelFactory<IIntegrationService>("SdkIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The parameterless entry point for jobs, which forwards two nulls to the overload below.
        /// </summary>
        public static SdkServiceChannelFactory<IJobService> CreateSdkJobServiceChannelFactory()
        {
            return CreateSdkJobServiceChannelFactory(null, null);
        }

        /// <summary>
        /// With the setting 'base/', the address is 'base/JobService.svc'.
        /// </summary>
        public static SdkServiceChannelFactory<IJobService> CreateSdkJobServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "JobService.svc");
            return new SdkServiceChannelFactory<IJobService>("SdkJobServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<IKapowIntegrationService> CreateSdkKapowIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "KapowIntegrationService.svc");
            return new SdkServiceChannelFactory<IKapowIntegrationService>("SdkKapowIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in LicenseServerService.svc under the endpoint name
        /// SdkLicenseServerServiceEndpoint.
        /// </summary>
        public static SdkServiceChannelFactory<ILicenseServerService> CreateSdkLicenseServerServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "LicenseServerService.svc");
            return new SdkServiceChannelFactory<ILicenseServerService>("SdkLicenseServerServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The local linked server builder, which takes its address from the setting. The remote
        /// builders further down take a target URL instead and use different endpoint names for the
        /// same file.
        /// </summary>
        public static SdkServiceChannelFactory<ILinkedServerService> CreateSdkLinkedServerServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "LinkedServerService.svc");
            return new SdkServiceChannelFactory<ILinkedServerService>("SdkLinkedServerServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in ManagementService.svc, built only when the setting is non-empty.
        /// </summary>
        public static SdkServiceChannelFactory<IManagementService> CreateSdkManagementServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ManagementService.svc");
            return new SdkServiceChannelFactory<IManagementService>("SdkManagementServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkNgClientServiceEndpoint with file NgClientService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<INgClientService> CreateSdkNgClientServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "NgClientService.svc");
            return new SdkServiceChannelFactory<INgClientService>("SdkNgClientServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in OAuthServerService.svc; the binding and behavior are passed on as
        /// given.
        /// </summary>
        public static SdkServiceChannelFactory<IOAuthServerService> CreateSdkOAuthServerServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "OAuthServerService.svc");
            return new SdkServiceChannelFactory<IOAuthServerService>("SdkOAuthServerServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkOCRServiceEndpoint, following the stem-plus-'Endpoint' pattern.
        /// </summary>
        public static SdkServiceChannelFactory<IOCRService> CreateSdkOCRServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "OCRService.svc");
            return new SdkServiceChannelFactory<IOCRService>("SdkOCRServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Calls with no arguments, or with a Binding-typed first argument, bind here. Because an
        /// overload taking (string targetUrl, Binding) shares this name, two untyped null arguments
        /// would be ambiguous and need a cast, as the user service's parameterless overload has.
        /// </summary>
        public static SdkServiceChannelFactory<IPackageService> CreateSdkPackageServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "PackageService.svc");
            return new SdkServiceChannelFactory<IPackageService>("SdkPackageServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Also has a (string targetUrl, Binding) twin further down, which gives the same file
        /// under a caller-chosen location instead of the setting.
        /// </summary>
        public static SdkServiceChannelFactory<IPackageStreamingService> CreateSdkPackageStreamingServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "PackageStreamingService.svc");
            return new SdkServiceChannelFactory<IPackageStreamingService>("SdkPackageStreamingServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<IPerceptiveContentIntegrationService> CreateSdkPerceptiveContentIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "PerceptiveContentIntegrationService.svc");
            return new SdkServiceChannelFactory<IPerceptiveContentIntegrationService>("SdkPerceptiveContentIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in PersonaService.svc under the endpoint name
        /// SdkPersonaServiceEndpoint.
        /// </summary>
        public static SdkServiceChannelFactory<IPersonaService> CreateSdkPersonaServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "PersonaService.svc");
            return new SdkServiceChannelFactory<IPersonaService>("SdkPersonaServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The parameterless entry point for processes; it forwards explicit nulls to the overload
        /// below.
        /// </summary>
        public static SdkServiceChannelFactory<IProcessService> CreateSdkProcessServiceChannelFactory()
        {
            return CreateSdkProcessServiceChannelFactory(null, null);
        }

        /// <summary>
        /// With the setting 'base', the address is 'base/ProcessService.svc';
        /// ProcessTestService.svc, the next builder, is a separate file.
        /// </summary>
        public static SdkServiceChannelFactory<IProcessService> CreateSdkProcessServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ProcessService.svc");
            return new SdkServiceChannelFactory<IProcessService>("SdkProcessServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkProcessTestServiceEndpoint, under the same location as the process
        /// service.
        /// </summary>
        public static SdkServiceChannelFactory<IProcessTestService> CreateSdkProcessTestServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ProcessTestService.svc");
            return new SdkServiceChannelFactory<IProcessTestService>("SdkProcessTestServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in QueryService.svc and is built fresh on each call.
        /// </summary>
        public static SdkServiceChannelFactory<IQueryService> CreateSdkQueryServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "QueryService.svc");
            return new SdkServiceChannelFactory<IQueryService>("SdkQueryServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkQuickAppServiceEndpoint with file QuickAppService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<IQuickAppService> CreateSdkQuickAppServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "QuickAppService.svc");
            return new SdkServiceChannelFactory<IQuickAppService>("SdkQuickAppServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The parameterless entry point for resources, which forwards two nulls.
        /// </summary>
        public static SdkServiceChannelFactory<IResourceService> CreateSdkResourceServiceChannelFactory()
        {
            return CreateSdkResourceServiceChannelFactory(null, null);
        }

        /// <summary>
        /// The address ends in ResourceService.svc, and is null when no location is configured.
        /// </summary>
        public static SdkServiceChannelFactory<IResourceService> CreateSdkResourceServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ResourceService.svc");
            return new SdkServiceChannelFactory<IResourceService>("SdkResourceServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkSecurityServiceEndpoint; the caller's binding, if any, goes on
        /// unchanged.
        /// </summary>
        public static SdkServiceChannelFactory<ISecurityService> CreateSdkSecurityServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "SecurityService.svc");
            return new SdkServiceChannelFactory<ISecurityService>("SdkSecurityServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The parameterless entry point for the server service; it forwards nulls to the overload
        /// below.
        /// </summary>
        public static SdkServiceChannelFactory<IServerService> CreateSdkServerServiceChannelFactory()
        {
            return CreateSdkServerServiceChannelFactory(null, null);
        }

        /// <summary>
        /// The address ends in ServerService.svc under the endpoint name SdkServerServiceEndpoint.
        /// </summary>
        public static SdkServiceChannelFactory<IServerService> CreateSdkServerServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "ServerService.svc");
            return new SdkServiceChannelFactory<IServerService>("SdkServerServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        public static SdkServiceChannelFactory<ISharepointIntegrationService> CreateSdkSharepointIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "SharepointIntegrationService.svc");
            return new SdkServiceChannelFactory<ISharepointIntegrationService>("SdkSharepointIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in SigningService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<ISigningService> CreateSdkSigningServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "SigningService.svc");
            return new SdkServiceChannelFactory<ISigningService>("SdkSigningServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkSimulationServiceEndpoint with file SimulationService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<ISimulationService> CreateSdkSimulationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "SimulationService.svc");
            return new SdkServiceChannelFactory<ISimulationService>("SdkSimulationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in SourceControlService.svc, built only when the location is non-empty.
        /// </summary>
        public static SdkServiceChannelFactory<ISourceControlService> CreateSdkSourceControlServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "SourceControlService.svc");
            return new SdkServiceChannelFactory<ISourceControlService>("SdkSourceControlServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Shares its name with a (string targetUrl, Binding) overload below, so two untyped null
        /// arguments would not compile without a cast.
        /// </summary>
        public static SdkServiceChannelFactory<IStreamingService> CreateSdkStreamingServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "StreamingService.svc");
            return new SdkServiceChannelFactory<IStreamingService>("SdkStreamingServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkTagServiceEndpoint; both optional arguments default to null.
        /// </summary>
        public static SdkServiceChannelFactory<ITagService> CreateSdkTagServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "TagService.svc");
            return new SdkServiceChannelFactory<ITagService>("SdkTagServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in TenantConfigurationService.svc and is resolved from the local
        /// setting, unlike the URL-based tenant builder below.
        /// </summary>
        public static SdkServiceChannelFactory<ITenantConfigurationService> CreateSdkTenantConfigurationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "TenantConfigurationService.svc");
            return new SdkServiceChannelFactory<ITenantConfigurationService>("SdkTenantConfigurationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// A single untyped null argument binds to the URL overload below rather than here, because
        /// that candidate needs no default value; passing (Binding)null selects this one instead.
        /// </summary>
        public static SdkServiceChannelFactory<ITenantService> CreateSdkTenantServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "TenantService.svc");
            return new SdkServiceChannelFactory<ITenantService>("SdkTenantServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The tenant service of another deployment, at its full address (the tenant
        /// configuration service reaches each deployment's tenant service this way).
        /// </summary>
        public static SdkServiceChannelFactory<ITenantService> CreateSdkTenantServiceChannelFactory(string tenantServiceUrl)
        {
            // Called unconditionally, since no location check runs here, so the proxy credentials
            // are set even before the URL has been used.
            InitializeCredentials();
            // The URL is used whole, with no slash trimming and no file name appended. A null URL
            // makes the EndpointAddress constructor throw instead of yielding a null address as
            // SetupEndpointAddress would. Only two arguments reach the factory, so no binding or
            // behavior is given.
            return new SdkServiceChannelFactory<ITenantService>("SdkTenantServiceEndpoint", new EndpointAddress(tenantServiceUrl));
        }

        public static SdkServiceChannelFactory<ITrimIntegrationService> CreateSdkTrimIntegrationServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "TrimIntegrationService.svc");
            return new SdkServiceChannelFactory<ITrimIntegrationService>("SdkTrimIntegrationServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Needed alongside the optional-parameter form so that a call with no arguments has a
        /// single clear target despite the URL overload of the same name.
        /// </summary>
        public static SdkServiceChannelFactory<IUserService> CreateSdkUserServiceChannelFactory()
        {
            // The cast matters: with an overload taking (string, Binding) under this name, two
            // untyped nulls match it and (Binding, IEndpointBehavior) equally, and C# rejects that
            // as ambiguous. Typing the first null as Binding rules out the string overload.
            return CreateSdkUserServiceChannelFactory((Binding)null, null);
        }

        /// <summary>
        /// The address ends in UserService.svc under the endpoint name SdkUserServiceEndpoint, the
        /// same name the URL-based user builder uses.
        /// </summary>
        public static SdkServiceChannelFactory<IUserService> CreateSdkUserServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "UserService.svc");
            return new SdkServiceChannelFactory<IUserService>("SdkUserServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The address ends in VirtualFolderService.svc; both optional arguments pass through.
        /// </summary>
        public static SdkServiceChannelFactory<IVirtualFolderService> CreateSdkVirtualFolderServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "VirtualFolderService.svc");
            return new SdkServiceChannelFactory<IVirtualFolderService>("SdkVirtualFolderServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// A call with no arguments binds here, because the URL-based overload of this name needs
        /// two arguments and so does not apply.
        /// </summary>
        public static SdkServiceChannelFactory<IWindowsUserService> CreateSdkWindowsUserServiceChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "WindowsUserService.svc");
            return new SdkServiceChannelFactory<IWindowsUserService>("SdkWindowsUserServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// Endpoint name SdkWorkQueueDefinitionServiceEndpoint with file
        /// WorkQueueDefinitionService.svc.
        /// </summary>
        public static SdkServiceChannelFactory<IWorkQueueDefinitionService> CreateSdkWorkQueueDefinitionChannelFactory(Binding binding = null, IEndpointBehavior endpointBehavior = null)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(ApplicationSettings.SdkServicesLocation, "WorkQueueDefinitionService.svc");
            return new SdkServiceChannelFactory<IWorkQueueDefinitionService>("SdkWorkQueueDefinitionServiceEndpoint", endPointAddress, binding, endpointBehavior);
        }

        /// <summary>
        /// The linked server service of another server, at the SDK services location that server is
        /// linked under, through the binding given.
        /// </summary>
        public static SdkServiceChannelFactory<ILinkedServerService> CreateRemoteSdkLinkedServerServiceChannelFactory(string targetUrl, Binding binding)
        {
            // targetUrl goes through the same trimming and joining as the setting does, so
            // 'remote/' and 'remote' both give 'remote/LinkedServerService.svc'. A null or empty
            // target yields a null address, and the proxy step is skipped.
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "LinkedServerService.svc");
            // Only three arguments are passed: the caller's binding is required here, and no
            // endpoint behavior is given. The endpoint name SdkRemoteLinkedServerServiceEndpoint
            // differs from the local builder's SdkLinkedServerServiceEndpoint.
            return new SdkServiceChannelFactory<ILinkedServerService>("SdkRemoteLinkedServerServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// Reaches the same address as the plain remote builder for the same target URL.
        /// </summary>
        public static SdkServiceChannelFactory<ILinkedServerService> CreateRemoteSdkStreamingLinkedServerServiceChannelFactory(string targetUrl, Binding binding)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "LinkedServerService.svc");
            // Only the endpoint name, SdkRemoteStreamingLinkedServerServiceEndpoint, sets this
            // factory apart from the one above.
            return new SdkServiceChannelFactory<ILinkedServerService>("SdkRemoteStreamingLinkedServerServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// Another remote linked server form; the address comes from targetUrl exactly as above.
        /// </summary>
        public static SdkServiceChannelFactory<ILinkedServerService> CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(string targetUrl, Binding binding)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "LinkedServerService.svc");
            // Uses the endpoint name SdkRemoteClientCertLinkedServerServiceEndpoint; the binding
            // is still whatever the caller passes.
            return new SdkServiceChannelFactory<ILinkedServerService>("SdkRemoteClientCertLinkedServerServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// The fourth remote linked server form; the four differ from each other only in the
        /// endpoint name string.
        /// </summary>
        public static SdkServiceChannelFactory<ILinkedServerService> CreateStreamingRemoteClientCertSdkLinkedServerServiceChannelFactory(string targetUrl, Binding binding)
        {
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "LinkedServerService.svc");
            // Endpoint name SdkStreamingRemoteClientCertLinkedServerServiceEndpoint, with the same
            // file and the same three-argument constructor.
            return new SdkServiceChannelFactory<ILinkedServerService>("SdkStreamingRemoteClientCertLinkedServerServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// A channel factory for the WindowsUser service of the SDK services at another server's URL (a deployment target).
        /// </summary>
        public static SdkServiceChannelFactory<IWindowsUserService> CreateSdkWindowsUserServiceChannelFactory(string targetUrl, Binding binding)
        {
            // Unlike the remote linked server builders, this reuses the local endpoint name
            // SdkWindowsUserServiceEndpoint. Local and remote factories therefore differ only in
            // address, binding and the missing behavior.
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "WindowsUserService.svc");
            return new SdkServiceChannelFactory<IWindowsUserService>("SdkWindowsUserServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// A channel factory for the User service of the SDK services at another server's URL (a deployment target).
        /// </summary>
        public static SdkServiceChannelFactory<IUserService> CreateSdkUserServiceChannelFactory(string targetUrl, Binding binding)
        {
            // With a target of 'remote/', the address is 'remote/UserService.svc' under the same
            // endpoint name as the local builder.
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "UserService.svc");
            return new SdkServiceChannelFactory<IUserService>("SdkUserServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// A channel factory for the Package service of the SDK services at another server's URL (a deployment target).
        /// </summary>
        public static SdkServiceChannelFactory<IPackageService> CreateSdkPackageServiceChannelFactory(string targetUrl, Binding binding)
        {
            // The address comes from targetUrl, not the setting; an empty target gives a null
            // address just as an empty setting would.
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "PackageService.svc");
            return new SdkServiceChannelFactory<IPackageService>("SdkPackageServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// A channel factory for the PackageStreaming service of the SDK services at another server's URL (a deployment target).
        /// </summary>
        public static SdkServiceChannelFactory<IPackageStreamingService> CreateSdkPackageStreamingServiceChannelFactory(string targetUrl, Binding binding)
        {
            // Same file and endpoint name as the local package streaming builder, but at the
            // caller's location and with the caller's binding.
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "PackageStreamingService.svc");
            return new SdkServiceChannelFactory<IPackageStreamingService>("SdkPackageStreamingServiceEndpoint", endPointAddress, binding);
        }

        /// <summary>
        /// A channel factory for the Streaming service of the SDK services at another server's URL (a deployment target).
        /// </summary>
        public static SdkServiceChannelFactory<IStreamingService> CreateSdkStreamingServiceChannelFactory(string targetUrl, Binding binding)
        {
            // The address ends in StreamingService.svc under targetUrl; no endpoint behavior is
            // passed.
            EndpointAddress endPointAddress = SetupEndpointAddress(targetUrl, "StreamingService.svc");
            return new SdkServiceChannelFactory<IStreamingService>("SdkStreamingServiceEndpoint", endPointAddress, binding);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the default net credentials for the call from a proxied client.
        /// </summary>
        private static void InitializeCredentials()
        {
            // WebRequest.DefaultWebProxy can be null when no default proxy is in effect, and the
            // check keeps the assignment from being made on null.
            if (global::System.Net.WebRequest.DefaultWebProxy != null)
            {
                // Assigns process-wide state: every later request that uses the default proxy
                // sends the process identity's default credentials, not only calls through these
                // factories. Repeated calls simply assign again.
                global::System.Net.WebRequest.DefaultWebProxy.Credentials = global::System.Net.CredentialCache.DefaultCredentials;
            }
        }

        /// <summary>
        /// The address of a service file under an SDK services location, or null when no location
        /// is configured (the factory then resolves the service in-process).
        /// </summary>
        private static EndpointAddress SetupEndpointAddress(string sdkServicesLocation, string serviceFileName)
        {
            // Starts as null, so a missing location falls straight through to the return.
            EndpointAddress endPointAddress = null;
            // IsNullOrEmpty treats null and empty alike. A location of only spaces is not empty
            // and would still be joined into an address.
            if (!string.IsNullOrEmpty(sdkServicesLocation))
            {
                // Runs before the address is built, so the proxy credentials are in place whenever
                // a non-null address is returned.
                InitializeCredentials();
                // TrimEnd removes every trailing slash and then exactly one is added, so 'base//'
                // and 'JobService.svc' give 'base/JobService.svc'. The file name is not trimmed,
                // and every caller here passes a bare file name.
                endPointAddress = new EndpointAddress(sdkServicesLocation.TrimEnd('/') + "/" + serviceFileName);
            }

            // Null when no location was given; the callers pass it on to the factory without
            // checking.
            return endPointAddress;
        }

        #endregion
    }
}
