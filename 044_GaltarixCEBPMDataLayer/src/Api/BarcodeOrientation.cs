namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Orientation of a barcode on its page.
    /// </summary>
    public enum BarcodeOrientation
    {
        None = 0,
        Right90 = 1,
        Upside180 = 2,
        UpsideLeft90 = 3,
        Left90 = 4
    }
}
