/*
 * Tests the document conversion service: converting text to PDF, extracting zip archives and PDF
 * portfolios, joining PDFs and signalling the host to quit. Each test instance creates its own
 * temp folder and a service built on an auto-reset event. Dispose disposes the service, restores
 * the current directory and deletes the folder. ConvertText writes a text file into the folder,
 * converts it and returns the full path of the PDF, so later steps can read or join it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using Galtarix.CEBPM.DocumentConversionService.Core;
using Galtarix.CEBPM.DocumentConversionService.Interfaces;
using Xunit;

namespace Tests.DocumentConversionService
{
    /// <summary>
    /// Loading the converter makes its folder the current directory, so these tests run alone.
    /// </summary>
    [CollectionDefinition("DocConvService", DisableParallelization = true)]
    public class DocConvServiceCollection
    {
    }

    /// <summary>
    /// The service loads the document converter stand-in installed beside the library (DocConvServer/).
    /// </summary>
    [Collection("DocConvService")]
    public class DocConvServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "docconv-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Taken when the instance is built and written back in Dispose.
        /// </summary>
        private readonly string _currentDirectory = Environment.CurrentDirectory;
        /// <summary>
        /// It starts unsignalled, so a true WaitOne(0) can only come from the service. Auto-reset
        /// means that wait also consumes the signal.
        /// </summary>
        private readonly EventWaitHandle _quit = new EventWaitHandle(false, EventResetMode.AutoReset);
        private readonly DocConvService _service;

        public DocConvServiceTests()
        {
            Directory.CreateDirectory(_folder);
            _service = new DocConvService(_quit);
        }

        public void Dispose()
        {
            // The service is disposed before the current directory is restored and the folder is
            // deleted.
            _service.Dispose();
            Environment.CurrentDirectory = _currentDirectory;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ConvertWritesThePdfIntoTheOutputFolder()
        {
            var source = Path.Combine(_folder, "upload.tmp");
            File.WriteAllText(source, "Invoice 42\nTotal 10.00");

            // The result is named after OriginalFilename with a .pdf extension, so "invoice.txt"
            // gives "invoice.pdf" although the source file is upload.tmp.
            var result = _service.Convert(new ConvertDocumentTask
            {
                ConvertTo = ConvertTo.Pdf, SourceFilename = source, OriginalFilename = "invoice.txt", OutputFolder = _folder, MaxWaitingTime = 60000
            });

            Assert.Equal("invoice.pdf", result.ResultFilename);
            // PdfPig numbers pages from 1, so GetPage(1) is the first page.
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(Path.Combine(_folder, result.ResultFilename)))
                Assert.Contains("Invoice 42", pdf.GetPage(1).Text);
        }

        [Fact]
        public void ConvertKeepsTheUmlautsAndTheEuroSignOfAText()
        {
            // File.WriteAllText writes UTF-8 without a byte order mark by default. The umlauts, ß
            // and the euro sign must come out of the PDF unchanged.
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(ConvertText("Müller, Größen, 1.234,56 €")))
                Assert.Contains("Müller, Größen, 1.234,56 €", pdf.GetPage(1).Text);
        }

        [Fact]
        public void ExtractMovesEachFileOfTheArchiveOut()
        {
            var zip = Path.Combine(_folder, "in.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry("docs/a.txt").Open()))
                writer.Write("a");

            var result = _service.Extract(new ExtractArchiveTask { SourceFilename = zip, OutputFolder = _folder, IsZip = true });

            // "docs/a.txt".Substring(5) is "a.txt", so the internal name drops the archive's
            // folder. FileName names the file in the output folder that holds "a".
            Assert.Equal("docs/a.txt".Substring(5), result.FileResults[0].InternalFileName);
            Assert.Equal("a", File.ReadAllText(Path.Combine(_folder, result.FileResults[0].FileName)));
        }

        [Fact]
        public void ExtractOfAPdfThatIsNoPortfolioSaysSo()
        {
            var pdf = ConvertText("plain");

            // Without IsZip the source is treated as a PDF. A plain PDF is reported through
            // NotPdfPortfolio with no file results.
            var result = _service.Extract(new ExtractArchiveTask { SourceFilename = pdf, OutputFolder = _folder });

            Assert.True(result.NotPdfPortfolio);
            Assert.Null(result.FileResults);
        }

        [Fact]
        public void ConcatPdfsJoinsThePages()
        {
            var first = Path.GetFileName(ConvertText("one"));
            var second = Path.GetFileName(ConvertText("two"));

            // SourceFilenames are bare names resolved against InputFolder, which is why
            // ConvertText's full paths are cut down with GetFileName.
            var result = _service.ConcatPdfs(new ConcatPdfsTask { InputFolder = _folder, SourceFilenames = new[] { first, second }, OutputFolder = _folder });

            // ResultFilename is opened as it stands, not joined with the output folder as
            // Convert's result is. "/Count 2" is the page count of the joined file's page tree.
            var text = Encoding.ASCII.GetString(File.ReadAllBytes(result.ResultFilename));
            Assert.Contains("/Count 2", text);
        }

        [Fact]
        public void ExitHostProcessSignalsTheHost()
        {
            _service.ExitHostProcess();

            Assert.True(_quit.WaitOne(0));
        }

        private string ConvertText(string text)
        {
            var source = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(source, text);
            // No MaxWaitingTime is set here, unlike the first conversion test.
            var result = _service.Convert(new ConvertDocumentTask { ConvertTo = ConvertTo.Pdf, SourceFilename = source, OriginalFilename = Path.GetFileName(source), OutputFolder = _folder });
            return Path.Combine(_folder, result.ResultFilename);
        }
    }
}
