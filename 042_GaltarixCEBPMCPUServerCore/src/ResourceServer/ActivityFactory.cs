using System;
using System.Globalization;
using Agility.Sdk.Model.Capture;
using DalsaTix.Core.Model.Server;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer
{
    /// <summary>
    /// Makes the executions of the work the server takes: an activity runs against the data layer
    /// repository its tenant's settings name, with the server's project and knowledge base managers.
    /// </summary>
    public class ActivityFactory
    {
        private readonly IServerApiFactory _apiFactory;
        private readonly ICaptureProjectServiceManager _projectManager;
        private readonly IDynamicSpecificKnowledgebaseManager _dskbManager;
        private readonly CPUServerOptions _options;

        public ActivityFactory(IServerApiFactory apiFactory, ICaptureProjectServiceManager projectManager,
            IDynamicSpecificKnowledgebaseManager dskbManager, CPUServerOptions options)
        {
            if (apiFactory == null) throw new ArgumentNullException("apiFactory");
            if (projectManager == null) throw new ArgumentNullException("projectManager");
            if (dskbManager == null) throw new ArgumentNullException("dskbManager");
            if (options == null) throw new ArgumentNullException("options");

            _apiFactory = apiFactory;
            _projectManager = projectManager;
            _dskbManager = dskbManager;
            _options = options;
        }

        /// <summary>
        /// The capture activities the server runs are composite: their settings list the actions
        /// (image processing, separation and classification, extraction) the execution chains. Its
        /// documents are in the tenant's repository unless another repository is given.
        /// </summary>
        public ITaskExecution CreateActivityExecution(ITask task, TenantSpecificScope tenant, IRepository repository = null)
        {
            if (task == null) throw new ArgumentNullException("task");
            if (tenant == null) throw new ArgumentNullException("tenant");

            if (task.TaskType != TaskType.Composite)
            {
                throw new CPUServerException(string.Format(CultureInfo.InvariantCulture,
                    "Activity {0} in job {1} is of type {2}, which this server does not run", task.Name, task.JobId, task.TaskType));
            }

            repository = repository ?? ServerSettingsRetriever.GetTenantSettings(tenant).DataLayerRepository;
            return new CompositeActivityExecution(_apiFactory, _projectManager, _dskbManager, _options, task, repository,
                tenant.CurrentTenantInformation);
        }

        /// <summary>
        /// The transformation project that recognises documents of the type: its document group's.
        /// </summary>
        public TransformationProjectData GetTransformationProject(DocumentTypeIdentity documentType, TenantInformation tenant)
        {
            DocumentGroupIdentity group = _projectManager.GetDocumentGroupIdentity(documentType, tenant);
            return _projectManager.GetTransformationProject(group.Id, group.Version, tenant);
        }

        /// <summary>
        /// The online learning of the tenant's projects, as the worker task asks for it.
        /// </summary>
        public OnlineLearningExecution CreateOnlineLearningTask(WorkerTask workerTask, TenantSpecificScope tenant)
        {
            if (workerTask == null) throw new ArgumentNullException("workerTask");
            if (tenant == null) throw new ArgumentNullException("tenant");

            IRepository repository = ServerSettingsRetriever.GetTenantSettings(tenant).DataLayerRepository;
            return new OnlineLearningExecution(_apiFactory, _projectManager, _dskbManager, _options, workerTask, repository,
                tenant.CurrentTenantInformation);
        }
    }
}
