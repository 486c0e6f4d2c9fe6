namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Pdf;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Users;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.TaldeRo.Common;

    /// <summary>
    /// Defines a class used to perform all document related operations.
    /// </summary>
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Deletes complete binaries for pending delete binaries data chunk.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="binaryChunk">Binary chunk</param>
        public void DeletePendingDeleteBinariesChunk(string sessionId, PendingDeleteBinaryChunk binaryChunk)
        {
            try
            {
                // Each call creates a new processor instance, so no state carries over between
                // requests.
                SessionValidator.Validate(ref sessionId);
                ArgumentValidator.ValidateForNotNull("binaryChunk", binaryChunk);

                new CaptureDocumentProcessor().DeletePendingDeleteBinariesChunk(sessionId, binaryChunk);
            }
            catch (Exception ex)
            {
                // Every failure is converted through the common capture handler before it leaves
                // the service.
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Searches empty folders based on the criteria.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="fromTime">UTC time value from which the search will be performed.</param>
        /// <param name="folderIdsToSkip">Indentifier list of the folders that should
        /// be excluded/skipped on search.</param>
        /// <returns>Empty folders list.</returns>
        public IReadOnlyList<long> SearchEmptyFolders(string sessionId, DateTime fromTime, IReadOnlyList<string> folderIdsToSkip)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // A null skip list is rejected; an empty list means no folders are skipped.
                ArgumentValidator.ValidateForNotNull("folderIdsToSkip", folderIdsToSkip);

                return new CaptureDocumentProcessor().SearchEmptyFolders(sessionId, fromTime, folderIdsToSkip);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Deletes empty folders.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="emptyRootFolderIds">Empty root folder identifiers.</param>
        public void DeleteEmptyFolders(string sessionId, IReadOnlyList<long> emptyRootFolderIds)
        {
            try
            {
                // The argument is checked before the session here, so a null id list fails even
                // with an invalid session.
                ArgumentValidator.ValidateForNotNull("emptyRootFolderIds", emptyRootFolderIds);
                ResourceIdentity userId = SessionValidator.Validate(ref sessionId);

                // The processor returns the sensitive audit data for the deleted folders. It is
                // recorded only after the delete succeeds, and no audit entry is written if the
                // delete throws.
                var auditSensitiveData = new CaptureDocumentProcessor().DeleteEmptyFolders(sessionId, emptyRootFolderIds);

                // The audit entries are attributed to the user resolved from the session; the
                // second argument is passed as null.
                CaptureProcessor.AddAuditEntries(userId, null, auditSensitiveData);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the size of the entire blob storage in bytes.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <returns>Entire blob storage size size.</returns>
        public long GetBlobStorageSize(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new CaptureDocumentProcessor().GetBlobStorageSize(sessionId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Marks document as production ready.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="reportingData">Reporting properties</param>
        /// <param name="documentId">Document identifier that should be production ready.</param>
        public void MarkDocumentAsFinished(string sessionId, ReportingData reportingData, string documentId)
        {
            // The document id is checked before the session, so an empty id is rejected without a
            // session lookup.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            try
            {
                SessionValidator.Validate(ref sessionId);

                new CaptureDocumentProcessor().MarkDocumentAsFinished(sessionId, reportingData, documentId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets number of created documents during tine range.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="fromTime">UTC time value from which the search will be performed for created archived documents.</param>
        /// <param name="toTime">UTC time value to which the search will be performed for created archived documents.</param>
        /// <returns>Number of created documents.</returns>
        public int GetNumberOfCreatedDocuments(string sessionId, DateTime fromTime, DateTime toTime)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new CaptureDocumentProcessor().GetNumberOfCreatedDocuments(sessionId, fromTime, toTime);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Adds the PDF bookmarks.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="bookmarks">Bookmarks collection.</param>
        /// <param name="target">Target to apply the bookmarks to - main PDF or renditions.</param>
        /// <param name="options">Bookmarks options.</param>
        public void AddPdfBookmarks(string sessionId, string documentId, PdfBookmarkCollection bookmarks, short target, PdfBookmarksOptions options)
        {
            //Checks
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // Only the Default and Renditions targets are accepted.
            ArgumentValidator.ValidateAgainstPossibleValues("target", target, (int)PdfTarget.Default, (int)PdfTarget.Renditions);
            ArgumentValidator.ValidateForNotNull("options", options);

            try
            {
                //Check
                //If we do not want to delete the existing bookmarks and the bookmarks collection is empty, we do not need to do anything.
                if (!options.ClearExisting && (bookmarks == null || bookmarks.Count == 0))
                {
                    return;
                }

                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.DocumentClassification };

                // Write permission on document classification is required even though bookmarks
                // target either the main PDF or its renditions.
                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                //Processor
                new CaptureDocumentProcessor().AddPdfBookmarks(sessionId, documentId, bookmarks, target, options);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Marks all documents in folder as production ready.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="reportingData">Reporting properties</param>
        /// <param name="folderId">Folder identifier that should be production ready.</param>
        public void MarkFolderDocumentsAsFinished(string sessionId, ReportingData reportingData, string folderId)
        {
            // An empty folder id is rejected before the session is validated.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            try
            {
                SessionValidator.Validate(ref sessionId);

                new CaptureDocumentProcessor().MarkFolderDocumentsAsFinished(sessionId, reportingData, folderId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Checks if any documentType exists.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentTypeIdentities">Document Types Identities.</param>
        /// <returns>True if exist any Document Type.</returns>
        public bool CheckDocumentTypeExistence(string sessionId, DocumentTypeIdentityCollection documentTypeIdentities)
        {
            try
            {
                // A null or empty identity list is rejected before the processor is called.
                ArgumentValidator.ValidateListForNotNullOrEmpty("documentTypeIdentities", documentTypeIdentities);
                SessionValidator.Validate(ref sessionId);
                return new CaptureDocumentProcessor().CheckDocumentTypeExistence(sessionId, documentTypeIdentities);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Extracts the data fields and images for image snippet.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="batchId">Batch identifier.</param>
        /// <param name="data">Image data.</param>
        /// <param name="mimeType">Mime type.</param>
        /// <param name="initializeBatch">Flags whether as a result of this operation the batch needs to be initialized.</param>
        /// <param name="alwaysTryInitializeBatch">Flags whether the operation should always try to initilize the batch, no matter of the function result.</param>
        /// <returns>Page image data.</returns>
        public PageImageData SavePageImage(string sessionId, string batchId, byte[] data, string mimeType, bool initializeBatch, bool alwaysTryInitializeBatch)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                // Batch id and image data are passed through unchecked; only the MIME type is
                // required up front.
                return new CaptureDocumentProcessor().SavePageImage(sessionId, batchId, data, mimeType, initializeBatch, alwaysTryInitializeBatch);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validates all document fields.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentTypeIdentity">Identifier of the document type.</param>
        /// <param name="documentFields">Document runtime fields to be validated.</param>
        /// <param name="documentSystemProperties">System properties.</param>
        /// <returns>Validation result.</returns>
        public FieldValidationResult2Collection ValidateAllDocumentFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, RuntimeField2Collection documentFields, DocumentSystemProperties documentSystemProperties)
        {
            //Checks
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            // At least one of Name or Id must be set. The second check is only reached when Id is
            // empty, so a null Name and null Id fail on the first check that runs.
            if (string.IsNullOrEmpty(documentTypeIdentity.Name))
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Id", documentTypeIdentity.Id);
            }

            if (string.IsNullOrEmpty(documentTypeIdentity.Id))
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Name", documentTypeIdentity.Name);
            }

            ArgumentValidator.ValidateForNotNull("documentFields", documentFields);

            // A null system properties argument is replaced with a default instance, so the
            // processor never receives null.
            documentSystemProperties = documentSystemProperties ?? new DocumentSystemProperties();

            try
            {
                SessionValidator.Validate(ref sessionId);

                return new CaptureDocumentProcessor().ValidateAllDocumentFields(sessionId, documentTypeIdentity, documentFields, documentSystemProperties);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Saves page rendition.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageId">Page identifier.</param>
        /// <param name="renditionNumber">Rendition Number.</param>
        /// <param name="mimeType">MIME type for the image.</param>
        /// <param name="imageStream">Image stream.</param>
        public void SavePageRendition(string sessionId, string documentId, string pageId, short renditionNumber, string mimeType, byte[] imageStream)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            // A new rendition needs a rendition number of at least one. The get, set and delete
            // methods pass the number through without this check.
            ArgumentValidator.ValidateCountGreaterThanZero("renditionNumber", renditionNumber);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                // The image bytes are not checked here, so null or empty data reaches the
                // processor as sent.
                new CaptureDocumentProcessor().SavePageRendition(sessionId, documentId, pageId, renditionNumber, mimeType, imageStream);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets page rendition.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageId">Page identifier.</param>
        /// <param name="renditionNumber">Rendition Number.</param>
        /// <returns>Byte array representing image content.</returns>
        public byte[] GetPageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.DocumentClassification };

                // Fetching a rendition still asks for Write permission on document classification,
                // the same as the other classification reads in this class.
                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().GetPageRendition(sessionId, documentId, pageId, renditionNumber);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Sets the page source image from rendition (creates the new revision).
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageId">Page identifier.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        public void SetPageSourceImageFromRendition(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.DocumentClassification };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                new CaptureDocumentProcessor().SetPageSourceImageFromRendition(sessionId, documentId, pageId, renditionNumber);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Deletes the page rendition.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageId">Page identifier.</param>
        /// <param name="renditionNumber">Rendition Number.</param>
        public void DeletePageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                new CaptureDocumentProcessor().DeletePageRendition(sessionId, documentId, pageId, renditionNumber);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Add page mask for field.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="color">Color used to mask field. If color was not specified black color will be used.</param>
        /// <returns><c>true</c> if page mask successfully added; <c>false</c> otherwise.</returns>
        public bool AddPageMaskForField(string sessionId, string documentId, int pageIndex, string fieldName, int color)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // Page index is zero-based, so zero is allowed and only negatives are rejected.
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fieldName", fieldName);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ViImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().AddPageMaskForField(sessionId, documentId, pageIndex, fieldName, color);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Add page mask for region.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="left">The left coordinate of the region.</param>
        /// <param name="top">The top coordinate of the region.</param>
        /// <param name="right">The right coordinate of the region.</param>
        /// <param name="bottom">The bottom coordinate of the region.</param>
        /// <param name="color">Color used to mask region. If color was not specified black color will be used.</param>
        /// <returns><c>true</c> if mask successfully added; <c>false</c> otherwise.</returns>
        public bool AddPageMaskForRegion(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom, int color)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
            // Region coordinates must be non-negative. Their ordering (left before right, top
            // before bottom) is not checked here.
            ArgumentValidator.ValidateNumberForNegative("left", left);
            ArgumentValidator.ValidateNumberForNegative("top", top);
            ArgumentValidator.ValidateNumberForNegative("right", right);
            ArgumentValidator.ValidateNumberForNegative("bottom", bottom);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ViImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().AddPageMaskForRegion(sessionId, documentId, pageIndex, left, top, right, bottom, color);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Remove page masks.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="left">The left coordinate of the region.</param>
        /// <param name="top">The top coordinate of the region.</param>
        /// <param name="right">The right coordinate of the region.</param>
        /// <param name="bottom">The bottom coordinate of the region.</param>
        /// <returns>Number of masks that were removed.</returns>
        public int RemovePageMasks(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
            // The region rules here match AddPageMaskForRegion: a non-negative page index and
            // non-negative coordinates.
            ArgumentValidator.ValidateNumberForNegative("left", left);
            ArgumentValidator.ValidateNumberForNegative("top", top);
            ArgumentValidator.ValidateNumberForNegative("right", right);
            ArgumentValidator.ValidateNumberForNegative("bottom", bottom);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ViImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().RemovePageMasks(sessionId, documentId, pageIndex, left, top, right, bottom);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Remove all page masks.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <returns><c>true</c> if all masks successfully removed; <c>false</c> otherwise.</returns>
        public bool RemoveAllPageMasks(string sessionId, string documentId, int pageIndex)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ViImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().RemoveAllPageMasks(sessionId, documentId, pageIndex);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets all masked words.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <returns>List of masked words.</returns>
        public WordCollection GetAllMaskedWords(string sessionId, string documentId, int pageIndex)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ViImageProcessingServer };

                // Reading masked words needs the same Write permission on the image processing ACL
                // as changing masks.
                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().GetAllMaskedWords(sessionId, documentId, pageIndex);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets all page masks.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <returns>List of defined page masks.</returns>
        public PageMaskCollection GetAllPageMasks(string sessionId, string documentId, int pageIndex)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.ViImageProcessingServer };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().GetAllPageMasks(sessionId, documentId, pageIndex);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Check if document page rendition for the specified rendition number has already been defined.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageId">Page identifier.</param>
        /// <param name="renditionNumber">Rendition Number.</param>
        /// <returns><c>true</c> if the rendition of the document page has been defined; <c>false</c> otherwise.</returns>
        public bool IsPageRenditionDefined(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);

            try
            {
                SessionValidator.Validate(ref sessionId);

                return new CaptureDocumentProcessor().IsPageRenditionDefined(sessionId, documentId, pageId, renditionNumber);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the document type image.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Byte array of image representing document type image.</returns>
        public byte[] GetDocumentTypeImage(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId);

                return new CaptureDocumentProcessor().GetDocumentTypeImage(sessionId, documentTypeIdentity);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the document fields properties.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="captureObject">Document identifier.</param>
        /// <param name="fields">Runtime field identity collection.</param>
        /// <returns>Runtime fields collection.</returns>
        public RuntimeField2Collection GetDocumentFieldsProperties(string sessionId, CaptureObject captureObject, RuntimeFieldIdentityCollection fields)
        {
            // The null check reports the name "documentId" because the capture object is what
            // carries the document id.
            ArgumentValidator.ValidateForNotNull("documentId", captureObject);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.DocumentClassification };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                // Only the document id is forwarded, so any other values the caller set on the
                // capture object have no effect on the lookup.
                var reducedObject = new CaptureObject { DocumentId = captureObject.DocumentId};

                return new CaptureDocumentProcessor().GetDocumentFieldsProperties(sessionId, reducedObject, fields);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets image summary for the certain document rendition page.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="pageId">Page identifier.</param>
        /// <param name="renditionNumber">Number of the rendition page.</param>
        /// <returns>Image summary with the image binaries that represents document rendition page.</returns>
        public ImageSummary GetPageRenditionImageSummary(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            try
            {
                SessionValidator.Validate(ref sessionId);

                return new CaptureDocumentProcessor().GetPageRenditionImageSummary(sessionId, documentId, pageId, renditionNumber);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets page summary.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="captureObject">Document identifier.</param>
        /// <param name="pageId">Page identifier.</param>
        /// <returns>Page summary.</returns>
        public PageSummary GetPageSummary(string sessionId, CaptureObject captureObject, string pageId)
        {
            ArgumentValidator.ValidateForNotNull("documentId", captureObject);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.DocumentClassification };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                return new CaptureDocumentProcessor().GetPageSummary(sessionId, captureObject, pageId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Copy a document with all of its pages. It will be possible to edit document referance stream while document object allows updating of the name.
        /// </summary>
        /// <param name="sessionId">User session identifier.</param>
        /// <param name="documentId">The id of the document from which the pages are going to be copied.</param>
        /// <param name="insertIndex">Insertion index (0 based) to insert the new document at. If -1 then insert at end of file.</param>
        /// <returns>the id of the new document.</returns>
        public string CopyDocumentWithPages(string sessionId, string documentId, int insertIndex)
        {
            try
            {
                // Validation is inside the try, so a bad id is also routed through
                // HandleCaptureException. The insertIndex, including -1 for the end, is passed on
                // without being checked here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", documentId);
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.PageProcessing };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);
                return new CaptureDocumentProcessor().CopyDocumentWithPages(sessionId, documentId, insertIndex);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Returns field property values for a document with the client's field and system property
        /// names written back onto the result. A document services no-rows error becomes a user
        /// error, and every other failure goes through the common capture handler.
        /// </summary>
        public FieldPropertiesCollection GetDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesIdentityCollection fieldProperties)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // The argument checks above the try block throw directly, without
            // HandleCaptureException. This is the same in every method that validates before its
            // try.
            ValidateFieldPropertyCollection("fieldProperties", fieldProperties);

            try
            {
                AclTypeCollection requiredAcl = new AclTypeCollection { AclType.DocumentClassification };

                SessionValidator.Validate(ref sessionId, requiredAcl, PermissionType.Write, false, false, true);

                var captureDoc = new CaptureDocumentProcessor();
                var captureProccessor = new CaptureProcessor();

                //Adds the system property to each field made by the user
                foreach (FieldPropertiesIdentity fieldProperty in fieldProperties)
                {
                    RuntimeFieldIdentity runtimeFieldDescriptor = fieldProperty.Identity;
                    // An empty Id falls back to the Name. This changes the caller's identity
                    // object in place before the processor reads it.
                    runtimeFieldDescriptor.Id = string.IsNullOrEmpty(runtimeFieldDescriptor.Id) ? (runtimeFieldDescriptor.Name) : (runtimeFieldDescriptor.Id);

                    foreach (FieldSystemPropertyIdentity systemProperty in fieldProperty.SystemProperties)
                    {
                        // System property identities are filled in before the lookup so the
                        // processor receives complete descriptors for document-level properties.
                        captureProccessor.PopulateSystemPropertyIdentities(systemProperty, ObjectType.Document);
                    }
                }

                //Getting the field properties and their system properties
                FieldPropertiesCollection originalColection = captureDoc.GetDocumentFieldPropertyValues(sessionId, reportingData, documentId, fieldProperties);

                //The current collection that is being updated with names from incomming collection
                int i = 0;
                int j;
                // The returned collection is indexed with the same i and j as the request, so it
                // must come back in the request's order with the same number of fields and system
                // properties. For example, request field 2's third system property updates
                // originalColection[2].PropertyCollection[2].
                foreach (FieldPropertiesIdentity field in fieldProperties)
                {
                    j = 0;
                    //Updating names for the actual field property
                    originalColection[i].Identity.Name = field.Identity.Name;

                    //Iterating over all system fields to update the original collections with
                    //names sent by the client
                    foreach (FieldSystemPropertyIdentity systemProperty in field.SystemProperties)
                    {
                        // A null client name keeps the name the processor returned, but j still
                        // advances so later properties stay aligned.
                        if (systemProperty.Name != null)
                            originalColection[i].PropertyCollection[j].SystemFieldIdentity.Name = systemProperty.Name;
                        j++;
                    }
                    i++;
                }

                return originalColection;
            }
            catch (DocumentServicesException de)
            {
                if (de.ErrorCode == DSErrorCode.NoRowsFound)
                {
                    // A missing-rows error from document services is reported as a user-facing
                    // error code rather than a general capture fault; a null message is passed on
                    // as an empty string.
                    throw ExceptionHandler.CreateUserException(unchecked((ErrorCode)0x800458D3), de, new object[] { de.Message != null ? de.Message : string.Empty});
                }
                throw HandleCaptureException(de);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }
    }
}
