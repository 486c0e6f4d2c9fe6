using System;
using System.Collections.Generic;
using Agility.Sdk.Model.Activities;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.Caching;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    /// Manages execution for one activity
    /// </summary>
    public interface IActivityExecution : ITaskExecution, IDisposable
    {
        /// <summary>
        /// Gets ActivityTask instance for which this object is created.
        /// </summary>
        ITask Task { get; }

        /// <summary>
        /// Gets the job activity the execution runs.
        /// </summary>
        JobActivity JobActivity { get; }

        /// <summary>
        /// Gets collection of notes to add.
        /// </summary>
        ICollection<string> JobNotesToAdd { get; }

        /// <summary>
        /// Gets collection of finished documents.
        /// </summary>
        ICollection<IDocument> FinishedDocuments { get; }

        /// <summary>
        /// Gets volume licensing support.
        /// </summary>
        IVolumeLicensingSupport VolumeLicensingSupport { get; }

        /// <summary>
        /// Gets activity folder cache
        /// </summary>
        ActivityFolderCache FolderCache { get; }

        /// <summary>
        /// Gets or sets start time of execution of the task.
        /// </summary>
        DateTime ProcessingStartTime { get; set; }

        /// <summary>
        ///  Gets time when activity was taken
        /// </summary>
        DateTime ActivityTakenTime { get; }

        /// <summary>
        /// Initialize activity execution
        /// </summary>
        /// <param name="serverName">
        /// Name of server that executes this task.
        /// </param>
        void Initialize(string serverName);

        /// <summary>
        /// Returns if given step is last execution step
        /// </summary>
        /// <param name="executionStep">Step which should be determined</param>
        /// <returns>Returns true if given step is last execution step</returns>
        bool IsLastExecutionStep(IExecutionStep executionStep);
    }
}
