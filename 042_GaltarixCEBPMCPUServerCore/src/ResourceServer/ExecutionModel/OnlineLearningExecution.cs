/*
 * Builds, when constructed, the ordered list of online learning steps for one tenant and hands
 * them to the task runner one at a time. The constructor asks the capture project service for
 * projects with online learning enabled. It loads each one's transformation data through the
 * project manager and queues a step only when that data exists and names a learning folder.
 * FirstExecutionStep and GetNextExecutionStep then walk that list in order, ending with null.
 * Dispose releases every queued step and then the repository, which this instance disposes as its
 * own.
 */
using System;
using System.Collections.Generic;
using DalsaTix.Core.Model.Server;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.DataLayer.Api;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel
{
    /// <summary>
    /// The online learning a worker task asks for: one step per project of the tenant that has
    /// online learning on and an online learning folder; each step learns the documents of that
    /// folder into the project's knowledge base.
    /// </summary>
    public class OnlineLearningExecution : ITaskExecution, ITransformationTaskExecution
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<OnlineLearningExecution>();
        /// <summary>
        /// Steps in the order they run; only the constructor fills this list.
        /// </summary>
        private readonly List<IExecutionStep> _steps = new List<IExecutionStep>();
        /// <summary>
        /// Steps handed in through SaveExecutionStepForDisposing, each held once.
        /// </summary>
        private readonly List<IExecutionStep> _createdSteps = new List<IExecutionStep>();

        public OnlineLearningExecution(IServerApiFactory apiFactory, ICaptureProjectServiceManager projectManager,
            IDynamicSpecificKnowledgebaseManager dskbManager, CPUServerOptions options, WorkerTask workerTask,
            IRepository repository, TenantInformation tenant)
        {
            // Repository and tenant are not checked; a null repository only leaves
            // CleanupAndDisposeRepository with nothing to release.
            if (apiFactory == null) throw new ArgumentNullException("apiFactory");
            if (projectManager == null) throw new ArgumentNullException("projectManager");
            if (dskbManager == null) throw new ArgumentNullException("dskbManager");
            if (options == null) throw new ArgumentNullException("options");
            if (workerTask == null) throw new ArgumentNullException("workerTask");

            ApiFactory = apiFactory;
            CaptureProjectServiceManager = projectManager;
            DSKBManager = dskbManager;
            ServerOptions = options;
            WorkerTask = workerTask;
            Repository = repository;
            Tenant = tenant;

            // The projects are read during construction, so a failing service or project manager
            // call throws out of the constructor.
            foreach (var projectIdentity in apiFactory.CaptureProjectService.GetProjectsWithOnlineLearningEnabled(tenant))
            {
                TransformationProjectData project = projectManager.GetTransformationProject(projectIdentity.Id, projectIdentity.Version, tenant);
                // A missing project or an empty folder id only logs a warning, so an execution may
                // end up with no steps at all.
                if (project == null || string.IsNullOrEmpty(project.Data.OnlineLearningFolderId))
                {
                    Logger.LogWarning("Project {0} has no online learning folder; online learning skipped", projectIdentity.Id);
                    continue;
                }
                _steps.Add(new ExecutionStepOnlineLearning(this, project));
            }
        }

        public WorkerTask WorkerTask { get; private set; }

        public int OnlineLearningStepsCount
        {
            get { return _steps.Count; }
        }

        public TenantInformation Tenant { get; private set; }

        public IRepository Repository { get; private set; }

        /// <summary>
        /// The steps open their online learning folders themselves.
        /// </summary>
        public string InputDataObjectId
        {
            get { return null; }
        }

        public DataObjectType InputDataObjectType
        {
            get { return DataObjectType.Folder; }
        }

        public IExecutionStep FirstExecutionStep
        {
            get { return _steps.Count > 0 ? _steps[0] : null; }
        }

        public IServerApiFactory ApiFactory { get; private set; }

        public CPUServerOptions ServerOptions { get; private set; }

        public ICaptureProjectServiceManager CaptureProjectServiceManager { get; private set; }

        public IDynamicSpecificKnowledgebaseManager DSKBManager { get; private set; }

        public string SuspendedCause { get; set; }

        public bool IsFromSynchronousCall { get; set; }

        public IExecutionStep GetNextExecutionStep(IExecutionStep currentExecutionStep)
        {
            int index = _steps.IndexOf(currentExecutionStep);
            // With three steps, the step at index 1 yields the one at index 2 and the last one
            // yields null. A step not in the list, for which IndexOf gives -1, also yields null
            // instead of the first step.
            return index >= 0 && index + 1 < _steps.Count ? _steps[index + 1] : null;
        }

        public void SaveExecutionStepForDisposing(IExecutionStep createdExecutionStep)
        {
            // Null and steps already saved are ignored, so no step is listed twice.
            if (createdExecutionStep != null && !_createdSteps.Contains(createdExecutionStep))
            {
                _createdSteps.Add(createdExecutionStep);
            }
        }

        public void CleanupAndDisposeRepository()
        {
            var disposableRepository = Repository as IDisposable;
            if (disposableRepository != null)
            {
                disposableRepository.Dispose();
            }
            // Clearing the reference makes a later call, such as the one in Dispose, do nothing
            // instead of disposing the repository twice.
            Repository = null;
        }

        public void Dispose()
        {
            foreach (IExecutionStep step in _steps)
            {
                step.Dispose();
            }
            // Clearing the step list means a second Dispose finds no step to dispose again.
            _steps.Clear();
            _createdSteps.Clear();
            CleanupAndDisposeRepository();
        }
    }
}
