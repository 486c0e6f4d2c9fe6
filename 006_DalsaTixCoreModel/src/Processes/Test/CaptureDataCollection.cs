namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  /// <summary>
  /// This class stores a collection of instances of CaptureData.
  /// </summary>
  [CollectionDataContract]
  [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "This collection has a relationship and purpose that make a generic interface not necessary.")]
  public class CaptureDataCollection : BaseCollection<CaptureData>
  {
  }
}
