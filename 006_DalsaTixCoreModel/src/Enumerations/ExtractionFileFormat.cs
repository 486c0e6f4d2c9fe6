namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Source formats a document conversion extracts from.
    /// </summary>
    public enum ExtractionFileFormat
    {
        /// <summary>
        /// No format.
        /// </summary>
        None,

        /// <summary>
        /// Image.
        /// </summary>
        image,

        /// <summary>
        /// Text.
        /// </summary>
        text,

        /// <summary>
        /// Inline image.
        /// </summary>
        inlineimage
    }
}
