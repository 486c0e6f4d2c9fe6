/*
 * Adds the two managers that transformation steps need to the base execution. The project service
 * manager maps a document type to its document group and that group to a transformation project.
 * The knowledge base manager is used to fetch a project's online learning data. The constructor
 * stores both without checking them, so either may be null.
 */
using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution
{
    /// <summary>
    /// An activity whose steps run transformation projects: it reaches the projects and the online
    /// learning knowledge bases of its documents.
    /// </summary>
    public abstract class BaseTransformationActivityExecution : BaseActivityExecution, ITransformationTaskExecution
    {
        protected BaseTransformationActivityExecution(IServerApiFactory apiFactory,
                                                      ICaptureProjectServiceManager captureProjectService,
                                                      IDynamicSpecificKnowledgebaseManager manager,
                                                      CPUServerOptions serverOptions,
                                                      ITask task,
                                                      IRepository repository,
                                                      TenantInformation tenant)
            : base(apiFactory, serverOptions, task, repository, tenant)
        {
            CaptureProjectServiceManager = captureProjectService;
            DSKBManager = manager;
        }

        public ICaptureProjectServiceManager CaptureProjectServiceManager { get; private set; }

        public IDynamicSpecificKnowledgebaseManager DSKBManager { get; private set; }

        /// <summary>
        /// A document's project is the document group (extraction group) of its document type.
        /// </summary>
        public TransformationProjectData GetTransformationProject(IDocument document)
        {
            // A document with no type has no group and therefore no project, so callers get null
            // and must handle it.
            if (document.DocumentType == null)
            {
                return null;
            }

            // Only the type's id and version are sent. The returned group's id and version then
            // pick the project for the same tenant.
            DocumentGroupIdentity group = CaptureProjectServiceManager.GetDocumentGroupIdentity(
                new DocumentTypeIdentity { Id = document.DocumentType.Id, Version = document.DocumentType.Version }, Tenant);
            return CaptureProjectServiceManager.GetTransformationProject(group.Id, group.Version, Tenant);
        }

        public DynamicSpecificKnowledgebaseData GetDSKBOrEmptyFolderFromProject(IRepository repository, TransformationProjectData project)
        {
            // Delegates to the shared static method in KTTDocumentExecution with this execution's
            // manager. The repository is the one passed in, which need not be this execution's
            // Repository.
            return KTTDocumentExecution.GetDSKBOrEmptyFolderFromProject(repository, DSKBManager, project);
        }
    }
}
