using Aspose.Cells;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// PaperSize vs PageOrientation.
    /// </summary>
    internal class PaperSizeMapping
    {
        /// <summary>
        /// Initializes a <see cref="PaperSizeMapping"/> with default paperSize and orientation
        /// </summary>
        public PaperSizeMapping(PaperSizeType paperSize, PageOrientationType orientation)
        {
            PaperSize = paperSize;
            Orienation = orientation;
        }

        /// <summary>
        /// Represents the PaperSize.
        /// </summary>
        public PaperSizeType PaperSize { get; private set; }

        /// <summary>
        /// Represents the PageOrientation.
        /// </summary>
        public PageOrientationType Orienation { get; private set; }
    }
}
