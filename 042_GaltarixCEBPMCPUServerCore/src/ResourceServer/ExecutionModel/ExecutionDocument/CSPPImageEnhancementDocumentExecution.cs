/*
 * Runs image enhancement for one document on a processing service process. It first checks page
 * licences and locks the document. Each page with a source file is then downloaded and sent as a
 * single image resize request built from the parent step's settings. The first page info in each
 * result either updates the page or marks it blank. After the loop, blank pages are removed and
 * the document is committed. In finally, the outcome is reported, either success or the caught
 * exception, and the document and process are unlocked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
    /// <summary>
    /// Sends each page image of one document to the processing service with the step's settings:
    /// the page takes the size and resolution of the result and the barcodes found on it, and a
    /// blank page is removed when the settings discard blank pages.
    /// </summary>
    public class CSPPImageEnhancementDocumentExecution : CSPPDocumentExecution
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<CSPPImageEnhancementDocumentExecution>();

        public CSPPImageEnhancementDocumentExecution(ExecutionStepImageEnhancement parentStep, IDocument document, DateTime dueDate, short priority)
            : base(parentStep, document, dueDate, priority)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public override void Execute(IServiceProcess serviceProcess)
        {
            using (_logger.StartNewActivity("Perform image processing on document {0}", Document.Id))
            {
                DocumentExecutedEventArgs executedEvent = null;
                try
                {
                    // The cast requires an ExecutionStepImageEnhancement parent, and
                    // serviceProcess must be a ProcessingServiceProcess. Either wrong type throws
                    // InvalidCastException, which the catch reports as a failure.
                    ImageProcessingSettings settings = ((ExecutionStepImageEnhancement)ParentStep).ImageProcessingSettings;
                    var processingService = (ProcessingServiceProcess)serviceProcess;

                    // Both calls run inside try, so a failure in either is reported as a failed
                    // execution and finally still runs the unlock delegate.
                    this.CheckForPageLicenseAvailability();
                    this.ApplyExclusiveLockToDocument();

                    // Indexes of pages to remove, filled in ascending order by the loop.
                    var blankPages = new List<int>();
                    for (int index = 0; index < Document.Pages.Count; index++)
                    {
                        IPage page = Document.Pages[index];
                        // A page without a source file is left unchanged and is never counted as
                        // blank.
                        if (page.SourceFile == null)
                        {
                            continue;
                        }

                        EnhancementResult result;
                        // The stream is disposed once the request returns; the result is read
                        // afterwards.
                        using (Stream image = page.SourceFile.Download())
                        {
                            // The profile is sent only when enhancement is on. Barcode types are
                            // sent only when extra barcode detection is on and a list is set,
                            // otherwise an empty list. Checksums are validated unless the settings
                            // strip them. Resolutions are truncated to int, so 299.7 dpi gives
                            // 299.
                            var request = new EnhanceImageTask
                            {
                                EnhancementType = ImageEnhancementType.SingleImageResize,
                                Data = image,
                                EnhancementProfile = settings.ImageEnhancementEnabled ? settings.ScanVrsProfile : null,
                                DetectPatchcode = settings.DetectPatchcodes,
                                BarcodeTypes = settings.AdditionallyDetectBarcodes && settings.BarcodeTypesToDetect != null
                                    ? settings.BarcodeTypesToDetect.ToList() : new List<ProcessingService.Interfaces.BarcodeType>(),
                                ValidateBarcodeChecksum = !settings.StripBarcodeChecksum,
                                InputPageHorizontalResolution = (int)page.HorizontalResolution,
                                InputPageVerticalResolution = (int)page.VerticalResolution,
                                PdfTextExtractionMode = settings.PdfTextExtractionMode
                            };
                            result = processingService.ProcessImageEnhancementTask(request);
                        }

                        PageInfo info = result.Pages.FirstOrDefault();
                        // When the result has no page info, the page is kept as it was.
                        if (info == null)
                        {
                            continue;
                        }
                        // A blank page is only recorded here and gets no size or barcode update.
                        // With DiscardBlankPages off, a blank page is updated like any other.
                        if (settings.DiscardBlankPages && info.IsBlankPage)
                        {
                            blankPages.Add(index);
                            continue;
                        }

                        // The page takes the result's size and resolution, which may differ from
                        // the values sent.
                        page.Size = new System.Drawing.Size(info.Width, info.Height);
                        page.HorizontalResolution = info.HorizontalResolution;
                        page.VerticalResolution = info.VerticalResolution;
                        // A null barcode list is treated as empty. Each found barcode becomes a
                        // new barcode on the page with its value and box.
                        foreach (BarcodeInfo found in info.Barcodes ?? new BarcodeInfo[0])
                        {
                            IBarcode barcode = page.CreateBarcode();
                            barcode.Text = found.Value;
                            barcode.Left = found.Left;
                            barcode.Top = found.Top;
                            barcode.Width = found.Width;
                            barcode.Height = found.Height;
                        }
                    }

                    // From the last one back, so the indexes still to remove stay valid.
                    foreach (int index in blankPages.OrderByDescending(i => i))
                    {
                        // With blanks at 1 and 3, page 3 is removed first, then page 1. Removing 1
                        // first would shift the old page 3 to index 2.
                        Document.Pages.RemoveAt(index);
                    }

                    // Reached only after every page has been processed and the blanks removed; an
                    // exception earlier skips the commit.
                    this.CommitDocumentWithTagging();
                    executedEvent = new DocumentExecutedEventArgs(this, true, null);
                }
                catch (Exception ex)
                {
                    // Every exception type is caught and turned into a failed result that carries
                    // the exception, so it does not leave Execute.
                    _logger.LogError("Failed to process images of document {0}: {1}", Document.Id, ex.ToString());
                    executedEvent = new DocumentExecutedEventArgs(this, false, ex);
                }
                finally
                {
                    // Runs after success and failure alike, and executedEvent is set on both
                    // paths. The delegate unlocks the document, then frees the process only if it
                    // is still busy.
                    SafelyFinishDocumentProcessing(executedEvent,
                        delegate()
                        {
                            this.UnlockDocument(this.Document);
                            if (serviceProcess.IsBusy)
                            {
                                serviceProcess.Unlock();
                            }
                        });
                }
            }
        }
    }
}
