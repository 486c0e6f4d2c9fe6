/*
 * Turns a document that has no pages but does have a source file into a paged document. Plain text
 * sources get one page whose words are placed on a fixed grid. PDF sources, and sources whose MIME
 * type is not recognized, are sent to the processing service for text extraction and get one page
 * per returned page description. Execute checks the page license and locks the document before
 * branching on the MIME type, then commits with tagging; any exception becomes a failed
 * DocumentExecutedEventArgs instead of propagating. The finally block hands the outcome to
 * SafelyFinishDocumentProcessing, whose callback unlocks the document and releases the service
 * process if it is still busy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using PageInfo = Galtarix.CEBPM.ProcessingService.Interfaces.PageInfo;
using TextLine = Galtarix.CEBPM.DataLayer.Implementation.Data.TextLine;
using Word = Galtarix.CEBPM.DataLayer.Implementation.Data.Word;
using Galtarix.CEBPM.CPUServer.Core.Model;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument
{
  /// <summary>
  /// Document-level execution unit for page preparation; the PDF path requires ParentStep to be an
  /// ExecutionStepPreparePdfDocument, because it reads that step's PdfPreparationSettings.
  /// </summary>
  public class CSPPPrepareDocumentForExecution : CSPPDocumentExecution
  {
    private readonly Logger _logger = Logger.GetAssemblyLogger<CSPPPrepareDocumentForExecution>();

    public CSPPPrepareDocumentForExecution(IExecutionStep parentStep, IDocument document, DateTime dueDate, short priority)
      : base(parentStep, document, dueDate, priority)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
    public override void Execute(IServiceProcess serviceProcess)
    {
      using (_logger.StartNewActivity("Perform creating pages for document {0} with multi-page file {0}", Document.Id))
      {
        DocumentExecutedEventArgs executedEvent = null;

        try
        {
          // Pages are created only once. A document that already has pages, or has no source file,
          // is only logged as skipped and is still reported as a success.
          if (Document.Pages.Count == 0 && Document.SourceFile != null)
          {
            // The license check runs before the lock, so a missing page license throws before the
            // document is locked; the finally callback still calls UnlockDocument in either case.
            this.CheckForPageLicenseAvailability();
            this.ApplyExclusiveLockToDocument();

            // Unknown is handled together with Pdf below, so a source whose type cannot be
            // recognized is still tried as a PDF.
            MimeType mimeType = MimeType.FromContentType(Document.SourceFile.MimeType);

            if (mimeType == MimeType.Text)
            {
              _logger.LogInfo("According mime type the document has source file of type Text. Adding single page to the document.");

              HandleTextSourceFile();
            }
            else if (mimeType == MimeType.Pdf || mimeType == MimeType.Unknown)
            {
              if (mimeType == MimeType.Pdf)
              {
                _logger.LogInfo("According mime type the document has source file of type PDF");
              }
              else
              {
                _logger.LogInfo("TS can't determine document's source file type by mime type. Trying to open the source file as PDF.");
              }

              HandlePdfSourceFile(serviceProcess);
            }
            else
            {
              // Any other recognized MIME type is not converted here: the document is marked
              // invalid, still committed below, and the step still reports success.
              string errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Mime type of source document is invalid here. Missing an image processing activity? '{0}'", Document.SourceFile.MimeType);
              MarkDocumentAsInvalid(errorMessage);
            }

            // Reached after all three branches, so a document that was marked invalid or rejected
            // is committed as well.
            this.CommitDocumentWithTagging();
          }
          else
          {
            _logger.LogWarning("Document {0} is skipped for multi-page file pages creation", Document.Id);
          }

          // Success completed
          executedEvent = new DocumentExecutedEventArgs(this, true, null);
        }
        catch (Exception ex)
        {
          _logger.LogError("Failed to create pages for multi-page file in document {0}: {1}", Document.Id, ex.ToString());

          // Abnormally completed
          executedEvent = new DocumentExecutedEventArgs(this, false, ex);
        }
        finally
        {
          // The delegate holds the cleanup. The IsBusy check avoids unlocking a service process
          // that is no longer locked.
          SafelyFinishDocumentProcessing(executedEvent,
          delegate()
          {
            this.UnlockDocument(this.Document);

            // Release service process that is locked from outside
            if (serviceProcess.IsBusy)
            {
              serviceProcess.Unlock();
            }
          });
        }
      }
    }

    /// <summary>
    /// Adds exactly one page even when the text is empty; text lines are set on it only when at
    /// least one line contains a word.
    /// </summary>
    private void HandleTextSourceFile()
    {
      using (_logger.StartNewActivity("Handle text source file for document {0}", Document.Id))
      {
        Document.Indivisible = false;
        using (Stream stream = Document.SourceFile.Download())
        {
          IPage page = Document.AddPage();
          // Rewinds before reading so the reader starts at the first byte, whatever position the
          // downloaded stream was left at.
          stream.Position = 0;

          // StreamReader with no encoding argument reads UTF-8 and detects a byte order mark;
          // disposing it also closes the downloaded stream.
          using (StreamReader reader = new StreamReader(stream))
          {
            var textLines = GenerateTextLines(reader);

            _logger.LogVerbose("Number of generated text lines: {0}", textLines.Count);
            if (textLines.Count > 0)
            {
              page.SetTextLines(textLines);
            }
          }
        }

        _logger.LogVerbose("Page and text lines was created and added to document.");
      }
    }

    /// <summary>
    /// Builds synthetic geometry for plain text: each kept line is a row 40 units apart, each word
    /// is 15 units wide per character, and words are 56 units apart. Example: "ab  cde" as the
    /// second kept line gives "ab" at Left 0, Width 30 and "cde" at Left 86, Width 45, both with
    /// Top 40 and Height 20; the line's Width is 187 - 56 = 131.
    /// </summary>
    private List<TextLine> GenerateTextLines(StreamReader textReader)
    {
      using (_logger.StartNewActivity("Generate text lines"))
      {
        List<TextLine> textLines = new List<TextLine>();
        string line;
        while ((line = textReader.ReadLine()) != null)
        {
          TextLine textLine = new TextLine();

          const int space = 56;
          const int charWidth = 15;
          const int height = 40;
          // Splitting on single spaces yields empty strings for repeated spaces; those are skipped
          // below and do not add extra gaps.
          var words = line.Split(' ');
          if (words.Length > 0)
          {
            var wordsList = new List<Word>();
            int left = 0;
            foreach (string word in words)
            {
              if (!string.IsNullOrEmpty(word))
              {
                // Top uses the number of lines already kept, so skipped blank lines leave no
                // vertical gap between rows.
                Word wordObj = new Word
                {
                  Text = word,
                  Left = left,
                  Top = height * textLines.Count,
                  Width = word.Length * charWidth,
                  Height = height / 2
                };

                // Each word adds its width plus one space, so after the loop left holds the right
                // edge of the last word plus one trailing space.
                left += (wordObj.Width + space);
                wordsList.Add(wordObj);
              }
            }

            if (wordsList.Count > 0)
            {
              textLine.Left = 0;
              textLine.Top = height * textLines.Count;
              // Subtracting the trailing space gives the span from the first word's left edge to
              // the last word's right edge.
              textLine.Width = left - space;
              textLine.Height = height / 2;
              textLine.SetWords(wordsList);
            }
          }

          // Lines with no non-empty words, whether empty or all spaces, are dropped.
          if (textLine.Words.Count > 0)
          {
            textLines.Add(textLine);
          }
        }
        return textLines;
      }
    }

    /// <summary>
    /// Sends the whole downloaded PDF stream to the processing service with the text extraction
    /// mode from the parent step's settings. On success it adds one page per returned PageInfo,
    /// with its size, resolutions and text lines.
    /// </summary>
    private void HandlePdfSourceFile(IServiceProcess serviceProcess)
    {
      var processingService = (serviceProcess as ProcessingServiceProcess);

      EnhancementResult result = null;
      using (Stream pdfStream = Document.SourceFile.Download())
      {
        // If ParentStep is not an ExecutionStepPreparePdfDocument, the cast in this initializer
        // throws InvalidCastException, which Execute turns into a failed result.
        var request = new EnhanceImageTask
        {
          EnhancementType = ImageEnhancementType.PdfTextExtraction,
          Data = pdfStream,
          PdfTextExtractionMode = ((ExecutionStepPreparePdfDocument)ParentStep).PdfPreparationSettings.TextExtractionMode
        };

        // Only FaultException<InvalidDataTypeFault> is caught here; any other error propagates to
        // Execute and fails the step.
        try
        {
          // Called inside the using block so the stream is still open while the service reads it.
          result = processingService.ProcessImageEnhancementTask(request);
        }
        catch (FaultException<InvalidDataTypeFault> e)
        {
          // if pdf file was wrong one TS exception is returned by CPU server
          // we should handle it in adequate way: go to rejection - when "Reject documents if they produce an error" is checked
          // and mark as invalid - when it's not
          if (ParentStep.ParentTask.Tenant.RejectDocumentsOnExceptions)
          {
            // Depending on the tenant's RejectDocumentsOnExceptions setting, the document is
            // either rejected or marked invalid. In both cases result stays null, so no pages are
            // added.
            RejectDocument(e.Message);
          }
          else
          {
            _logger.LogWarning("Document {0} has unsupported source file format:\n{1}\nMark the document as invalid and skip its processing.", Document.Id, e);
            MarkDocumentAsInvalid("Document has unsupported source file format", false);
          }
        }
      }

      // Null after the fault path above; the method then returns without adding pages, and Execute
      // still commits the document.
      if (result == null)
      {
        return;
            }

            _logger.LogInfo("Document {0} processed, PDF text extracted.", Document.Id);

      Document.Indivisible = false;
      foreach (PageInfo pi in result.Pages)
      {
        var page = Document.AddPage();
        // Size and resolutions are copied from the service's page description, with the
        // resolutions converted to float.
        page.Size = new System.Drawing.Size(pi.Width, pi.Height);
        page.HorizontalResolution = (float)pi.HorizontalResolution;
        page.VerticalResolution = (float)pi.VerticalResolution;
        page.SetTextLinesFromPdf(pi.PdfTextLines);
      }

            _logger.LogInfo("{0} pages is created.", result.Pages.Length);
        }
    }
}
