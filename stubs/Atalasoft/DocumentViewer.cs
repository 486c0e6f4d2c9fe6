// Stand-ins for the parts of Atalasoft DotImage/DotAnnotate (see AtalaImage.cs, Annotate.cs) that a
// server-side document viewer uses: annotation layers on a viewer and their rendering onto page
// images, a file image source, the document clean-up commands (speck removal, deskew) and a PDF
// encoder (on PDFsharp). The clean-up commands work on a colour copy of the pixels with
// System.Drawing, as the other commands here do.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using Atalasoft.Annotate.Renderer;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using DrawingFormat = System.Drawing.Imaging.PixelFormat;

namespace Atalasoft.Annotate
{
    /// <summary>The annotations of one page on a viewer.</summary>
    public class LayerAnnotation
    {
        public LayerAnnotation(LayerData data)
        {
            Data = data ?? new LayerData();
        }

        public LayerData Data { get; private set; }

        public AnnotationDataCollection Items
        {
            get { return Data.Items; }
        }
    }

    public class LayerCollection : Collection<LayerAnnotation>, IDisposable
    {
        public void Dispose()
        {
            Clear();
        }
    }

    /// <summary>Holds the annotation layers of a document, one per page.</summary>
    public class AnnotationController : IDisposable
    {
        public AnnotationController()
        {
            Layers = new LayerCollection();
        }

        public LayerCollection Layers { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>Makes the viewer objects of annotation data.</summary>
    public class AnnotationUIFactoryCollection
    {
        public object GetAnnotationFromData(AnnotationData data)
        {
            var layer = data as LayerData;
            if (layer != null)
                return new LayerAnnotation(layer);
            var single = new LayerData();
            single.Items.Add(data);
            return new LayerAnnotation(single);
        }
    }

    /// <summary>Renders annotation layers with the registered annotation renderers.</summary>
    public class AnnotationRenderingService
    {
        /// <summary>Draws the layer's annotations onto the graphics (in pixels); annotations without a renderer are left out.</summary>
        public void RenderAnnotations(RenderDevice device, Graphics graphics, LayerAnnotation layer)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");
            if (layer == null)
                return;
            var environment = new RenderEnvironment(device, graphics, new PointF(1f, 1f), AnnotationUnit.Pixel, null, new PointF(graphics.DpiX, graphics.DpiY));
            foreach (AnnotationData item in layer.Items.Where(i => AnnotationRenderers.Has(i.GetType())))
                AnnotationRenderers.Get(item.GetType()).RenderAnnotation(item, environment);
        }
    }

    /// <summary>A viewer of annotated images; here only its annotation rendering.</summary>
    public class AnnotateViewer : IDisposable
    {
        /// <summary>
        /// In this stub the viewer is a plain class whose only member is the rendering service and
        /// whose Dispose does nothing, unlike DotAnnotate, where AnnotateViewer is a Windows Forms
        /// control that shows an image and its annotations.
        /// </summary>
        public AnnotateViewer()
        {
            Annotations = new AnnotationRenderingService();
        }

        public AnnotationRenderingService Annotations { get; private set; }

        public void Dispose()
        {
        }
    }
}

namespace Atalasoft.Imaging
{
    /// <summary>Failure to read or write an image file.</summary>
    public class FileMapIOException : IOException
    {
        public FileMapIOException(string message)
            : base(message)
        {
        }

        public FileMapIOException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>The frames of an image file, read on demand.</summary>
    public class FileSystemImageSource : RandomAccessImageSource
    {
        private readonly byte[] _data;
        private readonly int _count;
        private int _next;

        public FileSystemImageSource(string fileName, bool loadAllFrames)
        {
            try
            {
                _data = File.ReadAllBytes(fileName);
            }
            catch (IOException e)
            {
                throw new FileMapIOException("Cannot read the image file " + fileName + ".", e);
            }

            _count = loadAllFrames ? RegisteredDecoders.GetImageInfo(new MemoryStream(_data)).FrameCount : 1;
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            return index < 0 || index >= _count ? null : new ImageSourceNode(new AtalaImage(new MemoryStream(_data), index, null), null);
        }

        protected override ImageSourceNode LowLevelAcquireNextImage()
        {
            return LowLevelAcquire(_next++);
        }

        protected override bool LowLevelHasMoreImages()
        {
            return _next < _count;
        }

        protected override void LowLevelReset()
        {
            _next = 0;
        }

        protected override void LowLevelSkipNextImage()
        {
            _next++;
        }

        protected override void LowLevelDispose()
        {
        }

        protected override bool LowLevelFlushOnReset()
        {
            return false;
        }

        protected override int LowLevelTotalImages()
        {
            return _count;
        }
    }
}

namespace Atalasoft.Imaging.Codec
{
    /// <summary>Writes images as the pages of a PDF (one image a page, at its resolution).</summary>
    public class PdfEncoder
    {
        /// <summary>The PDF opens the print dialog when it is opened.</summary>
        public bool CreateSelfPrintingPdf { get; set; }

        public void Save(Stream stream, ImageSource source, ProgressEventHandler progress)
        {
            using (var document = new PdfSharp.Pdf.PdfDocument())
            {
                for (AtalaImage image = source.AcquireNext(); image != null; image = source.AcquireNext())
                {
                    try
                    {
                        AddPage(document, image);
                    }
                    finally
                    {
                        source.Release(image);
                    }
                }

                if (CreateSelfPrintingPdf)
                {
                    var action = new PdfSharp.Pdf.PdfDictionary(document);
                    action.Elements.SetName("/S", "/JavaScript");
                    action.Elements.SetString("/JS", "this.print({bUI: true, bSilent: false});");
                    document.Internals.Catalog.Elements["/OpenAction"] = action;
                }

                document.Save(stream, false);
            }
        }

        private static void AddPage(PdfSharp.Pdf.PdfDocument document, AtalaImage image)
        {
            double dpiX = image.Resolution.X > 0 ? image.Resolution.X : 96;
            double dpiY = image.Resolution.Y > 0 ? image.Resolution.Y : 96;
            PdfSharp.Pdf.PdfPage page = document.AddPage();
            page.Width = PdfSharp.Drawing.XUnit.FromPoint(image.Width * 72.0 / dpiX);
            page.Height = PdfSharp.Drawing.XUnit.FromPoint(image.Height * 72.0 / dpiY);
            using (var png = new MemoryStream())
            {
                image.Save(png, new PngEncoder(), null);
                png.Position = 0;
                using (PdfSharp.Drawing.XGraphics graphics = PdfSharp.Drawing.XGraphics.FromPdfPage(page))
                using (PdfSharp.Drawing.XImage picture = PdfSharp.Drawing.XImage.FromStream(png))
                {
                    graphics.DrawImage(picture, 0, 0, page.Width.Point, page.Height.Point);
                }
            }
        }
    }
}

namespace Atalasoft.Imaging.ImageProcessing.Document
{
    /// <summary>Removes specks: dark pixels without a dark neighbour become the background (white).</summary>
    public class SpeckRemovalCommand : ImageCommand
    {
        internal override AtalaImage Run(AtalaImage image)
        {
            using (Bitmap argb = Pixels.ToArgb(image.Bitmap))
            {
                int width = argb.Width, height = argb.Height;
                int[] pixels = Pixels.ReadArgb(argb);
                var result = (int[])pixels.Clone();
                Func<int, int, bool> dark = (x, y) => x >= 0 && y >= 0 && x < width && y < height && Pixels.Luminance(pixels[y * width + x]) < 128;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        if (!dark(x, y))
                            continue;
                        bool alone = true;
                        for (int dy = -1; dy <= 1 && alone; dy++)
                            for (int dx = -1; dx <= 1 && alone; dx++)
                                if ((dx != 0 || dy != 0) && dark(x + dx, y + dy))
                                    alone = false;
                        if (alone)
                            result[y * width + x] = Color.White.ToArgb();
                    }
                }

                return Pixels.FromArgb(result, width, height, image.PixelFormat, image.Resolution);
            }
        }
    }

    /// <summary>
    /// Straightens a skewed page: the angle (within ±5 degrees, in steps of 0.25) at which the rows
    /// of dark pixels line up best (the sharpest row profile) is taken, and the page is turned back by it.
    /// </summary>
    public class AutoDeskewCommand : ImageCommand
    {
        internal override AtalaImage Run(AtalaImage image)
        {
            double angle;
            using (Bitmap argb = Pixels.ToArgb(image.Bitmap))
                angle = FindSkew(Pixels.ReadArgb(argb), argb.Width, argb.Height);
            if (Math.Abs(angle) < 0.01)
                return (AtalaImage)image.Clone();
            return Redraw(image, image.Size, image.Resolution, (graphics, source) =>
            {
                graphics.Clear(Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.TranslateTransform(image.Width / 2f, image.Height / 2f);
                graphics.RotateTransform((float)-angle);
                graphics.TranslateTransform(-image.Width / 2f, -image.Height / 2f);
                graphics.DrawImage(source, 0, 0, image.Width, image.Height);
            }, image.PixelFormat);
        }

        private static double FindSkew(int[] pixels, int width, int height)
        {
            var darkPoints = new List<Point>();
            int step = Math.Max(1, (int)Math.Sqrt((double)width * height / 200000));
            for (int y = 0; y < height; y += step)
                for (int x = 0; x < width; x += step)
                    if (Pixels.Luminance(pixels[y * width + x]) < 128)
                        darkPoints.Add(new Point(x, y));
            if (darkPoints.Count == 0)
                return 0;

            double bestAngle = 0, bestScore = double.MinValue;
            for (double angle = -5; angle <= 5.0001; angle += 0.25)
            {
                double tan = Math.Tan(angle * Math.PI / 180);
                var rows = new Dictionary<int, int>();
                foreach (Point p in darkPoints)
                {
                    int row = (int)Math.Round((p.Y - p.X * tan) / step);
                    int count;
                    rows.TryGetValue(row, out count);
                    rows[row] = count + 1;
                }

                double score = rows.Values.Sum(c => (double)c * c);
                if (score > bestScore)
                {
                    bestScore = score;
                    bestAngle = angle;
                }
            }

            return bestAngle;
        }
    }
}
