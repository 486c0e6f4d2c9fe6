/*
 * Saves an image as TIFF, choosing the compression from the image's color depth when compression
 * is requested.
 */
using Galtarix.CEBPM.DataLayer.Imaging;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    public static class ImageFileExtension
    {
        /// <summary>
        /// Hepler method that saves Tiff with given configuration
        /// </summary>
        public static void SaveTiff(this ImageFile image, System.IO.Stream outStream, bool withCompression, int jpegQuality = 75)
        {
            TiffCompression compression = TiffCompression.NoCompression;
            if(withCompression)
            {
                // One-bit images get Group4; any other depth, such as 8 or 24 bits, gets JPEG.
                compression = image.ColorDepth == 1 ? TiffCompression.Group4 : TiffCompression.Jpeg;
            }

            ITiffCompressionSettings compressionSettings = CompressionSettings.Tiff.WithCompression(compression);
            // JPEG quality is set only for JPEG output, so jpegQuality is ignored for Group4 or
            // uncompressed images.
            if(compression == TiffCompression.Jpeg)
            {
                compressionSettings = compressionSettings.WithJpegQuality(jpegQuality);
            }

            image.Save(outStream, RepositoryImageFormat.Tiff, compressionSettings);
        }
    }
}
