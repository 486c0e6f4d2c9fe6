namespace DalsaTix.Core.Services
{
    using System;
    using System.ServiceModel;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Users;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
    using System.IO;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
    using DocumentSortResult = DalsaTix.Core.Model.Capture.DocumentSortResult;
    using Document = DalsaTix.Core.Model.Capture.Document;

    /// <summary>
    /// The capture document service is a web service used to manage documents and folders. 
    /// It also includes the functionality used for the capture web controls.
    /// </summary>
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Create single or multi page document.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="parentCaptureObject">The capture object that is parent of the document, is used for recall capability.</param>
        /// <param name="runtimeDocumentFields">The metadata fields for the document.</param>
        /// <param name="runtimeFolderFields">The metadata fields for the folder if a new folder will be created at the same time as the document.</param>
        /// <param name="filePath">The path of the data file.</param> 
        /// <param name="insertIndex">The location in the folder to add the document.</param> 
        /// <param name="documentTypeId">The id of the document type to be applied to this document.</param>
        /// <param name="folderTypeId">The id of the folder type of the folder if a new folder will be created at the same time as the document.</param>
        /// <param name="activityType">Set to "No Activity".</param>
        /// <param name="pageImages">The Page Image data to be stored.</param>
        /// <param name="pageDataList">The Page Data to be stored.</param>
        /// <returns>The documentId of the newly created document.</returns>
        public CaptureObject CreateDocument(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeDocumentFields, RuntimeFieldCollection runtimeFolderFields, string filePath, int insertIndex, string documentTypeId, string folderTypeId, ActivityType activityType, PageImageDataCollection pageImages, PageDataCollection pageDataList)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeDocumentFields);
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);
                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Create };
                // sessionId is passed by ref, so every later call uses whatever value Validate
                // leaves in it. The argument checks above run first, so malformed input fails
                // before any session lookup.
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
                var captureProcessor = new CaptureProcessor();
                var captureDocumentProcessor = new CaptureDocumentProcessor();
                var parentPopulateFieldsOutput = new PopulateFieldsOutput();
                var parentFolderTypeIdentity = new FolderTypeIdentity();
                var parentCapture = new CaptureObject();
                // Folder fields are populated only when both folder fields and a folder type id
                // are given. Otherwise parentPopulateFieldsOutput stays the empty instance created
                // above.
                if (runtimeFolderFields != null && !string.IsNullOrEmpty(folderTypeId))
                {
                    parentFolderTypeIdentity.Id = folderTypeId;
                    // parentCapture is a blank object shared by both populate calls, so any state
                    // the folder call leaves on it is visible to the document call.
                    parentPopulateFieldsOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeFolderFields, parentCapture, null, parentFolderTypeIdentity);
                }

                var documentTypeIdentity = new DocumentTypeIdentity();
                // With an empty documentTypeId the identity keeps no Id but is still passed to the
                // populate call below.
                if (!string.IsNullOrEmpty(documentTypeId))
                {
                    documentTypeIdentity.Id = documentTypeId;
                }

                var populateFieldsOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeDocumentFields, parentCapture, documentTypeIdentity, null);

                // This repeats the condition from the folder branch, so the fallback never runs on
                // the empty default output. Type details are loaded only when populating did not
                // set FolderType.
                if (runtimeFolderFields != null && !string.IsNullOrEmpty(folderTypeId) && parentPopulateFieldsOutput.FolderType == null)
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(parentPopulateFieldsOutput, null, parentFolderTypeIdentity);
                }

                // This is the same fallback for the document type, and it is skipped when no type
                // id was given.
                if (populateFieldsOutput.DocumentType == null && !string.IsNullOrEmpty(documentTypeId))
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(populateFieldsOutput, documentTypeIdentity, null);
                }

                return captureDocumentProcessor.CreateDocument(sessionId, reportingData, parentCaptureObject, runtimeDocumentFields, runtimeFolderFields, filePath, insertIndex, documentTypeId, folderTypeId, activityType, pageImages, pageDataList);
            }
            catch (Exception ex)
            {
                // KUTA-4489: Here we handle out of all license volume exception
                if (ex is OutOfAllVolumeException)
                {
                    // The licence exception is checked first and mapped with no inner exception,
                    // so its own detail is not attached to the user error.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureLicenseError, null);
                }

                // KSS-44298 Create Document Image File max page limit issue, message shows as Internal with no error message
                var dse = ex as DocumentServicesException;
                // Only ValueOutOfRange carries the storage message through to the user error. A
                // null message becomes an empty string.
                if (dse != null && dse.ErrorCode == DSErrorCode.ValueOutOfRange)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureUploadPageError, ex, dse.Message ?? string.Empty);
                }

                if (dse != null && dse.ErrorCode == DSErrorCode.PartialPageUploaded)
                {
                    // A partial page upload is reported as the content server being unavailable,
                    // with no inner exception.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ContentServerUnavailable, null);
                }

                // Every other failure is converted by HandleCaptureException, which returns the
                // exception to throw.
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Create single or multi page document.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="parentCaptureObject">The parent capture object.</param>
        /// <param name="runtimeFolderFields">The runtime folder fields.</param>
        /// <param name="runtimeDocumentFields">The metadata fields for the document.</param>
        /// <param name="data">The data</param>
        /// <param name="insertIndex">The location in the folder to add the document.</param>
        /// <param name="documentTypeId">The id of the document type to be applied to this document.</param>
        /// <param name="mimeType">The mime type of the document.</param>
        /// <param name="folderTypeId">The folder type id</param>
        /// <param name="activityType">Set to "No Activity".</param>
        /// <returns>The documentId of the newly created document.</returns>
        public CaptureObject CreateDocumentUsingStream(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeFolderFields, RuntimeFieldCollection runtimeDocumentFields, byte[] data, int insertIndex, string documentTypeId, string mimeType, string folderTypeId, ActivityType activityType)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeDocumentFields);
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);

                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Create };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                // The session check above requires the Create ACL with Write permission, as
                // CreateDocument does.
                var captureProcessor = new CaptureProcessor();

                var captureObject = new CaptureObject();
                // Folder fields are populated whenever they are given, even with an empty
                // folderTypeId; in that case the identity's Id is null or empty.
                if (runtimeFolderFields != null)
                {
                    var folderCaptureObject = new FolderTypeIdentity();
                    folderCaptureObject.Id = folderTypeId;

                    captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeFolderFields, captureObject, null, folderCaptureObject);
                }

                var documentCaptureObject = new DocumentTypeIdentity();
                // The Id is set unconditionally, so a null documentTypeId reaches the populate
                // call as a null Id.
                documentCaptureObject.Id = documentTypeId;

                captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeDocumentFields, captureObject, documentCaptureObject, null);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.CreateDocumentUsingStream(sessionId, reportingData, parentCaptureObject, runtimeFolderFields, runtimeDocumentFields, data, insertIndex, documentTypeId, mimeType, folderTypeId, activityType);
            }
            catch (Exception ex)
            {
                var dse = ex as DocumentServicesException;
                // Only ValueOutOfRange is mapped here. Licence and partial-upload errors go to
                // HandleCaptureException.
                if (dse != null && dse.ErrorCode == DSErrorCode.ValueOutOfRange)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureUploadPageError, ex, dse.Message ?? string.Empty);
                }

                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Create page using stream.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentId">The id of the document to add a page to.</param>
        /// <param name="runtimeFields">The metadata fields for the document.</param>
        /// <param name="data">The stream of the data file.</param>
        /// <param name="insertIndex">The location in the document to add the page.</param>
        /// <param name="mimeType">MIME type of the page.</param>
        /// <param name="fromImport">boolean is about snippet</param>
        public void CreatePageUsingStream(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, byte[] data, int insertIndex, string mimeType, bool fromImport)
        {
            try
            {
                // Only null is rejected; an empty document id passes through to the processor.
                ArgumentValidator.ValidateForNotNull("documentId", documentId);
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);

                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Create };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                var cp = new CaptureProcessor();
                // Neither type identity is given, so the document id is the only context for
                // populating the fields.
                CaptureObject captureObject = new CaptureObject { DocumentId = documentId };
                cp.PopulateRuntimeFieldsIfRequired(runtimeFields, captureObject, null, null);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.CreatePageUsingStream(sessionId, reportingData, documentId, runtimeFields, data, insertIndex, mimeType, fromImport);
            }
            catch (Exception ex)
            {
                // KSS-44298 Create Document Image File max page limit issue, message shows as Internal with no error message
                var dse = ex as DocumentServicesException;
                if (dse != null && dse.ErrorCode == DSErrorCode.ValueOutOfRange)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureUploadPageError, ex, dse.Message ?? string.Empty);
                }

                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Create page from snippet data.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentId">The id of the document to add a page to.</param>
        /// <param name="runtimeFields">The metadata fields for the document.</param>
        /// <param name="rectangleJson">Snippet rectangle</param>
        /// <param name="insertIndex">The location in the document to add the page.</param>
        public void CreatePageFromSnippetRectangle(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string rectangleJson, int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentId", documentId);
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);

                var aclTypes = new AclTypeCollection() { AclType.Create };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                var cp = new CaptureProcessor();
                CaptureObject captureObject = new CaptureObject { DocumentId = documentId };
                cp.PopulateRuntimeFieldsIfRequired(runtimeFields, captureObject, null, null);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.CreatePageFromSnippetRectangle(sessionId, reportingData, documentId, runtimeFields, rectangleJson, insertIndex);
            }
            catch (Exception ex)
            {
                var dse = ex as DocumentServicesException;
                if (dse != null && dse.ErrorCode == DSErrorCode.ValueOutOfRange)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureUploadPageError, ex, dse.Message ?? string.Empty);
                }

                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Create page.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentId">The id of the document to add a page to.</param>
        /// <param name="runtimeFields">The metadata fields for the document.</param>
        /// <param name="filePath">The path of the data file.</param>
        /// <param name="insertIndex">The location in the document to add the page.</param>
        public void CreatePage(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentId", documentId);
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);

                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Create };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                CaptureProcessor cp = new CaptureProcessor();
                CaptureObject captureObject = new CaptureObject { DocumentId = documentId };
                cp.PopulateRuntimeFieldsIfRequired(runtimeFields, captureObject, null, null);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.CreatePage(sessionId, reportingData, documentId, runtimeFields, filePath, insertIndex);
            }
            catch (Exception ex)
            {
                // KUTA-4489: Here we handle out of all license volume exception
                if (ex is OutOfAllVolumeException)
                {
                    // A licence failure when adding a page maps to CaptureUploadPageLicenseError,
                    // not the CaptureLicenseError used when creating a document.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureUploadPageLicenseError, null);
                }

                // KSS-44298 Create Document Image File max page limit issue, message shows as Internal with no error message
                var dse = ex as DocumentServicesException;
                if (dse != null && dse.ErrorCode == DSErrorCode.ValueOutOfRange)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureUploadPageError, ex, dse.Message ?? string.Empty);
                }

                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Get source file.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentId">The ID of the document.</param>
        /// <returns>The source file object with the filepath of the newly created file and the mime type.</returns>
        public DocumentSourceFile GetSourceFile(string sessionId, ReportingData reportingData, string documentId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentId", documentId);

                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Read };
                // The Read ACL is requested together with PermissionType.Write.
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetSourceFile(sessionId, reportingData, documentId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Get single or multi page document.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="captureObject">The capture object to retriew the associated document</param>
        /// <param name="isCreateJobSync">Indicates whether the create job is synchornous or not</param>
        /// <returns>The document object with the data file path, the MIME Type of the file and metadata fields.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public Document GetDocument(string sessionId, ReportingData reportingData, CaptureObject captureObject, bool isCreateJobSync = false)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentId", captureObject);
                // captureObject must pass the null check first. Both failures report the parameter
                // as documentId.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);

                // This call will validate that Federated security checks have completed.
                if (ApplicationSettings.IsRtts || ApplicationSettings.IsRttsMultitenantDeployment)
                {
                    // Do not validate for RTTS. This is done for performance reasons.
                    var sessionSummary = new SessionSummary(sessionId, true);
                    // In RTTS deployments the ACL check is skipped for every caller, since
                    // Validate2 receives AclType.None and PermissionType.Invalid. sessionId is
                    // not passed by ref on this path, so it stays as received.
                    SessionValidator.Validate2(sessionSummary, AclType.None, PermissionType.Invalid);
                }
                else
                {
                    // Only a synchronous create-job call made with the customer session id skips
                    // the ACL check. isCreateJobSync defaults to false, so any other call with
                    // that session id still gets the full Read check.
                    if (isCreateJobSync && sessionId == GlobalSettings.TaldeRoCustomerSessionId)
                    {
                        var sessionSummary = new SessionSummary(sessionId, true);
                        SessionValidator.Validate2(sessionSummary, AclType.None, PermissionType.Invalid);
                    }
                    else
                    {
                        var aclTypes = new AclTypeCollection() { AclType.Read };
                        // The Read ACL is paired with PermissionType.Write, as in the other read
                        // methods of this service.
                        SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);
                    }
                }

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetDocument(sessionId, reportingData, captureObject);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Search and return list of documents with providing metadata criteria.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentSearchCriteria">List of metadata criteria and their values.</param>
        /// <returns>The list of documents found.</returns>
        public DocumentCollection SearchDocuments(string sessionId, ReportingData reportingData, DocumentSearchCriteria documentSearchCriteria)
        {
            try
            {
                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Read };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                // The session is validated before the criteria, so a caller with an invalid
                // session gets the session error even when criteria are missing. The
                // ArgumentException thrown here also passes through HandleCaptureException.
                if (documentSearchCriteria == null || documentSearchCriteria.IsEmpty)
                {
                    throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.DocumentSearchCriteriaMustBeSpecified), "documentSearchCriteria");
                }

                // This runs only on criteria that are present and not empty.
                documentSearchCriteria.Validate();

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.SearchDocuments(sessionId, documentSearchCriteria);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// This webmethod returns a list of documents presorted on the given three metadata fields.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="folderId">The id of the folder whose documents are sorted.</param>
        /// <param name="field1NameForSort">The first field name that should be used to sort the collection</param>
        /// <param name="field2NameForSort">The second field name that should be used to sort the collection</param>
        /// <param name="field3NameForSort">The third field name that should be used to sort the collection</param>
        /// <param name="ascending">Determines whether the list will be sorted in ascending (TRUE) or descending(FALSE) order.</param>
        /// <returns>List of documents in a defined order that corresponds to the fields sent.</returns>
        public DocumentSortResult GetDocumentsInOrder(string sessionId, string folderId, string field1NameForSort, string field2NameForSort, string field3NameForSort, bool ascending)
        {
            try
            {
                // Only the folder id is checked. The three sort field names and the direction are
                // passed through unchanged, so null names reach the processor.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Read };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetDocumentsInOrder(sessionId, folderId, field1NameForSort, field2NameForSort, field3NameForSort, ascending);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Save text extension.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentId">The ID of the document to be associated with the text extension.</param>
        /// <param name="name">The name of the text extension to save.</param>
        /// <param name="text">The text to save.</param>
        public void SaveTextExtension(string sessionId, ReportingData reportingData, string documentId, string name, string text)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                // Null text is rejected but an empty string is accepted, unlike documentId and
                // name.
                ArgumentValidator.ValidateForNotNull("text", text);

                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Capture };
                // Saving requires the Capture ACL, while reading text extensions checks logon
                // only.
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.SaveTextExtension(sessionId, reportingData, documentId, name, text);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Get text extension.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentId">The ID of the document.</param>
        /// <param name="name">The name of the OCR extension attached to this document.</param>
        /// <returns>The text of the specified ocr extension.</returns>
        public string GetTextExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

                // This call will validate that Federated security checks have completed.
                SessionValidator.Validate(ref sessionId); // Logon only, skipping the ACL check

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                // This passes false; the NoThrow variant passes true.
                return captureDocumentProcessor.GetTextExtension(sessionId, reportingData, documentId, name, false);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Get text extension without exceptions
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The reporting data</param>
        /// <param name="documentId">The document Id</param>
        /// <param name="name">The name</param>
        /// <returns>Text</returns>
        public string GetTextExtensionNoThrow(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

                // This call will validate that Federated security checks have completed.
                SessionValidator.Validate(ref sessionId); // Logon only, skipping the ACL check

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                // The true flag is the only difference from GetTextExtension. Argument and session
                // failures above still throw through the catch.
                return captureDocumentProcessor.GetTextExtension(sessionId, reportingData, documentId, name, true);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Get text extension.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="documentId">The ID of the document.</param>
        /// <param name="names">The names of the OCR extensions attached to this document.</param>
        /// <returns>A List of ocr extensions.</returns>
        public StringCollection GetTextExtensions(string sessionId, ReportingData reportingData, string documentId, string[] names)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // An empty array is rejected as well as a null one.
                ArgumentValidator.ValidateListForNotNullOrEmpty("names", names);

                foreach (var name in names)
                {
                    // Each entry must be non-null and non-empty, and a failure names the parameter
                    // "name". Duplicates are not checked and go to the processor as given.
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                }

                // This call will validate that Federated security checks have completed.
                SessionValidator.Validate(ref sessionId); // Logon only, skipping the ACL check

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                // This passes false; the NoThrow variant passes true.
                return captureDocumentProcessor.GetTextExtensions(sessionId, reportingData, documentId, names, false);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Get text extension
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">Reporting data</param>
        /// <param name="documentId">The document id</param>
        /// <param name="names">Names</param>
        /// <returns>A string collection</returns>
        public StringCollection GetTextExtensionsNoThrow(string sessionId, ReportingData reportingData, string documentId, string[] names)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateListForNotNullOrEmpty("names", names);

                foreach (var name in names)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                }

                // This call will validate that Federated security checks have completed.
                SessionValidator.Validate(ref sessionId); // Logon only, skipping the ACL check

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                // The true flag is the only difference from GetTextExtensions. Argument and
                // session failures above still throw through the catch.
                return captureDocumentProcessor.GetTextExtensions(sessionId, reportingData, documentId, names, true);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Create folder.
        /// </summary>
        /// <param name="sessionId">The session Id for this method call. This is used for authentication so that a user session with adequate permissions is used to call this method.</param>
        /// <param name="reportingData">The object that is used to log the status of this process end-to-end.</param>
        /// <param name="parentId">The id of the parent folder, can be null if it is a root level folder.</param>
        /// <param name="runtimeFields">The metadata fields for the folder.</param>
        /// <param name="insertIndex">The location in the parent folder to add the folder.</param> 
        /// <param name="folderTypeCategory">The category for this folder.</param> 
        /// <param name="folderTypeIdentity">The actual folder type</param>
        /// <returns>The folderId of the newly created folder.</returns>
        public string CreateFolder(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, int insertIndex, CategoryIdentity folderTypeCategory, FolderTypeIdentity folderTypeIdentity)
        {
            try
            {
                string folderTypeId = null;

                // This call will validate that Federated security checks have completed.
                var aclTypes = new AclTypeCollection() { AclType.Write };
                // The Write ACL is required here, unlike the page and document creation methods,
                // which require Create.
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, false, true);

                // This changes the caller's identity object before the lookup, and only when a
                // parent folder is given. A root-level folder keeps the AutomaticallyPopulate
                // value it was sent with.
                if ((!string.IsNullOrEmpty(parentId)) && (folderTypeIdentity != null))
                {
                    folderTypeIdentity.AutomaticallyPopulate = false;
                }

                // An identity with this exact id, compared case-insensitively, skips the lookup
                // entirely. folderTypeId then stays null and the folder is created without a type
                // id, the same as when no identity is sent.
                if ((folderTypeIdentity != null) && (!"0BA56967F1FC42EC89758D4674149019".Equals(folderTypeIdentity.Id, StringComparison.OrdinalIgnoreCase)))
                {
                    // With both Id and Name empty there is nothing to look up, so no error is
                    // raised and folderTypeId stays null.
                    if (!string.IsNullOrEmpty(folderTypeIdentity.Id) || !string.IsNullOrEmpty(folderTypeIdentity.Name))
                    {
                        // SingleOrDefault throws InvalidOperationException when more than one
                        // returned summary matches by id or name. That failure goes through
                        // HandleCaptureException rather than producing the category mismatch
                        // error.
                        var existingFolderType = GetFolderTypes(sessionId, parentId, reportingData, folderTypeIdentity).SingleOrDefault<FolderTypeSummary>(folder => folder.Identity.EqualsByIdOrName(folderTypeIdentity));
                        var foundFolderType = existingFolderType == null ? null : existingFolderType.Identity;
                        if (foundFolderType != null)
                        {
                            // A requested Version of 0 accepts any stored version, and a blank
                            // Name accepts any stored name; otherwise each must match the found
                            // type. For example, asking for Name "Invoices" with Version 0 accepts
                            // the stored "Invoices" type at whatever version it has, while a
                            // nonzero Version that EqualsByVersion rejects raises
                            // RequestedCategoryDoesNotMatch.
                            if ((folderTypeIdentity.Version == 0 || foundFolderType.EqualsByVersion(folderTypeIdentity)) && (string.IsNullOrWhiteSpace(folderTypeIdentity.Name) || foundFolderType.EqualsByName(folderTypeIdentity)))
                            {
                                CaptureProcessor cp = new CaptureProcessor();
                                CaptureObject captureObject = new CaptureObject();
                                // Fields are populated against the found type, which carries the
                                // stored id and version, not against the identity the caller sent.
                                cp.PopulateRuntimeFieldsIfRequired(runtimeFields, captureObject, null, foundFolderType);

                                // The stored id is used even when the request matched by name
                                // only, so the processor receives either a looked-up id or null.
                                folderTypeId = foundFolderType.Id;
                            }
                            else
                            {
                                // A version or name mismatch and a type that was not found both
                                // raise the same error.
                                throw ExceptionHandler.CreateUserException(ErrorCode.RequestedCategoryDoesNotMatch, null);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.RequestedCategoryDoesNotMatch, null);
                        }
                    }
                }

                // Reached with folderTypeId null when no identity, the fixed id above, or an
                // identity with neither id nor name was sent.
                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.CreateFolder(sessionId, reportingData, parentId, runtimeFields, insertIndex, folderTypeId);
            }
            catch (Exception ex)
            {
                DocumentServicesException dse = ex as DocumentServicesException;
                if (dse != null)
                {
                    if (dse.ErrorCode == DSErrorCode.ValueOutOfRange)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CaptureUploadPageError, ex, dse.Message);
                    }
                    else if (dse.ErrorCode == DSErrorCode.OperationFailed)
                    {
                        // For OperationFailed the inner exception's message is shown when there is
                        // one, otherwise the service exception's own. Other service error codes
                        // fall through to HandleCaptureException.
                        throw ExceptionHandler.CreateUserException(ErrorCode.OperationFailed, ex, ex.InnerException != null ? ex.InnerException.Message : dse.Message);
                    }
                }

                throw HandleCaptureException(ex);
            }
        }
    }
}
