/*
 * Serves capture requests on documents and folders: searching documents, creating folders, writing
 * folder field values and page properties, reading one field attribute, testing a formatter and
 * validating field values against a document or folder type. Most calls check their arguments,
 * build an SDK CommonInfo from the session through PopulateCommonInfo, open an ISdkService or a
 * scoped capture API, and turn model objects into SDK field identity and value pairs before
 * delegating. The validation methods resolve the type first. They then either validate each value
 * through ValidateDocumentFieldInternal or build a CaptureValidationHelper and map its
 * FieldValidationData back to FieldValidationResult2 items using the type's capture fields. Folder
 * updates pass through SessionValidator first, and the identity it returns goes to
 * InternalUpdateFolderFieldValues.
 */
namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Users;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.TaldeRo.DocumentServices.Api;
    using DalsaTix.Common.Logging;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using DalsaTix.Core.Security;
    using Barcode = DalsaTix.Core.Model.Capture.Barcode;
    using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
    using Document = DalsaTix.Core.Model.Capture.Document;
    using DocumentSearchCriteria = DalsaTix.Core.Model.Capture.DocumentSearchCriteria;
    using PageData = DalsaTix.Core.Model.Capture.PageData;
    using PropertyData = DalsaTix.Core.Model.Capture.PropertyData;
    using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
    using DocumentValidationSummary = DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary;

    /// <summary>
    /// CaptureDocumentProcessor
    /// </summary>
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// SearchDocuments
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="documentSearchCriteria">documentSearchCriteria</param>
        /// <returns>DocumentCollection</returns>
        public DocumentCollection SearchDocuments(string sessionId, DocumentSearchCriteria documentSearchCriteria)
        {
            // Null or empty criteria return this empty collection, and no SDK service is opened
            // for them.
            DocumentCollection documentCollection = new DocumentCollection();
            if (documentSearchCriteria != null && !documentSearchCriteria.IsEmpty)
            {
                // The service is opened from the session id alone, without a CommonInfo built
                // here, and is disposed when the loop ends.
                using (ISdkService documentService = GetSdkDocumentServices(sessionId, null, null, true))
                {
                    // The criteria are converted with ConvertToDLModel, and each SDK result is
                    // wrapped in a model Document.
                    foreach (Document document in documentService.SearchDocuments(documentSearchCriteria.ConvertToDLModel()).Select(x => new Document(x)))
                    {
                        // The collection holds what EncryptProperties returns for this session, so
                        // callers receive the encrypted form of the properties.
                        documentCollection.Add(document.EncryptProperties(sessionId));
                    }
                }
            }

            return documentCollection;
        }

        /// <summary>
        /// CreateFolder
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="reportingData">reportingData</param>
        /// <param name="parentId">parentId</param>
        /// <param name="runtimeFields">runtimeFields</param>
        /// <param name="insertIndex">insertIndex</param>
        /// <param name="folderTypeId">folderTypeId</param>
        /// <returns>CreateFolder</returns>
        public string CreateFolder(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, int insertIndex, string folderTypeId)
        {
            // Validate In parameters
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // Only sessionId and runtimeFields are checked; reportingData, parentId and
            // folderTypeId reach the SDK unchecked.
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);

            // Local variables
            List<FieldIdentityValuePair> rtFields = new List<FieldIdentityValuePair>();
            // The folder-type pair is added first, under a fixed identity with -1 row and column
            // like the other pairs, so it comes before every caller field in the list.
            rtFields.Add(new FieldIdentityValuePair(
                new FieldIdentity("87CD1C8417224896876BC80C77D21A01", -1, -1),
                GetFolderTypeXmlValue(folderTypeId),
                null));
            // Each field is keyed by Id, or by Name only when Id is null; an empty Id is kept as
            // is. Duplicates are not merged, so two fields with the same key are both sent.
            foreach (RuntimeField runtimeField in runtimeFields)
            {
                FieldIdentityValuePair field = new FieldIdentityValuePair(
                    new FieldIdentity(runtimeField.Id ?? runtimeField.Name, -1, -1),
                    runtimeField.Value,
                    null);
                rtFields.Add(field);
            }

            // Prepare CommonInfo
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo commonInfo = PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true);
            // The name templates for the folder type's hierarchy are read through a new
            // CaptureConfigurationReader and set on commonInfo before the service is opened from
            // it.
            commonInfo.folderNameTemplates = GetNameTemplatesForFolderHierarchy(
                new FolderTypeIdentity()
                {
                    Id = folderTypeId
                },
                new CaptureConfigurationReader());

            using (ISdkService documentServices = GetSdkDocumentServices(commonInfo))
            {
                // The string returned by the SDK's CreateFolder is passed straight back, and
                // insertIndex reaches it unchanged.
                return documentServices.CreateFolder(parentId, rtFields, insertIndex);
            }
        }

        /// <summary>
        /// Update runtime field value in the server for the folder
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="reportingData">ReportingData</param>
        /// <param name="captureObject">CaptureObject</param>
        /// <param name="runtimeField">runtimeField</param>
        /// <param name="resourceIdentity">resourceIdentity</param>
        /// <remarks>Explicitly call this API when we want to change the value of a single folder fields</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "resourceIdentity",
            Justification = "We do not want to break code by removing parameters")]
        public void UpdateFolderFieldValue(string sessionId, ReportingData reportingData, CaptureObject captureObject, RuntimeField runtimeField, ResourceIdentity resourceIdentity)
        {
            // Here sessionId must be non-empty, a stricter check than the null-only check in
            // CreateFolder.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("runtimeField", runtimeField);
            ArgumentValidator.ValidateForNotNull("captureObject", captureObject);

            // Validate takes sessionId by ref, so the later call uses whatever value it leaves
            // there, together with the identity it returns.
            ResourceIdentity identity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

            // A capture object without an InstanceId is skipped: nothing is updated and no error
            // is raised.
            if (!string.IsNullOrEmpty(captureObject.InstanceId))
            {
                // The single field is wrapped in a one-item collection, and null takes the place
                // of the resource identity and the groups, so only the session identity is
                // forwarded.
                InternalUpdateFolderFieldValues(sessionId, reportingData, captureObject, new RuntimeFieldCollection { runtimeField }, null, null, identity);
            }
        }

        /// <summary>
        /// GetFieldPropertyValue
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="captureObject">Capture object object</param>
        /// <param name="isFolder">Is folder or document</param>
        /// <param name="runtimeFieldId">Runtime fieldIdentitys</param>
        /// <param name="runtimeFieldAttribute">Runtime field attributes</param>
        /// <returns>PropertyData</returns>
        public PropertyData GetFieldPropertyValue(string sessionId, CaptureObject captureObject, bool isFolder, RuntimeFieldIdentity runtimeFieldId, RuntimeFieldIdentity runtimeFieldAttribute)
        {
            // All three arguments must be non-null; sessionId is not checked here and goes
            // straight to PopulateCommonInfo.
            ArgumentValidator.ValidateForNotNull("runtimeFieldId", runtimeFieldId);
            ArgumentValidator.ValidateForNotNull("instanceId", captureObject);
            ArgumentValidator.ValidateForNotNull("runtimeFieldAttribute", runtimeFieldAttribute);           

            PropertyData propertyData = new PropertyData();

            // Suppress runs the lookup outside any ambient transaction of the caller. If an
            // exception is thrown, Complete is skipped and the scope is disposed by the using
            // block.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                CommonInfo commonInfo = new CommonInfo();
                // The CommonInfo starts from an empty model object with no reporting data.
                Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo docCommonInfo = PopulateCommonInfo(sessionId, commonInfo, null, true);
                // The field identity keeps the caller's table row and column, so one table cell
                // can be addressed. The attribute identity always uses -1 for both.
                FieldIdentity fieldId = new FieldIdentity(runtimeFieldId.Id, runtimeFieldId.TableRow, runtimeFieldId.TableColumn);
                FieldIdentity fieldAttr = new FieldIdentity(runtimeFieldAttribute.Id, -1, -1);

                propertyData.Value = InternalGetFieldPropertyValue(docCommonInfo, captureObject, isFolder, fieldId, fieldAttr);
                // The returned Id is the attribute's id, not the field's, so callers match the
                // value to the attribute they asked for.
                propertyData.Id = runtimeFieldAttribute.Id;

                transactionScope.Complete();
            }

            return propertyData;
        }

        /// <summary>
        /// UpdateFolderFieldValues
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="reportingData">reportingData</param>
        /// <param name="captureObject">captureObject</param>
        /// <param name="runtimeFields">runtimeFields</param>
        /// <param name="resourceIdentity">resourceIdentity</param>
        /// <param name="associatedGroups">associatedGroups</param>
        public void UpdateFolderFieldValues(
            string sessionId,
            ReportingData reportingData,
            CaptureObject captureObject,
            RuntimeFieldCollection runtimeFields,
            ResourceIdentity resourceIdentity,
            ResourceSummaryCollection associatedGroups)
        {
            // Only runtimeFields is checked here; a null captureObject is not caught in this
            // method.
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);

            ResourceIdentity identity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
            // The update runs with any ambient transaction of the caller suppressed.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The security check decides whether the caller's resource identity and associated
                // groups are forwarded to the update.
                bool securityCheckRequired = IsSecurityCheckRequired(sessionId, resourceIdentity, null);
                if (securityCheckRequired)
                {
                    InternalUpdateFolderFieldValues(sessionId, reportingData, captureObject, runtimeFields, resourceIdentity, associatedGroups, identity);                    
                }
                else
                {
                    // Without a security check the call matches UpdateFolderFieldValue: null
                    // resource identity and null groups.
                    InternalUpdateFolderFieldValues(sessionId, reportingData, captureObject, runtimeFields, null, null, identity);
                }
            }
        }

        /// <summary>
        /// UpdatePages
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="reportingData">reportingData</param>
        /// <param name="docId">docId</param>
        /// <param name="pageDataCollection">pageDataCollection</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "pagesToAdd", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "commonInfo", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "ok for now to build")]
        public void UpdatePages(string sessionId, ReportingData reportingData, string docId, PageDataCollection pageDataCollection)
        {
            // Validate In parameters
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // docId must be non-empty, and the page collection must hold at least one page, so an
            // empty collection raises an error instead of making an empty SDK call.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("docId", docId);
            ArgumentValidator.ValidateForNotNull("pageDataCollection", pageDataCollection);
            ArgumentValidator.ValidateCountGreaterThanZero("pageDataCollection", pageDataCollection.Count);

            // Prepare CommonInfo
            CommonInfo ci = new CommonInfo();
            // Unlike the lookups, this CommonInfo carries the caller's reportingData.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo commonInfo = PopulateCommonInfo(sessionId, ci, reportingData, true);

            using (ISdkService documentServices = GetSdkDocumentServices(commonInfo))
            {
                // Pages are keyed by their Index. Dictionary.Add throws on a repeated index, so
                // two pages with index 3 fail the whole call before anything is sent.
                Dictionary<int, Galtarix.CEBPM.ThinClient.DocumentServices.PageData> pagesToAdd = new Dictionary<int, Galtarix.CEBPM.ThinClient.DocumentServices.PageData>();

                if (pageDataCollection.Count > 0)
                {
                    foreach (PageData pageData in pageDataCollection)
                    {
                        // Each page gets a fresh property list. Only properties whose Use flag is
                        // set are added, and the order of the checks below sets the order of the
                        // pairs.
                        List<FieldIdentityValuePair> fieldDataList = new List<FieldIdentityValuePair>();

                        Galtarix.CEBPM.ThinClient.DocumentServices.PageData pd = new Galtarix.CEBPM.ThinClient.DocumentServices.PageData();

                        if (pageData.UseSheetId)
                        {
                            // Every page property is a non-table value, so both coordinates are
                            // TableCoordinate.NonTableValue.
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.SheetId, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.SheetId);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseIsFront)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.IsFront, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.IsFront);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseHorizontalResolution)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.HorizontalResolution, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.HorizontalResolution);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseVerticalResolution)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.VerticalResolution, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.VerticalResolution);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseRotationType)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.RotationType, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            // The cast maps by underlying number, so the model RotationType and
                            // the SDK RotationType must keep the same numeric values.
                            Galtarix.CEBPM.DataLayer.Api.RotationType galtarixRotationType = (Galtarix.CEBPM.DataLayer.Api.RotationType)pageData.RotationType;
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, galtarixRotationType);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseBarcodes)
                        {
                            // With UseBarcodes set, an empty Barcodes list sends an empty list,
                            // and a null one makes the foreach throw.
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.Barcode, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);

                            List<Galtarix.CEBPM.ThinClient.DocumentServices.Barcode> galtarixBarcodes = new List<Galtarix.CEBPM.ThinClient.DocumentServices.Barcode>();

                            foreach (Barcode barcode in pageData.Barcodes)
                            {
                                // Barcode type and orientation are also cast by number between the
                                // model and SDK enums.
                                Galtarix.CEBPM.DataLayer.Api.BarcodeType galtarixBarcodeType = (Galtarix.CEBPM.DataLayer.Api.BarcodeType)barcode.BarcodeType;
                                Galtarix.CEBPM.DataLayer.Api.BarcodeOrientation galtarixBarcodeOrientation = (Galtarix.CEBPM.DataLayer.Api.BarcodeOrientation)barcode.BarcodeOrientation;
                                // Arguments go in the order value, type, orientation, height,
                                // width, left, top.
                                Galtarix.CEBPM.ThinClient.DocumentServices.Barcode galtarixBarcode = new Galtarix.CEBPM.ThinClient.DocumentServices.Barcode(barcode.Value, galtarixBarcodeType, galtarixBarcodeOrientation,
                                    barcode.Height, barcode.Width, barcode.Left, barcode.Top);
                                galtarixBarcodes.Add(galtarixBarcode);
                            }

                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, galtarixBarcodes);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseLayoutHeight)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.LayoutHeight, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.LayoutHeight);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseLayoutWidth)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.LayoutWidth, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.LayoutWidth);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseImprintedText)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.ImprintedText, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.ImprintedText);

                            fieldDataList.Add(idValuePair);
                        }

                        if (pageData.UseVrsProcessed)
                        {
                            FieldIdentity identity = new FieldIdentity(GaltarixFields.VrsProcessed, TableCoordinate.NonTableValue, TableCoordinate.NonTableValue);
                            FieldIdentityValuePair idValuePair = new FieldIdentityValuePair(identity, pageData.VrsProcessed);

                            fieldDataList.Add(idValuePair);
                        }

                        // The list is assigned only after every flag is checked, so a page with no
                        // flags set sends an empty property list.
                        pd.Properties = fieldDataList;
                        pd.MimeType = pageData.MimeType;

                        // A page with null Data carries only properties and MIME type. Otherwise
                        // the stream wraps the byte array.
                        if (pageData.Data != null)
                        {
                            pd.Stream = new System.IO.MemoryStream(pageData.Data);
                        }

                        pagesToAdd.Add(pageData.Index, pd);
                    }
                }

                // All pages go in one SDK call after the loop, so a conversion error on any page
                // leaves the document untouched by this call.
                documentServices.UpdatePages(docId, pagesToAdd);
            }
        }

        /// <summary>
        /// TestFieldFormatter
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="fieldFormatter">fieldFormatter</param>
        /// <param name="ruleInputs">ruleInputs</param>
        /// <returns>FormattingResult</returns>
        public FormattingResult TestFieldFormatter(string value, FieldFormatter fieldFormatter, BusinessRuleInputCollection ruleInputs)
        {
            // A null value or null ruleInputs is allowed; only the formatter itself must be
            // present.
            ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);

            FormattingResult result = new FormattingResult();

            // FieldFormatter not included in the cache yet, so no POCO objects are assigned
            PopulateFieldFormatterFromIdentityDetails(fieldFormatter);
            // After population the Formatter instance must exist; if it does not, the argument
            // error names "Formatter".
            ArgumentValidator.ValidateForNotNull("Formatter", fieldFormatter.Formatter);

            // The business-rule path runs only when the type is BusinessRule and ruleInputs is
            // non-null; null inputs fall through to the plain Validate call.
            if (fieldFormatter.FormatterType == FieldFormatterType.BusinessRule && ruleInputs != null)
            {
                BusinessRuleFormatter businessRuleFormatter = fieldFormatter.Formatter as BusinessRuleFormatter;
                result.IsValid = businessRuleFormatter.Validate(value, ruleInputs);
            }
            else
            {
                result.IsValid = fieldFormatter.Formatter.Validate(value);
            }

            // The message, text and value are read from the formatter after Validate has run, so
            // they reflect this value.
            result.ErrorMessage = fieldFormatter.Formatter.ErrorMessage;
            result.FormattedText = fieldFormatter.Formatter.FormattedText;
            result.FormattedValue = fieldFormatter.Formatter.FormattedValue;

            return result;
        }

        /// <summary>
        /// Method to validate document field 
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="documentTypeIdentity">documentTypeIdentity</param>
        /// <param name="field">field</param>
        /// <returns>validation result</returns>
        public ValidationResult ValidateDocumentField(string sessionId, DocumentTypeIdentity documentTypeIdentity, RuntimeFieldValue field)
        {
            // sessionId and the type Id must be non-empty, and the identity and field non-null,
            // before the type is looked up.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Id", documentTypeIdentity.Id);
            ArgumentValidator.ValidateForNotNull("field", field);

            // The type is resolved from the identity once and passed to the shared single-field
            // validation.
            DocumentType docType = GetDocumentType(documentTypeIdentity);

            return ValidateDocumentFieldInternal(sessionId, docType, field);
        }

        /// <summary>
        /// Method to validate document fields 
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="documentTypeIdentity">documentTypeIdentity</param>
        /// <param name="fields">fields</param>
        /// <returns>ValidationResultCollection</returns>
        public ValidationResultCollection ValidateDocumentFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, RuntimeFieldValueCollection fields)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Id", documentTypeIdentity.Id);
            ArgumentValidator.ValidateForNotNull("fields", fields);

            // Results are added in the order of the input fields, one per field, and an empty
            // input returns an empty collection.
            ValidationResultCollection validationResultCollection = new ValidationResultCollection();

            // The type is resolved once, outside the loop, and reused for every field.
            DocumentType docType = GetDocumentType(documentTypeIdentity);

            foreach (RuntimeFieldValue field in fields)
            {
                validationResultCollection.Add(ValidateDocumentFieldInternal(sessionId, docType, field));
            }

            return validationResultCollection;
        }

        /// <summary>
        /// Validates all dcoument fields
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="documentTypeIdentity">documentTypeIdentity</param>
        /// <param name="documentFields">documentFields</param>
        /// <param name="documentSystemProperties">documentSystemProperties</param>
        /// <returns>FieldValidationResult2Collection</returns>
        public FieldValidationResult2Collection ValidateAllDocumentFields(
            string sessionId,
            DocumentTypeIdentity documentTypeIdentity,
            RuntimeField2Collection documentFields,
            DocumentSystemProperties documentSystemProperties)
        {
            // Parameter validation
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            // At least one of Id and Name must be non-empty. For example, Name "Invoice" with a
            // null Id passes, and if both are empty the Id check raises first.
            if (string.IsNullOrEmpty(documentTypeIdentity.Name))
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Id", documentTypeIdentity.Id);
            }

            if (string.IsNullOrEmpty(documentTypeIdentity.Id))
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity Name", documentTypeIdentity.Name);
            }

            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentFields", documentFields);
            // Null system properties become a default instance, so GetSystemPropertiesList below
            // always has an object to read.
            if (documentSystemProperties == null)
            {
                documentSystemProperties = new DocumentSystemProperties();
            }

            // Local variables
            DocumentType docType = GetDocumentType(documentTypeIdentity);
            // The summary joins the caller's values, limited to fields the type defines, with the
            // system properties list that the helper validates.
            DocumentValidationSummary docValidSummary = new DocumentValidationSummary()
            {
                Fields = GetRuntimeFieldsDataFromRuntimeFields2(documentFields, docType),
                SystemFields = documentSystemProperties.GetSystemPropertiesList()
            };

            // This overload gets the document type and the summary built above, with null in its
            // other object arguments, so it works on the supplied values without opening a
            // document scope.
            CaptureValidationHelper validationHelper = new CaptureValidationHelper(null, null, false, null, docType, null, docValidSummary, true, true);
            // Every capture field of every field group is flattened into one sequence, which is
            // used to map the helper's results back to fields.
            IEnumerable<CaptureField> allFields = docType.FieldGroups.SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, captureField) => captureField);
            // ValidateAllFields returns items for the whole summary, and each item is converted
            // into a FieldValidationResult2 using allFields.
            return GetFieldValidationResult2CollectionFromFieldValidationData(validationHelper.ValidateAllFields(sessionId).FieldValidationDataItems, allFields);
        }

        /// <summary>
        /// The field data of the runtime fields that the document type defines (matched by id, or
        /// by name when no id is given); a table field gives one entry holding its rows.
        /// </summary>
        private RuntimeFieldDataCollection GetRuntimeFieldsDataFromRuntimeFields2(RuntimeField2Collection runtimeFields, DocumentType documentType)
        {
            var fieldsData = new RuntimeFieldDataCollection();
            // The type's fields are flattened into a list once, so each runtime field searches the
            // same list.
            List<CaptureField> typeFields = documentType.FieldGroups.SelectMany(fieldGroup => fieldGroup.Fields).ToList();
            foreach (RuntimeField2 runtimeField in runtimeFields)
            {
                // A non-empty Id matches by identity id and skips fields with no Identity; an
                // empty Id matches by name instead. For example, Id "" and Name "Total" match the
                // field named Total whatever its id, and the first match wins.
                CaptureField captureField = typeFields.FirstOrDefault(f =>
                    (!string.IsNullOrEmpty(runtimeField.Id) && f.Identity != null && f.Identity.Id == runtimeField.Id)
                    || (string.IsNullOrEmpty(runtimeField.Id) && f.Name == runtimeField.Name));
                // Fields the type does not define are dropped without an error.
                if (captureField == null)
                {
                    continue;
                }

                // A table field becomes one entry whose Table is built from the runtime cells; the
                // cast relies on table capture fields being TableField instances.
                if (captureField.FieldType == CaptureFieldType.Table)
                {
                    fieldsData.Add(new RuntimeFieldData { Id = captureField.Identity.Id, Name = captureField.Name, FieldType = Model.Enumerations.FieldType.Table, Table = GetRuntimeTableFieldForRuntimeTableCell2Collection((Model.Capture.TableField)captureField, runtimeField.TableCells) });
                    continue;
                }

                // Id and Name come from the type's field, not from the caller, so a name match
                // still carries the type's id.
                fieldsData.Add(new RuntimeFieldData
                {
                    Id = captureField.Identity.Id,
                    Name = captureField.Name,
                    FieldType = captureField.FieldType == CaptureFieldType.Money ? Model.Enumerations.FieldType.Decimal : (short)GetFieldTypeForCaptureFieldType(captureField.FieldType),
                    TableRow = runtimeField.TableRow,
                    TableColumn = runtimeField.TableColumn,
                    Value = runtimeField.Value,
                    Confidence = runtimeField.SystemProperties.Confidence,
                    ErrorDescription = runtimeField.SystemProperties.ErrorDescription,
                    ExtractionConfident = runtimeField.SystemProperties.ExtractionConfident,
                    Verified = runtimeField.SystemProperties.Verified,
                    Valid = runtimeField.SystemProperties.Valid
                });
            }

            return fieldsData;
        }

        /// <summary>
        /// Validate document or folder fields
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="captureObject">Capture Object object</param>
        /// <param name="runtimeFields">runtimeFields</param>
        /// <returns>FieldValidationResult2Collection</returns>
        public FieldValidationResult2Collection ValidateDocumentOrFolderFields(string sessionId, CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFields)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("captureObject", captureObject);

            // An object with a FolderId is treated as a folder even if it also has a DocumentId;
            // only without a FolderId is DocumentId required.
            bool isFolder = true;
            if (string.IsNullOrEmpty(captureObject.FolderId))
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);
                isFolder = false;
            }
            else
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", captureObject.FolderId);
            }

            // BatchId comes from the current capture context, not from the caller.
            CommonInfo commonInfo = new CommonInfo() { BatchId = DalsaTix.Common.CaptureContext.CaptureContextData.Current.BatchId };

            // The instance id follows the same folder-or-document choice made above.
            string instanceId = isFolder ? captureObject.FolderId : captureObject.DocumentId;
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo docCommonInfo = PopulateCommonInfo(sessionId, commonInfo, null, true);
            // ActivityType is set after PopulateCommonInfo, so this value is the one the scope
            // receives.
            docCommonInfo.ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.ValidateUpdateFolderDocument; 
            // The scope is opened over the chosen instance and disposed when the method returns or
            // throws.
            using (ScopedCaptureApi scope = ScopedCaptureApi.InitializeScopeOverOwnedObject(docCommonInfo, instanceId, isFolder))
            {
                CaptureValidationHelper validationHelper = new CaptureValidationHelper(scope.DocumentApi, instanceId, isFolder, true, false);
                // The capture fields come from the folder type or the document type, matching
                // isFolder.
                IEnumerable<CaptureField> allFields = (isFolder ? validationHelper.FolderType.FieldGroups : validationHelper.DocumentType.FieldGroups).SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, captureField) => captureField);
                // Only the requested field identities are turned into data, taken from the
                // helper's loaded fields.
                RuntimeFieldDataCollection dataFromRuntimeFields = GetDataFromRuntimeFields(validationHelper.AllFields, runtimeFields);
                // Validation and update run first, and PostValidation then gets the same data;
                // results are read afterwards.
                FieldValidationData fieldValidationData = validationHelper.ValidateAndUpdateSpecifiedFields(sessionId, dataFromRuntimeFields);
                validationHelper.PostValidation(dataFromRuntimeFields);
                // Results are reduced to the requested fields before being mapped to
                // FieldValidationResult2 items.
                return GetFieldValidationResult2CollectionFromFieldValidationData(FilterValidationResults(fieldValidationData.FieldValidationDataItems, dataFromRuntimeFields), allFields);
            }            
        }

        /// <summary>
        /// ValidateFolderField
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="folderTypeId">folderTypeId</param>
        /// <param name="field">field</param>
        /// <returns>ValidationResult</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is OK")]
        public ValidationResult ValidateFolderField(string sessionId, string folderTypeId, RuntimeFieldValue field)
        {
            // The single field is checked here and then validated as a one-item collection by
            // ValidateFolderFields.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeId);
            ArgumentValidator.ValidateForNotNull("field", field);

            ValidationResultCollection collection = ValidateFolderFields(
                sessionId, 
                folderTypeId, 
                new RuntimeFieldValueCollection { field });

            // A null collection gives null, and an empty one also gives null through
            // FirstOrDefault; otherwise the only result is returned.
            if (collection != null)
            {
                return collection.FirstOrDefault();
            }

            return null;
        }
    }
}
