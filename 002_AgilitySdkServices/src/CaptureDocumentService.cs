#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Formatting;
using Agility.Sdk.Model.Capture.Validation;
using DalsaTix.Core.Model.Interfaces.Services;

namespace Agility.Sdk.Services {
	/// <summary>
	/// Provides all of the functions required to support to the "Capture Documents" portion of the application web site.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode=AspNetCompatibilityRequirementsMode.Allowed)]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    #pragma warning disable CA1506
	public partial class CaptureDocumentService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ICaptureDocumentService {
        /// <summary>
        /// Test field Validator
        /// </summary>
        /// <param name="sessionId">User session Id</param>
        /// <param name="value">Field value to test</param>
        /// <param name="validator">Validator ruleset to test. One of: RegExValidator; ListValidator; RangeValidator</param>
        /// <returns>ValidationResult - Validation result returned after the validator ruleset has been tested.</returns>
		public ValidationResult TestFieldValidator(string sessionId, string value, Validator validator) {
			// Callers always get a non-null result: if the core returns null, this empty instance
			// is sent back unconverted.
			ValidationResult response = new ValidationResult();

			// Argument checks come first, so no channel factory is created for a request that
			// fails them.
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateForNotNull("validator", validator);
				ArgumentValidator.ValidateForNotNull("value", value);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					// Conversion happens after the null check above, because ConvertToCoreModel is
					// an instance call and would fail on a null validator.
					DalsaTix.Core.Model.Capture.Validation.Validator coreValidator = validator.ConvertToCoreModel();
					DalsaTix.Core.Model.Capture.Validation.ValidationResult coreResponse = coreService.TestFieldValidator(sessionId, value, coreValidator);

					// Convert the response from the core service to the response format of this service
					if(coreResponse != null)
						response.ConvertFromCoreModel(coreResponse);
				}
			}
			catch(Exception exception) {
				// Every failure, including argument checks that throw inside the try, goes out as
				// a fault built by ExceptionHandler, not as the raw exception. The argument checks
				// sit inside the try for this reason. The same pattern runs through every method
				// in this class.
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}
	
	
	
		/// <summary>
		/// Test field Validator
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="value">Field value to test</param>
		/// <param name="validatorIdentity">Use a validator's unique identifier to validate a value.</param>
		/// <returns>ValidationResult - Validation result returned after the validator has been tested.</returns>
		public ValidationResult TestFieldValidator2(string sessionId, string value, ValidatorIdentity validatorIdentity) {
			ValidationResult response = new ValidationResult();

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateForNotNull("validatorIdentity", validatorIdentity);
				ArgumentValidator.ValidateForNotNull("value", value);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity coreValidatorIdentity = validatorIdentity.ConvertToCoreModel();
					DalsaTix.Core.Model.Capture.Validation.ValidationResult coreResponse = coreService.TestFieldValidator2(sessionId, value, coreValidatorIdentity);

					// Convert the response from the core service to the response format of this service
					if(coreResponse != null)
						response.ConvertFromCoreModel(coreResponse);
				}
			} catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}

	

		/// <summary>
		/// Validates the specified document against its document type fields using
		/// a field's validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="documentId">Document Id</param>
		/// <returns>True if the entire Document and all fields are valid; otherwise false.</returns>
		public bool ValidateDocument(string sessionId, string documentId) {
			// This default is never returned on its own: on success the core result replaces it,
			// and on failure the catch block throws.
			bool response = true;

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					response = coreService.ValidateDocument(sessionId, documentId);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}

	
		
		
		/// <summary>
		/// Validates the specified document against the given document type fields using
		/// a field's validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="documentId">Document Id</param>
		/// <param name="documentTypeIdentity">Identity Info for document type that overrides the document's</param>
		/// <returns>True if the entire Document and all fields are valid; otherwise false.</returns>
		public bool ValidateDocumentWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity) {
			bool response = true;

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreDocTypeIdentity = documentTypeIdentity.ConvertToCoreModel();					
					// The core returns a result object, and only its FieldsAreValid flag is
					// exposed here; the two trailing nulls are extra core arguments that this
					// overload does not supply.
					response = coreService.ValidateDocumentWithType(sessionId, documentId, coreDocTypeIdentity, null, null).FieldsAreValid;
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>
		/// Validates the specified folder and all documents within it.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="folderId">Folder Id</param>
		/// <returns>True if the entire Folder and all its documents are valid; otherwise false.</returns>
		public bool ValidateHierarchy(string sessionId, string folderId) {
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					// Returning inside the using block still disposes the factory before the value
					// reaches the caller.
					return coreService.ValidateHierarchy(sessionId, folderId);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}
		}

	

		/// <summary>
		/// Validates the specified folder against its folder type fields using
		/// a field's validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="folderId">Folder Id</param>
		/// <returns>True if the entire Folder and all fields are valid; otherwise false.</returns>
		public bool ValidateFolder(string sessionId, string folderId) {
			bool response = true;

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateDocOrFolderIdFormat("folderId", folderId);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					response = coreService.ValidateFolder(sessionId, folderId);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}


		/// <summary>
		/// Validates the specified folder against its folder type fields using
		/// a field's validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="folderId">Folder Id</param>
		/// <param name="folderTypeIdentity">Identity Info for folder type that overrides the folder's</param>
		/// <returns>True if the entire Folder and all fields are valid; otherwise false.</returns>
		public bool ValidateFolderWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity) {
			bool response = true;

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
				ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.FolderTypeIdentity coreFldTypeIdentity = folderTypeIdentity.ConvertToCoreModel();
					// Only FieldsAreValid is returned from the core result; the two trailing null
					// arguments are not supplied by this overload.
					response = coreService.ValidateFolderWithType(sessionId, folderId, coreFldTypeIdentity, null, null).FieldsAreValid;
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>
		/// Test field formatter
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="value">Field value to test</param>
		/// <param name="fieldFormatter">Formatter ruleset to test. One of: RegExFormatter; ListFormatter; NumericFormatter; DateFormatter</param>
		/// <returns>Formatting result returned after the formatter ruleset has been tested.</returns>
		public FormattingResult TestFieldFormatter(string sessionId, string value, FieldFormatter fieldFormatter) {
			FormattingResult response = new FormattingResult();

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateForNotNull("value", value);
				ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.Formatting.FieldFormatter coreFldFormatter = fieldFormatter.ConvertToCoreModel();
					DalsaTix.Core.Model.Capture.Formatting.FormattingResult coreResponse = 
						coreService.TestFieldFormatter(sessionId, value, coreFldFormatter, null);
					
					// Convert the response from the core service to the response format of this service
					if(coreResponse != null)
						response.ConvertFromCoreModel(coreResponse);
				}
			} catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>
		/// Test field formatter with business rules
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="value">Field value to test</param>
		/// <param name="fieldFormatter">Formatter ruleset to test. One of: RegExFormatter; ListFormatter; NumericFormatter; DateFormatter</param>
		/// <param name="ruleInputs">Business rule inputs to process formatter value</param>
		/// <returns>Formatting result returned after the formatter ruleset has been tested.</returns>
		public FormattingResult TestFieldFormatter2(string sessionId, string value, FieldFormatter fieldFormatter, BusinessRuleInputCollection ruleInputs) {
			FormattingResult response = new FormattingResult();

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.Formatting.FieldFormatter coreFldFormatter = fieldFormatter.ConvertToCoreModel();

					DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection coreRuleInputs = new DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection();
					// Null rule inputs are sent to the core as an empty collection rather than
					// null, so the core call always receives a collection object.
					if(ruleInputs != null)
						ruleInputs.ConvertCollectionToCoreModel(coreRuleInputs);

					// Unlike TestFieldFormatter, this overload never checks value for null, so a
					// null value reaches the core service as it is.
					DalsaTix.Core.Model.Capture.Formatting.FormattingResult coreResponse = coreService.TestFieldFormatter(sessionId, value, coreFldFormatter, coreRuleInputs);

					// Convert the response from the core service to the response format of this service
					if(coreResponse != null)
						response.ConvertFromCoreModel(coreResponse);
				}
			} catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>
		/// Validates the specified document against its document type fields using
		/// a field's "review" validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="documentId">Document Id</param>
		/// <returns>ReviewValidationResult - Indicates if the entire Document and all fields are valid for review; otherwise false.  Contains sub-collection DocumentControlResults</returns>
		public ReviewValidationResult ValidateDocumentForReview(string sessionId, string documentId) {
			// A null core result leaves this empty ReviewValidationResult as the reply, not null.
			ReviewValidationResult response = new ReviewValidationResult();
			DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					r2 = coreService.ValidateDocumentForReview(sessionId, documentId);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}
	
	
	
		/// <summary>
		/// Validates the specified document against the given document type fields using
		/// a field's "review" validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="documentId">Document Id</param>
		/// <param name="documentTypeIdentity">Identity Info for document type that overrides the document's</param>
		/// <returns>ReviewValidationResult - Indicates if the entire Document and all fields are valid for review; otherwise false.  Contains sub-collection DocumentControlResults</returns>
		public ReviewValidationResult ValidateDocumentForReviewWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity) {
			ReviewValidationResult response = new ReviewValidationResult();
			DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreDocTypeIdentity = documentTypeIdentity.ConvertToCoreModel();
					r2 = coreService.ValidateDocumentForReviewWithType(sessionId, documentId, coreDocTypeIdentity);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>
		/// Validates the specified folder against its folder type fields using
		/// a field's "review" validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="folderId">Folder Id</param>
		/// <returns>ReviewValidationResult - Indicates if the entire Folder and all fields are valid for review; otherwise false.  Contains sub-collection FolderControlResults</returns>
		public ReviewValidationResult ValidateFolderForReview(string sessionId, string folderId) {
			ReviewValidationResult response = new ReviewValidationResult();
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult r2 = coreService.ValidateFolderForReview(sessionId, folderId);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}
	
	
	
		/// <summary>
		/// Validates the specified folder against the given folder type fields using
		/// a field's "review" validation rules to determine if its value is valid.
		/// </summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="folderId">Folder Id</param>
		/// <param name="folderTypeIdentity">Identity Info for folder type that overrides the folder's</param>
		/// <returns>ReviewValidationResult - Indicates if the entire Folder and all fields are valid for review; otherwise false.  Contains sub-collection FolderControlResults</returns>
		public ReviewValidationResult ValidateFolderForReviewWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity) {
			ReviewValidationResult response = new ReviewValidationResult();
			DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
				ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.FolderTypeIdentity coreFldTypeIdentity = folderTypeIdentity.ConvertToCoreModel();
					r2 = coreService.ValidateFolderForReviewWithType(sessionId, folderId, coreFldTypeIdentity);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>Returns all of the result details when the specified document field is validated.</summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="documentTypeId">Document Type</param>
		/// <param name="field">Runtime field values</param>
		/// <returns>A ValidationResult object containing all the information about the done specified field validation.</returns>
		public ValidationResult ValidateDocumentField(string sessionId, string documentTypeId, RuntimeFieldValue field) {
			ValidationResult response = new ValidationResult();
			DalsaTix.Core.Model.Capture.Validation.ValidationResult r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
				ArgumentValidator.ValidateForNotNull("field", field);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.RuntimeFieldValue coreField = field.ConvertToCoreModel();
					r2 = coreService.ValidateDocumentField(sessionId, documentTypeId, coreField);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}
	
	
	
		/// <summary>Returns all of the result details when the specified document's fields are validated.</summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="documentTypeId">Document Type</param>
		/// <param name="fields">A collection of runtime field values</param>
		/// <returns>A ValidationResultCollection object containing all the information about the done specified field validations.</returns>
		public ValidationResultCollection ValidateDocumentFields(string sessionId, string documentTypeId, RuntimeFieldValueCollection fields) {
			// A null core result returns this empty collection to the caller.
			ValidationResultCollection response = new ValidationResultCollection();
			DalsaTix.Core.Model.Capture.Validation.ValidationResultCollection r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
				ArgumentValidator.ValidateForNotNull("fields", fields);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.RuntimeFieldValueCollection coreFields = new DalsaTix.Core.Model.Capture.RuntimeFieldValueCollection();
					// The converted items go into a fresh core collection that is created here and
					// passed in, not returned by the conversion.
					fields.ConvertCollectionToCoreModel(coreFields);
					r2 = coreService.ValidateDocumentFields(sessionId, documentTypeId, coreFields);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>Returns all of the result details when the specified document's fields are validated.</summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="documentTypeIdentity">Document Type</param>
		/// <param name="documentFields">A collection of document fields</param>
		/// <param name="documentSystemProperties">Documentsystem properties required for document validation</param>
		/// <returns>A FieldValidationResult2Collection object containing all the information about the done specified field validations.</returns>
		public FieldValidationResult2Collection ValidateAllDocumentFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, RuntimeField2Collection documentFields, DocumentSystemProperties documentSystemProperties) {
			// A missing system-properties argument is replaced with an empty instance before
			// anything else, so the later ConvertToCoreModel call never runs on null and callers
			// may omit it.
			documentSystemProperties = documentSystemProperties ?? new DocumentSystemProperties();

			// If the core returns null, the reply is this empty collection, not null.
			FieldValidationResult2Collection response = new FieldValidationResult2Collection();
			DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2Collection r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
				// Either Id or Name must be non-empty, not both: the Id check runs only when Name
				// is empty and the Name check only when Id is empty. For example, Id "" with Name
				// "Invoice" passes, while both empty throws with the "documentTypeIdentity Id"
				// argument name, because that check runs first.
				if(string.IsNullOrEmpty(documentTypeIdentity.Name)) ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Id", documentTypeIdentity.Id);
				if(string.IsNullOrEmpty(documentTypeIdentity.Id)) ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Name", documentTypeIdentity.Name);
				ArgumentValidator.ValidateForNotNull("documentFields", documentFields);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					var coreFields = new DalsaTix.Core.Model.Capture.RuntimeField2Collection();
					// The fields are copied into the new core collection in place before the core
					// call.
					documentFields.ConvertCollectionToCoreModel(coreFields);
					// The identity and system properties are converted inline; both are already
					// known to be non-null at this point.
					r2 = coreService.ValidateAllDocumentFields(sessionId, documentTypeIdentity.ConvertToCoreModel(), coreFields, documentSystemProperties.ConvertToCoreModel());
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>Returns all of the result details when the specified folder's field is validated.</summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="folderTypeId">Folder Type</param>
		/// <param name="field">Field value</param>
		/// <returns>A ValidationResult object containing all the information about the done specified field validation.</returns>
		public ValidationResult ValidateFolderField(string sessionId, string folderTypeId, RuntimeFieldValue field) {
			ValidationResult response = new ValidationResult();
			DalsaTix.Core.Model.Capture.Validation.ValidationResult r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeId);
				ArgumentValidator.ValidateForNotNull("field", field);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.RuntimeFieldValue coreField = field.ConvertToCoreModel();
					r2 = coreService.ValidateFolderField(sessionId, folderTypeId, coreField);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}
	
	
	
		/// <summary>Returns all of the result details when the specified folder's fields are validated.</summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="folderTypeId">Folder Type</param>
		/// <param name="fields">A collection of runtime field values</param>
		/// <returns>A ValidationResultCollection object containing all the information about the done specified field validations.</returns>
		public ValidationResultCollection ValidateFolderFields(string sessionId, string folderTypeId, RuntimeFieldValueCollection fields) {
			ValidationResultCollection response = new ValidationResultCollection();
			DalsaTix.Core.Model.Capture.Validation.ValidationResultCollection r2 = null;
			
			try {
				// Validate the input parameters
				ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeId);
				ArgumentValidator.ValidateForNotNull("fields", fields);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.RuntimeFieldValueCollection coreFields = new DalsaTix.Core.Model.Capture.RuntimeFieldValueCollection();
					fields.ConvertCollectionToCoreModel(coreFields);
					r2 = coreService.ValidateFolderFields(sessionId, folderTypeId, coreFields);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}



		/// <summary>Formats the specified field's value.</summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="value">Field value to format</param>
		/// <param name="formatterIdentity">Information to find the ruleset to use for the formatting</param>
		/// <returns>FormattingResult - A FormattingResult that contains information about the result of the test.</returns>
		public FormattingResult FormatField(string sessionId, string value, FormatterIdentity formatterIdentity) {
			// If the core returns no result, the caller receives this empty FormattingResult.
			FormattingResult response = new FormattingResult();
			DalsaTix.Core.Model.Capture.Formatting.FormattingResult r2 = null;

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateForNotNull("value", value);
				ArgumentValidator.ValidateForNotNull("formatterIdentity", formatterIdentity);

				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity coreFormatterIdentity = formatterIdentity.ConvertToCoreModel();
					// Passing null rule inputs makes this the same core operation as FormatField2
					// with no business rules.
					r2 = coreService.FormatField(sessionId, value, coreFormatterIdentity, null);
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			}
			catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}
	
	
	
		/// <summary>Formats the specified field's value with business rules.</summary>
		/// <param name="sessionId">User session Id</param>
		/// <param name="value">Field value to format</param>
		/// <param name="formatterIdentity">Information to find the ruleset to use for the formatting</param>
		/// <param name="ruleInputs">Business rule inputs to process formatter value</param>
		/// <returns>FormattingResult - A FormattingResult that contains information about the result of the test.</returns>
		public FormattingResult FormatField2(string sessionId, string value, FormatterIdentity formatterIdentity, BusinessRuleInputCollection ruleInputs) {
			FormattingResult response = new FormattingResult();
			DalsaTix.Core.Model.Capture.Formatting.FormattingResult r2 = null;

			try {
				// Validate the input parameters
				ArgumentValidator.ValidateForNotNull("formatterIdentity", formatterIdentity);
				
				// Call the method on the core service
				using(CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
					ICaptureDocumentService coreService = factory.CreateChannel();
					DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity coreFormatterIdentity = formatterIdentity.ConvertToCoreModel();

					// As in TestFieldFormatter2, null rule inputs become an empty core collection
					// instead of null.
					DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection coreRuleInputs = new DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection();
					if(ruleInputs != null)
						ruleInputs.ConvertCollectionToCoreModel(coreRuleInputs);

					// Unlike FormatField, this overload does not check value for null, so a null
					// value is passed through to the core call.
					r2 = coreService.FormatField(sessionId, value, coreFormatterIdentity, coreRuleInputs);

					// Convert the response from the core service to the response format of this service
					if(r2 != null)
						response.ConvertFromCoreModel(r2);
				}
			} catch(Exception exception) {
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return response;
		}

    } // Class
} // Namespace
#pragma warning restore CA1506
