/*
 * Checks a classified document's structure for review and resolves its document type variant,
 * using services reached through the parent task's API factory. Validation skips documents held in
 * an in-memory repository. It only logs the service's verdict, so it never stops processing. The
 * variant extension runs only when the document names a variant that is not yet resolved. It then
 * either binds the latest active variant's identity or drops the variant.
 */
using System;
using System.Globalization;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.DataLayer.Api;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.CPUServer.Core.SmartMobileComponents;


namespace Galtarix.CEBPM.CPUServer.Core.Model
{
  public static class ClassificationHelper
  {
    private static readonly Logger Logger = Logger.GetCurrentAssemblyLogger();

    public static void ValidateDocumentAfterClassification(IDocument document, ITaskExecution parentTask)
    {
      // Documents in an in-memory repository are never sent to the capture document service.
      if (parentTask.Repository is InMemoryRepository)
      {
        Logger.LogInfo("InMemory document; structural validation skipped.");
        return;
      }
      using (new PerformanceExecutor("Document structure validation"))
      {
        using (Logger.StartNewActivity("Validate document '{0}' for review", document.Id))
        {
          var documentService = parentTask.ApiFactory.CaptureDocumentService;
          // The type's id, name and version are copied from the document, so validation runs
          // against the exact type version recorded on it.
          var docIdentity = new DocumentTypeIdentity()
          {
            Id = document.DocumentType.Id,
            Name = document.DocumentType.Name,
            Version = document.DocumentType.Version
          };
          ReviewValidationResult documentReviewValidationResult = documentService.ValidateDocumentForReviewWithType(
            parentTask.Tenant,
            document.Id,
            docIdentity);

          // An invalid result is logged with the service's error description and the method
          // returns, so the caller gets no signal either way.
          if (!documentReviewValidationResult.ReviewValid)
          {
            Logger.LogInfo(string.Format(
              CultureInfo.InvariantCulture,
              "Document '{0}' for review is not valid." +
              "Reason:\n{1}",
              document.Id,
              documentReviewValidationResult.ErrorDescription));
            return;
          }

          Logger.LogVerbose(
            string.Format(CultureInfo.InvariantCulture, "Document '{0}' for review is valid", document.Id));
        }
      }
    }

    public static void UpdateDocumentTypeVariant(this IDocument document, ITaskExecution parentTask)
    {
      if (!String.IsNullOrEmpty(document.DocumentTypeVariantName))
      {
        // Lookup runs only when no identity with a non-empty id is set, so a variant that is
        // already resolved is not looked up again.
        if (document.DocumentTypeVariantIdentity == null || String.IsNullOrEmpty(document.DocumentTypeVariantIdentity.Id))
        {
          DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant dtVariant = null;
          using(new PerformanceExecutor("Updating document type variant for document"))
          using (Logger.StartNewActivity("Updating document type variant for document {0}; variant name '{1}'", document.Id, document.DocumentTypeVariantName))
          {
            dtVariant = parentTask.ApiFactory.DocumentTypeVariantService.GetLatestActiveDocumentTypeVariant(parentTask.Tenant, document.DocumentTypeVariantName, document.DocumentType.Id);
            // A variant counts as found only if it is non-null and has a non-empty id. Versions
            // are logged with the N format, so version 3 appears as 3.00.
            if (dtVariant != null && !String.IsNullOrEmpty(dtVariant.VariantIdentity.Id))
            {
              Logger.LogInfo("Using variant with id '{0}' and version {1}", dtVariant.VariantIdentity.Id, dtVariant.VariantIdentity.Version.ToString("N", CultureInfo.InvariantCulture));
              document.SetDocumentTypeVariantIdentity(dtVariant.VariantIdentity.Id, dtVariant.VariantIdentity.Version);
            }
            else
            {
              Logger.LogInfo("Variant '{0}' not found for document type name '{1}'; id '{2}'; version {3}", document.DocumentTypeVariantName, document.DocumentType.Name, document.DocumentType.Id, document.DocumentType.Version.ToString("N", CultureInfo.InvariantCulture));
              document.DropDocumentTypeVariant();
            }
          }
        }
      }
    }
  }
}
