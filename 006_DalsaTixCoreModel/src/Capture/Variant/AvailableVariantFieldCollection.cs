namespace DalsaTix.Core.Model.Capture.Variant
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Type used for representing a available variant field collection
  /// </summary>
  [CollectionDataContract]
  public class AvailableVariantFieldCollection : BaseCollection<AvailableVariantField>
  {
  }
}
