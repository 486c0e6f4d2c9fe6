using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Galtarix.Common.ImageProcessing.PDF
{
    /// <summary>
    /// Writes images into a PDF, one page per image frame (each as a JPEG, page size from the
    /// image's resolution).
    /// </summary>
    public class ImageOnlyPdfGenerator
    {
        public void CreatePdf(IList<Stream> images, Stream output, bool grayscale)
        {
            var pages = new List<KeyValuePair<byte[], Size>>();
            var sizes = new List<SizeF>();
            foreach (var input in images)
            {
                using (var image = Image.FromStream(input))
                {
                    var dimension = new FrameDimension(image.FrameDimensionsList[0]);
                    for (int frame = 0; frame < image.GetFrameCount(dimension); frame++)
                    {
                        image.SelectActiveFrame(dimension, frame);
                        using (var copy = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
                        using (var jpeg = new MemoryStream())
                        {
                            using (var graphics = Graphics.FromImage(copy))
                            {
                                graphics.Clear(Color.White);
                                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                            }
                            copy.Save(jpeg, ImageFormat.Jpeg);
                            pages.Add(new KeyValuePair<byte[], Size>(jpeg.ToArray(), copy.Size));
                        }
                        float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 72f;
                        float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 72f;
                        sizes.Add(new SizeF(image.Width * 72f / dpiX, image.Height * 72f / dpiY));
                    }
                }
            }

            var offsets = new List<long>();
            var writer = new PdfWriter(output);
            writer.Write("%PDF-1.4\n");
            int count = pages.Count;
            offsets.Add(writer.Position);
            writer.Write("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
            offsets.Add(writer.Position);
            var kids = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                kids.AppendFormat("{0} 0 R ", 3 + 3 * i);
            }
            writer.Write("2 0 obj\n<< /Type /Pages /Kids [" + kids + "] /Count " + count + " >>\nendobj\n");
            for (int i = 0; i < count; i++)
            {
                int page = 3 + 3 * i;
                string w = sizes[i].Width.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                string h = sizes[i].Height.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                string content = "q " + w + " 0 0 " + h + " 0 0 cm /Im0 Do Q";
                offsets.Add(writer.Position);
                writer.Write(page + " 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + w + " " + h + "] /Resources << /XObject << /Im0 " + (page + 1) + " 0 R >> >> /Contents " + (page + 2) + " 0 R >>\nendobj\n");
                offsets.Add(writer.Position);
                writer.Write((page + 1) + " 0 obj\n<< /Type /XObject /Subtype /Image /Width " + pages[i].Value.Width + " /Height " + pages[i].Value.Height +
                             " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + pages[i].Key.Length + " >>\nstream\n");
                writer.Write(pages[i].Key);
                writer.Write("\nendstream\nendobj\n");
                offsets.Add(writer.Position);
                writer.Write((page + 2) + " 0 obj\n<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream\nendobj\n");
            }

            long xref = writer.Position;
            var table = new StringBuilder("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                table.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
            }
            table.Append("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            writer.Write(table.ToString());
        }

        private sealed class PdfWriter
        {
            private readonly Stream _stream;

            public PdfWriter(Stream stream)
            {
                _stream = stream;
            }

            public long Position { get; private set; }

            public void Write(string text)
            {
                Write(Encoding.ASCII.GetBytes(text));
            }

            public void Write(byte[] data)
            {
                _stream.Write(data, 0, data.Length);
                Position += data.Length;
            }
        }
    }
}
