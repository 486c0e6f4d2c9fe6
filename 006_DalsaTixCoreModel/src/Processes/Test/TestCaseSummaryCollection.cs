namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a collection of test case summaries.
  /// </summary>
  [CollectionDataContract]
  public class TestCaseSummaryCollection : BaseCollection<TestCaseSummary>
  {
  }
}
