using System;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    ///  Describes one step of whole document process (eg. separation or classification) for one document 
    /// </summary>
    public interface IExecutionStep : IDisposable
    {
        /// <summary>
        /// Step was ended and event is raised
        /// </summary>
        event EventHandler<ExecutionStepCompletedEventArgs> StepCompleted;

        /// <summary>
        /// Gets parent ITaskExecution instance.
        /// </summary>
        ITaskExecution ParentTask { get; }

        /// <summary>
        /// Gets whether execution step was aborted.
        /// </summary>
        bool Aborted { get; }

        /// <summary>
        /// aborts step
        /// </summary>
        /// <param name="reasonException">exception which causes step abortion.</param>
        void AbortStep(Exception reasonException);
        
        /// <summary>
        /// Get Reporting Session.
        /// </summary>
        ReportingSession ReportingSession { get; }

        /// <summary>
        /// Gets or sets the Batch Session.
        /// </summary>
        BatchSession BatchSession { get; set; }

        /// <summary>
        /// Gets next document for execution.
        /// </summary>
        DocumentExecution NextDocumentForExecution { get; }

        /// <summary>
        /// Executes this step begin operation.
        /// </summary>
        /// <returns>Execution continuation bool.</returns>
        bool BeginExecution();

        /// <summary>
        /// Executes this step end operation.
        /// </summary>
        /// <param name="stepSucceeded">Specifies if step was successfully executed.</param>
        void EndExecution(bool stepSucceeded);
    }
}
