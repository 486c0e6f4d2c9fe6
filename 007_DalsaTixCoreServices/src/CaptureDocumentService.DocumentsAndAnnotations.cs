using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.ServiceModel.Activation;
using System.Web.Http;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Annotations;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services.Capture.Annotations;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Users;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Reports;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using CommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;

namespace DalsaTix.Core.Services
{
  using Exception = System.Exception;
  /// <summary>
  /// Document service interface.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
  public partial class CaptureDocumentService: DefaultServiceBehavior, ICaptureDocumentService
  {
    /// <summary>
    /// Get table field runtime values.
    /// </summary>
    /// <param name="sessionId">sessionId of the session.</param>
    /// <param name="reportingData">Reporting data.</param>
    /// <param name="captureObject">object (job or folder or document) to be operated on.</param>
    /// <param name="tableFieldIdentity">table field identity.</param>
    /// <param name="resourceIdentity">resource identity.</param>
    /// <returns>Rows in table field.</returns>
    public System.Data.DataSet GetDocumentTableFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, TableFieldIdentity tableFieldIdentity, ResourceIdentity resourceIdentity)
    {
      ArgumentValidator.ValidateForNotNull(nameof (tableFieldIdentity), tableFieldIdentity);
      ArgumentValidator.ValidateForNotNull(nameof (captureObject), captureObject);
      AclTypeCollection aclTypes = new AclTypeCollection();
      aclTypes.Add(AclType.DocumentGetFieldValues);
      // Reading values here still asks for Write permission on the field values ACL, not Read.
      SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
      // The data set is returned from inside the using block, so it is disposed on return;
      // DataSet.Dispose does not clear its tables, so the rows still reach the caller.
      using (DataSet dataSet = new System.Data.DataSet())
      {
        // Invariant culture keeps number and date conversion in the table independent of the
        // server's regional settings.
        dataSet.Locale = CultureInfo.InvariantCulture;
        CaptureProcessor captureProcessor = new CaptureProcessor();
        // Only the document id is carried over, so any job or folder id the caller set on
        // captureObject plays no part in which values are read.
        CaptureObject captureObject1 = new CaptureObject { DocumentId = captureObject.DocumentId };
        RuntimeFieldIdentity runtimeFieldIdentity1 = new RuntimeFieldIdentity(tableFieldIdentity.Id) { Name = tableFieldIdentity.Name };
        RuntimeFieldIdentityCollection runtimeFieldIdentities = new RuntimeFieldIdentityCollection { runtimeFieldIdentity1 };
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        IDocument dataLayerDocument = captureDocumentProcessor.GetDataLayerDocument(sessionId, captureObject.DocumentId);
        // The caller may pass only a name or only an id; this fills in the missing part from the
        // document's own fields before the lookup below, which reads runtimeFieldIdentity1.Id.
        captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(runtimeFieldIdentities, dataLayerDocument.Fields, false);
        // Exactly one field identity was requested, so the value list is indexed at 0; an empty
        // result would throw here rather than return an empty data set.
        DocumentFieldValue documentFieldValue = captureDocumentProcessor.GetDocumentFieldValues(sessionId, reportingData, captureObject1, runtimeFieldIdentities, resourceIdentity, null, dataLayerDocument)[0];
        // Column definitions come from the same data layer document, so the columns line up with
        // the value just read.
        IList<TableColumn> tableFieldColumns = captureDocumentProcessor.GetTableFieldColumns(sessionId, dataLayerDocument.Fields, runtimeFieldIdentity1.Id);
        ConvertTableFieldValueToDataSet(documentFieldValue.Value, dataSet, tableFieldColumns);
        return dataSet;
      }
    }

    /// <summary>
    /// Get job variable name and lock status.
    /// </summary>
    /// <param name="sessionId">sessionId of the session</param>
    /// <param name="reportingData">Reporting data</param>
    /// <param name="jobIdentity">Job identity</param>
    /// <param name="includeHierarchy">Whether to include all descendants in the hierarchy</param>
    /// <returns>LockedItemCollection</returns>
    public LockedItemCollection GetJobVariableLockStatus(String sessionId, ReportingData reportingData, JobIdentity jobIdentity, Boolean includeHierarchy)
    {
      try
      {
        // Casting -1 to AclType passes no real ACL value, so only the session and Read permission
        // are checked for this call and for every other call made this way below.
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);
        JobService jobService = new JobService();
        // The full variable data is loaded, because the lock status is worked out from these
        // variables rather than from the job identity alone.
        VariableCollection jobVariables = jobService.GetJobVariables(sessionId, jobIdentity, DataFormat.Full, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        return captureDocumentProcessor.GetJobVariableLockStatus(sessionId, reportingData, jobVariables, includeHierarchy);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Force (the active lock instance) to release the lock on the required resource
    /// </summary>
    /// <param name="sessionId">sessionId of the session</param>
    /// <param name="reportingData">Reporting data required for the release event</param>
    /// <param name="identity">Resource details for lock</param>
    public void ForceUnlockItem(String sessionId, ReportingData reportingData, LockedItemIdentity identity)
    {
      try
      {
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.LockedItemForceUnlock };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.ForceUnlockItem(sessionId, reportingData, identity);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Reports export documents.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="commonInfo">Common information.</param>
    /// <param name="dataToReport">Extract data info.</param>
    /// <param name="markCompleted">If set to <c>true</c> [mark completed].</param>
    /// <param name="startTime">extract start time.</param>
    public void ReportExportDocuments(string sessionId, Core.Model.Capture.CommonInfo commonInfo, IList<ReportConnectorData> dataToReport, bool markCompleted, DateTime startTime)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        ArgumentValidator.ValidateListForNotNullOrEmpty("dataToReport", dataToReport);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.ReportExportDocuments(sessionId, commonInfo, dataToReport, markCompleted, startTime);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Gets the document source file.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="reportingData">The reporting data.</param>
    /// <param name="documentId">The document id.</param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "reporting data is no longer needed, but keeping it keep the same signature")]
    public DocumentSourceFile GetDocumentSourceFile(String sessionId, ReportingData reportingData, String documentId)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        // No file type and false for TIFF fallback, the same as GetDocumentFileData with a null
        // fileType.
        return captureDocumentProcessor.GetDocumentFileData(sessionId, documentId, false, null);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Updates the type of the document.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="reportingData">The reporting data.</param>
    /// <param name="documentId">The document id.</param>
    /// <param name="documentTypeIdentity">The document type identity.</param>
    /// <param name="classificationGroupIdentity">The classification group identity.</param>
    public void UpdateDocumentType(String sessionId, ReportingData reportingData, String documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity)
    {
      // This check runs before the try block, so a missing id is thrown directly, not mapped as a
      // capture error.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
      try
      {
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentUpdateType };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        // The variant is resolved for the new type before the update, and the update is given that
        // variant.
        VariantIdentity variantIdentity = GetVariantIdentityForDocument(captureDocumentProcessor, sessionId, documentId, documentTypeIdentity);
        captureDocumentProcessor.UpdateDocumentType(sessionId, reportingData, documentId, documentTypeIdentity, classificationGroupIdentity, variantIdentity);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Updates the type of the document with confidence.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="reportingData">The reporting data.</param>
    /// <param name="documentId">The document id.</param>
    /// <param name="documentTypeIdentity">The document type identity.</param>
    /// <param name="classificationGroupIdentity">The classification group identity.</param>
    /// <param name="confidenceLevel">The confidence level.</param>
    /// <param name="classificationConfident">The classification confident.</param>
    public void UpdateDocumentTypeWithConfidence(System.String sessionId, ReportingData reportingData, System.String documentId, DocumentTypeIdentity documentTypeIdentity, ClassificationGroupIdentity classificationGroupIdentity, System.Double confidenceLevel, System.Boolean classificationConfident)
    {
      // Unlike UpdateDocumentType, documentId is not checked here before the call.
      try
      {
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentUpdateType };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        VariantIdentity variantIdentity = GetVariantIdentityForDocument(captureDocumentProcessor, sessionId, documentId, documentTypeIdentity);
        captureDocumentProcessor.UpdateDocumentTypeWithConfidence(sessionId, reportingData, documentId, documentTypeIdentity, classificationGroupIdentity, variantIdentity, confidenceLevel, classificationConfident);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Gets the document file data. This WCF method is only provided to get 
    /// around the WCF restriction that a service url can only have a single
    /// operation of type [OperationContract(IsOneWay = false)]
    /// which occurs if two methods have the same signature and we cannot use 
    /// a different URL for each as we need to maintain a constant endpoint url
    /// for the legacy client code.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="reportingData">The reporting data.</param>
    /// <param name="documentId">The document id.</param>
    /// <param name="fileType">Type of the file.</param>
    /// <returns>The  <see cref="DocumentSourceFile" /></returns>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "reporting data is no longer needed, but keeping it keep the same signature")]
    public DocumentSourceFile GetDocumentFileData(String sessionId, ReportingData reportingData, String documentId, String fileType)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        return captureDocumentProcessor.GetDocumentFileData(sessionId, documentId, false, fileType);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Gets a page, annotated or not, as an image.
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="documentId"></param>
    /// <param name="renditionName"></param>
    /// <param name="pageNumber"></param>
    /// <param name="includeAnnotations"></param>
    /// <param name="fileType"></param>
    /// <param name="rotationType"></param>
    /// <returns></returns>
    public System.IO.Stream GetDocumentPageAsImage(
      string sessionId,
      string documentId,
      string renditionName,
      int pageNumber,
      bool includeAnnotations,
      string fileType,
      AutorotationType rotationType)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        return captureDocumentProcessor.GetDocumentPageAsImage(sessionId, documentId, renditionName, pageNumber,
                                                               includeAnnotations, fileType, rotationType);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Merges a list of documents.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="documentIds">The document identifiers.</param>
    public void MergeDocuments(String sessionId, StringCollection documentIds)
    {
      // A null list is rejected outside the try block, so that error is not passed through the
      // capture exception mapping.
      ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
      try
      {
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentMerge };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

        /* Not enough documents to merge. */
        if (documentIds.Count <= 1)
        {
          return;
        }

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.MergeDocuments(sessionId, documentIds);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Separates the specified documents from the job.
    /// </summary>
    /// <param name="sessionId">sessionId of the session.</param>
    /// <param name="documentIds">The document ids.</param>
    /// <param name="reportingData">The reporting data.</param>
    /// <param name="reason">The reason the documents have been rejected.</param>
    public void RejectDocuments(String sessionId, StringCollection documentIds, ReportingData reportingData, String reason)
    {
      ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
      try
      {
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentReject };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.RejectDocuments(sessionId, reportingData, documentIds, reason);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Unrejects the specified documents.
    /// </summary>
    /// <param name="sessionId">sessionId of the session.</param>
    /// <param name="documentIds">The document Ids.</param>
    /// <param name="reportingData">The reporting data.</param>
    public void UnrejectDocuments(String sessionId, StringCollection documentIds, ReportingData reportingData)
    {
      ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
      try
      {
        // Unrejecting is checked against the same ACL as rejecting.
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentReject };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.UnrejectDocuments(sessionId, reportingData, documentIds);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Splits the document and classifies based on document split points.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="reportingData">The reporting data.</param>
    /// <param name="documentId">The document id.</param>
    /// <param name="splitDocumentInfoCollection">The split document info collection.</param>
    /// <returns>The list of newly created documents.</returns>
    public DocumentIdentityCollection SplitDocumentAndClassify(String sessionId, ReportingData reportingData, String documentId, SplitDocumentInfoCollection splitDocumentInfoCollection)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("splitDocumentInfoCollection", splitDocumentInfoCollection);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

        // Splitting also classifies the new documents, so the caller needs both the split ACL and
        // the update-type ACL.
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentSplit, AclType.DocumentUpdateType };
        // Unlike the other Write checks, the fifth argument is true here; every other call in this
        // class passes false.
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, true, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        return captureDocumentProcessor.SplitDocumentAndClassify(sessionId, documentId, splitDocumentInfoCollection, reportingData);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Copies the document field values.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="sourceDocumentId">The source document id.</param>
    /// <param name="targetDocumentId">The target document id.</param>
    public void CopyDocumentFieldValues(string sessionId, string sourceDocumentId, string targetDocumentId)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("targetDocumentId", targetDocumentId);

      try
      {
        // Copying field values is checked against the get-field-values ACL, with Write permission,
        // not against the copy ACL.
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentGetFieldValues };

        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        // No field name list and no options are passed, with true as the final flag, so this call
        // differs from CopyDocument only in those arguments and the ACL it checks.
        captureDocumentProcessor.CopyDocument(sessionId, sourceDocumentId, targetDocumentId, null, CopyDocumentOptions.None, true);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Rejects the specified documents.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="documentId">The document id.</param>
    /// <param name="reason">The reason the document has been rejected</param>
    public void RejectDocument(String sessionId, String documentId, String reason)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
      try
      {
        AclTypeCollection aclTypes = new AclTypeCollection { AclType.DocumentReject };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.RejectDocument(sessionId, documentId, reason);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Gets the document file data with the specified file attachment.
    /// Note: WCF doesn't allow overloaded methods return different parameters so added on parameter to call a TIFF back.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="documentId">The document id.</param>
    /// <param name="tiffIfNoFileType">Whether to return a TIFF if file type is unavailable</param>
    /// <param name="fileType">Type of the file.</param>
    /// <returns></returns>
    public DocumentSourceFile GetDocumentFileData2(String sessionId, String documentId, Boolean tiffIfNoFileType, String fileType)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        // With tiffIfNoFileType set, a TIFF is returned when no file type is available.
        return captureDocumentProcessor.GetDocumentFileData(sessionId, documentId, tiffIfNoFileType, fileType);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Populates the common information.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="commonInfo">The common information.</param>
    /// <returns>The populated Common Info</returns>
    [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "1#", Justification = "This is ok")]
    public CommonInfo PopulateCommonInfo(String sessionId, Core.Model.Capture.CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        // The call goes through the CaptureProcessor type so that the base class
        // PopulateCommonInfo is used.
        return ((CaptureProcessor)new CaptureDocumentProcessor()).PopulateCommonInfo(sessionId, commonInfo, null, true);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Updates the documents as no longer processing.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="documentIds">The document id.</param>
    public void UpdateDocumentsProcessingCompleted(String sessionId, StringCollection documentIds)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
        // An empty list is rejected as well as a null one.
        ArgumentValidator.ValidateCountGreaterThanZero("documentIds", documentIds.Count);

        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.UpdateDocumentsProcessingCompleted(sessionId, documentIds);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Copies the document.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="sourceDocumentId">The source document id.</param>
    /// <param name="targetDocumentId">The target document id.</param>
    /// <param name="fieldNames">Name of the fields to copy.</param>
    /// <param name="copyDocumentOptions"></param>
    /// <returns>The target document id.</returns>
    public String CopyDocument(string sessionId, string sourceDocumentId, string targetDocumentId, StringCollection fieldNames, CopyDocumentOptions copyDocumentOptions)
    {
      try
      {
        // Only the source id is required; the target id is passed on unchecked and the processor's
        // result is returned as the target id.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
        AclTypeCollection aclTypes = new AclTypeCollection
                                     {
                                       AclType.DocumentCopy
                                     };
        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        // The final false marks this as a full copy request; CopyDocumentFieldValues passes true
        // to the same processor method.
        return captureDocumentProcessor.CopyDocument(sessionId, sourceDocumentId, targetDocumentId, fieldNames, copyDocumentOptions, false);
      }
      catch (Exception e)
      {
        // A missing required field is turned into a user-facing error with its own code; the inner
        // exception's message is used when there is one, otherwise the outer one.
        if (e is DocumentServicesException && ((DocumentServicesException)e).ErrorCode == DSErrorCode.RequiredFieldMissing)
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.CaptureCopyDocumentRequiredFieldMissing, e.InnerException ?? e,
                                                     e.InnerException != null ? e.InnerException.Message : e.Message);
        }
        // Every other failure goes through the shared capture exception mapping, as in the other
        // operations.
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Saves the annotation entities.
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="documentId"></param>
    /// <param name="annotationsXml"></param>
    public void SaveAnnotationEntitiesAndRedactImages(string sessionId, string documentId, string annotationsXml)
    {
      try
      {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("annotationsXml", annotationsXml);

        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        AnnotationParser.ParsedAnnotations annotations = AnnotationParser.Parse(annotationsXml);

        // The parser returns its shared Empty instance when there is nothing to save, so the
        // reference check skips the processor call and no annotations are written.
        if (!ReferenceEquals(annotations, AnnotationParser.ParsedAnnotations.Empty))
        {
          var annotationsDataLayer = annotations.Annotations;
          var stickyNoteDataLayer = annotations.StickyNotes;
          var masksDataLayer = annotations.Masks;
          var redactionsDataLayer = annotations.PermanentRedactions;

          CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
          captureDocumentProcessor.SaveAnnotationEntitiesAndRedactImages(sessionId, documentId, annotationsDataLayer,
                                                                         stickyNoteDataLayer, masksDataLayer, redactionsDataLayer);
        }
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Deletes the annotation entities.
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="documentId"></param>
    public void DeleteAnnotationEntities(string sessionId, string documentId)
    {
      try
      {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        captureDocumentProcessor.DeleteAnnotationEntities(sessionId, documentId);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Gets the annotation entities.
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="documentId"></param>
    /// <returns></returns>
    public IReadOnlyDictionary<int, PageAnnotationEntities> GetAnnotationEntities(string sessionId, string documentId)
    {
      try
      {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        return captureDocumentProcessor.GetAnnotationEntities(sessionId, documentId);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Gets Page Masks.
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="documentId"></param>
    /// <returns></returns>
    public Dictionary<int, AnnotationDataCollection> GetPageMasks(String sessionId, String documentId)
    {
      try
      {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        var pageMasks = new CaptureDocumentProcessor().GetPageMasks(sessionId, documentId);
        var pageMaskAnnotations = new Dictionary<int, AnnotationDataCollection>();

        // A null or empty result gives an empty dictionary, never null.
        if (pageMasks == null || pageMasks.Count == 0)
        {
          return pageMaskAnnotations;
        }

        foreach (int pageNumber in pageMasks.Keys)
        {
          // The page's rectangles are copied into a new list before they are converted.
          var rectangles = new List<Galtarix.TaldeRo.DocumentServices.Api.Structures.PageRectangleData>(pageMasks[pageNumber]);
          var annotations = new AnnotationDataCollection();

          foreach (var rectangle in rectangles)
          {
            // Each mask rectangle becomes a redaction with the same top-left corner, size and
            // colour, keyed by its page; for example a rectangle at Left 10, Top 20 with Width 100
            // and Height 50 becomes Location (10, 20) and Size (100, 50).
            var redaction = new RedactionAnnotationData
                            {
                              Location = new PointF(rectangle.Left, rectangle.Top),
                              Fill = rectangle.Color,
                              Size = new SizeF(rectangle.Width, rectangle.Height),
                              PageIndex = pageNumber
                            };

            annotations.Add(redaction);
          }

          // Add throws on a duplicate key, but the keys come from another dictionary, so each page
          // number appears only once.
          pageMaskAnnotations.Add(pageNumber, annotations);
        }

        return pageMaskAnnotations;
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Deletes Folder Documents.
    /// </summary>
    /// <param name="sessionId">sessionId of the session.</param>
    /// <param name="retentionData">Information in regards to foilders and its documents to be deleted.</param>
    public void DeleteFolderDocuments(String sessionId, FolderRetentionDataCollection retentionData)
    {
      try
      {
        // The resource identity from validation is kept, because the audit entries below are
        // recorded against it.
        ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        // The session is checked before the list, so an invalid session is reported ahead of an
        // empty list.
        ArgumentValidator.ValidateListForNotNullOrEmpty("retentionData", retentionData);

        DeletedObjectsInfo deletedData = new CaptureDocumentProcessor().DeleteFolderDocuments(sessionId, retentionData);

        // Audit entries are written only after the delete returns, using the document and folder
        // ids it reports as deleted; if the delete throws, nothing is audited.
        CaptureProcessor.AddAuditEntries(resourceIdentity, deletedData.DocumentIds, deletedData.FolderIds);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Gets the number of pending delete binaries.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    public int GetNumberOfPendingDeleteBinaries(String sessionId)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);

        CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
        return captureDocumentProcessor.GetNumberOfPendingDeleteBinaries(sessionId);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Reserves a chunk of the PendingDeleteBinaries table, deleting any files on disk or in cloud, and deletes the DB records.
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="takeChunkSize"></param>
    /// <param name="resultChunkSize"></param>
    /// <returns></returns>
    public PendingDeleteBinaryChunkCollection TakePendingDeleteBinariesForCleanUp(string sessionId, int takeChunkSize, int resultChunkSize)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);
        // A take size of zero is accepted; only negative values are rejected.
        ArgumentValidator.ValidateNumberForNegative("takeChunkSize", takeChunkSize);
        // The result chunk size must be at least one.
        ArgumentValidator.ValidateCountGreaterThanZero("resultChunkSize", resultChunkSize);

        var cleanUpProcessor = new CaptureDocumentProcessor();
        // The chunks returned here are what is later handed one at a time to
        // CleanUpPendingDeleteBinaries.
        return cleanUpProcessor.TakePendingDeleteBinariesForCleanUp(sessionId, takeChunkSize, resultChunkSize);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }

    /// <summary>
    /// Cleans up (deletes) the binaries transfered/reserved with TakePendingDeleteBinariesForCleanUp.
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="binaryChunk"></param>
    /// <param name="timeLimit"></param>
    public void CleanUpPendingDeleteBinaries(string sessionId, PendingDeleteBinaryChunk binaryChunk, TimeSpan timeLimit)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Read);
        ArgumentValidator.ValidateForNotNull("binaryChunk", binaryChunk);

        var cleanUpProcessor = new CaptureDocumentProcessor();
        // The time limit is passed through unchecked, so a zero or negative span is left to the
        // processor to handle.
        cleanUpProcessor.CleanUpPendingDeleteBinaries(sessionId, binaryChunk, timeLimit);
      }
      catch (Exception e)
      {
        throw HandleCaptureException(e);
      }
    }
  }
}
