// Stand-in for Atalasoft DotImage (Atalasoft.Imaging), the commercial imaging SDK that the data
// layer imaging (048) was written on and that no registry serves. An AtalaImage keeps its pixels
// in a System.Drawing bitmap of the matching pixel format; TIFF goes through LibTiff.NET.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Atalasoft.Imaging.Codec;
using DrawingFormat = System.Drawing.Imaging.PixelFormat;

namespace Atalasoft.Imaging
{
    /// <summary>
    /// DotImage has more pixel formats than these six, among them 4 bpp indexed, 16 bpp grayscale
    /// and 48 bpp colour. This stub has none of those, so any other System.Drawing format that
    /// reaches FromBitmap is converted to 24 or 32 bpp.
    /// </summary>
    public enum PixelFormat
    {
        Pixel1bppIndexed,
        Pixel8bppIndexed,
        Pixel8bppGrayscale,
        Pixel24bppBgr,
        Pixel32bppBgr,
        Pixel32bppBgra
    }

    /// <summary>
    /// DotImage can also give a resolution in dots per centimetre. This stub has only dots per
    /// inch, so ConvertTo below never scales X and Y; it only sets the unit.
    /// </summary>
    public enum ResolutionUnit
    {
        DotsPerInch
    }

    /// <summary>A resolution in dots per unit.</summary>
    public struct Dpi
    {
        public Dpi(double x, double y, ResolutionUnit units)
        {
            X = (float)x;
            Y = (float)y;
            Units = units;
        }

        public float X { get; private set; }

        public float Y { get; private set; }

        public ResolutionUnit Units { get; private set; }

        public Dpi ConvertTo(ResolutionUnit units)
        {
            return new Dpi(X, Y, units);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} x {1} {2}", X, Y, Units);
        }
    }

    public delegate void ProgressEventHandler(object sender, EventArgs e);

    /// <summary>The pixel format is not one that an operation can work on.</summary>
    [Serializable]
    public class IncompatiblePixelFormatException : Exception
    {
        public IncompatiblePixelFormatException(string message) : base(message)
        {
        }
    }

    /// <summary>A raster image with its pixel format and resolution.</summary>
    public class AtalaImage : IDisposable, ICloneable
    {
        private Dpi _resolution;

        internal AtalaImage(Bitmap bitmap, PixelFormat pixelFormat, Dpi resolution)
        {
            Bitmap = bitmap;
            PixelFormat = pixelFormat;
            Resolution = resolution;
        }

        /// <summary>Reads the frame of the image in the stream with the registered decoders.</summary>
        public AtalaImage(System.IO.Stream stream, int frameIndex, ProgressEventHandler progress)
        {
            byte[] data = Codec.ImageDecoder.ReadAll(stream);
            Codec.ImageDecoder decoder = Codec.RegisteredDecoders.GetDecoder(new System.IO.MemoryStream(data));
            var multiFramed = decoder as Codec.MultiFramedImageDecoder;
            AtalaImage image = multiFramed != null
                ? multiFramed.Read(new System.IO.MemoryStream(data), frameIndex, progress)
                : decoder.Read(new System.IO.MemoryStream(data), progress);
            Bitmap = image.Bitmap;
            PixelFormat = image.PixelFormat;
            Resolution = image.Resolution;
        }

        /// <summary>Reads the first frame of the image file.</summary>
        public AtalaImage(string fileName)
            : this(new MemoryStream(File.ReadAllBytes(fileName)), 0, null)
        {
        }

        internal Bitmap Bitmap { get; private set; }

        public PixelFormat PixelFormat { get; private set; }

        public Size Size
        {
            get { return Bitmap.Size; }
        }

        public int Width
        {
            get { return Bitmap.Width; }
        }

        public int Height
        {
            get { return Bitmap.Height; }
        }

        public int ColorDepth
        {
            get { return Pixels.BitsPerPixel(PixelFormat); }
        }

        /// <summary>Bytes of one row, padded to 4 bytes.</summary>
        public int RowStride
        {
            get { return (Width * ColorDepth + 31) / 32 * 4; }
        }

        public Dpi Resolution
        {
            get { return _resolution; }
            set
            {
                _resolution = value;
                if (value.X > 0 && value.Y > 0)
                    Bitmap.SetResolution(value.X, value.Y);
            }
        }

        /// <summary>Makes an image from a copy of the bitmap.</summary>
        public static AtalaImage FromBitmap(Bitmap bitmap)
        {
            return FromBitmap(bitmap, false);
        }

        /// <summary>Makes an image from a copy of the bitmap; with disposeBitmap the bitmap is disposed then.</summary>
        public static AtalaImage FromBitmap(Bitmap bitmap, bool disposeBitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");

            var resolution = bitmap.HorizontalResolution > 0 && bitmap.VerticalResolution > 0
                ? new Dpi(bitmap.HorizontalResolution, bitmap.VerticalResolution, ResolutionUnit.DotsPerInch)
                : new Dpi(96, 96, ResolutionUnit.DotsPerInch);
            AtalaImage image;
            switch (bitmap.PixelFormat)
            {
                case DrawingFormat.Format1bppIndexed:
                    image = new AtalaImage(Pixels.Copy(bitmap), PixelFormat.Pixel1bppIndexed, resolution);
                    break;
                case DrawingFormat.Format8bppIndexed:
                    image = new AtalaImage(Pixels.Copy(bitmap), Pixels.IsGrayPalette(bitmap.Palette) ? PixelFormat.Pixel8bppGrayscale : PixelFormat.Pixel8bppIndexed, resolution);
                    break;
                case DrawingFormat.Format24bppRgb:
                    image = new AtalaImage(Pixels.Copy(bitmap), PixelFormat.Pixel24bppBgr, resolution);
                    break;
                case DrawingFormat.Format32bppRgb:
                    image = new AtalaImage(Pixels.Copy(bitmap), PixelFormat.Pixel32bppBgr, resolution);
                    break;
                default:
                    image = Pixels.FromArgb(Pixels.ToArgb(bitmap), Image.IsAlphaPixelFormat(bitmap.PixelFormat) ? PixelFormat.Pixel32bppBgra : PixelFormat.Pixel24bppBgr, resolution);
                    break;
            }

            if (disposeBitmap)
                bitmap.Dispose();
            return image;
        }

        /// <summary>A copy of the image in the other pixel format.</summary>
        public AtalaImage GetChangedPixelFormat(PixelFormat pixelFormat)
        {
            if (pixelFormat == PixelFormat)
                return (AtalaImage)Clone();
            using (Bitmap argb = Pixels.ToArgb(Bitmap))
                return Pixels.FromArgb(argb, pixelFormat, Resolution);
        }

        public object Clone()
        {
            return new AtalaImage(Pixels.Copy(Bitmap), PixelFormat, Resolution);
        }

        public void FillRectangle(Rectangle rectangle, Color color)
        {
            Change(graphics =>
            {
                using (var brush = new SolidBrush(color))
                    graphics.FillRectangle(brush, rectangle);
            });
        }

        /// <summary>A drawing surface on the pixels; only for 24 and 32 bpp images.</summary>
        public Graphics GetGraphics()
        {
            if (ColorDepth < 24)
                throw new IncompatiblePixelFormatException("Only 24 and 32 bpp images can be drawn on.");
            return Graphics.FromImage(Bitmap);
        }

        /// <summary>A copy of the pixels as a bitmap, which the caller owns.</summary>
        public Bitmap ToBitmap()
        {
            return Pixels.Copy(Bitmap);
        }

        public void Save(Stream stream, ImageEncoder encoder, ProgressEventHandler progress)
        {
            encoder.Save(stream, this, progress);
        }

        public byte[] ToByteArray(ImageEncoder encoder)
        {
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream, this, null);
                return stream.ToArray();
            }
        }

        /// <summary>Draws on the pixels; indexed images are drawn in colour and turned back.</summary>
        internal void Change(Action<Graphics> draw)
        {
            if (ColorDepth >= 24)
            {
                using (var graphics = Graphics.FromImage(Bitmap))
                    draw(graphics);
                return;
            }

            using (Bitmap argb = Pixels.ToArgb(Bitmap))
            {
                using (var graphics = Graphics.FromImage(argb))
                    draw(graphics);
                AtalaImage changed = Pixels.FromArgb(argb, PixelFormat, Resolution);
                Bitmap.Dispose();
                Bitmap = changed.Bitmap;
            }
        }

        public void Dispose()
        {
            Bitmap.Dispose();
        }
    }

    /// <summary>Pixel copies and conversions between the formats.</summary>
    internal static class Pixels
    {
        internal static int BitsPerPixel(PixelFormat format)
        {
            switch (format)
            {
                case PixelFormat.Pixel1bppIndexed: return 1;
                case PixelFormat.Pixel8bppIndexed:
                case PixelFormat.Pixel8bppGrayscale: return 8;
                case PixelFormat.Pixel24bppBgr: return 24;
                default: return 32;
            }
        }

        internal static bool IsGrayPalette(ColorPalette palette)
        {
            var entries = palette.Entries;
            if (entries.Length != 256)
                return false;
            for (int i = 0; i < 256; i++)
                if (entries[i].R != i || entries[i].G != i || entries[i].B != i)
                    return false;
            return true;
        }

        /// <summary>A copy with the same pixel format, palette and resolution.</summary>
        internal static Bitmap Copy(Bitmap source)
        {
            var copy = new Bitmap(source.Width, source.Height, source.PixelFormat);
            if ((source.PixelFormat & DrawingFormat.Indexed) != 0)
                copy.Palette = source.Palette;
            var bounds = new Rectangle(0, 0, source.Width, source.Height);
            BitmapData from = source.LockBits(bounds, ImageLockMode.ReadOnly, source.PixelFormat);
            BitmapData to = copy.LockBits(bounds, ImageLockMode.WriteOnly, source.PixelFormat);
            try
            {
                var row = new byte[Math.Min(Math.Abs(from.Stride), Math.Abs(to.Stride))];
                for (int y = 0; y < source.Height; y++)
                {
                    Marshal.Copy(from.Scan0 + y * from.Stride, row, 0, row.Length);
                    Marshal.Copy(row, 0, to.Scan0 + y * to.Stride, row.Length);
                }
            }
            finally
            {
                source.UnlockBits(from);
                copy.UnlockBits(to);
            }

            KeepResolution(source, copy);
            return copy;
        }

        private static void KeepResolution(Bitmap source, Bitmap target)
        {
            if (source.HorizontalResolution > 0 && source.VerticalResolution > 0)
                target.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        }

        /// <summary>A 32 bpp ARGB copy of any bitmap.</summary>
        internal static Bitmap ToArgb(Bitmap source)
        {
            var argb = new Bitmap(source.Width, source.Height, DrawingFormat.Format32bppArgb);
            KeepResolution(source, argb);
            using (var graphics = Graphics.FromImage(argb))
            {
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel);
            }

            return argb;
        }

        internal static int[] ReadArgb(Bitmap argb)
        {
            var pixels = new int[argb.Width * argb.Height];
            BitmapData data = argb.LockBits(new Rectangle(0, 0, argb.Width, argb.Height), ImageLockMode.ReadOnly, DrawingFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < argb.Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * argb.Width, argb.Width);
            }
            finally
            {
                argb.UnlockBits(data);
            }

            return pixels;
        }

        internal static int Luminance(int argb)
        {
            return (((argb >> 16) & 0xFF) * 299 + ((argb >> 8) & 0xFF) * 587 + (argb & 0xFF) * 114) / 1000;
        }

        /// <summary>An image of the pixel format from 32 bpp ARGB pixels.</summary>
        internal static AtalaImage FromArgb(Bitmap argb, PixelFormat format, Dpi resolution)
        {
            int[] pixels = ReadArgb(argb);
            return FromArgb(pixels, argb.Width, argb.Height, format, resolution);
        }

        /// <summary>
        /// An image of the pixel format from 32 bpp ARGB pixels: 1 bpp by a threshold at half
        /// brightness, 8 bpp grayscale by luminance, 8 bpp indexed with the colours of the image
        /// (or 3-3-2 bit colours when there are more than 256).
        /// </summary>
        internal static AtalaImage FromArgb(int[] pixels, int width, int height, PixelFormat format, Dpi resolution)
        {
            DrawingFormat target;
            switch (format)
            {
                case PixelFormat.Pixel1bppIndexed: target = DrawingFormat.Format1bppIndexed; break;
                case PixelFormat.Pixel8bppIndexed:
                case PixelFormat.Pixel8bppGrayscale: target = DrawingFormat.Format8bppIndexed; break;
                case PixelFormat.Pixel24bppBgr: target = DrawingFormat.Format24bppRgb; break;
                case PixelFormat.Pixel32bppBgr: target = DrawingFormat.Format32bppRgb; break;
                default: target = DrawingFormat.Format32bppArgb; break;
            }

            var bitmap = new Bitmap(width, height, target);
            Func<int, byte> index = null;
            if (format == PixelFormat.Pixel1bppIndexed)
            {
                ColorPalette palette = bitmap.Palette;
                palette.Entries[0] = Color.Black;
                palette.Entries[1] = Color.White;
                bitmap.Palette = palette;
            }
            else if (format == PixelFormat.Pixel8bppGrayscale)
            {
                ColorPalette palette = bitmap.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                bitmap.Palette = palette;
                index = p => (byte)Luminance(p);
            }
            else if (format == PixelFormat.Pixel8bppIndexed)
            {
                index = BuildPalette(bitmap, pixels);
            }

            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, target);
            try
            {
                var row = new byte[Math.Abs(data.Stride)];
                for (int y = 0; y < height; y++)
                {
                    Array.Clear(row, 0, row.Length);
                    for (int x = 0; x < width; x++)
                    {
                        int p = pixels[y * width + x];
                        switch (format)
                        {
                            case PixelFormat.Pixel1bppIndexed:
                                if (Luminance(p) >= 128)
                                    row[x >> 3] |= (byte)(0x80 >> (x & 7));
                                break;
                            case PixelFormat.Pixel8bppIndexed:
                            case PixelFormat.Pixel8bppGrayscale:
                                row[x] = index(p);
                                break;
                            case PixelFormat.Pixel24bppBgr:
                                row[x * 3] = (byte)p;
                                row[x * 3 + 1] = (byte)(p >> 8);
                                row[x * 3 + 2] = (byte)(p >> 16);
                                break;
                            default:
                                BitConverter.GetBytes(format == PixelFormat.Pixel32bppBgr ? p | unchecked((int)0xFF000000) : p).CopyTo(row, x * 4);
                                break;
                        }
                    }

                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            var image = new AtalaImage(bitmap, format, resolution);
            return image;
        }

        private static Func<int, byte> BuildPalette(Bitmap bitmap, int[] pixels)
        {
            var colours = new System.Collections.Generic.Dictionary<int, byte>();
            foreach (int p in pixels)
            {
                int colour = p | unchecked((int)0xFF000000);
                if (!colours.ContainsKey(colour))
                {
                    if (colours.Count == 256)
                    {
                        colours = null;
                        break;
                    }

                    colours[colour] = (byte)colours.Count;
                }
            }

            ColorPalette palette = bitmap.Palette;
            if (colours != null)
            {
                foreach (var colour in colours)
                    palette.Entries[colour.Value] = Color.FromArgb(colour.Key);
                bitmap.Palette = palette;
                return p => colours[p | unchecked((int)0xFF000000)];
            }

            for (int i = 0; i < 256; i++)
                palette.Entries[i] = Color.FromArgb((i >> 5) * 255 / 7, ((i >> 2) & 7) * 255 / 7, (i & 3) * 255 / 3);
            bitmap.Palette = palette;
            return p => (byte)((((p >> 16) & 0xFF) >> 5 << 5) | (((p >> 8) & 0xFF) >> 5 << 2) | ((p & 0xFF) >> 6));
        }
    }
}
