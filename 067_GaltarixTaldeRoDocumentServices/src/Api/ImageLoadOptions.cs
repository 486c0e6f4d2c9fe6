using System.Drawing;
using System.Text;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// Options for loading an image or thumbnail: target size, output format and whether a
    /// thumbnail is wanted.
    /// </summary>
    public class ImageLoadOptions
    {
        /// <summary>
        /// Default instance.
        /// </summary>
        public ImageLoadOptions()
        {
            // Both dimensions start at -1, which the Size description treats as the negative case.
            Size = new Size(-1, -1);
        }

        /// <summary>
        /// The maximum width and height of the thumbnail in pixels.
        /// If the image is smaller than both dimensions, then it is returned unchanged (if 'preserveAspectRatio' is True)
        /// or the image roughly fills the dimensions (if 'preserveAspectRatio' is False).
        /// If the image exceeds one or both dimensions, then it is enlarged or shrunk to attain the correct proportions
        /// according to the 'preserveAspectRatio' setting, the longest side is truncated if the value is negative.
        /// </summary>
        public Size Size { get; set; }

        public string Format { get; set; }
        
        public bool IsThumbnail { get; set; }

        public override string ToString()
        {
            // The leading space is part of the text.
            return new StringBuilder(" Size=").Append(Size)
                                              .Append(", IsThumbnail=").Append(IsThumbnail)
                                              .Append(", Format=").Append(Format)
                                              .ToString();
        }
    }
}
