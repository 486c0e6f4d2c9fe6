// Stand-in for Datalogics.PDFL, the commercial pdf library (Adobe PDF Library) that 049 was
// written on and that no registry serves. Documents, pages and words are read with PdfPig;
// drawing is a plain stand-in that gives a blank page raster. The licence call always refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;

namespace Datalogics.PDFL
{
    [Flags]
    public enum LibraryFlags
    {
        None = 0,
        InitializeWithAes = 0x1,
        InitializeWithJavaScript = 0x2,
        InitializeWithJbig2 = 0x4
    }

    /// <summary>The library session.</summary>
    public sealed class Library : IDisposable
    {
        public Library(List<string> fontDirectories, string cMapDirectory, string unicodeDirectory, LibraryFlags flags)
        {
        }

        /// <summary>Licensed behaviour is never enabled: the stand-in takes no licence key.</summary>
        public static bool EnableLicensedBehavior(string key)
        {
            return false;
        }

        public void Terminate()
        {
        }

        public void Dispose()
        {
        }
    }

    public enum PermissionRequestOperation
    {
        PrintLow
    }

    /// <summary>An open pdf document.</summary>
    public sealed class Document : IDisposable
    {
        private readonly PdfDocument _document;

        public Document(Stream stream, string password, PermissionRequestOperation operation, bool read)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            _document = PdfDocument.Open(data.ToArray(), new ParsingOptions { Password = password });
        }

        public int NumPages
        {
            get { return _document.NumberOfPages; }
        }

        internal PdfDocument Content
        {
            get { return _document; }
        }

        /// <summary>Gets the page with the zero-based number.</summary>
        public Page GetPage(int pageNumber)
        {
            return new Page(this, _document.GetPage(pageNumber + 1));
        }

        public void Dispose()
        {
            _document.Dispose();
        }
    }

    public enum PageRotation
    {
        NoRotation = 0,
        Rotate90 = 90,
        Rotate180 = 180,
        Rotate270 = 270
    }

    /// <summary>A page of a <see cref="Document"/>.</summary>
    public sealed class Page
    {
        private readonly UglyToad.PdfPig.Content.Page _page;

        internal Page(Document document, UglyToad.PdfPig.Content.Page page)
        {
            _page = page;
        }

        /// <summary>The zero-based number of the page.</summary>
        public int PageNumber
        {
            get { return _page.Number - 1; }
        }

        public Rect MediaBox
        {
            get
            {
                var bounds = _page.MediaBox.Bounds;
                return new Rect(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top);
            }
        }

        public PageRotation Rotation
        {
            get { return (PageRotation)(((_page.Rotation.Value % 360) + 360) % 360); }
        }

        internal UglyToad.PdfPig.Content.Page Content
        {
            get { return _page; }
        }

        /// <summary>
        /// Gives the raster of the destination rectangle in the colour space of the parameters,
        /// rows padded to 4 bytes. The stand-in does not paint the page content: the raster is blank.
        /// </summary>
        public byte[] DrawContents(DrawParams drawParams)
        {
            int width = (int)Math.Round(drawParams.DestRect.Width);
            int height = (int)Math.Round(drawParams.DestRect.Height);
            int bytesPerPixel = drawParams.ColorSpace == ColorSpace.DeviceGray ? 1 : 3;
            int stride = (width * bytesPerPixel + 3) / 4 * 4;
            var raster = new byte[stride * height];
            for (int i = 0; i < raster.Length; i++)
                raster[i] = 0xFF;
            return raster;
        }
    }

    public enum ColorSpace
    {
        DeviceRGB,
        DeviceGray
    }

    [Flags]
    public enum SmoothFlags
    {
        None = 0,
        Text = 0x1,
        LineArt = 0x2,
        Image = 0x4
    }

    [Flags]
    public enum DrawFlags
    {
        None = 0
    }

    /// <summary>The parameters of <see cref="Page.DrawContents"/>.</summary>
    public sealed class DrawParams : IDisposable
    {
        public bool BypassCopyPerm { get; set; }

        public ColorSpace ColorSpace { get; set; }

        public Rect DestRect { get; set; }

        public Rect UpdateRect { get; set; }

        public Matrix Matrix { get; set; }

        public DrawFlags Flags { get; set; }

        public SmoothFlags SmoothFlags { get; set; }

        public void Dispose()
        {
        }
    }
}
