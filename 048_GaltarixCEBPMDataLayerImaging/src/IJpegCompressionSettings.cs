namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Settings used when JPEG compression algorithm is applied.
    /// </summary>
    public interface IJpegCompressionSettings : ICompressionSettings
    {
        /// <summary>
        /// Gets the image quality.
        /// </summary>
        int Quality { get; }

        /// <summary>
        /// Creates new instance of <see cref="IJpegCompressionSettings"/> with modified JPEG image quality.
        /// </summary>
        /// <param name="quality">JPEG image quality.</param>
        /// <returns>New instance of <see cref="IJpegCompressionSettings"/></returns>
        IJpegCompressionSettings WithQuality(int quality);
    }
}
