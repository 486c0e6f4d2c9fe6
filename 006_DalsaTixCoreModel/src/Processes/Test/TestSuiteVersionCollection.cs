namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a collection of test suite versions.
  /// </summary>
  [CollectionDataContract]
  public class TestSuiteVersionCollection : BaseCollection<TestSuiteVersion>
  {
  }
}
