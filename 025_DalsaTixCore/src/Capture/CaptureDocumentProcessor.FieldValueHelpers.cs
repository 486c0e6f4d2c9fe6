/*
 * Helpers that read, check and update field values on capture documents, folders and pages,
 * validate a document field, look up document and folder types, and query a remote fuzzy database.
 * Most read and update paths first build common info from the session id, then open an SDK
 * document service in a using block, call it, and convert the raw result with
 * ConvertTcToCoreModelObject. Folder reads and updates may first pass each field through
 * IsSecurityCheckRequired and CheckAccessAndValidateValueForDocumentOrFolderField. Type lookups
 * share the instance flag getDocFolTypesFromCacheForValidationPurpose, which picks between a
 * cached read and a direct read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Transactions;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;


namespace DalsaTix.Core.Capture
{
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// Returns an empty FolderFieldValue rather than null when the capture object, its FolderId
        /// or the field identity is missing, or when access is denied. Otherwise it delegates to
        /// the CaptureObject overload of InternalGetFolderFieldValue, which is non-null for these
        /// non-null arguments. The access check runs only when IsSecurityCheckRequired says so; the
        /// || short-circuit skips CheckAccess... entirely otherwise. It passes isDocument false and
        /// a null field, because this is a read with no value to validate.
        /// </summary>
        private DalsaTix.Core.Model.Capture.FolderFieldValue ApplySecurityCheckIfRequiredAndGetFolderFieldValue(string sessionId, ReportingData reportingData,
            CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity, ResourceIdentity resourceIdentity,
            FieldGroupCollection fieldGroupCollection, ResourceSummaryCollection associatedGroups, ResourceIdentity resourceFromSessionValidator)
        {
            DalsaTix.Core.Model.Capture.FolderFieldValue fieldValue = new DalsaTix.Core.Model.Capture.FolderFieldValue();
            if (captureObject != null && !string.IsNullOrEmpty(captureObject.FolderId) && fieldIdentity != null)
            {
                if (!IsSecurityCheckRequired(sessionId, resourceIdentity, fieldIdentity.Id) ||
                        (CheckAccessAndValidateValueForDocumentOrFolderField(sessionId, captureObject, fieldIdentity.Id, resourceIdentity, false,
                        fieldGroupCollection, associatedGroups, resourceFromSessionValidator, null, reportingData)))
                {
                    fieldValue = InternalGetFolderFieldValue(sessionId, reportingData, captureObject, fieldIdentity);
                }
            }
            return fieldValue;
        }

        /// <summary>
        /// Resolves each runtime field's id, appends it to serviceFields, and records in
        /// fieldErrorList every field whose access check fails. noThrow picks between trimming the
        /// denied fields out of runtimeFields and handing them to ThrowFieldSecurityException.
        /// dlFields is only used to look up ids by name.
        /// </summary>
        private void PopulateFieldsAndApplySecurityCheck(string sessionId, ReportingData reportingData,
            CaptureObject captureObject, RuntimeFieldCollection runtimeFields, ResourceIdentity resourceIdentity, FieldGroupCollection fieldGroupCollection,
            ResourceSummaryCollection associatedGroups, ResourceIdentity resourceFromSessionValidator, bool isDocument,
            IFieldCollection dlFields, List<FieldIdentityValuePair> serviceFields, bool noThrow)
        {
            Dictionary<string, string> fieldErrorList = new Dictionary<string, string>();

            foreach (var field in runtimeFields)
            {
                if (string.IsNullOrEmpty(field.Id))
                {
                    // A field sent by name only gets its id from the SDK field collection. The id
                    // is written back onto the runtime field, so later steps and the caller see
                    // the resolved id.
                    field.Id = GetFieldIdFromFieldsByName(dlFields, field.Name);
                }

                // Still empty means the name matched nothing in dlFields. This throws at once,
                // before later fields are processed.
                if (string.IsNullOrEmpty(field.Id))
                {
                    throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.RuleNameOrId, null, string.Format(CultureInfo.CurrentCulture,
                            ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound, field.Name));
                }

                // A FieldIdentityValuePair is added for each field that has an id, before its
                // access check runs. Its table row and column are carried over as given.
                serviceFields.Add(new FieldIdentityValuePair(new FieldIdentity(field.Id, field.TableRow, field.TableColumn), field.Value));

                if (!IsSecurityCheckRequired(sessionId, resourceIdentity, field.Id) ||
                       CheckAccessAndValidateValueForDocumentOrFolderField(sessionId, captureObject, field.Id, resourceIdentity, isDocument,
                        fieldGroupCollection, associatedGroups, resourceFromSessionValidator, field, reportingData))
                {
                    continue;
                }

                // Keyed by field id, so a duplicate id keeps only the last name seen; the map is
                // later used both for removal by id and for the error report.
                fieldErrorList[field.Id] = field.Name;
            }

            if (fieldErrorList.Any())
            {
                // if we got this far then we want to remove the fields for which we don't hve right
                // and send it packing to the UI so the UI can tell us if we have any additional 
                // validation messages.
                if (noThrow)
                {
                    // RemoveAll matches denied fields by id, so the caller's collection shrinks to
                    // the fields the session may change.
                    runtimeFields.RemoveAll(fld => fieldErrorList.ContainsKey(fld.Id));
                    return;
                }

                ThrowFieldSecurityException(fieldErrorList);
            }
        }

        /// <summary>
        /// Updates folder field values in one SDK call. The per-field work runs in the handler
        /// callbacks attached to folderSdkHandler, not before the call. runtimeFields must be
        /// non-null. An empty collection still calls UpdateFolderPropertyValues, but with an empty
        /// list and no handlers attached.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "not used")]
        private void InternalUpdateFolderFieldValues(string sessionId, ReportingData reportingData, CaptureObject captureObject,
            RuntimeFieldCollection runtimeFields, ResourceIdentity resourceIdentity, ResourceSummaryCollection associatedGroups,
            ResourceIdentity resourceFromSessionValidator)
        {
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);

            // The scope is created with the Suppress option, so the SDK work here does not join a
            // transaction the caller may have open.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                CommonInfo commonInfo = new CommonInfo();
                var serviceCommonInfo = PopulateCommonInfo(sessionId, commonInfo, reportingData, true);

                // Empty when passed to UpdateFolderPropertyValues. Only the BeforeChangeHandler
                // lambda below adds entries to it, reading the folder the SDK hands in.
                List<FieldIdentityValuePair> fieldIdentities = new List<FieldIdentityValuePair>();

                using (var sdkService = GetSdkDocumentServices(serviceCommonInfo))
                {
                    FolderSdkHandler folderSdkHandler = new FolderSdkHandler();
                    if (runtimeFields.Any())
                    {
                        folderSdkHandler.BeforeChangeHandler = (IFolder folder) =>
                            {
                                // Runs with noThrow true and a null field group collection. Denied
                                // fields are removed from runtimeFields instead of aborting the
                                // update, and ids are resolved against folder.Fields.
                                PopulateFieldsAndApplySecurityCheck(sessionId, reportingData, captureObject,
                                    runtimeFields, resourceIdentity, null, associatedGroups, resourceFromSessionValidator, false, folder.Fields, fieldIdentities, true);
                            };
                        folderSdkHandler.AfterChangeHandler = (IFolder folder) =>
                        {
                            // Uses runtimeFields as left by the before-handler, so validation
                            // results are refreshed only for the fields that passed the access
                            // check.
                            UpdateValidationResultsAfterFieldChange(sdkService, folder, runtimeFields.GetRuntimeFieldIdentityCollection());
                        };
                    }

                    sdkService.UpdateFolderPropertyValues(captureObject.FolderId, fieldIdentities, folderSdkHandler);
                }

                scope.Complete();
            }
        }


        /// <summary>
        /// Reads one value from an already loaded SDK document. It returns null only when
        /// fieldIdentity is null. The early return inside the using blocks still disposes the
        /// service and the scope before the caller gets the value.
        /// </summary>
        private DalsaTix.Core.Model.Capture.DocumentFieldValue InternalGetDocumentFieldValue(string sessionId,
            ReportingData reportingData, RuntimeFieldIdentity fieldIdentity, IDocument dlDoc)
        {
            DalsaTix.Core.Model.Capture.DocumentFieldValue fieldValue = null;
            if (fieldIdentity != null)
            {
                using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    CommonInfo commonInfo = new CommonInfo();
                    var serviceCommonInfo = PopulateCommonInfo(sessionId, commonInfo, reportingData, true);

                    // The core identity is copied into the SDK's FieldIdentity type with its table
                    // row and column, so table cells can be addressed.
                    FieldIdentity serviceFieldIdentity = new FieldIdentity(fieldIdentity.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn);

                    using (var sdkService = GetSdkDocumentServices(serviceCommonInfo))
                    {
                        object value = sdkService.GetDocumentPropertyValue(dlDoc, serviceFieldIdentity);

                        fieldValue = new DalsaTix.Core.Model.Capture.DocumentFieldValue
                        {
                            Value = ConvertTcToCoreModelObject(value)
                        };

                        return fieldValue;
                    }
                }
            }

            return fieldValue;
        }

        /// <summary>
        /// Same pattern as the document overload above, but against a loaded folder. The folder API
        /// only takes an array of identities, so a single-element array is sent and element 0 of
        /// the result is taken.
        /// </summary>
        private DalsaTix.Core.Model.Capture.FolderFieldValue InternalGetFolderFieldValue(string sessionId, ReportingData reportingData,
            RuntimeFieldIdentity fieldIdentity, IFolder dlFolder)
        {
            DalsaTix.Core.Model.Capture.FolderFieldValue fieldValue = null;
            if (fieldIdentity != null)
            {
                using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    CommonInfo commonInfo = new CommonInfo();
                    var serviceCommonInfo = PopulateCommonInfo(sessionId, commonInfo, reportingData, true);

                    FieldIdentity serviceFieldIdentity = new FieldIdentity(fieldIdentity.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn);

                    using (var sdkService = GetSdkDocumentServices(serviceCommonInfo))
                    {
                        // The result is cast to object[] and indexed at 0, so the single requested
                        // value comes back at the same position it was asked for.
                        object value = ((object[])sdkService.GetFolderPropertyValues(dlFolder, new[] { serviceFieldIdentity }))[0];

                        fieldValue = new DalsaTix.Core.Model.Capture.FolderFieldValue
                        {
                            Value = ConvertTcToCoreModelObject(value)
                        };

                        return fieldValue;
                    }
                }
            }

            return fieldValue;
        }

        /// <summary>
        /// Reads a document value by capture object rather than by loaded document. It returns null
        /// when either argument is null. The SDK call and conversion happen in
        /// InternalGetDocumentPropertyValue, which receives the service common info built here.
        /// </summary>
        private DalsaTix.Core.Model.Capture.DocumentFieldValue InternalGetDocumentFieldValue(string sessionId,
            ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity)
        {
            DalsaTix.Core.Model.Capture.DocumentFieldValue fieldValue = null;
            if (captureObject != null && fieldIdentity != null)
            {
                using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    CommonInfo commonInfo = new CommonInfo();
                    var serviceCommonInfo = PopulateCommonInfo(sessionId, commonInfo, reportingData, true);

                    FieldIdentity serviceFieldIdentity = new FieldIdentity(fieldIdentity.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn);

                    fieldValue = InternalGetDocumentPropertyValue(captureObject, serviceCommonInfo, serviceFieldIdentity);
                }
            }

            return fieldValue;
        }

        /// <summary>
        /// Reads a folder value by the capture object's FolderId string. Unlike the overloads
        /// above, it builds context with CaptureDsUtility.BuildContextInfo and ignores the
        /// identity's table row and column, passing -1 for both. The result is null only when
        /// captureObject or fieldIdentity is null.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "not used")]
        private DalsaTix.Core.Model.Capture.FolderFieldValue InternalGetFolderFieldValue(string sessionId,
            ReportingData reportingData, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity)
        {
            DalsaTix.Core.Model.Capture.FolderFieldValue fieldValue = null;
            if (captureObject != null && fieldIdentity != null)
            {
                using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    CommonInfo commonInfo = new CommonInfo();
                    var serviceCommonInfo = CaptureDsUtility.BuildContextInfo(sessionId, commonInfo, reportingData, true);

                    FieldIdentity serviceFieldIdentity = new FieldIdentity(fieldIdentity.Id, -1, -1);

                    fieldValue = new DalsaTix.Core.Model.Capture.FolderFieldValue();
                    using (var sdkService = GetSdkDocumentServices(serviceCommonInfo))
                    {
                        // The value is assigned as returned by the service, with no
                        // ConvertTcToCoreModelObject step.
                        fieldValue.Value = ((object[])sdkService.GetFolderPropertyValues(captureObject.FolderId,
                            new[] { serviceFieldIdentity }))[0];

                        return fieldValue;
                    }
                }
            }

            return fieldValue;
        }
        
        /// <summary>
        /// Queries a remote fuzzy database over a TSMS client connection and maps each hit to a
        /// FuzzyRecordItem, holding the record's split columns and the hit score as confidence. The
        /// connection is closed in finally even when the search throws.
        /// </summary>
        private Core.Model.Forms.Events.SearchResult InternalGetSearchResultsFromRemoteFuzzyDatabase(FuzzyDatabaseIdentity databaseIdentity,
            Core.Model.Forms.Events.FuzzyDatabase serverDatabaseProperties, Core.Model.Forms.Events.SearchQuery query)
        {
            Core.Model.Forms.Events.SearchResult coreResult = new Core.Model.Forms.Events.SearchResult();
            // An empty NetworkCredential is passed when the host has no credentials configured;
            // user name and password are copied only when Credentials is non-null.
            System.Net.NetworkCredential credentials = new System.Net.NetworkCredential();
            if (serverDatabaseProperties.Host.Credentials != null)
            {
                credentials.UserName = serverDatabaseProperties.Host.Credentials.UserName;
                credentials.Password = serverDatabaseProperties.Host.Credentials.Password;
            }
            var connection = TSMS.Interface.Client.ConnectionHelper.Connect(serverDatabaseProperties.Host.HostName, null,
                serverDatabaseProperties.Port, credentials);
            try
            {

                TSMS.Interface.Client.SearchQuery reqQuery = GetSearchQueryForRemoteFuzzyDatabase(databaseIdentity.Name, connection, query);
                // When the search returns null, RecordItems is not assigned here and the result
                // keeps whatever its constructor set.
                TSMS.Interface.Client.SearchResult syncResult = connection.Search(reqQuery, databaseIdentity.Name);
                if (syncResult != null)
                {
                    coreResult.RecordItems = new FuzzyRecordItemCollection();
                    int cnt = 1;
                    foreach (TSMS.Interface.Client.ResultItem item in syncResult.Results)
                    {
                        FuzzyRecordItem recordItem = new FuzzyRecordItem();
                        // Each hit's columns are fetched with the result's RevisionNumber, so
                        // every record is read at the revision the search ran against.
                        var ie = connection.GetRecordSplitLine(item.RecordId, databaseIdentity.Name, syncResult.RevisionNumber);
                        recordItem.Columns = ie.ToArray();
                        recordItem.Confidence = item.Score;
                        coreResult.RecordItems.Add(recordItem);

                        // cnt counts items already added, so the check runs after adding. With
                        // NumberOfRowsToReturn 3, items 1, 2 and 3 are added and the loop stops.
                        // With 0 or a negative value, one item is still added before the break.
                        if (cnt >= query.NumberOfRowsToReturn)
                            break;

                        ++cnt;
                    }
                }
            }
            finally
            {
                if(connection != null)
                {
                    connection.CloseProxy();
                }
            }
            return coreResult;
        }

        /// <summary>
        /// A null document yields null. Otherwise the type is looked up from the identity on the
        /// document's type summary through the identity overload, so the cache flag applies.
        /// </summary>
        private DalsaTix.Core.Model.Capture.DocumentType GetDocumentType(DalsaTix.Core.Model.Capture.Document document)
        {
            DalsaTix.Core.Model.Capture.DocumentType documentType = null;
            if (document != null)
            {
                DalsaTix.Core.Model.Capture.DocumentTypeSummary summary = document.DocumentType;
                documentType = this.GetDocumentType(summary.Identity);
            }
            return documentType;
        }

        /// <summary>
        /// A null folder yields null. Otherwise the folder's type identity goes through the
        /// identity overload of GetFolderType, which honours the cache flag.
        /// </summary>
        private DalsaTix.Core.Model.Capture.FolderType GetFolderType(DalsaTix.Core.Model.Capture.Folder folder)
        {
            DalsaTix.Core.Model.Capture.FolderType folderType = null;
            DalsaTix.Core.Model.Capture.FolderTypeIdentity rootFolderTypeIdentity = null;

            if (folder != null)
            {
                rootFolderTypeIdentity = folder.FolderType;
                folderType = GetFolderType(rootFolderTypeIdentity);
            }

            return folderType;
        }

        /// <summary>
        /// Depth-first search: returns true for the first folder type in the tree, root included,
        /// that has a non-empty FolderValidatorCollection. For example, a root with none, child A
        /// with none and child B with one validator gives true when B is reached. A type with a
        /// null or empty collection and no children gives false.
        /// </summary>
        private bool DoesFolderTypeHaveValidators(FolderType rootFolderType)
        {
            if (rootFolderType.FolderValidatorCollection == null || rootFolderType.FolderValidatorCollection.Count == 0)
            {
                if (rootFolderType.ChildFolderTypes != null)
                {
                    foreach (var childFolderType in rootFolderType.ChildFolderTypes)
                    {
                        bool doRulesExist = DoesFolderTypeHaveValidators(childFolderType);
                        if (doRulesExist)
                            return true;
                    }
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// getDocFolTypesFromCacheForValidationPurpose chooses between CaptureConfigurationReader's
        /// direct read and its cached read. A new reader is made on each call.
        /// </summary>
        private Core.Model.Capture.FolderType GetFolderType(FolderTypeIdentity folderTypeIdentity)
        {
            var reader = new CaptureConfigurationReader();
            if (getDocFolTypesFromCacheForValidationPurpose == false)
                return reader.GetFolderType(folderTypeIdentity);
            else
                return reader.GetFolderTypeFromCache(folderTypeIdentity);
        }

        /// <summary>
        /// Same switch as GetFolderType. The cached document type read is always called with true
        /// as its second argument.
        /// </summary>
        private Core.Model.Capture.DocumentType GetDocumentType(DocumentTypeIdentity documentTypeIdentity)
        {
            var reader = new CaptureConfigurationReader();
            if (getDocFolTypesFromCacheForValidationPurpose == false)
                return reader.GetDocumentType(documentTypeIdentity);
            else
                return reader.GetDocumentTypeFromCache(documentTypeIdentity, true);
        }


        /// <summary>
        /// Validates one document field value: it finds the field in the document type by name,
        /// applies the field's formatter if any, then runs the field's validators in the order
        /// listed. It stops at the first invalid result. If no field of that name exists, the fresh
        /// ValidationResult is returned as constructed. On success field.Value is replaced by the
        /// formatted text, so the caller's object is changed.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is OK")]
        private DalsaTix.Core.Model.Capture.Validation.ValidationResult ValidateDocumentFieldInternal(string sessionId, DocumentType documentType,
            RuntimeFieldValue field)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentType", documentType);
            ArgumentValidator.ValidateForNotNull("field", field);

            var validationResult = new Core.Model.Capture.Validation.ValidationResult();


            Core.Model.Capture.CaptureField captureField = FindFieldInDocumentType(documentType, field.Name);
            // A one-item collection holding the field under its configured id. It is built before
            // formatting and is passed to each validator along with the value.
            var runtimeFields = new RuntimeFieldCollection();
            if (captureField != null)
            {
                var passedInRuntimeField = new RuntimeField(captureField.Identity.Id);
                passedInRuntimeField.Name = field.Name;
                passedInRuntimeField.Value = field.Value;
                runtimeFields.Add(passedInRuntimeField);

                if (captureField.Formatter != null && !string.IsNullOrEmpty(captureField.Formatter.Id))
                {
                    ServerReader serverReader = new ServerReader();
                    var fieldFormatter = serverReader.GetFieldFormatter(captureField.Formatter);
                    BusinessRuleInputCollection businessInputs = null;
                    // Business-rule formatters get an input only when exactly one formatter input
                    // is configured. That input is a string holding either its inline value or the
                    // field's own value; in every other case businessInputs stays null.
                    if (fieldFormatter.FormatterType == FieldFormatterType.BusinessRule && captureField.FormatterInputs.Count == 1)
                    {
                        businessInputs = new BusinessRuleInputCollection();
                        businessInputs.Add(new BusinessRuleInput(){Name = captureField.FormatterInputs[0].BusinessRuleInputName,
                            Type = SimpleVariableType.String,
                            Value = captureField.FormatterInputs[0].IsInline ? captureField.FormatterInputs[0].Value : field.Value });
                    }
                    var fResult = TestFieldFormatter(field.Value, fieldFormatter, businessInputs);
                    // A formatting failure returns at once with the unformatted value, and no
                    // validators run.
                    if (!fResult.IsValid)
                    {
                        validationResult.IsValid = fResult.IsValid;
                        validationResult.ErrorMessage = fResult.ErrorMessage;
                        validationResult.FormattedValue = field.Value;
                        return validationResult;
                    }
                    field.Value = fResult.FormattedText;
                }

                validationResult.FormattedValue = field.Value;
                // Validators are looked up from the document type first; any id not found there is
                // fetched from the server by GetAllValidatorsUsedInCaptureField.
                FieldValidatorCollection typeValidators = GetAllValidatorsUsedInCaptureField(captureField, documentType.FieldValidators);
                // Each passing validator replaces validationResult, so on success the caller gets
                // the last validator's result with FormattedValue reset to the formatted value.
                // Validator ids with no match are skipped.
                foreach (var validatorIdentity in captureField.Validators)
                {
                    var validator = typeValidators.Where(val => val.Identity.Id == validatorIdentity.Id).FirstOrDefault();
                    if (validator != null)
                    {
                        validationResult = TestFieldValidator(sessionId, field.Value, runtimeFields, validator);
                        validationResult.FormattedValue = field.Value;
                        if (!validationResult.IsValid)
                        {
                            return validationResult;
                        }
                    }
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Collects the validator objects for every validator id on the capture field. Ids found
        /// among the type's validators are added in field order. Ids not found are gathered and
        /// fetched from the server in one call, and those results are appended after the found
        /// ones. An id listed twice on the field is added twice if found locally.
        /// </summary>
        private FieldValidatorCollection GetAllValidatorsUsedInCaptureField(CaptureField captureField, FieldValidatorCollection documentOrFolderTypeValidators)
        {
            StringCollection notFoundValidatorIds = new StringCollection();
            FieldValidatorCollection allValidatorsUsedInCaptureField = new FieldValidatorCollection();

            foreach (var validatorIdentity in captureField.Validators)
            {
                FieldValidator validator = documentOrFolderTypeValidators.Where(val => val.Identity.Id == validatorIdentity.Id).FirstOrDefault();
                if (validator == null)
                {
                    notFoundValidatorIds.Add(validatorIdentity.Id);
                }
                else
                {
                    allValidatorsUsedInCaptureField.Add(validator);
                }
            }

            // The server is queried only when at least one id is missing, so fields whose
            // validators are all on the type make no server call.
            if (notFoundValidatorIds.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                foreach (var validator in serverReader.GetFieldValidatorsByIdentities(notFoundValidatorIds, false))
                {
                    allValidatorsUsedInCaptureField.Add(validator.Validator);
                }
            }
            return allValidatorsUsedInCaptureField;
        }

        /// <summary>
        /// Reads several page properties in one call and maps them to a PageSummary. It returns
        /// null when the service returns null. The service is disposed before
        /// InternalGetPageSummary runs, since only the values array is needed. No reporting data is
        /// passed and no transaction scope is opened.
        /// </summary>
        private PageSummary InternalGetPagePropertyValues(string sessionId, CaptureObject captureObject,
                string pageId, List<FieldIdentity> fieldIdentities)
        {
            object[] propertyValues = null;
            PageSummary pageSummary = null;
            CommonInfo commonInfo = new CommonInfo();
            var serviceCommonInfo = PopulateCommonInfo(sessionId, commonInfo, null, true);
            using (var sdkService = GetSdkDocumentServices(serviceCommonInfo))
            {
                propertyValues = sdkService.GetPagePropertyValues(captureObject.DocumentId, pageId, fieldIdentities);
            }
            if (propertyValues != null)
            {
                pageSummary = InternalGetPageSummary(propertyValues);
            }
            return pageSummary;
        }

        /// <summary>
        /// Reads a single page property. It always returns a DocumentFieldValue and leaves Value
        /// unset when the service returns null, an empty array, or a null first element;
        /// FirstOrDefault gives null for an empty array.
        /// </summary>
        private DalsaTix.Core.Model.Capture.DocumentFieldValue InternalGetPagePropertyValue(string sessionId, CaptureObject captureObject, string pageId, FieldIdentity fieldIdentity)
        {
            var fieldValue = new DalsaTix.Core.Model.Capture.DocumentFieldValue();
            CommonInfo commonInfo = new CommonInfo();
            var serviceCommonInfo = PopulateCommonInfo(sessionId, commonInfo, null, true);
            using (var sdkService = GetSdkDocumentServices(serviceCommonInfo))
            {
                var fieldIdentities = new[] { fieldIdentity };
                object[] propertyValues = sdkService.GetPagePropertyValues(captureObject.DocumentId, pageId, fieldIdentities);
                if (propertyValues != null)
                {
                    object propertyValue = propertyValues.FirstOrDefault();
                    if (propertyValue != null)
                    {
                        fieldValue.Value = ConvertTcToCoreModelObject(propertyValue);
                    }
                }
            }

            return fieldValue;
        }
    }
}
