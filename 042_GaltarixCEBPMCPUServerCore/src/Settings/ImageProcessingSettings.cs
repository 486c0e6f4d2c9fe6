/*
 * Holds the image processing options for a task. Three values are fixed at construction and have
 * protected setters, so only this class or a subclass changes them; the rest are settable, and the
 * constructor writes their defaults.
 */
using System;
using System.Collections.ObjectModel;
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public class ImageProcessingSettings
    {
        /// <summary>
        /// Throws ArgumentNullException for a null scanVrsProfile before any property is set.
        /// </summary>
        public ImageProcessingSettings(bool imageEnhancementEnabled, bool discardBlankPages, string scanVrsProfile)
        {
            if (scanVrsProfile == null)
            {
                throw new ArgumentNullException("scanVrsProfile");
            }

            ImageEnhancementEnabled = imageEnhancementEnabled;
            // Blank-page discarding depends on enhancement: arguments (false, true) give
            // DiscardBlankPages false, and only (true, true) give true.
            DiscardBlankPages = ImageEnhancementEnabled && discardBlankPages;
            ScanVrsProfile = scanVrsProfile;
            AdditionallyDetectBarcodes = false;
            // The defaults convert page images, force thumbnails, do no extra barcode detection,
            // do not keep the original image and use native PDF text extraction.
            ConvertPageImages = true;
            ForceGenerateImageThumbnails = true;
            KeepOriginalImage = false;
            OriginalImageRenditionName = string.Empty;
            PdfTextExtractionMode = PdfTextExtractionMode.Native;
        }

        public bool ConvertPageImages { get; set; }

        public bool ForceGenerateImageThumbnails { get; set; }

        public bool ImageEnhancementEnabled { get; protected set; }

        public bool DiscardBlankPages { get; protected set; }

        public string ScanVrsProfile { get; protected set; }

        public bool AdditionallyDetectBarcodes { get; set; }

        /// <summary>
        /// Gets or sets barcodeTypesToDetect.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "We need to replace collection and null is also a meaningful value here.")]
        public Collection<BarcodeType> BarcodeTypesToDetect { get; set; }

        /// <summary>
        /// The constructor sets none of DetectPatchcodes, StripBarcodeChecksum or
        /// BarcodeTypesToDetect, so they start as false, false and null.
        /// </summary>
        public bool DetectPatchcodes { get; set; }

        public bool StripBarcodeChecksum { get; set; }

        public bool KeepOriginalImage { get; set; }

        public string OriginalImageRenditionName { get; set; }

        public PdfTextExtractionMode PdfTextExtractionMode { get; set; }
    }
}
