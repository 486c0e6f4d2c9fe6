using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a capture barcode
  /// </summary>
  [DataContract(Name = "Barcode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class Barcode : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Barcode>
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the<see cref="Barcode"/> class.
    /// </summary>
    public Barcode()
    {
    }
    #endregion

    #region Public Properties
    /// <summary> Gets or sets the barcode orientation. </summary>
    /// <value> The barcode orientation value. </value>
    [DataMember(Name = "BarcodeOrientation", Order = 1, IsRequired = false)]
    public short BarcodeOrientation { get; set; }

    /// <summary> Gets or sets the barcode type. </summary>
    /// <value> The barcode type value. </value>
    [DataMember(Name = "BarcodeType", Order = 2, IsRequired = false)]
    public short BarcodeType { get; set; }

    /// <summary> Gets or sets the barcode value. </summary>
    /// <value> The barcode value. </value>
    [DataMember(Name = "Value", Order = 3, IsRequired = false)]
    public string Value { get; set; }

    /// <summary> Gets or sets the barcode left. </summary>
    /// <value> The barcode left value. </value>
    [DataMember(Name = "Left", Order = 4, IsRequired = false)]
    public int Left { get; set; }

    /// <summary> Gets or sets the barcode top. </summary>
    /// <value> The barcode top value. </value>
    [DataMember(Name = "Top", Order = 5, IsRequired = false)]
    public int Top { get; set; }

    /// <summary> Gets or sets the barcode height. </summary>
    /// <value> The barcode height value. </value>
    [DataMember(Name = "Height", Order = 6, IsRequired = false)]
    public int Height { get; set; }

    /// <summary> Gets or sets the barcode width. </summary>
    /// <value> The barcode width value. </value>
    [DataMember(Name = "Width", Order = 7, IsRequired = false)]
    public int Width { get; set; }

    /// <summary> Gets or sets the barcode PageIndex. </summary>
    /// <value> The barcode PageIndex value. </value>
    [DataMember(Name = "PageIndex", Order = 8, IsRequired = false)]
    public int PageIndex { get; set; }

    /// <summary> Gets or sets the barcode PageId. </summary>
    /// <value> The barcode PageId value. </value>
    [DataMember(Name = "PageId", Order = 9, IsRequired = false)]
    public string PageId { get; set; }
    #endregion

    #region IExtensibleDataObject Members
    /// <summary>
    /// Gets or sets the data that was added via the serialization.
    /// </summary>
    /// <value> The extension data. </value>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    #endregion

    #region ICoreModelConvertible Members
    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.Barcode ConvertToCoreModel()
    {
      // BarcodeOrientation and BarcodeType stay shorts on both sides, and no enum cast happens
      // here, so any short value passes through. PageIndex and PageId travel independently, and
      // nothing keeps them consistent with each other.
      return new DalsaTix.Core.Model.Capture.Barcode()
      {
        BarcodeOrientation = this.BarcodeOrientation,
        BarcodeType = this.BarcodeType,
        Value = this.Value,
        Left = this.Left,
        Top = this.Top,
        Height = this.Height,
        Width = this.Width,
        PageIndex = this.PageIndex,
        PageId = this.PageId
      };
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Barcode coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      // Every field is overwritten, and a null Value or PageId is copied as null. Left, Top,
      // Height and Width are not validated, so zero or negative sizes pass through. Integers
      // absent from a message arrive as 0.
      this.BarcodeOrientation = coreModelObject.BarcodeOrientation;
      this.BarcodeType = coreModelObject.BarcodeType;
      this.Value = coreModelObject.Value;
      this.Left = coreModelObject.Left;
      this.Top = coreModelObject.Top;
      this.Height = coreModelObject.Height;
      this.Width = coreModelObject.Width;
      this.PageIndex = coreModelObject.PageIndex;
      this.PageId = coreModelObject.PageId;
    }
    #endregion
  }
}
