/*
 * Carries one redaction zone between the SDK data contract and the core model: a page number, an
 * X/Y position, a width, a height and a short color code. ConvertToCoreModel builds a new core
 * object from these six values, and ConvertFromCoreModel copies the same six back in. The two
 * conversions are plain field-for-field copies with no scaling, rounding or range checks, so a
 * zone survives a round trip through the core model unchanged.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using ServerCommon = DalsaTix.Core.Model.Common;
using ServerCapture = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture.ImageRedaction
{
  [DataContract(Name = "ImageRedactionZone", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class ImageRedactionZone : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ImageRedaction.ImageRedactionZone>
  {

    [DataMember(Name = "DocumentPageNumber", Order = 1, IsRequired = false)]
    public int DocumentPageNumber { get; set; }

    [DataMember(Name = "XCoordinate", Order = 2, IsRequired = false)]
    public double XCoordinate { get; set; }

    [DataMember(Name = "YCoordinate", Order = 3, IsRequired = false)]
    public double YCoordinate { get; set; }

    [DataMember(Name = "Width", Order = 4, IsRequired = false)]
    public double Width { get; set; }

    [DataMember(Name = "Height", Order = 5, IsRequired = false)]
    public double Height { get; set; }

    [DataMember(Name = "ColorOfZone", Order = 6, IsRequired = false)]
    public short ColorOfZone { get; set; }

    /// <summary>
    /// Keeps elements the serializer reads but this contract does not declare, so they survive a
    /// read-then-write cycle; neither conversion carries it, so those elements are lost on a trip
    /// through the core model.
    /// </summary>
    public ExtensionDataObject ExtensionData
    { get; set; }

    public DalsaTix.Core.Model.Capture.ImageRedaction.ImageRedactionZone ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.ImageRedaction.ImageRedactionZone
      {
        ColorOfZone = this.ColorOfZone,
        DocumentPageNumber = this.DocumentPageNumber,
        Height = this.Height,
        Width = this.Width,
        XCoordinate = this.XCoordinate,
        YCoordinate = this.YCoordinate
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ImageRedaction.ImageRedactionZone coreModelObject)
    {
      // The check runs before any assignment, so a rejected null argument leaves every field as it
      // was.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      this.ColorOfZone = coreModelObject.ColorOfZone;
      this.DocumentPageNumber = coreModelObject.DocumentPageNumber;
      this.Height = coreModelObject.Height;
      this.Width = coreModelObject.Width;
      this.XCoordinate = coreModelObject.XCoordinate;
      this.YCoordinate = coreModelObject.YCoordinate;
    }

  }
}
