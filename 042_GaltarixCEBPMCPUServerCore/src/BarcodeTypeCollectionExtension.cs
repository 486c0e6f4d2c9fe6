/*
 * Converts a library barcode-type collection into the processing service's collection, keeping
 * item order, by casting each item to CaptureBarcodeType and mapping it through
 * ToCpuServerBarcode; a null input gives null.
 */
using System.Collections.ObjectModel;
using Agility.Sdk.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core
{
    public static class BarcodeTypeCollectionExtension
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Exact type from library")]
        public static Collection<BarcodeType> GetBarcodes(this BarcodeTypeCollection barcodes)
        {
            if (barcodes == null)
            {
                return null;
            }

            var targetBarcodeList = new Collection<BarcodeType>();
            foreach (var barcode in barcodes)
            {
                // One unmapped type makes ToCpuServerBarcode throw, so the caller gets an
                // exception and no partial list.
                targetBarcodeList.Add(((CaptureBarcodeType)barcode).ToCpuServerBarcode());
            }

            return targetBarcodeList;
        }
    }
}
