using Galtarix.TaldeRo.Common.Model.Enumerations;

namespace Galtarix.TaldeRo.Common.Interfaces.Core.Services
{
  /// <summary>
  /// Represents an interface for the server service.
  /// </summary>
  public interface IServerService
  {
    /// <summary>
    /// Create a worker task.
    /// </summary>
    /// <param name="workerTaskType">The worker task type.</param>
    /// <param name="dataXml">The data container for the task.</param>
    void CreateWorkerTask(WorkerTaskType workerTaskType, string dataXml);
  }
}
