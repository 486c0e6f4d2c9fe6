/*
 * Validates capture documents and folders and reads their field values behind access checks. The
 * static validators build a session context, open a disposable capture scope, and drive a
 * CaptureValidationHelper through a fixed order: attach data layer objects, initialize, then
 * validate all fields. The review validators work from stored validation summaries and write each
 * review verdict back through the scope's DocumentApi. The instance helpers resolve document or
 * folder types and validators up the parent-type chain, convert raw field values to the field's
 * declared type, and gate field reads behind an optional security check.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.TaldeRo.DocumentServices.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using DalsaTix.Core.Model.Document;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using DsCommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
using DocumentValidationSummary = DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary;
using DsDocumentValidationSummary = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentValidationSummary;
using FolderValidationSummary = DalsaTix.Core.Model.Capture.Validation.FolderValidationSummary;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using PageData = Galtarix.CEBPM.ThinClient.DocumentServices.PageData;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using PropertyData = Galtarix.CEBPM.ThinClient.DocumentServices.PropertyData;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// Validates every field of one document and reports whether all passed, together with the
        /// scope's local copy of the document. With no docObject the scope loads the document by id
        /// and owns it; otherwise it wraps the caller's document in the given repository. The
        /// helper calls must stay in order (objects, Initialize, ValidateAndUpdateAllFields,
        /// PostValidationAllFields), because Initialize prepares the helper for the field pass.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
        private static ObjectValidationResult InternalValidateDocument(string sessionId, string documentId, IDocument docObject = null,
                              IRepository dataLayerRepository = null, ReportingData reportingData = null, bool setToNoActivity = false)
        {
            // Rejects an id that fails the validity check before any context or scope is created.
            Check.Parameter(documentId, "documentId").IsValidId();

            // Builds the data-services context from the session and optional reporting data; the
            // same context object is handed to the scope, so later changes to it reach the scope
            // too.
            DsCommonInfo context = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true);

            // The scope is disposed when the block ends, including on an exception from
            // validation.
            using (var scope = docObject == null ?
              ScopedCaptureApi.InitializeScopeOverOwnedObject(context, documentId, false) :
              ScopedCaptureApi.InitializeScopeOverExternalDocument(context, dataLayerRepository, docObject))
            {
                // The helper works against the scope's DocumentApi, so validated values are read
                // and updated inside this scope.
                var validationHelper = new CaptureValidationHelper(scope.DocumentApi, true);
                // When the flag is set, the activity type is switched to rule evaluation on the
                // shared context object.
                if (setToNoActivity)
                {
                    context.ActivityType = ActivityType.EvaluateValidationRules;
                }

                // Only the document slot is filled; the folder slot is null because this is the
                // document path.
                validationHelper.SetDataLayerObjects(docObject, null);
                // The false flag tells Initialize that the id is a document, matching the false
                // passed to the owned-object scope.
                validationHelper.Initialize(false, documentId);
                var fieldValidationData = validationHelper.ValidateAndUpdateAllFields(sessionId);
                // Runs only on the document path; InternalValidateFolder does not call it.
                validationHelper.PostValidationAllFields();

                // True when no item reports IsValid false, so an empty item list counts as valid.
                bool fieldsAreValid = fieldValidationData.FieldValidationDataItems.FirstOrDefault(
                    x => x.IsValid == false) == null;

                // Returns the document held in the scope's local context, so the caller receives
                // the object the validation pass worked on.
                return new ObjectValidationResult
                {
                    DataLayerObject = scope.GetLocalContextDocument(),
                    FieldsAreValid = fieldsAreValid,
                    IsDataLayerObjectFolder = false,
                };
            }
        }

        /// <summary>
        /// Folder counterpart of InternalValidateDocument: validates every folder field and returns
        /// the scope's local folder with the outcome. Unlike the document path, the activity type
        /// is always set to rule evaluation, no id check runs first, and no post-validation step
        /// follows.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
        private static ObjectValidationResult InternalValidateFolder(string sessionId, string folderId, IFolder folderObj = null,
                                      IRepository dataLayerRepository = null, ReportingData reportingData = null)
        {
            // The context gets the rule-evaluation activity before the scope is opened, so the
            // scope sees it from the start.
            DsCommonInfo context = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true);
            context.ActivityType = ActivityType.EvaluateValidationRules;

            // The true flag marks folderId as a folder when the scope loads it itself; otherwise
            // the caller's folder is wrapped in the given repository.
            using (var scope = folderObj == null ?
              ScopedCaptureApi.InitializeScopeOverOwnedObject(context, folderId, true) :
              ScopedCaptureApi.InitializeScopeOverExternalFolder(context, dataLayerRepository, folderObj))
            {
                var validationHelper = new CaptureValidationHelper(scope.DocumentApi, true);

                // Only the folder slot is filled here; the document slot stays null.
                validationHelper.SetDataLayerObjects(null, folderObj);
                validationHelper.Initialize(true, folderId);
                var fieldValidationData = validationHelper.ValidateAndUpdateAllFields(sessionId);

                // As in the document path, any single invalid item makes the result false; an
                // empty list gives true.
                bool fieldsAreValid = fieldValidationData.FieldValidationDataItems.FirstOrDefault(
                x => x.IsValid == false) == null;

                // get local folder
                var localDlFolder = scope.LocalSdkService != null ?
                  scope.LocalSdkService.GetLocalContextFolder() : null;

                // here isDataLayerObjectFolder parameter is permanently true

                return new ObjectValidationResult
                {
                    DataLayerObject = localDlFolder,
                    FieldsAreValid = fieldsAreValid,
                    IsDataLayerObjectFolder = true,
                };
            }
        }

        /// <summary>
        /// Computes the review verdict for one document from its stored validation summary and
        /// saves that verdict back. A null summary returns the empty result created up front. An
        /// unconfident classification short-circuits before any type validator runs. Otherwise the
        /// document type's validators run against the summary, and the outcome is stored as
        /// review-valid or review-invalid.
        /// </summary>
        private static ReviewValidationResult InternalValidateDocumentForReview(string sessionId, string documentId, DocumentType documentType, ReportingData reportingData = null)
        {
            // Default result, returned unchanged when no summary is found.
            ReviewValidationResult reviewValidationResult = new ReviewValidationResult
            {
            };

            DsCommonInfo context = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true);

            // CreateOrAttach is used rather than an object-bound scope because only summary data
            // and review flags are touched.
            using (var scope = ScopedCaptureApi.CreateOrAttach(context))
            {
                // Only load what we need
                DsDocumentValidationSummary dsDocSummary = scope.DocumentApi.GetDocumentValidationSummary(documentId, false);

                // A missing summary skips all checks and persists nothing.
                if (dsDocSummary != null)
                {
                    // An uncertain document type means the type-specific validators cannot be
                    // relied on, so the verdict is decided from the classification alone.
                    if (dsDocSummary.ClassificationUnconfident)
                    {
                        // A summary still marked valid is downgraded: for example ReviewValid true
                        // with ClassificationUnconfident true yields ReviewValid false with the
                        // DocTypeNotCertain message, and that state is written back.
                        if (dsDocSummary.ReviewValid)
                        {
                            reviewValidationResult.ReviewValid = false;
                            reviewValidationResult.ErrorDescription = ErrorStringResources.DocTypeNotCertain;
                            scope.DocumentApi.SetDocumentAsReviewInvalid(documentId, reviewValidationResult.ErrorDescription);
                        }
                        else
                        {
                            // An already-invalid summary is echoed to the caller as stored, with
                            // its own error text, and nothing is rewritten.
                            reviewValidationResult.ReviewValid = dsDocSummary.ReviewValid;
                            reviewValidationResult.ErrorDescription = dsDocSummary.ErrorDescription;
                        }

                        // Early return so the document type's validators are never run on an
                        // uncertain classification.
                        return reviewValidationResult;
                    }

                    // Validate the document summary
                    var documentValidationSummary = new DocumentValidationSummary(dsDocSummary);
                    // The helper is seeded with the caller's document type and the wrapped
                    // summary, so validation runs against the summary rather than reloading the
                    // document.
                    CaptureValidationHelper validationHelper = new(scope.DocumentApi, documentId, false, null, documentType, null,
                        documentValidationSummary);


                    // Collects the runtime fields that document- and folder-level validators
                    // depend on; these are passed to the type's Validate call.
                    RuntimeFieldCollection runtimeFieldsForFolderOrDocumentValidators = validationHelper.GetFieldsBeingUsedByDocFolValidators();
                    // The verdict comes from the helper's DocumentType, which replaces the default
                    // result object.
                    reviewValidationResult = validationHelper.DocumentType.Validate(documentValidationSummary, runtimeFieldsForFolderOrDocumentValidators);

                    // The stored review state always follows the verdict just computed, whether
                    // valid or invalid.
                    if (reviewValidationResult.ReviewValid)
                    {
                        scope.DocumentApi.SetDocumentAsReviewValid(documentId);
                    }
                    else
                    {
                        scope.DocumentApi.SetDocumentAsReviewInvalid(documentId, reviewValidationResult.ErrorDescription);
                    }
                }
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// Computes review validation for a folder tree starting at folderId and stores per-folder
        /// review data. A null folderId skips the service calls entirely. The caller then receives
        /// an empty ReviewValidationResult instead of null.
        /// </summary>
        private static ReviewValidationResult InternalValidateFolderForReview(string sessionId, string folderId, FolderType rootFolderType, ReportingData reportingData)
        {
            ReviewValidationResult reviewValidationResult = null;
            DsCommonInfo context = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true);

            using (var scope = ScopedCaptureApi.CreateOrAttach(context))
            {
                // The summary is fetched only for a non-null id; the flags passed to
                // GetFolderValidationSummary and to the wrapper select which parts are loaded.
                FolderValidationSummary folderValidationSummary = folderId == null
                      ? null
                      : new FolderValidationSummary(scope.DocumentApi.GetFolderValidationSummary(folderId, true, true, false), false);

                if (folderValidationSummary != null)
                {
                    // Validate the folder summary
                    CaptureValidationHelper validationHelper = new(scope.DocumentApi, folderValidationSummary.Id, true, rootFolderType, null, folderValidationSummary);

                    // Filled by ProcessFoldersForValidation with one entry per processed folder,
                    // then saved in a single update call.
                    List<FolderReviewValidationData> folderReviewValidationDataList = new List<FolderReviewValidationData>();
                    reviewValidationResult = validationHelper.ProcessFoldersForValidation(sessionId, folderValidationSummary, validationHelper.FolderType, folderReviewValidationDataList);
                    // The review data is written only after the whole traversal finishes, so a
                    // failure during processing leaves nothing saved from this call.
                    scope.DocumentApi.UpdateFolderReviewValidationData(folderReviewValidationDataList, folderValidationSummary.Id);

                }
            }
            // Null means no folder was processed; callers always receive a result object.
            return reviewValidationResult ?? new ReviewValidationResult();
        }

        /// <summary>
        /// Depth-first, pre-order walk of a folder tree: each folder's action runs before its own
        /// documents, and those before its subfolders. For a root R holding document d1 and child
        /// folder C holding d2, the calls are folderAction(R), documentAction(d1), folderAction(C),
        /// documentAction(d2). A null folder is a no-op, which also ends the recursion.
        /// </summary>
        private static void WalkThroughHierarchy(Folder folder, Action<string> folderAction, Action<string> documentAction)
        {
            if (folder != null)
            {
                folderAction(folder.Id);

                foreach (var doc in folder.Documents)
                {
                    documentAction(doc.Id);
                }

                foreach (var childFolder in folder.Folders)
                {
                    // Recursion depth equals tree depth; each child restarts the
                    // folder-then-documents order.
                    WalkThroughHierarchy(childFolder, folderAction, documentAction);
                }
            }
        }

        /// <summary>
        /// Replaces the encrypted value of one known page property with its decrypted form, using
        /// the session id as the decryption input. Pages without that property are left untouched.
        /// </summary>
        private static void DecryptImageIds(PageData pageData, string sessionId)
        {
            // SingleOrDefault throws if more than one property carries this field id, so a page
            // may hold at most one.
            var qrCodeImageId = pageData.Properties.SingleOrDefault(property => property.FieldIdentity.FieldId == "D576DDE6FE3649CEB32DFD28845487C3");

            if (qrCodeImageId is not null)
            {
                // The stored value is converted to a string before decryption, so any non-string
                // value is decrypted from its string form.
                string decryptedQrCodeId = SymmetricEncryptionHelper.Decrypt(qrCodeImageId.Value.ToString(), sessionId);
                // Properties is reassigned with the replaced collection rather than edited in
                // place; the new pair carries the decrypted value and a null third argument.
                pageData.Properties = pageData.Properties
                    .Replace(property => property.FieldIdentity.FieldId == "D576DDE6FE3649CEB32DFD28845487C3", 
                        new FieldIdentityValuePair("D576DDE6FE3649CEB32DFD28845487C3", decryptedQrCodeId, null));
            }
        }

        /// <summary>
        /// Convenience overload: fills a CommonInfo (a fresh one when none is given) from the
        /// session and reporting data, then resolves the services from the populated context; logon
        /// validation is on unless the caller turns it off.
        /// </summary>
        private ISdkService GetSdkDocumentServices(string sessionId, ReportingData reportingData = null, CommonInfo commonInfo = null, bool validateLogonState = true)
        {
            return GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo ?? new CommonInfo(), reportingData, validateLogonState));
        }

        private DsCommonInfo BuildDsContextInfo(string sessionId, DocumentType documentType, string folderTypeId, ActivityType activityType, ReportingData reportingData)
        {
            // The name templates for the folder hierarchy come from the folder type id alone; only
            // the Id is set on the identity.
            IList<string> nameTemplatesForFolderHierarchy = GetNameTemplatesForFolderHierarchy(new FolderTypeIdentity { Id = folderTypeId }, new CaptureConfigurationReader());
            return CaptureDsUtility.BuildContextInfo(sessionId, documentType, nameTemplatesForFolderHierarchy, activityType, reportingData);
        }

        /// <summary>
        /// Finds a validator on a folder type, walking up parent folder types until one is found.
        /// The nearest type wins: a validator defined on the child shadows one with the same
        /// identity on its parent. The walk stops at a type with no parent, a blank parent id, or a
        /// parent that cannot be resolved, and then returns null.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called")]
        private Validator GetFolderValidator(string sessionId, ReportingData reportingData,
                                                          FolderType folderType,
                                                          ValidatorIdentity validatorIdentity)
        {

            Validator folderValidator = GetFolderOrDocumentValidator(folderType.FieldValidators, validatorIdentity);
            // A parent reference with an empty or whitespace id is treated as no parent.
            if (folderValidator == null && folderType.ParentFolderType != null &&
                !string.IsNullOrWhiteSpace(folderType.ParentFolderType.Id))
            {

                FolderType parentFolderType = GetFolderType(folderType.ParentFolderType);
                if (parentFolderType != null)
                {

                    // Recurses with the resolved parent, so lookup depth equals the length of the
                    // inheritance chain.
                    return GetFolderValidator(sessionId, reportingData, parentFolderType, validatorIdentity);
                }
            }

            return folderValidator;
        }


        /// <summary>
        /// Document-type mirror of GetFolderValidator: searches the type's own validators first,
        /// then each ancestor document type in turn. It returns null when no type in the chain has
        /// the requested validator.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called")]
        private Validator GetDocumentValidator(string sessionId, ReportingData reportingData,
                                                            DocumentType documentType,
                                                            ValidatorIdentity validatorIdentity)
        {

            Validator documentValidator = GetFolderOrDocumentValidator(documentType.FieldValidators, validatorIdentity);
            // Same stop rule as the folder walk: a blank parent id or an unresolvable parent ends
            // the search.
            if (documentValidator == null && documentType.ParentDocumentType != null &&
                !string.IsNullOrWhiteSpace(documentType.ParentDocumentType.Id))
            {

                DocumentType parentDocumentType = GetDocumentType(documentType.ParentDocumentType);
                if (parentDocumentType != null)
                {
                    return GetDocumentValidator(sessionId, reportingData, parentDocumentType, validatorIdentity);
                }
            }

            return documentValidator;
        }

        /// <summary>
        /// Checks access to one field of a document or folder and, when a runtime value is
        /// supplied, converts that value in place to the field's declared type. It returns the
        /// access decision from CheckAccessForField. The conversion mutates runtimeFieldValue.Value
        /// and can throw a user exception for an invalid value. Every caller in this file passes a
        /// null runtime value, so for them only the access check runs.
        /// </summary>
        private bool CheckAccessAndValidateValueForDocumentOrFolderField(string sessionId,
                                                                CaptureObject captureObject,
                                                                string fieldId,
                                                                ResourceIdentity resource,
                                                                bool isDocument,
                                                                FieldGroupCollection fieldGroupCollection,
                                                                ResourceSummaryCollection associatedGroups,
                                                                ResourceIdentity resourceFromSessionValidator,
                                                                RuntimeField runtimeFieldValue,
                                                                ReportingData reportingData)
        {
            // A missing or empty resource falls back to the one resolved from the session
            // validator.
            if (resource == null || string.IsNullOrEmpty(resource.Id))
            {
                resource = resourceFromSessionValidator;
            }

            //Get field groups
            FieldGroupCollection fieldGroups = fieldGroupCollection;
            // Field groups are loaded from the object's type only when the caller passed none or
            // an empty set.
            if (fieldGroups == null || fieldGroups.Count == 0)
            {
                fieldGroups = GetDocumentOrFolderFieldGroups(sessionId, captureObject, isDocument, reportingData);
            }

            //Validate the value for a field
            if (runtimeFieldValue != null && runtimeFieldValue.Value != null)
            {
                //Get field
                CaptureField captureField = fieldGroups.SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, captureField) => new { fieldGroup, captureField })
                                                          .Where(a => a.captureField.Identity.Id == fieldId)
                                                          .Select(a => a.captureField).FirstOrDefault();
                // A field id not found in any group leaves the value unconverted; the access check
                // still runs.
                if (captureField != null)
                {
                    // The converted value replaces the original, e.g. the string "1" on a Boolean
                    // field becomes true.
                    runtimeFieldValue.Value = ValidateFieldValue(captureField, runtimeFieldValue.Value, runtimeFieldValue.TableColumn);
                }

            }

            //Check security for the specified field
            return CheckAccessForField(fieldGroups, fieldId, resource, associatedGroups);
        }

        /// <summary>
        /// Converts a raw value to the CLR type matching the field's capture type and returns it.
        /// Types with no case here pass the value through unchanged. Any failure inside, including
        /// a user exception from an inner branch, is rethrown as CaptureInvalidValueForField naming
        /// the field.
        /// </summary>
        private object ValidateFieldValue(CaptureField captureField, object fieldValue, int tableColumn)
        {
            try
            {
                //Validations for different datatypes
                switch (captureField.FieldType)
                {
                    //Validation for boolean
                    case CaptureFieldType.Boolean:
                        {
                            try
                            {
                                // Value is already a bool: kept as bool.
                                if (fieldValue.GetType().FullName == "System.Boolean")
                                {
                                    fieldValue = Convert.ToBoolean(fieldValue, CultureInfo.InvariantCulture);
                                }
                                else if (fieldValue.GetType().FullName != "System.String")
                                {
                                    // Numbers are accepted only when exactly 0 or 1: the int 1
                                    // gives true, 0 gives false, and 2 raises the invalid-value
                                    // error.
                                    double fieldValueNumber = Convert.ToDouble(fieldValue, CultureInfo.InvariantCulture);
                                    if (fieldValueNumber == 1 || fieldValueNumber == 0)
                                    {
                                        fieldValue = Convert.ToBoolean(fieldValue, CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidValueForField, null, captureField.Name);
                                    }
                                }
                                else
                                {
                                    // Strings go straight to Convert.ToBoolean, which accepts
                                    // "true" or "false" in any case; other strings throw
                                    // FormatException and are handled below.
                                    fieldValue = Convert.ToBoolean(fieldValue, CultureInfo.InvariantCulture);
                                }
                            }
                            //This exception is added because for this conversion like bool a = Convert.ToBoolean("1")
                            //Check for String Also
                            catch (FormatException)
                            {
                                // Only strings reach this retry: "1" and "0" are parsed as Int16
                                // and then turned into true or false; anything else, such as
                                // "yes", raises the invalid-value error.
                                if (fieldValue.GetType().FullName == "System.String")
                                {
                                    string fieldValueNumber = Convert.ToString(fieldValue, CultureInfo.InvariantCulture);
                                    if (fieldValueNumber == "1" || fieldValueNumber == "0")
                                    {
                                        fieldValue = Convert.ToInt16(fieldValue, CultureInfo.InvariantCulture);
                                        fieldValue = Convert.ToBoolean(fieldValue, CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidValueForField, null, captureField.Name);
                                    }
                                }
                            }

                            break;

                        }
                    //Validation for date and time
                    case CaptureFieldType.DateTime:
                        {
                            try
                            {
                                // The invariant culture is tried first so culture-neutral date
                                // text parses the same on every server.
                                fieldValue = Convert.ToDateTime(fieldValue, CultureInfo.InvariantCulture);
                            }
                            catch (FormatException) //for invalid format exception
                            {
                                // The fallback uses the server's current culture, so text the
                                // invariant parse rejects can still be accepted on the second
                                // attempt.
                                fieldValue = Convert.ToDateTime(fieldValue, CultureInfo.CurrentCulture);
                            }
                            break;

                        }
                    //Validation for numeric
                    case CaptureFieldType.Numeric:
                        // Parsed with the invariant culture, so "12.5" becomes 12.5 regardless of
                        // the server's locale.
                        fieldValue = Convert.ToDouble(fieldValue, CultureInfo.InvariantCulture);
                        break;
                    //Validation for table type
                    case CaptureFieldType.Table:
                        {
                            // A column index of -1 means the value belongs to the whole table and
                            // is returned unchanged.
                            if (tableColumn > -1)
                            {
                                // The column's own field definition drives the conversion; an
                                // index outside FieldColumns throws and ends in the outer
                                // invalid-value error.
                                CaptureField tableColumnField = ((DalsaTix.Core.Model.Capture.TableField)captureField).FieldColumns[tableColumn];
                                // Recurses with -1 so that the column field is converted once and
                                // never treated as a table itself.
                                fieldValue = ValidateFieldValue(tableColumnField, fieldValue, -1);
                            }
                            break;
                        }
                }

            }
            catch //Handle any conversion issue for valid captureFieldType and value combination
            {
                // Every conversion failure surfaces as the same user-facing error carrying the
                // field name.
                throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidValueForField, null, captureField.Name);
            }

            return fieldValue;

        }

        /// <summary>
        /// Returns the field groups defined on the object's document type or folder type. When the
        /// type identity or the type itself cannot be resolved, it returns an empty collection
        /// instead of null, so callers can enumerate the result without a null check.
        /// </summary>
        private FieldGroupCollection GetDocumentOrFolderFieldGroups(string sessionId, CaptureObject captureObject, bool isDocument,
                                                                                     ReportingData reportingData)
        {
            FieldGroupCollection fieldGroups = new FieldGroupCollection();

            // The caller decides the branch; the capture object itself is not inspected to tell
            // documents from folders.
            if (isDocument == true)
            {
                DocumentTypeIdentity documentTypeId = GetDocumentTypeIdentity(sessionId, captureObject, reportingData);

                if (documentTypeId != null)
                {
                    DocumentType documentType = GetDocumentType(documentTypeId);
                    if (documentType != null)
                    {
                        fieldGroups = documentType.FieldGroups;
                    }
                }
            }
            else
            {
                FolderTypeIdentity folderTypeId = GetFolderTypeIdentity(sessionId, captureObject, reportingData);

                if (folderTypeId != null)
                {
                    FolderType folderType = GetFolderType(folderTypeId);
                    if (folderType != null)
                    {
                        fieldGroups = folderType.FieldGroups;
                    }
                }
            }

            return fieldGroups;
        }

        /// <summary>
        /// Reads the document's type id and version from its stored properties and resolves them
        /// through the capture configuration to the full type identity.
        /// </summary>
        private DocumentTypeIdentity GetDocumentTypeIdentity(string sessionId, CaptureObject captureObject, ReportingData reportingData)
        {

            CommonInfo commonInfo = new CommonInfo();
            // A fresh CommonInfo is populated for each call, so no context is shared with the
            // caller.
            DsCommonInfo commonInfoContext = PopulateCommonInfo(sessionId, commonInfo, reportingData);

            //just select docTypeId, docTypeVersion columns as Correction History fields
            List<FieldIdentity> fieldIdsToSelect = new List<FieldIdentity>() 
            { 
                new FieldIdentity() { FieldId = "9573A20A21AB4B3CB21137F139966C72" }, 
                new FieldIdentity() { FieldId = "5EDE5526336A438C9B1B521BC603F57D" }
            };

            // The result is read by position, so the returned properties must come back in the
            // same order as fieldIdsToSelect.
            PropertyData[] documentProperties = InternalGetDocumentTypeProperties(captureObject, commonInfoContext, fieldIdsToSelect);

            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            // Index 0 is cast to string and index 1 to double; a different order, a different
            // value type or a missing entry throws here.
            var docTypeId = reader.GetDocumentType(new DocumentTypeIdentity() { Id = (string)documentProperties[0].Value, Version = (double)documentProperties[1].Value });

            // The returned identity is the one from the configuration, not the raw values read
            // from the document.
            return docTypeId.Identity;
        }

        /// <summary>
        /// Folder-type mirror of GetDocumentTypeIdentity, using the same two field ids and the same
        /// positional reading.
        /// </summary>
        private FolderTypeIdentity GetFolderTypeIdentity(string sessionId, CaptureObject captureObject, ReportingData reportingData)
        {
            CommonInfo commonInfo = new CommonInfo();
            DsCommonInfo commonInfoContext = PopulateCommonInfo(sessionId, commonInfo, reportingData);
            //just select folderTypeId, folderTypeVersion columns as Correction History fields
            List<FieldIdentity> fieldIdsToSelect = new List<FieldIdentity>() 
            { 
                new FieldIdentity() { FieldId = "9573A20A21AB4B3CB21137F139966C72" }, 
                new FieldIdentity() { FieldId = "5EDE5526336A438C9B1B521BC603F57D" }
            };
            // Position matters here too: the id is expected first and the version second.
            PropertyData[] folderProperties = InternalGetFolderTypeProperties(captureObject, commonInfoContext, fieldIdsToSelect);

            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            // Casts as in the document path; a missing property or a differently typed value
            // throws.
            var folderTypeId = reader.GetFolderType(new FolderTypeIdentity() { Id = (string)folderProperties[0].Value, Version = (double)folderProperties[1].Value });

            return folderTypeId.Identity;
        }

        /// <summary>
        /// Returns a document field value only when the inputs are complete and access is granted;
        /// in every other case it returns an empty DocumentFieldValue rather than null. The value
        /// is read through the supplied data layer document.
        /// </summary>
        private DocumentFieldValue ApplySecurityCheckAndGetDocumentFieldValue(string sessionId, ReportingData reportingData,
                                                                              CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity,
                                                                              ResourceIdentity resourceIdentity,
                                                                              FieldGroupCollection fieldGroupCollection,
                                                                              ResourceSummaryCollection associatedGroups,
                                                                              ResourceIdentity resourceFromSessionValidator, IDocument dlDoc)
        {
            DocumentFieldValue documentFieldValue = new DocumentFieldValue();

            //If captureObject is null OR document id is empty or null OR field identity is null
            //just return
            //This is done like this so that existing functionality (without security) remains unchanged
            if (captureObject != null && !string.IsNullOrEmpty(captureObject.DocumentId) && fieldIdentity != null)
            {
                //Lookup the security only if the security check is actaully required. 
                //this implies caller supplied a valid context resource id.
                if (IsSecurityCheckRequired(sessionId, resourceIdentity, fieldIdentity.Id) == false ||
                    CheckAccessAndValidateValueForDocumentOrFolderField(sessionId, captureObject, fieldIdentity.Id, resourceIdentity,
                                                                           true, fieldGroupCollection, associatedGroups,
                                                                           resourceFromSessionValidator, null, reportingData) == true)
                {
                    // Reached only when inputs are present and access passed or was not needed.
                    documentFieldValue = InternalGetDocumentFieldValue(sessionId, reportingData, fieldIdentity, dlDoc);
                }
            }

            return documentFieldValue;
        }

        /// <summary>
        /// Folder counterpart of the method above: the gate checks the capture object's FolderId,
        /// access is tested with isDocument false, and the value is read through the supplied data
        /// layer folder.
        /// </summary>
        private FolderFieldValue ApplySecurityCheckAndGetFolderFieldValue(string sessionId, ReportingData reportingData,
                                                                          CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity,
                                                                          ResourceIdentity resourceIdentity,
                                                                          FieldGroupCollection fieldGroupCollection,
                                                                          ResourceSummaryCollection associatedGroups,
                                                                          ResourceIdentity resourceFromSessionValidator, IFolder dlFolder)
        {
            FolderFieldValue folderFieldValue = new FolderFieldValue();

            //If captureObject is null OR folder id is empty or null OR field identity is null
            //just return
            //This is done like this so that existing functionality (without security) remains unchanged
            if (captureObject != null && !string.IsNullOrEmpty(captureObject.FolderId) && fieldIdentity != null)
            {

                //Lookup the security only if the security check is actaully required. 
                //this implies caller supplied a valid context resource id.
                if (IsSecurityCheckRequired(sessionId, resourceIdentity, fieldIdentity.Id) == false ||
                    CheckAccessAndValidateValueForDocumentOrFolderField(sessionId, captureObject, fieldIdentity.Id, resourceIdentity,
                                                                           false, fieldGroupCollection, associatedGroups,
                                                                           resourceFromSessionValidator, null, reportingData) == true)
                {

                    // A denied check leaves the empty FolderFieldValue created at the top.
                    folderFieldValue = InternalGetFolderFieldValue(sessionId, reportingData,
                                                                           fieldIdentity, dlFolder);
                }
            }

            return folderFieldValue;
        }

        /// <summary>
        /// Same gate as ApplySecurityCheckAndGetDocumentFieldValue, but the value is read through
        /// the capture object instead of a supplied data layer document.
        /// </summary>
        private DocumentFieldValue ApplySecurityCheckIfRequiredAndGetDocumentFieldValue(string sessionId,
                                                                                    ReportingData reportingData,
                                                                                    CaptureObject captureObject,
                                                                                    RuntimeFieldIdentity fieldIdentity,
                                                                                    ResourceIdentity resourceIdentity,
                                                                                    FieldGroupCollection fieldGroupCollection,
                                                                                    ResourceSummaryCollection associatedGroups,
                                                                                    ResourceIdentity resourceFromSessionValidator)
        {
            DocumentFieldValue documentFieldValue = new DocumentFieldValue();

            //If captureObject is null OR document id is empty or null OR field identity is null
            //just return
            //This is done like this so that existing functionality (without security) remains unchanged
            if (captureObject != null && !string.IsNullOrEmpty(captureObject.DocumentId) && fieldIdentity != null)
            {
                //Lookup the security only if the security check is actaully required. 
                //this implies caller supplied a valid context resource id.
                if (IsSecurityCheckRequired(sessionId, resourceIdentity, fieldIdentity.Id) == false ||
                  CheckAccessAndValidateValueForDocumentOrFolderField(sessionId, captureObject, fieldIdentity.Id, resourceIdentity,
                                                                                 true, fieldGroupCollection, associatedGroups,
                                                                                 resourceFromSessionValidator, null, reportingData) == true)
                {
                    // This overload resolves the document from captureObject, so no data layer
                    // document is needed here.
                    documentFieldValue = InternalGetDocumentFieldValue(sessionId, reportingData,
                                                                               captureObject, fieldIdentity);
                }
            }

            // Empty result when the inputs were incomplete or access was denied.
            return documentFieldValue;
        }
    }
}
