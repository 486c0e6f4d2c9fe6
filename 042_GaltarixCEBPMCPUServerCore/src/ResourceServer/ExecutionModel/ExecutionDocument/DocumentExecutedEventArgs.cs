/*
 * Carries the outcome of one document execution to SafelyFinishDocumentProcessing: the execution
 * itself, whether it succeeded, and the exception when it did not. All three values are set in the
 * constructor and cannot be changed afterwards.
 */
using System;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
  public class DocumentExecutedEventArgs : EventArgs
  {
    public DocumentExecutedEventArgs(DocumentExecution documentExecution, bool success, Exception ex)
    {
      DocumentExecution = documentExecution;
      Succeeded = success;
      Error = ex;
    }

    public DocumentExecution DocumentExecution
    {
      get;
      private set;
    }

    public bool Succeeded
    {
      get;
      private set;
    }

    public Exception Error
    {
      get;
      private set;
    }
  }
}
