namespace Galtarix.TaldeRo.Common.Model.Enumerations
{
  /// <summary>
  /// Type of Worker task
  /// </summary>
  public enum WorkerTaskType
  {
    /// <summary>
    /// Persist batch data.
    /// </summary>
    PersistBatchData = 0
  }
}
