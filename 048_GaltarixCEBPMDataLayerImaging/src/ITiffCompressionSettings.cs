namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Settings used when TIFF compression algorithm is applied.
    /// </summary>
    public interface ITiffCompressionSettings : ICompressionSettings
    {
        /// <summary>
        /// Gets the JPEG image quality.
        /// </summary>
        int JpegQuality { get; }

        /// <summary>
        /// Gets the TIFF compression algorithm.
        /// </summary>
        TiffCompression Compression { get; }

        /// <summary>
        /// Creates new instance of <see cref="ITiffCompressionSettings"/> with modified JPEG image quality.
        /// </summary>
        /// <param name="quality">JPEG image quality.</param>
        /// <returns>New instance of <see cref="ITiffCompressionSettings"/></returns>
        ITiffCompressionSettings WithJpegQuality(int quality);

        /// <summary>
        /// Creates new instance of <see cref="ITiffCompressionSettings"/> with modified TIFF compression algorithm.
        /// </summary>
        /// <param name="compression">TIFF compression algorithm.</param>
        /// <returns>New instance of <see cref="ITiffCompressionSettings"/></returns>
        ITiffCompressionSettings WithCompression(TiffCompression compression);
    }
}
