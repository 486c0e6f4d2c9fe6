namespace DalsaTix.Core.Model.Capture.PdfGeneration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// This class represents profile for capture pdf generation.
    /// </summary>
    [DataContract]
    public class PdfGenerationProfile
    {
        /// <summary>
        /// Initializes a new instance of the PdfGenerationProfile class.
        /// </summary>
        public PdfGenerationProfile()
        {
            // The constructor and OnDeserializing share Initialize, so a new profile and a
            // deserialized one start from the same defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets pdf generation profile identity.
        /// </summary>
        [DataMember]
        public PdfGenerationProfileIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets description of pdf generation profile.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets text export mode.
        /// </summary>
        [DataMember]
        public CaptureTextExportMode TextExportMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether pdf should be a pdf/A compliant file.
        /// </summary>
        [DataMember]
        public bool PdfCompliance { get; set; }

        /// <summary>
        /// Gets or sets pdf/A compliance mode.
        /// </summary>
        [DataMember]
        public PdfAComplianceMode PdfAComplianceMode { get; set; }

        /// <summary>
        /// Gets or sets pdf version.
        /// </summary>
        [DataMember]
        public CapturePdfVersion PdfVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether pdf files should be tagged.
        /// </summary>
        [DataMember]
        public bool AddTags { get; set; }

        /// <summary>
        /// Gets or sets picture resolution.
        /// </summary>
        [DataMember]
        public int PictureResolution { get; set; }

        /// <summary>
        /// Gets or sets jpeg quality.
        /// </summary>
        [DataMember]
        public int JpegQuality { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether recompression of images should be enabled.
        /// </summary>
        [DataMember]
        public bool UseCompression { get; set; }

        /// <summary>
        /// Gets or sets compression sensitivity.
        /// </summary>
        [DataMember]
        public int CompressionSensitivity { get; set; }

        /// <summary>
        /// Gets or sets background quality for compression.
        /// </summary>
        [DataMember]
        public int CompressionBackgroundQuality { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether compression should use picture detection.
        /// </summary>
        [DataMember]
        public bool CompressionUsePictureDetection { get; set; }

        /// <summary>
        /// Gets or sets picture detection quality for compression.
        /// </summary>
        [DataMember]
        public int CompressionPictureDetectionQuality { get; set; }

        /// <summary>
        /// Gets or sets encoding of black and white images.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [DataMember]
        public BwPictureFormat BwPictureFormat { get; set; }

        /// <summary>
        /// Gets or sets encoding of gray scale images.
        /// </summary>
        [DataMember]
        public GrayPictureFormat GrayPictureFormat { get; set; }

        /// <summary>
        /// Gets or sets encoding of color images.
        /// </summary>
        [DataMember]
        public ColorPictureFormat ColorPictureFormat { get; set; }

        /// <summary>
        /// Gets or sets encoding of images in exported PDF document.
        /// </summary>
        [DataMember]
        public PdfImageEncoding ImageEncoding { get; set; }

        /// <summary>
        /// Gets or sets collection of resource access tokens.
        /// Necessary for font embedding.
        /// </summary>
        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets used PDF compression method.
        /// </summary>
        [DataMember]
        public PdfCompressionMode PdfCompressionMode { get; set; }

        /// <summary>
        /// Gets or sets quality of Enhanced compression algorithm.
        /// </summary>
        [DataMember]
        public EnhancedCompressionQuality EnhancedCompressionQuality { get; set; }

        /// <summary>
        /// Initializes this instance to the default state.
        /// </summary>
        private void Initialize()
        {
            // Identity and ResourceAccessTokens start as empty objects rather than null, so they
            // can be used without a null check even when the data omits them.
            this.Identity = new PdfGenerationProfileIdentity();
            this.AddTags = false;
            // The three compression levels all default to 3, while UseCompression and picture
            // detection start switched off.
            this.CompressionSensitivity = 3;
            this.CompressionBackgroundQuality = 3;
            this.CompressionPictureDetectionQuality = 3;
            this.CompressionUsePictureDetection = false;
            // JpegQuality starts at 100 and PictureResolution at 300. Both are plain ints with no
            // range check here, so any value a caller sets is kept as is.
            this.JpegQuality = 100;
            // With PdfCompliance false and PdfAComplianceMode None, a default profile asks for no
            // PDF/A output.
            this.PdfCompliance = false;
            this.PdfAComplianceMode = PdfAComplianceMode.None;
            this.PdfVersion = CapturePdfVersion.Version1Dot7;
            this.PictureResolution = 300;
            this.TextExportMode = CaptureTextExportMode.TextAndImages;
            this.UseCompression = false;
            this.BwPictureFormat = Core.Model.Enumerations.BwPictureFormat.CCITT4;
            this.ColorPictureFormat = Core.Model.Enumerations.ColorPictureFormat.JPEG;
            this.GrayPictureFormat = Enumerations.GrayPictureFormat.JPEG;
            // ImageEncoding starts as Unchanged and PdfCompressionMode as None.
            // EnhancedCompressionQuality is still preset to High, so it holds a value before any
            // mode is picked.
            this.ImageEncoding = PdfImageEncoding.Unchanged;
            this.ResourceAccessTokens = new ResourceAccessCollection();
            this.PdfCompressionMode = PdfCompressionMode.None;
            this.EnhancedCompressionQuality = Enumerations.EnhancedCompressionQuality.High;
        }

        /// <summary>
        /// Called before deserialization, sets this instance to default state.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so without this call any member
            // missing from the incoming data would stay zero, false or null instead of the
            // defaults below. Members present in the data overwrite these defaults afterwards.
            this.Initialize();
        }
    }
}
