namespace DalsaTix.Core.Model.Capture.Variant
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Type used for representing a variant field summary collection
  /// </summary>
  [CollectionDataContract]
  public class VariantFieldSummaryCollection : BaseCollection<VariantFieldSummary>
  {
  }
}
