/*
 * Carries one PDF output profile as an immutable value object: the constructor copies its fourteen
 * arguments into properties with private setters, and nothing here validates or clamps them.
 */
namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public class PdfProfileSettings
    {
        /// <summary>
        /// Parameters whose names start with comp land in properties named Compression; for
        /// example, compSensitivity goes to CompressionSensitivity and compPictureDetectQuality to
        /// CompressionPictureDetectionQuality.
        /// </summary>
        public PdfProfileSettings(string id, string name, string description, TextExportMode exportMode, bool pdfCompliance, PDFVersion pdfVersion, bool addTags, short pictureResolution, short jpegQuality, bool useCompression, short compSensitivity, short compBackgroundQuality, bool compUsePictureDetection, short compPictureDetectQuality)
        {
            Id = id;
            Name = name;
            Description = description;
            ExportMode = exportMode;
            PdfCompliance = pdfCompliance;
            PdfVersion = pdfVersion;
            AddTags = addTags;
            PictureResolution = pictureResolution;
            JpegQuality = jpegQuality;
            UseCompression = useCompression;
            CompressionSensitivity = compSensitivity;
            CompressionBackgroundQuality = compBackgroundQuality;
            CompressionUsePictureDetection = compUsePictureDetection;
            CompressionPictureDetectionQuality = compPictureDetectQuality;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public TextExportMode ExportMode { get; private set; }

        public bool PdfCompliance { get; private set; }

        public PDFVersion PdfVersion { get; private set; }

        public bool AddTags { get; private set; }

        /// <summary>
        /// PictureResolution, JpegQuality and the numeric compression values are shorts, so the
        /// caller must narrow anything outside -32768 to 32767, and no narrower range is enforced
        /// here.
        /// </summary>
        public short PictureResolution { get; private set; }

        public short JpegQuality { get; private set; }

        /// <summary>
        /// The Compression values are stored whether or not UseCompression is true.
        /// </summary>
        public bool UseCompression { get; private set; }

        public short CompressionSensitivity { get; private set; }

        public short CompressionBackgroundQuality { get; private set; }

        public bool CompressionUsePictureDetection { get; private set; }

        public short CompressionPictureDetectionQuality { get; private set; }
    }
}
