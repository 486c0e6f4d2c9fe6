  /*
   * Generates a PDF for one captured document through an external transformation task, then
   * commits and reports the document. Execute checks the imaging licence, locks the document and
   * validates it. It then builds a settings XML from the document type and the step's PDF
   * settings, saves the document to a folder, runs the PDF generation task, reloads the document
   * from that folder and registers per-page volume licences. Single-page documents whose type
   * skips the first page bypass generation but are still committed and reported. Any exception
   * becomes a failed DocumentExecutedEventArgs, and the finally block hands over a cleanup that
   * unlocks, handles the sandbox and cleans the folder.
   */
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Xml.Linq;
  using Agility.Sdk.Model.Capture;
  using Galtarix.CEBPM.CPUServer.Common;
  using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
  using Galtarix.CEBPM.CPUServer.Core.Execution;
  using Galtarix.CEBPM.CPUServer.Core.Licensing;
  using Galtarix.CEBPM.CPUServer.Core.Model;
  using Galtarix.CEBPM.CPUServer.Core.Projects;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
  using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
  using Galtarix.CEBPM.CPUServer.Core.Settings;
  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.CEBPM.DataLayer.Extensions;
  using Galtarix.Server.Scheduler.Interface;
  
  namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
  {
    /// <summary>
    /// KTT Pdf generation activity document execution.
    /// </summary>
    /// <seealso cref="KTTDocumentExecution" />
    public class KTTPdfGenerationDocumentExecution : KTTDocumentExecution
    {
        #region Private fields
  
        private readonly Logger _logger = Logger.GetAssemblyLogger<KTTPdfGenerationDocumentExecution>();
  
        #endregion
  
        #region Constructors
  
        /// <summary>
        /// Initializes a new instance of the <see cref="KTTPdfGenerationDocumentExecution"/> class.
        /// </summary>
        /// <param name="parentStep">The parent step.</param>
        /// <param name="document">The document.</param>
        /// <param name="repository">Document's repository.</param>
        /// <param name="manager">The capture project service manager.</param>
        /// <param name="dueDate">The due date.</param>
        /// <param name="priority">The task priority.</param>
        public KTTPdfGenerationDocumentExecution(
          KTTExecutionStep parentStep, IDocument document, IRepository repository, ICaptureProjectServiceManager manager, DateTime dueDate, short priority)
          : base(parentStep, document, manager, dueDate, priority, repository)
        {
        }
  
        #endregion
  
        #region Overriden methods
  
        /// <summary>
        /// Performs the document execution.
        /// </summary>
        /// <param name="serviceProcess">The service process.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public override void Execute(IServiceProcess serviceProcess)
        {
          using (var scope = _logger.StartNewActivity("Perform KTT Pdf Generation on document {0}", Document.Id))
          {
            // Starts as null and is set on the success path and in the catch, so the finally block
            // receives the outcome of whichever path ran.
            DocumentExecutedEventArgs executedArgs = null;
            // Stays empty if a failure happens before the document is saved, and that empty path
            // still reaches the sandbox handling and PostClean in the finally block.
            var xfolderPath = string.Empty;
            var activity = ParentStep.ParentTask;
  
            try
            {
              // The licence check comes before the lock, so a licence failure aborts before
              // locking, yet the finally block still calls UnlockDocument.
              CheckForImagingLicenseAvailability();
  
              ApplyExclusiveLockToDocument();
  
              string error;
              // A failed validation reaches the else branch, which throws the error text; the
              // catch below turns it into a failed result.
              if (ValidatePDFDocumentCorrectness(out error))
              {
                DocumentType documentType;
                using (new PerformanceExecutor("GetDocumentType for document"))
                {
                  // Both id and version are passed so that the exact version of the document type
                  // bound to the document is fetched, including its PdfSettings.
                  var docTypeId = new DocumentTypeIdentity { Id = Document.DocumentType.Id, Version = Document.DocumentType.Version };
                  documentType = activity.ApiFactory.CaptureConfigurationService.GetDocumentType(activity.Tenant, docTypeId);
                }
  
                // Skipping needs both conditions: one page with SkipFirstPage set skips
                // generation, while two pages with SkipFirstPage set still generate, and the flag
                // travels on in the settings XML.
                var skipFirstPage = Document.Pages.Count == 1 && documentType.PdfSettings.SkipFirstPage;
                if (!skipFirstPage)
                {
                  // Can throw when a PDF property is mapped to a field the document lacks, which
                  // fails the whole document through the catch below.
                  string pdfSettingsXml = BuildKTTPdfSettingsXml(
                    documentType,
                    ParentKTTStep.Configuration.PdfDocumentSettings,
                    ParentKTTStep.Configuration.PdfProfileSettings);
                  using (new PerformanceExecutor("Save document to disk"))
                  {
                    _logger.LogInfo("Settings for PDF generation task for document {0}: {1}", Document.Id, pdfSettingsXml);
                    // KeepSourceFiles keeps the source files in the saved folder; the returned
                    // path is later reduced to its directory to reload the document and is passed
                    // to cleanup.
                    xfolderPath = base.SaveDocumentToDisk(Document, ConvertOptions.KeepSourceFiles);
                  }
                  // Initialize task instance 
                  SchedulerTask pdfGenerationTask = null;
                  using (new PerformanceExecutor("Create/Execute/Handle PDF Generation task"))
                  {
                    // A fresh empty temp folder for the tenant receives the task's results,
                    // keeping output from different runs apart.
                    var tempTransResultFolder = ParentKTTStep.ParentTransformationTask.DSKBManager.GetEmptyTempFolder(ParentStep.ParentTask.Tenant.TenantCode);
                    // Arguments in order: task kind, saved document folder, project folder, result
                    // folder, settings XML and page count.
                    var ktPdfTemplateTask = KTTDocumentExecution.CreateTask(ServerExecutionTask.PdfGeneration, xfolderPath,
                      TransformationProject.FolderPath,
                      tempTransResultFolder, pdfSettingsXml, Document.Pages.Count);
  
                    using (_logger.StartNewActivity("Process KTT PDF Generation task for document {0}", Document.Id))
                    {
                      pdfGenerationTask = ProcessTransformationTask(serviceProcess, ktPdfTemplateTask);
                    }
                    // The metrics returned by HandleReturnTask are not used here.
                    HandleReturnTask(pdfGenerationTask);
                  }
                  // Load pdf document page
                  using (_logger.StartNewActivity("Loading document {0} from disk", Document.Id))
                  using (new PerformanceExecutor("Load document from disk"))
                  {
                    // The document is reloaded from the folder it was saved to, so its pages
                    // reflect what the generation task left there.
                    Document.LoadFromDisk(Path.GetDirectoryName(xfolderPath), new ConverterCallback(
                      activity.ServerOptions, base.CaptureProjectServiceManager,
                      activity.ApiFactory.CaptureConfigurationService,
                      ParentStep.ParentTask.ApiFactory.ServerService,
                      TransformationProject.Data.Identity.Id, TransformationProject.Data.Identity.Version,
                      ParentKTTStep.ParentActivity.VolumeLicensingSupport,
                      ParentStep.ParentTask.Tenant, ParentStep.ParentTask.Repository));
                  }
  
                  // Runs after the reload, so licences are counted for the pages present after
                  // generation; skipped documents register none.
                  AddVolumeLicenses(Document, LicenseCode.KtaImaging, activity);
                }
                else
                {
                  _logger.LogWarning("PDF generation for document {0} has been skipped because document has one page and corresponding document type is configured to skip the first page. Resulting PDF file would not have any pages.", Document.Id);
                }
              }
              else
              {
                throw new CPUServerException(error);
              }
  
              using (new PerformanceExecutor("Commit and report document"))
              {
                Galtarix.Reporting.Integration.IDocument reportingDocument = null;
                try
                {
                  // The elapsed time is measured from ProcessingStartedAt up to this moment,
                  // before the commit.
                  reportingDocument = ParentStep.BatchSession.CreateForPdfGeneratedDocument(Document, DateTime.Now - ProcessingStartedAt);
                }
                catch (Exception e)
                {
                  _logger.LogError("Error while preparing reporting document during PDF generation on document {0}: {1}", Document.Id, e.ToString());
                  // The rethrow reaches the outer catch, so the document is neither committed nor
                  // added to the batch session.
                  throw;
                }
                CommitDocument();
  
                // Added to the batch session only after the commit has succeeded.
                ParentStep.BatchSession.AddDocument(reportingDocument);
              }
  
              // reset error because document has been processed
              executedArgs = new DocumentExecutedEventArgs(this, true, null);
            }
            catch (Exception ex)
            {
              // Every exception from the steps above, including validation and missing-field
              // errors, ends here as a failed result carrying the exception.
              _logger.LogError("Failed to perform KTT Pdf Generation on document {0}: {1}", Document.Id, ex.ToString());
              executedArgs = new DocumentExecutedEventArgs(this, false, ex);
            }
            finally
            {
                // The cleanup runs in this order: unlock, sandbox handling with the recorded
                // error, then PostClean of the saved folder.
                SafelyFinishDocumentProcessing(executedArgs, () =>
                {
                    this.UnlockDocument(this.Document);

                    if (executedArgs != null)
                    {
                        this.HandleDocumentSandboxFunctionality(xfolderPath, executedArgs.Error);
                    }

                    this.PostClean(xfolderPath, serviceProcess);
                });
            }
          }
        }
        #endregion
  
        #region private helpers
  
        /// <summary>
        /// Registers one licence use per page under the given code, and silently does nothing
        /// unless the activity is a BaseActivityExecution with volume licensing support.
        /// </summary>
        private static void AddVolumeLicenses(IDocument document, LicenseCode code, ITaskExecution activity)
        {
            var processingActivity = activity as BaseActivityExecution;
            if (processingActivity == null)
                return;

            var volumeLicensing = processingActivity.VolumeLicensingSupport;
            if (volumeLicensing == null)
                return;

                // add volume license for each page of the document
                foreach (var page in document.Pages)
                {
                    // Page ids must be GUID strings; otherwise the Guid constructor throws
                    // FormatException, which reaches Execute's catch.
                    volumeLicensing.RegisterPageLicenseUsage(new Guid(page.Id), code);
                }
        }
  
        /// <summary>
        /// Document pages MimeType can differ from document MimeType if document was converted to
        /// new style document. Need to add a check.
        /// </summary>
        /// <param name="error">Error message.</param>
        /// <returns>True, if document is correct, false otherwise.</returns>
        private bool ValidatePDFDocumentCorrectness(out string error)
        {
          // The extra checks apply only when a source file exists and is not a PDF; with no source
          // file or a PDF source, only the base validation runs.
          if (Document.SourceFile != null && MimeType.FromContentType(Document.SourceFile.MimeType) != MimeType.Pdf)
          {
            // Example: a single page whose source file is text, under a non-PDF document source,
            // has no image to render, so the check fails.
            if (Document.Pages.Count == 1 &&
                Document.Pages[0].SourceFile != null && MimeType.FromContentType(Document.Pages[0].SourceFile.MimeType) == MimeType.Text)
            {
              error = "Document doesn't contain images in pages so it's not possible to generate PDF.";
              return false;
            }
  
            // With a non-PDF source, every page needs its own image file; a single page without
            // one fails the check.
            if (Document.Pages.Any(page => page.SourceFile == null))
            {
              error = "There is a document source file but one or more pages inside document have no source file (image).";
              return false;
            }
          }
  
          // The base validation decides the result only after the PDF-specific checks pass.
          return ValidateDocumentCorrectness(out error);
        }
  
        private string BuildKTTPdfSettingsXml(
          DocumentType documentType, PdfDocumentSettings pdfDocumentSettings, PdfProfileSettings pdfProfileSettings)
        {
          using (var scope = _logger.StartNewActivity("Building KTT PDF settings for document with Id {0}", Document.Id))
          {
            // Any Source other than the exact, case-sensitive text "Document Type" uses the
            // literal Value; that text instead reads the field the document type maps to the
            // property. The same rule repeats for the five properties below.
            var title = pdfDocumentSettings.Title.Source != "Document Type"
              ? pdfDocumentSettings.Title.Value
              : this.GetFieldValue(base.Document.Fields, documentType.PdfSettings.Title, "Title");
            var subject = pdfDocumentSettings.Subject.Source != "Document Type"
              ? pdfDocumentSettings.Subject.Value
              : this.GetFieldValue(base.Document.Fields, documentType.PdfSettings.Subject, "Subject");
            var author = pdfDocumentSettings.Author.Source != "Document Type"
              ? pdfDocumentSettings.Author.Value
              : this.GetFieldValue(base.Document.Fields, documentType.PdfSettings.Author, "Author");
            var keywords = pdfDocumentSettings.Keywords.Source != "Document Type"
              ? pdfDocumentSettings.Keywords.Value
              : this.GetFieldValue(base.Document.Fields, documentType.PdfSettings.Keywords, "Keywords");
            var app = pdfDocumentSettings.Application.Source != "Document Type"
              ? pdfDocumentSettings.Application.Value
              : this.GetFieldValue(base.Document.Fields, documentType.PdfSettings.Application, "Application");
            var producer = pdfDocumentSettings.Producer.Source != "Document Type"
              ? pdfDocumentSettings.Producer.Value
              : this.GetFieldValue(base.Document.Fields, documentType.PdfSettings.Producer, "Producer");
  
            // XAttribute writes booleans as "true" or "false", while PdfCompliance is written as
            // "1" or "0" and the two enums as invariant integer strings; for example, compliance
            // on with SkipFirstPage set gives PdfACompliance="1" and SkipFirstPage="true".
            var retval = new XDocument(
              new XDeclaration("1.0", "utf-8", string.Empty),
              new XElement("PdfSettings",
                new XAttribute("SkipFirstPage", documentType.PdfSettings.SkipFirstPage),
                new XAttribute("TextExportMode", ((int)pdfProfileSettings.ExportMode).ToString(CultureInfo.InvariantCulture)),
                new XAttribute("PdfACompliance", pdfProfileSettings.PdfCompliance ? "1" : "0"),
                new XAttribute("PdfVersion", ((int)pdfProfileSettings.PdfVersion).ToString(CultureInfo.InvariantCulture)),
                new XAttribute("AddTags", pdfProfileSettings.AddTags),
                new XAttribute("PictureResolution", pdfProfileSettings.PictureResolution),
                new XAttribute("JpegQuality", pdfProfileSettings.JpegQuality),
                new XAttribute("UseCompression", pdfProfileSettings.UseCompression),
                new XAttribute("CompSensitivity", pdfProfileSettings.CompressionSensitivity),
                new XAttribute("CompBackgroundQuality", pdfProfileSettings.CompressionBackgroundQuality),
                new XAttribute("CompUsePictureDetection", pdfProfileSettings.CompressionUsePictureDetection),
                new XAttribute("CompPictureDetectionQuality", pdfProfileSettings.CompressionPictureDetectionQuality),
                new XAttribute("Title", title),
                new XAttribute("Subject", subject),
                new XAttribute("Author", author),
                new XAttribute("Keywords", keywords),
                new XAttribute("App", app),
                new XAttribute("Producer", producer)));
  
            var xProduct = retval.ToString();
            return xProduct;
          }
        }
  
        /// <summary>
        /// Looks up the text of the field mapped to one PDF property.
        /// </summary>
        private string GetFieldValue(IEnumerable<IField> fields, string fieldId, string pdfPropertyName)
        {
          // An unmapped property yields an empty string rather than an error.
          if (string.IsNullOrEmpty(fieldId))
          {
            _logger.LogInfo("PDF property {0} is not mapped to any document type field of document type {1}",
                              pdfPropertyName, this.Document.DocumentType.Name);
            return string.Empty;
          }
  
          foreach (var field in fields)
          {
            // Ids match case-insensitively, so "abc" finds a field with id "ABC", and the first
            // match wins.
            if (field.Id.Equals(fieldId, StringComparison.OrdinalIgnoreCase))
            {
              _logger.LogInfo("Found field with Id {0}. Its value is {1}", fieldId, field.Text);
              // A matched field with null text yields an empty string, so the XML attribute always
              // gets a value.
              return field.Text ?? string.Empty;
            }
          }
  
          // A mapped id with no matching field on the document is an error, which fails PDF
          // generation for the document.
          throw new CPUServerException(string.Format(CultureInfo.InvariantCulture, "Cannot find field with Id {0}", fieldId));
        }
        #endregion
    }
  }
