/*
 * Saves JBIG2 images, first passing every image through ImageFileImpl.ConvertColorDepth to 1 bpp
 * indexed.
 */
using Atalasoft.Imaging.Codec.Jbig2;
using Atalasoft.Imaging;

namespace Galtarix.CEBPM.DataLayer.Imaging.Formats
{
    internal class Jbig2Saver : ImageSaver<Jb2Encoder>
    {
        public override AtalaImage PrepareImage(AtalaImage image)
        {
            return ImageFileImpl.ConvertColorDepth(image, PixelFormat.Pixel1bppIndexed);
        }
    }
}
