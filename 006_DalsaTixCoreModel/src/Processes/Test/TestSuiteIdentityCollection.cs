namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a collection of test suite identities.
  /// </summary>
  [CollectionDataContract]
  public class TestSuiteIdentityCollection : BaseCollection<TestSuiteIdentity>
  {
  }
}
