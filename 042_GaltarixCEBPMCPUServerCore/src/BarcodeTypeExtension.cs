/*
 * Translates one capture-side barcode type into the processing service's barcode type with a fixed
 * one-to-one switch, and BarcodeTypeCollectionExtension uses it for every item it converts.
 * Seventeen values are mapped. Any other value of the capture enum, including one added later,
 * reaches the default branch and throws InvalidOperationException, so a new capture barcode type
 * needs its own case here.
 */
using System;

namespace Galtarix.CEBPM.CPUServer.Core
{
    public static class BarcodeTypeExtension
    {
        public static ProcessingService.Interfaces.BarcodeType ToCpuServerBarcode(this DalsaTix.Core.Model.Enumerations.CaptureBarcodeType barcodeType)
        {
            switch (barcodeType)
            {
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Code128:
                    return ProcessingService.Interfaces.BarcodeType.Code128;
                // The names differ here: Code128Automatic maps to Code128Auto.
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Code128Automatic:
                    return ProcessingService.Interfaces.BarcodeType.Code128Auto;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.QRCode:
                    return ProcessingService.Interfaces.BarcodeType.QRCode;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Code39:
                    return ProcessingService.Interfaces.BarcodeType.Code39;
                // Full ASCII Code 39 maps to the target's Code39Extended value.
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Code39FullASCII:
                    return ProcessingService.Interfaces.BarcodeType.Code39Extended;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.DataMatrix:
                    return ProcessingService.Interfaces.BarcodeType.DataMatrix;
                // Only the casing differs for this and several later pairs (Ean13 to EAN13, Ean8
                // to EAN8, UpcA to UPCA, Pdf417 to PDF417).
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Ean13:
                    return ProcessingService.Interfaces.BarcodeType.EAN13;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Ean8:
                    return ProcessingService.Interfaces.BarcodeType.EAN8;
                // Code128Escaped maps to the target value named just Escaped, not to a Code128
                // variant.
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Code128Escaped:
                    return ProcessingService.Interfaces.BarcodeType.Escaped;
                // Interleaved2Of5 maps to Interleaved25, whose name drops the "Of".
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Interleaved2Of5:
                    return ProcessingService.Interfaces.BarcodeType.Interleaved25;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Code25:
                    return ProcessingService.Interfaces.BarcodeType.Code25;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.IATA25:
                    return ProcessingService.Interfaces.BarcodeType.IATA25;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.UpcA:
                    return ProcessingService.Interfaces.BarcodeType.UPCA;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.HIBCI128:
                    return ProcessingService.Interfaces.BarcodeType.HIBCI128;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.UCC128:
                    return ProcessingService.Interfaces.BarcodeType.UCC128;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Code93:
                    return ProcessingService.Interfaces.BarcodeType.Code93;
                case DalsaTix.Core.Model.Enumerations.CaptureBarcodeType.Pdf417:
                    return ProcessingService.Interfaces.BarcodeType.PDF417;
                // No fallback value is returned, so an integer cast to the enum that no case names
                // ends here with an exception rather than a guessed type.
                default:
                    throw new InvalidOperationException("Cannot convert incorrect barcodetype");
            }
        }
    }
}
