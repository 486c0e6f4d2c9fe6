/*
 * Lists barcode symbologies as fixed numeric codes from 0 to 39, plus one extra name that shares
 * an existing code.
 */
namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Symbology of a barcode.
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// Zero is the default value, so a BarcodeType field that was never set reads as NoBarcode.
        /// </summary>
        NoBarcode = 0,
        AustraliaPost = 1,
        AztecCode = 2,
        Codabar = 3,
        Code11 = 4,
        Code128 = 5,
        Code32 = 6,
        Code39 = 7,
        Code39NoStartStop = 8,
        Code39x = 9,
        Code93 = 10,
        DataMatrix = 11,
        Ean13 = 12,
        Ean8 = 13,
        FullAscii = 14,
        Gs1128 = 15,
        Gs1DataBarExpanded = 16,
        Gs1DataBarLimited = 17,
        Iata2Of5 = 18,
        Industrial2Of5 = 19,
        Interleaved2Of5 = 20,
        Isbn = 21,
        ItalianPost25 = 22,
        Itf14 = 23,
        Matrix2Of5 = 24,
        MaxiCode = 25,
        MicroPdf417 = 26,
        MicroQrCode = 27,
        Msi = 28,
        Patch = 29,
        Pdf417 = 30,
        Pdf417HighAccuracy = 31,
        Planet = 32,
        PostNet = 33,
        QrCode = 34,
        Scc14 = 35,
        Sscc18 = 36,
        UpcA = 37,
        UpcE = 38,
        UspsOneCode4Cb = 39,
        /// <summary>
        /// Alias with the same value as Patch (29), so converting 29 back to a name may give either
        /// name.
        /// </summary>
        BCT_PATCHT = Patch
    }
}
