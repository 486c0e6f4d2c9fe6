using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Model;
using System;
using System.Collections.Specialized;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    /// Describes one task for one document or whole folder 
    /// </summary>
    public interface ITask
    {
        /// <summary>
        /// Gets job id.
        /// </summary>
        string JobId { get; }

        /// <summary>
        /// Gets name of activity.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets whether partial activity completion is allowed.
        /// </summary>
        bool CanCompletePartial { get; }

        /// <summary>
        /// Gets activity context name/value pair container.
        /// </summary>
        NameValueCollection Values { get; }

        /// <summary>
        /// Gets the type of data object on which a given activity should be performed.
        /// </summary>
        DataObjectType DataObjectType { get; }

        /// <summary>
        /// Gets the ID of the data object on which a given activity should be performed.
        /// </summary>
        string DataObjectId { get; }

        /// <summary>
        /// Gets the activity due date.
        /// </summary>
        DateTime DueDate { get; }

        /// <summary>
        /// Gets the activity priority.
        /// </summary>
        short Priority { get; }

        /// <summary>
        /// Gets task type.
        /// </summary>
        TaskType TaskType { get; }

        /// <summary>
        /// Gets additional information about task.
        /// </summary>
        object Tag { get; }

        /// <summary>
        /// Gets embedded process count.
        /// </summary>
        short EmbeddedProcessCount { get; }

        /// <summary>
        /// Gets the activity id
        /// </summary>
        short NodeId { get; }

        /// <summary>
        /// Gets the node identity
        /// </summary>
        NodeIdentity NodeIdentity { get; }

        /// <summary>
        /// Gets data for this task.
        /// </summary>
        /// <param name="taskType">Task type</param>
        /// <returns>Data for given task type</returns>
        string GetData(Model.TaskType taskType);

        /// <summary>
        /// Completes activity.
        /// </summary>
        /// <param name="apiFactory">
        /// Server api factory.
        /// </param>
        /// <param name="tenant">
        /// Tenant Information
        /// </param>
        /// <param name="logger">
        /// The Logger.
        /// </param>
        void Complete(IServerApiFactory apiFactory, TenantInformation tenant, Logger logger);

        /// <summary>
        /// Partially completes activity.
        /// </summary>
        /// <param name="apiFactory">
        /// Server api factory.
        /// </param>
        /// <param name="tenant">
        /// Tenant Information
        /// </param>
        /// <param name="logger">
        /// The Logger.
        /// </param>
        /// <param name="documentId">
        /// Document id.
        /// </param>
        void CompletePartial(IServerApiFactory apiFactory, TenantInformation tenant, Logger logger, string documentId);
    }
}
