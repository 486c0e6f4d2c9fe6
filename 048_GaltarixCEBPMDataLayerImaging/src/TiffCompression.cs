namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Defines supported compression algorithms.
    /// </summary>
    public enum TiffCompression
    {
        /// <summary>
        /// No compression.
        /// </summary>
        NoCompression,

        /// <summary>
        /// CCITT Group 3 1 dimensional compression (used for binary images).
        /// </summary>
        Group3,

        /// <summary>
        /// CCITT Group 4 compression (used for binary images).
        /// </summary>
        Group4,

        /// <summary>
        /// JPEG lossy compression.
        /// </summary>
        Jpeg,

        /// <summary>
        /// Packbits compression.
        /// </summary>
        Packbits,

        /// <summary>
        /// Deflate compression.
        /// </summary>
        Deflate,

        /// <summary>
        /// Lempel-Ziv and Welch compression (LZW).
        /// </summary>
        Lzw,

        /// <summary>
        /// Group 3 Modified Huffman encoding (used for binary images).
        /// </summary>
        ModifiedHuffman,

        /// <summary>
        /// Default compression.
        /// </summary>
        Default
    }
}
