namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Defines supported image formats.
    /// </summary>
    public enum RepositoryImageFormat
    {
        /// <summary>
        /// Unknown format which cannot be used for saving image.
        /// </summary>
        Unknown,

        /// <summary>Bitmap file format.</summary>
        Bmp,

        /// <summary>Graphics Interchange Format.</summary>
        Gif,

        /// <summary>Joint Photographic Experts Group.</summary>
        Jpeg,

        /// <summary>Portable Network Graphics.</summary>
        Png,

        /// <summary>Tag Image File Format.</summary>
        Tiff,

        /// <summary>Windows Media Photo format.</summary>
        Wmp,

        /// <summary>JBIG2 image format.</summary>
        Jbig2,

        /// <summary>JPEG 2000 image format.</summary>
        Jpeg2000,

        /// <summary>DICOM format.</summary>
        Dicom,

        /// <summary>
        /// PCX (initially for DOS), or PC Paintbrush
        /// In version 1, PCX only dealt with monochrome images (all white or all black) (2 color, 1 bit color depth)
        /// Version 2 added support for 16 colors (4-bit color depth)
        /// Version 3 added support for 256 colors and that includes grayscale via custom palettes.
        /// Version 4 is short lived and replaced with version 5.
        /// Version 5 (8 bit color) adds a 24-bit Virtual Grayscale RGB palette.
        /// The majority of applications now support version 5 PCX images.
        /// </summary>
        Pcx,

        /// <summary>
        /// High Efficiency Image Container (HEIC/HEIF) is an image format
        /// that is being developed as a successor to the widely used
        /// (Joint Photographic Experts Group) JPEG file format.
        /// .heic only define the image codec, it does not support QuickTime or AVC 
        /// HEIF is a standard, the image of HEIF(.heic or .heif file) will be stored in QuickTime container file(.mov file)
        /// </summary>
        Heic,

        /// <summary>
        /// High Efficiency Image Container (HEIC/HEIF) is an image format
        /// that is being developed as a successor to the widely used
        /// (Joint Photographic Experts Group) JPEG file format.
        /// .heif defines both an image codec and supports two container formats: QuickTime and the original AVC-based container.
        /// </summary>
        Heif,
        /// <summary>
        /// HTML content, which is not an image.
        /// </summary>
        Html,
        /// <summary>
        /// No image format: the same as Unknown.
        /// </summary>
        None = Unknown
    }
}
