namespace DalsaTix.Core.Model.Capture
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Type used for representing a simple field collection
  /// </summary>
  [CollectionDataContract]
  public class SimpleFieldCollection : BaseCollection<SimpleField>
  {
  }
}
