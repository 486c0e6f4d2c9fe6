/*
 * Checks that CsppService's PDF text extraction reads the text that the task's extraction mode
 * asks for. The first test passes the mode through the composite activity XML and the preparation
 * settings parser, and gets visible text only. The second uses the default preparation settings
 * and gets the invisible word as well. Each test runs the service in process on PdfSupportTests'
 * hand-built PDF and disposes the service before asserting. Dispose removes the temporary folder
 * and the quit handle.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.ProcessingService.Core;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Xunit;

namespace Tests.ProcessingServiceCore
{
    public class PdfTextExtractionModeTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own randomly named
        /// temporary folder.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "053_" + Path.GetRandomFileName())).FullName;
        /// <summary>
        /// The service receives this handle, which starts unsignalled and resets itself after one
        /// wait succeeds.
        /// </summary>
        private readonly EventWaitHandle _quit = new EventWaitHandle(false, EventResetMode.AutoReset);

        public void Dispose()
        {
            _quit.Dispose();
            // The recursive delete also removes any files the service wrote into the folder.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ClassificationOfAPdfTakesTheTextThatTheProcessSettingsAskFor()
        {
            // The composite activity's settings as 025's ActivityWriter writes them for a
            // classification action of a process whose PDF text setting is "visible text only".
            var action = new RuntimeAction
            {
                ActionType = CpuServerActionType.SeparationClassificationCapture,
                SeparationClassificationCaptureActivitySettings = new SeparationClassificationRuntimeActivitySettings { PdfTextExtractionMode = ExtractionBehaviorType.VisibleTextOnly }
            };
            // Writing the settings to XML and parsing the RuntimeAction element back checks that
            // the extraction mode survives the serialized form, not just the object.
            string settingsXml = XmlConverter.ConvertToXml(new CompositeRuntimeActivitySettings { Actions = new RuntimeActionCollection { action } });
            // 042's composite activity hands each RuntimeAction element to the PDF preparation step.
            var settings = ActivitySettingsParser.ParsePdfPreparationSettings(XDocument.Parse(settingsXml).Descendants("RuntimeAction").Single().ToString());
            // The PDF goes to disk because this task names it by FilePath with DataType Pdf.
            string pdf = Path.Combine(_folder, "source.pdf");
            File.WriteAllBytes(pdf, Tests.PdfSupport.PdfSupportTests.MakePdf());

            EnhancementResult result;
            using (var service = new CsppService(_quit, _folder))
                result = service.ProcessImage(new EnhanceImageTask { FilePath = pdf, DataType = ProcessingDataType.Pdf, EnhancementType = ImageEnhancementType.PdfTextExtraction, PdfTextExtractionMode = settings.TextExtractionMode });

            // Assert.Single checks that there is exactly one page and returns it.
            var page = Assert.Single(result.Pages);
            // "Hidden" is absent because VisibleTextOnly leaves out the render-mode-3 run.
            Assert.Equal(new[] { "Hello", "World" }, page.PdfTextLines.SelectMany(l => l.Words).Select(w => w.Text).ToArray());
        }

        [Fact]
        public void APdfSentAsThePreparationStepSendsItGivesItsPagesAndText()
        {
            // 042's CSPPPrepareDocumentForExecution sends the source file's downloaded stream as Data,
            // with no path and no data type, under a process's default PDF settings.
            EnhancementResult result;
            // The task carries only the stream as Data, with no path and no data type, so the
            // service has to treat the bytes as a PDF by itself.
            using (Stream pdfStream = new MemoryStream(Tests.PdfSupport.PdfSupportTests.MakePdf()))
            using (var service = new CsppService(_quit, _folder))
                result = service.ProcessImage(new EnhanceImageTask { EnhancementType = ImageEnhancementType.PdfTextExtraction, Data = pdfStream, PdfTextExtractionMode = new PdfPreparationSettings().TextExtractionMode });

            var page = Assert.Single(result.Pages);
            // Under the default preparation settings the invisible run is read too, so "Hidden"
            // follows the visible words.
            Assert.Equal(new[] { "Hello", "World", "Hidden" }, page.PdfTextLines.SelectMany(l => l.Words).Select(w => w.Text).ToArray());
        }
    }
}
