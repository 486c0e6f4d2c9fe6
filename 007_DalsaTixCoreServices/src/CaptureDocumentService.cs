using System;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Users;

using Folder = DalsaTix.Core.Model.Capture.Folder;
using SearchResult = DalsaTix.Core.Model.Forms.Events.SearchResult;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Integration;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Newtonsoft.Json;
using PropertyData = DalsaTix.Core.Model.Capture.PropertyData;
using FolderSearchCriteria = DalsaTix.Core.Model.Capture.FolderSearchCriteria;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Search for a row in the source fuzzy DB table given a query using column / value pairs.
        /// A single document type is required if the column selectors include capture guids.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="databaseIdentity">Fuzzy database identity.</param>
        /// <param name="query">Query.</param>
        /// <param name="documentTypeIdentity">Document type identity.</param>
        /// <returns>Search results.</returns>
        public SearchResult SearchFuzzyDatabase(string sessionId, FuzzyDatabaseIdentity databaseIdentity, SearchQuery query, DocumentTypeIdentity documentTypeIdentity)
        {
            // Argument checks run before the try block, so their exceptions reach the caller
            // directly and are not converted by HandleCaptureException.
            ArgumentValidator.ValidateForNotNull(nameof(databaseIdentity), databaseIdentity);

            try
            {
                // The session is validated with no ACL type required. sessionId is passed by ref,
                // and the value after validation is the one forwarded to the processor.
                SessionValidator.Validate(ref sessionId);
                var processor = new CaptureDocumentProcessor();
                return processor.SearchFuzzyDatabase(sessionId, databaseIdentity, query, documentTypeIdentity);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Test the validity of a value for a field using a validator type.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="value">Field Value.</param>
        /// <param name="validator">Validator type.</param>
        /// <returns>Validation result.</returns>
        public ValidationResult TestFieldValidator(string sessionId, string value, Validator validator)
        {
            // Argument failures here are thrown outside the try block and are not converted.
            ArgumentValidator.ValidateForNotNull(nameof(validator), validator);

            try
            {
                SessionValidator.Validate(ref sessionId);
                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.TestFieldValidator(sessionId, value, null, validator);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Test the validity of a value for a field using a validator type.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="value">Test value.</param>
        /// <param name="validatorIdentity">Validator identity.</param>
        /// <returns>Validation result.</returns>
        public ValidationResult TestFieldValidator2(string sessionId, string value, ValidatorIdentity validatorIdentity)
        {
            // The error names the parameter "validator", the same name the TestFieldValidator
            // overload reports.
            ArgumentValidator.ValidateForNotNull("validator", validatorIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId);

                // The validator is loaded by identity first, and its Validator is then tested
                // exactly as in TestFieldValidator.
                var serverReader = new ServerReader();
                var gfv = serverReader.GetFieldValidator(validatorIdentity);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.TestFieldValidator(sessionId, value, null, gfv.Validator);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

		/// <summary>
		/// Validates a captured document using the process defined by the Document Validation Process property.
		/// </summary>
		/// <param name="sessionId">The session guid.</param>
		/// <param name="documentId">The identity of the captured document.</param>
		/// <returns>Returns true if the document is valid.</returns>
		public bool ValidateDocument(string sessionId, string documentId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(documentId), documentId);

			try
			{
                // Validating a document requires the ApplicationAdministration ACL type, not just
                // a valid session.
                AclTypeCollection aclTypes = new AclTypeCollection();
				aclTypes.Add(AclType.ApplicationAdministration);
			    SessionValidator.Validate(ref sessionId, aclTypes);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
				return captureDocumentProcessor.ValidateDocument(sessionId, documentId);
			}
			catch (Exception ex)
			{
				throw HandleCaptureException(ex);
			}
		}

        /// <summary>
        /// Validates a captured document using a specific process.
        /// </summary>
        /// <param name="sessionId">The session guid.</param>
        /// <param name="documentId">The identity of the captured document.</param>
        /// <param name="documentTypeIdentity">Document type identity.</param>
        /// <param name="dataLayerDocument">Datalayer document data. Must be IDocument type.</param>
        /// <param name="dataLayerRepository">Datalayer repository data. Must be IRepository type.</param>
        /// <returns>Returns result of validation object</returns>
        public ObjectValidationResult ValidateDocumentWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity, object dataLayerDocument, object dataLayerRepository)
        {
            ArgumentValidator.ValidateForNotNull(nameof(documentTypeIdentity), documentTypeIdentity);
            // Exactly one of the two data layer objects being null is rejected. A null is passed
            // to the not-null check only in that case; otherwise string.Empty is passed, so the
            // check passes. Both null or both set are accepted. Example: document null and
            // repository set fails here, and the reverse case fails on the next line.
            ArgumentValidator.ValidateForNotNull(nameof(dataLayerDocument), (dataLayerDocument == null) && (dataLayerRepository != null) ? null : string.Empty);
            ArgumentValidator.ValidateForNotNull(nameof(dataLayerRepository), (dataLayerDocument != null) && (dataLayerRepository == null) ? null : string.Empty);
            // These type checks run after the pairing checks, so a half-supplied pair is reported
            // as a missing argument and not as a type mismatch. The objects are then passed on
            // with "as", so they must already be IDocument and IRepository here.
            ArgumentValidator.ValidateForBaseType(nameof(dataLayerDocument), dataLayerDocument, typeof(IDocument));
            ArgumentValidator.ValidateForBaseType(nameof(dataLayerRepository), dataLayerRepository, typeof(IRepository));

            try
            {
                // No ACL type beyond AclType.All and no permission type is demanded here, unlike
                // ValidateDocument, which needs ApplicationAdministration.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateDocumentWithType(sessionId, documentId, documentTypeIdentity, dataLayerDocument as IDocument, dataLayerRepository as IRepository);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

		/// <summary>
		/// Validate a hierarchy of a given type using the process defined by the Folder Validation Process property.
		/// </summary>
		/// <param name="sessionId">The session guid.</param>
		/// <param name="folderId">The identity of the captured folder to start the validation at.</param>
		/// <returns>Returns true if the hierarchy is valid.</returns>
		public bool ValidateHierarchy(string sessionId, string folderId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(folderId), folderId);

			try
			{
                // Hierarchy validation requires the ApplicationAdministration ACL type.
                AclTypeCollection aclTypes = new AclTypeCollection();
                aclTypes.Add(AclType.ApplicationAdministration);
                SessionValidator.Validate(ref sessionId, aclTypes);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
				return captureDocumentProcessor.ValidateHierarchy(sessionId, folderId);
			}
			catch (Exception ex)
			{
				throw HandleCaptureException(ex);
			}
		}

		/// <summary>
		/// Validates a folder using the process defined by the Folder Validation Process property.
		/// </summary>
		/// <param name="sessionId">The session guid.</param>
		/// <param name="folderId">The identity of the captured folder to validate.</param>
		/// <returns>Returns true if the folder is valid.</returns>
		public bool ValidateFolder(string sessionId, string folderId)
		{
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(folderId), folderId);

			try
			{
                // Folder validation requires the ApplicationAdministration ACL type, the same as
                // ValidateDocument and ValidateHierarchy.
                AclTypeCollection aclTypes = new AclTypeCollection();
                aclTypes.Add(AclType.ApplicationAdministration);
                SessionValidator.Validate(ref sessionId, aclTypes);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
				return captureDocumentProcessor.ValidateFolder(sessionId, folderId);
			}
			catch (Exception ex)
			{
				throw HandleCaptureException(ex);
			}
		}

        /// <summary>
        /// Validates a folder with using specific process.
        /// </summary>
        /// <param name="sessionId">The session guid.</param>
        /// <param name="folderId">The identity of the captured folder to validate.</param>
        /// <param name="folderTypeIdentity">Folder type identity.</param>
        /// <param name="dataLayerFolder">Datalayer folder data. Must be IFolder type.</param>
        /// <param name="dataLayerRepository">Datalayer repository data. Must be IRepository type.</param>
        /// <returns>Returns result of validation object</returns>
        public ObjectValidationResult ValidateFolderWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity, object dataLayerFolder, object dataLayerRepository)
        {
            ArgumentValidator.ValidateForNotNull(nameof(folderTypeIdentity), folderTypeIdentity);
            // Same pairing rule as ValidateDocumentWithType: rejects only the case where the
            // folder is null and the repository is not, or the reverse. Both null or both set are
            // accepted.
            ArgumentValidator.ValidateForNotNull(nameof(dataLayerFolder), (dataLayerFolder == null) && (dataLayerRepository != null) ? null : string.Empty);
            ArgumentValidator.ValidateForNotNull(nameof(dataLayerRepository), (dataLayerFolder != null) && (dataLayerRepository == null) ? null : string.Empty);
            ArgumentValidator.ValidateForBaseType(nameof(dataLayerFolder), dataLayerFolder, typeof(IFolder));
            ArgumentValidator.ValidateForBaseType(nameof(dataLayerRepository), dataLayerRepository, typeof(IRepository));

            try
            {
                // Same session check as ValidateDocumentWithType: AclType.All with
                // PermissionType.None.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateFolderWithType(sessionId, folderId, folderTypeIdentity, dataLayerFolder as IFolder, dataLayerRepository as IRepository);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieves the field values for a captured document.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured document.</param>
        /// <param name="fieldIdentities">Identities of the fields to get values for. Null or an empty list means get them all.</param>
        /// <param name="resourceIdentity">Identity of the resource that needs the fields. Null means lock all non-system fields.</param>
        /// <returns>The values for the requested fields.</returns>
        public DocumentFieldValueCollection GetDocumentFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups)
        {
            ArgumentValidator.ValidateForNotNull(nameof(captureObject), captureObject);
            // DocumentId must be non-empty as well as captureObject non-null, because it is used
            // directly to load the data layer document.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);
            ValidateFieldIdentityCollection(nameof(fieldIdentities), fieldIdentities);

            try
            {
                // RTTS and multitenant RTTS deployments skip the CaptureDocument ACL check and
                // only validate the session with AclType.All and PermissionType.None. Validate2
                // takes a SessionSummary, not a ref, so sessionId is used below exactly as the
                // caller sent it.
                if (ApplicationSettings.IsRtts || ApplicationSettings.IsRttsMultitenantDeployment)
                {
                    // Check permissions for a document:
                    // Skip Acl perms with multitenant RTTS environment, since there is no Acl permissions for songle document capture.
                    SessionSummary session = new SessionSummary(sessionId, true);
                    SessionValidator.Validate2(session, AclType.All, PermissionType.None);
                }
                else
                {
                    //Check permissions for a document:
                    AclTypeCollection aclTypes = new AclTypeCollection();
                    aclTypes.Add(AclType.CaptureDocument);
                    SessionValidator.Validate(ref sessionId, aclTypes);        
                }
                var captureDocumentProcessor = new CaptureDocumentProcessor();
                var captureProcessor = new CaptureProcessor();

                IDocument ddDocument = captureDocumentProcessor.GetDataLayerDocument(sessionId, captureObject.DocumentId);
                // Identities are resolved against the data layer document's own fields before
                // values are read. The data layer document is fetched once and reused by
                // GetDocumentFieldValues. The last argument is false here and true for folders.
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, ddDocument.Fields, false);

                return captureDocumentProcessor.GetDocumentFieldValues(sessionId, reportingData, captureObject, fieldIdentities, resourceIdentity, associatedResourceGroups, ddDocument);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieves the field values for a captured folder.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured folder.</param>
        /// <param name="fieldIdentities">Identities of the fields to get values for. Null or an empty list means get them all.</param>
        /// <param name="resourceIdentity">Identity of the resource that needs the fields. Null means lock all non-system fields.</param>
        /// <returns>The values for the requested fields.</returns>
        public FolderFieldValueCollection GetFolderFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection fieldIdentities, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups)
        {
            // The null check reports the parameter as "documentId" even though this is a folder.
            // Unlike the document overload, FolderId is not checked for null or empty here.
            ArgumentValidator.ValidateForNotNull("documentId", captureObject);
            ValidateFieldIdentityCollection(nameof(fieldIdentities), fieldIdentities);

            try
            {
                // Folder field values need only a valid session; no CaptureDocument ACL type is
                // required, unlike the document overload.
                SessionValidator.Validate(ref sessionId);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                var captureProcessor = new CaptureProcessor();
                IFolder ddFolder = captureDocumentProcessor.GetDataLayerFolder(sessionId, captureObject.FolderId);
                // Same resolution as for documents, but against the folder's fields and with true
                // as the last argument.
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, ddFolder.Fields, true);
                return captureDocumentProcessor.GetFolderFieldValues(sessionId, reportingData, captureObject, fieldIdentities, resourceIdentity, associatedResourceGroups, ddFolder);
            }
            catch (Exception ex)
            {
                // DocumentServicesException with INVALID_NAME is turned into a
                // PropertyValueTooLong user error that keeps the storage message. This test must
                // come before HandleCaptureException, which would otherwise handle the exception
                // generically.
                DocumentServicesException dsex = ex as DocumentServicesException;
                if (dsex != null && (DSErrorCode)dsex.ErrorCode == DSErrorCode.INVALID_NAME)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PropertyValueTooLong, ex, $"{dsex.Message}");
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieves the properties for a captured folder. Property is a non-ordinal field that is not intended for data capture.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured folder.</param>
        /// <param name="runtimeFieldIdentities">Identities of the properties to get values for. Null or an empty list means get them all.</param>
        /// <returns>The property values for the requested properties.</returns>
        public PropertyDataCollection GetFolderProperties(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFieldIdentities)
        {
            try
            {
                // Only the session is validated. captureObject and runtimeFieldIdentities are
                // passed on without any argument check.
                SessionValidator.Validate(ref sessionId);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetFolderProperties(sessionId, reportingData, captureObject, runtimeFieldIdentities);
            }
            catch (Exception ex)
            {
                // Same INVALID_NAME to PropertyValueTooLong mapping as the other property and
                // field methods.
                DocumentServicesException dsex = ex as DocumentServicesException;
                if (dsex != null && (DSErrorCode)dsex.ErrorCode == DSErrorCode.INVALID_NAME)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PropertyValueTooLong, ex, $"{dsex.Message}");
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieves the property values for a captured document. Property is a non-ordinal field that is not intended for data capture.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured document.</param>
        /// <param name="runtimeFieldIdentities">Identities of the properties to get values for. Null or an empty list means get them all.</param>
        /// <returns>The property values for the requested properties.</returns>
        public PropertyDataCollection GetDocumentProperties(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFieldIdentities)
        {
            try
            {
                // Only the session is validated. Arguments go to the processor unchecked, and any
                // failure there is mapped in the catch block.
                SessionValidator.Validate(ref sessionId);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetDocumentProperties(sessionId, reportingData, captureObject, runtimeFieldIdentities);
            }
            catch (Exception ex)
            {
                // Same INVALID_NAME to PropertyValueTooLong mapping; all other exceptions are
                // handled by HandleCaptureException.
                DocumentServicesException dsex = ex as DocumentServicesException;
                if (dsex != null && (DSErrorCode)dsex.ErrorCode == DSErrorCode.INVALID_NAME)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PropertyValueTooLong, ex, $"{dsex.Message}");
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieves the field values for a captured document.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured document.</param>
        /// <param name="fieldIdentity">Identity of the field to get value for in the captured field.</param>
        /// <param name="resourceIdentity">Identity of the resource that needs the fields. Null means lock all non-system fields.</param>
        /// <param name="isCreateJobSync">Flag indicates that CreateJobSync is called, so that external customer session id is allowed.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public DocumentFieldValue GetDocumentFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, ResourceIdentity resourceIdentity, bool isCreateJobSync = false)
        {
            ArgumentValidator.ValidateForNotNull(nameof(captureObject), captureObject);
            // Same precondition as GetDocumentFieldValues: a non-null captureObject with a
            // non-empty DocumentId.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);
            ValidateFieldIdentity(nameof(fieldIdentity), fieldIdentity);

            try
            {
                // Session validation
                if (ApplicationSettings.IsRtts || ApplicationSettings.IsRttsMultitenantDeployment)
                {
                    // Check permissions for a document:
                    // Skip Acl perms with multitenant RTTS environment, since there is no Acl permissions for songle document capture.
                    SessionSummary session = new SessionSummary(sessionId, true);
                    SessionValidator.Validate2(session, AclType.All, PermissionType.None);
                }
                else if (isCreateJobSync && sessionId == GlobalSettings.TaldeRoCustomerSessionId)
                {
                    // If sessionid is GlobalSettings.TaldeRoCustomerSessionId, we dont need to validate the SessionId but validate the read permission.
                    SessionSummary session = new SessionSummary(sessionId, true);
                    SessionValidator.Validate2(session, AclType.All, PermissionType.None);
                }
                else
                {
                    //Check permissions for a document:
                    AclTypeCollection aclTypes = new AclTypeCollection();
                    aclTypes.Add(AclType.CaptureDocument);
                    SessionValidator.Validate(ref sessionId, aclTypes);
                }

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                var captureProcessor = new CaptureProcessor();
                RuntimeFieldIdentityCollection fieldIdentities = new RuntimeFieldIdentityCollection();
                fieldIdentities.Add(fieldIdentity);

                IDocument ddDocument = captureDocumentProcessor.GetDataLayerDocument(sessionId, captureObject.DocumentId);
                // The one-element collection is resolved against the document fields in the same
                // way as the multi-field overload.
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, ddDocument.Fields, false);
                // A single identity is requested, and the first element of the result is returned.
                // The processor must return the requested field at index 0, or an empty result
                // will throw here.
                return captureDocumentProcessor.GetDocumentFieldValues(sessionId, reportingData, captureObject, fieldIdentities, resourceIdentity, null, ddDocument)[0];
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Retrieves the field value for a captured folder.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured folder.</param>
        /// <param name="fieldIdentity">Identity of the field to get value for in the captured folder.</param>
        /// <param name="resourceIdentity">Identity of the resource that needs the fields. Null means lock all non-system fields.</param>
        public FolderFieldValue GetFolderFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, ResourceIdentity resourceIdentity)
        {
            ValidateFieldIdentity(nameof(fieldIdentity), fieldIdentity);
            // Only captureObject itself is checked; FolderId is passed to the data layer as it is.
            ArgumentValidator.ValidateForNotNull(nameof(captureObject), captureObject);

            try
            {
                // Only the session is validated; no ACL type is required for a single folder field
                // value.
                SessionValidator.Validate(ref sessionId);

                RuntimeFieldIdentityCollection fieldIdentities = new RuntimeFieldIdentityCollection();
                fieldIdentities.Add(fieldIdentity);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                var captureProcessor = new CaptureProcessor();

                IFolder ddFolder = captureDocumentProcessor.GetDataLayerFolder(sessionId, captureObject.FolderId);
                // The identity collection is resolved against the folder fields before the single
                // value is read.
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, ddFolder.Fields, true);
                return captureDocumentProcessor.GetFolderFieldValue(sessionId, reportingData, captureObject, fieldIdentity, resourceIdentity, ddFolder);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the metadata for a captured folder.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The object that identifies the folder to retrieve.</param>
        /// <returns>The specified captured folder.</returns>
        public Folder GetFolder(string sessionId, ReportingData reportingData, CaptureObject captureObject)
        {
            try
            {
                // Reading folder metadata requires the CaptureDocument ACL type. captureObject is
                // not checked here.
                AclTypeCollection aclTypes = new AclTypeCollection();
                aclTypes.Add(AclType.CaptureDocument);
                SessionValidator.Validate(ref sessionId, aclTypes);

                var captureDocumentProcessor = new CaptureDocumentProcessor();

                Folder folder = captureDocumentProcessor.GetFolder(sessionId, captureObject);
                return folder;
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Performs a search on captured folders.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="folderSearchCriteria">A container that defines the folder search criteria.</param>
        /// <returns>The folders that match the specified search criteria.</returns>
        public FolderCollection SearchFolders(string sessionId, ReportingData reportingData, FolderSearchCriteria folderSearchCriteria)
        {
            try
            {
                // Folder search requires the CaptureDocument ACL type.
                AclTypeCollection aclTypes = new AclTypeCollection();
                aclTypes.Add(AclType.CaptureDocument);
                SessionValidator.Validate(ref sessionId, aclTypes);

                // This check sits inside the try block and after session validation. So an invalid
                // session is reported before missing criteria, and this ArgumentException also
                // passes through HandleCaptureException, unlike the argument checks other methods
                // make before their try.
                if (folderSearchCriteria == null || folderSearchCriteria.IsEmpty)
                {
                    throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.CollectionNoElements), nameof(folderSearchCriteria));
                }

                // Runs only after the null and empty test, so Validate is never called on a null
                // or empty criteria object.
                folderSearchCriteria.Validate();

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.SearchFolders(sessionId, folderSearchCriteria);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Updates field values for a captured document.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured document.</param>
        /// <param name="runtimeFields">The runtime fields for a captured document to be updated.</param>
        /// <param name="resourceIdentity">Identity of the resource.</param>
        /// <param name="associatedResourceGroups">Associated resource group</param>
        public void UpdateDocumentFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldCollection runtimeFields, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedResourceGroups)
        {
            try
            {
                // This check sits inside the try block, so a null captureObject goes through the
                // catch and HandleCaptureException like any other failure.
                ArgumentValidator.ValidateForNotNull(nameof(captureObject), captureObject);

                // Updating document field values requires the CaptureDocument ACL type.
                AclTypeCollection aclTypes = new AclTypeCollection();
                aclTypes.Add(AclType.CaptureDocument);
                SessionValidator.Validate(ref sessionId, aclTypes);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                var captureProcessor = new CaptureProcessor();

                // Only DocumentId is copied into the reference passed on. Any other members of the
                // incoming captureObject are not forwarded to the update.
                var captureReference = new CaptureObject { DocumentId = captureObject.DocumentId };

                // A null collection is replaced by an empty one so that system runtime fields can
                // still be added and the update still runs.
                if (runtimeFields == null)
                {
                    runtimeFields = new RuntimeFieldCollection();
                }

                // System runtime fields are added to the caller's collection before the update, so
                // the update always carries them, even when the caller sent none.
                captureProcessor.PopulateSystemRuntimeFields(runtimeFields, false);

                captureDocumentProcessor.UpdateDocumentFieldValues(sessionId, reportingData, captureReference, runtimeFields, resourceIdentity, associatedResourceGroups);
            }
            catch (Exception ex)
            {
                // INVALID_NAME from storage is reported to the user as PropertyValueTooLong,
                // carrying the original message.
                DocumentServicesException dsex = ex as DocumentServicesException;
                if (dsex != null && (DSErrorCode)dsex.ErrorCode == DSErrorCode.INVALID_NAME)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PropertyValueTooLong, ex, $"{dsex.Message}");
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Updates a field value for a captured document.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">The identity of the captured document.</param>
        /// <param name="runtimeField">The runtime field for a captured document to be updated.</param>
        /// <param name="resourceIdentity">Identity of the resource.</param>
        public void UpdateDocumentFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeField runtimeField, ResourceIdentity resourceIdentity)
        {
            try
            {
                // Both argument checks are inside the try block and so go through the same
                // exception mapping as storage errors.
                ArgumentValidator.ValidateForNotNull(nameof(captureObject), captureObject);
                ValidateRuntimeField(nameof(runtimeField), runtimeField);

                // Updating a single field value requires the CaptureDocument ACL type.
                AclTypeCollection aclTypes = new AclTypeCollection();
                aclTypes.Add(AclType.CaptureDocument);
                SessionValidator.Validate(ref sessionId, aclTypes);

                // As in UpdateDocumentFieldValues, only DocumentId is carried into the reference
                // used for the update.
                var captureReference = new CaptureObject { DocumentId = captureObject.DocumentId };
                var captureProcessor = new CaptureProcessor();
                var captureDocumentProcessor = new CaptureDocumentProcessor();

                RuntimeFieldCollection runtimeFields = new RuntimeFieldCollection();
                runtimeFields.Add(runtimeField);
                captureProcessor.PopulateSystemRuntimeFields(runtimeFields, false);
                captureDocumentProcessor.UpdateDocumentFieldValue(sessionId, reportingData, captureReference, runtimeField, null, resourceIdentity);
            }
            catch (Exception ex)
            {
                DocumentServicesException dsex = ex as DocumentServicesException;
                if (dsex != null && (DSErrorCode)dsex.ErrorCode == DSErrorCode.INVALID_NAME)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PropertyValueTooLong, ex, $"{dsex.Message}");
                }
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the property value for a captured document or folder.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="reportingData">Client data for reporting and logging.</param>
        /// <param name="captureObject">An object that identifies the requested captured document or folder.</param>
        /// <param name="isFolder">True to extract the value from the specified captured folder, or false to extract the value from the specified captured document.</param>
        /// <param name="runtimeFieldId">An object that identifies the field or property to retrieve the value for.</param>
        /// <param name="runtimeFieldAttribute">An object that specifies the attribute of the field or property to retrieve.</param>
        /// <returns>The property value for a captured document or folder.</returns>
        public PropertyData GetFieldPropertyValue(string sessionId, ReportingData reportingData,
            CaptureObject captureObject, bool isFolder, RuntimeFieldIdentity runtimeFieldId, RuntimeFieldIdentity runtimeFieldAttribute)
        {
            try
            {
                // Only the session is validated. isFolder decides whether the value is read from a
                // folder or from a document.
                SessionValidator.Validate(ref sessionId);

                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetFieldPropertyValue(sessionId, captureObject,
                                                                           isFolder,
                                                                           runtimeFieldId, runtimeFieldAttribute);
            }
            catch (Exception ex)
            {
                // Storage INVALID_NAME errors become PropertyValueTooLong user errors; every other
                // failure goes through HandleCaptureException.
                DocumentServicesException dsex = ex as DocumentServicesException;
                if (dsex != null && (DSErrorCode)dsex.ErrorCode == DSErrorCode.INVALID_NAME)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PropertyValueTooLong, ex, $"{dsex.Message}");
                }
                throw HandleCaptureException(ex);
            }
        }
    }
}
