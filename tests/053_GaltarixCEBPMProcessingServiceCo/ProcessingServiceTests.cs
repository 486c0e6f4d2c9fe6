/*
 * Calls each CsppService operation in process on small generated inputs. It covers barcode
 * reading, enhancement with blank-page detection, text rendering, data-type checking, image
 * quality analysis, PDF split and merge, PDF creation, profile loading and host exit. The
 * constructor builds one service per test over a fresh temporary folder. Dispose releases the
 * service before the quit handle and the folder. The Page helper writes the 200 x 100 pixel, 100
 * dpi PNGs that several tests use as input images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ProcessingService.Core;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;
using PdfMetadata = Galtarix.CEBPM.ProcessingService.Interfaces.PdfMetadata;
using ZXing;

namespace Tests.ProcessingServiceCore
{
    /// <summary>
    /// The operations of the processing service as its host serves them (the named-pipe channel to
    /// the transformation server is Windows only, so they are called in process).
    /// </summary>
    public class ProcessingServiceTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, deleted with its contents in Dispose.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "053_" + Path.GetRandomFileName())).FullName;
        private readonly EventWaitHandle _quit = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// Built over the shared handle and folder, and disposed first in Dispose, before the
        /// folder is deleted.
        /// </summary>
        private readonly CsppService _service;

        public ProcessingServiceTests()
        {
            _service = new CsppService(_quit, _folder);
        }

        public void Dispose()
        {
            _service.Dispose();
            _quit.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DetectBarcodeReadsTheCode128OfAnImage()
        {
            // The 20-pixel margin leaves a blank zone around the bars on the 400 x 120 image.
            var writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128, Options = { Width = 400, Height = 120, Margin = 20 } };
            string image = Path.Combine(_folder, "barcode.png");
            using (var bitmap = writer.Write("CSPP-0042"))
                bitmap.Save(image, ImageFormat.Png);

            // The collection initializer adds Code128 to the task's existing BarcodeTypes, so
            // Code128 is the only type asked for.
            var result = _service.DetectBarcode(new BarcodeDetectionTask { FilePath = image, BarcodeTypes = { BarcodeType.Code128 } });

            var barcode = Assert.Single(result.Barcodes);
            Assert.Equal("CSPP-0042", barcode.Value);
            Assert.Equal(BarcodeType.Code128, barcode.Type);
            // No patch codes were asked for, and Patchcodes comes back null rather than an empty
            // collection.
            Assert.Null(result.Patchcodes);
        }

        [Fact]
        public void ProcessImageBinarizesAndSavesAnImageAndTellsABlankPage()
        {
            // Both pages are white and 200 x 100 pixels; only the first has the black rectangle.
            string image = Page(Color.White, withContent: true);
            string blank = Page(Color.White, withContent: false);
            // The profile sets 100 dpi and a black-and-white result, and turns on enhancement and
            // blank-page discarding.
            const string profile = "<Profile><Resolution>100</Resolution><ResultPixelType>BlackWhite</ResultPixelType>" +
                                   "<ImageEnhancementSettings>true</ImageEnhancementSettings><DiscardBlankPages>true</DiscardBlankPages></Profile>";

            // The input resolution of 100 matches the PNGs' SetResolution, and the profile also
            // asks for 100 dpi, so no rescaling is expected.
            var page = _service.ProcessImage(new EnhanceImageTask { FilePath = image, DataType = ProcessingDataType.XImage, EnhancementType = ImageEnhancementType.SingleImage, EnhancementProfile = profile, InputPageHorizontalResolution = 100, InputPageVerticalResolution = 100 }).Pages.Single();
            var blankPage = _service.ProcessImage(new EnhanceImageTask { FilePath = blank, DataType = ProcessingDataType.XImage, EnhancementType = ImageEnhancementType.SingleImage, EnhancementProfile = profile, InputPageHorizontalResolution = 100, InputPageVerticalResolution = 100 }).Pages.Single();

            Assert.False(page.IsBlankPage);
            Assert.True(blankPage.IsBlankPage);
            // 200 x 100 pixels in and out, so the page kept its size at the same resolution.
            Assert.Equal(new[] { 200, 100 }, new[] { page.Width, page.Height });
            // A colour depth of 1 shows that the saved file is bilevel, as ResultPixelType
            // BlackWhite asked.
            using (var saved = new ImageFile(File.OpenRead(page.FilePath)))
                Assert.Equal(1, saved.ColorDepth);
        }

        [Fact]
        public void ProcessImageRendersATextDocumentIntoPagesWithItsTextLines()
        {
            string text = Path.Combine(_folder, "letter.txt");
            // Two short lines, which fit on one page.
            File.WriteAllText(text, "Invoice 12345\nTotal due 99.50\n");

            var result = _service.ProcessImage(new EnhanceImageTask
            {
                FilePath = text,
                DataType = ProcessingDataType.Text,
                EnhancementType = ImageEnhancementType.MultiPageDocumentSplit,
                EnhancementProfile = "<Profile><Resolution>100</Resolution><ResultPixelType>Color</ResultPixelType><PaperSize>Inches85X11</PaperSize></Profile>",
                PdfTextExtractionMode = PdfTextExtractionMode.Disabled
            });

            var page = Assert.Single(result.Pages);
            Assert.True(File.Exists(page.FilePath));
            // 8.5 x 11 inch paper at the profile's 100 dpi gives 850 x 1100 pixels.
            Assert.Equal(new[] { 850, 1100 }, new[] { page.Width, page.Height });
            // The text lines are present even though the task's PDF extraction mode is Disabled.
            Assert.Contains("Invoice", page.PdfTextLines.SelectMany(l => l.Words).Select(w => w.Text));
        }

        [Fact]
        public void ProcessImageRejectsABinaryFileGivenAsText()
        {
            string binary = Path.Combine(_folder, "data.txt");
            // Zero and control bytes are not text, and the service rejects them with
            // InvalidDataTypeException.
            File.WriteAllBytes(binary, new byte[] { 1, 0, 2, 0, 3 });

            Assert.Throws<InvalidDataTypeException>(() => _service.ProcessImage(new EnhanceImageTask
            {
                FilePath = binary, DataType = ProcessingDataType.Text, EnhancementType = ImageEnhancementType.MultiPageDocument
            }));
        }

        [Fact]
        public void AnalyseImageQualityFindsADarkImageUndersaturated()
        {
            // The oversaturation thresholds keep their defaults: a grey page is not too bright.
            var settings = new ImageQualityAnalysisActivitySettings
            {
                BlurThreshold = 0, BlurPercentThreshold = 100,
                UnderSaturationThreshold = 40, UnderSaturationPercentThreshold = 50
            };

            // On the dark page every background pixel is at 10, below the threshold of 40, well
            // over the 50 percent limit. On the grey page only the 60 x 40 black rectangle is
            // dark, which is 12 percent of 200 x 100 pixels.
            var dark = _service.AnalyseImageQuality(new ImageQualityTask { Filepath = Page(Color.FromArgb(10, 10, 10), true), ImageQualityAnalysisActivitySettings = settings });
            var good = _service.AnalyseImageQuality(new ImageQualityTask { Filepath = Page(Color.FromArgb(128, 128, 128), true), ImageQualityAnalysisActivitySettings = settings });

            // 2 is the code expected for the undersaturated page, and 0 is the code expected for
            // the acceptable one.
            Assert.Equal(2, dark.ErrorCode);
            Assert.Equal(0, good.ErrorCode);
        }

        [Fact]
        public void SplitPdfAndMergePdfsGiveThePagesBackInOrderAndTurned()
        {
            string source = Path.Combine(_folder, "two.pdf");
            using (var pdf = new PdfDocument())
            {
                // The widths of 300 and 400 points tell the two pages apart after the merge.
                pdf.AddPage().Width = 300;
                pdf.AddPage().Width = 400;
                pdf.Save(source);
            }

            var pages = _service.SplitPdf(source, _folder, null);
            string merged = Path.Combine(_folder, "merged.pdf");
            // The pages are handed over in reverse index order, each turned 180 degrees, so the
            // merged file should hold the 400-point page first.
            _service.MergePdfs(pages.OrderByDescending(p => p.Index).Select(p => (p.FilePath, ImageRotation.Rotate180)).ToArray(), merged, new PdfMetadata { Title = "Merged" });

            // Split numbers pages from 0 in source order.
            Assert.Equal(new[] { 0, 1 }, pages.Select(p => p.Index));
            using (var result = PdfReader.Open(merged, PdfDocumentOpenMode.Import))
            {
                // The widths come back in the order given, which shows the merge kept the caller's
                // order rather than re-sorting.
                Assert.Equal(new[] { 400, 300 }, result.Pages.Cast<PdfPage>().Select(p => (int)p.Width.Point));
                // Every merged page carries the 180-degree rotation.
                Assert.All(result.Pages.Cast<PdfPage>(), p => Assert.Equal(180, p.Rotate));
                Assert.Equal("Merged", result.Info.Title);
            }
        }

        [Fact]
        public void PdfCreateWritesAPageForEachImage()
        {
            string output = Path.Combine(_folder, "created.pdf");

            // Two images, each with a null second item, with optimization settings and the Author
            // metadata.
            _service.PdfCreate(new[] { (Page(Color.White, true), (string)null), (Page(Color.White, true), (string)null) }, output, 0, 0,
                new OptimizationSettings { MaximumResolution = 300, ImageQuality = 80 }, false, new PdfMetadata { Author = "CSPP" }, new List<string>());

            using (var result = PdfReader.Open(output, PdfDocumentOpenMode.Import))
            {
                // One page for each image passed in.
                Assert.Equal(2, result.PageCount);
                Assert.Equal("CSPP", result.Info.Author);
            }
        }

        [Fact]
        public void AProfileWithAnUnreadableSettingAndNoPaperSizeKeepsTheDefaults()
        {
            // "high" is not a number and "yes" is not read as a boolean, and there is no PaperSize
            // element.
            var profile = EnhancementProfile.Load(XElement.Parse("<Profile><Resolution>high</Resolution><Deskew>yes</Deskew></Profile>"));

            // Each setting that cannot be read keeps its default: 300 dpi, no deskew, and page
            // size "Default".
            Assert.Equal(300, profile.Dpi);
            Assert.False(profile.DoDeskew);
            Assert.Equal("Default", profile.PageSize);
        }

        [Fact]
        public void ExitHostProcessReleasesTheHost()
        {
            _service.ExitHostProcess();

            // WaitOne(0) returns at once. It is true only if ExitHostProcess set the handle, and
            // the auto-reset handle clears again after this wait.
            Assert.True(_quit.WaitOne(0));
        }

        private string Page(Color background, bool withContent)
        {
            // A Guid name keeps two pages made in the same test from overwriting each other.
            string path = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(200, 100))
            {
                // 100 dpi matches the input resolution the enhancement test passes.
                bitmap.SetResolution(100, 100);
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(background);
                    // The rectangle at (20,20), 60 x 40 pixels, covers 12 percent of the page.
                    if (withContent)
                        g.FillRectangle(Brushes.Black, 20, 20, 60, 40);
                }

                bitmap.Save(path, ImageFormat.Png);
            }

            return path;
        }
    }
}
