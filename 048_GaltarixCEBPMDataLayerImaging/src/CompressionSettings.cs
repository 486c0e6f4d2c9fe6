/*
 * Provides shared default compression settings for generic, JPEG and TIFF output through three
 * static properties of an abstract class that holds only static members. Each kind of setting is a
 * private class behind an interface, and its values are set once in a validating constructor.
 * Every With method returns a new instance instead of changing the current one. The static
 * defaults therefore stay as they are, whatever settings callers derive from them.
 */
using System;
using System.Globalization;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Set of predefined settings for image compression.
    /// </summary>
    public abstract class CompressionSettings
    {
        private class DefaultCompressionSettings : ICompressionSettings
        {
            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "Default compression settings");
            }
        }

        private class TiffCompressionSettings : ITiffCompressionSettings
        {
            /// <summary>
            /// Used when TIFF settings are created with no explicit quality; the value is carried
            /// along even when the compression is not JPEG.
            /// </summary>
            private const int DefaultJpegQuality = 75;

            #region Constructors

            public TiffCompressionSettings()
                : this(TiffCompression.Default, DefaultJpegQuality)
            {
            }

            private TiffCompressionSettings(TiffCompression compression, int jpegQuality)
            {
                // Rejects values cast from integers that the enum does not name, such as
                // (TiffCompression)999.
                if (!Enum.IsDefined(typeof(TiffCompression), compression))
                {
                    throw new ArgumentException(Properties.Resources.InvalidTiffCompression, "compression");
                }

                // Quality must lie in 0 to 100 inclusive: 0 and 100 pass, while -1 and 101 throw.
                if (jpegQuality < 0 || jpegQuality > 100)
                {
                    throw new ArgumentOutOfRangeException(Properties.Resources.InvalidJpegQuality);
                }

                Compression = compression;
                JpegQuality = jpegQuality;
            }

            #endregion Constructors

            public int JpegQuality { get; private set; }

            public TiffCompression Compression { get; private set; }

            public ITiffCompressionSettings WithJpegQuality(int quality)
            {
                // Quality can change only once JPEG compression is chosen.
                // Tiff.WithCompression(TiffCompression.Jpeg).WithJpegQuality(90) gives Jpeg with
                // quality 90, while calling WithJpegQuality on the default Tiff instance throws
                // ImageOperationException if TiffCompression.Default is not Jpeg.
                if (Compression != TiffCompression.Jpeg)
                {
                    throw new ImageOperationException(Properties.Resources.JpegQualityIsIncompatibleWithCompression);
                }

                return new TiffCompressionSettings(Compression, quality);
            }

            public ITiffCompressionSettings WithCompression(TiffCompression compression)
            {
                // Keeps the current quality, so switching from Jpeg to another compression and
                // back again keeps a quality that was set earlier.
                return new TiffCompressionSettings(compression, JpegQuality);
            }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Tiff Compression: {0}, Jpeg Quality: {1}",
                    Compression,
                    JpegQuality);
            }
        }

        private class JpegCompressionSettings : IJpegCompressionSettings
        {
            private const int DefaultJpegQuality = 75;

            #region Constructors

            public JpegCompressionSettings()
                : this(DefaultJpegQuality)
            {
            }

            private JpegCompressionSettings(int jpegQuality)
            {
                // The same 0 to 100 check as the TIFF settings; WithQuality sends every new value
                // through this constructor.
                if (jpegQuality < 0 || jpegQuality > 100)
                {
                    throw new ArgumentOutOfRangeException(Properties.Resources.InvalidJpegQuality);
                }

                Quality = jpegQuality;
            }

            #endregion Constructors

            public int Quality { get; private set; }

            public IJpegCompressionSettings WithQuality(int quality)
            {
                return new JpegCompressionSettings(quality);
            }

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "Jpeg Compression quality: {0}", Quality);
            }
        }

        #region Variables

        /// <summary>
        /// Created once and returned by the properties below; the instances can be shared because
        /// no member changes one after it is constructed.
        /// </summary>
        private static readonly ICompressionSettings _defaultCompressionSettings = new DefaultCompressionSettings();
        private static readonly IJpegCompressionSettings _jpegCompressionSettings = new JpegCompressionSettings();
        private static readonly ITiffCompressionSettings _tiffCompressionSettings = new TiffCompressionSettings();

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets compression settings instance with default settings.
        /// </summary>
        public static ICompressionSettings Default
        {
            get
            {
                return _defaultCompressionSettings;
            }
        }

        /// <summary>
        /// Gets compression settings instance with default settings for Jpeg compression.
        /// </summary>
        public static IJpegCompressionSettings Jpeg
        {
            get
            {
                return _jpegCompressionSettings;
            }
        }

        /// <summary>
        /// Gets compression settings instance with default settings for Tiff compression.
        /// </summary>
        public static ITiffCompressionSettings Tiff
        {
            get
            {
                return _tiffCompressionSettings;
            }
        }

        #endregion Properties
    }
}
