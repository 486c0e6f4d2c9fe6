// Stand-in for Galtarix.CEBPM.eVRSWrapper, the wrapper of the native eVRS image perfection
// engine, which no registry serves. A plain engine on System.Drawing: it loads images, converts
// them to greyscale or black and white as the configuration asks, and reports blank pages; it
// does no deskew, crop or rotation and recognises no patch codes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Galtarix.CEBPM.eVRSWrapper
{
    /// <summary>The engine: process-wide initialisation and the processing calls.</summary>
    public static class eVRS
    {
        private const string BlankPageResult = "Page is Blank";

        /// <summary>Share of dark pixels under which a page counts as blank.</summary>
        private const double BlankPageDarkShare = 0.002;

        private static int _initialized;

        public static void Initialize()
        {
            System.Threading.Interlocked.Increment(ref _initialized);
        }

        public static void Deinitialize()
        {
            System.Threading.Interlocked.Decrement(ref _initialized);
        }

        public static string GetVersion()
        {
            return "stand-in " + typeof(eVRS).Assembly.GetName().Version;
        }

        /// <summary>Processes a copy of the image as the configuration asks.</summary>
        public static ProcessingResult ProcessImage(EVRSImage image, EVRSConfiguration configuration)
        {
            CheckInitialized();
            if (image == null)
                throw new ArgumentNullException("image");

            var options = configuration == null ? new HashSet<string>() : configuration.Options;
            var raw = new List<string>();
            Bitmap result = Copy(image.Bitmap);

            if (options.Contains(EVRSConfiguration.DoBinarize))
            {
                result = Replace(result, Binarize(result));
                raw.Add("Binarized");
            }
            else if (options.Contains(EVRSConfiguration.DoGreyscale))
            {
                result = Replace(result, Greyscale(result));
                raw.Add("Greyscaled");
            }

            if (options.Contains(EVRSConfiguration.DoBlankPageDetection) && DarkShare(result) < BlankPageDarkShare)
                raw.Add(BlankPageResult);

            var processed = new EVRSImage();
            processed.AttachToBitmap(result);
            return new ProcessingResult(processed, string.Join("; ", raw), false, 0);
        }

        /// <summary>Looks for patch codes; the stand-in recognises none.</summary>
        public static PatchcodeProcessingResult ProcessImageForPatchcode(EVRSImage image, bool detectBarcodes)
        {
            CheckInitialized();
            if (image == null)
                throw new ArgumentNullException("image");

            return new PatchcodeProcessingResult(new List<PatchcodeInfo>());
        }

        private static void CheckInitialized()
        {
            if (_initialized <= 0)
                throw new EvrsException("eVRS is not initialized.");
        }

        internal static Bitmap Copy(Bitmap source)
        {
            var copy = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb);
            copy.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            using (var g = Graphics.FromImage(copy))
            {
                g.DrawImage(source, 0, 0, source.Width, source.Height);
            }

            return copy;
        }

        private static Bitmap Replace(Bitmap old, Bitmap result)
        {
            old.Dispose();
            return result;
        }

        private static byte Luminance(Color c)
        {
            return (byte)((c.R * 299 + c.G * 587 + c.B * 114) / 1000);
        }

        private static Bitmap Greyscale(Bitmap source)
        {
            var result = new Bitmap(source.Width, source.Height, PixelFormat.Format8bppIndexed);
            result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            var palette = result.Palette;
            for (int i = 0; i < 256; i++)
                palette.Entries[i] = Color.FromArgb(i, i, i);
            result.Palette = palette;

            var data = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            var row = new byte[data.Stride];
            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                    row[x] = Luminance(source.GetPixel(x, y));
                System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
            }

            result.UnlockBits(data);
            return result;
        }

        private static Bitmap Binarize(Bitmap source)
        {
            var result = new Bitmap(source.Width, source.Height, PixelFormat.Format1bppIndexed);
            result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            var data = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            var row = new byte[data.Stride];
            for (int y = 0; y < source.Height; y++)
            {
                Array.Clear(row, 0, row.Length);
                for (int x = 0; x < source.Width; x++)
                {
                    // Palette entry 1 is white: light pixels set their bit.
                    if (Luminance(source.GetPixel(x, y)) >= 128)
                        row[x >> 3] |= (byte)(0x80 >> (x & 7));
                }

                System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
            }

            result.UnlockBits(data);
            return result;
        }

        private static double DarkShare(Bitmap image)
        {
            long dark = 0;
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                    if (Luminance(image.GetPixel(x, y)) < 128)
                        dark++;

            return (double)dark / Math.Max(1L, (long)image.Width * image.Height);
        }
    }

    /// <summary>An image in the engine: loaded from a file or memory, or laid over a bitmap.</summary>
    public class EVRSImage : IDisposable
    {
        private Bitmap _bitmap;
        private bool _attached;

        internal Bitmap Bitmap
        {
            get
            {
                if (_bitmap == null)
                    throw new EvrsException("The image holds no data.");
                return _bitmap;
            }
        }

        public int Width => Bitmap.Width;

        public int Height => Bitmap.Height;

        public int HorizontalResolution => (int)Math.Round(Bitmap.HorizontalResolution);

        public int VerticalResolution => (int)Math.Round(Bitmap.VerticalResolution);

        /// <summary>Bits per pixel; 0 where the engine cannot tell.</summary>
        public int BitDepth
        {
            get
            {
                switch (Bitmap.PixelFormat)
                {
                    case PixelFormat.Format1bppIndexed: return 1;
                    case PixelFormat.Format4bppIndexed: return 4;
                    case PixelFormat.Format8bppIndexed: return 8;
                    case PixelFormat.Format24bppRgb: return 24;
                    case PixelFormat.Format32bppArgb:
                    case PixelFormat.Format32bppRgb:
                    case PixelFormat.Format32bppPArgb: return 32;
                    default: return 0;
                }
            }
        }

        public void LoadFromFile(string filePath)
        {
            LoadFromFile(filePath, 0, 0);
        }

        /// <summary>Loads the first page of an image file; resolutions above 0 replace the file's.</summary>
        public void LoadFromFile(string filePath, int horizontalResolution, int verticalResolution)
        {
            using (var stream = File.OpenRead(filePath))
            {
                Load(stream, horizontalResolution, verticalResolution);
            }
        }

        public void LoadFromMemoryStream(MemoryStream stream, int horizontalResolution, int verticalResolution)
        {
            stream.Position = 0;
            Load(stream, horizontalResolution, verticalResolution);
        }

        /// <summary>Works on the caller's bitmap, which stays the caller's.</summary>
        public void AttachToBitmap(Bitmap bitmap)
        {
            Release();
            _bitmap = bitmap ?? throw new ArgumentNullException("bitmap");
            _attached = true;
        }

        public void DetachFromBitmap()
        {
            if (_attached)
            {
                _bitmap = null;
                _attached = false;
            }
        }

        /// <summary>A bitmap of the image's pixels, for the caller to use until it unpins it.</summary>
        public Bitmap GetPinnedBitmap()
        {
            return (Bitmap)Bitmap.Clone();
        }

        public void UnPinBitmap(Bitmap bitmap)
        {
        }

        public Stream SaveToMemory(ImageOptions.ImageFileFormat format)
        {
            var stream = new MemoryStream();
            Bitmap.Save(stream, format == ImageOptions.ImageFileFormat.Tiff ? ImageFormat.Tiff : ImageFormat.Bmp);
            if (format == ImageOptions.ImageFileFormat.Bmp)
            {
                // The image's resolution goes into the header (pixels per metre), which GDI+ leaves unset.
                stream.Position = 38;
                var writer = new BinaryWriter(stream);
                writer.Write((int)Math.Round(Bitmap.HorizontalResolution / 0.0254));
                writer.Write((int)Math.Round(Bitmap.VerticalResolution / 0.0254));
                writer.Flush();
            }

            stream.Position = 0;
            return stream;
        }

        public void Dispose()
        {
            Release();
        }

        private void Load(Stream stream, int horizontalResolution, int verticalResolution)
        {
            Bitmap loaded;
            try
            {
                using (var image = new Bitmap(stream))
                {
                    loaded = image.PixelFormat == PixelFormat.Format1bppIndexed ? (Bitmap)image.Clone() : eVRS.Copy(image);
                }
            }
            catch (ArgumentException ex)
            {
                throw new EvrsException("The image cannot be loaded: " + ex.Message, ex);
            }

            if (horizontalResolution > 0 && verticalResolution > 0)
                loaded.SetResolution(horizontalResolution, verticalResolution);

            Release();
            _bitmap = loaded;
        }

        private void Release()
        {
            if (_bitmap != null && !_attached)
                _bitmap.Dispose();
            _bitmap = null;
            _attached = false;
        }
    }

    /// <summary>The engine options of one processing call, as tokens of the engine's settings language.</summary>
    public class EVRSConfiguration
    {
        public const string DoGreyscale = "CGrayOn";
        public const string DoBinarize = "CBinarizeOn";
        public const string DoColorDetection = "CColorDetectOn";
        public const string ImagingDeviceType2 = "CDeviceType2";
        public const string DoAutoRotate = "CAutoRotateOn";
        public const string DoSkewCorrection = "CDeskewOn";
        public const string DoCropCorrection = "CCropOn";
        public const string DoBlankPageDetection = "CBlankPageOn";
        public const string TurnOffBottomBandFinding = "CBottomBandOff";
        public const string CommonOptions = "CCommon";

        private readonly List<string> _options = new List<string>();

        public EVRSConfiguration()
        {
        }

        /// <summary>A configuration of the given settings text (options separated by blanks or semicolons).</summary>
        public EVRSConfiguration(string settings)
        {
            Add(settings);
        }

        internal HashSet<string> Options => new HashSet<string>(_options);

        /// <summary>Settings text that applies to every image.</summary>
        public static string AddGlobalSettings(string settings)
        {
            return settings ?? string.Empty;
        }

        public static EVRSConfiguration operator +(EVRSConfiguration configuration, string settings)
        {
            var result = new EVRSConfiguration();
            result._options.AddRange(configuration._options);
            result.Add(settings);
            return result;
        }

        public override string ToString()
        {
            return string.Join(" ", _options);
        }

        private void Add(string settings)
        {
            if (!string.IsNullOrEmpty(settings))
                _options.AddRange(settings.Split(new[] { ' ', ';', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }

    /// <summary>The processed image and the engine's report on it.</summary>
    public class ProcessingResult : IDisposable
    {
        public ProcessingResult(EVRSImage processedImage, string rawResult, bool autoRotated, int rotationAngle)
        {
            ProcessedImage = processedImage;
            eVRSRawResult = rawResult;
            AutoRotated = autoRotated;
            RotationAngle = rotationAngle;
        }

        public EVRSImage ProcessedImage { get; private set; }

        public string eVRSRawResult { get; private set; }

        public bool AutoRotated { get; private set; }

        public int RotationAngle { get; private set; }

        public void Dispose()
        {
            if (ProcessedImage != null)
            {
                var image = ProcessedImage;
                ProcessedImage = null;
                image.Bitmap.Dispose();
                image.Dispose();
            }
        }
    }

    /// <summary>A patch code found on an image.</summary>
    public class PatchcodeInfo
    {
    }

    /// <summary>The patch codes found on an image.</summary>
    public class PatchcodeProcessingResult
    {
        public PatchcodeProcessingResult(List<PatchcodeInfo> patchCodeResults)
        {
            PatchCodeResults = patchCodeResults;
        }

        public List<PatchcodeInfo> PatchCodeResults { get; private set; }
    }

    public static class ImageOptions
    {
        public enum ImageFileFormat
        {
            Bmp,
            Tiff
        }
    }

    /// <summary>A failure of the engine.</summary>
    [Serializable]
    public class EvrsException : Exception
    {
        public EvrsException(string message)
            : base(message)
        {
        }

        public EvrsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected EvrsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
