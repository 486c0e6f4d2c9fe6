using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture.Scanning;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Core;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.ProcessingService.Core;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Galtarix.CEBPM.ProcessingService.Interfaces.ErrorHandling;
using HarmonyLib;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;
using ZXing;

namespace Tests.CPUServerCore
{
    /// <summary>
    /// The tasks the server's document executions build once past their licence check reach the
    /// processing service across its contract: the pool's slot starts its host program and
    /// connects when the host says it is up. The host is 036's (a service host of the processing
    /// service on the slot's address) with net.tcp in place of its named pipe, which Mono lacks;
    /// the serializer is the same.
    /// </summary>
    public partial class CPUServerCoreTests
    {
        [Fact]
        public void PdfsGoToTheProcessingServiceAcrossTheContractAndComeBackWithTheirPagesAndVisibleText()
        {
            var mode = ActivitySettingsParser.ParsePdfPreparationSettings("<RuntimeAction><PdfTextExtractionMode>VisibleTextOnly</PdfTextExtractionMode></RuntimeAction>").TextExtractionMode;
            foreach (int count in new[] { 1, 3 })
            {
                // As CSPPPrepareDocumentForExecution builds it after its licence check.
                var pages = Processed(new EnhanceImageTask { EnhancementType = ImageEnhancementType.PdfTextExtraction, Data = new MemoryStream(Pages(count)), PdfTextExtractionMode = mode }).Pages;
                Assert.Equal(Enumerable.Repeat("Hello World", count), pages.Select(p => string.Join(" ", p.PdfTextLines.SelectMany(l => l.Words).Select(w => w.Text))));
            }
        }

        [Fact]
        public void AFileThatIsNoPdfIsRefusedAsInvalidData()
        {
            // CSPPPrepareDocumentForExecution rejects the document or marks it invalid on this fault.
            var fault = Assert.Throws<FaultException<InvalidDataTypeFault>>(() => Processed(new EnhanceImageTask { EnhancementType = ImageEnhancementType.PdfTextExtraction, Data = new MemoryStream(Encoding.ASCII.GetBytes("no PDF")) }));
            Assert.Contains("%PDF", fault.Message);
        }

        [Fact]
        public void ScansGoThroughImageProcessingWithEnhancementOffAndOnAndComeBackSized()
        {
            var blank = Sheet(false);
            foreach (bool enhancement in new[] { false, true })
            {
                // The profile as 025 writes it into the action; the task as CSPPImageEnhancementDocumentExecution builds it after its licence check.
                var settings = ActivitySettingsParser.ParseImageProcessingSettings(XmlConverter.ConvertToXml(new ScanVrsProfile { ImageEnhancementSettings = enhancement, DiscardBlankPages = true }));
                Assert.Equal(enhancement, settings.ImageEnhancementEnabled);
                // As CompositeActivityExecution.EnableBarcodeDetection sets them for a separation on Code 128.
                settings.AdditionallyDetectBarcodes = true;
                settings.BarcodeTypesToDetect = new Collection<BarcodeType> { BarcodeType.Code128 };
                foreach (var image in new[] { Sheet(true), blank })
                {
                    var page = Processed(new EnhanceImageTask { EnhancementType = ImageEnhancementType.SingleImageResize, Data = new MemoryStream(image), EnhancementProfile = settings.ImageEnhancementEnabled ? settings.ScanVrsProfile : null,
                        BarcodeTypes = settings.AdditionallyDetectBarcodes && settings.BarcodeTypesToDetect != null ? settings.BarcodeTypesToDetect.ToList() : new List<BarcodeType>(), InputPageHorizontalResolution = 100, InputPageVerticalResolution = 100, PdfTextExtractionMode = settings.PdfTextExtractionMode }).Pages.Single();
                    Assert.Equal(new[] { 400, 200, 100 }, new[] { page.Width, page.Height, (int)page.HorizontalResolution });
                    Assert.Equal(enhancement && image == blank, page.IsBlankPage);
                    Assert.Equal(image == blank ? new string[0] : new[] { "CSPP-0042" }, (page.Barcodes ?? new BarcodeInfo[0]).Select(b => b.Value));
                }
            }
        }

        /// <summary>The task goes to a slot of 042's processing service pool.</summary>
        private EnhancementResult Processed(EnhanceImageTask task)
        {
            Singleton<TenantFileSystem>.Instance.Initialize(_folder);
            NetTcpProcessingHost.Install(Path.Combine(_folder, "host.exe"));
            using (var pool = new ProcessingServicePool(1, Path.Combine(_folder, "host.exe")))
                return ((ProcessingServiceProcess)pool.Process).ProcessImageEnhancementTask(task);
        }

        private static byte[] Pages(int count)
        {
            using (var output = new PdfDocument())
            {
                for (int i = 0; i < count; i++)
                    using (var input = PdfReader.Open(new MemoryStream(Tests.PdfSupport.PdfSupportTests.MakePdf()), PdfDocumentOpenMode.Import))
                        output.AddPage(input.Pages[0]);
                var stream = new MemoryStream();
                output.Save(stream, false);
                return stream.ToArray();
            }
        }

        /// <summary>A scanned page of 4 x 2 inches at 100 dpi, blank or with a Code 128 barcode.</summary>
        private static byte[] Sheet(bool marked)
        {
            using (var bitmap = new Bitmap(400, 200))
            {
                bitmap.SetResolution(100, 100);
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    if (marked)
                        g.DrawImage(new BarcodeWriter { Format = BarcodeFormat.CODE_128, Options = { Width = 360, Height = 120, Margin = 10 } }.Write("CSPP-0042"), 20, 40);
                }

                var stream = new MemoryStream();
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 036's host on net.tcp: the slot's process is a program that waits; the processing
        /// service it would host is hosted here on the slot's address, and the start event is set
        /// as 036 sets it once its service host is open.
        /// </summary>
        private static class NetTcpProcessingHost
        {
            private const string PipePrefix = "net.pipe://localhost/processingService-";
            private static readonly Dictionary<string, Uri> Addresses = new Dictionary<string, Uri>();
            private static bool _installed;

            /// <summary>As 036's and 043's processingServiceBinding.</summary>
            private static NetTcpBinding Binding => new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 104857600, SendTimeout = TimeSpan.FromMinutes(30), ReaderQuotas = { MaxArrayLength = 104857600 } };

            public static void Install(string exe)
            {
                File.WriteAllText(exe, "#!/bin/sh\nsleep 60\n");
                System.Diagnostics.Process.Start("chmod", "+x " + exe).WaitForExit();
                lock (Addresses)
                {
                    if (_installed)
                        return;
                    var harmony = new Harmony("Tests.CPUServerCore.ProcessingServiceHost");
                    harmony.Patch(typeof(Utilities).GetMethod("CreateSynchronizationMutex"), postfix: new HarmonyMethod(typeof(NetTcpProcessingHost).GetMethod(nameof(HostStarted), BindingFlags.NonPublic | BindingFlags.Static)));
                    harmony.Patch(typeof(ProcessingServiceProcess).GetMethod("CreateServiceChannelAndInitialize", BindingFlags.NonPublic | BindingFlags.Instance),
                        new HarmonyMethod(typeof(NetTcpProcessingHost).GetMethod(nameof(Connect), BindingFlags.NonPublic | BindingFlags.Static)));
                    _installed = true;
                }
            }

            private static void HostStarted(string name, EventWaitHandle __result)
            {
                if (!name.StartsWith(PipePrefix, StringComparison.Ordinal))
                    return;
                int port;
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                var address = new Uri("net.tcp://localhost:" + port + "/processingService-" + name.Substring(PipePrefix.Length));
                var host = new ServiceHost(new CsppService(new EventWaitHandle(false, EventResetMode.AutoReset), Singleton<TenantFileSystem>.Instance.TempCSPPFolder));
                // The fault behaviour, as 036's host adds it.
                if (!host.Description.Behaviors.Contains(typeof(ErrorHandlingBehaviorAttribute)))
                    host.Description.Behaviors.Add((ErrorHandlingBehaviorAttribute)Attribute.GetCustomAttribute(typeof(CsppService), typeof(ErrorHandlingBehaviorAttribute)));
                host.AddServiceEndpoint(typeof(ICSPPService), Binding, address);
                // Mono's WCF leaves the opening thread a transaction of its own as the ambient one (a TransactionScope
                // it never disposes, opened when a net.tcp host or channel factory opens); the thread keeps its own.
                var ambient = Transaction.Current;
                host.Open();
                Transaction.Current = ambient;
                lock (Addresses)
                    Addresses[name] = address;
                __result.Set();
            }

            private static bool Connect(ProcessInformation<ICSPPService> procInfo, ref ICSPPService __result)
            {
                var ambient = Transaction.Current;
                lock (Addresses)
                    __result = new ChannelFactory<ICSPPService>(Binding, new EndpointAddress(Addresses[procInfo.ConnectionPipeUrl])).CreateChannel();
                Transaction.Current = ambient;
                return false;
            }
        }
    }
}
