/*
 * Checks two PdfCreator rules from the outside. A page list that mixes pages with and without hOCR
 * files is refused. A PDF/A-3u build with an attachment writes the PDF/A identification metadata
 * and the embedded file into the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Galtarix.CEBPM.PdfCreator;
using Xunit;

namespace Tests.PdfCreatorTests
{
    public class PdfCreatorTests
    {
        [Fact]
        public void PagesMustAllHaveHocrOrNone()
        {
            // The first page names an hOCR file and the second does not, and the constructor
            // refuses that mix.
            var pages = new List<PageData> { new PageData("a.png", "a.hocr"), new PageData("b.png") };
            Assert.Throws<ArgumentException>(() => new PdfCreator(pages));
        }

        [Fact]
        public void PdfA3uWithAttachmentCarriesIdentificationAndFile()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "051_" + Path.GetRandomFileName())).FullName;
            string image = Tests.PdfGenerator.PdfGeneratorTests.MakePage(folder);
            string attachment = Path.Combine(folder, "data.xml");
            File.WriteAllText(attachment, "<invoice/>");

            var output = new MemoryStream();
            new PdfCreator(new List<PageData> { new PageData(image) }).Build(output,
                new BuildOptions { Compliance = PdfACompliance.Level3U, EmbeddedFiles = new List<string> { attachment } });

            // A single-byte code page turns each output byte into one character, so the ASCII
            // markers below can be searched for as plain strings even though the PDF holds binary
            // streams.
            string pdf = Encoding.GetEncoding(1252).GetString(output.ToArray());
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains("<pdfaid:part>3</pdfaid:part>", pdf);
            Assert.Contains("<pdfaid:conformance>U</pdfaid:conformance>", pdf);
            // Spaces are stripped so the check holds whether or not the writer puts a space
            // between the key and its value.
            Assert.Contains("/AFRelationship/Supplement", pdf.Replace(" ", string.Empty));
            // The attachment's file name appears as a PDF literal string, which is written inside
            // parentheses.
            Assert.Contains("(data.xml)", pdf);
        }
    }
}
