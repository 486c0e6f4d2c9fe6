/*
 * Saves single and multi-page TIFF files with an encoder built from compression settings. For a
 * collection, every image goes through PrepareImage, which converts to 1 bpp only when the encoder
 * uses Group 3, Group 4 or Modified Huffman. The results are written in one encoder call, and the
 * converted copies are disposed. For an ImageSource, the source goes straight to the encoder
 * without PrepareImage, so its images are written as the source yields them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Galtarix.CEBPM.DataLayer.Imaging.Properties;

namespace Galtarix.CEBPM.DataLayer.Imaging.Formats
{
    internal class TiffSaver : ImageSaver<TiffEncoder>
    {
        public TiffSaver(ICompressionSettings settings)
            : base(CreateEncoder(settings))
        {
        }

        public override void Save(Stream output, ICollection<AtalaImage> images)
        {
            using (Log.StartNewActivity("TiffSaver.Save(output, images)"))
            {
                Log.LogInfo("There are {0} pages to include into multipage file", images.Count);
                var presentedImages = new List<AtalaImage>();
                try
                {
                    Log.LogInfo("Preparing Tiff pages...");
                    foreach (var image in images)
                    {
                        presentedImages.Add(PrepareImage(image));
                    }

                    var imagesToSave = new ImageCollection(presentedImages.ToArray());


                    Log.LogInfo("Saving multipage file...");
                    Encoder.Save(output, imagesToSave, null);
                }
                finally
                {
                    // dispose images that were converted to another pixel format
                    var presentedImagesToDispose = presentedImages.Except(images);
                    foreach (var presentedImage in presentedImagesToDispose)
                    {
                        presentedImage.Dispose();
                    }
                }
            }
        }

        public override void Save(Stream output, ImageSource source)
        {
            using (Log.StartNewActivity("TiffSaver.Save(output, ImageSource)"))
            {
                // Logs -1 when the source cannot report its page count in advance.
                Log.LogInfo("There are {0} pages to include into multipage file", source.TotalImagesKnown ? source.TotalImages : -1);

                Log.LogInfo("Saving multipage file...");
                Encoder.Save(output, source, null);
            }
        }

        public override AtalaImage PrepareImage(AtalaImage image)
        {
            var imageToSave = image;
            // This cast and the one in CreateEncoder convert between the project's TiffCompression
            // and the encoder's enum by numeric value, so both enums must keep matching member
            // values.
            var compression = (TiffCompression)Encoder.Compression;
            if (compression == TiffCompression.Group3 || compression == TiffCompression.Group4 ||
                compression == TiffCompression.ModifiedHuffman)
            {
                imageToSave = ImageFileImpl.ConvertColorDepth(imageToSave, PixelFormat.Pixel1bppIndexed);
            }
            return imageToSave;
        }

        private static TiffEncoder CreateEncoder(ICompressionSettings settings)
        {
            // Settings equal to the shared default give a default encoder. Anything else must
            // implement ITiffCompressionSettings, or ImageOperationException is thrown.
            if (settings == CompressionSettings.Default)
            {
                return new TiffEncoder();
            }

            var tiffSettings = settings as ITiffCompressionSettings;
            if (tiffSettings == null)
            {
                throw new ImageOperationException(Resources.InvalidCompressionSettings);
            }

            var encoder = new TiffEncoder((Atalasoft.Imaging.Codec.TiffCompression)tiffSettings.Compression, false);
            // JpegQuality is applied only when the chosen compression is JPEG and is ignored for
            // every other scheme.
            if (tiffSettings.Compression == TiffCompression.Jpeg)
            {
                encoder.JpegQuality = tiffSettings.JpegQuality;
            }

            return encoder;
        }
    }
}
