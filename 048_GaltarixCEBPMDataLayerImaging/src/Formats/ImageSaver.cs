/*
 * Common base for the format savers: each derived saver fixes an encoder type and may override
 * PrepareImage to turn an image into a pixel format its encoder accepts. The single-image Save
 * always runs PrepareImage before the encoder. The multi-page overloads throw
 * NotSupportedException unless a derived saver overrides them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Imaging.Formats
{
    internal interface IImageSaver
    {
        void Save(Stream output, AtalaImage image);
        void Save(Stream output, ICollection<AtalaImage> images);
        void Save(Stream output, ImageSource images);
        AtalaImage PrepareImage(AtalaImage image);
    }

    internal class ImageSaver<T> : IImageSaver where T : ImageEncoder, new()
    {
        protected static readonly Logger Log = Logger.GetDataLayerImagingLogger();

        public ImageSaver()
        {
            Encoder = new T();
        }

        /// <summary>
        /// Used by savers that build a configured encoder from compression settings; a null encoder
        /// is rejected here, before any save.
        /// </summary>
        protected ImageSaver(T encoder)
        {
            if (encoder == null)
            {
                throw new ArgumentNullException("encoder");
            }

            Encoder = encoder;
        }

        protected T Encoder { get; private set; }

        public void Save(Stream output, AtalaImage image)
        {
            var imageToSave = PrepareImage(image);
            try
            {
                imageToSave.Save(output, Encoder, null);
            }
            finally
            {
                // A converted copy is owned by this method and disposed after writing, while the
                // caller's image is not disposed here.
                if (imageToSave != image)
                {
                    imageToSave.Dispose();
                }
            }
        }

        public virtual void Save(Stream output, ICollection<AtalaImage> images)
        {
            throw new NotSupportedException();
        }

        public virtual void Save(Stream output, ImageSource images)
        {
            throw new NotSupportedException();
        }

        public virtual AtalaImage PrepareImage(AtalaImage image)
        {
            return image;
        }
    }
}
