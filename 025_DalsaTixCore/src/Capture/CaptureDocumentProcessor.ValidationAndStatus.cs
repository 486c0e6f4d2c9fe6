/*
 * Carries out field updates, validation, review-status changes, moves and deletes for capture
 * documents and folders. Most public entry points check their arguments, open a scope from
 * TransactionFactory with the Suppress option, hand the work to internal helpers of this class
 * (InternalValidateDocument, InternalValidateFolder, InternalUpdateDocumentFields and the review
 * variants), and complete the scope before returning. Field updates install a BeforeChangeHandler
 * on a DocumentSdkHandler, and that handler calls PopulateFieldsAndApplySecurityCheck against the
 * document's fields. The same docServiceFields list goes to both the handler and the update call,
 * so the two share it. The status methods turn a short ValidationStatus code into exactly one
 * document-services call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.TaldeRo.DocumentServices.Context;
using DsCommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
using DsFieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using DsPropertyData = Galtarix.CEBPM.ThinClient.DocumentServices.PropertyData;
using FieldIdentityValuePair = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentityValuePair;
using StringCollection = DalsaTix.Core.Model.StringCollection;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        #region Methods

        #region State

        #region Basic

        /// <summary>
        /// Writes a set of runtime field values into a document instance. SessionValidator.Validate
        /// takes sessionId by ref and returns the logged-on resource, which later serves as the
        /// fallback resource. All of the work runs inside a Suppress-option scope that is completed
        /// at the end, even when the guard below skips the update.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5", Justification = "ok")]
        public void UpdateDocumentFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeFieldCollection runtimeFields, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedGroups)
        {
            ResourceIdentity loggedOnResource = SessionValidator.Validate(ref sessionId);
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Associated groups are looked up only when a security check is required and the
                // caller supplied none (null or an empty collection). Groups passed in by the
                // caller are used as they are.
                if ( IsSecurityCheckRequired(sessionId, resourceIdentity, null))
                {
                    if (associatedGroups == null || associatedGroups.Count == 0)
                    {
                        // A missing or empty resource identity falls back to the logged-on
                        // resource. The reassigned value is what the lambda below captures,
                        // because C# lambdas capture variables rather than their values at the
                        // time of creation.
                        if (resourceIdentity == null || String.IsNullOrEmpty(resourceIdentity.Id))
                        {
                            resourceIdentity = loggedOnResource;
                        }
                        ResourceReader resourceReader = new ResourceReader();
                        associatedGroups = resourceReader.GetRuntimeAssociatedGroups(resourceIdentity);
                    }
                }

                // The update needs both a capture object and a non-empty InstanceId. Without
                // either, the method returns silently with no error.
                if (captureObject != null && !String.IsNullOrEmpty(captureObject.InstanceId))
                {
                    DocumentSdkHandler sdkHandler = new DocumentSdkHandler();
                    List<FieldIdentityValuePair> docServiceFields = new List<FieldIdentityValuePair>();

                    // The handler runs as the SDK's before-change step. It passes the document's
                    // live Fields and the shared docServiceFields list to
                    // PopulateFieldsAndApplySecurityCheck, together with the groups and resources
                    // resolved above.
                    sdkHandler.BeforeChangeHandler = doc =>
                        PopulateFieldsAndApplySecurityCheck(sessionId, reportingData, captureObject, runtimeFields, resourceIdentity, null,
                            associatedGroups, loggedOnResource, true, doc.Fields, docServiceFields, false);
                    // The guard above checks InstanceId, but the update itself is addressed by
                    // captureObject.DocumentId. The same runtimeFields, handler and
                    // docServiceFields list are passed in, so the update works on what the handler
                    // prepares.
                    InternalUpdateDocumentFields(sessionId, reportingData, captureObject.DocumentId, runtimeFields, sdkHandler, docServiceFields);
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Validates one document with its own stored validators and reduces the full
        /// ObjectValidationResult to its FieldsAreValid flag. Both ids must be non-null and
        /// non-empty, or ArgumentValidator rejects the call.
        /// </summary>
        public Boolean ValidateDocument(string sessionId, string documentId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            Boolean success;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Null data-layer document, repository and last argument make the internal
                // validator work from the document id alone.
                success = InternalValidateDocument(sessionId, documentId, null, null, null).FieldsAreValid;

                scope.Complete();
            }

            return success;
        }

        /// <summary>
        /// Returns the full ObjectValidationResult rather than a bool. documentTypeIdentity is
        /// accepted but not passed on. Only sessionId is checked here, so documentId reaches
        /// InternalValidateDocument unchecked, together with the caller's optional data-layer
        /// document and repository.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "documentTypeIdentity", Justification = "see the documentation for this param")]
        public ObjectValidationResult ValidateDocumentWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity, IDocument dataLayerDocument, IRepository dataLayerRepository)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            ObjectValidationResult validationResult;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                validationResult = InternalValidateDocument(sessionId, documentId, dataLayerDocument, dataLayerRepository, null);

                scope.Complete();
            }

            return validationResult;
        }

        /// <summary>
        /// Validates that the folder hierarchy is valid (including all sub-folders and contained documents)
        /// based upon their validators.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="folderId">The id of the folder</param>
        /// <returns>True if all are valid, otherwise false</returns>
        public Boolean ValidateHierarchy(String sessionId, String folderId)
        {
            // Returns true only if every folder and every document reached by the walk passes
            // validation. For example, a root folder holding one valid sub-folder and one invalid
            // document yields false.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                Boolean hierarchyValid = true;
                // Builds the document-services context from the session, a fresh core CommonInfo
                // and no reporting data. The scoped API disposed by the inner using block is
                // opened over that context.
                DsCommonInfo dsCommonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new Model.Capture.CommonInfo(), null);
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.InitializeScopeOverOwnedObject(dsCommonInfo, folderId, true) )
                {
                    // Loads the folder with its simple values plus referenced folders and
                    // documents, so the walk has the whole tree to visit.
                    var allDocs = scopedApi.DocumentApi.GetFolder(folderId,
                                                                                 FolderLoadFlags.SimpleValues |
                                                                                 FolderLoadFlags.FolderReferenced |
                                                                                 FolderLoadFlags.DocumentReferenced);

                    // The folder callback and the document callback can each only clear the shared
                    // hierarchyValid flag. Neither one sets it back to true, so a single failure
                    // anywhere decides the result.
                    WalkThroughHierarchy(allDocs,
                                         delegate(String fId)
                                             {
                                                 if (!InternalValidateFolder(sessionId, fId, null, null, null).FieldsAreValid)
                                                 {
                                                     hierarchyValid = false;
                                                 }
                                             },
                                         delegate(String dId)
                                             {
                                                 // Unlike ValidateDocument, this call passes an extra
                                                 // false argument to InternalValidateDocument.
                                                 if (!InternalValidateDocument(sessionId, dId, null, null, null, false).FieldsAreValid)
                                                 {
                                                     hierarchyValid = false;
                                                 }
                                             });
                }

                // The scope is completed before the return. The return value is computed inside
                // the using block, so the scope is disposed after the value is taken.
                scope.Complete();
                return hierarchyValid;
            }
        }

        /// <summary>
        /// The folder counterpart of ValidateDocument: both ids are required, and only
        /// FieldsAreValid of the internal folder validation is returned.
        /// </summary>
        public Boolean ValidateFolder(string sessionId, string folderId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

            Boolean success;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                success = InternalValidateFolder(sessionId, folderId, null, null, null).FieldsAreValid;

                scope.Complete();
            }

            return success;
        }

        /// <summary>
        /// Returns the full folder validation result. folderTypeIdentity is not passed on. Only
        /// sessionId is checked, and the optional data-layer folder and repository go straight to
        /// InternalValidateFolder.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "folderTypeIdentity", Justification = "see the documentation for this param")]
        public ObjectValidationResult ValidateFolderWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity, IFolder dataLayerFolder, IRepository dataLayerRepository)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            ObjectValidationResult validationResult;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                validationResult = InternalValidateFolder(sessionId, folderId, dataLayerFolder, dataLayerRepository, null);

                scope.Complete();
            }

            return validationResult;
        }

        /// <summary>
        /// Runs review validation for a document with no known type (null) and no further option
        /// (null), and returns the ReviewValidationResult unchanged.
        /// </summary>
        public ReviewValidationResult ValidateDocumentForReview(string sessionId, string documentId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            ReviewValidationResult reviewValidationResult;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                reviewValidationResult = InternalValidateDocumentForReview(sessionId, documentId, null, null);

                scope.Complete();
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// The folder counterpart of ValidateDocumentForReview, with a null folder type and a null
        /// last argument.
        /// </summary>
        public ReviewValidationResult ValidateFolderForReview(string sessionId, string folderId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

            ReviewValidationResult reviewValidationResult;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                reviewValidationResult = InternalValidateFolderForReview(sessionId, folderId, null, null);

                scope.Complete();
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// Runs review validation only when the document type actually has something to check.
        /// Otherwise the freshly constructed, default ReviewValidationResult is returned without
        /// any call to InternalValidateDocumentForReview.
        /// </summary>
        public ReviewValidationResult ValidateDocumentForReviewWithType(string sessionId, string documentId, DocumentTypeIdentity documentTypeIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

            ReviewValidationResult reviewValidationResult = new ReviewValidationResult();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                DocumentType documentType = GetDocumentType(documentTypeIdentity);
                // Validation runs only when a DocumentTypeValidator exists and the type either has
                // the standard validator or lists at least one document validator. A type with a
                // validator object but an empty or null list, and no standard validator, is
                // treated as having nothing to validate.
                if (documentType.DocumentTypeValidator != null)
                {
                    if (documentType.HasStandardValidator ||
                        (documentType.DocumentTypeValidator.DocumentValidators != null && documentType.DocumentTypeValidator.DocumentValidators.Count > 0))
                    {
                        // The resolved DocumentType is passed in, so the internal review
                        // validation uses it instead of the null type that
                        // ValidateDocumentForReview passes.
                        reviewValidationResult = InternalValidateDocumentForReview(sessionId, documentId, documentType, null);
                    }
                }

                scope.Complete();
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// The folder version of ValidateDocumentForReviewWithType. Whether the folder type counts
        /// as having validators is decided by DoesFolderTypeHaveValidators. If it has none, a
        /// default ReviewValidationResult is returned.
        /// </summary>
        public ReviewValidationResult ValidateFolderForReviewWithType(string sessionId, string folderId, FolderTypeIdentity folderTypeIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

            ReviewValidationResult reviewValidationResult = new ReviewValidationResult();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                FolderType folderType = GetFolderType(folderTypeIdentity);
                if (DoesFolderTypeHaveValidators(folderType))
                {
                    reviewValidationResult = InternalValidateFolderForReview(sessionId, folderId, folderType, null);
                }

                scope.Complete();
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// Runs one validator against a value and reports the outcome. The kind of validator
        /// decides what it validates: a date validator checks the value against a field formatter,
        /// a business-rule validator checks the fields supplied by the caller, and any other
        /// validator checks the raw value string.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Validators", Justification = "needed")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public ValidationResult TestFieldValidator(string sessionId,
            string value,
            Model.Capture.RuntimeFieldCollection fieldsBeingUsedByValidators,
            Validator validator)
        {
            ArgumentValidator.ValidateForNotNull("validator", validator);

            ValidationResult validationResult = new ValidationResult();
            // DateValidator is checked first, so the date path with the formatter is taken before
            // the generic path for any validator of that type.
            if (validator is DateValidator)
            {
                // need to load the formatter...
                ServerReader serverReader = new ServerReader();
                // The formatter is read through a new ServerReader using the validator's
                // FormatterIdentity, and it is passed along with the value.
                FieldFormatter fieldFormatter = serverReader.GetFieldFormatter(((DateValidator)validator).FormatterIdentity);

                validationResult.IsValid = validator.Validate(value, fieldFormatter);
            }
            else if (validator is BusinessRuleFieldValidator)
            {
                // Business-rule validators ignore the single value and validate the runtime field
                // collection, which the caller must fill with the fields the rule depends on.
                validationResult.IsValid = validator.Validate(fieldsBeingUsedByValidators);
            }
            else
            {
                validationResult.IsValid = validator.Validate(value);
            }
            // IsExecuted is set to true on every path, and the validator's ErrorMessage is copied
            // whether or not validation failed. Callers must check IsValid before showing the
            // message.
            validationResult.IsExecuted = true;
            validationResult.ErrorMessage = validator.ErrorMessage;

            return validationResult;
        }

        /// <summary>
        /// Runs validators in collection order and stops at the first one that fails. That
        /// validator's identity goes into failedValidator, and its result is returned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "4#", Justification = "needed")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Validators", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "needed")]
        public ValidationResult TestFieldValidator(string sessionId,
            string fieldValue,
            Model.Capture.RuntimeFieldCollection fieldsBeingUsedByValidators,
            ValidatorCollection validatorCollection,
            out ValidatorIdentity failedValidator)
        {
            // failedValidator stays null unless a validator fails. If all pass, the result
            // returned is the last validator's result. With an empty collection it is a default
            // ValidationResult that was never executed.
            failedValidator = null;

            ValidationResult validationResult = new ValidationResult();
            foreach (Validator validator in validatorCollection)
            {
                validationResult = TestFieldValidator(sessionId, fieldValue, fieldsBeingUsedByValidators, validator);
                if (!validationResult.IsValid)
                {
                    failedValidator = validator.Identity;
                    break;// Report first validator that fails.
                }
            }

            return validationResult;
        }


        /// <summary>
        /// Single-field version of UpdateDocumentFieldValues. The one runtime field is wrapped in a
        /// new collection for the handler and in another for the update call. There is no
        /// transaction scope here, associated groups are passed as null, and resourceIdentity is
        /// handed on without the fallback to the logged-on resource.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "temp change")]
        public void UpdateDocumentFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, Model.Capture.RuntimeField runtimeField, ValidatorCollection validatorCollection, ResourceIdentity resourceIdentity)
        {
            // A null capture object, an empty DocumentId or a null field makes the call a silent
            // no-op. The session is validated only after this check passes.
            if (captureObject != null && !String.IsNullOrEmpty(captureObject.DocumentId) && runtimeField != null)
            {
                ResourceIdentity loggedOnResource = SessionValidator.Validate(ref sessionId);
                // Like the batch version, the update also requires a non-empty InstanceId, even
                // though DocumentId is what gets passed on.
                if (!String.IsNullOrEmpty(captureObject.InstanceId))
                {
                    DocumentSdkHandler sdkHandler = new DocumentSdkHandler();
                    List<FieldIdentityValuePair> docServiceFields = new List<FieldIdentityValuePair>();

                    sdkHandler.BeforeChangeHandler = doc =>
                        PopulateFieldsAndApplySecurityCheck(sessionId, reportingData, captureObject, new RuntimeFieldCollection() { runtimeField }, resourceIdentity, null,
                            null, loggedOnResource, true, doc.Fields, docServiceFields, false);
                    InternalUpdateDocumentFields(sessionId, reportingData, captureObject.DocumentId, new RuntimeFieldCollection() { runtimeField }, sdkHandler, docServiceFields);
                }
            }
        }



        /// <summary>
        /// Reads the requested property values of a document and converts them to the core
        /// PropertyData type. It returns an empty collection when the capture object or the
        /// identity list is null.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "not used")]
        public PropertyDataCollection GetDocumentProperties(string sessionId, ReportingData reportingData, Model.Capture.CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFieldIdentities)
        {
            PropertyDataCollection propertyDataCollection = new PropertyDataCollection();
            if (captureObject != null && runtimeFieldIdentities != null)
            {
                using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    CommonInfo coreCommonInfo = new CommonInfo();
                    DsCommonInfo commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
                    List<DsFieldIdentity> fieldIdentities = new List<DsFieldIdentity>();
                    foreach (RuntimeFieldIdentity rfId in runtimeFieldIdentities)
                    {
                        // Each runtime field id becomes a document-services FieldIdentity with -1
                        // for both numeric parts, so only the field id goes into the request.
                        DsFieldIdentity fId = new DsFieldIdentity(rfId.Id, -1, -1);
                        fieldIdentities.Add(fId);
                    }
                    DsPropertyData[] propertyData = InternalGetDocumentProperties(captureObject, commonInfo, fieldIdentities);


                    // A null result array yields an empty collection, and null entries inside the
                    // array are skipped. A request for three fields that returns one null entry
                    // therefore produces two PropertyData items.
                    if (propertyData != null)
                    {
                        foreach (DsPropertyData pData in propertyData)
                        {
                            if (pData != null)
                            {
                                // Each entry keeps the FieldId of its own FieldIdentity together
                                // with the returned name, value and type.
                                PropertyData pd = new PropertyData(pData.FieldIdentity.FieldId, pData.Name, pData.Value, pData.Type);
                                propertyDataCollection.Add(pd);
                            }
                        }
                    }
                }
            }
            return propertyDataCollection;
        }

        /// <summary>
        /// The folder counterpart of GetDocumentProperties. It builds the same field identities
        /// with -1 parts and reads values through InternalGetFolderProperties.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "not used")]
        public PropertyDataCollection GetFolderProperties(string sessionId, ReportingData reportingData, Model.Capture.CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFieldIdentities)
        {
            PropertyDataCollection propertyDataCollection = new PropertyDataCollection();
            if (captureObject != null && runtimeFieldIdentities != null)
            {
                using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    CommonInfo coreCommonInfo = new CommonInfo();
                    DsCommonInfo commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData);
                    List<DsFieldIdentity> fieldIdentities = new List<DsFieldIdentity>();
                    foreach (RuntimeFieldIdentity rfId in runtimeFieldIdentities)
                    {
                        DsFieldIdentity fId = new DsFieldIdentity(rfId.Id, -1, -1);
                        fieldIdentities.Add(fId);
                    }
                    DsPropertyData[] propertyData = InternalGetFolderProperties(captureObject, commonInfo, fieldIdentities);

                    // The returned array is iterated without a null check of its own. Null entries
                    // are skipped in the same way as for documents.
                    foreach (DsPropertyData pData in propertyData)
                    {
                        if (pData != null)
                        {
                            PropertyData pd = new PropertyData(pData.FieldIdentity.FieldId, pData.Name, pData.Value, pData.Type);
                            propertyDataCollection.Add(pd);
                        }
                    }
                }
            }
            return propertyDataCollection;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public object SetFolderFieldAsConfirmed(string sessionId, string folderId, Model.Capture.CommonInfo coreCommonInfo, Model.Capture.FieldIdentity fieldIdentity, string fieldValue)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            object validationEvent = default(object);

            return validationEvent;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public object SetDocumentFieldAsConfirmed(string sessionId, string docId, Model.Capture.CommonInfo coreCommonInfo, Model.Capture.FieldIdentity fieldIdentity, string fieldValue)
        {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            object validationEvent = default(object);
            return validationEvent;            
        }

        /// <summary>
        /// Sets a document's review state from a short ValidationStatus code: Invalid records the
        /// message, Valid marks it valid, Overridden overrides its problem and Restored restores
        /// it. Any other code does nothing. The SDK service object is disposed when the using block
        /// ends.
        /// </summary>
        public void SetDocumentStatus(string sessionId, ReportingData reportingData, string documentId, short documentStatus, string message)
        {
            using (var sdkDocumentServices = GetSdkDocumentServices(sessionId, reportingData))
            {
                switch (documentStatus)
                {
                    // The message argument is only used for Invalid. The other three cases ignore
                    // it.
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Invalid:
                        {
                            sdkDocumentServices.SetDocumentAsReviewInvalid(documentId, message);
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Valid:
                        {
                            sdkDocumentServices.SetDocumentAsReviewValid(documentId);
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Overridden:
                        {
                            sdkDocumentServices.OverrideDocumentProblem(documentId);
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Restored:
                        {
                            sdkDocumentServices.RestoreDocumentProblem(documentId);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the same status mapping to a folder, using the folder variants of the four SDK
        /// calls. Codes outside the four cases leave the folder unchanged, and the message is only
        /// used for Invalid.
        /// </summary>
        public void SetFolderStatus(string sessionId, ReportingData reportingData, string folderId, short folderStatus, string message)
        {
            using (var sdkDocumentServices = GetSdkDocumentServices(sessionId, reportingData))
            {
                switch (folderStatus)
                {
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Invalid:
                        {
                            sdkDocumentServices.SetFolderAsReviewInvalid(folderId, message);
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Valid:
                        {
                            sdkDocumentServices.SetFolderAsReviewValid(folderId);
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Overridden:
                        {
                            sdkDocumentServices.OverrideFolderProblem(folderId);
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.ValidationStatus.Restored:
                        {
                            sdkDocumentServices.RestoreFolderProblem(folderId);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Moves a document into a folder at the given insert index. It uses the overload of
        /// GetSdkDocumentServices that takes a context built by PopulateCommonInfo from the
        /// session, a fresh CommonInfo and the reporting data. The index is forwarded unchanged and
        /// is not checked here.
        /// </summary>
        public void MoveDocument(string sessionId, ReportingData reportingData, string documentId, string folderId, int insertIndex)
        {
            using (Galtarix.TaldeRo.DocumentServices.Api.ISdkService sdkDocumentServices = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData)))
            {
                sdkDocumentServices.MoveDocument(documentId, folderId, insertIndex);
            }
        }

        #endregion Basic

        /// <summary>
        /// Deletes a single document. documentId is only checked for null, not for being empty.
        /// reportingData is required because its MarkCompleted value is forwarded to the delete
        /// call along with the flag that controls deleting online-learning documents.
        /// </summary>
        public void DeleteDocument(string sessionId, ReportingData reportingData, string documentId, bool allowDeleteOnlineLearningDocument)
        {
            ArgumentValidator.ValidateForNotNull("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("reportingData", reportingData);

            using (var sdkDocumentServices = GetSdkDocumentServices(sessionId, reportingData))
            {
                sdkDocumentServices.DeleteDocument(documentId, reportingData.MarkCompleted, allowDeleteOnlineLearningDocument);
            }
        }

        /// <summary>
        /// Batch version of DeleteDocument. The id list must be non-null and non-empty, or
        /// ArgumentValidator rejects it, and all ids go to the SDK in a single DeleteDocuments call
        /// with the same MarkCompleted and online-learning flags.
        /// </summary>
        public void DeleteDocuments(String sessionId, ReportingData reportingData, StringCollection documentIds, Boolean allowDeleteOnlineLearningDocument)
        {
            ArgumentValidator.ValidateForNotNull("reportingData", reportingData);
            ArgumentValidator.ValidateListForNotNullOrEmpty("documentIds", documentIds);

            using (ISdkService sdkDocumentServices = GetSdkDocumentServices(sessionId, reportingData))
            {
                sdkDocumentServices.DeleteDocuments(documentIds, reportingData.MarkCompleted, allowDeleteOnlineLearningDocument);
            }

        }
        #endregion State
        #endregion Methods
    }
}
