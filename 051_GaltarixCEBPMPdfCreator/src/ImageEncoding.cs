namespace Galtarix.CEBPM.PdfCreator
{
    /// <summary>
    /// How page images are encoded in the PDF.
    /// </summary>
    public enum ImageEncoding
    {
        /// <summary>
        /// Takes over the currently encoded image from the image file.
        /// This is the default behavior. PDF size depends on the image quality.
        /// </summary>
        Unchanged,

        /// <summary>
        /// Re-encodes images in JPEG. This option makes sense to be used for images with photos.
        /// </summary>
        Jpeg,

        /// <summary>
        /// Re-encodes images using lossless Flate compression.
        /// This option makes sense to be used for line art or images with a single color background.
        /// </summary>
        Flate,

        /// <summary>
        /// Re-encodes images using lossy JPEG2000 compression which is considered more effective than JPEG.
        /// </summary>
        Jpeg2000
    }
}
