/*
 * Image re-encoding settings; by default images keep their encoding, at quality 100 and a maximum
 * resolution of 6000.
 */
namespace Galtarix.CEBPM.PdfCreator
{
    public class ImageCompressionOptions
    {
        public ImageCompressionOptions()
        {
            this.Encoding = ImageEncoding.Unchanged;
            this.ImageQuality = 100; // Default image quality.
            this.MaxResolution = 6000; // Default resolution.
        }

        public ImageEncoding Encoding { get; set; }

        public int ImageQuality { get; set; }

        public int MaxResolution { get; set; }
    }
}
