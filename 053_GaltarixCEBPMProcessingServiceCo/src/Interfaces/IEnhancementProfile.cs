/*
 * Exposes an enhancement profile as read-only values: resolution, pixel type, TIFF compression and
 * its quality, switches for each enhancement step, page size, and a free-form settings string.
 */
namespace Galtarix.CEBPM.ProcessingService.Interfaces
{
    /// <summary>The settings by which an image is enhanced and saved.</summary>
    public interface IEnhancementProfile
    {
        int Dpi { get; }

        PixelType ImageBitDepth { get; }

        TiffCompression Compression { get; }

        int CompressionQuality { get; }

        bool DoImageEnhancement { get; }

        bool DoDeskew { get; }

        bool DoAutoCrop { get; }

        bool DoAutoRotate { get; }

        bool DoBlankPagesDetection { get; }

        string CustomVrsSettings { get; }

        bool TokenOnly { get; }

        string PageSize { get; }

        bool TreatLowResAsCameraImage { get; }
    }
}
