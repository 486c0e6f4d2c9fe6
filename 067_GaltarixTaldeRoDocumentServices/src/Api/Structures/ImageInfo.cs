using System.Drawing;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Describes information about the image
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// size in pixels
        /// </summary>
        public Size Size { get; set; }

        /// <summary>
        /// horizontal resolution in dpi
        /// </summary>
        public float HorzRes { get; set; }

        /// <summary>
        /// vertical resolution in dpi
        /// </summary>
        public float VertRes { get; set; }

        /// <summary>
        /// number of pages of the image
        /// </summary>
        public int NumPages { get; set; }
    }
}
