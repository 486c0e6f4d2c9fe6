using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// The process runtime image processing activity settings.
    /// </summary>
    [DataContract]
    public class ImageProcessingRuntimeActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProcessingRuntimeActivitySettings"/> class.
        /// </summary>
        public ImageProcessingRuntimeActivitySettings()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the scan VRS profile.
        /// </summary>
        /// <value>The scan VRS profile.</value>
        [DataMember]
        public ScanVrsProfile ScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [fully process PDF].
        /// </summary>
        /// <value><c>true</c> if [fully process PDF]; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "PDF", Justification = "ok")]
        [DataMember]
        public bool FullyProcessPDF { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [convert page images to tiff].
        /// </summary>
        /// <value><c>true</c> if [convert page images to tiff]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ConvertPageImagesToTiff { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [generate image thumbnails].
        /// </summary>
        /// <value><c>true</c> if [generate image thumbnails]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool GenerateImageThumbnails { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [save page original image as rendition].
        /// </summary>
        /// <value><c>true</c> if [save page original image as rendition]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool SaveInputImageAsPageRendition { get; set; }

        /// <summary>
        /// Gets or sets the name used when saving each input image as a rendition.
        /// </summary>
        /// <value>The name to use when saving each input image as a rendition.</value>
        [DataMember]
        public string SaveImageRenditionName { get; set; }

        /// <summary>
        /// Gets or sets the PDF text extraction mode.
        /// </summary>
        /// <value>The PDF text extraction mode.</value>
        [DataMember]
        public ExtractionBehaviorType PdfTextExtractionMode { get; set; }

        /// <summary>
        /// Gets or sets the PDF text word separation characters. A collection of characters, or escape sequences, to split the presented text in PDF capturing step after
        /// a group of a number of words defined by the chunking Length property into separate words, which are each treated as fuzzy search terms.
        /// </summary>
        /// <value>The PDF text word separation characters.</value>
        [DataMember]
        public string PdfTextWordSeparationChars { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [save page PDF data].
        /// </summary>
        /// <value><c>true</c> if [save page PDF data]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool SavePagePdfData { get; set; }

        /// <summary>
        /// Gets or sets the reject documents on exceptions setting used when there is an indexing/scan error in an Image Processing activity.
        /// </summary>
        /// <value>The on activity exception reject documents.</value>
        [DataMember]
        public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

        /// <summary>
        /// Not marked required, so a payload written without this member still deserializes; the
        /// property then keeps the default of zero.
        /// </summary>
        [DataMember(IsRequired = false)]
        public long PdfTextExtractionMaxNumberOfPages { get; set; }

        /// <summary>
        /// Holds the defaults in one place so the constructor and the deserialization hook apply
        /// the same values.
        /// </summary>
        private void Initialize()
        {
            // Both image options start on, so a new step converts pages to TIFF and makes
            // thumbnails unless someone turns them off.
            ConvertPageImagesToTiff = true;
            GenerateImageThumbnails = true;
            // Default separator set for PDF text words. Each character in the string acts as its
            // own separator.
            PdfTextWordSeparationChars = "/:()-#";
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so without this hook a
        /// deserialized instance would start with false, null and zero instead of these defaults.
        /// Values present in the payload overwrite them afterwards.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
