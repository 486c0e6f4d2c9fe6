using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// The process image processing activity settings.
    /// </summary>
    [DataContract]
    public class ImageProcessingActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProcessingActivitySettings"/> class.
        /// </summary>
        public ImageProcessingActivitySettings()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the scan VRS profile.
        /// </summary>
        /// <value>The scan VRS profile.</value>
        [DataMember]
        public ScanVrsProfileIdentity ScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets the scan VRS profile variable.
        /// </summary>
        /// <value>The scan VRS profile variable.</value>
        [DataMember]
        public VariableIdentity ScanVrsProfileVariable { get; set; }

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
        /// Gets or sets the rendition level.
        /// </summary>
        /// <value>The rendition level.</value>
        [DataMember]
        public RenditionLevel RenditionLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [backup input image as page rendition].
        /// </summary>
        /// <value><c>true</c> if [backup input image as page rendition]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool BackupInputImageAsPageRendition { get; set; }

        /// <summary>
        /// Gets or sets the input image rendition index for input images.
        /// </summary>
        /// <value>The input images new rendition index.</value>
        [DataMember]
        public short PageRendition { get; set; }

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
        /// Shared defaults for both the constructor and the deserialization hook.
        /// </summary>
        private void Initialize()
        {
            // These match the runtime settings defaults, so new steps convert to TIFF and make
            // thumbnails.
            ConvertPageImagesToTiff = true;
            GenerateImageThumbnails = true;
            // The default level is Process, which skips the activity-level rendition check in
            // Validate.
            RenditionLevel = RenditionLevel.Process;
        }

        /// <summary>
        /// Data contract deserialization skips constructors. Without this hook, members missing
        /// from the payload would come back false or with the first enum value instead of these
        /// defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
