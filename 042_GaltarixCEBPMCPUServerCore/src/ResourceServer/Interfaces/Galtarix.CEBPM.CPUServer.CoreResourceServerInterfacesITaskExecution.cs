using System;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    /// Provide methods to control task execution.
    /// </summary>
    public interface ITaskExecution : IDisposable
    {
        /// <summary>
        /// Gets tenant object.
        /// </summary>
        TenantInformation Tenant { get; }

        /// <summary>
        /// Gets IRepository instance.
        /// </summary>
        IRepository Repository { get; }

        /// <summary>
        /// Gets the id of the folder or document the task works on.
        /// </summary>
        string InputDataObjectId { get; }

        /// <summary>
        /// Gets whether the task works on a folder or a document.
        /// </summary>
        DataObjectType InputDataObjectType { get; }

        /// <summary>
        /// Gets root (first) ExecutionStep (it is not NextExecutionStep property of itself)
        /// </summary>
        IExecutionStep FirstExecutionStep { get; }

        /// <summary>
        /// Gets server api factory.
        /// </summary>
        IServerApiFactory ApiFactory { get; }

        /// <summary>
        /// Gets server options.
        /// </summary>
        CPUServerOptions ServerOptions { get; }

        /// <summary>
        /// Gets or sets suspended cause.
        /// </summary>
        string SuspendedCause { get; set; }

        /// <summary>
        /// Gets or sets wheter task execution is called from synchronous api call.
        /// </summary>
        bool IsFromSynchronousCall { get; set; }

        /// <summary>
        /// Returns next ExecutionStep from currentExecutionStep for every ExecutionStep instance
        /// </summary>
        /// <param name="currentExecutionStep">IExecutionStep type object which is in collection</param>
        /// <returns>next IExecutionStep type object</returns>
        IExecutionStep GetNextExecutionStep(IExecutionStep currentExecutionStep);

        /// <summary>
        /// Releases repository instance and sets it NULL.
        /// </summary>
        void CleanupAndDisposeRepository();

        /// <summary>
        /// Saves step for disposing. Helper to hide Task's execution steps observable collection
        /// </summary>
        /// <param name="createdExecutionStep">execution step to save for disposing</param>
        void SaveExecutionStepForDisposing(IExecutionStep createdExecutionStep);
    }
}
