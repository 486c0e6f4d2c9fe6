/*
 * Saves JPEG 2000 images. Only 1 bpp indexed images are changed, into an 8 bpp grayscale copy, and
 * all others pass through.
 */
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Jpeg2000;

namespace Galtarix.CEBPM.DataLayer.Imaging.Formats
{
    internal class Jpeg2000Saver : ImageSaver<Jpeg2000Encoder>
    {
        public override AtalaImage PrepareImage(AtalaImage image)
        {
            return image.PixelFormat != PixelFormat.Pixel1bppIndexed
                ? image
                : image.GetChangedPixelFormat(PixelFormat.Pixel8bppGrayscale);
        }
    }
}
