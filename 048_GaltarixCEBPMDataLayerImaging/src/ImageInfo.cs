using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Sets image information
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// Create instance of <see cref="ImageInfo"/> class.
        /// </summary>
        /// <param name="format">Image name format</param>
        /// <param name="size">Image size</param>
        /// <param name="colorDepth">Color depth value type</param>
        /// <param name="horizontalResolution">Horizontal resolution</param>
        /// <param name="verticalResolution">Vertical resolution.</param>
        /// <param name="pageCount">Page count for multipage images.</param>
        public ImageInfo(RepositoryImageFormat format, Int32 colorDepth, Size size, 
            Single horizontalResolution, Single verticalResolution, Int32 pageCount)
        {
            // Values are stored as given; no range checks are made, so page count or resolution
            // may be zero.
            ImageFormat = format;
            ColorDepth = colorDepth;
            Size = size;
            HorizontalResolution = horizontalResolution;
            VerticalResolution = verticalResolution;
            PageCount = pageCount;
        }

        /// <summary>
        /// Gets the image format.
        /// </summary>
        public RepositoryImageFormat ImageFormat { get; private set; }

        /// <summary>
        /// Gets the page count for multipage images.
        /// </summary>
        public Int32 PageCount { get; private set; }

        /// <summary>
        /// Gets the color depth.
        /// </summary>
        public Int32 ColorDepth { get; private set; }

        /// <summary>
        /// Gets the image size.
        /// </summary>
        public Size Size { get; private set; }

        /// <summary>
        /// Gets the horizontal resolution.
        /// </summary>
        public Single HorizontalResolution { get; private set; }

        /// <summary>
        /// Gets the vertical resolution.
        /// </summary>
        public Single VerticalResolution { get; private set; }

        /// <returns>The string representation of the value of this instance.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the decimal separator of the resolution values the same
            // whatever the thread culture, so log output is stable. Each value is on its own line.
            return new StringBuilder("ImageInfo {")
                .AppendLine().AppendFormat(CultureInfo.InvariantCulture, "ImageFormat: {0}", ImageFormat)
                .AppendLine().AppendFormat(CultureInfo.InvariantCulture, "ColorDepth: {0}", ColorDepth)
                .AppendLine().AppendFormat(CultureInfo.InvariantCulture, "Size: {0}", Size)
                .AppendLine().AppendFormat(CultureInfo.InvariantCulture, "HorizontalResolution: {0}", HorizontalResolution)
                .AppendLine().AppendFormat(CultureInfo.InvariantCulture, "VerticalResolution: {0}", VerticalResolution)
                .AppendLine().AppendFormat(CultureInfo.InvariantCulture, "PageCount: {0}", PageCount)
                .AppendLine()
                .Append("}")
                .ToString();
        }
    }
}
