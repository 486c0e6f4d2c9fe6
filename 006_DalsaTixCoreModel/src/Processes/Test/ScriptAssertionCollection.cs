namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  /// <summary>
  /// A collection of script assertions.
  /// </summary>
  [CollectionDataContract]
  [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "This type does not require inteface implementation.")]
  public class ScriptAssertionCollection : BaseCollection<ScriptAssertion>
  {
  }
}
