/*
 * Runs separation for one document on a service process. When the document can be separated and
 * the profile turns on barcode or patch code separation, the page license is checked, the document
 * is locked, and it is split at each later page that carries barcodes. Each split is added to the
 * batch session's separation history, and the document is then flagged and committed. Success, a
 * skip and any failure all end in a DocumentExecutedEventArgs passed to
 * SafelyFinishDocumentProcessing, whose cleanup delegate unlocks the document and releases the
 * process.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Capture.Separation;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
    /// <summary>
    /// Separates one document by the barcodes and patch codes its pages carry (found by the image
    /// processing step): a new document starts at each marked page after the first.
    /// </summary>
    public class CSPPSeparationDocumentExecution : CSPPDocumentExecution
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<CSPPSeparationDocumentExecution>();
        private readonly SeparationProfile _separationProfile;

        public CSPPSeparationDocumentExecution(ExecutionStepCSSeparation parentStep, SeparationProfile separationProfile,
            ICaptureProjectServiceManager manager, string classificationGroupId, double classificationGroupVersion,
            IDocument document, DateTime dueDate, short priority)
            : base(parentStep, document, dueDate, priority)
        {
            // Checked here so Execute can read the profile's DocumentSeparation settings without a
            // null test.
            if (separationProfile == null) throw new ArgumentNullException("separationProfile");

            _separationProfile = separationProfile;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public override void Execute(IServiceProcess serviceProcess)
        {
            using (_logger.StartNewActivity("Perform separation on document {0}", Document.Id))
            {
                DocumentExecutedEventArgs executedEvent = null;
                try
                {
                    DocumentSeparationSettings settings = _separationProfile.DocumentSeparation;
                    // A document that cannot be separated, or a profile with both separation kinds
                    // off, is only logged as skipped and is still reported as a success.
                    if (SeparationCommon.CanSeparateDocument(Document) && (settings.BarcodeSeparation || settings.PatchCodeSeparation))
                    {
                        // The license check comes before the lock, so a failure there throws
                        // before the document is locked; the finally block runs the unlock in
                        // either case.
                        this.CheckForPageLicenseAvailability();
                        this.ApplyExclusiveLockToDocument();

                        // From the last page back, so the indexes of the pages still to look at stay valid.
                        for (int index = Document.Pages.Count - 1; index > 0; index--)
                        {
                            // Index 0 is never tested, so the first page never starts a new
                            // document. Only the barcode list is checked. With pages 0 to 4 and
                            // barcodes on pages 1 and 3, the split happens at 3 and then at 1.
                            if (Document.Pages[index].Barcodes.Count > 0)
                            {
                                IDocument newDocument = Document.Split(index);
                                // Each split is recorded against the document it was taken from.
                                ParentStep.BatchSession.AddToSeparationHistory(Document, newDocument);
                            }
                        }

                        // Set only on the path that ran the split loop; a skipped document keeps
                        // its flag as it was.
                        Document.SeparationProceeded = true;
                        this.CommitDocumentWithTagging();
                    }
                    else
                    {
                        _logger.LogWarning("Document {0} is skipped for separation", Document.Id);
                    }

                    executedEvent = new DocumentExecutedEventArgs(this, true, null);
                }
                catch (Exception ex)
                {
                    _logger.LogError("Failed to separate document {0}: {1}", Document.Id, ex.ToString());
                    executedEvent = new DocumentExecutedEventArgs(this, false, ex);
                }
                finally
                {
                    // Runs after success and failure alike; the process is unlocked only while it
                    // reports itself busy.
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
