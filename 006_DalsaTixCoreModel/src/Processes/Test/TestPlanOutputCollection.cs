namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  /// <summary>
  /// This class stores a collection of test plan outputs.
  /// </summary>
  [CollectionDataContract]
  [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "This type doesn't require interface implementation.")]
  public class TestPlanOutputCollection : BaseCollection<TestPlanOutput>
  {
  }
}
