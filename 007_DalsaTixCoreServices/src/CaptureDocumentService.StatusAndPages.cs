using System;
using System.IO;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.ThinClient.DocumentServices;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Sets the status of the document
        /// </summary>
        /// <param name="sessionId">User session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="documentStatus">The document status</param>
        /// <param name="message">error message if the status is out of the value range</param>        
        public void SetDocumentStatus(
            string sessionId,
            ReportingData reportingData,
            string documentId,
            short documentStatus,
            string message)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.WriteCaptureData);
                // Arguments are checked before the session, so a call with an empty documentId
                // fails without touching the session. sessionId is passed by ref, so the value the
                // processor receives is the one Validate leaves in it.
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().SetDocumentStatus(sessionId, reportingData, documentId, documentStatus, message);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Sets the status of the folder
        /// </summary>
        /// <param name="sessionId">User session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="folderId">The folder ID of the folder for which the status must be updated</param>
        /// <param name="folderStatus">status of the folder</param>
        /// <param name="message">error message if the status is out of the value range</param>
        public void SetFolderStatus(
            string sessionId,
            ReportingData reportingData,
            string folderId,
            short folderStatus,
            string message)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.WriteCaptureData);
                // As with documents, the argument check runs first. The processor receives the
                // sessionId as left by Validate.
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().SetFolderStatus(sessionId, reportingData, folderId, folderStatus, message);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Moves the document into specified folder
        /// </summary>
        /// <param name="sessionId">User session id</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">The document ID</param>
        /// <param name="folderId">The target folder ID</param>
        /// <param name="insertIndex">Index of the position in the target folder at which to insert the document</param>
        public void MoveDocument(
            string sessionId,
            ReportingData reportingData,
            string documentId,
            string folderId,
            int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                // Moving a document requires DeleteCapture, the same permission MovePages asks
                // for, not WriteCaptureData. insertIndex is not range-checked at this layer.
                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.DeleteCapture);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().MoveDocument(sessionId, reportingData, documentId, folderId, insertIndex);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Deletes the selected document from CE Server.
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="documentId">The document ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="failOnError">set to true if service call should fail in case of error</param>
        /// <param name="allowDeleteOnlineLearningDocument">if set to true then application/online learning document will be deleted irrespective of the value of ironman.core/DeleteOnlineLearningData setting</param>
        public DeletionResult DeleteDocument(
            string sessionId,
            string documentId,
            ReportingData reportingData,
            bool failOnError,
            bool allowDeleteOnlineLearningDocument)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                var permissionRequired = new AclTypeCollection(AclType.DeleteData);
                // The identity returned by the session check is kept for the audit entry written
                // after the delete.
                var resourceIdentity = SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().DeleteDocument(sessionId, reportingData, documentId, allowDeleteOnlineLearningDocument);

                // The audit entry is written only after the processor returns. If the delete
                // throws, control jumps to the catch and no DocumentDeleted entry is recorded.
                // resourceIdentity comes from the session check above, so the entry names the
                // validated caller.
                AuditExecutor.AddAuditLogEntry(AuditEntryType.DeleteDocument, documentId, resourceIdentity);

                return new DeletionResult { Succeeded = true };
            }
            catch (Exception exception)
            {
                // Validation failures land here too, because the argument and session checks sit
                // inside the try. With failOnError false, an empty documentId or a rejected
                // session yields Succeeded = false instead of a thrown exception.
                if (failOnError)
                {
                    throw HandleCaptureException(exception);
                }

                // ErrorInfo is the message of the innermost exception of the raw error, not of the
                // HandleCaptureException result. The text is therefore whatever the lowest layer
                // reported.
                return new DeletionResult { Succeeded = false, ErrorInfo = exception.GetBaseException().Message };
            }
        }

        /// <summary>
        /// Delete multiple documents in one server call
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="documentIds">The document IDs</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="ignoreError">set to false if service call should fail in case of error</param>
        /// <param name="allowDeleteOnlineLearningDocument">if set to true then application/online learning documents will be deleted irrespective of the value of ironman.core/DeleteOnlineLearningData setting</param>
        /// <returns>Result as false if ignoreError = true and there is an error, throws exception otherwise</returns>
        public DeletionResult DeleteDocuments(
            string sessionId,
            StringCollection documentIds,
            ReportingData reportingData,
            bool ignoreError,
            bool allowDeleteOnlineLearningDocument)
        {
            try
            {
                // Only the collection itself is checked for null; the IDs inside it are not
                // checked for null or empty strings at this layer.
                ArgumentValidator.ValidateForNotNull("documentIds", documentIds);

                var permissionRequired = new AclTypeCollection(AclType.DeleteData);
                // The identity returned by the session check is kept for the batch audit entries.
                var resourceIdentity = SessionValidator.Validate(ref sessionId, permissionRequired);

                // An empty collection skips both the delete and the audit step and still reports
                // Succeeded = true. The session and DeleteData permission are checked before this
                // point, so an invalid session fails even for an empty list.
                if (documentIds.Any())
                {
                    new CaptureDocumentProcessor().DeleteDocuments(sessionId, reportingData, documentIds, allowDeleteOnlineLearningDocument);

                    // Audit entries are added only after the whole batch call returns. If
                    // DeleteDocuments throws on any ID, none of the IDs in documentIds get an
                    // entry here, however far the processor got before failing.
                    CaptureProcessor.AddAuditEntries(resourceIdentity, documentIds, null);
                }

                return new DeletionResult { Succeeded = true };
            }
            catch (Exception exception)
            {
                // Unlike DeleteDocument, the exception is converted before the ignoreError check,
                // so ErrorInfo carries the base message of the converted exception. A null
                // documentIds also ends up here and, with ignoreError true, returns Succeeded =
                // false.
                Exception convertException = HandleCaptureException(exception);

                if (!ignoreError)
                {
                    throw convertException;
                }

                return new DeletionResult { Succeeded = false, ErrorInfo = convertException.GetBaseException().Message };
            }
        }

        /// <summary>
        /// Rejects the specified pages of the document
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="documentId">The document ID</param>
        /// <param name="pageIndexes">The page indexes.The indexes start at 0 (zero).</param>
        /// <param name="reason">The reason</param>
        public void RejectPages(
            string sessionId,
            string documentId,
            PageIndexCollection pageIndexes,
            string reason)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // Only null is rejected; an empty pageIndexes passes through to the processor.
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                var permissionRequired = new AclTypeCollection(
                        AclType.ModifyPages
                    );
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().RejectPages(sessionId, documentId, pageIndexes, reason);
            }
            catch (DocumentServicesException dsx)
            {
                throw HandleDocumentServicesException(dsx);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Unrejects the specified pages of the document
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="documentId">The document ID</param>
        /// <param name="pageIndexes">The page indexes.The indexes start at 0 (zero).</param>
        public void UnrejectPages(
            string sessionId,
            string documentId,
            PageIndexCollection pageIndexes)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                var permissionRequired = new AclTypeCollection(
                        AclType.ModifyPages
                    );
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().UnrejectPages(sessionId, documentId, pageIndexes);
            }
            catch (DocumentServicesException dsx)
            {
                throw HandleDocumentServicesException(dsx);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Gets the rejected pages.
        /// </summary>
        /// <param name="sessionId">A valid sessionId.</param>
        /// <param name="documentId">The document id.</param>
        public RejectedPages GetRejectedPages(
            string sessionId,
            string documentId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                // No permission set is passed, so any valid session may read the rejected pages.
                // Rejecting and unrejecting need ModifyPages.
                SessionValidator.Validate(ref sessionId);

                return new CaptureDocumentProcessor().GetRejectedPages(sessionId, documentId);
            }
            catch (DocumentServicesException dsx)
            {
                throw HandleDocumentServicesException(dsx);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Creates a new Document from the pages after the given PageIndex
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">ID of the document to be splitted</param>
        /// <param name="pageIndex">index for a split</param>
        /// <returns>ID of the newly created Document</returns>
        public string SplitDocument(
            string sessionId,
            ReportingData reportingData,
            string documentId,
            int pageIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.SplitDocument);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                // pageIndex is not range-checked at this layer; its bounds are left to the
                // processor.
                return new CaptureDocumentProcessor().SplitDocument(sessionId, reportingData, documentId, pageIndex);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Deletes the specified pages from the document.
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">The document ID.</param>
        /// <param name="pageIndexes">The page indexes.The indexes start at 0 (zero).</param>
        public void DeletePages(
                string sessionId,
                ReportingData reportingData,
                string documentId,
                PageIndexCollection pageIndexes)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // Only null is rejected; an empty pageIndexes passes through to the processor.
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.AddRemovePages);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().DeletePages(sessionId, reportingData, documentId, pageIndexes);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Gets the document, scaled to the given width and height, in the specified format
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="imageId">The ID of the image to be viewed</param>
        /// <param name="desiredWidth">The desired width of the image; if left as 0, will be calculated based off the  image aspect ratio and desired height</param>
        /// <param name="desiredHeight">The desired height of the image; if left as 0, will be calculated based off the  image aspect ratio and desired width</param>
        /// <param name="desiredFormat">The image format<para>Any image format returnable by the Galtarix Capture DocumentServices new_document_image datatype, including TIFF and PDF image format are supported</para></param>
        public DocumentImage GetImage(
            string sessionId,
            ReportingData reportingData,
            string imageId,
            int desiredWidth,
            int desiredHeight,
            string desiredFormat)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("imageId", imageId);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.ViewDocumentImages);

                SessionValidator.Validate(ref sessionId, permissionRequired);

                return new CaptureDocumentProcessor().GetImage(sessionId, reportingData, imageId, desiredWidth, desiredHeight,
                                                          desiredFormat);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Gets the image (scaled and rotated) at specified page from the document
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="docId">The ID of the document</param>
        /// <param name="pageId">The page ID</param>
        /// <param name="desiredWidth">The desired width of the image; if left as 0, will be calculated based off the  image aspect ratio and desired height</param>
        /// <param name="desiredHeight">The desired height of the image; if left as 0, will be calculated based off the  image aspect ratio and desired width</param>
        /// <param name="desiredFormat">The image format<para>Any image format returnable by the Galtarix Capture DocumentServices new_document_image datatype, including TIFF and PDF image format are supported</para></param>
        /// <returns>returns scaled and rotated page stream</returns>
        public Stream GetPageImage(
            string sessionId,
            string docId,
            string pageId,
            int desiredWidth,
            int desiredHeight,
            string desiredFormat)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("docId", docId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.ViewDocumentImages);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                return new CaptureDocumentProcessor().GetPageImage(sessionId, docId, pageId, desiredWidth, desiredHeight, desiredFormat);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Gets the masked page image (scaled and rotated) at specified page from the document
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">The ID of the document</param>
        /// <param name="pageId">The page ID</param>
        /// <param name="desiredWidth">The desired width of the image; if left as 0, will be calculated based off the  image aspect ratio and desired height</param>
        /// <param name="desiredHeight">The desired height of the image; if left as 0, will be calculated based off the  image aspect ratio and desired width</param>
        /// <param name="desiredFormat">The image format<para>Any image format returnable by the Galtarix Capture DocumentServices new_document_image datatype, including TIFF and PDF image format are supported</para></param>
        /// <returns>returns scaled and rotated page stream</returns>
        public DocumentImage GetMaskedPageImage(
            string sessionId,
            ReportingData reportingData,
            string documentId,
            string pageId,
            int desiredWidth,
            int desiredHeight,
            string desiredFormat)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("imageId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.ViewDocumentImages);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                return new CaptureDocumentProcessor().GetMaskedPageImage(
                                    sessionId, reportingData, documentId, pageId, desiredWidth, desiredHeight, desiredFormat);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Gets a collection of  images in a specified format with the specified dimensions
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="imageIds">A collection of Image IDs</param>
        /// <param name="desiredWidth">The desired width of the image; if left as 0, will be calculated based off the image aspect ratio and desired height</param>
        /// <param name="desiredHeight">The desired height of the image; if left as 0, will be calculated based off the image aspect ratio and desired width</param>
        /// <param name="desiredFormat">The image format<para>Any image format returnable by the Galtarix Capture DocumentServices new_document_image datatype, including TIFF and PDF image format are supported</para></param>
        public DocumentImageCollection GetImages(
            string sessionId,
            ReportingData reportingData,
            StringCollection imageIds,
            int desiredWidth,
            int desiredHeight,
            string desiredFormat)
        {
            try
            {
                // An empty imageIds collection is rejected, not only a null one, unlike the batch
                // delete, which accepts an empty list.
                ArgumentValidator.ValidateListForNotNullOrEmpty("imageIds", imageIds);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.ViewDocumentImages);

                SessionValidator.Validate(ref sessionId, permissionRequired);

                return new CaptureDocumentProcessor().GetImages(sessionId, reportingData, imageIds, desiredWidth, desiredHeight, desiredFormat);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Moves the specified pages to the specified document
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">The source document ID</param>
        /// <param name="toDocumentId">The target document ID</param>
        /// <param name="pageIndexes">The page indexes.The indexes start at 0 (zero).</param>
        /// <param name="insertIndex">index at which to insert the pages</param>
        public void MovePages(
            string sessionId,
            ReportingData reportingData,
            string documentId,
            string toDocumentId,
            PageIndexCollection pageIndexes,
            int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("toDocumentId", toDocumentId);
                ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

                // Same permission as MoveDocument. Only null is rejected for pageIndexes, so an
                // empty collection reaches the processor.
                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.DeleteCapture);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().MovePages(sessionId, reportingData, documentId,
                                                   toDocumentId, pageIndexes, insertIndex);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Rotates the specified pages of the document.
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">The document ID.</param>
        /// <param name="pageIndexes">The page indexes.The indexes start at 0 (zero).</param>
        /// <param name="rotationAngle">How much to rotate the image(0, 90, 180, or 270 degrees)</param>
        /// <param name="preserveTextData">preserve text data</param>
        public void RotatePages(
                 string sessionId,
                 ReportingData reportingData,
                 string documentId,
                 PageIndexCollection pageIndexes,
                 short rotationAngle,
                 bool preserveTextData)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // Unlike DeletePages and RejectPages, an empty pageIndexes is rejected here, not
                // only a null one.
                ArgumentValidator.ValidateListForNotNullOrEmpty("pageIndexes", pageIndexes);
                // Only the four right-angle values pass; for example 45, -90 or 360 are rejected
                // before any session check. 0 is accepted.
                ArgumentValidator.ValidateAgainstPossibleValues<short>("rotationAngle", rotationAngle, 0, 90, 180, 270);

                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.RotatePages);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                new CaptureDocumentProcessor().RotatePages(sessionId, reportingData,
                                                      documentId, pageIndexes, rotationAngle, preserveTextData);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Rotates the specified pages of the document.
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">The document ID.</param>
        /// <param name="pageIndexes">The page indexes.The indexes start at 0 (zero).</param>
        /// <param name="rotationAngle">How much to rotate the image(0, 90, 180, or 270 degrees)</param>
        /// <param name="renditionNumber">The rendition number to write revision into</param>
        public void RotatePagesRendition(
                 string sessionId,
                 ReportingData reportingData,
                 string documentId,
                 PageIndexCollection pageIndexes,
                 short rotationAngle,
                 short renditionNumber)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateListForNotNullOrEmpty("pageIndexes", pageIndexes);
                // Same angle rule as RotatePages: only 0, 90, 180 or 270.
                ArgumentValidator.ValidateAgainstPossibleValues<short>("rotationAngle", rotationAngle, 0, 90, 180, 270);
                // renditionNumber must pass the greater-than-zero check. It is turned into a
                // rendition name only after the session check, and the processor receives the
                // name, not the number.
                ArgumentValidator.ValidateCountGreaterThanZero("renditionNumber", renditionNumber);

                // This rendition variant requires DeleteCapture, whereas RotatePages requires
                // RotatePages. A caller holding only the RotatePages permission cannot use it.
                AclTypeCollection permissionRequired = new AclTypeCollection(AclType.DeleteCapture);
                SessionValidator.Validate(ref sessionId, permissionRequired);

                var renditionName = CaptureConfigurationConstants.GetRenditionNameFromNumber(renditionNumber);
                new CaptureDocumentProcessor().RotatePagesRendition(sessionId, reportingData,
                                                      documentId, pageIndexes, rotationAngle, renditionName);
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Sets the document field status
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="reportingData">Additional data to handle reporting events </param>
        /// <param name="captureObject">Document object  </param>
        /// <param name="fieldIdentity">Identity of the field which status has to be updated</param>   
        /// <param name="documentFieldStatus">New status of the field</param>
        /// <param name="message">Message associated with the status update</param>
        /// <param name="fieldValue">Field value</param>
        public void SetDocumentFieldStatus(
            string sessionId,
            ReportingData reportingData,
            CaptureObject captureObject,
            RuntimeFieldIdentity fieldIdentity,
            FieldStatusUpdateAction documentFieldStatus,
            string message,
            object fieldValue)
        {
            try
            {
                // The null check on captureObject must come before the next line, which reads
                // captureObject.DocumentId. Without it, a null argument would fail with a
                // NullReferenceException instead of a validation error.
                ArgumentValidator.ValidateForNotNull("documentId", captureObject);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);
                ValidateFieldIdentity("fieldIdentity", fieldIdentity);

                AclTypeCollection permissionRequired = new AclTypeCollection(
                    AclType.WriteCaptureData,
                    AclType.ModifyDocumentFieldStatus
                    );

                // The field-status entry points all pass skipRuntimeSystemFieldPostProcessing:
                // true, and all require both WriteCaptureData and ModifyDocumentFieldStatus.
                SessionValidator.Validate(ref sessionId, permissionRequired);
                CaptureProcessor captureProcessor = new CaptureProcessor();
                RuntimeFieldIdentityCollection fieldIdentities = new RuntimeFieldIdentityCollection
                            {
                                fieldIdentity
                            };
                // The lookup runs against a new CaptureObject that carries only the document ID.
                // Other members of the caller's captureObject play no part in resolving the field
                // identity.
                CaptureObject document = new CaptureObject() { DocumentId = captureObject.DocumentId };
                // Field identities are resolved after the session check and before the status is
                // written by the processor.
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, document, null, null);

                new CaptureDocumentProcessor().SetDocumentFieldStatus(sessionId, reportingData, captureObject.DocumentId, fieldIdentity, documentFieldStatus, message, fieldValue);
            }
            catch (Exception exception)
            {
                // Only an illegal-argument error from document services becomes the user-facing
                // S_DOC_INVALID_FIELD_VALUE, with the service message as the single format
                // argument. The ?? keeps that argument non-null when the message is missing. Any
                // other DocumentServicesException code falls through to HandleCaptureException.
                DocumentServicesException dse = exception as DocumentServicesException;
                if (dse != null && dse.ErrorCode == DSErrorCode.DSERR_BPM_ILLEGALARGUMENT)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_DOC_INVALID_FIELD_VALUE, exception, new object[] { dse.Message ?? string.Empty });
                }

                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Sets the status of the document´s fields
        /// </summary>
        /// <param name="sessionId">User session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="fieldsStatus">A list of fieldsStatus that contain FieldIdentity, Status and Message</param>   
        public void SetDocumentFieldsStatus(
            string sessionId,
            ReportingData reportingData,
            string documentId,
            FieldStatusCollection fieldsStatus)
        {
            try
            {
                // Only the collection itself is null-checked; its entries are not validated at
                // this layer.
                ArgumentValidator.ValidateForNotNull("fieldsStatus", fieldsStatus);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                AclTypeCollection permissionRequired = new AclTypeCollection(
                    AclType.WriteCaptureData,
                    AclType.ModifyDocumentFieldStatus
                    );

                SessionValidator.Validate(ref sessionId, permissionRequired);
                CaptureProcessor captureProcessor = new CaptureProcessor();
                RuntimeFieldIdentityCollection fieldIdentities = new RuntimeFieldIdentityCollection();
                // A null entry in fieldsStatus makes fs.FieldIdentity throw a
                // NullReferenceException here. Entries are neither filtered nor deduplicated, so
                // repeated identities go into the lookup as given. An empty collection passes
                // validation and still reaches the processor.
                fieldIdentities.AddRange(fieldsStatus.Select(fs => fs.FieldIdentity));
                CaptureObject document = new CaptureObject() { DocumentId = documentId };
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, document, null, null);

                new CaptureDocumentProcessor().SetDocumentFieldsStatus(sessionId, reportingData, documentId, fieldsStatus);
            }
            catch (Exception exception)
            {
                // Same mapping as in SetDocumentFieldStatus: only DSERR_BPM_ILLEGALARGUMENT
                // becomes the invalid-field-value user error; everything else goes through
                // HandleCaptureException.
                DocumentServicesException dse = exception as DocumentServicesException;
                if (dse != null && dse.ErrorCode == DSErrorCode.DSERR_BPM_ILLEGALARGUMENT)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_DOC_INVALID_FIELD_VALUE, exception, new object[] { dse.Message ?? string.Empty });
                }

                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Sets the folder document´s fields status
        /// </summary>
        /// <param name="sessionId">User session ID</param>
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="folderId">Folder ID</param>
        /// <param name="fieldsStatus">A list of fieldsStatus that contain FieldIdentity, Status and Message</param>
        public void SetFolderFieldsStatus(
            string sessionId,
            ReportingData reportingData,
            string folderId,
            FieldStatusCollection fieldsStatus)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("fieldsStatus", fieldsStatus);

                AclTypeCollection permissionRequired = new AclTypeCollection(
                    AclType.WriteCaptureData,
                    AclType.ModifyDocumentFieldStatus
                    );

                SessionValidator.Validate(ref sessionId, permissionRequired);
                CaptureProcessor captureProcessor = new CaptureProcessor();
                RuntimeFieldIdentityCollection fieldIdentities = new RuntimeFieldIdentityCollection();
                foreach (FieldStatus fieldStatus in fieldsStatus)
                {
                    fieldIdentities.Add(fieldStatus.FieldIdentity);
                }

                // The lookup object carries only FolderId, where the document variants above set
                // only DocumentId.
                CaptureObject folder = new CaptureObject() { FolderId = folderId };
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, folder, null, null);

                new CaptureDocumentProcessor().SetFolderFieldsStatus(sessionId, reportingData, folderId, fieldsStatus);
            }
            catch (Exception exception)
            {
                DocumentServicesException dse = exception as DocumentServicesException;
                if (dse != null && dse.ErrorCode == DSErrorCode.DSERR_BPM_ILLEGALARGUMENT)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.S_DOC_INVALID_FIELD_VALUE, exception, new object[] { dse.Message ?? string.Empty });
                }

                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Sets the folder status
        /// </summary>
        /// <param name="sessionId">User session ID</param> 
        /// <param name="reportingData">Additional data to handle reporting events</param>
        /// <param name="folderId">folder ID</param>
        /// <param name="fieldIdentity">Identity of the field which status has to be updated</param>
        /// <param name="folderFieldStatus">status of the folder</param>
        /// <param name="message">error message if the status is out of the value range</param>
        /// <param name="fieldValue">Field value</param>
        public void SetFolderFieldStatus(
            string sessionId,
            ReportingData reportingData,
            string folderId,
            RuntimeFieldIdentity fieldIdentity,
            short folderFieldStatus,
            string message,
            object fieldValue)
        {
            // This overload has no try/catch of its own. Argument checks, the permission check and
            // the illegal-argument mapping all happen inside SetFolderFieldsStatus, so errors
            // surface exactly as they would from that method.
            var fieldsStatus = new FieldStatusCollection
                        {
                            new FieldStatus
                            {
                                // C# allows any short value to be cast to an enum, so a number
                                // with no matching FieldStatusUpdateAction member is passed along
                                // unchanged.
                                FieldIdentity = fieldIdentity,
                                Status = (FieldStatusUpdateAction)folderFieldStatus,
                                ErrorMessage = message,
                                FieldValue = fieldValue
                            }
                        };

            SetFolderFieldsStatus(sessionId, reportingData, folderId, fieldsStatus);
        }
    }
}
