using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a collection of capture barcodes
  /// </summary>
  [CollectionDataContract(Name = "BarcodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class BarcodeCollection : BaseCollection<Barcode, DalsaTix.Core.Model.Capture.Barcode>
  {
    #region Contructor
    /// <summary>
    /// Initializes a new instance of the<see cref="BarcodeCollection"/> class.
    /// </summary>
    public BarcodeCollection()
      : base()
    {
    }
    #endregion
  }
}
