/*
 * Writes a set of images as one multi-frame GIF. The ImageSource overload drains the source into a
 * list and passes it to the collection overload. That overload runs each image through
 * PrepareImage, wraps each result in a GifFrame and has the encoder write all frames in one call.
 * Copies that PrepareImage created are disposed afterwards, and the caller's images are left
 * alone. Acquired source images go back through Release only when the source's ImmediateUnload
 * flag is set.
 */
using Atalasoft.Imaging.Codec;
using System;
using System.IO;
using System.Collections.Generic;
using Atalasoft.Imaging;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Imaging.Properties;

namespace Galtarix.CEBPM.DataLayer.Imaging.Formats
{
    internal class GifSaver : ImageSaver<GifEncoder>
    {
        public override void Save(Stream output, ImageSource source)
        {
            using (Log.StartNewActivity("GifSaver.Save(output, ImageSource)"))
            {
                if (source == null)
                {
                    throw new ArgumentNullException("source");
                }

                // Declared outside the try so the finally block can release whatever was acquired,
                // even if acquiring or saving throws.
                var images = new List<AtalaImage>();

                try
                {
                    // it was decided to load all images into memory
                    var image = source.AcquireNext();
                    // The loop ends at the first null from AcquireNext, so every page is held in
                    // memory at once until the write finishes.
                    while (image != null)
                    {
                        images.Add(image);
                        image = source.AcquireNext();
                    }

                    Save(output, images);
                }
                finally
                {
                    if (source.ImmediateUnload)
                    {
                        images.ForEach(i => source.Release(i));
                    }
                }
            }
        }

        public override void Save(Stream output, ICollection<AtalaImage> images)
        {
            using (Log.StartNewActivity("GifSaver.Save(output, images)"))
            {
                Log.LogInfo("There are {0} images to include into multipage file", images.Count);
                var presentedImages = new List<AtalaImage>();
                var frames = new GifFrameCollection();

                try
                {
                    Log.LogInfo("Preparing gif frames...");
                    foreach (var item in images)
                    {
                        presentedImages.Add(PrepareImage(item));
                    }
                    presentedImages.ForEach(image => frames.Add(new GifFrame(image)));

                    Log.LogInfo("Saving multipage file...");
                    Encoder.Save(output, frames, null);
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

        public override AtalaImage PrepareImage(AtalaImage image)
        {
            // Images of 8 bits per pixel or fewer pass through unchanged. Deeper ones, e.g. 24
            // bpp, become an 8 bpp indexed copy that Save disposes after writing.
            return image.ColorDepth <= 8 ? image : image.GetChangedPixelFormat(PixelFormat.Pixel8bppIndexed);
        }
    }
}
