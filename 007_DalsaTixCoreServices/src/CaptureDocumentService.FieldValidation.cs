using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Text.RegularExpressions;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using FieldIdentity = DalsaTix.Core.Model.Capture.FieldIdentity;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// CaptureDocumentService
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        #region ICaptureDocumentService Members

        /// <summary>
        /// Updates the folder field’s value.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="captureObject">Folder</param>
        /// <param name="runtimeField">The field and its value to set.</param>
        public void UpdateFolderFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeField runtimeField, ResourceIdentity resourceIdentity)
        {
            try
            {
                // Only FolderId is taken from the incoming object. The processor receives a fresh
                // CaptureObject holding just that id, so any other properties the caller set are
                // not passed on.
                ArgumentValidator.ValidateForNotNull("folderId", captureObject);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", captureObject.FolderId);
                ArgumentValidator.ValidateForNotNull("runtimeField", runtimeField);

                // Changing a folder field requires Execute permission on CaptureModify.
                // SessionValidator takes the session id by ref, so the value used afterwards is
                // whatever the validator leaves in it.
                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureProcessor captureProcessor = new CaptureProcessor();
                // The single field is wrapped in a collection only so PopulateSystemRuntimeFields
                // can fill in system values. Because the same runtimeField instance is passed on
                // below, any values filled in on it are carried through.
                RuntimeFieldCollection runtimeFields = new RuntimeFieldCollection { runtimeField };
                CaptureObject captureRequest = new CaptureObject { FolderId = captureObject.FolderId };

                // System runtime fields are populated before the update, so the processor receives
                // them already filled in.
                captureProcessor.PopulateSystemRuntimeFields(runtimeFields, true);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.UpdateFolderFieldValue(sessionId, reportingData, captureRequest, runtimeField, resourceIdentity);
            }
            catch (Exception ex)
            {
                // A DocumentServicesException with WrongParameterValue is turned into a user
                // exception with ErrorCode.MultipleSPSites, carrying the service message or an
                // empty string when the message is null. All other failures go through
                // HandleCaptureException. The same mapping is repeated in UpdateFolderFieldValues,
                // UpdatePages and both alternatives methods, and they are kept in step.
                DocumentServicesException documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.WrongParameterValue)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MultipleSPSites, ex, documentServicesException.Message ?? string.Empty);
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Inserts the table field rows.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">Identifier of the document.</param>
        /// <param name="tableFieldId">Identifier of the table field.</param>
        /// <param name="insertIndex">Index row to start insert</param>
        /// <param name="rowsNumber">The number of rows to insert.</param>
        public void InsertTableFieldRows(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int insertIndex, int rowsNumber)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tableFieldId", tableFieldId);
                // rowsNumber must be greater than zero. insertIndex is not checked here, so any
                // range rule for it is left to the processor.
                ArgumentValidator.ValidateCountGreaterThanZero("rowsNumber", rowsNumber);

                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.InsertTableFieldRows(sessionId, reportingData, documentId, tableFieldId, insertIndex, rowsNumber);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Deletes the table field row.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">Identifier of the document.</param>
        /// <param name="tableFieldId">Identifier of the table field.</param>
        /// <param name="rowIndexes">Indexes of the rows.</param>
        public void DeleteTableFieldRow(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, RowIndexCollection rowIndexes)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // rowIndexes is passed on without a null or empty check, so how an empty or null
                // collection is handled depends on the processor.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tableFieldId", tableFieldId);

                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.DeleteTableFieldRow(sessionId, reportingData, documentId, tableFieldId, rowIndexes);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Interpolates the table field.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">Identifier of the document.</param>
        /// <param name="tableFieldId">Identifier of the table field.</param>
        /// <param name="selectedIndex">Index of the selected.</param>
        public void InterpolateTableField(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int selectedIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // selectedIndex is not range-checked here and is forwarded as given.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tableFieldId", tableFieldId);

                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.InterpolateTableField(sessionId, reportingData, documentId, tableFieldId, selectedIndex);

            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }


        /// <summary>
        /// Updates the folder field’s value.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="runtimeFields">The runtime fields and its values to set.</param>
        /// <param name="associatedResourceGroups">User Groups that will be included for file documents.</param>
        public void UpdateFolderFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldCollection runtimeFields, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups)
        {
            try
            {
                // The "folderId" name is reported for both a null captureObject and an empty
                // FolderId.
                ArgumentValidator.ValidateForNotNull("folderId", captureObject);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", captureObject.FolderId);
                ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);

                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                CaptureProcessor captureProcessor = new CaptureProcessor();
                CaptureObject captureRequest = new CaptureObject { FolderId = captureObject.FolderId };

                // System fields are populated on the caller's collection in place, before it is
                // handed to the processor together with the associated resource groups.
                captureProcessor.PopulateSystemRuntimeFields(runtimeFields, true);

                captureDocumentProcessor.UpdateFolderFieldValues(sessionId, reportingData, captureRequest, runtimeFields, resourceIdentity, associatedResourceGroups);
            }
            catch (Exception ex)
            {
                DocumentServicesException documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.WrongParameterValue)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MultipleSPSites, ex, documentServicesException.Message ?? string.Empty);
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Updates the page’s files of specified document.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="docId">The document identifier.</param>
        /// <param name="pageDataCollection">The page data collection.</param>
        public void UpdatePages(string sessionId, ReportingData reportingData, string docId, PageDataCollection pageDataCollection)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("docId", docId);
                ArgumentValidator.ValidateForNotNull("pageDataCollection", pageDataCollection);
                // At least one page entry is required. An empty collection fails here, before the
                // session is checked.
                ArgumentValidator.ValidateCountGreaterThanZero("pageDataCollection", pageDataCollection.Count);

                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.UpdatePages(sessionId, reportingData, docId, pageDataCollection);
            }
            catch (Exception ex)
            {
                DocumentServicesException documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.WrongParameterValue)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MultipleSPSites, ex, documentServicesException.Message ?? string.Empty);
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Applies format to a specific value and return the formatted results; apply business rules too.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="value">The string to format.</param>
        /// <param name="fieldFormatter">The format to use.</param>      
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <returns>FormattingResult</returns>
        public FormattingResult TestFieldFormatter(string sessionId, string value, FieldFormatter fieldFormatter, BusinessRuleInputCollection ruleInputs)
        {
            // The formatter check runs outside the try, so a null formatter is reported directly
            // rather than through HandleCaptureException. Any session with no specific ACL may
            // test a formatter.
            ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);
            try
            {
                SessionValidator.Validate(ref sessionId);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                FormattingResult formattingResult = captureDocumentProcessor.TestFieldFormatter(value, fieldFormatter, ruleInputs);
                return formattingResult;
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Validate the specified document for review.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="documentId">The document identifier</param>
        /// <returns>ReviewValidationResult</returns>
        public ReviewValidationResult ValidateDocumentForReview(string sessionId, string documentId)
        {
            // The review validation methods only require a valid session, with no ACL types,
            // unlike the update methods, which require CaptureModify.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            try
            {
                SessionValidator.Validate(ref sessionId);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateDocumentForReview(sessionId, documentId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validates the document for review.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="documentId">The document identifier</param>
        /// <param name="documentTypeIdentity">The document type identifier</param>
        /// <returns>ReviewValidationResult</returns>
        public ReviewValidationResult ValidateDocumentForReviewWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity)
        {
            // Only the type identity is checked here. documentId is forwarded without an empty
            // check, unlike in ValidateDocumentForReview.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateDocumentForReviewWithType(sessionId, documentId, documentTypeIdentity);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validates the folder for review.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="folderId">The folder identifier</param>
        /// <returns>ReviewValidationResult</returns>
        public ReviewValidationResult ValidateFolderForReview(string sessionId, string folderId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

            try
            {
                SessionValidator.Validate(ref sessionId);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateFolderForReview(sessionId, folderId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validates the folder for review.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="folderId">The folder identifier</param>
        /// <param name="folderTypeIdentity">The folder type identifier</param>
        /// <returns>ReviewValidationResult</returns>
        public ReviewValidationResult ValidateFolderForReviewWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity)
        {
             // folderId is not checked in this overload and is forwarded as given.
             ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateFolderForReviewWithType(sessionId, folderId, folderTypeIdentity);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validates the document field against its specified document type, applying the specified field formatter.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="field">The runtime field value</param>
        /// <returns>ValidationResult</returns>
        public ValidationResult ValidateDocumentField(string sessionId, string documentTypeId, RuntimeFieldValue field)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
            ArgumentValidator.ValidateForNotNull("field", field);

            try
            {
                SessionValidator.Validate(ref sessionId);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // Only the id is set on the identity built from documentTypeId, and other identity
                // properties stay at their defaults.
                DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId };
                return captureDocumentProcessor.ValidateDocumentField(sessionId, documentTypeIdentity, field);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validates a multiple document fields against its specified document type, applying the specified field formatter
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="fields">The runtime field values collection</param>
        /// <returns>ValidationResultCollection</returns>
        public ValidationResultCollection ValidateDocumentFields(string sessionId, string documentTypeId, RuntimeFieldValueCollection fields)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
            ArgumentValidator.ValidateForNotNull("fields", fields);

            try
            {
                SessionValidator.Validate(ref sessionId);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId };
                return captureDocumentProcessor.ValidateDocumentFields(sessionId, documentTypeIdentity, fields);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validate the folder specified folderTypeId field against its specified folder type, applying the specified field formatter
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="folderTypeId">The folder type id</param>
        /// <param name="field">The runtime field value</param>
        /// <returns>ValidationResult</returns>
        public ValidationResult ValidateFolderField(string sessionId, string folderTypeId, RuntimeFieldValue field)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeId);
            ArgumentValidator.ValidateForNotNull("field", field);

            try
            {
                SessionValidator.Validate(ref sessionId);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateFolderField(sessionId, folderTypeId, field);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validate the folder specified folderTypeId multiple fields against its specified folder type, applying the specified field formatter.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="folderTypeId">The folder type id</param>
        /// <param name="fields">The runtime field values collection</param>
        /// <returns>ValidationResultCollection</returns>
        public ValidationResultCollection ValidateFolderFields(string sessionId, string folderTypeId, RuntimeFieldValueCollection fields)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeId);
            ArgumentValidator.ValidateForNotNull("fields", fields);

            try
            {
                SessionValidator.Validate(ref sessionId);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateFolderFields(sessionId, folderTypeId, fields);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Applies format to a specific value and return the formatted results; apply business rules too.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="value">The string to format.</param>
        /// <param name="formatterIdentity">The format identify.</param>
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <returns>FormattingResult</returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Ok")]
        public FormattingResult FormatField(string sessionId, string value, FormatterIdentity formatterIdentity, BusinessRuleInputCollection ruleInputs)
        {
            ArgumentValidator.ValidateForNotNull("formatterIdentity", formatterIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId);

                FieldFormatter fieldFormatter = new ServerReader().GetFieldFormatter(formatterIdentity);
                // A formatter counts as found only when it has an identity with a non-blank id.
                // Anything else is reported as ReviewFormatterNameInvalid through a plain
                // Exception, which the catch then passes to HandleCaptureException.
                if (fieldFormatter != null && fieldFormatter.Identity != null && !string.IsNullOrWhiteSpace(fieldFormatter.Identity.Id))
                {
                    CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                    return captureDocumentProcessor.TestFieldFormatter(value, fieldFormatter, ruleInputs);
                }
                throw new Exception(ErrorStrings.GetErrorString(ErrorCode.ReviewFormatterNameInvalid));
            }
            catch (Exception exception)
            {
                throw HandleCaptureException(exception);
            }
        }

        /// <summary>
        /// Retrieves the document field alternatives.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fieldIdentity">The field identifier.</param>
        /// <param name="numberOfRowsToReturn">The number of rows to return; 0 for all rows.</param>
        /// <returns>Document Field Alternatives</returns>
        public FieldAlternativeCollection GetDocumentFieldAlternatives(string sessionId, string documentId, FieldIdentity fieldIdentity, int numberOfRowsToReturn)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            // Reading alternatives requires CaptureModify with Execute, the same as the modifying
            // methods. numberOfRowsToReturn is forwarded unchanged, and per the parameter
            // documentation, 0 means all rows.
            try
            {
                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetDocumentFieldAlternatives(documentId, fieldIdentity, numberOfRowsToReturn);
            }
            catch (Exception ex)
            {
                DocumentServicesException documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.WrongParameterValue)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MultipleSPSites, ex, documentServicesException.Message ?? string.Empty);
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieves the document fields alternatives.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="numberOfRowsToReturn">The number of rows to return; 0 for all rows.</param>
        /// <returns>Document Fields Alternatives</returns>
        public FieldAlternativesCollection GetDocumentFieldsAlternatives(string sessionId, string documentId, FieldIdentityCollection fields, int numberOfRowsToReturn)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("fields", fields);

            try
            {
                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                // One FieldAlternatives entry is added per requested field, in request order, and
                // duplicates are kept. An empty fields collection returns an empty result. A
                // failure on any field aborts the whole call with no partial results.
                var fieldAlternativesCollection = new FieldAlternativesCollection();

                //Retrieve field alternatives for each specified field and aggregate results
                foreach (var fieldIdentity in fields)
                {
                    var fieldAlternatives = new FieldAlternatives
                    {
                        FieldIdentity = fieldIdentity,
                        DocumentFieldAlternatives = captureDocumentProcessor.GetDocumentFieldAlternatives(documentId, fieldIdentity, numberOfRowsToReturn)
                    };
                    fieldAlternativesCollection.Add(fieldAlternatives);
                }
                return fieldAlternativesCollection;
            }
            catch (Exception ex)
            {
                DocumentServicesException documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.WrongParameterValue)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MultipleSPSites, ex, documentServicesException.Message ?? string.Empty);
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieve a document's file streams, using the document's category, unless a directive is provided in the source file name.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="documentId">The document id</param>
        /// <param name="options">Document server options</param>
        /// <param name="saveToFileSystem">Write content to file system if true, return as stream otherwise</param>
        /// <returns>The document input stream</returns>
        public DocumentSourceFile GetDocumentAsFile(string sessionId, string documentId, DocumentAsFileOptions options, bool saveToFileSystem)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("options", options);
        // Argument checks above this try run before it, so their exceptions reach the caller
        // without passing through HandleCaptureException. Everything from the session check on is
        // wrapped.
        try
            {
                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                String location = options.FileLocation;
                String fileType = options.FileType;
                String fileName = options.FileName;

                // On Azure the caller's FileLocation is discarded and replaced with an empty
                // string, so no location is required there. Elsewhere a location must be given,
                // and the check runs for both branches below even though only the stream-returning
                // branch uses it.
                if (!ConfigSettings.IsAzure())
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("fileLocation", location);
                }
                else
                {
                    location = string.Empty;
                }

                DocumentSourceFile documentSourceFile;
                // When saving to the file system, the stream provider built from the options
                // creates the target stream. The reported FilePath is then the name of the last
                // stream it opened, not a path built from FileName.
                if (saveToFileSystem)
                {
                    var streamProvider = new DocumentFileOptionsStreamProvider(options);
                    documentSourceFile = new CaptureDocumentProcessor().GetDocumentFileDataToStream(sessionId, streamProvider,
                        documentId, false, fileType);
                    // The null check keeps LastStream from being read when the processor returned
                    // nothing. That case is reported as ArgumentTypeUnavailable further down.
                    if (documentSourceFile != null) documentSourceFile.FilePath = streamProvider.LastStream.Name;
                }
                else
                {
                    // When not saving, no stream provider is passed, and the output path is built
                    // here from the location and a file name.
                    documentSourceFile = GetDocumentFileData(sessionId, null, documentId, fileType);
                    if (documentSourceFile != null)
                    {
                        // A missing or blank FileName is replaced by a generated GUID string, so
                        // the path below always has a base name.
                        if (string.IsNullOrWhiteSpace(fileName))
                        {
                            fileName = BinaryConverter.GenerateGuid();
                        }
                        var fileNameExtension = string.Empty;
                        // The base name is cut at the last dot, matching Path.GetExtension, which
                        // takes the text after the last dot. For example, "report.v2.pdf" gives
                        // dotIndex 9, base "report.v2" and extension ".pdf", so the ".v2" part is
                        // kept.
                        var dotIndex = fileName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                        // The check is > 0, not >= 0, so a name whose last dot is its first
                        // character, such as ".pdf", is not split. The whole name is kept as the base, and an
                        // extension may then be appended to it.
                        if (dotIndex > 0)
                        {
                            fileNameExtension = Path.GetExtension(fileName);
                            fileName = fileName.Substring(0, dotIndex);
                        }
                        // The extension derived from the file's MIME type takes priority. The
                        // extension from the supplied name is used only when the MIME type yields
                        // none. For example, "scan.tif" with a MIME-derived ".pdf" becomes
                        // "scan.pdf". If neither gives an extension, the name is left without one.
                        var fileExtensionFromMIME = GetFileExtensionUsingMimeType(documentSourceFile.MimeType);
                        if (string.IsNullOrWhiteSpace(fileExtensionFromMIME) && !string.IsNullOrWhiteSpace(fileNameExtension))
                        {
                            fileName += fileNameExtension;
                        }
                        else
                        {
                            fileName += fileExtensionFromMIME;
                        }

                        documentSourceFile.FilePath = FileAccessor.GetDocumentOutputFilePath(location, fileName);
                    }
                }
                // Both branches can leave documentSourceFile null. The user error names the
                // requested fileType, which may itself be null.
                if (documentSourceFile == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ArgumentTypeUnavailable, null, fileType);
                }
                return documentSourceFile;
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Creates the on line learning folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="maxSamples">The max samples per document type.</param>
        /// <returns>The identifier of the online learning folder created</returns>
        public string CreateOnlineLearningFolder(string sessionId, int maxSamples)
        {
            try
            {
                // Creating the learning folder needs Execute on both CaptureExported and
                // CaptureModel. The two extra flags passed to the validator differ from the other
                // methods, which use the three-argument overload. maxSamples is not range-checked
                // here.
                var aclTypes = new AclTypeCollection { AclType.CaptureExported, AclType.CaptureModel };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.CreateOnlineLearningFolder(sessionId, maxSamples);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the document file.
        /// </summary>
        /// <param name="sessionId">The session id.</param>     
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="documentFileOptions">Document file options.</param>
        /// <returns>Stream document</returns>
        public Stream GetDocumentFile(string sessionId, ReportingData reportingData, string documentId, DocumentFileOptions documentFileOptions)
        {
            try
            {
                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // A null stream from the processor is treated as an invalid file handle rather
                // than returned to the caller.
                Stream stream = captureDocumentProcessor.GetDocumentFile(sessionId, reportingData, documentId, documentFileOptions);
                if (stream == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RuntimeInvalidFileHandle);
                }
                return stream;
            }
            catch (DocumentServicesException ex)
            {
                throw HandleDocumentServicesException(ex);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }


        /// <summary>
        /// Gets the document renditions.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="documentId">The document identifier</param>
        /// <param name="renditionName">The rendition name</param>
        /// <param name="fileType">The rendition file type</param>
        /// <returns>The rendition as a stream</returns>
        public Stream GetDocumentRenditionsFile(string sessionId, string documentId, string renditionName, string fileType)
        {
            try
            {
                var aclTypes = new AclTypeCollection { AclType.CaptureModify };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Execute);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // renditionName and fileType are forwarded without checks. A null stream is
                // reported as RuntimeInvalidFileHandle, the same as in GetDocumentFile.
                Stream stream = captureDocumentProcessor.GetDocumentRenditionsFile(sessionId, documentId, renditionName, fileType);
                if (stream == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RuntimeInvalidFileHandle);
                }
                return stream;
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }
        #endregion
    }
}
