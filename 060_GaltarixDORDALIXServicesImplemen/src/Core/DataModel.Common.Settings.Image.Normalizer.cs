using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Galtarix.DORDALIX.DataModel.Common.Settings.Image
{
    /// <summary>
    /// Tells the number of pages of a scanned image (frames of a multipage TIFF).
    /// </summary>
    public class ImageNormalizer
    {
        public bool IsMultipage(Stream input)
        {
            return GetTiffMultiplePages(input) > 1;
        }

        /// <summary>
        /// The number of pages of the image; 0 when the stream holds no image.
        /// </summary>
        public long GetTiffMultiplePages(Stream input)
        {
            if (input.CanSeek)
            {
                input.Position = 0;
            }
            try
            {
                using (var image = System.Drawing.Image.FromStream(input))
                {
                    return image.GetFrameCount(FrameDimension.Page);
                }
            }
            catch (ArgumentException)
            {
                return 0;
            }
            catch (ExternalException)
            {
                return 1;
            }
            finally
            {
                if (input.CanSeek)
                {
                    input.Position = 0;
                }
            }
        }
    }
}
