/*
 * Builds a one-page PDF by hand and uses it to test PdfSupport. It checks rendering at a given
 * resolution and colour format, and word extraction with positions. It also checks that a flag
 * decides whether invisible text is read, that a character list makes extra word breaks, and that
 * non-PDF data fails. Each test opens the document from a memory stream through PdfDocumentFactory
 * and disposes it. MakePdf is also used as the source document by the processing-service tests.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Galtarix.CEBPM.PdfSupport;
using Xunit;

namespace Tests.PdfSupport
{
    public class PdfSupportTests
    {
        /// <summary>
        /// A one-page pdf, 200 x 100 points: a black square at the lower left, the visible words
        /// "Hello World" and the invisible (render mode 3) word "Hidden".
        /// </summary>
        internal static byte[] MakePdf()
        {
            // In PDF space the origin is the lower left corner. The square covers x and y from 10
            // to 40, and the two text runs start at (60,60) and (60,20). The operator 3 Tr makes
            // the second run invisible.
            const string content = "0 0 0 rg 10 10 30 30 re f BT /F1 12 Tf 60 60 Td (Hello World) Tj ET BT 3 Tr /F1 12 Tf 60 20 Td (Hidden) Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            // Objects are numbered from 1 in array order, so the references 2 0 R, 4 0 R and 5 0 R
            // point to the second, fourth and fifth array entries.
            for (int i = 0; i < objects.Length; i++)
            {
                // Each offset is the position of the object's "n 0 obj" header. StringBuilder
                // length equals the byte count only because every character here is ASCII.
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // The cross-reference table has one entry per object plus the free entry 0. Each entry
            // is exactly 20 bytes: ten offset digits, a space, five generation digits, a space,
            // the type letter, a space and a newline.
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            // startxref gives the position where "xref" begins, which was recorded before the
            // table was appended.
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        [Fact]
        public void RendersPageAtRequestedResolution()
        {
            using (var document = PdfDocumentFactory.OpenDocument(new MemoryStream(MakePdf())))
            {
                var page = document.Pages.Single();
                Assert.Equal(200, page.Width);
                Assert.Equal(100, page.Height);

                // 144 dpi is twice the 72 points per inch of PDF space, so the 200 x 100 point
                // page becomes 400 x 200 pixels.
                using (Bitmap bitmap = page.Draw(144, 144))
                {
                    Assert.Equal(400, bitmap.Width);
                    Assert.Equal(200, bitmap.Height);
                    // Pixel rows count from the top. Pixel (50,150) at 144 dpi is point x 25, 75
                    // down, which is 25 up from the bottom and inside the square's 10 to 40 range.
                    Assert.True(bitmap.GetPixel(50, 150).GetBrightness() < 0.2f);
                    // Pixel (390,190) is point x 195, 5 up from the bottom, a corner with nothing
                    // drawn.
                    Assert.True(bitmap.GetPixel(390, 190).GetBrightness() > 0.9f);
                }

                using (Bitmap gray = page.Draw(72, 72, ColorFormat.Gray8Bpp))
                {
                    Assert.Equal(System.Drawing.Imaging.PixelFormat.Format8bppIndexed, gray.PixelFormat);
                    // At 72 dpi one pixel equals one point, so (25,75) is again inside the square,
                    // 25 up from the bottom.
                    Assert.True(gray.GetPixel(25, 75).GetBrightness() < 0.2f);
                    // Point x 190, 90 up from the bottom, lies right of and above both text runs.
                    Assert.True(gray.GetPixel(190, 10).GetBrightness() > 0.9f);
                }
            }
        }

        [Fact]
        public void ExtractsWordsAsLinesWithPositions()
        {
            // The flag set to true leaves out the render-mode-3 word, so a single line comes back.
            // The empty array adds no extra break characters.
            using (var document = PdfDocumentFactory.OpenDocument(new MemoryStream(MakePdf()), true, new char[0]))
            {
                // At 72 dpi the returned positions equal points, measured from the top left
                // corner.
                var line = document.Pages[0].ExtractTextLines(72, 72).Single();
                Assert.Equal(new[] { "Hello", "World" }, line.Words.Select(w => w.Text).ToArray());
                var hello = line.Words.First();
                Assert.InRange(hello.Left, 58, 62);
                // The baseline is 60 up from the bottom, which is 40 down on a 100-point page. The
                // 12-point glyphs rise above it, so the word's top falls between 25 and 40.
                Assert.InRange(hello.Top, 25, 40);
                // The second word starts after the end of the first, so the space between them is
                // not counted in either word.
                Assert.True(line.Words.Last().Left > hello.Left + hello.Width);
            }
        }

        [Fact]
        public void InvisibleTextIsReadOnlyWhenNotIgnored()
        {
            // Here the flag is false, so the invisible run is read too, and 'o' is an extra break
            // character.
            using (var document = PdfDocumentFactory.OpenDocument(new MemoryStream(MakePdf()), string.Empty, false, new[] { 'o' }))
            {
                var words = document.Pages[0].ExtractTextLines().SelectMany(l => l.Words).Select(w => w.Text).ToArray();
                // A break at 'o' drops the letter: "Hello" becomes "Hell", and "World" becomes "W"
                // and "rld". "Hidden" has no 'o', and its line comes after the visible one.
                Assert.Equal(new[] { "Hell", "W", "rld", "Hidden" }, words);
            }
        }

        [Fact]
        public void WrongPasswordOrDataFailsWithPdfLibraryException()
        {
            // Bytes that are not a PDF surface as PdfLibraryException.
            Assert.Throws<PdfLibraryException>(() => PdfDocumentFactory.OpenDocument(new MemoryStream(Encoding.ASCII.GetBytes("not a pdf"))));
        }
    }
}
