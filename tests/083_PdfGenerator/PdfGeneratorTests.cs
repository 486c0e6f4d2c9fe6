/*
 * Runs the PdfGenerator executable on a one-page scan and checks the PDF it writes. MakePage draws
 * a 300 x 150 pixel JPEG with a black box and writes an hOCR file that places the word Invoice
 * over that box. The test passes both through a pages JSON file alongside build options, then
 * opens the output to check the page size, the position of the text layer's word and the rendered
 * image. A second test checks the usage failure.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.PdfSupport;
using Tests.Common;
using Xunit;

namespace Tests.PdfGenerator
{
    public class PdfGeneratorTests
    {
        /// <summary>A 300 x 150 pixel page at 150 dpi with a black box where the hOCR puts "Invoice".</summary>
        internal static string MakePage(string folder)
        {
            string image = Path.Combine(folder, "page.jpg");
            using (var bitmap = new Bitmap(300, 150))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // The box spans x 20 to 120 and y 20 to 50, matching the hOCR bbox 20 20 120
                    // 50.
                    graphics.FillRectangle(Brushes.Black, 20, 20, 100, 30);
                }

                bitmap.Save(image, ImageFormat.Jpeg);
            }

            // Mono's System.Drawing writes no resolution, so the JFIF header gets 150 dpi here.
            byte[] jpeg = File.ReadAllBytes(image);
            // Offsets 13 to 17 of the JFIF APP0 segment hold the unit byte followed by two 16-bit
            // big-endian densities, and each density is set to 150.
            jpeg[13] = 1;
            jpeg[14] = 0;
            jpeg[15] = 150;
            jpeg[16] = 0;
            jpeg[17] = 150;
            File.WriteAllBytes(image, jpeg);

            File.WriteAllText(Path.Combine(folder, "page.hocr"),
                "<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><div class=\"ocr_page\" title=\"bbox 0 0 300 150\">" +
                "<span class=\"ocrx_word\" title=\"bbox 20 20 120 50; x_wconf 96\">Invoice</span></div></body></html>");
            return image;
        }

        [Fact]
        public void BuildsSearchablePdfFromImageAndHocr()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "083_" + Path.GetRandomFileName())).FullName;
            string image = MakePage(folder);
            File.WriteAllText(Path.Combine(folder, "pages.json"),
                "[{\"ImageFilePath\":\"" + image + "\",\"HOcrFilePath\":\"" + Path.Combine(folder, "page.hocr") + "\"}]");
            File.WriteAllText(Path.Combine(folder, "options.json"), "{\"Version\":4,\"Info\":{\"Title\":\"Scan\"}}");
            string output = Path.Combine(folder, "out.pdf");

            // Arguments are Name=value pairs separated by spaces, and the log is shown when the
            // exit code isn't 0.
            int exitCode = ProgramRunner.Run(ProgramRunner.Exe("083_PdfGenerator", "PdfGenerator"),
                "BuildOptions=" + Path.Combine(folder, "options.json") + " Pages=" + Path.Combine(folder, "pages.json") + " OutputFile=" + output,
                out string log);

            Assert.True(exitCode == 0, log);
            using (var document = PdfDocumentFactory.OpenDocument(File.OpenRead(output), string.Empty, false, new char[0]))
            {
                var page = document.Pages.Single();
                // At 150 dpi, 300 pixels are 2 inches, or 144 points, and 150 pixels are 1 inch,
                // or 72 points.
                Assert.Equal(144, page.Width);
                Assert.Equal(72, page.Height);
                // Text is read at 150 dpi so that positions come back in the image's pixels,
                // putting the left edge near 20.
                var word = page.ExtractTextLines(150, 150).Single().Words.Single();
                Assert.Equal("Invoice", word.Text);
                Assert.InRange(word.Left, 15, 25);
                // At 150 dpi, pixel 60,35 lies inside the black box, so a dark value shows that
                // the image layer was kept.
                using (var bitmap = page.Draw(150, 150))
                    Assert.True(bitmap.GetPixel(60, 35).GetBrightness() < 0.2f);
            }

            // Opened with the third argument true, the same file yields no text lines.
            using (var document = PdfDocumentFactory.OpenDocument(File.OpenRead(output), string.Empty, true, new char[0]))
                Assert.Empty(document.Pages[0].ExtractTextLines());
        }

        [Fact]
        public void MissingArgumentsFail()
        {
            // Without BuildOptions and Pages, the program exits with 1 and writes its usage text.
            int exitCode = ProgramRunner.Run(ProgramRunner.Exe("083_PdfGenerator", "PdfGenerator"), "OutputFile=x.pdf", out string log);
            Assert.Equal(1, exitCode);
            Assert.Contains("Incorrect usage", log);
        }
    }
}
