/*
 * Wraps one page of a PDF opened with the Datalogics PDFL library, and either renders it to a
 * System.Drawing bitmap or hands it to a text extractor. Page size comes from the media box in
 * units of PdfDocumentFactory.PdfPageResolution (72 per inch), with width and height swapped when
 * the page is rotated 90 or 270 degrees. Pixel sizes are those page sizes scaled by resolution /
 * 72 and rounded. Each public call first asks the parent document whether it has been disposed and
 * runs its library work through Guard.HandleErrors. The rendering call itself also runs inside
 * Guard.Synchronize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Datalogics.PDFL;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.PdfLibrary.Properties;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary.Implementation
{
    internal class PdfPage : IPdfPage
    {
        /// <summary>
        /// Resolution used by the overloads that take none, for both drawing and text extraction.
        /// </summary>
        private const float ImageDpi = 300;
        /// <summary>
        /// Scale from page units to 300-dpi pixels, 300 / 72 ≈ 4.1667, so a 612-unit-wide page
        /// becomes 2550 pixels.
        /// </summary>
        private const float DpiRatio = ImageDpi / PdfDocumentFactory.PdfPageResolution;

        private static readonly Logger Log = Logger.GetAssemblyLogger<PdfPage>();

        private readonly Page _pdflPage;
        private readonly Document _pdflDoc;
        private readonly PdfDocument _parentDocument;
        /// <summary>
        /// Not used for drawing here; it is exposed through IgnoreInvisibleText for other code in
        /// this assembly.
        /// </summary>
        private readonly bool _ignoreInvisibleText;

        /// <summary>
        /// Only pdflPage is checked for null here, but parentDoc is used by every later call
        /// through CheckDisposed.
        /// </summary>
        public PdfPage(Page pdflPage, Document pdflDoc, PdfDocument parentDoc, bool ignoreInvisibleText)
        {
            if (pdflPage == null)
            {
                throw new ArgumentNullException("pdflPage");
            }

            _pdflPage = pdflPage;
            _pdflDoc = pdflDoc;
            _parentDocument = parentDoc;
            _ignoreInvisibleText = ignoreInvisibleText;
        }

        #region IPDFPage

        /// <summary>
        /// Displayed width in page units, truncated to int; for 90 or 270 degree rotation it is the
        /// media box height.
        /// </summary>
        public int Width
        {
            get
            {
                CheckDisposed();
                return Guard.HandleErrors(() => (int)(OrientationChanged ? _pdflPage.MediaBox.Height : _pdflPage.MediaBox.Width));
            }
        }

        /// <summary>
        /// Mirror of Width: it returns the media box width when the orientation is changed.
        /// </summary>
        public int Height
        {
            get
            {
                CheckDisposed();
                return Guard.HandleErrors(() => (int)(OrientationChanged ? _pdflPage.MediaBox.Width : _pdflPage.MediaBox.Height));
            }
        }
        #endregion

        internal Page PageObject
        {
            get { return _pdflPage; }
        }

        internal Document DocumentObject
        {
            get { return _pdflDoc; }
        }

        internal bool IgnoreInvisibleText
        {
            get { return _ignoreInvisibleText; }
        }

        /// <summary>
        /// True only for the 90 and 270 degree rotations, the cases where displayed width and
        /// height trade places.
        /// </summary>
        private bool OrientationChanged
        {
            get
            {
                return Guard.HandleErrors(
                    () => _pdflPage.Rotation == PageRotation.Rotate90 ||
                          _pdflPage.Rotation == PageRotation.Rotate270);
            }
        }

        #region IPDFPage

        /// <summary>
        /// Renders in 24-bit RGB at 300 dpi.
        /// </summary>
        public Bitmap Draw()
        {
            return Draw(ColorFormat.Rgb24Bpp);
        }

        /// <summary>
        /// A 612x792 page gives round(4.1667 * 612) by round(4.1667 * 792), that is 2550x3300
        /// pixels, stamped as 300 dpi.
        /// </summary>
        public Bitmap Draw(ColorFormat format)
        {
            return Draw((int)Math.Round(DpiRatio * Width),
                (int)Math.Round(DpiRatio * Height),
                format, ImageDpi, ImageDpi);
        }

        public Bitmap Draw(float horizontalResolution, float verticalResolution)
        {
            return Draw(horizontalResolution, verticalResolution, ColorFormat.Rgb24Bpp);
        }

        /// <summary>
        /// Each axis is scaled on its own, so 150 by 72 dpi on a 612x792 page gives 1275 by 792
        /// pixels.
        /// </summary>
        public Bitmap Draw(float horizontalResolution, float verticalResolution, ColorFormat format)
        {
            return Draw((int)Math.Round(horizontalResolution / PdfDocumentFactory.PdfPageResolution * Width),
                (int)Math.Round(verticalResolution / PdfDocumentFactory.PdfPageResolution * Height),
                format, horizontalResolution, verticalResolution);
        }

        public ICollection<IPdfTextLine> ExtractTextLines()
        {
            return ExtractTextLines(ImageDpi, ImageDpi);
        }

        /// <summary>
        /// The extractor receives the pixel width and height that a drawing at these resolutions
        /// would have, so 300 dpi on a 612x792 page passes 2550 and 3300.
        /// </summary>
        public ICollection<IPdfTextLine> ExtractTextLines(float horizontalResolution, float verticalResolution)
        {
            using (Log.StartNewActivity("IPdfPage.ExtractTextLines(horRes:{0}, vertRes:{1}", horizontalResolution, verticalResolution))
            {
                CheckDisposed();

                // Both resolutions must be positive before any library call is made.
                if (horizontalResolution <= 0)
                {
                    throw new ArgumentOutOfRangeException("horizontalResolution");
                }

                if (verticalResolution <= 0)
                {
                    throw new ArgumentOutOfRangeException("verticalResolution");
                }
                return Guard.HandleErrors(
                    () =>
                    {
                        var extractor = new TextExtractor(this);
                        return extractor.ExtractTextLines((int)Math.Round(horizontalResolution / PdfDocumentFactory.PdfPageResolution * Width),
                            (int)Math.Round(verticalResolution / PdfDocumentFactory.PdfPageResolution * Height));
                    });
            }
        }

        #endregion

        /// <summary>
        /// Builds the transform from page space into a width x height pixel rectangle: it scales by
        /// the pixel-to-page ratio, flips y with a negative scale (PDF y grows upward, bitmap rows
        /// grow downward), rotates according to the page rotation and shifts the media box
        /// lower-left corner to the origin.
        /// </summary>
        internal Matrix CreateRotationMatrix(int width, int height)
        {
            // The ratios use the rotation-swapped Width and Height, the same sizes the pixel
            // dimensions were derived from, so at 300 dpi each ratio is about 2550 / 612 ≈ 4.1667.
            var widthRatio = width / (double)Width;
            var heightRatio = height / (double)Height;
            var destRect = new Rect(0, 0, width, height);

            // The default branch covers unrotated pages: it translates by the destination height
            // and scales y negatively to flip the page into bitmap orientation.
            switch (_pdflPage.Rotation)
            {
                case PageRotation.Rotate90:
                    return new Matrix().Scale(widthRatio, -heightRatio).Rotate(270).Translate(-_pdflPage.MediaBox.LLx, -_pdflPage.MediaBox.LLy);

                case PageRotation.Rotate180:
                    return new Matrix().Translate(destRect.Width, 0).Scale(-widthRatio, heightRatio).Translate(-_pdflPage.MediaBox.LLx, -_pdflPage.MediaBox.LLy);

                case PageRotation.Rotate270:
                    return new Matrix().Translate(destRect.Width, destRect.Height).Scale(widthRatio, -heightRatio).Rotate(90).Translate(-_pdflPage.MediaBox.LLx, -_pdflPage.MediaBox.LLy);

                default:
                    return new Matrix().Translate(0, destRect.Height).Scale(widthRatio, -heightRatio).Translate(-_pdflPage.MediaBox.LLx, -_pdflPage.MediaBox.LLy);
            }
        }

        /// <summary>
        /// An 8bpp indexed bitmap reads each byte through its palette, so entry i is set to gray
        /// level i to make each rendered byte its own intensity. The palette is copied out and
        /// assigned back because the GDI+ Palette getter returns a copy.
        /// </summary>
        private static void FillGrayscalePalette(Bitmap bitmap)
        {
            ColorPalette palette = bitmap.Palette;
            for (int i = 0; i < 256; i++)
            {
                palette.Entries[i] = Color.FromArgb(255, i, i, i);
            }
            bitmap.Palette = palette;
        }

        /// <summary>
        /// Writes each draw setting on its own line with invariant culture, so the log text does
        /// not change with locale.
        /// </summary>
        private static void LogDrawParameters(DrawParams drawParams)
        {
            var sb = new StringBuilder("Drawing page with following parameters:")
                .AppendLine()
                .AppendFormat(CultureInfo.InvariantCulture, "colorSpace: {0}", drawParams.ColorSpace)
                .AppendLine()
                .AppendFormat(CultureInfo.InvariantCulture, "destination rect: {0}", drawParams.DestRect)
                .AppendLine()
                .AppendFormat(CultureInfo.InvariantCulture, "update rect: {0}", drawParams.UpdateRect)
                .AppendLine()
                .AppendFormat(CultureInfo.InvariantCulture, "matrix: {0}", drawParams.Matrix)
                .AppendLine()
                .AppendFormat(CultureInfo.InvariantCulture, "flags: {0}", drawParams.Flags)
                .AppendLine()
                .AppendFormat(CultureInfo.InvariantCulture, "smooth flags: {0}", drawParams.SmoothFlags);

            Log.LogInfo(sb.ToString());
        }

        /// <summary>
        /// This is the shared drawing path behind all four public overloads. It validates the
        /// input, fills DrawParams, renders to a raw byte buffer and copies that buffer into a GDI+
        /// bitmap of the matching pixel format.
        /// </summary>
        private Bitmap Draw(int width, int height, ColorFormat format, float horizontalResolution, float verticalResolution)
        {
            using (Log.StartNewActivity("IPdfPage.Draw(width:{0}, height:{1}, forat:{2}, horRes:{3}, vertRes:{4}", width, height, format, horizontalResolution, verticalResolution))
            {
                CheckDisposed();

                // A page that rounds to zero pixels fails here; for example, a 1-unit-wide page at
                // 10 dpi gives round(0.139) = 0.
                if (width <= 0)
                {
                    throw new ArgumentOutOfRangeException("width");
                }

                if (height <= 0)
                {
                    throw new ArgumentOutOfRangeException("height");
                }

                if (horizontalResolution <= 0)
                {
                    throw new ArgumentOutOfRangeException("horizontalResolution");
                }

                if (verticalResolution <= 0)
                {
                    throw new ArgumentOutOfRangeException("verticalResolution");
                }

                // Rejects integers cast to ColorFormat that are not one of its two members.
                if (!Enum.IsDefined(typeof(ColorFormat), format))
                {
                    throw new ArgumentException(Resources.InvalidColorFormat, "format");
                }

                return Guard.HandleErrors(
                    () =>
                    {
                        // DrawParams is disposed once the bitmap is built. The color space chosen
                        // here has to agree with the pixel format picked below, because the raw
                        // bytes are copied unchanged.
                        using (var drawParams = new DrawParams
                        {
                            BypassCopyPerm = true,
                            ColorSpace = format == ColorFormat.Gray8Bpp ? ColorSpace.DeviceGray : ColorSpace.DeviceRGB,
                            DestRect = new Rect(0, 0, width, height),
                            UpdateRect = _pdflPage.MediaBox,
                            Matrix = CreateRotationMatrix(width, height),
                            Flags = (DrawFlags)0x01400041,
                            SmoothFlags = SmoothFlags.Text | SmoothFlags.LineArt | SmoothFlags.Image
                        })
                        {
                            LogDrawParameters(drawParams);

                            byte[] rawData = null;
                            // The delegate passed to Guard.Synchronize returns nothing, so the
                            // buffer is captured through the closure.
                            Guard.Synchronize(() =>
                            {
                                rawData = DrawPageToMemory(drawParams);
                            });

                            Log.LogInfo("Creating bitmap from raw data...");
                            var pixelFormat = format == ColorFormat.Gray8Bpp ? PixelFormat.Format8bppIndexed : PixelFormat.Format24bppRgb;

                            var bitmap = new Bitmap(width, height, pixelFormat);
                            // rawData is copied in one block starting at Scan0 with no per-row
                            // handling, so its length and row layout are taken to match the locked
                            // bitmap's stride.
                            var bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, pixelFormat);
                            Marshal.Copy(rawData, 0, bitmapData.Scan0, rawData.Length);
                            bitmap.UnlockBits(bitmapData);

                            if (format == ColorFormat.Gray8Bpp)
                            {
                                FillGrayscalePalette(bitmap);
                            }

                            // Stamps the requested dpi on the bitmap, so pixel sizes can be
                            // converted back to physical size.
                            bitmap.SetResolution(horizontalResolution, verticalResolution);
                            return bitmap;
                        }
                    });
            }
        }

        private byte[] DrawPageToMemory(DrawParams dp)
        {
            return _pdflPage.DrawContents(dp);
        }

        /// <summary>
        /// Pages share the owning document's disposed state instead of tracking their own.
        /// </summary>
        private void CheckDisposed()
        {
            _parentDocument.CheckDisposed();
        }
    }
}
