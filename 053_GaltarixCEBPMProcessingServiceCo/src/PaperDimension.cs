namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// PaperDimension vs PaperSize.
    /// </summary>
    internal class PaperDimension
    {
        /// <summary>
        /// Initializes an instance of <see cref="PaperDimension"/> with default width and height.
        /// </summary>
        public PaperDimension(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Width of the paper in millimeters.
        /// </summary>
        public double Width { get; private set; }
        /// <summary>
        /// Height of the paper in millimeters.
        /// </summary>
        public double Height { get; private set; }
    }

}
