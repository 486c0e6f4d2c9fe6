namespace DalsaTix.Core.Model.Capture.ImageRedaction
{
  using System.Runtime.Serialization;

  /// <summary>
  /// This class represents the collection of ImageRedaction Zones
  /// </summary>
  [CollectionDataContract]
  public class ImageRedactionZoneCollection : BaseCollection<ImageRedactionZone>
  {
  }
}
