// Stand-in for Aspose.Pdf.Page (see Document.cs): a page that takes an image, and with hOCR an
// invisible text layer over it, drawn with PDFsharp.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace Aspose.Pdf
{
    /// <summary>
    /// Draws an image onto a PDFsharp page, placing it from the rectangle's lower-left x and
    /// upper-right y turned into PDFsharp's top-down coordinates, and can add an invisible text
    /// layer (text render mode 3) built from the hOCR word boxes, scaled from image pixels to the
    /// rectangle. JPEG data goes in as it is, while other formats are re-encoded as PNG through
    /// System.Drawing. The text layer registers a Helvetica font with WinAnsi encoding in the
    /// page's font resources and appends its own content stream. Nothing is added when no word has
    /// both text and a bounding box.
    /// </summary>
    public class Page
    {
        private const string OcrFontName = "/FOcr";

        private readonly PdfDocument _pdf;
        private readonly PdfPage _page;

        internal Page(PdfDocument pdf, PdfPage page)
        {
            _pdf = pdf;
            _page = page;
            PageInfo = new PageInfo();
        }

        public PageInfo PageInfo { get; private set; }

        public void SetPageSize(double width, double height)
        {
            _page.Width = XUnit.FromPoint(width);
            _page.Height = XUnit.FromPoint(height);
        }

        /// <summary>Draws the image into the rectangle.</summary>
        public void AddImage(Stream imageStream, Rectangle rectangle)
        {
            using (XImage image = LoadImage(imageStream))
            {
                DrawImage(image, rectangle);
            }
        }

        /// <summary>
        /// Draws the image into the rectangle and lays the words of the hOCR text under it as
        /// invisible text, at the places the hOCR gives in image pixels.
        /// </summary>
        public void AddImage(string hocr, Stream imageStream, Rectangle rectangle)
        {
            using (XImage image = LoadImage(imageStream))
            {
                DrawImage(image, rectangle);
                AddTextLayer(hocr, image.PixelWidth, image.PixelHeight, rectangle);
            }
        }

        private void DrawImage(XImage image, Rectangle rectangle)
        {
            using (XGraphics graphics = XGraphics.FromPdfPage(_page))
            {
                graphics.DrawImage(image, rectangle.LLX, _page.Height.Point - rectangle.URY, rectangle.Width, rectangle.Height);
            }
        }

        /// <summary>JPEG goes in as it is; other formats are read by System.Drawing and go in as PNG.</summary>
        private static XImage LoadImage(Stream imageStream)
        {
            var data = new MemoryStream();
            imageStream.CopyTo(data);
            data.Position = 0;
            if (data.Length > 2 && data.GetBuffer()[0] == 0xFF && data.GetBuffer()[1] == 0xD8)
                return XImage.FromStream(data);

            var png = new MemoryStream();
            using (var bitmap = System.Drawing.Image.FromStream(data))
            {
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }

            png.Position = 0;
            return XImage.FromStream(png);
        }

        private void AddTextLayer(string hocr, int pixelWidth, int pixelHeight, Rectangle rectangle)
        {
            XDocument document;
            using (var reader = XmlReader.Create(new StringReader(hocr), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            {
                document = XDocument.Load(reader);
            }

            double scaleX = rectangle.Width / pixelWidth;
            double scaleY = rectangle.Height / pixelHeight;
            Encoding winAnsi = Encoding.GetEncoding(1252);
            var content = new StringBuilder();
            foreach (XElement word in document.Descendants().Where(e => HasClass(e, "ocrx_word")))
            {
                string text = word.Value.Trim();
                double[] box = GetBoundingBox(word);
                if (text.Length == 0 || box == null)
                    continue;

                double size = Math.Max((box[3] - box[1]) * scaleY, 1);
                double width = (box[2] - box[0]) * scaleX;
                double scaling = 100 * width / (text.Length * size * 0.5);
                content.AppendFormat(CultureInfo.InvariantCulture,
                    "BT 3 Tr {0} {1:0.###} Tf {2:0.###} Tz 1 0 0 1 {3:0.###} {4:0.###} Tm (",
                    OcrFontName, size, scaling, rectangle.LLX + box[0] * scaleX, rectangle.URY - box[3] * scaleY);
                foreach (byte b in winAnsi.GetBytes(text))
                {
                    if (b == '(' || b == ')' || b == '\\')
                        content.Append('\\');
                    content.Append(b < 0x80 ? ((char)b).ToString() : "\\" + System.Convert.ToString(b, 8));
                }

                content.Append(") Tj ET\n");
            }

            if (content.Length == 0)
                return;

            var font = new PdfDictionary(_pdf);
            font.Elements["/Type"] = new PdfName("/Font");
            font.Elements["/Subtype"] = new PdfName("/Type1");
            font.Elements["/BaseFont"] = new PdfName("/Helvetica");
            font.Elements["/Encoding"] = new PdfName("/WinAnsiEncoding");
            _pdf.Internals.AddObject(font);

            PdfDictionary fonts = _page.Resources.Elements.GetDictionary("/Font");
            if (fonts == null)
            {
                fonts = new PdfDictionary(_pdf);
                _page.Resources.Elements["/Font"] = fonts;
            }

            fonts.Elements[OcrFontName] = font.Reference;
            _page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes(content.ToString()));
        }

        private static bool HasClass(XElement element, string name)
        {
            var value = (string)element.Attribute("class");
            return value != null && value.Split(' ').Contains(name);
        }

        /// <summary>The "bbox x0 y0 x1 y1" of the title, in image pixels.</summary>
        private static double[] GetBoundingBox(XElement element)
        {
            var title = (string)element.Attribute("title") ?? string.Empty;
            foreach (string part in title.Split(';'))
            {
                string[] items = part.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length == 5 && items[0] == "bbox")
                    return items.Skip(1).Select(i => double.Parse(i, CultureInfo.InvariantCulture)).ToArray();
            }

            return null;
        }
    }
}
