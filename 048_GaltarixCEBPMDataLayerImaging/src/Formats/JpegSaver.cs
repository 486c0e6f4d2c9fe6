/*
 * Saves JPEG images with an encoder built from compression settings. Settings equal to
 * CompressionSettings.Default give a default encoder, IJpegCompressionSettings give an encoder
 * with their Quality, and any other settings object raises ImageOperationException.
 */
using Atalasoft.Imaging.Codec;
using Galtarix.CEBPM.DataLayer.Imaging.Properties;

namespace Galtarix.CEBPM.DataLayer.Imaging.Formats
{
    internal class JpegSaver : ImageSaver<JpegEncoder>
    {
        public JpegSaver(ICompressionSettings settings)
            : base(CreateEncoder(settings))
        {
        }

        private static JpegEncoder CreateEncoder(ICompressionSettings settings)
        {
            if (settings == CompressionSettings.Default)
            {
                return new JpegEncoder();
            }

            var jpegSettings = settings as IJpegCompressionSettings;
            if (jpegSettings == null)
            {
                throw new ImageOperationException(Resources.InvalidCompressionSettings);
            }

            return new JpegEncoder(jpegSettings.Quality);
        }
    }
}
