namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a collection of test suite summaries.
  /// </summary>
  [CollectionDataContract]
  public class TestSuiteSummaryCollection : BaseCollection<TestSuiteSummary>
  {
  }
}
