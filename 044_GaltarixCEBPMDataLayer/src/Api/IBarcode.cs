namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// A barcode found on a page.
    /// </summary>
    public interface IBarcode : ICellBaseData
    {
        /// <summary>Gets or sets the orientation of the barcode.</summary>
        BarcodeOrientation Orientation { get; set; }

        /// <summary>Gets or sets the symbology of the barcode.</summary>
        BarcodeType BarcodeType { get; set; }
    }
}
