namespace DalsaTix.Core.Model.Capture.ImageRedaction
{
  using System.Runtime.Serialization;

  /// <summary>
  /// This class represents the image redaction zone
  /// </summary>
  [DataContract]
  public class ImageRedactionZone
  {
    /// <summary>
    /// Gets or sets document page
    /// </summary>
    [DataMember]
    public int DocumentPageNumber { get; set; }

    /// <summary>
    /// Gets or sets left Coordinate X
    /// </summary>
    [DataMember]
    public double XCoordinate { get; set; }

    /// <summary>
    /// Gets or sets Top Coordinate Y
    /// </summary>
    [DataMember]
    public double YCoordinate { get; set; }

    /// <summary>
    /// Gets or sets width
    /// </summary>
    [DataMember]
    public double Width { get; set; }

    /// <summary>
    /// Gets or sets Height
    /// </summary>
    [DataMember]
    public double Height { get; set; }

    /// <summary>
    /// Gets or sets Color Code of the Zone
    /// </summary>
    [DataMember]
    public short ColorOfZone { get; set; }
  }
}
