/*
 * Every method is a one-line lookup: it passes an interface type to DependencyInjector.ResolveType
 * and casts the result to that interface. Only constants are kept here, so each call is a fresh
 * lookup, and whether it returns a new or a shared object is up to the injector. The two capture
 * methods also choose a fallback type name at call time from ConfigSettings.IsAzure and the two
 * prefix constants.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.ServiceModel;


using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model.Integration;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Model.Factories
{
    /// <summary>
    /// Hands out repository instances by interface type, so callers never name a concrete data
    /// store. Which implementation comes back depends on what is registered with
    /// DependencyInjector (the capture stores name theirs for when none is registered).
    /// </summary>
    [DataContract]
    public static class RepositoryFactory
    {
        /// <summary>
        /// Namespace prefix, ending in a dot, for the SQL Server capture store. A class name is
        /// appended to it; for example, this prefix plus "ProjectRepository, Enterprise" forms the
        /// assembly-qualified name given to Type.GetType.
        /// </summary>
        private const string SqlServerCaptureStore = "Galtarix.CEBPM.Server.Repository.SqlServer.";

        /// <summary>
        /// Azure counterpart of the SQL Server prefix. It is used instead whenever
        /// ConfigSettings.IsAzure() returns true at the moment of the call.
        /// </summary>
        private const string SqlAzureCaptureStore = "Galtarix.CEBPM.Server.Repository.SqlAzure.";

        /// <summary>
        /// Same pattern as every single-argument method below: only the interface is passed, so no
        /// fallback type is given, and what happens for an unregistered interface rests with
        /// DependencyInjector. The explicit cast passes a null result through and throws
        /// InvalidCastException if the resolved object does not implement IUserRepository.
        /// </summary>
        public static IUserRepository CreateUserRepository()
        {
            return (IUserRepository)DependencyInjector.ResolveType(typeof(IUserRepository));
        }

        public static IChecklistRepository CreateChecklistRepository()
        {
            return (IChecklistRepository)DependencyInjector.ResolveType(typeof(IChecklistRepository));
        }

        public static ICategoryRepository CreateCategoryRepository()
        {
            return (ICategoryRepository)DependencyInjector.ResolveType(typeof(ICategoryRepository));
        }

        public static ICaptureSolutionRepository CreateCaptureSolutionRepository()
        {
            return (ICaptureSolutionRepository)DependencyInjector.ResolveType(typeof(ICaptureSolutionRepository));
        }

        public static IQuickAppRepository CreateQuickAppRepository()
        {
            return (IQuickAppRepository)DependencyInjector.ResolveType(typeof(IQuickAppRepository));
        }

        public static ICaseRepository CreateCaseRepository()
        {
            return (ICaseRepository)DependencyInjector.ResolveType(typeof(ICaseRepository));
        }

        public static IClientRepository CreateClientRepository()
        {
            return (IClientRepository)DependencyInjector.ResolveType(typeof(IClientRepository));
        }

        public static IFormRepository CreateFormRepository()
        {
            return (IFormRepository)DependencyInjector.ResolveType(typeof(IFormRepository));
        }

        public static IProcessRepository CreateProcessRepository()
        {
            return (IProcessRepository)DependencyInjector.ResolveType(typeof(IProcessRepository));
        }

        public static IThreadPoolRepository CreateThreadPoolRepository()
        {
            return (IThreadPoolRepository)DependencyInjector.ResolveType(typeof(IThreadPoolRepository));
        }

        public static ITagRepository CreateTagRepository()
        {
            return (ITagRepository)DependencyInjector.ResolveType(typeof(ITagRepository));
        }

        public static IActivityRepository CreateActivityRepository()
        {
            return (IActivityRepository)DependencyInjector.ResolveType(typeof(IActivityRepository));
        }

        public static IAssetRepository CreateAssetRepository()
        {
            return (IAssetRepository)DependencyInjector.ResolveType(typeof(IAssetRepository));
        }

        public static IJobRepository CreateJobRepository()
        {
            return (IJobRepository)DependencyInjector.ResolveType(typeof(IJobRepository));
        }

        public static INodeRepository CreateNodeRepository()
        {
            return (INodeRepository)DependencyInjector.ResolveType(typeof(INodeRepository));
        }

        /// <summary>
        /// Server, Node and ThreadPool repositories are separate interfaces, and each call asks
        /// only for its own type.
        /// </summary>
        public static IServerRepository CreateServerRepository()
        {
            return (IServerRepository)DependencyInjector.ResolveType(typeof(IServerRepository));
        }

        public static IReportRepository CreateReportRepository()
        {
            return (IReportRepository)DependencyInjector.ResolveType(typeof(IReportRepository));
        }

        public static ISimulationRepository CreateSimulationRepository()
        {
            return (ISimulationRepository)DependencyInjector.ResolveType(typeof(ISimulationRepository));
        }

        /// <summary>
        /// IReportingRepository is looked up under its own type, apart from IReportRepository above
        /// and the staging interface below.
        /// </summary>
        public static IReportingRepository CreateReportingRepository()
        {
            return (IReportingRepository)DependencyInjector.ResolveType(typeof(IReportingRepository));
        }

        /// <summary>
        /// The staging repository has its own interface type and is resolved independently of
        /// IReportingRepository.
        /// </summary>
        public static IReportingStagingRepository CreateReportingStagingRepository()
        {
            return (IReportingStagingRepository)DependencyInjector.ResolveType(typeof(IReportingStagingRepository));
        }

        public static ITenantRepository CreateTenantRepository()
        {
            return (ITenantRepository)DependencyInjector.ResolveType(typeof(ITenantRepository));
        }

        /// <summary>
        /// Tenant configuration is resolved under its own interface, not through the
        /// ITenantRepository lookup.
        /// </summary>
        public static ITenantConfigurationRepository CreateTenantConfigurationRepository()
        {
            return (ITenantConfigurationRepository)DependencyInjector.ResolveType(typeof(ITenantConfigurationRepository));
        }

        public static IVariableRepository CreateVariableRepository()
        {
            return (IVariableRepository)DependencyInjector.ResolveType(typeof(IVariableRepository));
        }

        public static IResourceRepository CreateResourceRepository()
        {
            return (IResourceRepository)DependencyInjector.ResolveType(typeof(IResourceRepository));
        }

        public static IAuditRepository CreateAuditRepository()
        {
            return (IAuditRepository)DependencyInjector.ResolveType(typeof(IAuditRepository));
        }

        public static IWorkQueueDefinitionRepository CreateWorkQueueDefinitionRepository()
        {
            return (IWorkQueueDefinitionRepository)DependencyInjector.ResolveType(typeof(IWorkQueueDefinitionRepository));
        }

        /// <summary>
        /// The work queue and its definitions are separate interfaces, each resolved on its own.
        /// </summary>
        public static IWorkQueueRepository CreateWorkQueueRepository()
        {
            return (IWorkQueueRepository)DependencyInjector.ResolveType(typeof(IWorkQueueRepository));
        }

        public static IBusinessEventRepository CreateBusinessEventRepository()
        {
            return (IBusinessEventRepository)DependencyInjector.ResolveType(typeof(IBusinessEventRepository));
        }

        public static IMonitorRepository CreateMonitorRepository()
        {
            return (IMonitorRepository)DependencyInjector.ResolveType(typeof(IMonitorRepository));
        }

        public static IJobSchedulerRepository CreateJobSchedulerRepository()
        {
            return (IJobSchedulerRepository)DependencyInjector.ResolveType(typeof(IJobSchedulerRepository));
        }

        public static IDashboardRepository CreateDashboardRepository()
        {
            return (IDashboardRepository)DependencyInjector.ResolveType(typeof(IDashboardRepository));
        }

        public static IDASRepository CreateDASRepository()
        {
            return (IDASRepository)DependencyInjector.ResolveType(typeof(IDASRepository));
        }

        public static ISecurityRepository CreateSecurityRepository()
        {
            return (ISecurityRepository)DependencyInjector.ResolveType(typeof(ISecurityRepository));
        }

        public static IBusinessCalendarRepository CreateBusinessCalendarRepository()
        {
            return (IBusinessCalendarRepository)DependencyInjector.ResolveType(typeof(IBusinessCalendarRepository));
        }

        /// <summary>
        /// The method name says capture configuration, but the type resolved is
        /// ITransConfigRepository. Callers searching by interface name will not find a method with
        /// a matching name. When nothing is registered for the interface, the store is the SQL Azure
        /// one on an Azure deployment, else the SQL Server one, loaded by name as ConfigSettingsFactory
        /// does.
        /// </summary>
        public static ITransConfigRepository CreateCaptureConfigurationRepository()
        {
            // All arguments are evaluated before ResolveType runs, so IsAzure() is checked and
            // Type.GetType is attempted on every call, even when ITransConfigRepository is
            // registered. On Azure, the name is the SqlAzure prefix plus TransformationRepository
            // in assembly Enterprise. Type.GetType(string) returns null rather than throwing when
            // the assembly or type cannot be found, so the fallback argument may then be null.
            return (ITransConfigRepository)DependencyInjector.ResolveType(typeof(ITransConfigRepository), false, Type.GetType((ConfigSettings.IsAzure() ? SqlAzureCaptureStore : SqlServerCaptureStore) + "TransformationRepository, Enterprise"));
        }

        /// <summary>
        /// The method name says capture project, but the type resolved is the general
        /// IProjectRepository; the store is chosen as for the capture configuration.
        /// </summary>
        public static IProjectRepository CreateCaptureProjectRepository()
        {
            // Same choice of prefix as the capture configuration method, here with
            // ProjectRepository. On a non-Azure setup, the name becomes the SQL Server prefix plus
            // "ProjectRepository, Enterprise". Whether this candidate is used, and what the false
            // flag means, are decided in DependencyInjector.
            return (IProjectRepository)DependencyInjector.ResolveType(typeof(IProjectRepository), false, Type.GetType((ConfigSettings.IsAzure() ? SqlAzureCaptureStore : SqlServerCaptureStore) + "ProjectRepository, Enterprise"));
        }

        /// <summary>
        /// Integration and export-connector lookups follow the plain pattern, and no
        /// Azure-dependent fallback is supplied, unlike the capture methods.
        /// </summary>
        public static IIntegrationRepository CreateIntegrationRepository()
        {
            return (IIntegrationRepository)DependencyInjector.ResolveType(typeof(IIntegrationRepository));
        }

        public static IExportConnectorRepository CreateExportConnectorRepository()
        {
            return (IExportConnectorRepository)DependencyInjector.ResolveType(typeof(IExportConnectorRepository));
        }

        public static ILinkedServerRepository CreateLinkedServerRepository()
        {
            return (ILinkedServerRepository)DependencyInjector.ResolveType(typeof(ILinkedServerRepository));
        }

        public static IOAuthServerRepository CreateOAuthServerRepository()
        {
            return (IOAuthServerRepository)DependencyInjector.ResolveType(typeof(IOAuthServerRepository));
        }

        public static ISourceControlRepository CreateSourceControlRepository()
        {
            return (ISourceControlRepository)DependencyInjector.ResolveType(typeof(ISourceControlRepository));
        }

        public static IPersonaRepository CreatePersonaRepository()
        {
            return (IPersonaRepository)DependencyInjector.ResolveType(typeof(IPersonaRepository));
        }

        public static ISpaPackageRepository CreateSpaPackageRepository()
        {
            return (ISpaPackageRepository)DependencyInjector.ResolveType(typeof(ISpaPackageRepository));
        }

        public static IQueryRepository CreateQueryRepository()
        {
            return (IQueryRepository)DependencyInjector.ResolveType(typeof(IQueryRepository));
        }

        public static IUpgradeRepository CreateUpgradeRepository()
        {
            return (IUpgradeRepository)DependencyInjector.ResolveType(typeof(IUpgradeRepository));
        }

        public static IDocumentTypeVariantRepository CreateDocumentTypeVariantRepository()
        {
            return (IDocumentTypeVariantRepository)DependencyInjector.ResolveType(typeof(IDocumentTypeVariantRepository));
        }
        public static ICustomActivityTypeRepository CreateCustomActivityTypeRepository()
        {
            return (ICustomActivityTypeRepository)DependencyInjector.ResolveType(typeof(ICustomActivityTypeRepository));
        }

        public static IDataModelRepository CreateDataModelRepository()
        {
            return (IDataModelRepository)DependencyInjector.ResolveType(typeof(IDataModelRepository));
        }

        public static IProcessTestRepository CreateProcessTestRepository()
        {
            return (IProcessTestRepository)DependencyInjector.ResolveType(typeof(IProcessTestRepository));
        }

        public static IManagementRepository CreateManagementRepository()
        {
            return (IManagementRepository)DependencyInjector.ResolveType(typeof(IManagementRepository));
        }

        /// <summary>
        /// ICloudOCRRepository and IOCRRepository are distinct interfaces, and each method asks
        /// only for its own type, as the extract and AI methods below do.
        /// </summary>
        public static ICloudOCRRepository CreateCloudOCRRepository()
        {
            return (ICloudOCRRepository)DependencyInjector.ResolveType(typeof(ICloudOCRRepository));
        }

        public static ICloudExtractRepository CreateCloudExtractRepository()
        {
            return (ICloudExtractRepository)DependencyInjector.ResolveType(typeof(ICloudExtractRepository));
        }

        public static IAIRepository CreateAIRepository()
        {
            return (IAIRepository)DependencyInjector.ResolveType(typeof(IAIRepository));
        }

        public static IOCRRepository CreateOCRRepository()
        {
            return (IOCRRepository)DependencyInjector.ResolveType(typeof(IOCRRepository));
        }
    }
}
