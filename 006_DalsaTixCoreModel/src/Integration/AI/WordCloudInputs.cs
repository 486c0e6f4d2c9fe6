namespace DalsaTix.Core.Model.Integration.AI
{
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represents an input class for word cloud data packaging
    /// </summary>
    public class WordCloudInputs
    {
        /// <summary>
        /// Gets or sets whether to use word cloud for the output
        /// </summary>
        public bool UseWordCloud { get; set; }

        /// <summary>
        /// Gets or sets the source format
        /// </summary>
        public WordCloudSourceFormat WordCloudSourceFormat { get; set; }

        /// <summary>
        /// Gets or sets the font base colour
        /// </summary>
        public string FontBaseColour { get; set; }

        /// <summary>
        /// Gets or sets the font
        /// </summary>
        public string Font { get; set; }

        /// <summary>
        /// Gets or sets the max font size
        /// </summary>
        public int MaxFontSize { get; set; }

        /// <summary>
        /// Gets or sets the min font size
        /// </summary>
        public int MinFontSize { get; set; }
    }
}
