namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a collection of test suiteimport warnings.
  /// </summary>
  [CollectionDataContract]
  public class TestSuiteImportErrorWarningCollection : BaseCollection<TestSuiteImportErrorWarning>
  {
  }
}
