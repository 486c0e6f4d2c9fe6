/*
 * Forwards document creation, moving, deletion and document-type changes from the SDK model to the
 * core capture document service. Each public method follows one path: optional argument
 * validation, a core channel factory opened in a using block, SDK arguments converted into fresh
 * core model objects, a single core call, and the core result converted back to the SDK model. No
 * state is shared between calls, since every method builds its own factory and channel. Failures
 * are rethrown through ExceptionHandler.ProcessExceptionAsFault, except that the deletion methods
 * can instead return a failed DeletionResult, depending on their error flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Server;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace Agility.Sdk.Services
{
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using DocumentIdentity = Agility.Sdk.Model.Capture.DocumentIdentity;
    using DeletionResult = Agility.Sdk.Model.DeletionResult;
    using ActivityType = DalsaTix.Core.Model.Enumerations.ActivityType;

    /// <summary>
    /// CaptureDocumentService Service.
    /// </summary>
    public partial class CaptureDocumentService : DefaultSdkServiceBehavior, Model.Interfaces.Services.ICaptureDocumentService
    {
        #region Public Functions

        /// <summary>
        /// Creates several documents in one core call under the folder named by parentId and
        /// returns their identities. The SDK DocumentDataInput2 items are converted into the core
        /// DocumentDataInputCollection. The core overload returns identities directly, so no
        /// projection from capture objects is needed as in CreateDocuments. The returned collection
        /// is never null; when the core call returns null the caller gets an empty collection.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public DocumentIdentityCollection CreateDocuments2(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInput2Collection documentData)
        {
            DocumentIdentityCollection result = new DocumentIdentityCollection();
            DalsaTix.Core.Model.Capture.DocumentIdentityCollection documentIds = null;
            // Empty core collections and a default ReportingData are built before the try block,
            // so any optional input the caller leaves null still reaches the core call as a
            // non-null, empty object.
            DalsaTix.Core.Model.Capture.RuntimeFieldCollection runtimeFolderFieldCollection = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
            DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
            DalsaTix.Core.Model.Capture.DocumentDataInputCollection coreDocumentDataInputCollection = new DalsaTix.Core.Model.Capture.DocumentDataInputCollection();
            // Validation runs inside the try block, so whatever it throws goes through the same
            // fault handling as a failure of the core call.
            try
            {
                // validation starts
                ArgumentValidator.ValidateListForNotNullOrEmpty("documentData", documentData);
                // The factory is disposed when the using block ends, and the channel taken from it
                // is used only inside the block.
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // A fresh channel is created on every call; nothing is cached on the service
                    // instance between calls.
                    ICaptureDocumentService service = factory.CreateChannel();
                    if (runtimeFolderFields != null)
                    {
                        // ConvertCollectionToCoreModel fills the pre-built target collection in
                        // place, whereas the single-object ConvertToCoreModel below returns a
                        // replacement that is assigned over the default.
                        runtimeFolderFields.ConvertCollectionToCoreModel(runtimeFolderFieldCollection);
                    }

                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    if (documentData != null)
                    {
                        documentData.ConvertCollectionToCoreModel(coreDocumentDataInputCollection);
                    }

                    // The parent is passed as a capture object carrying only the folder id; no
                    // other parent property is filled in.
                    var parentData = new DalsaTix.Core.Model.Capture.CaptureObject { FolderId = parentId };
                    // The activity type is written with its full Galtarix name because the
                    // ActivityType alias at the top of the file points at the DalsaTix
                    // enumeration. The final argument is always false here.
                    documentIds = service.CreateDocuments2(sessionId, reportingDataModel, parentData, runtimeFolderFieldCollection, folderTypeId, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity, coreDocumentDataInputCollection, false);
                    // A null core result is skipped, which leaves the empty collection created at
                    // the start of the method as the return value.
                    if (documentIds != null)
                    {
                        // ConvertFromCoreModel fills the existing SDK collection in place,
                        // mirroring how the input conversions fill pre-built core targets.
                        result.ConvertFromCoreModel(documentIds);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try, from validation, conversion or the core call,
                // leaves the method as the exception that ProcessExceptionAsFault produces from
                // ex.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Same flow as CreateDocuments2, but it takes the first-generation
        /// DocumentDataInputCollection and calls the core CreateDocuments overload. That overload
        /// returns capture objects, which are reduced to document and folder id pairs before being
        /// converted to SDK identities. The result is likewise empty, not null, when the core
        /// returns nothing.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public DocumentIdentityCollection CreateDocuments(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInputCollection documentData)
        {
            DocumentIdentityCollection result = new DocumentIdentityCollection();
            DalsaTix.Core.Model.Capture.RuntimeFieldCollection runtimeFolderFieldCollection = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
            DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
            DalsaTix.Core.Model.Capture.DocumentIdentityCollection documentIds = null;
            DalsaTix.Core.Model.Capture.DocumentDataInputCollection coreDocumentDataInputCollection = new DalsaTix.Core.Model.Capture.DocumentDataInputCollection();
            try
            {
                // validation starts
                ArgumentValidator.ValidateListForNotNullOrEmpty("documentData", documentData);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    if (runtimeFolderFields != null)
                    {
                        runtimeFolderFields.ConvertCollectionToCoreModel(runtimeFolderFieldCollection);
                    }

                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    if (documentData != null)
                    {
                        documentData.ConvertCollectionToCoreModel(coreDocumentDataInputCollection);
                    }

                    var parentData = new DalsaTix.Core.Model.Capture.CaptureObject { FolderId = parentId };
                    // The core overload takes a node name at this position; an empty string is
                    // always sent.
                    string nodeName = string.Empty;
                    var captureObjects = service.CreateDocuments(sessionId, reportingDataModel, parentData, runtimeFolderFieldCollection, nodeName, folderTypeId, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity, coreDocumentDataInputCollection);
                    if (captureObjects != null)
                    {
                        // documentIds gets one entry per returned capture object, holding only its
                        // DocumentId and FolderId. For example, three capture objects yield three
                        // entries, and any other capture object data is dropped.
                        documentIds = new DalsaTix.Core.Model.Capture.DocumentIdentityCollection();
                        foreach (var captureObject in captureObjects)
                        {
                            documentIds.Add(new DalsaTix.Core.Model.Capture.DocumentIdentity { DocumentId = captureObject.DocumentId, FolderId = captureObject.FolderId });
                        }

                        result.ConvertFromCoreModel(documentIds);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Creates one document from the supplied page data and returns its identity, or null when
        /// the core call returns nothing. pages goes through the not-null-or-empty validator.
        /// Runtime fields and reporting data are optional and fall back to the empty core objects
        /// built before the try.
        /// </summary>
        public DocumentIdentity CreateDocumentWithPages(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, string documentTypeId, string folderTypeId, PageDataCollection pages)
        {
            DocumentIdentity result = null;
            DalsaTix.Core.Model.Capture.RuntimeFieldCollection runtimeFieldCollection = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
            DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
            DalsaTix.Core.Model.Capture.PageDataCollection pageData = new DalsaTix.Core.Model.Capture.PageDataCollection();
            try
            {
                // validation starts
                ArgumentValidator.ValidateListForNotNullOrEmpty("pages", pages);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    if (runtimeFields != null)
                    {
                        runtimeFields.ConvertCollectionToCoreModel(runtimeFieldCollection);
                    }

                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    if (pages != null)
                    {
                        pages.ConvertCollectionToCoreModel(pageData);
                    }

                    var parentData = new DalsaTix.Core.Model.Capture.CaptureObject { FolderId = parentId };
                    // The fifth argument is always null here. documentTypeId and folderTypeId are
                    // forwarded unchanged.
                    var identity = service.CreateDocumentWithPages(sessionId, reportingDataModel, parentData, runtimeFieldCollection, null, documentTypeId, folderTypeId, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity, pageData);
                    if (identity != null)
                    {
                        // Only DocumentId and FolderId are copied from the core result into a new
                        // core DocumentIdentity before conversion. result is assigned only inside
                        // this branch, so it stays null when the core returns nothing.
                        var coreIdentity = new DalsaTix.Core.Model.Capture.DocumentIdentity { DocumentId = identity.DocumentId, FolderId = identity.FolderId };
                        result = new DocumentIdentity();
                        result.ConvertFromCoreModel(coreIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Creates a single document from a file path at insertIndex within the parent folder. No
        /// argument is validated here, so null or empty strings go straight to the core call, and
        /// any failure there comes back through the fault handler. Returns null when the core
        /// returns no identity.
        /// </summary>
        public DocumentIdentity CreateDocument(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex, string documentTypeId, string folderTypeId)
        {
            DocumentIdentity result = null;
            DalsaTix.Core.Model.Capture.RuntimeFieldCollection runtimeRecordFieldCollection = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
            DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
            try
            {
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    if (runtimeFields != null)
                    {
                        runtimeFields.ConvertCollectionToCoreModel(runtimeRecordFieldCollection);
                    }

                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    var parentData = new DalsaTix.Core.Model.Capture.CaptureObject { FolderId = parentId };
                    // Besides the null fifth argument, the last two arguments are always null.
                    // insertIndex is forwarded unchanged, so its accepted range is decided by the
                    // core service.
                    var identity = service.CreateDocument(sessionId, reportingDataModel, parentData, runtimeRecordFieldCollection, null, filePath, insertIndex, documentTypeId, folderTypeId, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity, null, null);
                    if (identity != null)
                    {
                        var coreIdentity = new DalsaTix.Core.Model.Capture.DocumentIdentity { DocumentId = identity.DocumentId, FolderId = identity.FolderId };
                        result = new DocumentIdentity();
                        result.ConvertFromCoreModel(coreIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Variant of CreateDocument that also forwards runtime field properties. Unlike
        /// CreateDocument, the parent is passed as the plain parentId string rather than wrapped in
        /// a capture object. The core result is already a core DocumentIdentity, so it is converted
        /// without the copy step.
        /// </summary>
        public DocumentIdentity CreateDocument2(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex, string documentTypeId, string folderTypeId, FieldPropertiesCollection runtimeFieldProperties)
        {
            DocumentIdentity result = null;
            // Empty by default, so a null runtimeFieldProperties still sends an empty properties
            // collection to the core call.
            DalsaTix.Core.Model.Capture.FieldPropertiesCollection parentRuntimeFieldPropertyCollection = new DalsaTix.Core.Model.Capture.FieldPropertiesCollection();
            DalsaTix.Core.Model.Capture.RuntimeFieldCollection runtimeRecordFieldCollection = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
            DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
            try
            {
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    if (runtimeFields != null)
                    {
                        runtimeFields.ConvertCollectionToCoreModel(runtimeRecordFieldCollection);
                    }

                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    if (runtimeFieldProperties != null)
                    {
                        runtimeFieldProperties.ConvertCollectionToCoreModel(parentRuntimeFieldPropertyCollection);
                    }

                    // The argument order differs from CreateDocument: the field properties come
                    // before the activity type, and two nulls follow it.
                    var identity = service.CreateDocument2(sessionId, reportingDataModel, parentId, runtimeRecordFieldCollection, null, filePath, insertIndex, documentTypeId, folderTypeId, parentRuntimeFieldPropertyCollection, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity, null, null);
                    if (identity != null)
                    {
                        result = new DocumentIdentity();
                        result.ConvertFromCoreModel(identity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Creates one document from a single DocumentDataInput2 at insertIndex under parentId.
        /// documentDataInput is checked for null before the channel is opened. The converted core
        /// input replaces the default instance created before the try, and null is returned when
        /// the core gives no identity.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public DocumentIdentity CreateDocument3(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInput2 documentDataInput, int insertIndex)
        {
            DocumentIdentity result = null;
            DalsaTix.Core.Model.Capture.DocumentDataInput coreDocumentDataInput = new DalsaTix.Core.Model.Capture.DocumentDataInput();
            DalsaTix.Core.Model.Capture.RuntimeFieldCollection runtimeFolderFieldCollection = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
            DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
            try
            {
                // validation starts
                ArgumentValidator.ValidateForNotNull("documentDataInput", documentDataInput);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    if (runtimeFolderFields != null)
                    {
                        runtimeFolderFields.ConvertCollectionToCoreModel(runtimeFolderFieldCollection);
                    }

                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    if (documentDataInput != null)
                    {
                        coreDocumentDataInput = documentDataInput.ConvertToCoreModel();
                    }

                    // This core overload takes the activity type third, ahead of the parent id,
                    // unlike the other creation calls in this file.
                    var identity = service.CreateDocument3(sessionId, reportingDataModel, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity, parentId, runtimeFolderFieldCollection, folderTypeId, coreDocumentDataInput, insertIndex);
                    if (identity != null)
                    {
                        result = new DocumentIdentity();
                        result.ConvertFromCoreModel(identity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Moves a document into folderId at insertIndex. Both ids are checked as non-empty strings
        /// before the channel is opened. Nothing is returned, so success is signalled only by the
        /// absence of an exception.
        /// </summary>
        public void MoveDocument(string sessionId, ReportingData reportingData, string documentId, string folderId, int insertIndex)
        {
            try
            {
                // Validation starts
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    // Here the default reporting data is created inside the using block, after the
                    // channel exists. It is sent as is when the caller passes null.
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    service.MoveDocument(sessionId, reportingDataModel, documentId, folderId, insertIndex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes one document and returns the core deletion result converted to the SDK type.
        /// failOnError is forwarded to the core call and also decides how an exception ends. When
        /// it is true, the exception is rethrown through the fault handler. When it is false, the
        /// exception becomes a DeletionResult with Succeeded false and the exception message.
        /// </summary>
        public DeletionResult DeleteDocument(string sessionId, string documentId, ReportingData reportingData, bool failOnError)
        {
            try
            {
                // Validation starts
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    // The final false is fixed here; DeleteDocument2 is the overload that lets the
                    // caller set it through allowDeleteOnlineLearningDocument.
                    DalsaTix.Core.Model.DeletionResult deletionResultModel = service.DeleteDocument(sessionId, documentId, reportingDataModel, failOnError, false);

                    DeletionResult result = new DeletionResult();
                    result.ConvertFromCoreModel(deletionResultModel);
                    // Returning from inside the using block still disposes the factory before the
                    // result reaches the caller.
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Because validation is inside the try, a throwing validator with failOnError
                // false also yields a failed result rather than an exception.
                if (failOnError)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }

                // ErrorInfo keeps only ex.Message; the exception type and any inner exceptions are
                // not carried into the result.
                return new DeletionResult { Succeeded = false, ErrorInfo = ex.Message };
            }
        }

        /// <summary>
        /// Same as DeleteDocument, except that allowDeleteOnlineLearningDocument is forwarded to
        /// the core call instead of a fixed false. Error handling follows failOnError in the same
        /// way.
        /// </summary>
        public DeletionResult DeleteDocument2(string sessionId, string documentId, ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningDocument)
        {
            try
            {
                // Validation starts
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.DeletionResult deletionResultModel = service.DeleteDocument(sessionId, documentId, reportingDataModel, failOnError, allowDeleteOnlineLearningDocument);

                    DeletionResult result = new DeletionResult();
                    result.ConvertFromCoreModel(deletionResultModel);
                    return result;
                }
            }
            catch (Exception ex)
            {
                if (failOnError)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }

                return new DeletionResult { Succeeded = false, ErrorInfo = ex.Message };
            }
        }

        /// <summary>
        /// Deletes several documents in one core call. The flag here is ignoreError, whose sense is
        /// the reverse of failOnError: when it is true an exception becomes a failed
        /// DeletionResult, and when it is false the exception is rethrown as a fault. documentIds
        /// is checked only for null, not for emptiness, so an empty list is still sent to the core
        /// service.
        /// </summary>
        public DeletionResult DeleteDocuments(string sessionId, Model.Server.StringCollection documentIds, ReportingData reportingData, bool ignoreError)
        {
            try
            {
                // Validation starts
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    // The SDK string collection is copied item by item into a core
                    // StringCollection without filtering. Null, empty or duplicate ids pass on as
                    // given; for example, two copies of the same id are sent as two entries.
                    DalsaTix.Core.Model.StringCollection docIds = new DalsaTix.Core.Model.StringCollection();
                    foreach (string docId in documentIds)
                    {
                        docIds.Add(docId);
                    }

                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    // ignoreError is forwarded unchanged, and the online-learning flag is fixed to
                    // false; DeleteDocuments2 exposes it.
                    DalsaTix.Core.Model.DeletionResult deletionResultModel = service.DeleteDocuments(sessionId, docIds, reportingDataModel, ignoreError, false);

                    DeletionResult result = new DeletionResult();
                    result.ConvertFromCoreModel(deletionResultModel);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Note the negation: the exception escapes only when errors are not to be ignored.
                if (!ignoreError)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }

                return new DeletionResult { Succeeded = false, ErrorInfo = ex.Message };
            }
        }

        /// <summary>
        /// Same as DeleteDocuments, with allowDeleteOnlineLearningDocument forwarded to the core
        /// call in place of false. The same inverted ignoreError handling applies in the catch
        /// block.
        /// </summary>
        public DeletionResult DeleteDocuments2(string sessionId, Model.Server.StringCollection documentIds, ReportingData reportingData, bool ignoreError, bool allowDeleteOnlineLearningDocument)
        {
            try
            {
                // Validation starts
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    DalsaTix.Core.Model.StringCollection docIds = new DalsaTix.Core.Model.StringCollection();
                    foreach (string docId in documentIds)
                    {
                        docIds.Add(docId);
                    }

                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.DeletionResult deletionResultModel = service.DeleteDocuments(sessionId, docIds, reportingDataModel, ignoreError, allowDeleteOnlineLearningDocument);

                    DeletionResult result = new DeletionResult();
                    result.ConvertFromCoreModel(deletionResultModel);
                    return result;
                }
            }
            catch (Exception ex)
            {
                if (!ignoreError)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }

                return new DeletionResult { Succeeded = false, ErrorInfo = ex.Message };
            }
        }

        /// <summary>
        /// Changes the document type of one document. The identity and then its Id are checked in
        /// that order, because reading Id needs a non-null identity. The core call receives null
        /// for the reporting data and for its last argument; UpdateDocumentType2 is the overload
        /// that sends reporting data.
        /// </summary>
        public void UpdateDocumentType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                // Validation starts
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateForNotNull("id", documentTypeIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentityModel = documentTypeIdentity.ConvertToCoreModel();
                    service.UpdateDocumentType(sessionId, null, documentId, documentTypeIdentityModel, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same checks and core call as UpdateDocumentType, but it sends converted reporting data
        /// instead of null, or a default ReportingData when the caller gives none.
        /// </summary>
        public void UpdateDocumentType2(string sessionId, ReportingData reportingData, string documentId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                // Validation starts
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateForNotNull("id", documentTypeIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService service = factory.CreateChannel();
                    // Both conversions run inside the try after the channel is created, so a
                    // conversion failure also passes through the fault handler.
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity documentTypeIdentityModel = documentTypeIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    service.UpdateDocumentType(sessionId, reportingDataModel, documentId, documentTypeIdentityModel, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion
    }
}
