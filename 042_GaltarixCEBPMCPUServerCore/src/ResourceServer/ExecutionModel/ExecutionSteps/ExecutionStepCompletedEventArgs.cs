/*
 * Carries a finished step's result: the step, whether it succeeded, and the exception when it
 * failed. The error defaults to null, so a success needs no error argument.
 */
using System;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    /// <summary>A step has processed all its documents: whether it succeeded, and why not.</summary>
    public class ExecutionStepCompletedEventArgs : EventArgs
    {
        public ExecutionStepCompletedEventArgs(IExecutionStep executionStep, bool succeeded, Exception error = null)
        {
            ExecutionStep = executionStep;
            Succeeded = succeeded;
            Error = error;
        }

        public IExecutionStep ExecutionStep { get; private set; }

        public bool Succeeded { get; private set; }

        public Exception Error { get; private set; }
    }
}
