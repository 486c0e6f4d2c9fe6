/*
 * Holds the state every activity execution shares. The task, tenant, repository and server options
 * are fixed at construction, while the notes, finished documents and lazily built folder cache are
 * filled as the activity runs. Derived classes supply the step chain through FirstExecutionStep,
 * GetNextExecutionStep and IsLastExecutionStep. They register each step they create with
 * SaveExecutionStepForDisposing. CleanupAndDisposeRepository ends use of the cache and repository,
 * while Dispose releases the registered steps and the cache once. Reading FolderCache after either
 * builds a new cache over whatever Repository then holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Agility.Sdk.Model.Activities;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Caching;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.DataLayer.Api;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution
{
    /// <summary>
    /// What every activity execution holds: the task it runs for a tenant, the repository and a
    /// cache of the activity's folder, the notes to add to the job and the documents it finished.
    /// Its steps come from the derived class; the steps it handed out are disposed with it.
    /// </summary>
    public abstract class BaseActivityExecution : IActivityExecution
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<BaseActivityExecution>();

        /// <summary>
        /// Steps released by Dispose. SaveExecutionStepForDisposing keeps nulls and repeats out of
        /// this list.
        /// </summary>
        private readonly List<IExecutionStep> _createdSteps = new List<IExecutionStep>();
        /// <summary>
        /// This list and the next are returned as is by JobNotesToAdd and FinishedDocuments, so
        /// callers add to them directly.
        /// </summary>
        private readonly List<string> _jobNotesToAdd = new List<string>();
        private readonly List<IDocument> _finishedDocuments = new List<IDocument>();
        /// <summary>
        /// Built on the first read of FolderCache and released by CleanupAndDisposeRepository or
        /// Dispose.
        /// </summary>
        private ActivityFolderCache _folderCache;
        /// <summary>
        /// Lets the body of Dispose run only once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Repository and tenant may be null; only the three checked arguments are required.
        /// </summary>
        protected BaseActivityExecution(IServerApiFactory apiFactory, CPUServerOptions serverOptions, ITask task, IRepository repository, TenantInformation tenant)
        {
            if (apiFactory == null) throw new ArgumentNullException("apiFactory");
            if (serverOptions == null) throw new ArgumentNullException("serverOptions");
            if (task == null) throw new ArgumentNullException("task");

            ApiFactory = apiFactory;
            ServerOptions = serverOptions;
            Task = task;
            Repository = repository;
            Tenant = tenant;
            // Local time when this object is made. It is separate from ProcessingStartTime, which
            // the caller sets.
            ActivityTakenTime = DateTime.Now;
        }

        public ITask Task { get; private set; }

        /// <summary>
        /// The job activity the task was made from; null for a task of another origin.
        /// </summary>
        public JobActivity JobActivity
        {
            // The as cast gives null instead of throwing when Tag holds another type.
            get { return Task.Tag as JobActivity; }
        }

        public TenantInformation Tenant { get; private set; }

        public IRepository Repository { get; private set; }

        public string InputDataObjectId
        {
            get { return Task.DataObjectId; }
        }

        public DataObjectType InputDataObjectType
        {
            get { return Task.DataObjectType; }
        }

        public IServerApiFactory ApiFactory { get; private set; }

        public CPUServerOptions ServerOptions { get; private set; }

        public string SuspendedCause { get; set; }

        public bool IsFromSynchronousCall { get; set; }

        public ICollection<string> JobNotesToAdd
        {
            get { return _jobNotesToAdd; }
        }

        public ICollection<IDocument> FinishedDocuments
        {
            get { return _finishedDocuments; }
        }

        public IVolumeLicensingSupport VolumeLicensingSupport { get; protected set; }

        public ActivityFolderCache FolderCache
        {
            // The cache is built over the repository current at first read and reused until
            // released.
            get { return _folderCache ?? (_folderCache = new ActivityFolderCache(Repository)); }
        }

        public DateTime ProcessingStartTime { get; set; }

        public DateTime ActivityTakenTime { get; private set; }

        public abstract IExecutionStep FirstExecutionStep { get; }

        public abstract IExecutionStep GetNextExecutionStep(IExecutionStep currentExecutionStep);

        public abstract bool IsLastExecutionStep(IExecutionStep executionStep);

        /// <summary>
        /// Does nothing here; a derived class overrides it for set-up that needs the server name.
        /// </summary>
        public virtual void Initialize(string serverName)
        {
        }

        public void SaveExecutionStepForDisposing(IExecutionStep createdExecutionStep)
        {
            // Contains uses the step's Equals, so registering the same step again adds nothing and
            // it is disposed once.
            if (createdExecutionStep != null && !_createdSteps.Contains(createdExecutionStep))
            {
                _createdSteps.Add(createdExecutionStep);
            }
        }

        /// <summary>
        /// Releases the folder cache and the repository once the activity is finished.
        /// </summary>
        public void CleanupAndDisposeRepository()
        {
            // The cache is disposed before the repository it reads from.
            if (_folderCache != null)
            {
                _folderCache.Dispose();
                _folderCache = null;
            }

            // The repository is disposed only if it implements IDisposable, but it is dropped
            // either way, so later reads of Repository give null.
            var disposableRepository = Repository as IDisposable;
            if (disposableRepository != null)
            {
                disposableRepository.Dispose();
            }
            Repository = null;
        }

        /// <summary>
        /// An activity on a folder without documents cannot run.
        /// </summary>
        protected void CheckIfFolderIsEmptyAndThrowException()
        {
            // Only a folder input is checked. Any other input type returns without loading
            // anything.
            if (InputDataObjectType != DataObjectType.Folder)
            {
                return;
            }

            // The result is not used; the call is made for its effect on the cache, whose
            // Documents is read right after.
            FolderCache.GetFolderById(InputDataObjectId);
            if (FolderCache.Documents.Count == 0)
            {
                throw new CPUServerException(string.Format(CultureInfo.InvariantCulture,
                    "Folder {0} of activity {1} in job {2} contains no documents", InputDataObjectId, Task.Name, Task.JobId));
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} for activity {1} in job {2}", GetType().Name, Task.Name, Task.JobId);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Set before anything is released, so repeated calls do nothing.
            _disposed = true;
            if (disposing)
            {
                foreach (IExecutionStep step in _createdSteps)
                {
                    // Each registered step goes to Utilities.TryToDispose in registration order.
                    Utilities.TryToDispose(step);
                }
                _createdSteps.Clear();

                // The repository itself is not touched here; only CleanupAndDisposeRepository
                // releases it.
                if (_folderCache != null)
                {
                    _folderCache.Dispose();
                    _folderCache = null;
                }
            }
            // Logged on the first call even when disposing is false.
            Logger.LogVerbose("{0} disposed", this);
        }
    }
}
