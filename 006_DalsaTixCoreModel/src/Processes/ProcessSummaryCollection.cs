namespace DalsaTix.Core.Model.Processes
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// This class stores the process summary collection.
  /// </summary>
  [CollectionDataContract]
  public class ProcessSummaryCollection : BaseCollection<ProcessSummary>
  {
    /// <summary>
    /// Searches for a process with a given id.
    /// </summary>
    /// <param name="processId">The process id.</param>
    /// <returns>Returns the process if it is found, otherwise null.</returns>
    public ProcessSummary FindProcess(string processId)
    {
      foreach (ProcessSummary summary in this)
      {
        // The id comparison ignores case, unlike the exact match in ProcessIdentityCollection; the
        // first match wins.
        if (string.Compare(summary.Identity.Id, processId, StringComparison.OrdinalIgnoreCase) == 0)
        {
          return summary;
        }
      }

      return null;
    }
  }
}
